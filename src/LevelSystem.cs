using UnityEngine;

/// <summary>
/// Player level from XP. Every completed level gives one skill point; level and XP are copied to
/// the save data. The first instance persists across scene loads.
/// </summary>
public class LevelSystem : MonoBehaviour
{
    public static LevelSystem Instance;

    [SerializeField] private int XPToNextLevel = 100;
    [ReadOnly] public int currentLevel;
    [ReadOnly] public int currentXP;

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

    public void AddXP(int value)
    {
        currentXP += value;
        while (currentXP >= XPToNextLevel)
        {
            currentXP -= XPToNextLevel;
            currentLevel++;
            GameManager.Instance.SkillPoints++;
        }
        SaveData();
    }

    public void SetCurrent(int level, int xp)
    {
        currentLevel = level;
        currentXP = xp;
        SaveData();
    }

    private void SaveData()
    {
        SaveManager.Instance.data.currentLevelInLevelSystem = currentLevel;
        SaveManager.Instance.data.currentXPInLevelSystem = currentXP;
    }
}
