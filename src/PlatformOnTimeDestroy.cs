/*
 * Runs a crumbling-platform cycle: StartTimer shows particles and plays falling rocks. After
 * timeToDestroy the platform hides its sprite and collider and sets the animator's Go, and after
 * timeToRespawn it restores them. With 1 and 3, it vanishes at 1 s, returns at 4 s, and only then
 * accepts StartTimer again.
 */
using UnityEngine;

public class PlatformOnTimeDestroy : MonoBehaviour
{
    [SerializeField] private float timeToRespawn;
    [SerializeField] private float timeToDestroy;
    [SerializeField] private Collider2D col;
    [SerializeField] private GameObject particle;
    [SerializeField] private GameObject platform;
    private bool canStart;

    // Start is called before the first frame update
    void Start()
    {
        // The collider found on this object replaces any serialized one.
        col = GetComponent<Collider2D>();
        canStart = true;
    }

    public void StartTimer()
    {
        // canStart blocks repeated calls from restarting the cycle until the platform has respawned.
        if(canStart)
        {
            canStart = false;

            particle.SetActive(true);
            Sounds.PlaySound(Sounds.Sound.FallingRocks, transform.position);

            Invoke("DestroyPlatform", timeToDestroy);
        }
    }

    private void DestroyPlatform()
    {
        platform.GetComponent<Animator>().SetBool("Go", true);
        particle.SetActive(false);
        col.enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;

        Invoke("RespawnPlatform", timeToRespawn);
    }

    private void RespawnPlatform()
    {
        col.enabled = true;
        platform.GetComponent<Animator>().SetBool("Go", false);

        canStart = true;
        particle.SetActive(false);
        GetComponent<SpriteRenderer>().enabled = true;
    }
}
