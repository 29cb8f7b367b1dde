/*
 * Drives a 2D enemy that wanders between random points inside a four-corner area and attacks the
 * player once they come within attackDistance. Update shows an attention pop-up, switches off the
 * animator beyond 50 units, moves toward nextRandomPos, and starts either a charge (Attack) or a
 * projectile attack (AttackGhost). The flags canMove, attacking, canHit, canAttack and settedMove
 * are shared between Update and the coroutines. ResetMove, started on each arrival, allows
 * attacks, then picks the next point and restores movement after its delays. Update ends an attack
 * when the charge reaches its point, the body touches ground, or the ghost attack reports done,
 * and then waits one second.
 */
using UnityEngine;

public class InsectEnemy : MonoBehaviour
{
    // Reference to the Animator.
    private Animator animator;

    // Reference to the Rigidbody.
    private Rigidbody2D rb;

    /// <summary>
    /// A circle of radius hitDistance deals contact damage when it overlaps playerLayer during an
    /// attack, and ends the attack when it touches groundLayer.
    /// </summary>
    [SerializeField] private LayerMask playerLayer;
    [SerializeField] private LayerMask groundLayer;

    [SerializeField] private float speed;
    [SerializeField] private float speedAttack;
    [SerializeField] private float cooldownChargeAttack;
    [SerializeField] private float cooldownAttack;
    [SerializeField] private float cooldownChangeNextPos;
    [SerializeField] private float cooldownMove;
    /// <summary>
    /// minDistance and maxDistance bound the probe in GenerateNewPos: when the probe runs past
    /// maxDistance, a length between them is drawn instead.
    /// </summary>
    [SerializeField] private float maxDistance;
    [SerializeField] private float minDistance;
    [SerializeField] private float hitDistance;
    /// <summary>
    /// attackDistance is both the range that shows the attention pop-up and the range that lets an
    /// attack start.
    /// </summary>
    [SerializeField] private float attackDistance;

    [SerializeField] private int damage;
    [SerializeField] private bool isGhost;
    /// <summary>
    /// Corners of the wander area: a new point takes x between entries 0 and 1 and y between
    /// entries 0 and 3, so at least four entries are needed.
    /// </summary>
    [SerializeField] private System.Collections.Generic.List<Transform> area;

    // Initial scale of the Enemy.
    private float startScale;

    // Recent scale of the Enemy (x value will always equal to -1 or 1).
    private float scale;

    // Boolean to see if the Enemy can move.
    private bool canMove;
    /// <summary>
    /// Time before which no new attack may start; only the charge attack sets it.
    /// </summary>
    private float timerHit;

    [SerializeField] private Vector3 nextRandomPos;

    [Space(50), Header("GhostAttack")]
    [SerializeField] private Bullet projectile;
    [SerializeField] private Transform projectileSpawnPos;
    [SerializeField] private Vector3 target;
    [SerializeField] private float speedProjectile;

    [Header("Attention")]
    [SerializeField] private GameObject Attention;
    // Is it dedected by the player
    private bool detected;
    private bool attacking;
    private Vector3 startAttackPos;
    private bool canAttack;
    private bool ghostAttackDone;
    /// <summary>
    /// Set on arrival so that ResetMove starts only once per point; ResetMove clears it.
    /// </summary>
    private bool settedMove;
    /// <summary>
    /// Lets the charge hurt the player once; it is cleared after the hit, while wandering, and at
    /// the start of a ghost attack.
    /// </summary>
    private bool canHit;
    /// <summary>
    /// Time until which wandering and ResetMove wait after an attack ends.
    /// </summary>
    private float timerWaiting;

    [SerializeField] private float distance;
    [SerializeField] private float distanceDown;
    [SerializeField] private float offset;
    /// <summary>
    /// distance, distanceDown, offset and angle feed the ground probe in GenerateNewPos and are
    /// drawn by OnDrawGizmos.
    /// </summary>
    [ReadOnly] [SerializeField] private float angle;

    /// <summary>
    /// Keeps scale matched to the facing while editing, so the gizmos point the right way; the sign
    /// comes from whether the text of localScale.x holds a minus sign.
    /// </summary>
    private void OnValidate()
    {
        // Get the local scale.
        Vector3 localScale = transform.localScale;

        // Check if the local scale is negative.
        if (localScale.x.ToString().Contains("-"))
            scale = -1f;
        else
            scale = 1f;
    }

    private void Start()
    {
        #region SetActiveFalse
        // The empty catch lets Start go on when no Attention object is assigned.
        try
        {
            Attention.SetActive(false);
        }
        catch { }
        #endregion

        try
        {
            // Get the Animator
            animator = GetComponent<Animator>();
        }
        catch { }
        rb = GetComponent<Rigidbody2D>();

        // Get the initial scale.
        startScale = transform.localScale.x;

        // Get the local scale.
        Vector3 localScale = transform.localScale;

        // Check if the local scale is negative.
        if (localScale.x.ToString().Contains("-"))
            scale = -1f;
        else
            scale = 1f;

        canMove = true;

        // canAttack stays false until the first ResetMove, so the enemy reaches its first point
        // before it can attack.
        GenerateNewPosInArea();
    }

    /// <summary>
    /// Charge attack: it stops wandering, stores where the player stands, waits
    /// cooldownChargeAttack, then launches the body at that spot, so it goes where the player was
    /// rather than following them.
    /// </summary>
    private System.Collections.IEnumerator Attack()
    {
        StopCoroutine(ResetMove());
        canMove = false;
        attacking = true;
        canHit = true;
        canAttack = false;

        // charge attack position
        startAttackPos = new Vector2(PlayerMovement.Instance.transform.position.x, PlayerMovement.Instance.transform.position.y);

        // The launch velocity is the offset times speedAttack and is set only once, so it scales
        // with distance: 4 units away with speedAttack 2 gives 8 units per second.
        yield return new WaitForSeconds(cooldownChargeAttack);

        // Move on the attack pos, unless Update already ended the attack during the wind-up
        if (attacking) rb.velocity = (startAttackPos - transform.position) * speedAttack;

        // Counted from the launch, not from the start of the wind-up; another attack also needs
        // ResetMove to set canAttack again.
        timerHit = Time.time + cooldownAttack;
    }

    /// <summary>
    /// Ranged attack: it faces the player and spawns the projectile at projectileSpawnPos. After
    /// the wind-up it fires at the player's position as taken at the start, and half a second later
    /// it flags the end for Update. canHit stays false, so the body deals no contact damage.
    /// </summary>
    private System.Collections.IEnumerator AttackGhost()
    {
        canMove = false;
        attacking = true;
        canHit = false;
        canAttack = false;

        animator.SetTrigger("Attack");

        // Get the target position.
        target = new Vector2(PlayerMovement.Instance.transform.position.x, PlayerMovement.Instance.transform.position.y);

        // Rotate the Enemy to face the target.
        if (transform.position.x > target.x)
            transform.localScale = new Vector3(-startScale, transform.localScale.y, transform.localScale.z);
        else
            transform.localScale = new Vector3(startScale, transform.localScale.y, transform.localScale.z);

        // Instantiate a new projectile.
        Bullet projectileObj = Instantiate(projectile, projectileSpawnPos.transform.position, Quaternion.identity);

        yield return new WaitForSeconds(cooldownChargeAttack);

        projectileObj.GetComponent<Bullet>().SetTargetSpawn(projectileSpawnPos);
        projectileObj.GetComponent<Bullet>().SetTimeCanMove(0.3f);
        projectileObj.GetComponent<Bullet>().SetDamage(damage);
        projectileObj.GetComponent<Bullet>().ChangeSize(0.1f, 0.2f);
        projectileObj.GetComponent<Bullet>().Detect();

        Sounds.PlaySound(Sounds.Sound.ShootHit);

        // move the projectile
        projectileObj.GetComponent<Bullet>().MoveOnTarget(target, speedProjectile, false, 3);

        yield return new WaitForSeconds(0.5f);

        // Update reads this inside its attacking block to end the attack, then clears it.
        ghostAttackDone = true;
    }

    /// <summary>
    /// Grows the pop-up sprite's height from 0 in steps of 3 (0, 3, … 15, six steps), then hides it
    /// after 0.3 seconds.
    /// </summary>
    private System.Collections.IEnumerator AttentionAnim()
    {
        Attention.GetComponent<SpriteRenderer>().size = new Vector2(Attention.GetComponent<SpriteRenderer>().size.x, 0f);
        Attention.SetActive(true);
        for (int i = 0; i < 18; i += 3)
        {
            Attention.GetComponent<SpriteRenderer>().size = new Vector2(Attention.GetComponent<SpriteRenderer>().size.x, i);
            yield return new WaitForSeconds(0.001f);
        }

        yield return new WaitForSeconds(0.3f);

        #region resetAttention
        Attention.SetActive(false);
        #endregion
    }

    private void Update()
    {
        #region SetActive
        try
        {
            // detected turns true on entering attackDistance and false on leaving, so the pop-up
            // plays once per approach; the catch covers a missing player instance.
            if (detected == false && Vector2.Distance(PlayerMovement.Instance.transform.position, transform.position) <= attackDistance)
            {
                detected = true;
                StartCoroutine(AttentionAnim());
            }
            else if (detected == true && Vector2.Distance(PlayerMovement.Instance.transform.position, transform.position) >= attackDistance)
            {
                detected = false;
            }
        }
        catch { }

        try
        {
            // Beyond 50 units the animator is switched off and Update returns here, so far enemies
            // neither move nor attack.
            if (Vector2.Distance(PlayerMovement.Instance.transform.position, transform.position) >= 50)
            {
                if (animator) animator.enabled = false;
                try
                {
                    animator.SetBool("IsIdle", true);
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
        #endregion

        // Get the local scale.
        Vector3 localScale = transform.localScale;

        // Check if the local scale is negative.
        if (localScale.x.ToString().Contains("-"))
            scale = -1f;
        else
            scale = 1f;

        #region Move
        // Wandering moves the transform directly. It runs only while the enemy is more than 0.5
        // units from the point, after the post-attack pause, with canMove set and no attack under
        // way.
        if (Vector2.Distance(nextRandomPos, this.transform.position) >= 0.5f)
        {
            if (Time.time > timerWaiting)
            {
                if (canMove == true && attacking == false)
                {
                    canHit = false;

                    transform.position = Vector2.MoveTowards(this.transform.position, nextRandomPos, speed * Time.deltaTime);
                }
            }
        }
        else if (settedMove == false && attacking == false)
        {
            if (Time.time > timerWaiting)
            {
                // On arrival, once the pause is over, settedMove blocks a second ResetMove until
                // the running one finishes.
                settedMove = true;

                StartCoroutine(ResetMove());
            }
        }
        #endregion

        #region Attack
        // Both coroutines clear canAttack at once, so only one attack starts per ResetMove.
        if (Vector2.Distance(transform.position, PlayerMovement.Instance.transform.position) < attackDistance && Time.time > timerHit && canAttack)
        {
            if (isGhost == true)
                StartCoroutine(AttackGhost());
            else
                StartCoroutine(Attack());
        }
        #endregion

        if (attacking == true)
        {
            Collider2D groundHit = Physics2D.OverlapCircle(transform.position, hitDistance, groundLayer);
            // An attack ends when the body comes within 0.5 of the charge point, touches ground
            // within hitDistance, or the ghost attack reports done; then motion stops and a
            // one-second pause follows.
            if ((Vector2.Distance(startAttackPos, transform.position) <= 0.5f && attacking == true) || (groundHit && attacking == true) || ghostAttackDone == true)
            {
                ghostAttackDone = false;
                rb.velocity = Vector2.zero;
                timerWaiting = Time.time + 1f;
                canMove = true;
                attacking = false;
            }

            // Contact damage is checked only while attacking and, through canHit, is dealt at most
            // once per charge.
            if (Physics2D.OverlapCircle(transform.position, hitDistance, playerLayer) && canHit == true)
            {
                canHit = false;

                PlayerMovement.Instance.GetComponent<HealtController>().TakeDamage(damage, false, transform, default(Color), "", 10f);
            }
        }
    }

    /// <summary>
    /// Runs after each arrival: it allows attacks at once and picks the next point after
    /// cooldownChangeNextPos. After cooldownMove it lets Update start another ResetMove and
    /// restores movement unless an attack is under way.
    /// </summary>
    private System.Collections.IEnumerator ResetMove()
    {
        canAttack = true;

        yield return new WaitForSeconds(cooldownChangeNextPos);

        GenerateNewPosInArea();

        yield return new WaitForSeconds(cooldownMove);

        settedMove = false;

        if (attacking == false)
            canMove = true;
    }

    /// <summary>
    /// Does nothing during an attack; otherwise it draws a point in the area and flips localScale.x
    /// between startScale and its negation to face that point.
    /// </summary>
    private void GenerateNewPosInArea()
    {
        if (attacking)
            return;

        float x, y;
        x = Random.Range(area[0].position.x, area[1].position.x);
        y = Random.Range(area[0].position.y, area[3].position.y);
        nextRandomPos = new Vector2(x, y);


        if (transform.position.x > nextRandomPos.x)
            transform.localScale = new Vector3(-startScale, transform.localScale.y, transform.localScale.z);
        else
            transform.localScale = new Vector3(startScale, transform.localScale.y, transform.localScale.z);
    }

    /// <summary>
    /// Probes along the facing in steps of 0.1: a box from the enemy out to distance grows until it
    /// hits ground or passes maxDistance, which draws a length between minDistance and maxDistance.
    /// It then steps back 0.1, and keeps stepping back while a distanceDown circle at the end
    /// touches ground. The target is that end pulled back by offset, with y jittered by up to
    /// distanceDown. Example: facing right, maxDistance 5, no ground: distance passes 5, 3.7 is
    /// drawn, 3.6 remains, so x becomes position + 3.6 − offset.
    /// </summary>
    private void GenerateNewPos()
    {
        distance = 0;
        bool genPos = false;
        bool completed = false;
        angle = 0;
        while (!completed)
        {
            if (Physics2D.OverlapBox(new Vector2(transform.position.x + scale * (distance / 2), transform.position.y), new Vector2(scale * distance, 3f), angle, groundLayer) && genPos == false || distance > maxDistance && genPos == false || distance < -maxDistance && genPos == false)
            {
                if (distance > maxDistance)
                {
                    distance = Random.Range(minDistance, maxDistance);
                }
                else if (distance < -maxDistance)
                {
                    distance = Random.Range(-minDistance, -maxDistance);
                }

                distance -= 0.1f;

                genPos = true;
            }
            else if (genPos == false)
            {
                distance += 0.1f;
            }
            else if (Physics2D.OverlapCircle(new Vector2(transform.position.x + scale * distance, transform.position.y), distanceDown, groundLayer))
            {
                distance -= 0.1f;
            }
            else
            {
                completed = true;
                nextRandomPos = new Vector2(transform.position.x + scale * distance + (-scale * offset), transform.position.y + Random.Range(-distanceDown, distanceDown));
            }
        }
    }

    /// <summary>
    /// Draws the probe box and circle, the wander point in green, the attack target and hit radius
    /// in red, and the attack range in blue.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.black;
        Gizmos.DrawWireCube(new Vector2(transform.position.x + scale * (distance / 2), transform.position.y), new Vector2(scale * distance, 3f));
        Gizmos.DrawWireSphere(new Vector2(transform.position.x + scale * distance, transform.position.y), distanceDown);
        Gizmos.DrawLine(new Vector2(transform.position.x + scale * distance, transform.position.y), new Vector2(transform.position.x + scale * distance, transform.position.y - distanceDown));

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(nextRandomPos, 0.5f);

        Gizmos.color = Color.red;
        if (isGhost == true)
            Gizmos.DrawWireSphere(target, 0.5f);
        else
            Gizmos.DrawWireSphere(startAttackPos, 0.5f);
        Gizmos.DrawWireSphere(transform.position, hitDistance);

        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, attackDistance);

        // The catch ends the loop once area[i + 1] runs past the list, so four corners get edges
        // 0-1, 1-2 and 2-3 here and the closing edge after it.
        try
        {
            // Draws a line from the first entry to the last entry and then connects vertice1 and 3.
            for (int i = 0; i < 4; i++)
            {
                // Draws the vertice
                Gizmos.DrawLine(area[i].position, area[i + 1].position);
            }
        }
        catch { }
        Gizmos.DrawLine(area[3].position, area[0].position);
    }
}
