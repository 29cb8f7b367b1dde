/*
 * Plays the drip sound at this object's position when its particles collide, at most once every
 * 0.85 seconds.
 */
using UnityEngine;

// zvuk dela co kapky spadnou
public class TestParticle : MonoBehaviour
{
    public ParticleSystem part;
    float timer;
    private void Start()
    {
        part = GetComponent<ParticleSystem>();
    }
    private void OnParticleCollision(GameObject other)
    {
        // With collisions at 1.0, 1.5 and 1.9, a sound plays at 1.0 (the next is allowed after
        // 1.85), 1.5 is skipped, and 1.9 plays.
        if (Time.time > timer)
        {
            timer = Time.time + 0.85f;
            Sounds.PlaySound(Sounds.Sound.Slza, transform.position);
        }
    }
}
