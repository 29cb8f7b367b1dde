/*
 * Removes a set of shadow objects on request, and in the editor lines up the listed transforms in
 * a horizontal row.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectsBossScript : MonoBehaviour
{
    [SerializeField]
    private float spacing;
    [SerializeField]
    private List<Transform> transforms;
    [SerializeField]
    private bool start;
    [SerializeField]
    private List<GameObject> shadows;
    public void DestroyShadows()
    {
        try
        {
            foreach (GameObject shadow in shadows)
            {
                Destroy(shadow);
            }
        }
        catch { }
    }
    private void OnValidate()
    {
        if (start)
        {
            for (int i = 0; i < transforms.Count; i++)
            {
                // With spacing 2 and a starting position of (5, 1), the transforms are placed at
                // (5, 1), (7, 1) and (9, 1).
                transforms[i].position = new Vector2(transform.position.x + spacing * i, transform.position.y);
            }
        }
    }
}
