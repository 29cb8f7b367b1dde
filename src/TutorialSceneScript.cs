/*
 * Sets up the tutorial: gives the assigned enemy a fresh ID, unlocks each ability whose price is
 * 0, grants 10 skill points, and reloads TutorialScene when O is pressed.
 */
using UnityEngine;

public class TutorialSceneScript : MonoBehaviour
{
    [SerializeField] private AbilityItem[] abilities;
    [SerializeField] private UniqueID enemy;

    private void Awake()
    {
        enemy.RegenerateGUID();
    }
    // Start is called before the first frame update
    void Start()
    {
        // This search also returns inactive objects and loaded assets, and replaces whatever array
        // was assigned in the Inspector.
        abilities = Resources.FindObjectsOfTypeAll<AbilityItem>();
        foreach (var ability in abilities)
        {
            if (ability.price == 0)
            {
                ability.unlocked = true;
            }
        }
        GameManager.Instance.SkillPoints = 10;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            LevelManager.Instance.LoadScene("TutorialScene");
        }
    }
}
