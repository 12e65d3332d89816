using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Zeroes the session score when the game scene starts, since the persistent ScoreManager carries
/// it across scenes.
/// </summary>
public class GameManager : MonoBehaviour
{
    // Oyun sahneye ilk yüklendiğinde bir kere çalışır.
    void Start()
    {
        // Eğer ScoreManager sahnede varsa, yeni seansı başlat.
        if (ScoreManager.Instance != null)
        {
            ScoreManager.Instance.StartNewSession();
        }
        else
        {
            Debug.LogError("Sahne'de bir ScoreManager bulunamadı!");
        }
    }
}
