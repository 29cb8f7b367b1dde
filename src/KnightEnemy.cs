/*
 * Runs a melee knight that faces the player, blocks when the player is inside its inner hit
 * circle, and then dashes back or swings. The deathKnight option adds a laser attack on a
 * cooldown. Update drives everything: it sleeps beyond 50 units and closes the arena walls and
 * starts the music once. It then picks blocking, moving or attacking from the flags defending,
 * attacking and canMove and the cooldown flags. Coroutines and the public methods CanTakeDamage,
 * CantTakeDamage and Charge reset those flags on timers, and the player is damaged only while
 * canHit is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KnightEnemy : MonoBehaviour
{
    [SerializeField] private Transform mid;
    [SerializeField] private LayerMask playerLayer;
    [SerializeField] private float distanceToWalk;
    [SerializeField] private float distanceToAttack;
    [SerializeField] private float attackCooldown;
    [SerializeField] private float defenceCooldown;
    [SerializeField] private float defenceTime;
    [SerializeField] private int damageAttack1;
    [SerializeField] private int damageAttackCharge;
    [SerializeField] private float speed;
    [SerializeField] private Transform hitPoint;
    [SerializeField] private float hitRadius;
    [SerializeField] private float dashForward;
    [SerializeField] private float dashForwardTime;
    /// <summary>
    /// Minimum time between facing changes; timerFlip holds the next allowed time.
    /// </summary>
    [SerializeField] private float cooldownRotate;
    /// <summary>
    /// When set, the knight neither backs off nor dashes. While it blocks, it also pushes back a
    /// player whose gun is attacking.
    /// </summary>
    [SerializeField] private bool isDeath;

    [Header("DeathKnight")]
    [SerializeField] private bool deathKnight;
    [SerializeField] private Transform posSpawn;
    [SerializeField] private Transform parentSpawn;
    [SerializeField] private float distanceToDeffense;
    [SerializeField] private float distanceToDistanceAttack;
    [SerializeField] private bool canDistanceAttack = true;
    [SerializeField][ReadOnly] private float attackDistanceTimer;
    [SerializeField] private float attackDistanceCooldown;
    [SerializeField] private List<GameObject> attackDistancePrefabs;

    /// <summary>
    /// Facing size taken from the starting x scale; facing left is -startScale.
    /// </summary>
    private float startScale;
    /// <summary>
    /// Facing sign, -1 or 1, refreshed each frame that the knight is not blocking. The dashes and
    /// the back-off target read it.
    /// </summary>
    private float scale;
    [Header("Other")]
    [SerializeField] private List<GameObject> walls;
    [SerializeField] private bool isLife = true;
    private float timerFlip;
    private Rigidbody2D rb;
    private bool canMove;
    private bool canDefense;
    private bool closed;
    private bool defending;
    private bool attacking;
    /// <summary>
    /// Open damage window; the first overlap with the hit circle damages the player and closes it.
    /// </summary>
    private bool canHit;
    /// <summary>
    /// Makes the next hit use damageAttackCharge instead of damageAttack1.
    /// </summary>
    private bool isCharge;
    private bool canAttack1;
    [Header("Dash")]
    private Animator animator;
    [SerializeField] private bool canDash;
    [SerializeField] private float dashingPower;
    [SerializeField] private float dashingTime;
    [SerializeField] private float dashingCooldown;
    /// <summary>
    /// Every action is allowed at start; canDistanceAttack is forced true whatever the Inspector
    /// holds.
    /// </summary>
    private void Start()
    {
        try
        {
            animator = GetComponent<Animator>();
        }
        catch
        {
        }
        rb = GetComponent<Rigidbody2D>();
        startScale = transform.localScale.x;
        canMove = true;
        canAttack1 = true;
        canDefense = true;
        canDistanceAttack = true;
    }
    /// <summary>
    /// Makes the knight immune and pins its facing for cooldownRotate, then ends the block after
    /// defenceTime and re-arms it after defenceCooldown. A 1 s block with a 2 s cooldown allows the
    /// next block 3 s after the start. Update also switches immunity each frame while defending.
    /// </summary>
    private IEnumerator Defense()
    {
        GetComponent<HealtController>().canGetDamageEnemy = false;
        timerFlip = Time.time + cooldownRotate;
        yield return new WaitForSeconds(defenceTime);
        GetComponent<HealtController>().canGetDamageEnemy = true;
        defending = false;
        animator.SetBool("IsIdle", false);
        yield return new WaitForSeconds(defenceCooldown);
        canDefense = true;
    }

    private void Update()
    {
        try
        {
            // Beyond 50 units the animator is switched off and the rest of Update is skipped.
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
        // Either range, measured from mid, starts the fight; closed keeps this to one time.
        if (Vector2.Distance(mid.position, PlayerMovement.Instance.transform.position) <= distanceToDistanceAttack && !closed || Vector2.Distance(mid.position, PlayerMovement.Instance.transform.position) <= distanceToWalk && !closed)
        {
            closed = true;
            if (!isLife)
            {
                Sounds.PlayBackgroundFightSound(Sounds.Sound.BackgroundSoundFirstBossFight);
            }
            else
            {
                Sounds.PlayBackgroundFightSound(Sounds.Sound.BackgroundSoundFirstBossFightLife);
            }
            foreach (GameObject wall in walls)
            {
                wall.SetActive(true);
            }
        }
        // Starts a fresh 0.1 s knockback on every frame this holds.
        if(isDeath && defending && IsPlayer() && PlayerMovement.Instance.GetComponentInChildren<GunScript>().AttackingGun)
        {
            StartCoroutine(PlayerMovement.Instance.DashKnockBackKnight(transform, 0.1f));
        }
        // Outside a block the knight faces the player immediately once timerFlip has passed.
        if (Time.time > timerFlip && !defending)
        {
            if (transform.position.x >= PlayerMovement.Instance.transform.position.x)
            {
                transform.localScale = new Vector2(-startScale, transform.localScale.y);
            }

            else
            {
                transform.localScale = new Vector2(startScale, transform.localScale.y);
            }
        }
        // While blocking, damage is refused only when the player is inside the inner hit circle,
        // so hits from outside it still land. Facing changes at most once per cooldownRotate.
        if (defending)
        {
            if (IsPlayer())
            {
                    GetComponent<HealtController>().canGetDamageEnemy = false;
            }
            else
            {
                GetComponent<HealtController>().canGetDamageEnemy = true;
            }
            if(Time.time> timerFlip)
            {
                timerFlip = Time.time + cooldownRotate;
                if (transform.position.x >= PlayerMovement.Instance.transform.position.x)
                {
                    transform.localScale = new Vector2(-startScale, transform.localScale.y);
                }

                else
                {
                    transform.localScale = new Vector2(startScale, transform.localScale.y);
                }
            }
        }
        else
        {
            // A block starts only when the player is inside the inner hit circle and the previous
            // block's cooldown is over. It stops any velocity first.
            if(canDefense && !defending && IsPlayer())
            {
                canDefense = false;
                defending = true;
                rb.velocity = Vector2.zero;
                animator.SetBool("IsWalking", false);
                animator.SetBool("IsIdle", false);
                animator.SetTrigger("Deffense");
                StartCoroutine(Defense());
            }
            else
            {
                // Range is measured from the knight's position. canDistanceAttack is cleared here
                // and set again in SpawnLasers in the same frame, so attackDistanceTimer alone
                // spaces the lasers.
                if (Vector2.Distance(transform.position, PlayerMovement.Instance.transform.position) <= distanceToDistanceAttack && canDistanceAttack && deathKnight && Time.time > attackDistanceTimer)
                {
                    canDistanceAttack = false;

                    animator.SetBool("IsWalking", false);
                    animator.SetBool("IsIdle", false);
                    animator.SetTrigger("DistanceAttack");
                    attackDistanceTimer = Time.time + attackDistanceCooldown;
                    SpawnLasers();
                }
                // Walks only along x, toward the player's x at the knight's own height. It needs
                // to face the player already, with the player outside the inner hit circle.
                if (Vector2.Distance(transform.position, PlayerMovement.Instance.transform.position) <= distanceToWalk && canMove && !attacking && !IsPlayer() && FlippedRight())
                {
                    animator.SetBool("IsWalking", true);
                    transform.position = (Vector2.MoveTowards(transform.position, new Vector2(PlayerMovement.Instance.transform.position.x,transform.position.y), speed * Time.deltaTime));
                }
                else if (Vector2.Distance(transform.position, PlayerMovement.Instance.transform.position) <= distanceToAttack - 1 && !isDeath && !IsPlayer() && FlippedRight())
                {
                    animator.SetBool("IsWalking", true);
                    // Backs off to distanceToAttack - 1 from the player on the side it faces from.
                    transform.position = (Vector2.MoveTowards(transform.position, new Vector2(PlayerMovement.Instance.transform.position.x + scale * (distanceToAttack - 1), transform.position.y), speed * Time.deltaTime));
                }
                else
                {
                    animator.SetBool("IsWalking", false);
                    if (!attacking)
                    {
                        animator.SetBool("IsIdle", true);
                    }
                    else
                    {
                        animator.SetBool("IsIdle", false);
                    }
                }
                // scale becomes -1 for a negative x scale and 1 otherwise.
                Vector2 curScale = transform.localScale;

                if (curScale.x.ToString().Contains("-"))
                {
                    scale = -1;
                }
                else
                {
                    scale = 1;
                }
                // The dash sets attacking first, so in the same frame it takes precedence over the
                // swing below.
                if(canDash && IsPlayer() && !attacking && !isDeath)
                {
                    attacking = true;
                    canDash = false;
                    canMove = false;
                    DashBack();
                }
                // The swing faces the player at once and locks facing for cooldownRotate. canMove
                // stays false until CantTakeDamage or ChargeDash sets it again.
                if (canAttack1 && IsPlayer() && !attacking)
                {
                    attacking = true;
                    canAttack1 = false;
                    isCharge = false;
                    canMove = false;
                    timerFlip = Time.time + cooldownRotate;
                    if (transform.position.x >= PlayerMovement.Instance.transform.position.x)
                    {
                        transform.localScale = new Vector2(-startScale, transform.localScale.y);
                    }
                    else
                    {
                        transform.localScale = new Vector2(startScale, transform.localScale.y);
                    }
                    animator.SetTrigger("Attack");
                    StartCoroutine(CanAttackAgain());
                }
                // Hits use a circle 0.3 smaller than hitRadius, wider than IsPlayer's circle,
                // which is 1 smaller. With hitRadius 2, that gives 1.7 for hits and 1 for
                // IsPlayer.
                if (Physics2D.OverlapCircle(hitPoint.position, hitRadius-0.3f, playerLayer) && canHit)
                {
                    canHit = false;
                    if (isCharge)
                    {
                        PlayerMovement.Instance.GetComponent<HealtController>().TakeDamage(damageAttackCharge, false, transform);
                    }
                    else
                    {
                        PlayerMovement.Instance.GetComponent<HealtController>().TakeDamage(damageAttack1, false, transform);
                    }
                    isCharge = false;
                }

            }

        }
    }
    /// <summary>
    /// True when the knight faces the player: the x scale must equal -startScale when the player is
    /// at or left of it, and startScale otherwise. Exact float equality holds because Update
    /// assigns these very values.
    /// </summary>
    private bool FlippedRight()
    {
        if(transform.position.x >= PlayerMovement.Instance.transform.position.x)
        {
            if (transform.localScale.x == -startScale) return true;
            else return false;
        }
        else
        {
            if (transform.localScale.x == startScale) return true;
            else return false;
        }

    }
    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so every prefab can be picked, and an
    /// empty list throws.
    /// </summary>
    private void SpawnLasers()
    {
        Sounds.PlaySound(Sounds.Sound.Lasers, true, false, true);
        Instantiate(attackDistancePrefabs[Random.Range(0, attackDistancePrefabs.Count)], parentSpawn).GetComponent<LasersController>().Go(new Vector2(posSpawn.position.x, posSpawn.position.y));
        canDistanceAttack = true;
    }
    /// <summary>
    /// Opens the damage window for 0.5 s; CantTakeDamage then closes it and lets the knight walk
    /// again.
    /// </summary>
    public void CanTakeDamage()
    {
        canHit = true;
        Invoke("CantTakeDamage", 0.5f);
    }
    public void CantTakeDamage()
    {
        canMove = true;
        canHit = false;
    }
    /// <summary>
    /// attacking clears 0.5 s after the swing starts, and canAttack1 returns attackCooldown seconds
    /// after that.
    /// </summary>
    private IEnumerator CanAttackAgain()
    {
        yield return new WaitForSeconds(0.5f);
        animator.SetBool("IsIdle", true);
        attacking = false;
        yield return new WaitForSeconds(attackCooldown);
        canAttack1 = true;
    }
    /// <summary>
    /// True when the player overlaps a circle around hitPoint with a radius 1 smaller than
    /// hitRadius.
    /// </summary>
    private bool IsPlayer()
    {
        if (Physics2D.OverlapCircle(hitPoint.position, hitRadius-1, playerLayer))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void PlaySoundAttack()
    {
        Sounds.PlaySound(Sounds.Sound.LifeBossSword);
    }
    /// <summary>
    /// Marks the next hit as a charge and starts the forward lunge.
    /// </summary>
    public void Charge()
    {
        isCharge = true;
        StartCoroutine(ChargeDash());
    }
    /// <summary>
    /// Lunges along scale at dashForward with gravity off for dashForwardTime, then stops and
    /// restores a gravity scale of 1. attacking and canMove come back 1.5 s after the stop.
    /// </summary>
    private IEnumerator ChargeDash()
    {
        timerFlip = Time.time + cooldownRotate;
        Sounds.PlaySound(Sounds.Sound.LifeBossPierce);
        canMove = false;
        rb.gravityScale = 0;
        rb.velocity = new Vector2(scale * dashForward, 0);
        yield return new WaitForSeconds(dashForwardTime);
        rb.velocity = Vector2.zero;
        rb.gravityScale = 1;
        yield return new WaitForSeconds(0.5f);
        animator.SetBool("IsIdle", true);
        yield return new WaitForSeconds(1f);
        attacking = false;
        isCharge = false;
        canMove = true;
    }
    /// <summary>
    /// Moves opposite the facing at dashingPower, away from the player in front. canDash returns
    /// dashingTime plus dashingCooldown after the start, for example 0.2 + 1 = 1.2 s.
    /// </summary>
    private IEnumerator Dash()
    {
        animator.SetTrigger("Dash");
        Sounds.PlaySound(Sounds.Sound.Dash);
        canMove = false;
        rb.gravityScale = 0;
        rb.velocity = new Vector2(-scale * dashingPower, 0);
        yield return new WaitForSeconds(dashingTime);
        rb.velocity = Vector2.zero;
        rb.gravityScale = 1;
        yield return new WaitForSeconds(dashingCooldown);
        canDash = true;
    }
    private void DashBack()
    {
        StartCoroutine(Dash());
    }
    /// <summary>
    /// The chase radius is drawn in the current gizmo color, followed by the attack range in blue,
    /// the hit circle in red and the laser range in yellow.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(mid.position, distanceToWalk);
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(mid.position, distanceToAttack);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(hitPoint.position, hitRadius);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, distanceToDistanceAttack);
    }
}
