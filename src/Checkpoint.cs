/*
 * Checkpoint that claims itself in the save data when the player comes close, and drives its
 * animator from that data. Beyond 50 units the animator is disabled. Nearer than that, the
 * Activate flag follows whether the saved checkpoint ID equals this object's UniqueID string. The
 * activation sound plays only on the frame Activate turns on.
 */
using UnityEngine;

[RequireComponent(typeof(UniqueID))]
public class Checkpoint : MonoBehaviour
{
    [SerializeField] float distanceToGiveCheckpoint = 1.5f;
    [SerializeField] Transform player;
    [SerializeField] Animator animator;

    /// <summary>
    /// Fills in the animator reference in the editor so scenes store it.
    /// </summary>
    private void OnValidate()
    {
        if (animator == null)
        {
            try
            {
                animator = GetComponentInChildren<Animator>();
            }
            catch
            {
            }
        }
    }

    void Start()
    {
        // PlayerMovement.Instance must already exist when Start runs.
        player = PlayerMovement.Instance.transform;
        if (animator == null)
        {
            try
            {
                animator = GetComponentInChildren<Animator>();
            }
            catch
            {
            }
        }
    }

    void Update()
    {
        if (animator != null)
        {
            try
            {
                // Beyond 50 units, the early return skips both the Activate sync and the claim
                // check below. That only matters if distanceToGiveCheckpoint is 50 or more.
                if (Vector2.Distance(PlayerMovement.Instance.transform.position, transform.position) >= 50)
                {
                    animator.enabled = false;
                    try
                    {
                        animator.SetBool("IsIdle", true);
                    }
                    catch
                    {

                    }
                    return;
                }
                else
                {
                    animator.enabled = true;
                }
            }
            catch
            {
            }
            try
            {
                // Comparing against the current Activate value means each change of the saved ID
                // switches the flag only once, so the sound is not repeated.
                if (SaveManager.Instance.data.checkPoint == GetComponent<UniqueID>().ToString() && animator.GetBool("Activate") != true)
                {
                    animator.SetBool("Activate", true);
                    Sounds.PlaySound(Sounds.Sound.CheckpointActivation);
                }
                else if (SaveManager.Instance.data.checkPoint != GetComponent<UniqueID>().ToString() && animator.GetBool("Activate") == true)
                {
                    animator.SetBool("Activate", false);
                }
            }
            catch
            {
            }
        }
        // This runs even without an animator. The ID is written only when it differs, so the save
        // field changes once per arrival.
        if (Vector2.Distance(transform.position, player.position) <= distanceToGiveCheckpoint && SaveManager.Instance.data.checkPoint != GetComponent<UniqueID>().ToString())
        {
            SaveManager.Instance.data.checkPoint = GetComponent<UniqueID>().ToString();
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, distanceToGiveCheckpoint);
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, 30);
    }
}
