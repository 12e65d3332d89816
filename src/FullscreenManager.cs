using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A missing key defaults to fullscreen on first launch. Values are stored as 1 or 0 under
/// "IsFullscreen".
/// </summary>
public class FullscreenManager : MonoBehaviour
{
    // Inspector'dan Toggle bileşenini atayacağız
    [SerializeField] private Toggle fullscreenToggle;

    private void Start()
    {
        // Oyun başladığında son ayarı yükle
        LoadSetting();
    }

    public void SetFullscreen(bool isFullscreen)
    {
        // Saved at once, so the choice holds across restarts.
        Screen.fullScreen = isFullscreen;
        SaveSetting(isFullscreen);
        Debug.Log("Tam Ekran Modu: " + isFullscreen);
    }

    private void SaveSetting(bool isFullscreen)
    {
        PlayerPrefs.SetInt("IsFullscreen", isFullscreen ? 1 : 0);
        PlayerPrefs.Save();
    }

    private void LoadSetting()
    {
        bool isFullscreen;
        
        // Eğer kaydedilmiş bir ayar varsa onu al, yoksa varsayılan olarak tam ekran açık (true) olsun.
        if (PlayerPrefs.HasKey("IsFullscreen"))
        {
            isFullscreen = PlayerPrefs.GetInt("IsFullscreen") == 1;
        }
        else
        {
            // İlk oyun başlatmada tam ekran olsun istiyoruz
            isFullscreen = true; 
        }

        // Ayarı uygula
        Screen.fullScreen = isFullscreen;
        // Toggle'ın durumunu güncelle
        fullscreenToggle.isOn = isFullscreen;
    }
}
