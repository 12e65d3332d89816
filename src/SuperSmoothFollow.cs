using UnityEngine;

/// <summary>
/// Follows only the target's yaw. Pitch and roll never move the camera's position, and the height
/// stays fixed above the target.
/// </summary>
public class SuperSmoothFollow : MonoBehaviour
{
    [Header("Hedef Ayarları")]
    [Tooltip("Kameranın takip edeceği araba (Transform).")]
    public Transform target;

    [Header("Kamera Pozisyonu")]
    [Tooltip("Kameranın arabadan ne kadar geride duracağı.")]
    public float distance = 8.0f;
    [Tooltip("Kameranın arabadan ne kadar yüksekte duracağı.")]
    public float height = 4.0f;
    [Tooltip("Pozisyon değişiminin yumuşaklığı. Düşük değerler daha yavaş ve 'tembel' bir takip sağlar.")]
    public float positionDamping = 2.0f;

    [Header("Kamera Rotasyonu")]
    [Tooltip("Kameranın hedefe dönme hızının yumuşaklığı.")]
    public float rotationDamping = 3.0f;
    [Tooltip("Kameranın, arabanın tam merkezine değil, biraz daha yukarısına bakmasını sağlar. Daha iyi bir görünüm sunar.")]
    public float lookAtHeightOffset = 1.0f;

    [Header("Gelişmiş Ayarlar")]
    [Tooltip("Kameranın, arabanın gittiği yöne doğru ne kadar ilerisine bakacağını belirler. Virajlarda görüşü iyileştirir.")]
    public float lookAheadFactor = 0.1f;

    private Rigidbody targetRigidbody;

    /// <summary>
    /// Turning off the script when there is no target stops LateUpdate from doing anything. A
    /// missing Rigidbody only turns off look-ahead.
    /// </summary>
    void Start()
    {
        // Performans ve doğru hesaplamalar için hedefin Rigidbody'sini bir kere bulup saklayalım.
        if (target == null)
        {
            Debug.LogError("Kamera için bir hedef (target) atanmadı! Lütfen Inspector'dan atama yapın.");
            this.enabled = false; // Script'i devre dışı bırak
            return;
        }
        targetRigidbody = target.GetComponent<Rigidbody>();
        if (targetRigidbody == null)
        {
            Debug.LogWarning("Hedef objede Rigidbody bulunamadı. 'Look Ahead' özelliği çalışmayabilir.");
        }
    }

    // Kamera hareketleri her zaman Update()'ten sonra yapılmalıdır.
    // Bu, arabanın tüm fizik ve pozisyon hesaplamaları bittikten SONRA kameranın pozisyon alması demektir.
    // Titremeyi önlemenin standart ve en doğru yolu.
    void LateUpdate()
    {
        // Also covers a target destroyed after Start.
        if (!target) return;

        // --- POZİSYON HESAPLAMA ---

        // Sadece YATAY düzlemdeki dönüş açısını al. Arabanın yola göre nereye baktığı önemli değil,
        //    ama hangi yöne yatay olarak baktığı önemli.
        float wantedYRotation = target.eulerAngles.y;

        // O anki kamera rotasyonunu al.
        float currentYRotation = transform.eulerAngles.y;

        // Kameranın sadece Y ekseninde arabayı yumuşakça takip etmesini sağla.
        currentYRotation = Mathf.LerpAngle(currentYRotation, wantedYRotation, positionDamping * Time.deltaTime);

        // Bu sadece yatay açıyı temsil eden bir rotasyon oluştur.
        Quaternion targetRotation = Quaternion.Euler(0, currentYRotation, 0);

        // Bu rotasyonu kullanarak, kameranın hedeften uzaklaşması (distance),
        // yukarı çıkması (height) gereken idealkonumuyu hesapla.
        Vector3 wantedPosition = target.position;
        // Positionally this uses positionDamping, not rotationDamping, for the smoothed yaw. The
        // offset is distance units behind the smoothed yaw: with distance 8 and yaw 0, the camera
        // sits at target.z - 8.
        wantedPosition -= targetRotation * Vector3.forward * distance; // Geri alma
        // Height is set as an absolute offset from the target's y, not rotated, so slopes never
        // tilt the offset.
        wantedPosition.y = target.position.y + height; // Yükseklik

        // Şimdi mevcut pozisyondan idealkonuma git. Bu, artık pitch/roll'dan etkilenmeyecek,
        // sadece yatay yön ve sabit mesafe/yükseklik ile. Bu çok daha kararlı.
        transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * positionDamping * 2.0f);

        // --- ROTASYON HESAPLAMA ---
        
        Vector3 lookAtPoint = target.position + Vector3.up * lookAtHeightOffset;

        // Look-ahead moves the aim point along the velocity. At 20 m/s with a factor of 0.1, it
        // aims 2 units ahead.
        if (targetRigidbody != null)
        {
            lookAtPoint += targetRigidbody.linearVelocity * lookAheadFactor;
        }

        // LookRotation needs a nonzero direction, which holds while the camera is not exactly on
        // the aim point.
        Quaternion finalRotation = Quaternion.LookRotation(lookAtPoint - transform.position, Vector3.up);
        
        // Kamera rotasyonunu da yumuşatarak uygula.
        transform.rotation = Quaternion.Slerp(transform.rotation, finalRotation, rotationDamping * Time.deltaTime);
    }
}
