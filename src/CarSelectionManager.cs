using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Index in cars doubles as the PlayerPrefs key suffix ("CarUnlocked_" + index) and as the saved
/// SelectedCarIndex, so reordering the array remaps unlocks and the selection.
/// </summary>
public class CarSelectionManager : MonoBehaviour
{
    [Header("Araba Listesi")]
    public Car[] cars;

    [Header("UI Elemanları")]
    [Tooltip("Oyuncunun sahip olduğu toplam altını gösteren metin.")]
    public TextMeshProUGUI totalCoinsText;
    [Tooltip("Arabayı seçmek için kullanılan buton.")]
    public Button selectButton;
    [Tooltip("Arabayı satın almak için kullanılan buton.")]
    public Button buyButton;
    [Tooltip("Satın alma butonunun üzerindeki fiyat metnini gösteren bileşen.")]
    public TextMeshProUGUI buyButtonText;
    
    private int currentIndex = 0;
    private int totalCoins;

    void Start()
    {
        // Unlock flags must be loaded before ShowCar, which picks the select or buy button from
        // them.
        LoadCarData();
        // Must run before ShowCar, which compares totalCoins with the price to enable the buy
        // button.
        UpdateTotalCoinsUI();
        ShowCar(currentIndex);
    }

    // Arabaların kilit durumunu PlayerPrefs'ten yükle
    void LoadCarData()
    {
        // İlk arabayı her zaman açık say (oyuncunun en başta sahip olduğu araba)
        cars[0].isUnlocked = true;
        // Writes the first car's key as unlocked every time this scene starts, so it can never be
        // saved as locked.
        PlayerPrefs.SetInt("CarUnlocked_0", 1);

        // Diğerlerini yükle
        for (int i = 1; i < cars.Length; i++)
        {
            // A missing key reads as 0, so a car with no saved entry shows as locked.
            cars[i].isUnlocked = PlayerPrefs.GetInt("CarUnlocked_" + i, 0) == 1;
        }
    }
    
    void UpdateTotalCoinsUI()
    {
        // Toplam puanı ScoreManager'dan al
        totalCoins = ScoreManager.GetTotalScore();
        if (totalCoinsText != null)
        {
            totalCoinsText.text = totalCoins.ToString();
        }
    }

    /// <summary>
    /// Every car in the array needs a carGameObject, since all of them are hidden first so that
    /// only one shows.
    /// </summary>
    void ShowCar(int index)
    {
        // Önce tüm arabaları gizle
        foreach (var car in cars)
        {
            car.carGameObject.SetActive(false);
        }

        // Sadece seçili olanı göster
        Car currentCar = cars[index];
        currentCar.carGameObject.SetActive(true);

        // Butonların durumunu ayarla
        if (currentCar.isUnlocked)
        {
            selectButton.gameObject.SetActive(true);
            buyButton.gameObject.SetActive(false);
        }
        else
        {
            selectButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(true);
            if (buyButtonText != null)
            {
                buyButtonText.text = currentCar.price + " COIN";
            }
            
            // Yeterli parası varsa butonu aktif et
            if (totalCoins >= currentCar.price)
            {
                buyButton.interactable = true;
            }
            else
            {
                buyButton.interactable = false;
            }
        }
    }

    // "Sonraki" butonu bu fonksiyonu çağıracak
    public void NextCar()
    {
        // Wraps from the last index back to 0. For 4 cars: 3 becomes (3+1)%4 = 0.
        currentIndex = (currentIndex + 1) % cars.Length;
        ShowCar(currentIndex);
    }

    // "Önceki" butonu bu fonksiyonu çağıracak
    public void PreviousCar()
    {
        currentIndex--;
        if (currentIndex < 0)
        {
            // Wraps from 0 to the last car, mirroring NextCar.
            currentIndex = cars.Length - 1;
        }
        ShowCar(currentIndex);
    }
    
    // "Seç" butonu bu fonksiyonu çağıracak
    public void SelectCar()
    {
        // Seçilen arabanın indeksini kaydet
        PlayerPrefs.SetInt("SelectedCarIndex", currentIndex);
        PlayerPrefs.Save();
        
        // Seçim yapıldığı için geri ana menüye dön
        SceneManager.LoadScene("StartMenu"); 
    }

    // "Satın Al" butonu bu fonksiyonu çağıracak
    public void BuyCar()
    {
        Car currentCar = cars[currentIndex];
        
        // Checked again here, besides the button state, because totalCoins is only refreshed when
        // the UI updates.
        if(totalCoins >= currentCar.price)
        {
            // Altını düş
            int newTotalCoins = totalCoins - currentCar.price;
            // Writes the same key as ScoreManager's TOTAL_SCORE_KEY, so spending lowers the total
            // that runs add to.
            PlayerPrefs.SetInt("PlayerTotalScore", newTotalCoins);
            
            // Arabanın kilidini aç
            currentCar.isUnlocked = true;
            PlayerPrefs.SetInt("CarUnlocked_" + currentIndex, 1);
            PlayerPrefs.Save();
            
            Debug.Log(currentCar.name + " satın alındı!");
            
            // Reads the total back from PlayerPrefs so the label and the cached totalCoins match
            // what was saved.
            UpdateTotalCoinsUI();
            ShowCar(currentIndex); // Butonların görünümünü güncellemek için
        }
        else
        {
            Debug.LogWarning("Yeterli altın yok!");
        }
    }
}
