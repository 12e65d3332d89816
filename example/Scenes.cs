// The host's part: the build's scene list, each scene built in code with the objects and the
// inspector fields that the editor would give it. Materials, clips and trees are blank placeholders.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each method fills an empty scene. Engine.Load calls it inside Build after destroying the old
/// scene's roots, so Awake and OnEnable wait until every field assigned here is in place.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A fixed seed, so each run builds the road from the same seed.
    /// </summary>
    public const int RoadSeed = 12345;

    /// <summary>
    /// These names must match the ones passed to SceneManager.LoadScene; a name not added here logs
    /// an error and loads nothing.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("StartMenu", StartMenu);
        Engine.AddScene("CarHolderMenu", CarHolderMenu);
        Engine.AddScene("OptionsMenu", OptionsMenu);
        Engine.AddScene("AccountMenu", AccountMenu);
        Engine.AddScene("GameScene", GameScene);
        Engine.AddScene("GameOverScene", GameOverScene);
    }

    public static void StartMenu()
    {
        Add<SceneLoader>("SceneLoader");
        // MusicPlayer sits on the same object as the AudioSource, which is what Program reads
        // through MusicPlayer.instance.GetComponent<AudioSource>().
        Add<AudioSource>("Music").gameObject.AddComponent<MusicPlayer>();
        Add<TotalScoreDisplay>("TotalScoreText");
    }

    public static void CarHolderMenu()
    {
        var manager = Add<CarSelectionManager>("CarSelectionManager");
        // Prices 0, 10 and 40.
        manager.cars = new[] { ShowroomCar("Car 0", 0), ShowroomCar("Car 1", 10), ShowroomCar("Car 2", 40) };
        manager.totalCoinsText = Add<TextMeshProUGUI>("TotalCoinsText");
        manager.selectButton = Add<Button>("SelectButton");
        manager.buyButton = Add<Button>("BuyButton");
        manager.buyButtonText = Add<TextMeshProUGUI>("BuyButtonText");
        // The buy label becomes a child of the buy button.
        manager.buyButtonText.transform.SetParent(manager.buyButton.transform);
        Add<SceneLoader>("SceneLoader");
    }

    public static void OptionsMenu()
    {
        Add<SettingsManager>("SettingsManager").volumeSlider = Add<Slider>("MasterVolumeSlider");
        var musicSlider = Add<Slider>("MusicVolumeSlider");
        musicSlider.gameObject.AddComponent<VolumeSliderController>().volumeSlider = musicSlider;
        // Engine.Set writes non-public inspector fields by reflection and throws
        // MissingFieldException when the name matches no field in the type or its bases.
        Engine.Set(Add<FullscreenManager>("FullscreenManager"), "fullscreenToggle", Add<Toggle>("FullscreenToggle"));
        var sample = Add<DropdownSample>("DropdownSample");
        Engine.Set(sample, "text", Add<TextMeshProUGUI>("DropdownText"));
        Engine.Set(sample, "dropdownWithoutPlaceholder", Add<TMP_Dropdown>("Dropdown"));
        var placeholder = Add<TMP_Dropdown>("DropdownWithPlaceholder");
        // -1 means no option is chosen, which Program prints as "no selection".
        placeholder.value = -1;
        Engine.Set(sample, "dropdownWithPlaceholder", placeholder);
        Add<SceneLoader>("SceneLoader");
    }

    public static void AccountMenu()
    {
        Add<SceneLoader>("SceneLoader");
    }

    public static void GameScene()
    {
        // Prefabs made with Engine.Prefab are not in the scene, so their behaviours never wake;
        // only the copies Instantiate makes take part.
        var road = Add<ProceduralRoadGenerator>("RoadGenerator");
        Engine.Set(road, "useRandomSeed", false);
        Engine.Set(road, "generateNewSeedOnStart", false);
        Engine.Set(road, "manualSeed", RoadSeed);
        Engine.Set(road, "carPrefabs", new[] { CarPrefab("Car 0"), CarPrefab("Car 1"), CarPrefab("Car 2") });
        GameObject chaser = Engine.Prefab("Chaser");
        chaser.tag = "Chaser";
        // The chaser's collider is a trigger, the collider Contacts hands to the car.
        chaser.AddComponent<Collider>().isTrigger = true;
        chaser.AddComponent<AudioSource>();
        chaser.AddComponent<ApplySavedVolume>();
        Engine.Set(road, "chaserPrefab", chaser);
        GameObject coin = Engine.Prefab("Coin");
        coin.AddComponent<CoinCollection>();
        Engine.Set(road, "coinPrefab", coin);
        Engine.Set(road, "treePrefabs", new[] { Engine.Prefab("Tree") });
        Engine.Set(road, "outerBiomePrefabs", new[] { Engine.Prefab("Rock") });
        // Blank materials, each named after the field it fills.
        foreach (string material in new[] { "roadMaterial", "leftBiomeMaterial", "rightBiomeMaterial", "centerLineMaterial" })
        {
            Engine.Set(road, material, new Material { name = material });
        }
        Engine.Set(Add<ScoreManager>("ScoreManager"), "coinCollectSound", new AudioClip { name = "Coin" });
        Add<GameManager>("GameManager");
        Add<UIManager>("UIManager");
        Add<GameAudioManager>("GameAudioManager");
        Add<Text>("SpeedText");
        Add<Text>("SessionCoin_Text");
        // The game scene carries its own music volume slider with the same controller as the
        // options menu.
        var musicSlider = Add<Slider>("MusicVolumeSlider");
        musicSlider.gameObject.AddComponent<VolumeSliderController>().volumeSlider = musicSlider;
    }

    public static void GameOverScene()
    {
        Add<TotalScoreDisplay>("TotalScoreText");
        Add<SceneLoader>("SceneLoader");
    }

    // The player's car: the root tagged Player, its camera a child aimed at the root.
    public static GameObject CarPrefab(string name)
    {
        GameObject car = Engine.Prefab(name);
        car.tag = "Player";
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>();
        car.AddComponent<CarSpeedometer>();
        car.AddComponent<PlayerCollisionHandler>();
        // The camera is the car's first and only child, which Program reads with GetChild(0).
        var camera = new GameObject("Camera");
        camera.transform.SetParent(car.transform);
        // Points at the prefab's root. Engine.Copy remaps references inside the copied hierarchy,
        // so each spawned camera follows its own car.
        camera.AddComponent<SuperSmoothFollow>().target = car.transform;
        return car;
    }

    private static Car ShowroomCar(string name, int price)
    {
        // Plain scene objects, not prefabs, so each CarRotator wakes and runs with the scene.
        var car = new Car { name = name, price = price, carGameObject = new GameObject(name) };
        car.carGameObject.AddComponent<CarRotator>();
        return car;
    }

    /// <summary>
    /// Each call creates a new root object in the scene being built.
    /// </summary>
    private static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();
}
