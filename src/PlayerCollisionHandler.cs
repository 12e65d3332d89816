/*
 * On entering a trigger tagged as the chaser, banks the session score through ScoreManager's
 * EndSession, restores normal time scale, then loads the game-over scene; with no ScoreManager it
 * only warns and still loads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerCollisionHandler : MonoBehaviour
{
    [SerializeField] private string chaserTag = "Chaser";
    [SerializeField] private string gameOverSceneName = "GameOverScene";

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(chaserTag))
        {
            // Skoru kaydet
            if (ScoreManager.Instance != null)
            {
                // Read before EndSession, which zeroes SessionScore, so reading it afterward would
                // log 0.
                int anlikSeansSkoru = ScoreManager.Instance.SessionScore; 
                Debug.Log("ÇARPILMA ANINDAKİ SEANS SKORU: " + anlikSeansSkoru);
    
                // Skorları kaydet
                ScoreManager.Instance.EndSession();
                Debug.Log("Skor başarıyla kaydedildi.");
            }
            else
            {
                Debug.LogWarning("ScoreManager bulunamadı!");
            }

            // Zaman ölçeğini normale döndür.
            Time.timeScale = 1f;
            
            // Oyun bitti sahnesine geç
            SceneManager.LoadScene(gameOverSceneName);
        }
    }
}
