using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A persistent singleton. The first instance survives scene loads and later copies destroy
/// themselves in Awake.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance { get; private set; }

    [Header("UI Referansı")]
    [Tooltip("Mevcut turda toplanan puan sayısını gösteren UI metni.")]
    [SerializeField] private Text sessionScoreText;

    [Header("Ses Efektleri")]
    [Tooltip("Puan toplandığında çalacak olan ses klibi.")]
    [SerializeField] private AudioClip coinCollectSound;

    public int SessionScore { get; private set; }
    private AudioSource audioSource;
    private const string TOTAL_SCORE_KEY = "PlayerTotalScore"; // PlayerPrefs anahtarı

    private void Awake()
    {
        // Singleton kurulumu
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;

        DontDestroyOnLoad(gameObject);
        audioSource = GetComponent<AudioSource>();
        audioSource.playOnAwake = false;
    }

    /// <summary>
    /// The text reference goes null when its scene unloads, so it is searched for by name every
    /// frame until found again.
    /// </summary>
    private void Update()
    {
        // UI referansı kaybolmuşsa, sahnede yeni bir UI nesnesi var mı diye kontrol et.
        if (sessionScoreText == null)
        {
            FindUITextElement();
        }
    }

    // Seans başladığında çağrılır
    public void StartNewSession()
    {
        SessionScore = 0;
        UpdateSessionScoreUI();
    }

    // Seans skoruna puan ekler
    public void AddToSessionScore(int amount)
    {
        // Zero and negative amounts are ignored, so coins can never lower the session score.
        if (amount <= 0)
        {
            return;
        }   
        SessionScore += amount;
        UpdateSessionScoreUI();
        PlayCoinSound(); // Skor ekleme olduğunda ses çal
    }
    

    // Seans bittiğinde (çarpışma/ölüm anında) skoru toplam skora aktar.
    public void EndSession()
    {
        // Kayıtlı toplam skoru al
        int newTotal = PlayerPrefs.GetInt(TOTAL_SCORE_KEY, 0) + SessionScore;
        
        // Yeni birleşik skoru kaydet
        PlayerPrefs.SetInt(TOTAL_SCORE_KEY, newTotal);
        PlayerPrefs.Save(); // Anlık diske yazmak için
        
        Debug.Log($"Seans bitti. Seans Skoru: {SessionScore}. Yeni Toplam Skor: {newTotal}");
        
        // Seans skorunu sıfırla
        SessionScore = 0;
        UpdateSessionScoreUI();
    }
    
    /// <summary>
    /// Tüm oyuncu skorunu (toplam skor + seans skoru) sıfırlar.
    /// Inspector üzerinden sağ tık menüsüyle de erişilebilir.
    /// </summary>
    [ContextMenu("Reset All Player Score Data")]
    public void ResetAllData()
    {
        // Removes only the coin total. The car unlock keys and the selected car stay.
        PlayerPrefs.DeleteKey(TOTAL_SCORE_KEY);
        PlayerPrefs.Save();
        SessionScore = 0;
        UpdateSessionScoreUI();
        Debug.LogWarning("TÜM OYUNCU SKOR VERİLERİ SIFIRLANDI!");
    }
    
    /// <summary>
    /// Oyuncunun kaydedilmiş toplam skorunu almak için statik yardımcı metot.
    /// Diğer scriptler bu metoda erişebilir.
    /// </summary>
    /// <returns>Oyuncunun toplam skoru (int).</returns>
    public static int GetTotalScore()
    {
        // Direkt olarak PlayerPrefs'ten oku ve döndür.
        return PlayerPrefs.GetInt(TOTAL_SCORE_KEY, 0);
    }
    

    private void PlayCoinSound()
    {
        if (audioSource != null && coinCollectSound != null)
        {
            // PlayOneShot, çalmakta olan sesleri kesmeden sesi çalar.
            audioSource.PlayOneShot(coinCollectSound);
        }
        else if (coinCollectSound == null)
        {
            Debug.LogWarning("Puan toplama sesi (AudioClip) ScoreManager'a atanmamış!");
        }
    }
    
    /// <summary>
    /// Lets a scene hand over its text directly instead of waiting for the search by name.
    /// </summary>
    public void AssignUI(Text newSessionText)
    {
        sessionScoreText = newSessionText;
        UpdateSessionScoreUI();
    }
    
    // Referans kaybolduğunda Update tarafından çağrılarak referansı yeniden alır.
    private void FindUITextElement()
    {
        if (sessionScoreText == null)
        {
            // UI metnini ismine göre ara.
            GameObject textObject = GameObject.Find("SessionCoin_Text");
            
            if (textObject != null)
            {
                sessionScoreText = textObject.GetComponent<Text>();
                if (sessionScoreText != null)
                {
                    UpdateSessionScoreUI();
                    Debug.Log("ScoreManager: UI referansı sahneye dönünce yeniden bulundu.");
                }
            }
        }
    }
    
    private void UpdateSessionScoreUI()
    {
        if (sessionScoreText != null)
        {
            sessionScoreText.text = SessionScore.ToString();
        }
    }
}
