using UnityEngine;

/// <summary>
/// RequireComponent makes Unity add an AudioSource, so the lookup in Awake finds one.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class ApplySavedVolume : MonoBehaviour
{
    // Kaydedilecek ses ayarý anahtarýnýn ismi
    private const string VOLUME_KEY = "MasterVolumeValue";

    private AudioSource audioSource;

    void Awake()
    {
        // Ses kaynaðý bileþenini bulma
        audioSource = GetComponent<AudioSource>();
    }

     /// <summary>
     /// Reads the shared MasterVolumeValue key. The default of 1 gives full volume on first launch.
     /// </summary>
     void Start()
     {
        // PlayerPrefs'ten kaydedilmiþ deðeri okuma. 
        // Eðer deðer yoksa (ilk oyun açýlýþý) varsayýlan olarak 1f (%100) kullanýlýr.
        float savedVolume = PlayerPrefs.GetFloat(VOLUME_KEY, 1f);

        // AudioSource'u kontrol etme ve uygulama
        if (audioSource != null)
        {
            audioSource.volume = savedVolume;
        }
     }
}
