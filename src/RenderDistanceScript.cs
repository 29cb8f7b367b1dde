/*
 * Each frame, turns this object's SpriteRenderer and/or Light2D off while the player is at least
 * distance away and on again when closer; the two bools choose which components are toggled.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
public class RenderDistanceScript : MonoBehaviour
{
    [SerializeField] private float distance;
    [SerializeField] private bool spriteRender;
    [SerializeField] private bool light2D;
    private void Update()
    {
        // The distance is measured in 2D, so z is ignored, and exactly distance counts as far.
        // This needs PlayerMovement.Instance to be set.
        if (Vector2.Distance(transform.position, PlayerMovement.Instance.transform.position) >= distance)
        {
            if (spriteRender)
            {
                GetComponent<SpriteRenderer>().enabled = false;
            }
            if (light2D)
            {
                GetComponent<Light2D>().enabled = false;
            }
        }
        else
        {
            if (spriteRender)
            {
                GetComponent<SpriteRenderer>().enabled = true;
            }
            if (light2D)
            {
                GetComponent<Light2D>().enabled = true;
            }
        }
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, distance);
    }
}
