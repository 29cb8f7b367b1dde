/*
 * Lets the player grab a block by pressing E. A circle overlap at checkObj finds a collider on
 * pushableLayer. For a collider tagged "OnPush", JoinToObj connects the block's own FixedJoint2D
 * to the player's rigidbody, switches the player's collider material to push, and gives the block
 * a horizontal impulse. Deactive undoes this: it restores the sticky material and clears the
 * joint. Until Deactive runs, joinedOnBlock blocks another grab.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
public class PushObj : MonoBehaviour
{
    [SerializeField] private float forceMagnitude;
    [SerializeField] private PlayerMovement player;
    public PhysicsMaterial2D sticky, push;
    [SerializeField] private LayerMask pushableLayer;
    [SerializeField] private float radiusCheck;
    [SerializeField] private Transform checkObj;
    public bool joinedOnBlock = false;
    private FixedJoint2D joint;
    private bool canChangeState = false;
    private float timer = 0;
    private Animator animator;
    void Start()
    {
        player = GetComponent<PlayerMovement>();
        animator = GetComponent<Animator>();
    }
    
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && !joinedOnBlock && IsObj(out Collider2D col))
        {
            animator.SetBool("IsGrabing", true);
            JoinToObj(col);
        }
    }

    private bool IsObj(out Collider2D result)
    {
        // OverlapCircle gives the first collider found or null, and the Unity Object-to-bool
        // conversion makes the return true only when one was found.
        Collider2D col2 = Physics2D.OverlapCircle(checkObj.position, radiusCheck, pushableLayer);
        result = col2;
        return col2;
    }
    public void Deactive()
    {
        joinedOnBlock = false;
        animator.SetBool("IsGrabing", false);
        animator.SetBool("IsIdle", true);
        canChangeState = false;
        // Precondition: a successful JoinToObj must have stored joint, since Deactive dereferences
        // it.
        player.GetComponent<Collider2D>().sharedMaterial = sticky;
        joint.connectedBody = null;
        joint = null;
    }
    public void JoinToObj(Collider2D collision)
    {

        if (collision.gameObject.CompareTag("OnPush"))
        {
            joinedOnBlock = true;
            if (joinedOnBlock)
            {
                var rb2d = collision.attachedRigidbody;
                Debug.Log(collision.attachedRigidbody);
                // The joint is taken from the block, not the player; its connectedBody is set to
                // the player's rigidbody below.
                joint = collision.GetComponent<FixedJoint2D>();
                player.GetComponent<Collider2D>().sharedMaterial = push;
                if (rb2d != null)
                {
                    joint.connectedBody = player.GetComponent<Rigidbody2D>();
                    // Only the horizontal direction from player to block is kept: a block offset
                    // by (3, 2) becomes (3, 0), which normalizes to (1, 0).
                    Vector3 forceDirection = (collision.gameObject.transform.position - transform.position);
                    forceDirection.y = 0;
                    forceDirection.Normalize();
                    Debug.Log(forceMagnitude * player.GetHorizontal());
                    // The impulse scales by forceMagnitude times GetHorizontal(): a zero value
                    // gives no push, and a negative value reverses the direction.
                    rb2d.AddForceAtPosition(forceDirection * (forceMagnitude * player.GetHorizontal()), transform.position, ForceMode2D.Impulse);
                }
            }
        }
    }
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(checkObj.position, radiusCheck);
    }
}
