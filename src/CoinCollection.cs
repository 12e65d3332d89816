using UnityEngine;

/// <summary>
/// The collider is forced to a trigger in Start so OnTriggerEnter fires.
/// </summary>
[RequireComponent(typeof(Collider))]
public class CoinCollection : MonoBehaviour
{
    [Header("Coin Ayarları")]
    [Tooltip("Bu coinin oyuncuya kazandıracağı puan miktarı.")]
    [SerializeField] private int coinValue = 1;

    [Header("İsteğe Bağlı Efektler")]
    [Tooltip("(İsteğe bağlı) Coin toplandığında oluşacak parçacık efekti.")]
    [SerializeField] private GameObject collectionEffectPrefab;
    [Tooltip("(İsteğe bağlı) Coin toplandığında çalınacak ses.")]
    [SerializeField] private AudioClip collectionSound;

    private bool isCollected;

    void Start()
    {
        // Collider'ın bir trigger olduğundan emin olalım.
        GetComponent<Collider>().isTrigger = true;
    }

    /// <summary>
    /// Checks the root's tag, so any child collider of the player's car can collect the coin.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // Sadece "Player" tag'ına sahip nesneler coin'i toplayabilir.
        if (!isCollected && other.transform.root.CompareTag("Player"))
        {
            CollectCoin();
        }
    }
    
    /// <summary>
    /// The coin is destroyed only after the score is added, so without a ScoreManager it stays in
    /// the scene.
    /// </summary>
    private void CollectCoin()
    {
        // Oyuncunun skoruna bu coinin değerini ekle!
        if (ScoreManager.Instance != null)
        {
            ScoreManager.Instance.AddToSessionScore(coinValue);
        }
        else
        {
            Debug.LogError("Coin toplanamadı! Sahneye bir ScoreManager nesnesi eklenmemiş.");
            return; // Skor ekleyemiyorsak, coini yok etmeyelim.
        }

        // Etkileri oluştur (efekt ve ses varsa)
        PlayCollectionEffects();

        // Destroy waits for the end of the frame, so the flag keeps a second collider of the car
        // from collecting the coin again.
        isCollected = true;

        // Coin toplandığı için sahneden kalkar.
        Destroy(gameObject);
    }

    private void PlayCollectionEffects()
    {
        if (collectionEffectPrefab != null)
        {
            Instantiate(collectionEffectPrefab, transform.position, Quaternion.identity);
        }
        if (collectionSound != null)
        {
            // PlayClipAtPoint makes its own temporary source, so the sound outlives the destroyed
            // coin.
            AudioSource.PlayClipAtPoint(collectionSound, transform.position);
        }
    }
}
