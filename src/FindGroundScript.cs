using UnityEngine;

public class FindGroundScript : MonoBehaviour
{
    float distance = 0;

    [SerializeField]
    private LayerMask grondLayer;

    void Start()
    {
        GetGround();
    }
    public void GetGround()
    {
        // The ray below is cast in world space, so this x tilt does not change its direction.
        transform.eulerAngles = new Vector3(90, 0, 0);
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
                // Assigning a Vector2 sets z to 0, and the drop is the whole reach, up to 0.1 past
                // the surface.
                transform.position = new Vector2(transform.position.x, transform.position.y - distance);
            }
        }
    }
}
