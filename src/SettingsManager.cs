using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only writes the MasterVolumeValue preference. ApplySavedVolume and GameAudioManager read it when
/// they start.
/// </summary>
public class SettingsManager : MonoBehaviour
{
    // --- Inspektörden Atanacak UI Elemanlarý ---
    [Header("UI Elemanları")]
    [Tooltip("Ses seviyesini ayarlayan UI Slider'ı.")]
    public Slider volumeSlider;

    // Kaydedilecek ses ayarý anahtarýnýn ismi
    private const string VOLUME_KEY = "MasterVolumeValue";

    /// <summary>
    /// Setting the slider before adding the listener keeps the initial load from saving the value
    /// straight back.
    /// </summary>
    void Start()
    {
        // 1. Önceki ayarý PlayerPrefs'ten okuma
        // Eðer daha önce ayar yapýlmadýysa, varsayýlan olarak 1f (%100) deðerini al.
        float savedVolume = PlayerPrefs.GetFloat(VOLUME_KEY, 1f);

        // 2. Slider'ý kaydedilmiþ deðere ayarla (Slider'ý güncelle)
        volumeSlider.value = savedVolume;

        // 3. Slider'ýn ses seviyesini deðiþtirdiðinde çaðrýlacak metodu atama
        volumeSlider.onValueChanged.AddListener(SaveVolumeSetting);
    }

    // Slider deðiþtiðinde çaðrýlacak metot
    public void SaveVolumeSetting(float volume)
    {
        // Ses deðerini PlayerPrefs'e kaydet (float tipindedir)
        PlayerPrefs.SetFloat(VOLUME_KEY, volume);

        // Saðlamlaþtýrma için ayarlarý diske yazma
        PlayerPrefs.Save();
    }
}
