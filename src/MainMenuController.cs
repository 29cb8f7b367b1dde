/*
 * Handles the title screen: it switches between the menu and settings panels, loads the scene for
 * the saved level, starts a new game, and quits with or without saving.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    [SerializeField] private GameObject settingPrefab;
    [SerializeField] private GameObject menuPrefab;

    private void Start()
    {
        // Applies the stored volume. PlayerPrefs.GetFloat returns 0 if it was never saved.
        settingPrefab.GetComponent<SettingController>().SetVolume(PlayerPrefs.GetFloat("volume"));
    }

    public void LoadSave()
    {
        // Save levels 0 to 4 each map to a scene, in play order. Any other value loads nothing.
        if(SaveManager.Instance.data.level == 0)
        {
            LevelManager.Instance.LoadScene("VillageLife");
        }
        else if (SaveManager.Instance.data.level == 1)
        {
            LevelManager.Instance.LoadScene("VillageDeath");
        }
        else if (SaveManager.Instance.data.level == 2)
        {
            LevelManager.Instance.LoadScene("Forest");
        }
        else if (SaveManager.Instance.data.level == 3)
        {
            LevelManager.Instance.LoadScene("Cave");
        }
        else if (SaveManager.Instance.data.level == 4)
        {
            LevelManager.Instance.LoadScene("City");
        }
    }

    public void CreateSave()
    {
        try
        {
            // A failed delete is only logged. The new game still starts from VillageLife with the
            // play timer reset to 0.
            SaveManager.Instance.DeleteGame();
        }
        catch
        {
            Debug.LogError("Failed to remove!");
        }
        LevelManager.Instance.LoadScene("VillageLife");

        PlayerPrefs.SetFloat("timer", 0);
        Timer.Instance.StartTimer();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackToMenu();
        }
    }

    public void BackToMenu()
    {
        menuPrefab.SetActive(true);
        settingPrefab.SetActive(false);
    }

    public void GoToSetting()
    {
        menuPrefab.SetActive(false);
        settingPrefab.SetActive(true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void ExitGameNoSave()
    {
        // Clears the save-on-exit flag, then quits after 0.6 s.
        SaveManager.Instance.saveAfterExit = false;
        Invoke("ExitGame", 0.6f);
    }

}
