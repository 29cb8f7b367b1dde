/*
 * Keeps one spawned icon per skill point. Each frame, if objs.Count differs from
 * currentSkillPoints, it destroys icons from the end of objs or instantiates prefab under this
 * transform until the counts match. SetSkillPoints only stores the target count.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillPointsScript : MonoBehaviour
{
    public static SkillPointsScript Instance;
    [SerializeField] [ReadOnly] private int currentSkillPoints = 0;
    [SerializeField] private List<GameObject> objs;
    [SerializeField] private GameObject prefab;
    private void Awake()
    {
        Instance = this;
    }
    void Update()
    {
        if (objs.Count != currentSkillPoints)
        {
            int surplus = objs.Count - currentSkillPoints;
            // A negative surplus is detected by the minus sign in its text. For example, 2 objects
            // and 5 points give -3, so the loop runs from -3 up to 0 and adds three.
            if (!surplus.ToString().Contains("-"))
            {
                for (int i = 0; i < surplus; i++)
                {
                    // Removes from the end: with 5 objects and 2 points, the last three are
                    // destroyed.
                    Destroy(objs[objs.Count - 1].gameObject);
                    objs.RemoveAt(objs.Count - 1);
                }
            }
            else
            {
                for (int i = surplus; i < 0; i++)
                {
                    objs.Add(Instantiate(prefab, transform));
                }
            }
        }
    }

    public void SetSkillPoints(int value)
    {
        currentSkillPoints = value;
    }
}
