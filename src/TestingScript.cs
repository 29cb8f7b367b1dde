/*
 * Editor helper: ticking the start box in the Inspector gives each active UniqueID in the open
 * scenes a fresh ID, redrawing any ID already used in this pass, then logs how many objects it
 * found.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestingScript : MonoBehaviour
{
    [SerializeField] private bool start;
    [SerializeField] List<string> ids = new List<string>();
    [SerializeField] private string scene;
    [SerializeField] private UniqueID[] gms;

    void OnValidate()
    {
        if (start)
        {
            ids = new List<string>();
            // OnValidate runs on every Inspector change, so clearing the flag makes one tick run
            // exactly one pass.
            start = false;
            gms = GameObject.FindObjectsOfType<UniqueID>();
            foreach (var g in gms)
            {
                bool next = true;
                // Keep regenerating until the new ID matches none of the IDs collected earlier in
                // this pass.
                while (next)
                {
                    g.RegenerateGUID();
                    next = false;
                    foreach (string id in ids)
                    {
                        if (id == g.ID.ToString())
                        {
                            next = true;
                            break;
                        }
                    }
                }
                ids.Add(g.ID);
            }
            Debug.Log(gms.Length.ToString() + " lenght");
        }
    }
}
