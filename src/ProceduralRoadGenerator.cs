/*
 * Builds an endless, seeded road as one mesh with three submeshes (left biome, road, right biome)
 * along a Catmull-Rom spline, and places trees, outer scenery, coins, a player car and a chasing
 * car along it. Control points come from seeded sine and Perlin layers. GenerateSplineData samples
 * them into points, tangents and right/up frames, which the mesh builder, the placement methods
 * and the chaser all read by spline index. Each frame, Update checks the player's distance to the
 * road end; when it is close, points are appended and spline, mesh, collider, centre line and
 * scenery are rebuilt in that order. Coin placement keeps its group state and index between
 * rebuilds, while RegenerateRoad resets that state and starts over.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mesh filter, renderer and collider are fetched with GetComponent on every rebuild, so all
/// three must stay on this object.
/// </summary>
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider))]
public class ProceduralRoadGenerator : MonoBehaviour
{
    [Header("Seed Settings")]
    [SerializeField] private bool useRandomSeed = true;
    [SerializeField] private int manualSeed = 12345;
    [SerializeField] private bool generateNewSeedOnStart = true;
    
    [Header("Road Configuration")]
    [SerializeField] private int initialControlPoints = 25;
    /// <summary>
    /// Control points are this far apart in X. Because X grows evenly, the Catmull-Rom samples are
    /// exactly spacing / splineResolution apart in X, which is 0.4 with the defaults.
    /// </summary>
    [SerializeField] private float controlPointSpacing = 8f;
    [SerializeField] private float roadCurvature = 6f;
    [SerializeField] private float curveFrequency = 0.2f;
    /// <summary>
    /// Samples per Catmull-Rom segment; each sample becomes 12 mesh vertices.
    /// </summary>
    [SerializeField] private int splineResolution = 20;
    
    [Header("Advanced Curve Settings")]
    [SerializeField] private float sharpTurnIntensity = 8f;
    [SerializeField] private float ovalTurnLength = 3f;
    [SerializeField] private float randomTurnChance = 0.3f;
    /// <summary>
    /// Caps both the total sideways offset of a control point and its Z step from the previous
    /// point; half of it caps the height step.
    /// </summary>
    [SerializeField] private float maxCurveDeviation = 15f;
    
    [Header("Road Dimensions")]
    [SerializeField] private float roadWidth = 4f;
    /// <summary>
    /// Each biome strip lies beside the road, so the mesh reaches roadWidth / 2 + biomeWidth from
    /// the centre on each side: 2 + 8 = 10 units with the defaults.
    /// </summary>
    [SerializeField] private float biomeWidth = 8f;
    [SerializeField] private float roadThickness = 0.3f;

    [Header("Player Car Settings")]
    [SerializeField] private GameObject[] carPrefabs;

    [Header("Chaser AI Settings")] // Oyuncu takipçi aracı
    [SerializeField] private GameObject chaserPrefab;
    [SerializeField] private float chaserSpawnDelay = 5f;
    [SerializeField] private float initialChaserSpeed = 10f; // Başlangıç hızı
    [SerializeField] private float chaserAcceleration = 0.5f; // Her saniyedeki hız artışı
    [SerializeField] private float chaserSpawnHeightOffset = 1f; // Spawn/Aiming yüksekliği

    [Header("Environment")]
    private Transform playerTransform;
    [SerializeField] private GameObject[] treePrefabs;
    [SerializeField] private float treeSpacing = 15f;
    [SerializeField] private float treeOffsetFromRoad = 3f;
    private Transform treeParent;
    [Header("Outer Environment")]
    [SerializeField] private GameObject[] outerBiomePrefabs;
    [SerializeField] private float outerObjectSpacing = 20f;
    [SerializeField] private float outerObjectOffsetFromBiome = 5f;
    private Transform outerObjectParent;
    
    [Header("Materials")]
    [SerializeField] private Material roadMaterial;
    [SerializeField] private Material leftBiomeMaterial;
    [SerializeField] private Material rightBiomeMaterial;
    [SerializeField] private Material centerLineMaterial;
    
    [Header("Endless Generation")]
    [SerializeField] private float extensionTriggerDistance = 80f;
    /// <summary>
    /// Control points appended per extension; 15 points add 15 * 20 = 300 spline points with the
    /// defaults.
    /// </summary>
    [SerializeField] private int extensionPointCount = 15;
    
    [Header("Texture Settings")]
    [SerializeField] private float textureScale = 0.1f;
    /// <summary>
    /// X scales the U coordinate across the road and Y multiplies V along it.
    /// </summary>
    [SerializeField] private Vector2 roadTextureScale = new Vector2(1f, 10f);
    [SerializeField] private Vector2 biomeTextureScale = new Vector2(2f, 8f);
    
    [Header("Coin Generation Settings")]
    [SerializeField] private GameObject coinPrefab;
    [SerializeField] private float coinHorizontalOffset = 1.5f;
    [Tooltip("Coin'lerin yol yüzeyinden ne kadar yukarıda duracağı.")]
    [SerializeField] private float coinHeightOffset = 1f;
    [SerializeField] private float coinRotationSpeed = 100f;
    [SerializeField] private float coinBobSpeed = 2f;
    [SerializeField] private float coinBobHeight = 0.1f;
    private Transform coinParent;
    /// <summary>
    /// Side of the next coin; false puts it at minus coinHorizontalOffset, on the left.
    /// </summary>
    private bool isNextCoinOnRight;
    
    [Header("Coin Grouping Settings")]
    [SerializeField] private int coinsPerGroup = 5;
    [SerializeField] private float spacingWithinGroup = 3f;   // Gruptaki coinler arası mesafe
    [SerializeField] private float spacingBetweenGroups = 50f; // Gruplar arası ara
    
    // Sistemin o an ne yaptığını takip etmek için (Grup içinde miyiz, aradamız diye)
    private bool isPlacingGroup = true; 
    /// <summary>
    /// Coins placed so far in the running group; reaching coinsPerGroup switches to the gap.
    /// </summary>
    private int coinsPlacedInCurrentGroup = 0;
    /// <summary>
    /// First spline index the next coin pass walks. A value of 1 marks a fresh road and makes
    /// UpdateGeneratedObjects clear the coins.
    /// </summary>
    private int nextCoinSplineIndex = 1;
    /// <summary>
    /// Distance walked since the last coin or gap switch, carried into the next pass so spacing
    /// continues across an extension.
    /// </summary>
    private float coinDistanceSinceLastPlacement = 0f;
    
    [SerializeField] private bool enableStabilization = true;
    /// <summary>
    /// Used as the Slerp fraction from the previous frame toward the fully rotated one when
    /// stabilization is on.
    /// </summary>
    [SerializeField] private float frameStabilizationStrength = 0.8f;
    
    [Header("Debug Settings")]
    [SerializeField] private bool enableDebugLogs = false;
    
    /// <summary>
    /// Filled from seeded functions of the point index. It only grows on extension and is rebuilt
    /// from scratch by CreateInitialControlPoints.
    /// </summary>
    private List<Vector3> controlPoints = new List<Vector3>();
    /// <summary>
    /// These four lists stay index-aligned: point, unit tangent, right and up for each spline
    /// sample. Every consumer looks them up by the same index.
    /// </summary>
    private List<Vector3> splinePoints = new List<Vector3>();
    private List<Vector3> splineDirections = new List<Vector3>();
    private List<Vector3> splineRights = new List<Vector3>();
    private List<Vector3> splineUps = new List<Vector3>();

    /// <summary>
    /// Carried between spline rebuilds. The first frame of each build starts from the up vector
    /// left at the previous build's last point, and the right is the fallback when the first cross
    /// product vanishes.
    /// </summary>
    private Vector3 lastValidUp = Vector3.up;
    private Vector3 lastValidRight = Vector3.right;
    
    /// <summary>
    /// Scratch buffers refilled on every mesh build; the three triangle lists become the three
    /// submeshes.
    /// </summary>
    private List<Vector3> vertices = new List<Vector3>();
    private List<Vector2> uvs = new List<Vector2>();
    private List<Vector3> normals = new List<Vector3>();
    private List<int> leftBiomeTriangles = new List<int>();
    private List<int> roadTriangles = new List<int>();
    private List<int> rightBiomeTriangles = new List<int>();
    
    private Mesh roadMesh;
    private GameObject centerLineObject;
    private int currentSeed;
    /// <summary>
    /// Shared sequence for prefab choice and spin. Each draw advances it, so the results depend on
    /// how many draws came before.
    /// </summary>
    private System.Random seedRandom;
    /// <summary>
    /// Arc length of the spline, summed point to point; it drives the V texture coordinate.
    /// </summary>
    private float totalDistance = 0f;
    
    private GameObject chaserInstance;
    private float currentChaserSpeed;
    /// <summary>
    /// Spline index the chaser is heading for; it only moves forward.
    /// </summary>
    private int chaserTargetSplineIndex;
    
    /// <summary>
    /// Set by the first instance in Awake; VisualCoin reads the coin settings through it.
    /// </summary>
    public static ProceduralRoadGenerator Instance { get; private set; }
    
    private void Awake()
    {
        // A second generator destroys its own GameObject and skips setup, so only the first
        // instance builds a road.
        if (Instance == null) Instance = this;
        else { Destroy(gameObject); return; }
        
        // The parents must exist before Start places any objects under them.
        InitializeComponents();
        InitializeSeed();
    }
    
    private void Start()
    {
        // The road must exist before the car is placed, because the start pose is read from spline
        // index 35.
        GenerateInitialRoad();
        SpawnAndPositionPlayerCar(); 
        StartCoroutine(SpawnChaserAfterDelay()); // Takipci aracı coroutine ile başlattık
    }
    
    private void Update()
    {
        CheckForRoadExtension();
        UpdateChaserMovement(); // Update döngüsünde hareket kontrolü
    }
    
    private void InitializeSeed()
    {
        // The int overload of Range excludes its upper bound, so int.MaxValue itself is never
        // drawn.
        if (useRandomSeed || generateNewSeedOnStart) currentSeed = Random.Range(int.MinValue, int.MaxValue);
        else currentSeed = manualSeed;
        // The same seed gives the same System.Random sequence, so placement draws repeat for a
        // repeated seed and call order.
        seedRandom = new System.Random(currentSeed);
        if (enableDebugLogs) Debug.Log($"Road Generator Seed: {currentSeed}");
    }
    
    public void SetSeed(int newSeed)
    {
        currentSeed = newSeed;
        manualSeed = newSeed;
        useRandomSeed = false;
        seedRandom = new System.Random(currentSeed);
        if (enableDebugLogs) Debug.Log($"Manual Seed Set: {currentSeed}");
    }
    
    public int GetCurrentSeed() => currentSeed;
    
    private float GetSeededPerlinNoise(float x, float y)
    {
        // Shifts the noise lookup by digits of the seed. For example, seed 123456 gives offsets
        // 3456 * 0.1 = 345.6 and (12 % 10000) * 0.1 = 1.2. A negative seed gives negative offsets,
        // because the C# remainder keeps the sign.
        float seedOffsetX = (currentSeed % 10000) * 0.1f;
        float seedOffsetY = ((currentSeed / 10000) % 10000) * 0.1f;
        return Mathf.PerlinNoise(x + seedOffsetX, y + seedOffsetY);
    }
    
    /// <summary>
    /// Both helpers draw from seedRandom. The range version excludes max, so Next(0, length) always
    /// yields a valid array index.
    /// </summary>
    private float GetSeededRandom() => (float)seedRandom.NextDouble();
    private int GetSeededRandomRange(int min, int max) => seedRandom.Next(min, max);
    
    private void InitializeComponents()
    {
        // GameObject.Find searches the whole scene for an active object with this name, so an
        // existing one is reused; only a newly created one is parented here.
        GameObject treeParentObj = GameObject.Find("TreeParent");
        if (treeParentObj == null)
        {
            treeParentObj = new GameObject("TreeParent");
            treeParentObj.transform.SetParent(transform);
        }
        treeParent = treeParentObj.transform;
        
        GameObject outerParentObj = GameObject.Find("OuterObjectParent");
        if (outerParentObj == null)
        {
            outerParentObj = new GameObject("OuterObjectParent");
            outerParentObj.transform.SetParent(transform);
        }
        outerObjectParent = outerParentObj.transform;
        
        GameObject coinParentObj = GameObject.Find("CoinParent");
        if (coinParentObj == null)
        {
            coinParentObj = new GameObject("CoinParent");
            coinParentObj.transform.SetParent(transform);
        }
        coinParent = coinParentObj.transform;
    }
    
    private void GenerateInitialRoad()
    {
        // The order matters, because each step reads the lists the previous step filled.
        CreateInitialControlPoints();
        GenerateSplineData();
        BuildRoadMesh();
        UpdateGeneratedObjects();
    }

    private void SpawnAndPositionPlayerCar()
    {
        if (carPrefabs == null || carPrefabs.Length == 0)
        {
            if(enableDebugLogs) Debug.LogError("Hiç araba prefab'ı atanmamış!");
            return;
        }

        // A stored index outside the array falls back to the first prefab.
        int selectedCarIndex = PlayerPrefs.GetInt("SelectedCarIndex", 0);
        if (selectedCarIndex < 0 || selectedCarIndex >= carPrefabs.Length) selectedCarIndex = 0;

        // The car spawns at the prefab's own pose; MovePlayerToStart sets its pose right after.
        GameObject spawnedCar = Instantiate(carPrefabs[selectedCarIndex]);
        playerTransform = spawnedCar.transform;
        
        MovePlayerToStart();
    }

    private void MovePlayerToStart()
    {
        if (playerTransform == null) return;
        
        // With fewer than 36 spline points the car keeps the pose it spawned with.
        if (splinePoints.Count > 35) // yolun 35. indeksindeki konumu
        {
            // Two units along the local up, facing the tangent with the road's up, so the car
            // starts aligned with any bank in the road.
            Vector3 spawnPosition = splinePoints[35] + (splineUps[35] * 2f); 
            playerTransform.position = spawnPosition;
            playerTransform.rotation = Quaternion.LookRotation(splineDirections[35], splineUps[35]);
        }
    }
    
    private System.Collections.IEnumerator SpawnChaserAfterDelay()
    {
        // The delay restarts on every RegenerateRoad, which stops the previous coroutine first.
        yield return new WaitForSeconds(chaserSpawnDelay);

        if (chaserPrefab == null) yield break;

        // Spawned at point 15 and aimed at 16, twenty points behind the player's start at 35,
        // which is at least 8 units back in X with the defaults.
        if (splinePoints.Count > 16) 
        {
            chaserInstance = Instantiate(chaserPrefab);
            Vector3 spawnPosition = splinePoints[15] + (splineUps[15] * chaserSpawnHeightOffset);
            chaserInstance.transform.position = spawnPosition;
            chaserInstance.transform.rotation = Quaternion.LookRotation(splineDirections[15], splineUps[15]);

            currentChaserSpeed = initialChaserSpeed;
            chaserTargetSplineIndex = 16; 
        }
    }
    
    private void UpdateChaserMovement()
    {
        // Does nothing until the coroutine has spawned the chaser.
        if (chaserInstance == null || splinePoints.Count <= 1) return;
        
        // ivme oluşturma
        currentChaserSpeed += chaserAcceleration * Time.deltaTime;
        Vector3 targetPosition = splinePoints[chaserTargetSplineIndex];
        // Speed grows linearly; with the defaults it reaches 10 + 0.5 * 10 = 15 units per second
        // ten seconds after spawning. MoveTowards never overshoots, so each frame covers at most
        // the distance to the current target point.
        float step = currentChaserSpeed * Time.deltaTime;
        
        chaserInstance.transform.position = Vector3.MoveTowards(chaserInstance.transform.position, targetPosition, step);

        // Yolun yönüne bakıyor
        Vector3 direction = splineDirections[chaserTargetSplineIndex];
        // Keeps LookRotation away from a near-zero direction.
        if (direction.sqrMagnitude > 0.001f)
        {
            Quaternion targetRotation = Quaternion.LookRotation(direction, splineUps[chaserTargetSplineIndex]);
            // Slerp by deltaTime * 5 closes about 8 percent of the remaining angle per frame at 60
            // frames per second.
            chaserInstance.transform.rotation = Quaternion.Slerp(chaserInstance.transform.rotation, targetRotation, Time.deltaTime * 5f);
        }

        // The target moves on once the chaser is within one unit, and only by one index per frame.
        if (Vector3.Distance(chaserInstance.transform.position, targetPosition) < 1f)
        {
            chaserTargetSplineIndex++;
            if (chaserTargetSplineIndex >= splinePoints.Count) // Eğer yolun sonuna ulaşırsa son noktada kalsın
            {
                // At the road's end the chaser keeps heading for the last point; a later extension
                // makes further indices valid again.
                chaserTargetSplineIndex = splinePoints.Count - 1;
            }
        }
    }

    private void CreateInitialControlPoints()
    {
        // Rebuilds from index 0, so RegenerateRoad replaces the old points entirely.
        controlPoints.Clear();
        totalDistance = 0f;
        controlPoints.Add(Vector3.zero);
        
        for (int i = 1; i < initialControlPoints; i++)
        {
            float xPosition = i * controlPointSpacing;
            float height = GenerateStableHeightCurve(i);
            // Both curves are pure functions of index and seed, so the same seed and index always
            // give the same raw values.
            float zCurve = GenerateAdvancedCurve(i);
            
            if (i > 0)
            {
                Vector3 prevPoint = controlPoints[i - 1];
                // Limits the step from the previous point. With a previous z of 2 and a raw z of
                // 20, the gap of 18 exceeds 15, so z becomes 2 + 15 = 17. Height steps are limited
                // to half of that, 7.5.
                if (Mathf.Abs(zCurve - prevPoint.z) > maxCurveDeviation)
                    zCurve = prevPoint.z + (Mathf.Sign(zCurve - prevPoint.z) * maxCurveDeviation);
                if (Mathf.Abs(height - prevPoint.y) > (maxCurveDeviation * 0.5f))
                    height = prevPoint.y + (Mathf.Sign(height - prevPoint.y) * (maxCurveDeviation * 0.5f));
            }
            controlPoints.Add(new Vector3(xPosition, height, zCurve));
        }
    }
    
    private float GenerateStableHeightCurve(int index)
    {
        float seedHeightOffset = (currentSeed % 1000) * 0.001f;
        // A slow sine with amplitude roadCurvature * 0.3 plus Perlin noise of about plus or minus
        // roadCurvature * 0.1; with the defaults, heights stay near plus or minus 2.4.
        return (Mathf.Sin((index * curveFrequency * 0.5f) + seedHeightOffset) * roadCurvature * 0.3f) +
               ((GetSeededPerlinNoise(index * 0.05f, 200f) - 0.5f) * roadCurvature * 0.2f);
    }
    
    private float GenerateAdvancedCurve(int index)
    {
        float curveValue = 0f;
        // The remainder lies between -999 and 999, so the seed shifts every sine phase below by up
        // to about plus or minus 2 radians.
        float seedOffset = (currentSeed % 1000) * 0.002f;
        
        // Base wave with amplitude roadCurvature * 0.8, which is 4.8 with the defaults.
        curveValue += Mathf.Sin((index * curveFrequency) + seedOffset) * roadCurvature * 0.8f;
        
        float sharpAngle = index * curveFrequency * 2.5f + seedOffset;
        // sin(a) * sin²(a/2) is zero at multiples of π, flat near multiples of 2π, and peaks at
        // about plus or minus 0.65 at a = 2π/3 and 4π/3. It is scaled by 0.7 * sharpTurnIntensity,
        // which is 5.6 with the defaults.
        float sharpTurn = Mathf.Sin(sharpAngle) * Mathf.Pow(Mathf.Sin(sharpAngle * 0.5f), 2);
        curveValue += Mathf.Clamp(sharpTurn * sharpTurnIntensity * 0.7f, -maxCurveDeviation, maxCurveDeviation);
        
        float ovalAngle = index * curveFrequency * ovalTurnLength + seedOffset;
        // Keeps the sign of the sine but raises its size to the power 1.5.
        float ovalTurn = Mathf.Sign(Mathf.Sin(ovalAngle)) * Mathf.Pow(Mathf.Abs(Mathf.Sin(ovalAngle)), 1.5f);
        curveValue += Mathf.Clamp(ovalTurn * roadCurvature * 0.8f, -maxCurveDeviation * 0.8f, maxCurveDeviation * 0.8f);
        
        float randomTurnNoiseX = index * 0.1f + (currentSeed % 100);
        // The threshold is 1 - 0.3 * 0.7 = 0.79 with the defaults, so only high noise values add a
        // turn. Its sign and size come from two further noise samples offset by 10 and 20.
        if (GetSeededPerlinNoise(randomTurnNoiseX, 0f) > 1f - (randomTurnChance * 0.7f))
        {
            float randomTurn = Mathf.Sign(GetSeededPerlinNoise(randomTurnNoiseX + 10f, 0f) - 0.5f) * 
                              GetSeededPerlinNoise(randomTurnNoiseX + 20f, 0f) * sharpTurnIntensity * 0.8f;
            curveValue += Mathf.Clamp(randomTurn, -maxCurveDeviation * 0.6f, maxCurveDeviation * 0.6f);
        }
        
        float hairpinAngle = index * curveFrequency * 0.15f + seedOffset;
        // With the defaults the phase rises by 0.03 per index, so the sine exceeds 0.85 for about
        // 37 consecutive indices in every cycle of about 209.
        if (Mathf.Sin(hairpinAngle) > 0.85f)
        {
            // Intensity grows from 0 to at most 0.15 * 15 = 2.25 at the peak. The cosine changes
            // sign at the peak, so the turn switches direction halfway through the window.
            float hairpinIntensity = (Mathf.Sin(hairpinAngle) - 0.85f) * 15f;
            float hairpinTurn = Mathf.Sign(Mathf.Cos(hairpinAngle)) * hairpinIntensity * roadCurvature * 0.8f;
            curveValue += Mathf.Clamp(hairpinTurn, -maxCurveDeviation * 0.7f, maxCurveDeviation * 0.7f);
        }
        
        curveValue += (GetSeededPerlinNoise(index * 0.2f, 100f) - 0.5f) * roadCurvature * 0.4f;
        // The final clamp keeps the whole offset within plus or minus maxCurveDeviation.
        return Mathf.Clamp(curveValue, -maxCurveDeviation, maxCurveDeviation);
    }
    
    private void ExtendControlPoints()
    {
        // New points continue the index sequence, so X and both curves pick up where the existing
        // points end.
        int currentPointCount = controlPoints.Count;
        for (int i = 0; i < extensionPointCount; i++)
        {
            int ptIndex = currentPointCount + i;
            float xPosition = ptIndex * controlPointSpacing;
            float height = GenerateStableHeightCurve(ptIndex);
            float zCurve = GenerateAdvancedCurve(ptIndex);
            
            if (controlPoints.Count > 0)
            {
                // Clamped against the last point in the list, which includes points added earlier
                // in this loop.
                Vector3 prevPoint = controlPoints[controlPoints.Count - 1];
                if (Mathf.Abs(zCurve - prevPoint.z) > maxCurveDeviation)
                    zCurve = prevPoint.z + (Mathf.Sign(zCurve - prevPoint.z) * maxCurveDeviation);
                if (Mathf.Abs(height - prevPoint.y) > (maxCurveDeviation * 0.5f))
                    height = prevPoint.y + (Mathf.Sign(height - prevPoint.y) * (maxCurveDeviation * 0.5f));
            }
            controlPoints.Add(new Vector3(xPosition, height, zCurve));
        }
    }
    
    private void GenerateSplineData()
    {
        splinePoints.Clear();
        splineDirections.Clear();
        splineRights.Clear();
        splineUps.Clear();
        
        // Catmull-Rom needs four control points per segment. With fewer, every spline list stays
        // empty and BuildRoadMesh returns early.
        if (controlPoints.Count < 4) return;
        
        List<Vector3> tempPoints = new List<Vector3>();
        List<Vector3> tempDirections = new List<Vector3>();
        
        // Segment i runs from control point i + 1 to i + 2, so the spline starts at control point
        // 1. There are Count - 3 segments of splineResolution samples each, with t from 0 up to
        // but not including 1.
        for (int i = 0; i < controlPoints.Count - 3; i++)
        {
            for (int j = 0; j < splineResolution; j++)
            {
                float t = (float)j / splineResolution;
                Vector3 point = CalculateCatmullRomPoint(t, controlPoints[i], controlPoints[i + 1], controlPoints[i + 2], controlPoints[i + 3]);
                Vector3 direction = CalculateCatmullRomTangent(t, controlPoints[i], controlPoints[i + 1], controlPoints[i + 2], controlPoints[i + 3]);
                
                // A near-zero tangent would normalize to zero, so it borrows the previous
                // direction, or forward for the very first sample.
                if (direction.sqrMagnitude < 0.001f)
                    direction = tempDirections.Count > 0 ? tempDirections[tempDirections.Count - 1] : Vector3.forward;
                    
                tempPoints.Add(point);
                tempDirections.Add(direction.normalized);
            }
        }
        
        if (controlPoints.Count >= 4)
        {
            // Adds the t = 1 end of the last segment, which equals control point Count - 2, so the
            // spline ends there rather than at the last control point.
            Vector3 lastPoint = CalculateCatmullRomPoint(1f, controlPoints[controlPoints.Count - 4], controlPoints[controlPoints.Count - 3], controlPoints[controlPoints.Count - 2], controlPoints[controlPoints.Count - 1]);
            Vector3 lastDir = CalculateCatmullRomTangent(1f, controlPoints[controlPoints.Count - 4], controlPoints[controlPoints.Count - 3], controlPoints[controlPoints.Count - 2], controlPoints[controlPoints.Count - 1]);
            if (lastDir.sqrMagnitude < 0.001f && tempDirections.Count > 0) lastDir = tempDirections[tempDirections.Count - 1];
            tempPoints.Add(lastPoint);
            tempDirections.Add(lastDir.normalized);
        }
        
        CalculateImprovedStableFrames(tempPoints, tempDirections);
    }
    
    private void CalculateImprovedStableFrames(List<Vector3> points, List<Vector3> directions)
    {
        // The point and direction lists are replaced by copies, while the right and up lists,
        // cleared by the caller, are appended here; all four end with equal length.
        splinePoints = new List<Vector3>(points);
        splineDirections = new List<Vector3>(directions);
        
        if (points.Count == 0) return;
        
        Vector3 up = lastValidUp;
        // Right is up × tangent. With up (0,1,0) and a tangent along +X this gives (0,0,-1), and
        // rebuilding up as tangent × right returns (0,1,0).
        Vector3 right = Vector3.Cross(up, directions[0]).normalized;
        
        // If the carried up lies along the tangent, the cross product vanishes and the carried
        // right is used instead.
        if (right.sqrMagnitude < 0.001f) right = lastValidRight;
        
        up = Vector3.Cross(directions[0], right).normalized;
        splineRights.Add(right);
        splineUps.Add(up);
        
        for (int i = 1; i < points.Count; i++)
        {
            Vector3 prevRight = splineRights[i - 1];
            Vector3 prevUp = splineUps[i - 1];
            Vector3 prevDirection = directions[i - 1];
            Vector3 currentDirection = directions[i];
            
            Vector3 newRight = prevRight;
            Vector3 newUp = prevUp;
            
            // Rotates the previous frame by the turn that takes the previous tangent into the
            // current one. Turns of 0.5 degrees or less keep the previous frame as it is before it
            // is re-orthogonalized.
            Vector3 rotationAxis = Vector3.Cross(prevDirection, currentDirection);
            float angle = Vector3.Angle(prevDirection, currentDirection);
            
            if (rotationAxis.magnitude > 0.001f && angle > 0.5f)
            {
                Quaternion rotation = Quaternion.AngleAxis(angle, rotationAxis.normalized);
                Vector3 rotatedRight = rotation * prevRight;
                Vector3 rotatedUp = rotation * prevUp;
                
                if (enableStabilization)
                {
                    // With the defaults each step follows 80 percent of that turn before it is
                    // re-orthogonalized.
                    newRight = Vector3.Slerp(prevRight, rotatedRight, frameStabilizationStrength);
                    newUp = Vector3.Slerp(prevUp, rotatedUp, frameStabilizationStrength);
                }
                else
                {
                    newRight = rotatedRight;
                    newUp = rotatedUp;
                }
            }
            
            // Re-orthogonalizes against the current tangent, so right, up and tangent end up as
            // perpendicular unit vectors on either branch.
            newRight = Vector3.Cross(newUp, currentDirection).normalized;
            newUp = Vector3.Cross(currentDirection, newRight).normalized;
            
            // NaN here comes from a degenerate cross product; the previous frame is reused.
            if (float.IsNaN(newRight.x) || float.IsNaN(newUp.x)) { newRight = splineRights[i - 1]; newUp = splineUps[i - 1]; }
            
            splineRights.Add(newRight);
            splineUps.Add(newUp);
            
            // After the loop these hold the last point's frame, which seeds the next rebuild.
            lastValidRight = newRight;
            lastValidUp = newUp;
        }
    }
    
    private Vector3 CalculateCatmullRomPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        // Uniform Catmull-Rom: t = 0 returns p1 and t = 1 returns p2, while p0 and p3 only shape
        // the curve between them.
        return 0.5f * ((2f * p1) + (-p0 + p2) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t * t + (-p0 + 3f * p1 - 3f * p2 + p3) * t * t * t);
    }
    
    private Vector3 CalculateCatmullRomTangent(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        // Derivative of the point formula with respect to t; at t = 0 it equals (p2 - p0) / 2. Its
        // length varies, so callers normalize it.
        return 0.5f * ((-p0 + p2) + 2f * (2f * p0 - 5f * p1 + 4f * p2 - p3) * t + 3f * (-p0 + 3f * p1 - 3f * p2 + p3) * t * t);
    }
    
    /// <summary>
    /// Every spline point contributes 12 vertices. The first four sit on the top surface, ordered
    /// outer left, road left, road right, outer right. The next four are the same points pushed
    /// down by roadThickness. The last four are the road's own copies of its edges, top then
    /// bottom, so the road's UVs don't have to match the grass's. BuildTriangles depends on this
    /// order and count.
    /// </summary>
    private void BuildRoadMesh()
    {
        ClearMeshData();
        // With fewer than two spline points the buffers are cleared but the previous mesh stays
        // assigned.
        if (splinePoints.Count < 2) return;
        
        totalDistance = 0f;
        for (int i = 0; i < splinePoints.Count; i++)
        {
            // The V coordinates use arc length, so texture tiling follows the road's length rather
            // than the sample count.
            if (i > 0) totalDistance += Vector3.Distance(splinePoints[i - 1], splinePoints[i]);
            
            float halfRoadWidth = roadWidth * 0.5f;
            float halfBiomeWidth = halfRoadWidth + biomeWidth;
            
            vertices.Add(splinePoints[i] - (splineRights[i] * halfBiomeWidth));
            vertices.Add(splinePoints[i] - (splineRights[i] * halfRoadWidth));
            vertices.Add(splinePoints[i] + (splineRights[i] * halfRoadWidth));
            vertices.Add(splinePoints[i] + (splineRights[i] * halfBiomeWidth));
            
            vertices.Add(splinePoints[i] - (splineRights[i] * halfBiomeWidth) - (splineUps[i] * roadThickness));
            vertices.Add(splinePoints[i] - (splineRights[i] * halfRoadWidth) - (splineUps[i] * roadThickness));
            vertices.Add(splinePoints[i] + (splineRights[i] * halfRoadWidth) - (splineUps[i] * roadThickness));
            vertices.Add(splinePoints[i] + (splineRights[i] * halfBiomeWidth) - (splineUps[i] * roadThickness));
            
            vertices.Add(splinePoints[i] - (splineRights[i] * halfRoadWidth));
            vertices.Add(splinePoints[i] + (splineRights[i] * halfRoadWidth));
            vertices.Add(splinePoints[i] - (splineRights[i] * halfRoadWidth) - (splineUps[i] * roadThickness));
            vertices.Add(splinePoints[i] + (splineRights[i] * halfRoadWidth) - (splineUps[i] * roadThickness));
            
            // At 100 units along the road, V is 100 * 0.1 = 10, then 10 * 8 = 80 for the biome and
            // 10 * 10 = 100 for the road. With the defaults the road texture therefore repeats
            // once per unit and the biome texture 0.8 times per unit.
            float uvDistance = totalDistance * textureScale;
            // The eight biome UVs alternate U between 0 and biomeTextureScale.x across vertex
            // offsets 0 to 7. The left strip runs from U 0 at its outer edge, and the right strip
            // from U 0 at the road edge.
            for (int j = 0; j < 4; j++)
            {
                uvs.Add(new Vector2(0, uvDistance * biomeTextureScale.y));
                uvs.Add(new Vector2(biomeTextureScale.x, uvDistance * biomeTextureScale.y));
            }
            // Offsets 8 to 11 get U 0 at the left road edge and roadTextureScale.x at the right,
            // so the road texture spans the road once across.
            for (int j = 0; j < 2; j++)
            {
                uvs.Add(new Vector2(0, uvDistance * roadTextureScale.y));
                uvs.Add(new Vector2(roadTextureScale.x, uvDistance * roadTextureScale.y));
            }
            
            // Top vertices face along up and bottom ones against it, in the same 4, 4, 2, 2 order
            // as the vertices.
            for (int j = 0; j < 4; j++) normals.Add(splineUps[i]);
            for (int j = 0; j < 4; j++) normals.Add(-splineUps[i]);
            for (int j = 0; j < 2; j++) normals.Add(splineUps[i]);
            for (int j = 0; j < 2; j++) normals.Add(-splineUps[i]);
        }
        
        // Triangles, mesh, collider and centre line must come after the vertex loop, since they
        // index into or copy its results.
        BuildTriangles();
        CreateAndAssignMesh();
        CreateCenterLine();
    }
    
    private void ClearMeshData()
    {
        vertices.Clear();
        uvs.Clear();
        normals.Clear();
        leftBiomeTriangles.Clear();
        roadTriangles.Clear();
        rightBiomeTriangles.Clear();
    }
    
    private void BuildTriangles()
    {
        // Each pair of neighbouring spline points forms a segment. Vertex offsets 0 to 3 are the
        // top row, 4 to 7 the bottom row and 8 to 11 the road's own edges, so each strip uses one
        // top pair and the matching bottom pair.
        int segmentCount = splinePoints.Count - 1;
        int verticesPerSegment = 12;
        
        for (int i = 0; i < segmentCount; i++)
        {
            int segmentBase = i * verticesPerSegment;
            int nextSegmentBase = (i + 1) * verticesPerSegment;
            
            // Stops if the vertex list is shorter than the next segment needs, so no index points
            // past the buffer.
            if (nextSegmentBase + 11 >= vertices.Count) break;
            
            // The biome strips use the edge vertices 1 and 2, while the road uses its own copies 8
            // to 11, so each submesh carries its own UVs along the same edge.
            BuildSegmentTriangles(segmentBase, nextSegmentBase, 0, 1, 4, 5, leftBiomeTriangles);
            BuildSegmentTriangles(segmentBase, nextSegmentBase, 8, 9, 10, 11, roadTriangles);
            BuildSegmentTriangles(segmentBase, nextSegmentBase, 2, 3, 6, 7, rightBiomeTriangles);
        }
    }
    
    private void BuildSegmentTriangles(int segmentBase, int nextSegmentBase, int tl, int tr, int bl, int br, List<int> tris)
    {
        // Two triangles for the top face and two for the bottom; the bottom ones are listed in the
        // opposite order so they face the other way. Each call adds 12 indices.
        tris.Add(segmentBase + tl); tris.Add(nextSegmentBase + tl); tris.Add(segmentBase + tr);
        tris.Add(segmentBase + tr); tris.Add(nextSegmentBase + tl); tris.Add(nextSegmentBase + tr);
        tris.Add(segmentBase + bl); tris.Add(segmentBase + br); tris.Add(nextSegmentBase + bl);
        tris.Add(segmentBase + br); tris.Add(nextSegmentBase + br); tris.Add(nextSegmentBase + bl);
    }
    
    private void CreateAndAssignMesh()
    {
        // The old mesh is destroyed before it is replaced, so rebuilt meshes do not pile up.
        if (roadMesh != null) DestroyImmediate(roadMesh);
        
        // 32-bit indices lift the 65535-vertex limit. At 12 vertices per point, 16-bit indices
        // would cap the road at about 5461 spline points, and every extension adds more.
        roadMesh = new Mesh { indexFormat = UnityEngine.Rendering.IndexFormat.UInt32, name = "ProceduralRoad" };
        roadMesh.SetVertices(vertices);
        roadMesh.SetUVs(0, uvs);
        roadMesh.SetNormals(normals);
        
        // Submesh indices 0, 1 and 2 must match the order of the material array below.
        roadMesh.subMeshCount = 3;
        roadMesh.SetTriangles(leftBiomeTriangles, 0);
        roadMesh.SetTriangles(roadTriangles, 1);
        roadMesh.SetTriangles(rightBiomeTriangles, 2);
        
        roadMesh.RecalculateBounds();
        
        GetComponent<MeshFilter>().mesh = roadMesh;
        GetComponent<MeshRenderer>().materials = new Material[]
        {
            leftBiomeMaterial,
            roadMaterial,
            rightBiomeMaterial
        };
        
        MeshCollider meshCollider = GetComponent<MeshCollider>();
        // The collider uses the same mesh as the renderer, so the drivable surface matches the
        // visible one. Convex stays off so the collider keeps the road's actual shape.
        meshCollider.sharedMesh = null;
        meshCollider.sharedMesh = roadMesh;
        meshCollider.convex = false;
    }
    
    private void CreateCenterLine()
    {
        // The line object is recreated on each build, with one position per spline point.
        if (centerLineObject != null) DestroyImmediate(centerLineObject);
        
        centerLineObject = new GameObject("CenterLine");
        centerLineObject.transform.SetParent(transform);
        
        LineRenderer lineRenderer = centerLineObject.AddComponent<LineRenderer>();
        lineRenderer.material = centerLineMaterial;
        lineRenderer.widthMultiplier = 0.15f;
        
        lineRenderer.positionCount = splinePoints.Count;
        for (int i = 0; i < splinePoints.Count; i++)
        {
            // Lifted 0.05 along up so the line sits just above the road surface.
            Vector3 linePos = splinePoints[i] + (splineUps[i] * 0.05f);
            lineRenderer.SetPosition(i, linePos);
        }
    }
    
    /// <summary>
    /// Every rebuild clears the trees and outer objects and places them again along the whole
    /// spline. Coins are cleared only for a new road; an extension adds them along the new part.
    /// </summary>
    private void UpdateGeneratedObjects()
    {
        ClearChildren(treeParent);
        ClearChildren(outerObjectParent);
        // nextCoinSplineIndex is 1 only on a fresh road or after RegenerateRoad resets it, so
        // extensions keep the existing coins.
        if (nextCoinSplineIndex == 1) ClearChildren(coinParent);
        
        // Trees sit 2 + 3 = 5 units from the centre with the defaults, and outer objects 2 + 8 + 5
        // = 15 units, beyond the biome edge.
        float treeOffset = (roadWidth * 0.5f) + treeOffsetFromRoad;
        PlacePairedObjectsAlongSpline(treePrefabs, treeParent, treeSpacing, treeOffset);
        
        float biomeOffset = (roadWidth * 0.5f) + biomeWidth + outerObjectOffsetFromBiome;
        PlacePairedObjectsAlongSpline(outerBiomePrefabs, outerObjectParent, outerObjectSpacing, biomeOffset);
        
        PlaceCoinsAlongSpline();
    }
    
    private void ClearChildren(Transform parent)
    {
        if (parent == null) return;
        
        // Walks backwards so that removing children does not shift the indices still to visit. In
        // play mode Destroy is deferred to the end of the frame, so the old children still exist
        // while the new ones are placed.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            if (Application.isEditor && !Application.isPlaying)
                DestroyImmediate(parent.GetChild(i).gameObject);
            else
                Destroy(parent.GetChild(i).gameObject);
        }
    }

    private void PlacePairedObjectsAlongSpline(GameObject[] prefabs, Transform parent, float spacing, float totalOffsetFromCenter)
    {
        // Nothing is placed with no prefabs, no parent or a spacing of zero or less.
        if (prefabs == null || prefabs.Length == 0 || parent == null || spacing <= 0) return;

        float distanceSinceLastPlacement = 0f;
        for (int i = 1; i < splinePoints.Count; i++)
        {
            distanceSinceLastPlacement += Vector3.Distance(splinePoints[i - 1], splinePoints[i]);
            // Resets to zero instead of carrying the overshoot, so each real gap is the spacing
            // plus part of one point step. For example, spacing 15 with samples 0.4 apart in X
            // gives a pair about every 38 samples on a straight, and fewer samples per pair on
            // curves.
            if (distanceSinceLastPlacement >= spacing)
            {
                distanceSinceLastPlacement = 0f;
                PlaceObjectPairAtSplineIndex(i, prefabs, parent, totalOffsetFromCenter);
            }
        }
    }
    
    private void PlaceObjectPairAtSplineIndex(int splineIndex, GameObject[] prefabs, Transform parent, float offsetFromCenter)
    {
        // Sol
        Vector3 leftPos = splinePoints[splineIndex] - (splineRights[splineIndex] * offsetFromCenter);
        // The draws on seedRandom come in the order left prefab, left spin, right prefab, right
        // spin, because each prefab index is evaluated before its InstantiateSingleObject call
        // runs.
        InstantiateSingleObject(prefabs[GetSeededRandomRange(0, prefabs.Length)], leftPos, splineUps[splineIndex], parent);

        // Sağ
        Vector3 rightPos = splinePoints[splineIndex] + (splineRights[splineIndex] * offsetFromCenter);
        InstantiateSingleObject(prefabs[GetSeededRandomRange(0, prefabs.Length)], rightPos, splineUps[splineIndex], parent);
    }
    
    private void InstantiateSingleObject(GameObject prefab, Vector3 position, Vector3 up, Transform parent)
    {
        GameObject instance = Instantiate(prefab, position, Quaternion.identity, parent);
        // Aligns the object's up with the road's up first, then spins it about that local axis by
        // a seeded angle from 0 to 360 degrees.
        instance.transform.up = up;
        instance.transform.Rotate(0, GetSeededRandom() * 360f, 0, Space.Self);
    }

    private void PlaceCoinsAlongSpline()
    {
        if (coinPrefab == null || coinParent == null) return;

        // Resumes from where the last pass stopped instead of from the road start.
        float distanceSinceLastPlacement = coinDistanceSinceLastPlacement;
        
        // Starts at 1 on a fresh road, because each step measures from point i - 1.
        for (int i = nextCoinSplineIndex; i < splinePoints.Count; i++)
        {
            distanceSinceLastPlacement += Vector3.Distance(splinePoints[i - 1], splinePoints[i]);
            
            // Yolun o anki durumuna (içerideyse içerideki aradaysa aradaki) göre gereken mesafe
            float requiredDistance = isPlacingGroup ? spacingWithinGroup : spacingBetweenGroups;
            
            // With the defaults: five coins 3 units apart, then a 50-unit gap that places nothing
            // and only restarts the group, then the next coin 3 units later. The last coin of one
            // group and the first of the next are therefore at least 53 units apart.
            if (distanceSinceLastPlacement >= requiredDistance)
            {
                distanceSinceLastPlacement = 0f;
                
                // Eğer şu an coin basmamız lazımsa
                if (isPlacingGroup)
                {
                    Vector3 spawnPos = splinePoints[i];
                    Vector3 upVector = splineUps[i];
                    Vector3 rightVector = splineRights[i];
                    
                    // Sides alternate coin by coin and carry over between groups; with 5 coins per
                    // group, the next group starts on the opposite side.
                    float offsetX = isNextCoinOnRight ? coinHorizontalOffset : -coinHorizontalOffset;
                    Vector3 finalPos = spawnPos + (rightVector * offsetX) + (upVector * coinHeightOffset);
                    
                    GameObject newCoin = Instantiate(coinPrefab, finalPos, Quaternion.identity, coinParent);
                    newCoin.transform.up = upVector;
                    
                    // Each coin gets its own spin and bob behaviour, added at runtime.
                    newCoin.AddComponent<VisualCoin>();
                    
                    // Sağ / Sol tarafı
                    isNextCoinOnRight = !isNextCoinOnRight;
                    coinsPlacedInCurrentGroup++;
                    
                    // Grup dolduysa sisteme ara ver
                    if (coinsPlacedInCurrentGroup >= coinsPerGroup)
                    {
                        isPlacingGroup = false; // Şimdi aradayız kodumuza göre
                        coinsPlacedInCurrentGroup = 0; // Bir sonraki grup için 0'la
                    }
                }
                else
                {
                    // Coin koymadık arti isPlacingGroup ,false , oyleyse arara geldik yeni grupa hazirlaniyoruz
                    isPlacingGroup = true;
                }
            }
        }
        
        // The next pass goes on from here, so the coins already placed, or collected, stay as
        // they are.
        coinDistanceSinceLastPlacement = distanceSinceLastPlacement;
        // Moves past every index this pass walked. The next pass starts at the first point added
        // by an extension and measures from the point before it.
        if (splinePoints.Count > nextCoinSplineIndex) nextCoinSplineIndex = splinePoints.Count;
    }

    private void CheckForRoadExtension()
    {
        // No check runs before the player spawns or while the spline is empty.
        if (playerTransform == null || splinePoints.Count == 0) return;
        
        // This is straight-line distance to the last spline point, not distance along the road.
        // Each extension moves the end 15 * 8 = 120 units further in X with the defaults.
        float distanceToEnd = Vector3.Distance(playerTransform.position, splinePoints[splinePoints.Count - 1]);
        if (distanceToEnd < extensionTriggerDistance) ExtendRoad();
    }
    
    private void ExtendRoad()
    {
        if (enableDebugLogs) Debug.Log("Extending road...");
        // Recomputes the whole spline, mesh, collider, centre line and scenery, not just the new
        // part, so the work grows with the road's length.
        ExtendControlPoints();
        GenerateSplineData();
        BuildRoadMesh();
        UpdateGeneratedObjects();
    }
    
    public void RegenerateRoad()
    {
        // Stops a pending chaser spawn from the previous road, so only the new coroutine spawns
        // one.
        StopAllCoroutines();
        
        if (playerTransform != null)
        {
            Destroy(playerTransform.gameObject);
            playerTransform = null;
        }

        if (chaserInstance != null)
        {
            Destroy(chaserInstance);
            chaserInstance = null;
        }
        
        // Coin değişkenlerini başa sarıyoruz (Reset)
        isNextCoinOnRight = false;
        // Putting nextCoinSplineIndex back to 1 is what makes UpdateGeneratedObjects clear the old
        // coins.
        coinsPlacedInCurrentGroup = 0;
        isPlacingGroup = true;
        nextCoinSplineIndex = 1;
        coinDistanceSinceLastPlacement = 0f;
        
        // Without a SetSeed call the seed is unchanged, so the control points and road shape
        // repeat. seedRandom carries on, so prefab picks and spins differ.
        GenerateInitialRoad();
        SpawnAndPositionPlayerCar(); 
        StartCoroutine(SpawnChaserAfterDelay());
    }
    
    public void RegenerateRoadWithSeed(int seed)
    {
        // seedRandom is reseeded too, so the placement draws start over from the seed's sequence.
        SetSeed(seed);
        RegenerateRoad();
    }

    public void ResetPlayerPosition()
    {
        // Uses spline index 35 of the current road; it does nothing if no player exists.
        MovePlayerToStart();
    }
    
    private void OnDestroy()
    {
        // Releases the generated mesh, centre line and chaser together with this component.
        if (roadMesh != null) DestroyImmediate(roadMesh);
        if (centerLineObject != null) DestroyImmediate(centerLineObject);
        if (chaserInstance != null) Destroy(chaserInstance);
    }
    
    private void OnDrawGizmosSelected()
    {
        // The gizmos share the debug-log switch.
        if (!enableDebugLogs) return;
        if (controlPoints != null && controlPoints.Count > 0)
        {
            Gizmos.color = Color.red;
            for (int i = 0; i < controlPoints.Count; i++)
            {
                Gizmos.DrawWireSphere(controlPoints[i], 0.5f);
                if (i > 0) Gizmos.DrawLine(controlPoints[i - 1], controlPoints[i]);
            }
        }
        
        if (splinePoints != null && splinePoints.Count > 0)
        {
            Gizmos.color = Color.green;
            for (int i = 0; i < splinePoints.Count; i++)
            {
                Gizmos.DrawWireSphere(splinePoints[i], 0.2f);
                
                if (splineDirections != null && i < splineDirections.Count)
                {
                    Gizmos.color = Color.blue;
                    Gizmos.DrawRay(splinePoints[i], splineDirections[i] * 2f);
                }
                
                if (splineRights != null && i < splineRights.Count)
                {
                    Gizmos.color = Color.yellow;
                    Gizmos.DrawRay(splinePoints[i], splineRights[i] * 1f);
                }
            }
        }
        
        if (playerTransform != null && splinePoints != null && splinePoints.Count > 0)
        {
            Gizmos.color = Color.cyan;
            // The sphere around the road end marks the region where the player triggers an
            // extension.
            Gizmos.DrawWireSphere(splinePoints[splinePoints.Count - 1], extensionTriggerDistance);
        }
    }

    // Coinler burada dönüyor
    public class VisualCoin : MonoBehaviour
    {
        private Vector3 startPosition;
        
        /// <summary>
        /// Captures the spawn position, so the bob oscillates around it.
        /// </summary>
        private void Start() { startPosition = transform.position; }
        
        private void Update()
        {
            // With no generator, the coin stays still.
            if (ProceduralRoadGenerator.Instance == null) return;
            
            // Spinning about its own up leaves transform.up unchanged, so the bob line stays
            // fixed. As a nested class it can read the generator's private settings, which are
            // fetched every frame.
            transform.Rotate(transform.up, ProceduralRoadGenerator.Instance.coinRotationSpeed * Time.deltaTime, Space.World);
            // With speed 2 and height 0.1, the coin moves up to 0.1 units either side of its
            // start, one full cycle about every 3.14 seconds.
            float bobOffset = Mathf.Sin(Time.time * ProceduralRoadGenerator.Instance.coinBobSpeed) * ProceduralRoadGenerator.Instance.coinBobHeight;
            transform.position = startPosition + (transform.up * bobOffset);
        }
    }
}
