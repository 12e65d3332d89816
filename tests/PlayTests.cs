/*
 * Gameplay tests. One group uses a seeded road built in a scene holding only the generator, and
 * the rest use the full game scene with its road extension, coins, score, chaser, speed readout
 * and follow camera. The tests place or move objects directly, send OnTriggerEnter messages by
 * hand instead of waiting for physics contacts, and run timed frames. They then check counts,
 * positions, texts and the active scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// The generated centre line is read back from the LineRenderer on the object named CenterLine,
    /// one position per point.
    /// </summary>
    private static LineRenderer CenterLine() => GameObject.Find("CenterLine").GetComponent<LineRenderer>();

    /// <summary>
    /// Builds a scene holding only the road generator, with its seed fixed at 777 through
    /// Engine.Set by field name and a single car prefab, so two builds can be compared point for
    /// point.
    /// </summary>
    private static void RoadScene()
    {
        var road = new GameObject("Road").AddComponent<ProceduralRoadGenerator>();
        Engine.Set(road, "useRandomSeed", false);
        Engine.Set(road, "generateNewSeedOnStart", false);
        Engine.Set(road, "manualSeed", 777);
        Engine.Set(road, "carPrefabs", new[] { Scenes.CarPrefab("Car") });
    }

    private static Vector3[] BuildRoad()
    {
        // Each call resets the engine and registers the Road scene again, so the second build
        // starts from the same state as the first.
        Engine.Reset();
        Engine.AddScene("Road", RoadScene);
        Load("Road");
        return Enumerable.Range(0, CenterLine().positionCount).Select(CenterLine().GetPosition).ToArray();
    }

    [Fact]
    public void SeededRoadBuildsItsMeshCentreLineAndCarAndTheSameSeedRepeatsIt()
    {
        Vector3[] centre = BuildRoad();
        Mesh mesh = Find<ProceduralRoadGenerator>().GetComponent<MeshFilter>().mesh;
        // 441 centre points times 12 vertices each gives 5292, with three submeshes, one per
        // strip.
        Assert.Equal(441 * 12, mesh.vertexCount);
        Assert.Equal(3, mesh.subMeshCount);
        // Each strip's U runs across it from 0 to its scale (grass 2, road 1), and its two edges
        // share one V. A quad's corners: near left, far left, near right, ..., far right.
        foreach (var (submesh, width) in new[] { (0, 2f), (1, 1f), (2, 2f) })
        {
            int[] quad = mesh.GetTriangles(submesh);
            Assert.Equal(width, mesh.uv[quad[2]].x - mesh.uv[quad[0]].x);
            Assert.Equal(mesh.uv[quad[1]].y, mesh.uv[quad[5]].y);
        }
        Assert.Equal(441, centre.Length);
        // The spawned car is expected to sit 1.95 units, to three decimals, from centre point 35.
        Assert.Equal(1.95f, Vector3.Distance(Player().transform.position, centre[35]), 3);
        // Assert.Equal compares the arrays element by element with the Vector3 struct's field-wise
        // equality, so the same seed must repeat the centre line exactly, not just closely.
        Assert.Equal(centre, BuildRoad());
    }

    [Fact]
    public void NearingTheRoadsEndAddsFifteenControlPointsAndCoinsOnlyAlongTheNewPart()
    {
        Load("GameScene");
        CoinCollection[] coins = UnityEngine.Object.FindObjectsOfType<CoinCollection>(false);
        Vector3 collected = coins[0].transform.position;
        // The first coin is collected by sending the trigger message with the player's collider,
        // and its spot is kept to check later that no new coin is placed there.
        coins[0].gameObject.SendMessage("OnTriggerEnter", Player().GetComponent<Collider>());
        Vector3[] kept = coins.Skip(1).Select(coin => coin.transform.position).ToArray();
        // Putting the car on the last centre point makes the next frame extend the road. The 15
        // new control points are expected to add 300 points, which is 20 points each.
        Player().transform.position = CenterLine().GetPosition(CenterLine().positionCount - 1);
        Frames(1);
        Assert.Equal(441 + 300, CenterLine().positionCount);
        Assert.NotEqual(0, GameObject.Find("TreeParent").transform.childCount);
        Vector3[] now = UnityEngine.Object.FindObjectsOfType<CoinCollection>(false).Select(coin => coin.transform.position).ToArray();
        Assert.True(now.Length > kept.Length);
        // Every earlier coin must still have a coin within 0.2 units, and no coin may lie within 1
        // unit of the collected one. So only the new part gets coins, and the old part is not
        // refilled.
        Assert.All(kept, position => Assert.Contains(now, coin => Vector3.Distance(position, coin) < 0.2f));
        Assert.DoesNotContain(now, coin => Vector3.Distance(collected, coin) < 1f);
    }

    [Fact]
    public void CoinSpinsAndBobsThenScoresAndGoesWhenThePlayerTouchesIt()
    {
        Load("GameScene");
        Frames(1);
        CoinCollection coin = UnityEngine.Object.FindObjectsOfType<CoinCollection>(false).Last();
        Vector3 position = coin.transform.position;
        Quaternion rotation = coin.transform.rotation;
        // Ten frames are 0.2 s. Position and rotation must both have changed in that time, which
        // shows the coin bobs and spins.
        Frames(10);
        Assert.NotEqual(position, coin.transform.position);
        Assert.NotEqual(rotation, coin.transform.rotation);
        coin.gameObject.SendMessage("OnTriggerEnter", Player().GetComponent<Collider>());
        Assert.Equal(1, ScoreManager.Instance.SessionScore);
        Assert.Equal("1", Text("SessionCoin_Text"));
        // The coin must be destroyed. The test relies on a destroyed object comparing equal to
        // null, as in Unity.
        Assert.True(coin == null);
    }

    [Fact]
    public void CoinStaysWhenTouchedByAnotherObjectOrWithoutAScoreManager()
    {
        Load("GameScene");
        CoinCollection coin = UnityEngine.Object.FindObjectsOfType<CoinCollection>(false).Last();
        // A collider on a new object named Rock stands for anything other than the player, and the
        // coin must stay.
        coin.gameObject.SendMessage("OnTriggerEnter", new GameObject("Rock").AddComponent<Collider>());
        Assert.True(coin != null);
        // With the ScoreManager destroyed, even the player's touch must leave the coin in place.
        UnityEngine.Object.Destroy(ScoreManager.Instance.gameObject);
        coin.gameObject.SendMessage("OnTriggerEnter", Player().GetComponent<Collider>());
        Assert.True(coin != null);
    }

    [Fact]
    public void SessionScoreIgnoresZeroAndNegativeAmounts()
    {
        Load("GameScene");
        ScoreManager.Instance.AddToSessionScore(2);
        ScoreManager.Instance.AddToSessionScore(0);
        // Only positive amounts count: 2 is added, while 0 and -5 are ignored, so the session
        // stays at 2.
        ScoreManager.Instance.AddToSessionScore(-5);
        Assert.Equal(2, ScoreManager.Instance.SessionScore);
    }

    [Fact]
    public void ChaserWaitsItsDelaySpeedsUpAndItsTouchAddsTheSessionToTheTotal()
    {
        PlayerPrefs.SetInt("PlayerTotalScore", 5);
        Load("GameScene");
        ScoreManager.Instance.AddToSessionScore(3);
        // 240 frames of 0.02 s are 4.8 s with no chaser. After 20 more frames (5.2 s) it exists
        // and starts behind the player on X, so its delay ends between those two times.
        Frames(240);
        Assert.Null(GameObject.FindGameObjectWithTag("Chaser"));
        Frames(20);
        Transform chaser = GameObject.FindGameObjectWithTag("Chaser").transform;
        Assert.True(chaser.position.x < Player().transform.position.x);
        float Step()
        {
            Vector3 before = chaser.position;
            Frames(1);
            return Vector3.Distance(before, chaser.position);
        }
        // One frame's travel now is compared with one frame's travel after 100 more frames (2 s)
        // later, and the later step must be longer.
        float early = Step();
        Frames(100);
        Assert.True(Step() > early);
        // This time the message goes to the player with the chaser's collider. The session's 3 is
        // added to the saved 5 for a total of 8, and the game moves on to GameOverScene.
        Player().SendMessage("OnTriggerEnter", chaser.GetComponent<Collider>());
        Assert.Equal("GameOverScene", ActiveScene);
        Assert.Equal(8, ScoreManager.GetTotalScore());
    }

    [Fact]
    public void SpeedTextShowsTheCarsSpeedInWholeKilometresPerHour()
    {
        Load("GameScene");
        // 10.99 m/s times 3.6 is 39.564 km/h. The expected "39" means the value is cut to a whole
        // number, since rounding would show 40.
        Player().GetComponent<Rigidbody>().linearVelocity = new Vector3(0f, 0f, 10.99f);
        Frames(1);
        Assert.Equal("39", Text("SpeedText"));
    }

    [Fact]
    public void CameraSettlesBehindAndAboveTheCarLookingAtIt()
    {
        Load("GameScene");
        // 300 frames are 6 s to let the camera settle. The camera is the car's first child.
        Frames(300);
        Transform car = Player().transform;
        Transform camera = car.GetChild(0);
        Vector3 toCar = car.position - camera.position;
        // The camera should be 4 units above the car and 8 units away across the ground. The car's
        // forward must point away from the camera, so the camera is behind the car.
        Assert.Equal(-4f, toCar.y, 3);
        Assert.Equal(8f, new Vector3(toCar.x, 0f, toCar.z).magnitude, 1);
        Assert.True(Vector3.Angle(car.rotation * Vector3.forward, toCar) < 90f);
        // The camera must face within 1 degree of the point 1 unit above the car.
        Assert.True(Vector3.Angle(camera.rotation * Vector3.forward, toCar + Vector3.up) < 1f);
    }

    [Fact]
    public void CameraWithoutATargetTurnsItselfOff()
    {
        Load("AccountMenu");
        // A new follow camera with no target set must switch itself off after one frame.
        var follow = new GameObject("Camera").AddComponent<SuperSmoothFollow>();
        Frames(1);
        Assert.False(follow.enabled);
    }
}
