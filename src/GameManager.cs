/*
 * Keeps one persistent game manager that starts the music for the active scene by name, may start
 * a cutscene in the two village scenes and triggers a fade-out while playedBackground is false,
 * and every frame opens the skill tree on K and pushes changed skill points to the save data and
 * the on-screen counter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public int SkillPoints;
    private int lastPoints;

    public bool playedBackground = false;

    /// <summary>
    /// The first instance survives scene loads, and any later one destroys its own game object, so
    /// Instance keeps pointing at the first.
    /// </summary>
    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(Instance);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetSkillPoints(int value)
    {
        SkillPoints = value;
    }

    private void Update()
    {
        // Setting the flag first makes this block run once, until something sets playedBackground
        // back to false.
        if(!playedBackground)
        {
            playedBackground = true;
            
            if (SceneManager.GetActiveScene().name == "Forest")
            {
                Sounds.PlayBackgroundSound(Sounds.Sound.BackgroundSoundForest);
            }

            if (SceneManager.GetActiveScene().name == "Cave")
            {
                Sounds.PlayBackgroundSound(Sounds.Sound.BackgroundSoundCave);
            }
            
            if (SceneManager.GetActiveScene().name == "menu")
            {
                Sounds.PlayBackgroundSound(Sounds.Sound.BackgroundSoundMenu);
            }

            if (SceneManager.GetActiveScene().name == "Subtitles")
            {
                Sounds.PlayBackgroundSound(Sounds.Sound.BackgroundSoundSubtitles);
            }

            if (SceneManager.GetActiveScene().name == "VillageDeath")
            {
                Sounds.PlayBackgroundSound(Sounds.Sound.BackgroundSoundDeathVillage);

                // The cutscene starts 0.5 seconds later, and only while the save data marks this
                // village as not completed.
                if(!SaveManager.Instance.data.deathVillageIsCompleted)
                {
                    Invoke("PlayCustScene", 0.5f);
                }
            }

            if (SceneManager.GetActiveScene().name == "VillageLife")
            {
                Sounds.PlayBackgroundSound(Sounds.Sound.BackgroundSoundLifeVillage);

                if(!SaveManager.Instance.data.lifeVillagesIsCompleted)
                {
                    Invoke("PlayCustScene", 0.5f);
                }
            }



            if (SceneManager.GetActiveScene().name == "City")
            {
                Sounds.PlayBackgroundSound(Sounds.Sound.BackgroundSoundCity);
            }

            // Any exception here, such as no DontDestroyThis instance or no Animator on it, is
            // caught and ignored.
            try
            {
                DontDestroyThis.Instance.GetComponent<Animator>().SetTrigger("FadeOut");
            }
            catch
            {

            }
        }
        if (Instance == null)
        {
            Instance = this;
        }

        if(Input.GetKeyDown(KeyCode.K) && MenuController.Instance.isOpened == false)
        {
            TreeManager.Instance.ShowTree();
        }

        // lastPoints starts at 0, so a value of 0 is not pushed at first; setting SkillPoints to 3
        // updates lastPoints, the save data and the display to 3 on the next frame.
        if(SkillPoints != lastPoints)
        {
            lastPoints = SkillPoints;
            SaveManager.Instance.data.skillPoints = SkillPoints; 
            SkillPointsScript.Instance.SetSkillPoints(SkillPoints);
        }
    }

    public void PlayCustScene()
    {
        FindObjectOfType<Camera>().GetComponent<UnityEngine.Playables.PlayableDirector>().Play();
        SaveManager.Instance.isCutScene = true;
        // isCutScene is cleared after the director's duration in seconds.
        Invoke("ResetCutscene", (float)FindObjectOfType<Camera>().GetComponent<UnityEngine.Playables.PlayableDirector>().duration);
    }

    void ResetCutscene()
    {
        SaveManager.Instance.isCutScene = false;
    }
}
