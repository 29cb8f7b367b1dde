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
            int n = objs.Count - currentSkillPoints;
            if (!n.ToString().Contains("-"))
            {
                for (int i = 0; i < n; i++)
                {
                    Destroy(objs[objs.Count - 1].gameObject);
                    objs.RemoveAt(objs.Count - 1);
                }
            }
            else
            {
                for (int i = n; i < 0; i++)
                {
                    var obj = Instantiate(prefab, transform);
                    objs.Add(obj);
                }
            }
        }
    }

    public void SetSkillPoints(int value)
    {
        currentSkillPoints = value;
    }
}
