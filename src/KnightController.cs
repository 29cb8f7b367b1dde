/*
 * Runs a boss knight that wakes when the player comes near. Each frame Update measures the
 * distance to the player. The first time the player is in range it closes the arena walls and
 * starts the fight music. It then turns toward the player after a delay, blocks and knocks the
 * player back when the player attacks up close, walks toward the player otherwise, and fires a
 * random laser prefab on its own cooldown. Walking is gated by canMove, which StopWall clears when
 * a wall lies ahead. Blocking and melee re-arm through Invoke timers, and OnDestroy turns the
 * walls off and stops the fight music.
 */
using Cinemachine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KnightController : MonoBehaviour
{
    [SerializeField] private float speed;
    /// <summary>
    /// Chase radius around mid. GoOnPlayer can widen it, and Update shrinks it back to
    /// distanceToWalkDefault once the player is inside the default radius again.
    /// </summary>
    [SerializeField] private float distanceToWalk;
    [SerializeField] private float delayToRotate;
    /// <summary>
    /// Time.time after which a pending turn may happen; until it passes, Update also holds back
    /// blocking, melee and walking.
    /// </summary>
    private float timerRotate;
    private float distanceToWalkDefault;
    private bool rotating;
    private Vector3 lastscale;
    [SerializeField] private float distanceToAttack;
    [SerializeField] private float distanceToDeffense;
    [SerializeField] private float delayToAttack;
    [SerializeField] private float delayToDeffence;
    [SerializeField] private float delayKnockback;
    [SerializeField] private bool canDistanceAttack = true;
    [SerializeField] private float distanceToDistanceAttack;
    /// <summary>
    /// Time.time before which no laser attack fires; each laser sets it to now plus
    /// attackDistanceCooldown.
    /// </summary>
    [SerializeField][ReadOnly] private float attackDistanceTimer;
    [SerializeField] private float attackDistanceCooldown;
    [SerializeField] private List<GameObject> attackDistancePrefabs;
    [SerializeField] private Transform attackPos;
    [SerializeField] private float cooldownToAttack;
    [SerializeField] private float attackDamage;
    [SerializeField] private int nextCheckPointEnemy;
    [SerializeField] private Transform playerTransform;
    [SerializeField] private bool goOnPlayer;
    [SerializeField] private LayerMask layerPlayer;
    [SerializeField] private LayerMask layerWall;

    [SerializeField] private Transform knockPoint;
    private Animator animator;
    [SerializeField] private bool canAttack;
    [SerializeField] private bool canDeffence;
    private Rigidbody2D rb;
    private float scale;
    /// <summary>
    /// True while a turn toward the player is waiting for timerRotate.
    /// </summary>
    private bool setted;
    private bool canMove = true;
    private float facingSign;
    /// <summary>
    /// Set the first time the player comes in range, so the walls and the fight music start only
    /// once.
    /// </summary>
    private bool closed;
    [SerializeField] private float pointPower;
    [SerializeField] private float minPointPower;
    /// <summary>
    /// Length of the forward wall probe in KnockPoint, stepped by 0.1 and clamped between 0 and
    /// pointPower.
    /// </summary>
    [SerializeField] private float currentPointPower;
    /// <summary>
    /// Length of the forward ray in StopWall that halts walking.
    /// </summary>
    [SerializeField] private float wallStoped;
    [Header("Melee")]
    [SerializeField] private GunScript gun;
    [SerializeField] private Transform mid;

    [SerializeField] private List<GameObject> walls;
    [SerializeField] private Transform posSpawn;
    [SerializeField] private Transform parentSpawn;
    [SerializeField] private bool isLife;


    /// <summary>
    /// Holds the most recently awakened knight, set in Awake.
    /// </summary>
    public static KnightController Instance;

    [Header("Attention")]
    [SerializeField] private GameObject Attention;
    /// <summary>
    /// True while the player is inside distanceToWalk, so the attention marker plays once per
    /// approach.
    /// </summary>
    private bool detected;
    private bool attacking;
    /// <summary>
    /// Grows the marker sprite's height from 0 in steps of 3 (0, 3, 6, 9, 12, 15), with a very
    /// short wait between steps, holds it for 0.3 s and then hides it. SpriteRenderer.size only
    /// affects sprites drawn in sliced or tiled mode.
    /// </summary>
    private IEnumerator AttentionAnim()
    {

        Attention.GetComponent<SpriteRenderer>().size = new Vector2(Attention.GetComponent<SpriteRenderer>().size.x, 0);
        Attention.SetActive(true);
        for (int i = 0; i < 18; i+=3)
        {
            Attention.GetComponent<SpriteRenderer>().size = new Vector2(Attention.GetComponent<SpriteRenderer>().size.x, i);
            yield return new WaitForSeconds(0.001f);
        }
        yield return new WaitForSeconds(0.3f);
        Attention.SetActive(false);
    }
    /// <summary>
    /// Falls back to this object's transform, so the distance checks and gizmos still have an
    /// origin when mid is left empty in the Inspector.
    /// </summary>
    private void OnValidate()
    {
        if (mid == null)
        {
            mid = transform;
        }
    }
    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// Records the starting x scale as the facing size and the starting chase radius. It reads
    /// PlayerMovement.Instance, which must already exist.
    /// </summary>
    private void Start()
    {
        scale = transform.localScale.x;
        distanceToWalkDefault = distanceToWalk;
        playerTransform = PlayerMovement.Instance.transform;

        try
        {
            animator = GetComponent<Animator>();
        }
        catch
        {
        }
        rb = GetComponent<Rigidbody2D>();
        canAttack = true;
        canDeffence = true;
    }
    /// <summary>
    /// Invoked delayToDeffence seconds after a block; it turns blocking and walking back on after
    /// the block turned them off.
    /// </summary>
    private void CanDeffenceTimer()
    {
        canDeffence = true;
        canMove = true;
    }
    public void AttackPierce()
    {
        attacking = true;
    }
    /// <summary>
    /// Deals half of attackDamage to the player (20 becomes 10), plays the shield sound and block
    /// animation, and starts the player's knockback coroutine. Blocking stays off until
    /// CanDeffenceTimer runs.
    /// </summary>
    public void KnockBackPlayer()
    {
        canDeffence = false;
        Sounds.PlaySound(Sounds.Sound.Shield);
        animator.SetTrigger("Deffense");
        PlayerMovement.Instance.GetComponent<HealtController>().TakeDamage(attackDamage / 2, false, transform);
        StartCoroutine(playerTransform.GetComponent<PlayerMovement>().DashKnockBackKnight(transform, delayKnockback));
        Invoke("CanDeffenceTimer", delayToDeffence);
    }
    private void OnDestroy()
    {
        foreach (GameObject wall in walls)
        {
            wall.SetActive(false);
        }
        Sounds.StopPlayFightBackground();
    }
    private void Update()
    {
        #region Attention
        // The marker uses the knight's own position, not mid. It re-arms only after the player is
        // at or beyond distanceToWalk again. Exceptions in this block are swallowed.
        try
        {
            
            if (!detected)
            {
                if (Vector2.Distance(PlayerMovement.Instance.transform.position, transform.position) <= distanceToWalk)
                {
                    detected = true;
                    StartCoroutine(AttentionAnim());
                }

            }
            else if (detected)
            {
                if (Vector2.Distance(PlayerMovement.Instance.transform.position, transform.position) >= distanceToWalk)
                {
                    detected = false;
                }
            }
        }
        catch
        {
        }
        #endregion
        try
        {
            // Beyond 50 units the animator is switched off and the rest of Update is skipped, so a
            // far knight neither moves nor attacks.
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
        // Measured from mid, being inside either the laser range or the chase range starts the
        // fight.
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
        if (goOnPlayer)
        {
            // A turn takes two steps. The first frame that finds the knight facing away sets
            // setted and starts the delayToRotate wait, and a later frame past timerRotate flips
            // the scale. With a delay of 0.5, a player who crosses behind at t=10 is faced just
            // after t=10.5.
            if (transform.position.x >= playerTransform.position.x)
            {
                if ((Vector2)transform.localScale != new Vector2(-scale, transform.localScale.y))
                {
                    if (Time.time > timerRotate && setted)
                    {
                        setted = false;
                        transform.localScale = new Vector2(-scale, transform.localScale.y);
                    }
                    else if (!setted)
                    {
                        setted = true;
                        timerRotate = Time.time + delayToRotate;
                    }

                }
            }
            else
            {
                if ((Vector2)transform.localScale != new Vector2(scale, transform.localScale.y))
                {
                    if (Time.time > timerRotate && setted)
                    {
                        setted = false;
                        transform.localScale = new Vector2(scale, transform.localScale.y);
                    }
                    else if (!setted)
                    {
                        setted = true;
                        timerRotate = Time.time + delayToRotate;
                    }

                }
            }
            // While a turn is pending, blocking, melee and walking wait as well.
            if (Time.time > timerRotate)
            {
                // Blocks only when the player's melee state machine is in any state other than
                // IdleCombatState and the player is within distanceToDeffense of attackPos.
                if (Vector2.Distance(attackPos.position, playerTransform.position) <= distanceToDeffense && canDeffence && PlayerMovement.Instance.GetComponent<ComboCharacter>().meleeStateMachine.CurrentState.GetType() != typeof(IdleCombatState))
                {
                    canMove = false;
                    KnockBackPlayer();
                }

                // In melee range the walk and idle flags are cleared and canAttack is spent. Only
                // ResetAttack, which StopAttack schedules, sets canAttack true again.
                if (Vector2.Distance(attackPos.position, playerTransform.position) <= distanceToAttack)
                {
                    if (canAttack && !attacking)
                    {
                        animator.SetBool("IsWalking", false);
                        animator.SetBool("IsIdle", false);
                        canAttack = false;
                        int numberAttack = Random.Range(0, 10);
                    }

                }
                else
                {
                    // MoveTowards covers at most speed * deltaTime per frame, for example 3 *
                    // (1/60) = 0.05 units, heading toward the player on both axes.
                    if (canMove){
                        animator.SetBool("IsIdle", false);
                        animator.SetBool("IsWalking", true);
                        transform.position = Vector2.MoveTowards(transform.position, playerTransform.position, Time.deltaTime * speed);
                    }
                    else
                    {
                        animator.SetBool("IsWalking", false);
                        animator.SetBool("IsIdle", true);
                    }
                }
            }

        }
        else
        {
            animator.SetBool("IsWalking", false);
            animator.SetBool("IsIdle", true);
        }
        // The laser attack does not depend on goOnPlayer or the turn delay; only its range and
        // cooldown limit it.
        if (Vector2.Distance(attackPos.position, playerTransform.position) <= distanceToDistanceAttack && canDistanceAttack && Time.time > attackDistanceTimer)
        {
            animator.SetBool("IsWalking", false);
            animator.SetBool("IsIdle", false);
            animator.SetTrigger("DistanceAttack");
            attackDistanceTimer = Time.time + attackDistanceCooldown;
            SpawnLasers();
        }
        // Decides goOnPlayer for the next frame. Once GoOnPlayer has widened the radius, the
        // default comes back when the player is inside it; for example, a default of 10 widened to
        // 17 snaps back when the player is 9 away.
        if (Vector2.Distance(mid.position, playerTransform.position) <= distanceToWalk)
        {
            if(Vector2.Distance(mid.position, playerTransform.position) <= distanceToWalkDefault)
            {
                distanceToWalk = distanceToWalkDefault;
            }
            goOnPlayer = true;
        }
        else
        {
            goOnPlayer = false;
        }

        // facingSign is +1 or -1, from the sign of the x scale; the wall raycasts use it as their
        // direction.
        if (transform.localScale.x.ToString().Contains("-"))
        {
            facingSign = -1;
        }
        else
        {
            facingSign = 1;
        }
        // Runs after facingSign is refreshed, so the wall ray points the way the knight now faces.
        StopWall();

       
    }
    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so every prefab can be picked, and an
    /// empty list throws. The new object is parented under parentSpawn and started at posSpawn.
    /// </summary>
    private void SpawnLasers()
    {
        Sounds.PlaySound(Sounds.Sound.Lasers, true, false, true);
        Instantiate(attackDistancePrefabs[Random.Range(0, attackDistancePrefabs.Count)], parentSpawn).GetComponent<LasersController>().Go(new Vector2(posSpawn.position.x, posSpawn.position.y));
    }
    /// <summary>
    /// Arms the weapon with attackDamage for 0.4 s. StopAttack then disarms it and schedules
    /// ResetAttack after cooldownToAttack.
    /// </summary>
    public void Attack()
    {
        Sounds.PlaySound(Sounds.Sound.SwordHit);
        gun.SetDamage(attackDamage);
        gun.ChangeStateCanAttacking(true);
        Invoke("StopAttack", 0.4f);
    }
    /// <summary>
    /// A wall hit within wallStoped ahead stops walking. With no wall ahead, walking resumes only
    /// when blocking is available.
    /// </summary>
    private void StopWall()
    {

        RaycastHit2D hit = Physics2D.Raycast(mid.position, Vector2.right * facingSign, wallStoped, layerWall);
        if (hit.collider)
        {
            
                canMove = false;
        }
        else if (canDeffence)
        {
            // After a block the knight stands until CanDeffenceTimer.
            canMove = true;
            
        }
    }
    /// <summary>
    /// Moves the probe length 0.1 per call toward the nearest wall ahead. It shortens while the ray
    /// hits and lengthens when a ray 0.1 longer would still miss. At minPointPower or below, the
    /// shield's knockback is turned off.
    /// </summary>
    private void KnockPoint()
    {
        RaycastHit2D hit = Physics2D.Raycast(mid.position, Vector2.right * facingSign, currentPointPower, layerWall);
        if (hit)
        {
            currentPointPower -= 0.1f;
        }
        else
        {
            RaycastHit2D nextStepHit = Physics2D.Raycast(mid.position, Vector2.right * facingSign, currentPointPower + 0.1f, layerWall);
            if (!nextStepHit) currentPointPower += 0.1f;
        }
        if (currentPointPower <= minPointPower)
        {
            ShieldScript.Instance.canKnockBack = false;
        }
        if (currentPointPower >= pointPower)
        {
            currentPointPower = pointPower;
        }
        if (currentPointPower <= 0)
        {
            currentPointPower = 0;
        }
    }
    /// <summary>
    /// When the player is outside the chase radius, it widens the radius to the current distance
    /// plus 5, so 12 away gives 17 and the knight starts chasing.
    /// </summary>
    public void GoOnPlayer()
    {
        if(Vector2.Distance(mid.position, playerTransform.position) >= distanceToWalk)
        {
            distanceToWalk = Vector2.Distance(mid.position, playerTransform.position) + 5;
        }
    }
    /// <summary>
    /// Ends the 0.4 s hit window from Attack and starts the melee cooldown.
    /// </summary>
    private void StopAttack()
    {
        gun.ChangeStateCanAttacking(false);
        animator.SetBool("IsIdle", true);
        Invoke("ResetAttack", cooldownToAttack);
    }
    private void ResetAttack()
    {
        canAttack = true;
    }
    /// <summary>
    /// Draws the chase radius in red, the three attackPos ranges in black, the KnockPoint probe in
    /// green and the wall ray in yellow. Nothing is drawn while the component is disabled.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (!this.enabled) return;
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(mid.position, distanceToWalk);
        Gizmos.color = Color.black;
        Gizmos.DrawWireSphere(attackPos.position, distanceToAttack);
        Gizmos.DrawWireSphere(attackPos.position, distanceToDeffense);
        Gizmos.DrawWireSphere(attackPos.position, distanceToDistanceAttack);
        Gizmos.color = Color.green;
        Gizmos.DrawRay(mid.position, Vector2.right * facingSign * currentPointPower);
        Gizmos.DrawWireSphere(new Vector2(mid.position.x + facingSign * currentPointPower, mid.position.y), 0.5f);
        Gizmos.color = Color.yellow;
        Gizmos.DrawRay(new Vector2(mid.position.x, mid.position.y - 0.5f), Vector2.right * facingSign * wallStoped);
    }
}
