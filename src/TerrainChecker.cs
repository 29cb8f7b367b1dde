/*
 * Picks the player's footstep set from the tag of the ground underneath. Each collection is
 * matched to a ground tag by its asset name.
 */
using System.Collections.Generic;
using UnityEngine;

// Vysledna hledani zemi pro dany druh zvukoveho efektu.
public class TerrainChecker : MonoBehaviour
{
    [SerializeField] string terrainCurrent;
    [SerializeField] LayerMask ground;
    [SerializeField] float direction;
    [SerializeField] private List<FootStepCollection> terrainFootstepCollections;

    private void Awake()
    {
        // The inspector list is discarded and refilled with every FootStepCollection asset found
        // under Resources/FootstepCollections.
        terrainFootstepCollections.Clear();
        var objs = Resources.LoadAll("FootstepCollections", typeof(FootStepCollection));
        foreach (FootStepCollection fs in objs)
        {
            terrainFootstepCollections.Add(fs);
        }
    }
    private string CheckGround()
    {
        // Returns the tag of a ground collider inside the circle, or "Dirt" when none overlaps.
        Collider2D hit = Physics2D.OverlapCircle(transform.position, direction, ground);
        if (hit)
        {
            
            return (hit.tag + "");
        }
        return "Dirt";
    }
    public void CheckLayers()
    {
        // Footsteps are swapped only when a ground ray of the same length hits and the tag differs
        // from the last one seen. If no collection is named after the new tag, terrainCurrent
        // still changes, and nothing is swapped until the tag changes again.
        RaycastHit2D groundHit = Physics2D.Raycast(transform.position, Vector2.down, direction, ground);
        if (groundHit.collider)
        {
            
            if(terrainCurrent != CheckGround())
            {
                terrainCurrent = CheckGround();
                foreach (FootStepCollection fs in terrainFootstepCollections)
                {
                    if (terrainCurrent == fs.name)
                    {
                        PlayerMovement.Instance.SwapFootsteps(fs);
                    }
                }
            }
        }
    }
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.black;
        Gizmos.DrawWireSphere(transform.position, direction);
    }
}
