/*
 * Shows a frames-per-second readout toggled with F10 and keeps a single instance across scene
 * loads. The on/off state lives in the "fpsCounter" PlayerPrefs key: Start clears it, F10 writes
 * the opposite of opened, and each Update reads it back into opened before showing or hiding the
 * text. F9 turns off saving on exit and loads the tutorial scene.
 */
using UnityEngine;
using TMPro;

public class FPSCounter : MonoBehaviour
{
    public static FPSCounter Instance;

    private float time;
    private float pollingTime = 1f;
    private int frameCount;
    [SerializeField] private TextMeshProUGUI fpsCounterText;

    private bool opened;

    /// <summary>
    /// A copy created by a later scene destroys its own object, so the first instance and its text
    /// stay.
    /// </summary>
    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        PlayerPrefs.SetInt("fpsCounter", 0);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.F10))
        {
            if(opened)
            {
                PlayerPrefs.SetInt("fpsCounter", 0);
            }
            else
            {
                PlayerPrefs.SetInt("fpsCounter", 1);
            }
        }

        if(Input.GetKeyDown(KeyCode.F9))
        {
            SaveManager.Instance.saveAfterExit = false;
            LevelManager.Instance.LoadScene("TutorialScene");
        }

        if(PlayerPrefs.GetInt("fpsCounter") == 1)
        {
            opened = true;
        }
        else if(PlayerPrefs.GetInt("fpsCounter") == 0)
        {
            opened = false;
        }

        if(opened)
        {
            fpsCounterText.gameObject.SetActive(true);
            CountFps();
        }
        else
        {
            fpsCounterText.gameObject.SetActive(false);
        }
    }

    void CountFps()
    {
        time += Time.deltaTime;

        frameCount++;

        // Averages over at least pollingTime seconds: 61 frames in 1.02 s gives RoundToInt(59.8) =
        // 60, and the extra 0.02 s carries into the next window.
        if (time >= pollingTime)
        {
            int fps = Mathf.RoundToInt(frameCount / time);
            fpsCounterText.text = fps.ToString() + " FPS";
            time -= pollingTime;
            frameCount = 0;
        }
    }
}
