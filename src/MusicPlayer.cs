/*
 * Keeps one music player alive across scene loads and restores its volume from PlayerPrefs. It
 * stops playback in the excluded scenes and restarts it elsewhere. SetVolume saves changes under
 * the same key that Awake reads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicPlayer : MonoBehaviour
{
    [SerializeField] private string[] excludedScenes = new string[] { "GameScene" };

    public static MusicPlayer instance { get; private set; }
    private AudioSource audioSource;

    void Awake()
    {
        // A later copy, such as one placed in a reloaded scene, destroys itself so only the first
        // instance keeps playing.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            audioSource = GetComponent<AudioSource>();

            // The default of 1 applies until a volume has been saved.
            float savedVolume = PlayerPrefs.GetFloat("musicVolume", 1f);
            audioSource.volume = savedVolume;
        }
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // A copy that destroyed itself in Awake is still subscribed until the end of the frame.
        if (instance != this) return;

        if (ShouldMuteInScene(scene.name))
        {
            audioSource.Stop(); // Sesi tamamen durdur
        }
        else if (!audioSource.isPlaying)
        {
            // Playback restarts only when stopped, so moving between allowed scenes does not
            // restart the track.
            audioSource.Play(); // Eðer çalmýyorsa tekrar baþlat
        }
    }

    public void SetVolume(float volume)
    {
        audioSource.volume = volume;
        PlayerPrefs.SetFloat("musicVolume", volume);
    }

    bool ShouldMuteInScene(string sceneName)
    {
        foreach (string excluded in excludedScenes)
        {
            // Names must match exactly, including case.
            if (sceneName == excluded)
                return true;
        }
        return false;
    }
}
