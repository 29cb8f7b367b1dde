/*
 * Pause menu: Escape or P toggles it while canToMenu allows and no tree panel is open, and time is
 * frozen while it shows. Settings sits inside the menu, so the same keys first step back from
 * settings.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public static MenuController Instance;
    [SerializeField] private GameObject menuParent; 
    [SerializeField] private GameObject settingParent;
    /// <summary>
    /// Cleared by MSGBox while a message is showing, so the menu cannot open over it.
    /// </summary>
    public bool canToMenu = false;
    public bool isOpened = false;

    private void Start()
    {
        canToMenu = true;
    }

    private void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if(canToMenu && !TreeManager.Instance.isOpened)
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P))
            {
                CloseOpenMenu();
            }
        }
    }

    public void CloseMenu()
    {
        Time.timeScale = 1;
        settingParent.SetActive(false);
        menuParent.SetActive(false);
    }

    public void CloseOpenMenu()
    {
        if (settingParent.activeSelf)
        {
            BackToMenu();
            return;
        }
        // The pause state is taken from the menu before the toggle. A hidden menu is about to
        // open, so time stops.
        StopTime(!menuParent.activeSelf); 
        menuParent.SetActive(!menuParent.activeSelf);

        if (!menuParent.activeSelf)
        {
            isOpened = false;
            settingParent.SetActive(false);
        }
        else
        {
            isOpened = true;
        }
    }

    public void BackToMenu()
    {
        // When coming from settings the menu is hidden, so settings is closed and the menu shown.
        // Time stays stopped.
        if (!menuParent.activeSelf)
        {
            settingParent.SetActive(false);
        }
        menuParent.SetActive(true);
    }

    public void BackToMainMenu()
    {
        SaveManager.Instance.isCutScene = false;
        SaveManager.Instance.Save();
        LevelManager.Instance.LoadScene("menu");
    }

    public void GoToSetting()
    {
        menuParent.SetActive(false);
        settingParent.SetActive(true);
    }

    private void StopTime(bool value)
    {
        if (value)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
