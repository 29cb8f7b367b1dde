/*
 * Each frame the player stays within distance of this object, a new knockback coroutine starts
 * with the value 25.
 */
using UnityEngine;

public class KnockbackToPLayer : MonoBehaviour
{
    [SerializeField]
    private float distance;

    [SerializeField] private LayerMask playerLayer;

    private void Update()
    {
        if (Physics2D.OverlapCircle(transform.position, distance, playerLayer))
        {
            StartCoroutine(PlayerMovement.Instance.KnockbackP(transform, 25));
        }
    }

    private void OnDrawGizmos()
    {
        // Draws the detection radius in the editor.
        Gizmos.DrawWireSphere(transform.position, distance);
    }
}
