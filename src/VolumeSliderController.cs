/*
 * Binds a slider to the music volume saved under "musicVolume" and forwards changes to the music
 * player. In GameScene the slider is disabled instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VolumeSliderController : MonoBehaviour
{
    public Slider volumeSlider;

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "GameScene")
        {
            volumeSlider.interactable = false;
            return;
        }

        float savedVolume = PlayerPrefs.GetFloat("musicVolume", 1f);
        // The value is set before the listener is added, so this assignment does not trigger a
        // save.
        volumeSlider.value = savedVolume;

        volumeSlider.onValueChanged.AddListener(OnSliderValueChanged);
    }

    void OnSliderValueChanged(float value)
    {
        if (MusicPlayer.instance != null)
        {
            MusicPlayer.instance.SetVolume(value);
        }
    }
}
