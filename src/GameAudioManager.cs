using UnityEngine;

public class GameAudioManager : MonoBehaviour
{
    private const string VOLUME_KEY = "MasterVolumeValue";

    /// <summary>
    /// Sets every AudioSource in loaded scenes, inactive ones included, to the saved
    /// MasterVolumeValue. Sources created afterwards keep their own volume.
    /// </summary>
    void Awake()
    {
        // Kaydedilmiþ olan ses deðerini al
        float savedVolume = PlayerPrefs.GetFloat(VOLUME_KEY, 1f);

        // GameScene sahnesindeki TÜM AudioSource'larý bul.
        AudioSource[] allGameSceneSources = FindObjectsOfType<AudioSource>(true);

        // Bulunan tüm ses kaynaklarýný döngüyle geç
        foreach (AudioSource source in allGameSceneSources)
        {
            // Eðer AudioSource boþ deðilse
            if (source != null)
            {
                // Ses seviyesini kaydedilmiþ deðere ayarla
                source.volume = savedVolume;
            }
        }
    }
}
