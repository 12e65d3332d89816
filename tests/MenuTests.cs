/*
 * Tests for the menu side of the example game. Each test loads a scene, calls the scene's scripts
 * as a button press or slider change would, and checks the active scene, the saved PlayerPrefs
 * keys and the shown texts. They cover scene switching, browsing, buying and selecting cars in the
 * showroom, and the coin total. They also cover the volume and fullscreen options, the music
 * player and score manager that persist across loads, and the dropdown sample.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SceneLoaderOpensEveryMenuAndExitQuits()
    {
        Load("StartMenu");
        // The presses run in order, each on the SceneLoader of the scene the previous press
        // opened, so the last one leaves StartMenu loaded for the ExitGame and GameStartScene
        // checks.
        var presses = new (Action<SceneLoader> press, string scene)[]
        {
            (loader => loader.LoadCarSelectionScene(), "CarHolderMenu"),
            (loader => loader.OptionsMenuScene(), "OptionsMenu"),
            (loader => loader.AccountMenuScene(), "AccountMenu"),
            (loader => loader.MainMenuScene(), "StartMenu"),
        };
        foreach (var (press, scene) in presses)
        {
            press(Find<SceneLoader>());
            Assert.Equal(scene, ActiveScene);
        }
        // ExitGame is expected to raise Engine.HasQuit, and the SceneLoader is then looked up
        // again to start the game.
        Find<SceneLoader>().ExitGame();
        Assert.True(Engine.HasQuit);
        Find<SceneLoader>().GameStartScene();
        Assert.Equal("GameScene", ActiveScene);
    }

    [Fact]
    public void BrowsingWrapsBothWaysShowingOnlyTheCurrentCarWhichSpins()
    {
        Load("CarHolderMenu");
        var showroom = Find<CarSelectionManager>();
        // Single makes this fail if no car, or more than one, is active at once.
        string Shown() => showroom.cars.Single(car => car.carGameObject.activeSelf).name;
        Assert.Equal("Car 0", Shown());
        // From the first car, PreviousCar wraps to the last of the three (Car 2), and the next
        // NextCar wraps back to Car 0.
        showroom.PreviousCar();
        Assert.Equal("Car 2", Shown());
        showroom.NextCar();
        Assert.Equal("Car 0", Shown());
        showroom.NextCar();
        Assert.Equal("Car 1", Shown());
        // 50 frames of 0.02 s make 1 s, so the expected yaw of 30 degrees, checked to one decimal
        // place, is one second of spinning by the shown car.
        Frames(50);
        Assert.Equal(30f, showroom.cars[1].carGameObject.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void BuyingSpendsTheTotalAndUnlocksTheCarForGood()
    {
        // The button text prices car 1 at 10 coins, so buying it from a total of 25 leaves 25 - 10
        // = 15, which is both saved and shown.
        PlayerPrefs.SetInt("PlayerTotalScore", 25);
        Load("CarHolderMenu");
        var showroom = Find<CarSelectionManager>();
        showroom.NextCar();
        Assert.Equal("10 COIN", showroom.buyButtonText.text);
        Assert.True(showroom.buyButton.interactable);
        showroom.BuyCar();
        Assert.Equal(15, ScoreManager.GetTotalScore());
        Assert.Equal("15", showroom.totalCoinsText.text);
        Assert.True(showroom.selectButton.gameObject.activeSelf);
        // Loading the showroom again and finding its manager anew checks that the unlock survives
        // a scene load, not just the current objects.
        Load("CarHolderMenu");
        Assert.True(Find<CarSelectionManager>().cars[1].isUnlocked);
    }

    [Fact]
    public void BuyingWithTooFewCoinsChangesNothing()
    {
        // 9 coins is one short of the 10-coin price. The buy button must be off, and a forced
        // BuyCar must leave the total, the car's flag and the CarUnlocked_1 key untouched.
        PlayerPrefs.SetInt("PlayerTotalScore", 9);
        Load("CarHolderMenu");
        var showroom = Find<CarSelectionManager>();
        showroom.NextCar();
        Assert.False(showroom.buyButton.interactable);
        showroom.BuyCar();
        Assert.Equal(9, ScoreManager.GetTotalScore());
        Assert.False(showroom.cars[1].isUnlocked);
        Assert.False(PlayerPrefs.HasKey("CarUnlocked_1"));
    }

    [Fact]
    public void SelectedCarIsSavedAndSpawnedInTheGame()
    {
        // Marks car 2 unlocked through the same CarUnlocked_<index> key the purchase test checks,
        // without spending coins.
        PlayerPrefs.SetInt("CarUnlocked_2", 1);
        Load("CarHolderMenu");
        var showroom = Find<CarSelectionManager>();
        showroom.PreviousCar();
        // Selecting saves index 2 under SelectedCarIndex and returns to StartMenu. The game scene
        // then spawns a clone of that car, found by its Player tag.
        showroom.SelectCar();
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedCarIndex"));
        Assert.Equal("StartMenu", ActiveScene);
        Load("GameScene");
        Assert.Equal("Car 2(Clone)", Player().name);
    }

    [Fact]
    public void SelectedIndexOutOfRangeSpawnsTheFirstCar()
    {
        // Index 3 is past the last of the three cars (0..2), and the game is expected to fall back
        // to car 0.
        PlayerPrefs.SetInt("SelectedCarIndex", 3);
        Load("GameScene");
        Assert.Equal("Car 0(Clone)", Player().name);
    }

    [Fact]
    public void TotalIsShownAndResetAllDataClearsIt()
    {
        PlayerPrefs.SetInt("PlayerTotalScore", 42);
        Load("StartMenu");
        Assert.Equal("42", Find<TotalScoreDisplay>().GetComponent<Text>().text);
        Load("GameScene");
        // Reset is called in the game scene, and the total is then read in GameOverScene. The key
        // must be gone rather than set to 0, although the display shows "0".
        ScoreManager.Instance.ResetAllData();
        Load("GameOverScene");
        Assert.Equal("0", Find<TotalScoreDisplay>().GetComponent<Text>().text);
        Assert.False(PlayerPrefs.HasKey("PlayerTotalScore"));
    }

    [Fact]
    public void MasterVolumeIsSavedAndAppliedToTheGamesSources()
    {
        Load("OptionsMenu");
        Find<SettingsManager>().volumeSlider.value = 0.4f;
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("MasterVolumeValue"));
        Load("GameScene");
        Assert.Equal(0.4f, ScoreManager.Instance.GetComponent<AudioSource>().volume);
        // The chaser only appears after a delay (see the chaser test, between 4.8 s and 5.2 s), so
        // 60 frames of 0.1 s, which is 6 s, pass before its AudioSource is checked.
        Frames(60, 0.1f);
        Assert.Equal(0.4f, GameObject.FindGameObjectWithTag("Chaser").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void MusicStopsInTheGameResumesInMenusAndFollowsItsUnlockedSlider()
    {
        Load("StartMenu");
        // MusicPlayer.instance is a static reference that outlives scene loads, so this one
        // AudioSource is checked after every change of scene.
        AudioSource music = MusicPlayer.instance.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Load("OptionsMenu");
        Find<VolumeSliderController>().volumeSlider.value = 0.3f;
        Assert.Equal(0.3f, music.volume);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("musicVolume"));
        Load("GameScene");
        Assert.False(music.isPlaying);
        Slider locked = Find<VolumeSliderController>().volumeSlider;
        Assert.False(locked.interactable);
        locked.value = 0.9f;
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("musicVolume"));
        Load("StartMenu");
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void SecondMusicPlayerOrScoreManagerDestroysItselfAndTheFirstKeepsItsState()
    {
        Load("StartMenu");
        MusicPlayer music = MusicPlayer.instance;
        music.SetVolume(0.2f);
        // Loading StartMenu again brings a second MusicPlayer. The first must stay the instance,
        // keep its volume of 0.2 and be the only one left, even among inactive objects.
        Load("StartMenu");
        Assert.Same(music, MusicPlayer.instance);
        Assert.Equal(0.2f, music.GetComponent<AudioSource>().volume);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<MusicPlayer>(true));
        Load("GameScene");
        ScoreManager score = ScoreManager.Instance;
        score.AddToSessionScore(3);
        // LoadScene is called without the extra frame Load runs, so the duplicate ScoreManager
        // must already be gone, and the session score of 3 kept, right after the load.
        SceneManager.LoadScene("GameScene");
        Assert.Same(score, ScoreManager.Instance);
        Assert.Equal(3, score.SessionScore);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ScoreManager>(true));
    }

    [Fact]
    public void FullscreenIsOnByDefaultAndTheChoiceIsAppliedSavedAndRestored()
    {
        // Forcing false first shows that, with nothing saved, the options scene turns fullscreen
        // on and ticks the toggle.
        Screen.fullScreen = false;
        Load("OptionsMenu");
        Assert.True(Screen.fullScreen);
        Assert.True(Find<Toggle>().isOn);
        Find<FullscreenManager>().SetFullscreen(false);
        Assert.False(Screen.fullScreen);
        Assert.Equal(0, PlayerPrefs.GetInt("IsFullscreen"));
        // Forcing true before the reload checks that the saved IsFullscreen value of 0 wins,
        // turning fullscreen off and unticking the toggle again.
        Screen.fullScreen = true;
        Load("OptionsMenu");
        Assert.False(Screen.fullScreen);
        Assert.False(Find<Toggle>().isOn);
    }

    [Fact]
    public void DropdownSampleShowsBothValuesOrAnErrorWithoutASelection()
    {
        Load("OptionsMenu");
        var sample = Find<DropdownSample>();
        var text = Find<TextMeshProUGUI>();
        // The test expects the error while one dropdown is still at -1.
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);
        TMP_Dropdown[] dropdowns = UnityEngine.Object.FindObjectsOfType<TMP_Dropdown>(true);
        // The two dropdowns are told apart by their start values, -1 and 0. The text then lists
        // the one that started at 0 (now 2) before the one that started at -1 (now 1).
        dropdowns.Single(dropdown => dropdown.value == -1).value = 1;
        dropdowns.Single(dropdown => dropdown.value == 0).value = 2;
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n2 - 1", text.text);
    }
}
