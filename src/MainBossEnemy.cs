/*
 * Drives the final boss. Each frame it checks distances to the player and walks toward them when
 * facing them. It starts one attack at a time: a dash, a melee swing, a horizontal bullet or a
 * two-stage distance attack. The attacking flag blocks any new attack, and each attack path ends
 * in CantTakeDamageIE, which clears the flag and restores movement. Animator triggers start the
 * attacks, while DashStart, AttackBullet and CanTakeDamage carry them out. Entering the arena
 * closes the walls once, and EnemyEnd stops all of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainBossEnemy : MonoBehaviour
{
    [SerializeField] private Transform mid;
    [SerializeField] private LayerMask playerLayer;
    [SerializeField] private float distanceToWalk;
    [SerializeField] private float distanceToAttack;
    [SerializeField] private float distanceToDistanceAttack;
    [SerializeField] private float distanceToDash;
    [SerializeField] private float distanceToAttackBullet;

    [SerializeField] private float attackCooldown;
    [SerializeField] private float damageAttack;

    [Header("Dash")]
    [SerializeField] private float dashingCooldown;
    [SerializeField] private float dashingTime;
    [SerializeField] private float dashingPower;
    [SerializeField] private float damageDash;

    [Header("Bullet")]
    [SerializeField] private float damageBullet;
    [SerializeField] private float speedBullet;
    [SerializeField] private float bulletCooldown;
    [SerializeField] private Transform bulletSpawnPos;

    [Header("Distance Attack")]
    [SerializeField] private float distanceAttackingCooldown;
    private GameObject lastPrefab;
    [SerializeField] private GameObject prefab;
    [SerializeField] private Transform upPos1;
    [SerializeField] private Transform upPos;
    [SerializeField] private List<GameObject> prefabsList = new List<GameObject>();
    [SerializeField] private Transform downPos;

    [Header("Other")]
    [SerializeField] private float speed;
    [SerializeField] private Transform hitPoint;
    [SerializeField] private float hitRadius;
    [SerializeField] private float cooldownRotate;
    [SerializeField] private List<GameObject> walls;

    private float startScale;
    private float scale;
    private float timerDistanceAttack;
    private float timerFlip;

    private Rigidbody2D rb;

    private bool canMove;
    private bool canDefense;
    private bool canAttackBullet;
    private bool attacking;
    private bool canFlip;
    private bool canDash;
    private bool isDashing;
    private bool canAttack;
    private bool canHit;

    private Animator animator;
    private Transform playerTransform;

    private GameObject bulletPrefab;
    private Vector3 target;

    private bool alreadyDead;

    private bool closed;

    private void Awake()
    {
        bulletPrefab = (GameObject)Resources.Load("BossBullet");
    }

    void Start()
    {
        try
        {
            animator = GetComponent<Animator>();
        }
        catch
        {

        }


        playerTransform = PlayerMovement.Instance.transform;

        rb = GetComponent<Rigidbody2D>();

        // Stored as the facing magnitude. Flip and FlippedRight use exactly +startScale for facing
        // right and -startScale for facing left.
        startScale = transform.localScale.x;

        canMove = true;
        animator.SetBool("Walking", false);
        animator.SetBool("IsIdle", true);
        canDash = true;
        canFlip = true;
        canAttackBullet = true;
        canDefense = true;
        canAttack = true;

        Flip();
    }

    public void AttackBullet()
    {
        canAttackBullet = false;
        var bullet = Instantiate(bulletPrefab, bulletSpawnPos.transform.position, Quaternion.identity);
        bullet.GetComponent<Bullet>().SetTargetSpawn(bulletSpawnPos);
        bullet.GetComponent<Bullet>().SetTimeCanMove(0.3f);
        bullet.GetComponent<Bullet>().SetDamage(damageBullet);
        bullet.GetComponent<Bullet>().ChangeSize(0.1f, 0.2f);
        bullet.GetComponent<Bullet>().Detect();
        Sounds.PlaySound(Sounds.Sound.MainBossBullet);
        bullet.GetComponent<Bullet>().MoveOnTarget(target, speedBullet, false);
        animator.SetBool("Walking", false);
        animator.SetBool("IsIdle", true);
        // The bullet cooldown counts from the shot, and the boss recovers from the attack one
        // second later.
        StartCoroutine(CanBulletAttackStart());
        StartCoroutine(CantTakeDamageIE(1));

    }

    public void EnemyEnd()
    {        
        // Guards against repeated calls so the music stop and the player's ending run only once.
        // Update also returns early from then on.
        if (alreadyDead)
        {
            return;
        }
        alreadyDead = true;
        Sounds.StopPlayFightBackground();
        PlayerMovement.Instance.PlayEnd();
    }

    IEnumerator CanBulletAttackStart()
    {
        yield return new WaitForSeconds(bulletCooldown);
        canAttackBullet = true;
    }

    private int numRan;
    private bool isDistanceAttack;
    void Update()
    {
        if (alreadyDead)
        {
            return;
        }

        // At 40 units or more the boss is frozen: the animator is off and all movement, attack and
        // hit logic is skipped.
        if (Vector2.Distance(PlayerMovement.Instance.transform.position, transform.position) >= 40)
        {
            animator.enabled = false;
            return;
        }
        else
        {
            animator.enabled = true;
        }

        // Entering distanceToWalk of mid locks the arena. The closed flag keeps the music and wall
        // activation from running again.
        if (Vector2.Distance(mid.position, PlayerMovement.Instance.transform.position) <= distanceToWalk && !closed)
        {
            closed = true;
            Sounds.PlayBackgroundFightSound(Sounds.Sound.BackgroundSoundLastBossFight);

            foreach (var wall in walls)
            {
                wall.SetActive(true);
            }
        }

        if (Vector2.Distance(transform.position, PlayerMovement.Instance.transform.position) <= distanceToAttack)//Dist from player
        {
            if (!attacking)
            {
                animator.SetBool("Walking", false);
                animator.SetBool("IsIdle", true);
            }
        }
        else if (Vector2.Distance(transform.position, PlayerMovement.Instance.transform.position) <= distanceToWalk && canMove && !attacking && FlippedRight())//Walking towards player
        {
            // Walks only while facing the player (FlippedRight), otherwise it waits for Flip. It
            // moves along x only and keeps its own y.
            animator.SetBool("IsIdle", false);
            animator.SetBool("Walking", true);
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(PlayerMovement.Instance.transform.position.x, transform.position.y), speed * Time.deltaTime);
        }
        else
        {
            animator.SetBool("Walking", false);
            if (!attacking)
            {
                animator.SetBool("IsIdle", true);
            }
            else
            {
                animator.SetBool("IsIdle", false);
            }
        }

        var scaleLocal = transform.localScale;

        // Reads the facing sign from the x scale, giving -1 for a negative value. Dash multiplies
        // its velocity by this, so the dash heads the way the boss faces.
        if (scaleLocal.x.ToString().Contains("-"))
        {
            scale = -1;
        }
        else
        {
            scale = 1;
        }

        // Turning toward the player is rate-limited by timerFlip, which Flip and the melee attack
        // push cooldownRotate seconds ahead.
        if (Time.time > timerFlip && canFlip && !isDashing && !attacking)
        {
            canFlip = false;
            Flip();
        }

        // At most one attack starts per frame, in the priority order dash, melee, bullet. None
        // starts while an attack or a distance attack is running.
        if (!attacking && !isDistanceAttack)
        {
            if (canDash && Vector2.Distance(transform.position, playerTransform.position) <= distanceToDash && !attacking)//Distance to dash
            {
                Debug.Log("Dash");
                // Turning to the player first sets the scale sign, which sets the dash direction.
                // The movement itself starts later in DashStart.
                Flip();
                attacking = true;
                canDash = false;
                canMove = false;
                canHit = false;
                animator.SetBool("IsIdle", false);
                animator.SetBool("Walking", false);
                animator.SetTrigger("Dash");
               
            }
            else if (canAttack && !attacking && Vector2.Distance(transform.position, playerTransform.position) <= distanceToAttack && IsPlayer())
            {
                Debug.Log("Attack");
                // Melee needs the player inside the smaller IsPlayer circle as well as within
                // distanceToAttack. CanAttackAgain ends the swing and later restores canAttack.
                attacking = true;
                canAttack = false;
                canHit = false;
                canMove = false;
                timerFlip = Time.time + cooldownRotate;
                animator.SetBool("IsIdle", false);
                animator.SetBool("Walking", false);
                animator.SetTrigger("Attack");
                StartCoroutine(CanAttackAgain());
            }
            else if (canAttackBullet && Vector2.Distance(transform.position, playerTransform.position) <= distanceToAttackBullet && !attacking)
            {
                Debug.Log("Bulllet");
                canMove = false;
                attacking = true;
                canHit = false;
                canAttackBullet = false;
                animator.SetBool("IsIdle", false);
                animator.SetBool("Walking", false);
                animator.SetTrigger("ShootBullet");
                // Captures the player's x at the spawn point's height now. AttackBullet's shot
                // then flies horizontally to where the player stood when the animation began.
                target = new Vector2(PlayerMovement.Instance.transform.position.x, bulletSpawnPos.transform.position.y);
                Flip();
                
            }
        }

        // Damage window: canHit is opened by CanTakeDamage or Dash and closed on the first touch,
        // so each window deals at most one hit. The circle is centered on the boss and is 0.3
        // larger than hitRadius.
        if (canHit && Physics2D.OverlapCircle(transform.position, hitRadius + 0.3f, playerLayer))
        {
            canHit = false;
            // A dash hit deals damageDash without knockback. Any other hit deals damageAttack with
            // knockback from the boss.
            if (isDashing)
            {
                PlayerMovement.Instance.GetComponent<HealtController>().TakeDamageNoKnockback(damageDash,false);
                Sounds.PlaySound(Sounds.Sound.MainBossHit);

            }
            else
            {
                PlayerMovement.Instance.GetComponent<HealtController>().TakeDamage(damageAttack, false, transform);
            }
        }

        // Distance attack, stage one: when the player is near mid and the cooldown is over, spawn
        // the ground marker. timerDistanceAttack starts at 0, so the first one is available at
        // once.
        if (Vector2.Distance(mid.position, PlayerMovement.Instance.transform.position) <= distanceToDistanceAttack && Time.time > timerDistanceAttack && !attacking && !isDistanceAttack)//Distance to set on top of player
        {
            Debug.Log("Distance");
            isDistanceAttack = true;
            canMove = false;
            attacking = true;
            animator.SetTrigger("DistanceAttack");
            animator.SetBool("Walking", false);
            animator.SetBool("IsIdle", false);
            DistanceAttack();
        }
        else if (attacking && isDistanceAttack && lastPrefab.GetComponent<BossEffect>().isOk)
        {
            // Stage two starts once the marker's BossEffect reports isOk. Clearing
            // isDistanceAttack stops this branch from running again, while attacking stays true
            // until the recovery started by SpawnEffects ends.
            isDistanceAttack = false;
            numRan = UnityEngine.Random.Range(0, prefabsList.Count);
            Debug.Log(numRan);
            Debug.Log("Distance Spawn 2");
            objEffect = Instantiate(prefabsList[numRan]);
            // Index 1 uses its own spawn point, upPos1, and shorter timings in SpawnEffects. Every
            // other index uses upPos.
            if (numRan == 1)
            {
                objEffect.transform.position = upPos1.position;
            }
            else
            {
                objEffect.transform.position = upPos.position;
            }
            Invoke("SpawnEffects", 1);
        }
    }

    private GameObject objEffect;
    void SpawnEffects()
    {
        // Index 1: recovery after 1.5 s, the effect is removed at 1.5 s and the marker at 1 s.
        // Other indexes: 2.5 s, 3 s and 2 s. The next distance attack is allowed
        // distanceAttackingCooldown seconds after this call.
        if (numRan == 1)
        {
            StartCoroutine(CantTakeDamageIE(1.5f));
            timerDistanceAttack = Time.time + distanceAttackingCooldown;
            Destroy(objEffect, 1.5f);
            Destroy(lastPrefab, 1f);
        }
        else
        {
            StartCoroutine(CantTakeDamageIE(2.5f));
            timerDistanceAttack = Time.time + distanceAttackingCooldown;
            Destroy(objEffect, 3f);
            Destroy(lastPrefab, 2f);
        }
    }

    void DistanceAttack()
    {
        Debug.Log("Distance Spawn 1");
        // The marker appears at downPos, and Update polls its BossEffect.isOk to start stage two.
        lastPrefab = Instantiate(prefab);
        lastPrefab.GetComponent<BossEffect>().wait = false;
        lastPrefab.transform.position = downPos.position;
    }

    void ResetScript()
    {
        animator.SetBool("Walking", false);
        animator.SetBool("IsIdle", true);
        canMove = true;
    }

    IEnumerator CanAttackAgain()
    {
        // After 0.5 s the swing returns to idle, and recovery follows 1 s later. canAttack returns
        // attackCooldown seconds after that 0.5 s mark, so about attackCooldown + 0.5 s after the
        // swing began.
        yield return new WaitForSeconds(0.5f);
        animator.SetBool("Walking", false);
        animator.SetBool("IsIdle", true);
        StartCoroutine(CantTakeDamageIE(1f));
        yield return new WaitForSeconds(attackCooldown);
        canAttack = true;
    }

    /// <summary>
    /// Melee trigger test: an overlap at hitPoint with a radius 0.6 smaller than hitRadius. For
    /// example, 1.5 gives 0.9, so the player must be closer than the red gizmo circle suggests.
    /// </summary>
    bool IsPlayer()
    {
        if (Physics2D.OverlapCircle(hitPoint.position, hitRadius - 0.6f, playerLayer))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Opens the damage window for 0.5 s. CantTakeDamage then ends the attack 0.1 s later.
    /// </summary>
    public void CanTakeDamage()
    {
        canHit = true;
        Invoke("CantTakeDamage", 0.5f);
    }

    public void CantTakeDamage()
    {
        animator.SetBool("Walking", false);
        animator.SetBool("IsIdle", true);
        StartCoroutine(CantTakeDamageIE(0.1f));
    }

    public void AxeSound()
    {
        Sounds.PlaySound(Sounds.Sound.MainBossAxe);
    }

    /// <summary>
    /// Shared recovery for every attack. After the delay it resets the animation, schedules removal
    /// of any distance-attack marker and clears attacking, canHit and isDistanceAttack, so Update
    /// may move and choose an attack again.
    /// </summary>
    IEnumerator CantTakeDamageIE(float delay = 0.1f)
    {
        yield return new WaitForSeconds(delay);
        Debug.Log("Vypinani");
        animator.SetBool("Walking", false);
        animator.SetBool("IsIdle", true);
        try
        {
            Destroy(lastPrefab, 0.2f);
        }
        catch
        {

        }
        isDistanceAttack = false;
        attacking = false;
        canHit = false;
        canMove = true;
    }

    /// <summary>
    /// True when the scale already points at the player. Exact float equality works because Flip
    /// writes exactly ±startScale.
    /// </summary>
    private bool FlippedRight()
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

    void Flip()
    {
        timerFlip = Time.time + cooldownRotate;
        // Standing at or to the right of the player means facing left, with a negative scale.
        if (transform.position.x >= playerTransform.position.x)
        {
            transform.localScale = new Vector2(-startScale, transform.localScale.y);
        }
        else
        {
            transform.localScale = new Vector2(startScale, transform.localScale.y);
        }

        canFlip = true;
    }

    public void DashStart()
    {
        StartCoroutine(Dash());
    }

    IEnumerator Dash()
    {
        yield return new WaitForSeconds(0.1f);
        Sounds.PlaySound(Sounds.Sound.MainBossDash);

        isDashing = true;
        canHit = true;
        rb.gravityScale = 0f;

        rb.velocity = new Vector2(scale * dashingPower, 0f);

        yield return new WaitForSeconds(dashingTime);

        rb.velocity = Vector2.zero;
        rb.gravityScale = 1f;
        isDashing = false;
        canHit = false;


        animator.SetBool("Walking", false);
        animator.SetBool("IsIdle", true);

        timerFlip = Time.time + cooldownRotate;



        // Recovery ends 0.8 s after the dash stops, and canDash returns dashingCooldown seconds
        // after the stop. With dashingTime 0.3 and a cooldown of 2, the next dash is possible 0.1
        // + 0.3 + 2 = 2.4 s after DashStart.
        StartCoroutine(CantTakeDamageIE(0.8f));

        yield return new WaitForSeconds(dashingCooldown);
        canDash = true;
    }

    void OnDrawGizmos()
    {
        // Every range is drawn around mid, but only the arena lock and the distance attack measure
        // from mid. The walking, melee, dash and bullet ranges are measured from the boss itself.
        Gizmos.DrawWireSphere(mid.position, distanceToWalk);
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(mid.position, distanceToAttack);
        Gizmos.DrawWireSphere(mid.position, distanceToDash);
        Gizmos.DrawWireSphere(mid.position, distanceToAttackBullet);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(mid.position, distanceToDistanceAttack);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(hitPoint.position, hitRadius);
    }
}
