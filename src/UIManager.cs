/*
 * Shows the player car's speed as a whole number in a text element, through a single instance that
 * survives scene loads. References not set in the Inspector are found by the "Player" tag and the
 * "SpeedText" object name. This lookup runs again after every scene load, and Update keeps
 * retrying the car search until a car is found.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    [Header("UI Elements")]
    [SerializeField] private Text speedText;

    [Header("Player References")]
    [SerializeField] private CarSpeedometer playerCarSpeedometer;

    public static UIManager Instance { get; private set; }

    private void Awake()
    {
        // A later copy destroys itself and returns before subscribing, so only the kept instance
        // handles scene loads.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void Start()
    {
        UpdateSpeedText(0f);
        if (playerCarSpeedometer == null)
        {
            FindPlayerCar();
        }
        if (speedText == null)
        {
            FindSpeedText();
        }
    }

    private void Update()
    {
        if (playerCarSpeedometer != null)
        {
            UpdateSpeedText(playerCarSpeedometer.CurrentSpeedKPH);
        }
        else
        {
            // Runs the tag search every frame while no car is found.
            FindPlayerCar();
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        FindSpeedText();
        FindPlayerCar();
        UpdateSpeedText(0f);
    }

    public void SetPlayerCar(CarSpeedometer car)
    {
        playerCarSpeedometer = car;
    }

    private void FindPlayerCar()
    {
        GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
        if (playerObject != null)
        {
            playerCarSpeedometer = playerObject.GetComponent<CarSpeedometer>();
        }
    }

    private void FindSpeedText()
    {
        GameObject textObject = GameObject.Find("SpeedText");
        if (textObject != null)
        {
            speedText = textObject.GetComponent<Text>();
        }
    }

    private void UpdateSpeedText(float speed)
    {
        if (speedText != null)
        {
            // FloorToInt rounds down, so 87.9 shows as 87.
            speedText.text = Mathf.FloorToInt(speed).ToString();
        }
    }
}
