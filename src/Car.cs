using UnityEngine;

// Bu sınıfı serileştirilebilir yapıyoruz ki Unity Inspector'da gösterebilelim.
[System.Serializable]
public class Car
{
    public string name;
    public GameObject carGameObject;
    /// <summary>
    /// Compared with the saved total from ScoreManager in the showroom, so it uses the same coin
    /// units.
    /// </summary>
    public int price;
    [HideInInspector] // Bu alanı Inspector'da gizle ama kod tarafında erişilebilir yap
    public bool isUnlocked;
}
