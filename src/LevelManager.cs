using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scenes. The first instance persists across scene loads; any later copy destroys its
/// own object.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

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

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
