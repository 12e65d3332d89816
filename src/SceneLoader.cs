using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Each method loads a scene by name, so the string must match a scene added to the build settings
/// or loading fails.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    public void LoadCarSelectionScene()
    {
        // "CarHolderMenu" adlý sahneyi yükle
        SceneManager.LoadScene("CarHolderMenu");
    }
    public void GameStartScene()
     {
        // "GameScene" adlý sahneyi yükle
        SceneManager.LoadScene("GameScene");
    }
    public void OptionsMenuScene()
    {
        // "OptionsMenu" adlý sahneyi yükle
        SceneManager.LoadScene("OptionsMenu");
    }
    public void AccountMenuScene()
    {
        // "AccountMenu" adlý sahneyi yükle
        SceneManager.LoadScene("AccountMenu");
    }
    public void MainMenuScene()
    {
        // "StartMenu" adlý sahneyi yükle
        SceneManager.LoadScene("StartMenu");
    }
    /// <summary>
    /// Application.Quit has no effect while playing inside the Unity editor.
    /// </summary>
    public void ExitGame()
    {
        // Uygulamayý kapat
        Application.Quit();
    }
}
