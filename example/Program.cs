// The host's part: plays the run of the game frame by frame, as the engine and the player would,
// and prints what the screens show. Buttons are pressed by calling the methods that they call.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays one fixed sequence of scenes. Each step calls the method a button would call, then runs
/// frames with Engine.Frame so that Start, Update and coroutines get their turn before the screen
/// is printed.
/// </summary>
public static class Program
{
    /// <summary>
    /// Seconds per frame. Fifty frames make one second, which is why Showroom runs 50 frames to
    /// measure a turn per second.
    /// </summary>
    private const float FrameTime = 0.02f;
    /// <summary>
    /// Driving speed in world units per second. At 0.02 s a frame the car covers 0.4 units each
    /// frame.
    /// </summary>
    private const float DriveSpeed = 20f;
    /// <summary>
    /// There is no physics here, so Contacts sends OnTriggerEnter whenever a coin's centre is
    /// closer to the car than this.
    /// </summary>
    private const float CoinReach = 2.5f;
    /// <summary>
    /// Distance at which Contacts treats the chaser as touching the car and sends the car its
    /// trigger message.
    /// </summary>
    private const float ChaserReach = 3f;

    public static void Main()
    {
        // Must come before the first LoadScene: Engine.Load logs an error and builds nothing for a
        // name that was never added.
        Scenes.Register();
        SceneManager.LoadScene("StartMenu");
        ShowStartMenu();

        // The loader is looked up again after each load, because loading destroys every
        // non-persistent root of the previous scene, including the previous SceneLoader.
        Find<SceneLoader>().AccountMenuScene();
        ShowScene();
        Find<SceneLoader>().MainMenuScene();
        ShowStartMenu();

        Find<SceneLoader>().OptionsMenuScene();
        Options();
        Find<SceneLoader>().MainMenuScene();
        ShowStartMenu();

        Find<SceneLoader>().LoadCarSelectionScene();
        Showroom();
        var showroom = Find<CarSelectionManager>();
        Console.WriteLine("  press Next three times, then Previous:");
        showroom.NextCar();
        ShowCar(showroom);
        showroom.NextCar();
        ShowCar(showroom);
        showroom.NextCar();
        ShowCar(showroom);
        showroom.PreviousCar();
        ShowCar(showroom);
        Console.WriteLine("  press Buy:");
        showroom.BuyCar();
        ShowCar(showroom);
        Find<SceneLoader>().MainMenuScene();
        ShowStartMenu();

        Find<SceneLoader>().GameStartScene();
        ShowCarSpawned();
        Play(14f);
        Find<SceneLoader>().MainMenuScene();
        ShowStartMenu();

        Find<SceneLoader>().LoadCarSelectionScene();
        Showroom();
        // The earlier CarSelectionManager went away with its scene, so the new showroom's manager
        // is fetched again.
        showroom = Find<CarSelectionManager>();
        Console.WriteLine("  press Next:");
        showroom.NextCar();
        ShowCar(showroom);
        Console.WriteLine("  press Buy:");
        showroom.BuyCar();
        ShowCar(showroom);
        Console.WriteLine("  press Select:");
        showroom.SelectCar();
        // No loader call comes between Select and this; ShowStartMenu's Find throws if no active
        // TotalScoreDisplay exists afterwards.
        ShowStartMenu();

        Find<SceneLoader>().GameStartScene();
        ShowCarSpawned();
        var road = Find<ProceduralRoadGenerator>();
        // Passes the current seed back in, so the road is rebuilt from the same seed rather than a
        // new one.
        road.RegenerateRoadWithSeed(road.GetCurrentSeed());
        // One frame lets anything the regeneration created run Start, since Engine.Frame starts
        // unstarted behaviours at the head of each frame.
        Run(1);
        road.ResetPlayerPosition();
        // The distance to centre line point 35 is the same offset that Play later keeps as lift.
        Console.WriteLine($"  road regenerated with seed {road.GetCurrentSeed()}: {CenterLine().positionCount} centre line points, "
            + $"new car {Player().name} at point 35, {Vector3.Distance(Player().transform.position, CenterLine().GetPosition(35)):F2} m above it");
        // With zero drive seconds the speed is 0 from the first frame, so the car stays put until
        // the chaser reaches it.
        Play(0f);
        Find<SceneLoader>().MainMenuScene();
        ShowStartMenu();

        Console.WriteLine("  context menu 'Reset All Player Score Data':");
        ScoreManager.Instance.ResetAllData();
        // The display is refreshed by hand before its text is read, so the printed total reflects
        // the reset.
        Find<TotalScoreDisplay>().UpdateScoreDisplay();
        Console.WriteLine($"  total: {Find<TotalScoreDisplay>().GetComponent<Text>().text}");

        Console.WriteLine("press Exit:");
        Find<SceneLoader>().ExitGame();
        // If ExitGame quit the application, this frame never runs, because Run checks HasQuit
        // before each frame.
        Run(1);
        Console.WriteLine($"the application has quit: {Engine.HasQuit}");
    }

    private static void Run(int frames)
    {
        // Stops early once Application.Quit has set HasQuit, so no frames run after an exit.
        for (int i = 0; i < frames && !Engine.HasQuit; i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    private static void ShowScene()
    {
        // One frame first, so the new scene's Start methods have run before any text or volume is
        // read.
        Run(1);
        // Relies on MusicPlayer.instance being set in every scene this prints, or the read fails
        // with a null reference.
        AudioSource music = MusicPlayer.instance.GetComponent<AudioSource>();
        Console.WriteLine($"[{SceneManager.GetActiveScene().name}] music {(music.isPlaying ? "playing" : "stopped")}, volume {music.volume:F2}");
    }

    private static void ShowStartMenu()
    {
        ShowScene();
        Console.WriteLine($"  total coins: {Find<TotalScoreDisplay>().GetComponent<Text>().text}");
    }

    private static void Options()
    {
        ShowScene();
        // Setting a slider's value stands in for dragging it; the PlayerPrefs read shows whether a
        // listener saved the change.
        Find<SettingsManager>().volumeSlider.value = 0.5f;
        Console.WriteLine($"  master volume slider 0.5: saved MasterVolumeValue {PlayerPrefs.GetFloat("MasterVolumeValue", 1f):F2}");
        Find<VolumeSliderController>().volumeSlider.value = 0.7f;
        Console.WriteLine($"  music volume slider 0.7: music volume {MusicPlayer.instance.GetComponent<AudioSource>().volume:F2}, saved {PlayerPrefs.GetFloat("musicVolume"):F2}");
        Console.WriteLine($"  fullscreen on opening: {Screen.fullScreen}");
        Find<Toggle>().isOn = false;
        // The toggle's isOn is set and SetFullscreen is then called directly, as the toggle's
        // change event would call it.
        Find<FullscreenManager>().SetFullscreen(false);
        Console.WriteLine($"  fullscreen toggled off: {Screen.fullScreen}, saved IsFullscreen {PlayerPrefs.GetInt("IsFullscreen")}");
        var sample = Find<DropdownSample>();
        // The options scene builds one TextMeshProUGUI, DropdownText, and this relies on First
        // returning it.
        TextMeshProUGUI text = Find<TextMeshProUGUI>();
        sample.OnButtonClick();
        Console.WriteLine($"  dropdown button, no selection: \"{text.text}\"");
        // Two dropdowns exist, so each is picked by its object name. The placeholder one starts at
        // -1 in Scenes and is set to 1 here.
        Find<TMP_Dropdown>(d => d.gameObject.name == "Dropdown").value = 2;
        Find<TMP_Dropdown>(d => d.gameObject.name == "DropdownWithPlaceholder").value = 1;
        sample.OnButtonClick();
        // Newlines are escaped to keep the dropdown text on one output line.
        Console.WriteLine($"  dropdown button, 2 and 1 chosen: \"{text.text.Replace("\n", "\\n")}\"");
    }

    private static void Showroom()
    {
        ShowScene();
        var showroom = Find<CarSelectionManager>();
        ShowCar(showroom);
        // The shown car is the only one whose game object is active; First throws if none is.
        Transform shown = showroom.cars.First(c => c.carGameObject.activeSelf).carGameObject.transform;
        float turned = shown.eulerAngles.y;
        // 50 frames × 0.02 s = 1 s, so the change in y angle is the turn made by CarRotator in one
        // second.
        Run(50);
        Console.WriteLine($"  the car turns {shown.eulerAngles.y - turned:F0} degrees in one second");
    }

    private static void ShowCar(CarSelectionManager showroom)
    {
        // Single throws unless exactly one car object is active, so each print also checks that
        // Next and Previous leave only one car shown.
        Car shown = showroom.cars.Single(c => c.carGameObject.activeSelf);
        string state = shown.isUnlocked ? "unlocked, Select shown" : $"locked, Buy shown: \"{showroom.buyButtonText.text}\", interactable {showroom.buyButton.interactable}";
        Console.WriteLine($"  showing {shown.name} ({state}); coins: {showroom.totalCoinsText.text}");
    }

    private static void ShowCarSpawned()
    {
        ShowScene();
        // A second frame lets objects instantiated during the first frame's Start methods run
        // their own Start before coins, trees and outer objects are counted.
        Run(1);
        Console.WriteLine($"  car spawned: {Player().name}; along the road: {UnityEngine.Object.FindObjectsOfType<CoinCollection>(false).Length} coins, "
            + $"{GameObject.Find("TreeParent").transform.childCount} trees, {GameObject.Find("OuterObjectParent").transform.childCount} outer objects");
    }

    // Drives the car along the centre line, then stops it; the engine's physics sends the contacts.
    private static void Play(float driveSeconds)
    {
        GameObject car = Player();
        float start = Time.time;
        // The car's offset from centre line point 35, its spawn point. It is added to every
        // interpolated position so the car keeps its height above the line.
        Vector3 lift = car.transform.position - CenterLine().GetPosition(35);
        // A fractional point index along the centre line. The integer part picks the segment and
        // the fraction is how far along it the car is.
        float along = 35f;
        int points = 0;
        bool chaserSeen = false;
        // Ends only when a contact makes something load another scene; the frame counter drives
        // the report every 100 frames.
        for (int frame = 1; SceneManager.GetActiveScene().name == "GameScene"; frame++)
        {
            LineRenderer line = CenterLine();
            // The centre line can grow while the road is generated, so the point count is printed
            // each time it changes.
            if (line.positionCount != points)
            {
                points = line.positionCount;
                Console.WriteLine($"  {Time.time - start:F1}s centre line: {points} points");
            }
            // Full speed until driveSeconds have passed, then 0; the loop keeps running while the
            // car stands still.
            float speed = Time.time - start < driveSeconds ? DriveSpeed : 0f;
            int index = (int)along;
            Vector3 direction = (line.GetPosition(index + 1) - line.GetPosition(index)).normalized;
            // Advances in index units: metres this frame divided by the segment length. For
            // example, 20 × 0.02 = 0.4 m on a 2 m segment adds 0.2 to along.
            along += speed * FrameTime / Vector3.Distance(line.GetPosition(index + 1), line.GetPosition(index));
            // along % 1 is the fraction within the segment. For example, along 36.25 places the
            // car a quarter of the way from point 36 to point 37.
            Vector3 position = Vector3.Lerp(line.GetPosition((int)along), line.GetPosition((int)along + 1), along % 1f) + lift;
            car.transform.position = position;
            car.transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
            // Velocity is set as well as position, so code that reads the rigidbody sees the
            // driving speed.
            car.GetComponent<Rigidbody>().linearVelocity = direction * speed;
            Engine.Frame(FrameTime);
            // Contacts are checked after the frame, so trigger messages arrive after that frame's
            // Update and coroutines.
            Contacts(car);
            GameObject chaser = GameObject.FindGameObjectWithTag("Chaser");
            if (chaser != null && !chaserSeen)
            {
                chaserSeen = true;
                Console.WriteLine($"  {Time.time - start:F1}s the chaser appears {Vector3.Distance(chaser.transform.position, position):F0} m behind");
            }
            // Every 100 frames, that is every 2 s. The scene check skips the report when this
            // frame's contact ended the game, because the HUD texts would then no longer be found.
            if (frame % 100 == 0 && SceneManager.GetActiveScene().name == "GameScene")
            {
                // The camera is child 0, the only child CarPrefab gives the car.
                Transform camera = car.transform.GetChild(0);
                Vector3 offset = camera.position - car.transform.position;
                // The negative horizontal dot product of the camera offset with the driving
                // direction. For example, offset (0, 3, -6) with direction (0, 0, 1) gives 6
                // behind and 3 above.
                float behind = -(offset.x * direction.x + offset.z * direction.z);
                Console.WriteLine($"  {Time.time - start:F1}s SpeedText {Text("SpeedText")}, SessionCoin_Text {Text("SessionCoin_Text")}, "
                    + $"camera {behind:F1} m behind and {offset.y:F1} m above the car"
                    + (chaser != null ? $", chaser {Vector3.Distance(chaser.transform.position, position):F0} m behind (volume {chaser.GetComponent<AudioSource>().volume:F2})" : ""));
            }
        }
        // Shows whatever scene replaced GameScene once the loop has left it.
        ShowScene();
        Console.WriteLine($"  total: {Find<TotalScoreDisplay>().GetComponent<Text>().text}");
    }

    /// <summary>
    /// Stands in for the physics trigger events. A coin within CoinReach gets OnTriggerEnter with
    /// the car's collider; a chaser within ChaserReach makes the car get it with the chaser's
    /// collider.
    /// </summary>
    private static void Contacts(GameObject car)
    {
        Collider carCollider = car.GetComponent<Collider>();
        foreach (CoinCollection coin in UnityEngine.Object.FindObjectsOfType<CoinCollection>(false))
        {
            if (Vector3.Distance(coin.transform.position, car.transform.position) < CoinReach)
            {
                // SendMessage calls OnTriggerEnter on every behaviour of the coin that declares
                // it.
                coin.gameObject.SendMessage("OnTriggerEnter", carCollider);
            }
        }
        GameObject chaser = GameObject.FindGameObjectWithTag("Chaser");
        if (chaser != null && Vector3.Distance(chaser.transform.position, car.transform.position) < ChaserReach)
        {
            Console.WriteLine($"  the chaser catches the car; session coins {ScoreManager.Instance.SessionScore}");
            car.SendMessage("OnTriggerEnter", chaser.GetComponent<Collider>());
        }
    }

    /// <summary>
    /// Returns the first active object named CenterLine; the GetComponent call fails if none
    /// exists.
    /// </summary>
    private static LineRenderer CenterLine() => GameObject.Find("CenterLine").GetComponent<LineRenderer>();

    private static GameObject Player() => GameObject.FindGameObjectWithTag("Player");

    private static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// Returns the first component of type T on an active in-scene object that passes match, or any
    /// such component when match is null. First throws InvalidOperationException if there is none.
    /// </summary>
    private static T Find<T>(Func<T, bool> match = null) where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>(false).First(match ?? (_ => true));
    }
}
