using UnityEngine;

public class DetectGoundFinalBossEffect : MonoBehaviour
{
    float distance = 0;

    [SerializeField]
    private LayerMask grondLayer;

    void Start()
    {
        GetGround();
    }
    /// <summary>
    /// Casts down with a reach growing 0.1 per pass until ground is hit; e.g. a hit on the 13th
    /// pass uses reach 1.2.
    /// </summary>
    public void GetGround()
    {
        bool isGround = false;
        // With no ground anywhere below, the object stays where it is.
        if (!Physics2D.Raycast(transform.position, Vector2.down, Mathf.Infinity, grondLayer)) return;
        while(!isGround)
        {
            // Spustíme Raycast dolu
            RaycastHit2D groundHit = Physics2D.Raycast(transform.position, Vector2.down, distance, grondLayer);
            if (groundHit.collider == null)
            {
                distance += 0.1f; // Zvýšíme vzdálenost, pokud není nalezen kolider
            }
            else
            {
                isGround = true;
                // Drops by the whole reach rather than the hit point, so it lands up to 0.1 below
                // the surface.
                transform.position = new Vector2(transform.position.x, transform.position.y - distance);
            }
        }
    }

}
