/*
 * Runs a slime that patrols along the ground. GenerateNewPos probes ahead with raycasts to choose
 * a target x. When Update sees the slime has arrived, it starts ResetMove, which turns the slime
 * around, waits, picks the next target and waits again before allowing movement. MoveSpeed, when
 * called, sets the horizontal velocity only while canMove is true. Update also deals contact
 * damage on a cooldown, and when the slime is 50 or more units from the player it disables the
 * animator and skips the rest of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlimeEnemy : MonoBehaviour
{
    private Animator animator;
    private Rigidbody2D rb;
    [SerializeField] private LayerMask playerLayer;
    [SerializeField] private LayerMask groundLayer;
    [SerializeField] private float speed;
    [SerializeField] private float cooldownChangeNextPos;
    [SerializeField] private float cooldownMove;
    [SerializeField] private float maxDistance;
    [SerializeField] private float minDistance;
    [SerializeField] private float hitDistance;
    [SerializeField] private float cooldownHit;
    [SerializeField] private float cooldownSpawnSlime;
    [SerializeField] private int damage;
    private GameObject slimePrefab;
    float startScale;
    float scale;
    private bool canMove;
    float timerHit;
    private float timerSpawnSlime;
    [SerializeField] private Vector3 nextRandomPos;
    [Header("Attention")]
    [SerializeField] private GameObject Attention;
    private bool detected;
    float timerWalk;
    bool settedMove;
    [SerializeField][ReadOnly] private float distance;
    [SerializeField] private float distanceDown, offset;
    private void Awake()
    {
        slimePrefab = (GameObject)Resources.Load("SlimeOnWalls");
    }
    void Start()
    {
        try
        {
            Attention.SetActive(false);

        }
        catch
        { }
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        startScale = transform.localScale.x;
        // The facing sign is read from the text of localScale.x: a leading minus gives -1, and
        // anything else gives +1. For example, -1.5 gives -1.
        if (transform.localScale.x.ToString().Contains("-"))
        {
            scale = -1;
        }
        else
        {
            scale = 1;
        }
        canMove = true;
        GenerateNewPos();
        timerWalk = Time.time;
    }


    void Update()
    {
        try
        {
            // If the player instance is missing, the catch lets the slime keep updating as if it
            // were near.
            if (Vector2.Distance(PlayerMovement.Instance.transform.position, this.transform.position) >= 50)
            {
                animator.enabled = false;
                try
                {
                    animator.SetBool("isIdle", true);
                }
                catch { }
                return;
            }
            else
            {
                animator.enabled = true;
            }
        }
        catch { }
        // hitDistance is the contact range. timerHit holds the next allowed hit time, so damage
        // lands at most once per cooldownHit.
        if (Physics2D.OverlapCircle(this.transform.position, hitDistance, playerLayer) && Time.time > timerHit)
        {
            timerHit = Time.time + cooldownHit;
            PlayerMovement.Instance.GetComponent<HealtController>().TakeDamage(damage, false, this.transform, new Color(),"",50);
            Sounds.PlaySound(Sounds.Sound.SlimeKnock);
        }
        if (transform.localScale.x.ToString().Contains("-"))
        {
            scale = -1;
        }
        else
        {
            scale = 1;
        }
        // The target's y is pinned to the slime's own y, so only horizontal distance decides
        // arrival, within 0.5 units.
        nextRandomPos =new Vector3(nextRandomPos.x, transform.position.y);
        if (Vector2.Distance(nextRandomPos, transform.position) < 0.5f)
        {
            // settedMove keeps a second ResetMove from starting while one is running; ResetMove
            // clears it at its end.
            if (!settedMove)
            {
                settedMove = true;
                StartCoroutine(ResetMove());

            }
        }
        else
        {
            if (canMove)
            {
                animator.SetBool("isIdle", false);
            }
            else
            {
                animator.SetBool("isIdle", true);
            }
        }
    }
    /// <summary>
    /// Moves at speed + 1 in the facing direction and leaves the vertical velocity to physics.
    /// </summary>
    public void MoveSpeed()
    {
        if(canMove)
        rb.velocity = new Vector2((speed + 1f) * scale, rb.velocity.y);
    }
    IEnumerator ResetMove()
    {
        canMove = false;
        animator.SetBool("isIdle", true);
        // Negating the x scale reverses facing. Update copies the new sign into scale during the
        // wait, so GenerateNewPos probes the new direction, provided the slime is within 50 units
        // of the player, because farther away Update returns before that step.
        this.transform.localScale = new Vector2(-this.transform.localScale.x, this.transform.localScale.y);
        yield return new WaitForSeconds(cooldownChangeNextPos);
         GenerateNewPos();
        yield return new WaitForSeconds(cooldownMove);
        settedMove = false;
        canMove = true;
        yield break;
    }
    /// <summary>
    /// Grows a forward ray in 0.1 steps until it hits a wall or passes maxDistance. Past
    /// maxDistance, distance is replaced by a random value between minDistance and maxDistance. It
    /// then backs off 0.1 and probes downward for ground. For example, with a wall 3 units ahead,
    /// distance stops near 3, backs off to about 2.9, and the target becomes x + scale·(2.9 −
    /// offset) once ground is found.
    /// </summary>
    void GenerateNewPos()
    {
        distance = 0;
        bool found = false;
        bool foundGround = false;
        while (!foundGround)
        {
            RaycastHit2D wall = Physics2D.Raycast(this.transform.position, Vector2.right * scale, distance, groundLayer);
            if ((wall.collider && found == false) || (distance > maxDistance && found == false || distance < -maxDistance && found == false))
            {
                if(distance > maxDistance)
                {
                    distance = Random.Range(minDistance, maxDistance);
                }
                else if(distance < -maxDistance)
                {
                    distance = Random.Range(-minDistance, -maxDistance);
                }
                

                distance -= 0.1f;
                found = true;
            }
            else if (found == false)
                distance += 0.1f;
            else 
            {
                // Casts down distanceDown units from the candidate point; each miss pulls the
                // candidate 0.1 closer to the slime, or past it.
                RaycastHit2D down = Physics2D.Raycast(new Vector2( this.transform.position.x + (scale * distance), this.transform.position.y), Vector2.down, distanceDown, groundLayer);
                if (!down.collider)
                {
                    distance -= 0.1f;
                    
                }
                else 
                {
                    foundGround = true;
                    // offset pulls the target back from the probed point toward the slime.
                    nextRandomPos = new Vector2(this.transform.position.x + (scale * distance) + (-scale * offset), this.transform.position.y);
                }
            }

        }
    }
    private void OnDrawGizmos()
    {
        // Draws the last probe: the forward ray to the candidate point and the downward ray
        // beneath it.
        Gizmos.DrawLine(this.transform.position, new Vector2(this.transform.position.x + (scale * distance), this.transform.position.y));
        Gizmos.DrawLine(new Vector2(this.transform.position.x + (scale * distance), this.transform.position.y), new Vector2(this.transform.position.x + (scale * distance), this.transform.position.y -distanceDown));
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(nextRandomPos, 0.1f);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(this.transform.position, hitDistance);
    }
}
