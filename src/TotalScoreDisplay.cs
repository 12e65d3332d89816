using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads the saved total on each enable. It does not refresh by itself when coins change while it
/// is active.
/// </summary>
[RequireComponent(typeof(Text))]
public class TotalScoreDisplay : MonoBehaviour
{
    private Text totalScoreText;

    void Awake()
    {
        // Objede bulunan Text komponentini bulup saklayalım.
        totalScoreText = GetComponent<Text>();
    }

    // Bu script'in bağlı olduğu GameObject her aktif olduğunda (sahne yüklendiğinde) bu metot çalışır.
    void OnEnable()
    {
        UpdateScoreDisplay();
    }

    /// <summary>
    /// Ekrandaki skoru en güncel haliyle günceller.
    /// Bu metot başka scriptler tarafından da çağrılabilir. Örneğin, bir düğmeye basıldığında skoru yenilemek için.
    /// </summary>
    public void UpdateScoreDisplay()
    {
        // Biriktirilmiş toplam skoru ScoreManager'dan al.
        int totalScore = ScoreManager.GetTotalScore();

        // Text component'inin değerini bu skora eşitle.
        if (totalScoreText != null)
        {
            totalScoreText.text = totalScore.ToString();
        }
        else
        {
            // Passing the object as context selects it when the log entry is clicked.
            Debug.LogError("TotalScoreDisplay için Text bileşeni bulunamadı!", this.gameObject);
        }
    }
}
