/*
 * While the player is within distance, blocks their ability damage and gun attacks every frame. On
 * leaving, playerInside makes the ability damage flag return once; only that flag is restored
 * here.
 */
using UnityEngine;

public class NoHitZone : MonoBehaviour
{
    [SerializeField] private float distance;
    [SerializeField] private GunScript playerGun;
    private bool playerInside;

    void Update()
    {
        if(Vector2.Distance(PlayerMovement.Instance.transform.position, transform.position) <= distance)
        {
            playerInside = true;
            PlayerMovement.Instance.GetComponent<AbilityController>().CanGivingDamage = false;
            playerGun.ChangeStateCanAttacking(false);
        }

        if(Vector2.Distance(PlayerMovement.Instance.transform.position, transform.position) >= distance && playerInside)
        {
            playerInside = false;
            PlayerMovement.Instance.GetComponent<AbilityController>().CanGivingDamage = true;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, distance);
    }
}
