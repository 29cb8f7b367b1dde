/*
 * Drives a 2D enemy that patrols a looping list of checkpoints and switches to chasing and
 * attacking once the player comes within its walking range. Update runs the per-frame state
 * machine: proximity and animator culling, hit stun, then either patrol or chase, then the jump
 * landing. Attacks are chained through Invoke timers: Update starts an attack, Attack fires it as
 * a melee hit, a projectile or a jump, StopAttack ends it, and ResetAttack reopens it after a
 * cooldown. The flags attacking, canAttack, canFlip, distaceAttacking and jumping are shared state
 * that gate which branch Update may take on each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyPatrol : MonoBehaviour
{


    #region Often
    [SerializeField] List<Transform> CheckpointsEnemy;
    [SerializeField] float speed;
    public float distanceToWalk;
    /// <summary>
    /// Copy of the inspector walking range taken in Start, so a range widened by GoOnPlayer can
    /// shrink back once the player is close again.
    /// </summary>
    float distanceToWalkDefault;
    public float distanceToAttack;

    [SerializeField] float cooldownToAttack;
    [SerializeField] float cooldownAttention;
    [SerializeField] float delayToAttack;
    [SerializeField] float attackDamage;
    [SerializeField] float attackDamageDelay = 0.1f;

    [SerializeField] int nextCheckPointEnemy;//Var for check the next need checkpointnumber

    [SerializeField] Transform playerTransform;
    [SerializeField] bool goOnPlayer;
    [SerializeField] LayerMask layerPlayer;
    [SerializeField] Animator animator;

    /// <summary>
    /// Seconds the enemy stands idle at each checkpoint before heading to the next one.
    /// </summary>
    float timeIdle = 1.5f;
    [SerializeField] bool canAttack;
    [SerializeField] Rigidbody2D rb;
    /// <summary>
    /// Cleared by Attack and set again by StopAttack, so the enemy keeps its facing for the whole
    /// attack.
    /// </summary>
    bool canFlip = true;

    [Header("TypeOfEnemy")]

    [SerializeField] bool isMelee = true;
    [SerializeField] bool isWalking = true;

    [Header("Melee")]
    [SerializeField] GunScript gun;

    [Header("Skeleton")]
    [SerializeField] Transform targetDistanceAttack;
    [SerializeField] Transform startDistanceAttack;
    [SerializeField] GameObject bulletPrefabDistanceAttack;
    [SerializeField] int distanceAttackDamage;
    [SerializeField] float distanceAttackSpeed;
    [SerializeField] float targetDistanceAttackCooldown;
    [SerializeField] float distanceAttackDistance;

    /// <summary>
    /// Set when the skeleton ranged animation is triggered and cleared by DistanceAttackSkeleton;
    /// while true, the melee branch and chase movement in Update are skipped.
    /// </summary>
    [SerializeField] bool distaceAttacking;
    float timerDistanceTargetAttack;


    [Header("Shoot")]
    [SerializeField] GameObject posToSpawnProjictile;//start projectile pos
    [SerializeField] GameObject projectilePrefab;
    [SerializeField] float speedProjectile;//Projectile speed
    /// <summary>
    /// While true, Update keeps a non-skeleton projectile pinned to the spawn point; Attack sets it
    /// and DonTSetting clears it half a second later.
    /// </summary>
    bool settingPos;
    GameObject projectile;


    [Header("Jump")]
    [SerializeField] float jumpingPower;//jump power
    [SerializeField] float speedJump;
    [SerializeField] float radius;//attack radius
    [SerializeField] float jumpingTime;//Time for jumping
    [SerializeField] LayerMask groundLayer;//layer ground
    bool jumping;//jumping
    Vector3 targetJump;//pos need to jumping
    float timer;//timer for rotate on another point
    bool settedTimer;//bool if already setter timer
    /// <summary>
    /// Cleared while the hit stun runs and set again when it ends; a melee or jump attack only
    /// starts while both this and canAttack are true.
    /// </summary>
    bool canAttacking;
    bool attacking;
    /// <summary>
    /// Ray length used by GetGround; it starts at 0.1 and grows by 0.1 on every probe until the ray
    /// reaches ground.
    /// </summary>
    float distanceToGround = .1f;//Distance for ground on bottomraycast from player
    #endregion

    #region NotOften
    float scale;//Local scale of enemy
    float startScale;//Fistely scale of enemy
    [SerializeField] bool isSpider;
    [SerializeField] bool isSkeleton;
    [SerializeField] bool isShoot;
    [SerializeField] bool isJump;
    [SerializeField] Transform mid;

    /// <summary>
    /// Mirrors HealtController.Hitted each frame; while true the enemy cannot begin an attack.
    /// </summary>
    public bool hitted;
    float hitTimer;
    bool settedHitTimer;

    public bool disable;
    #endregion
    #region Attention
    [Header("Attention")]
    [SerializeField] GameObject Attention;
    /// <summary>
    /// Tracks whether the player is inside the walking range, so the attention mark plays once per
    /// entry rather than every frame.
    /// </summary>
    bool detected;
    float timerAttention;
    float timerFlip;
    #endregion

    /// <summary>
    /// Waits until the end of the frame before destroying the object immediately.
    /// </summary>
    IEnumerator Destroy(GameObject go)
    {
        yield return new WaitForEndOfFrame();
        Object.DestroyImmediate(go);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The try blocks in Start swallow any exception, so an unassigned Attention object or a
        // missing Animator does not stop the rest of the setup.
        try
        {

            Attention.SetActive(false);
        }
        catch
        {
        }
        // Falls back to the enemy's own transform, so every range check measured from mid still
        // works.
        if (mid == null)
        {
            mid = transform;
        }

        distanceToWalkDefault = distanceToWalk;

        // Relies on PlayerMovement.Instance already being assigned when Start runs.
        playerTransform = PlayerMovement.Instance.transform;//Getting player


        try
        {
            animator = GetComponent<Animator>();
        }
        catch
        {

        }
        rb = GetComponent<Rigidbody2D>();

        canAttack = true;
        // Facing is later set by copying this scale or its negation, so flipping never changes the
        // enemy's size.
        startScale = transform.localScale.x;//Get start scale
    }



    /// <summary>
    /// Fires the skeleton's ranged shot: spawns a bullet at startDistanceAttack and sends it to the
    /// fixed position of targetDistanceAttack rather than to the player. It then starts the ranged
    /// cooldown and clears distaceAttacking, which lets Update resume chasing and melee.
    /// </summary>
    public void DistanceAttackSkeleton()
    {
        Sounds.PlaySound(Sounds.Sound.SkeletonBlato);
        settingPos = true;
        projectile = Instantiate(bulletPrefabDistanceAttack, startDistanceAttack.transform.position, Quaternion.identity);
        projectile.GetComponent<Bullet>().SetDamage(distanceAttackDamage);
        projectile.GetComponent<Bullet>().ChangeSize(0.1f, 0.1f);
        projectile.GetComponent<Bullet>().Detect();
        projectile.GetComponent<Bullet>().MoveOnTarget(targetDistanceAttack.position, distanceAttackSpeed, false, 0);
        timerDistanceTargetAttack = Time.time + targetDistanceAttackCooldown;
        distaceAttacking = false;
    }

    IEnumerator ChangeAttackingState(float timeWait)
    {
        yield return new WaitForSeconds(timeWait);
        attacking = false;
    }
    /// <summary>
    /// Shows the attention mark and grows its sprite height from 0 through 3, 6, 9, 12 and 15 in
    /// short steps, then hides it after 0.3 seconds.
    /// </summary>
    IEnumerator AttentionAnim()
    {
        Attention.GetComponent<SpriteRenderer>().size = new Vector2(Attention.GetComponent<SpriteRenderer>().size.x, 0);
        Attention.SetActive(true);
        for (int i = 0; i < 18; i += 3)
        {
            Attention.GetComponent<SpriteRenderer>().size = new Vector2(Attention.GetComponent<SpriteRenderer>().size.x, i);

            yield return new WaitForSeconds(.001f);
        }
        yield return new WaitForSeconds(.3f);
        Attention.SetActive(false);
    }
    private void Update()
    {
        try
        {
            // Entering the walking range (at most distanceToWalk from mid) starts the attention
            // animation once; leaving it resets the flag so the mark can play again next time.
            if (!detected && Vector2.Distance(PlayerMovement.Instance.transform.position, mid.transform.position) <= distanceToWalk)
            {
                detected = true;
                StartCoroutine(AttentionAnim());
            }
            else if (detected && Vector2.Distance(PlayerMovement.Instance.transform.position, mid.transform.position) >= distanceToWalk)
            {
                detected = false;
            }
        }
        catch { }
        try
        {


            // Beyond 50 units from the player the animator is switched off and the rest of Update
            // is skipped, so distant enemies neither animate nor move.
            if (Vector2.Distance(PlayerMovement.Instance.transform.position, transform.position) >= 50f)
            {
                animator.enabled = false;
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

        // A disabled enemy still runs the detection and culling above but skips all movement and
        // attacks.
        if (disable)
        {
            return;
        }

        // Stun lasts 0.3 seconds from the first frame the hit flag is seen; when it ends the flag
        // is cleared both here and on the HealtController, so the same hit is not handled twice.
        hitted = GetComponent<HealtController>().Hitted;

        if (hitted)
        {
            canAttacking = false;

            if (!settedHitTimer)
            {
                settedHitTimer = true;
                hitTimer = Time.time + 0.3f;
            }
            if (Time.time > hitTimer && settedHitTimer)
            {
                settedHitTimer = false;
                hitted = false;

                GetComponent<HealtController>().Hitted = hitted;

                canAttacking = true;
            }
        }

        Vector3 dir = transform.localScale;
        // A negative x scale, which prints with a minus sign, gives scale -1; any other value
        // gives 1.
        if (dir.x.ToString().Contains("-"))
        {
            scale = -1;
        }
        else
        {
            scale = 1;
        }
        if (!jumping)
        {
            if (!goOnPlayer)//If can't go on player this goin to checkpoins
            {
                if (isWalking)
                {
                    // Faces the current checkpoint using mid's x: at or right of it the enemy
                    // faces left with scale -startScale.
                    if (canFlip)
                    {
                            if (mid.position.x >= CheckpointsEnemy[nextCheckPointEnemy].position.x)
                            {
                                transform.localScale = new Vector2(-startScale, transform.localScale.y);
                            }
                            else
                            {
                                transform.localScale = new Vector2(startScale, transform.localScale.y);
                            }
                        

                    }


                    // Only horizontal distance counts, because the checkpoint is compared at mid's
                    // own height; within 0.5 units the enemy idles for timeIdle and then advances.
                    if (Vector2.Distance(mid.position, new Vector2(CheckpointsEnemy[nextCheckPointEnemy].position.x, mid.position.y)) <= .5f)//If distance between enemy and checkpoint less then .5f
                    {
                        animator.SetBool("Walking", false);
                        animator.SetBool("IsIdle", true);
                        if (!settedTimer)
                        {
                            settedTimer = true;
                            timer = Time.time + timeIdle;
                        }


                        if (Time.time > timer)
                        {
                            animator.SetBool("IsIdle", false);
                            settedTimer = false;
                            nextCheckPointEnemy++;


                            // Wraps to the first checkpoint; with 3 checkpoints the index runs 0,
                            // 1, 2 and then back to 0.
                            if (nextCheckPointEnemy >= CheckpointsEnemy.Count)//Ig le got to end of road he go to start of road
                            {
                                nextCheckPointEnemy = 0;
                            }
                        }
                    }
                    else
                    {
                        // Between checkpoints an expired idle timer is cleared, so walking
                        // resumes; movement is horizontal only and keeps the current y.
                        if (Time.time > timer)
                        {
                            settedTimer = false;
                        }
                        if (!settedTimer)
                        {
                            animator.SetBool("Walking", true);
                            transform.position = Vector2.MoveTowards(transform.position, new Vector2(CheckpointsEnemy[nextCheckPointEnemy].position.x, transform.position.y), Time.deltaTime * speed);//Move to need checkpoint
                        }
                    }



                }

                animator.SetBool("IsIdle", true);
            }
            else//If can go on player he go when attack Distance < walking distance
            {
                if (canFlip)
                {
                    // Skeletons may re-face the player at most once per second; other enemies
                    // re-face every frame. Attack pushes timerFlip two seconds ahead.
                    if (Time.time > timerFlip)
                    {


                        if (transform.position.x >= playerTransform.position.x)
                        {
                            transform.localScale = new Vector2(-startScale, transform.localScale.y);
                        }
                        else
                        {
                            transform.localScale = new Vector2(startScale, transform.localScale.y);

                        }
                        if (isSkeleton)
                        {
                            timerFlip = Time.time + 1f;
                        }
                    }
                }

                // While the player is within one and a half times the attack range, for example 3
                // units when distanceToAttack is 2, and the attention timer has not run out by
                // more than half a second, the timer keeps getting pushed cooldownAttention
                // seconds ahead.
                if (Vector2.Distance(mid.position, playerTransform.position) <= distanceToAttack + distanceToAttack / 2 && Time.time < timerAttention + 0.5f)
                {
                    timerAttention = Time.time + cooldownAttention;
                }

                // The skeleton ranged attack takes priority; it only triggers the animation, and
                // distaceAttacking then stays set until DistanceAttackSkeleton fires the shot.
                if (isSkeleton && Vector2.Distance(mid.position, playerTransform.position) <= distanceAttackDistance && !distaceAttacking && !attacking && Time.time > timerDistanceTargetAttack)
                {
                    animator.SetBool("Walking", false);
                    animator.SetBool("IsIdle", true);
                    distaceAttacking = true;
                    animator.SetTrigger("SkeletonDistanceAttack");

                }
                else if ((Vector2.Distance(mid.position, playerTransform.position) <= distanceToAttack && !distaceAttacking && !attacking) || (Time.time >= timerAttention && Vector2.Distance(mid.position, playerTransform.position) <= 1.5f && !distaceAttacking && !attacking))//If distance between enemy and player less then attackDistance enemy goin to attack
                {

                    // Reached when the player is within distanceToAttack, or within 1.5 units once
                    // the attention timer has run out, with no attack in progress. Attack runs
                    // after delayToAttack, so the animation leads the hit.
                    animator.SetBool("Walking", false);
                    animator.SetBool("IsIdle", true);
                    if (canAttack && canAttacking)
                    {


                        attacking = true;
                        canAttack = false;
                        if (!isJump)
                        {
                            animator.SetTrigger("Attack");

                        }
                        else
                        {
                            animator.SetTrigger("IsJump");
                        }
                        Invoke("Attack", delayToAttack);


                    }
                }
                else if (!attacking && !distaceAttacking)
                {
                    // The enemy only walks toward the player while it faces them; melee enemies
                    // move along x only, others move straight at the player's full position.
                    if (FlippedRight())
                    {

                        animator.SetBool("IsIdle", false);
                        animator.SetBool("Walking", true);
                        if (isMelee)
                        {
                            transform.position = Vector2.MoveTowards(transform.position, new Vector2(playerTransform.position.x, transform.position.y), Time.deltaTime * speed);
                        }
                        else
                        {
                            transform.position = Vector2.MoveTowards(transform.position, playerTransform.transform.position, Time.deltaTime * speed);

                        }
                    }


                }


            }

            // goOnPlayer is recomputed after the branch above, so the switch between patrol and
            // chase takes effect on the next frame.
            if (Vector2.Distance(mid.position, playerTransform.position) <= distanceToWalk)//Distance for go on player
            {
                if (Vector2.Distance(mid.position, playerTransform.position) <= distanceToWalkDefault)
                {
                    distanceToWalk = distanceToWalkDefault;
                }
                goOnPlayer = true;
            }
            else
            {
                goOnPlayer = false;
            }

            // Keeps a freshly fired non-skeleton projectile at the spawn point until DonTSetting
            // clears settingPos.
            if (settingPos)
            {
                if (projectile != null && !isSkeleton)
                {
                    projectile.transform.position = posToSpawnProjictile.transform.position;
                }
            }
        }



        // After StopJumping, the enemy flies toward targetJump; arriving within 0.15 units ends
        // the jump, damages the player if they are inside radius around mid, and schedules
        // StopAttack.
        if (jumping)//jumping set vec2 target on Y axes
        {
            transform.position = Vector2.MoveTowards(transform.position, targetJump, speedJump * Time.deltaTime);
            if (Vector2.Distance(transform.position, targetJump) <= .15f && jumping)
            {
                Invoke("StopAttack", .4f);
                jumping = false;
                targetJump = Vector2.zero;
                if (Physics2D.OverlapCircle(mid.position, radius, layerPlayer))
                {
                    playerTransform.GetComponent<HealtController>().TakeDamage(attackDamage, false, transform, new Color(), "", 10);
                    Sounds.PlaySound(Sounds.Sound.SpiderHit);

                }
            }
            else
            {
                animator.SetBool("Idle", true);
            }
        }
    }

    /// <summary>
    /// Carries out the attack chosen in Update. The type flags are checked independently, so an
    /// enemy marked both melee and shoot does both. A jump enemy gets no StopAttack here;
    /// StopAttack is scheduled when it lands.
    /// </summary>
    void Attack()//Attackin player
    {
        // Drops the reference to any earlier projectile, so Update stops repositioning it.
        projectile = null;
        canFlip = false;
        timerFlip = Time.time + 2f;
        if (isMelee)
        {

            if (isSpider)
            {
                Sounds.PlaySound(Sounds.Sound.SpiderHit);
            }
            else if (isSkeleton)
            {
                Sounds.PlaySound(Sounds.Sound.SkeletonHit);
            }
            else
            {
                Sounds.PlaySound(Sounds.Sound.SwordHit);
            }
            gun.SetDamage(attackDamage);
            // The weapon is armed after attackDamageDelay and disarmed again by StopAttack.
            Invoke("DelayAttack", attackDamageDelay);
        }
        if (isShoot)//If this shoot enemy he goin to do shoot
        {
            Sounds.PlaySound(Sounds.Sound.ShootHit);
            settingPos = true;
            projectile = Instantiate(projectilePrefab, posToSpawnProjictile.transform.position, Quaternion.identity);
            projectile.GetComponent<Bullet>().SetDamage(attackDamage);
            projectile.GetComponent<Bullet>().ChangeSize(.2f, 1f);
            projectile.GetComponent<Bullet>().Detect();
            projectile.GetComponent<Bullet>().MoveOnTarget(playerTransform.position, speedProjectile, false, 0);


            Invoke("DonTSetting", .5f);

        }
        if (isJump)//If enemy can jump he goin to do jump and get position of ground for jump
        {
            Sounds.PlaySound(Sounds.Sound.JumpHit);
            // With gravity at zero, the upward jumpingPower velocity lasts until StopJumping
            // restores gravity after jumpingTime.
            rb.gravityScale = 0;
            rb.velocity = new Vector2(rb.velocity.x, jumpingPower);
            GetPosOfGround();
            attacking = false;
            Invoke("StopJumping", jumpingTime);


        }
        else
        {
            Invoke("StopAttack", .4f);
        }
        attacking = false;
    }

    /// <summary>
    /// Probes downward from the player with a ray that grows by 0.1 per call until it hits
    /// groundLayer, then stops repeating and sets the landing point one unit above the probe end.
    /// Example: player at y 5 and ground hit at length 0.3 gives a target y of 5.7.
    /// </summary>
    void GetGround()//Get all ground
    {
        if (!Physics2D.Raycast(playerTransform.position, Vector2.down, distanceToGround, groundLayer).collider)
        {
            distanceToGround += .1f;
        }
        else
        {
            CancelInvoke("GetGround");
            targetJump = new Vector2(playerTransform.position.x, playerTransform.position.y - distanceToGround + 1);
        }
    }


    /// <summary>
    /// Returns true when the enemy faces the player: for a player at or left of the enemy, the x
    /// scale must be exactly -startScale; otherwise it must be exactly startScale.
    /// </summary>
    bool FlippedRight()//If enemy right?
    {
        if (transform.position.x >= playerTransform.position.x)
        {
            if (transform.localScale.x == -startScale)
            {
                return true;
            }
            return false;
        }
        else
        {
            if (transform.localScale.x == startScale)
            {
                return true;
            }
            return false;
        }
    }

    void GetPosOfGround()//run invoke for gettin ground
    {
        distanceToGround = .1f;
        // Resets the probe length so every jump searches for the ground from 0.1 again.
        InvokeRepeating("GetGround", .0001f, .0001f);
    }

    void DelayAttack()
    {
        gun.ChangeStateCanAttacking(true);
    }
    void StopJumping()
    {
        rb.gravityScale = 1;
        rb.velocity = new Vector2(rb.velocity.x, 0);
        // Hands movement over to the jumping branch in Update, which moves the enemy toward
        // targetJump.
        jumping = true;
    }

    /// <summary>
    /// Widens the walking range to the current distance plus 5 when the player is outside it.
    /// Example: player at 12 units with range 8 gives a range of 17. Update restores the default
    /// once the player is within it.
    /// </summary>
    public void GoOnPlayer()
    {
        if (Vector2.Distance(mid.position, playerTransform.position) >= distanceToWalk)
        {
            distanceToWalk = Vector2.Distance(transform.position, playerTransform.position) + 5f;
        }
    }

    void DonTSetting()
    {
        settingPos = false;
    }

    /// <summary>
    /// Ends an attack: allows turning again, disarms the weapon if one is set, and reopens attacks
    /// after cooldownToAttack.
    /// </summary>
    void StopAttack()
    {
        attacking = false;
        canFlip = true;
        try
        {
            gun.ChangeStateCanAttacking(false);
        }
        catch { }
        Invoke("ResetAttack", cooldownToAttack);
    }
    void ResetAttack()
    {
        canAttack = true;
    }

    /// <summary>
    /// Shows the walking range, attack range, jump damage radius, a 30-unit ring around the enemy
    /// and, for skeletons, the ranged attack distance.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (this.enabled)
        {
            Gizmos.DrawWireSphere(mid.position, distanceToWalk);

            Gizmos.color = Color.red;

            Gizmos.color = Color.black;
            Gizmos.DrawWireSphere(mid.position, distanceToAttack);

            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(mid.position, radius);

            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, 30f);
            if (isSkeleton)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawWireSphere(mid.position, distanceAttackDistance);
            }

        }
    }
}
