using UnityEngine;

/// <summary>
/// Awake reads the Rigidbody and never null-checks it, so the component is required.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class CarSpeedometer : MonoBehaviour
{
    // Bu script'in dışarıya sunduğu tek şey, arabanın anlık hızı (KPH cinsinden).
    // Diğer script'ler bu değere salt okunur şekilde erişebilecek.
    public float CurrentSpeedKPH { get; private set; }

    // Arabanın ana Rigidbody component'i.
    private Rigidbody carRigidbody;

    /// <summary>
    /// Caches the Rigidbody once rather than looking it up every physics step.
    /// </summary>
    void Awake()
    {
        // Script başladığında, bu GameObject'e bağlı olan Rigidbody'yi bir kere bul ve sakla.
        // Her frame'de GetComponent çağırmak performansı düşürür.
        carRigidbody = GetComponent<Rigidbody>();
    }

    // FixedUpdate, fizik hesaplamaları için en uygun yerdir. Hız ölçümü de doğrudan
    // bir fizik sonucu olduğu için bu yöntemi kullanmak en doğrusu.
    void FixedUpdate()
    {
        // Rigidbody'nin anlık hızını al. Bu linearVelocity değeri Unity'de m/s (metre/saniye) birimindedir.
        float currentSpeedMS = carRigidbody.linearVelocity.magnitude;

        // Biz bunu KPH'a (kilometre/saat) çevirmek istiyoruz.
        // Çünkü insanlar hızı aşina oldukları birimle düşünürler.
        // 1 m/s = 3.6 km/h.
        CurrentSpeedKPH = currentSpeedMS * 3.6f;
    }
}
