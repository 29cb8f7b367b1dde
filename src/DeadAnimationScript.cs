/*
 * Plays three particle systems as an overlapping death effect; another component sets start, and
 * Update turns each setting into one run of the Animate timeline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeadAnimationScript : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem dead1;
    [SerializeField]
    private ParticleSystem dead2;
    [SerializeField]
    private ParticleSystem dead3;
    public bool start;
    void Update()
    {
        if (start)
        {
            start = false;
            StartCoroutine(Animate());
        }
    }
    private IEnumerator Animate()
    {
        // Measured from the trigger, dead1 runs from 0.1 to 1.1 s, dead2 from 1.1 to 1.8 s, and
        // dead3 from 1.5 to 2.0 s.
        yield return new WaitForSeconds(.1f);
        dead1.Play();
        yield return new WaitForSeconds(1);
        dead2.Play();
        dead1.Stop();
        yield return new WaitForSeconds(.4f);
        dead3.Play();
        yield return new WaitForSeconds(.3f);
        dead2.Stop();
        yield return new WaitForSeconds(.2f);
        dead3.Stop();
    }
}
