/*
 * Handles the player's right-mouse charge shot, plus a timed gun attack chain. Holding the button
 * freezes movement and gravity, spawns one inactive bullet at projectileSpawnPos and adds roughly
 * one charge point per held frame, scaling the bullet by charge/maxAttackCharge. Releasing, or
 * reaching full charge, starts the release animation, and 0.6 s later AttackCharge launches the
 * bullet with the charge as damage. A cooldown then re-enables charging. setted, played and
 * charged make their animation trigger, sound and release happen once per charge.
 */
using UnityEngine;

public class PlayerCombat : MonoBehaviour
{
    [Header("ChargeAttack")]
    [SerializeField] private float maxAttackCharge;
    [SerializeField] private float maxScale;
    [SerializeField] private float minScale;
    [SerializeField] private float currentAttackCharge;
    [SerializeField] private float speedBullet;
    [SerializeField] private float charcheAttackCooldown;
    [SerializeField] private bool canChargeAttack;
    [SerializeField] private bool isCharging;

    [SerializeField] private GameObject bulletCharge;
    [SerializeField] private GameObject currentBulletCharge;

    [SerializeField] private AbilityController abilityController;

    [SerializeField] private bool played;

    [SerializeField] private Transform projectileSpawnPos;

    [Header("Attack")]
    [SerializeField] private float attackDamage;
    [SerializeField] private float cooldownToAttack;

    [SerializeField] private Animator animator;
    [SerializeField] private bool canAttack;

    [SerializeField] private GunScript gun;

    private bool setted;

    private bool charged;

    // Start is called before the first frame update
    void Start()
    {
        abilityController = GetComponent<AbilityController>();
        try
        {
            animator = GetComponent<Animator>();
        }
        catch { }
        canAttack = true;
    }

    public bool IsCharging { get { return isCharging; } }

    // Update is called once per frame
    void Update()
    {
        // During cutscenes no input is read and the charge state is left as it is.
        if (SaveManager.Instance.isCutScene) return;

        else if(abilityController.ChargeAttackItem.unlocked && 
            !abilityController.Pushing &&
            abilityController.CanChargeAtack)
        {
            // Once charge equals maxAttackCharge this branch stops, so the else-if below can fire
            // from charged alone while the button is still held.
            if(Input.GetMouseButton(1) && currentAttackCharge != maxAttackCharge && canChargeAttack)
            {
                GetComponent<Rigidbody2D>().gravityScale = 0;
                animator.SetBool("Completed", false);
                abilityController.CanMove = false;

                if (!setted)
                {
                    setted = true;
                    if (PlayerMovement.Instance.IsGrounded()) animator.SetTrigger("ChargeAttack");
                    else animator.SetTrigger("ChargeAttack2");
                }

                if (currentBulletCharge == null)
                {
                    // The bullet is created inactive and only shown at launch. The reference is
                    // kept until ResetAttackCharge, so a charge makes one bullet.
                    currentBulletCharge = Instantiate(bulletCharge);
                    currentBulletCharge.SetActive(false);
                    currentBulletCharge.transform.position = projectileSpawnPos.position;
                }

                if (currentBulletCharge != null)
                {
                    isCharging = true;

                    // Each held frame queues one AddPoint 0.01 s later, so charge grows about one
                    // point per frame.
                    Invoke("AddPoint", 0.01f);

                    if (!played)
                    {
                        played = true;
                        Sounds.PlaySound(Sounds.Sound.PlayerChargeAttack, transform, true, 10);
                    }
                }
            } else if (isCharging && canChargeAttack)
            {
                if(Input.GetMouseButtonUp(1) || (charged))
                {
                    charged = false;
                    animator.SetBool("Completed", true);
                    if(PlayerMovement.Instance.IsGrounded()) animator.SetTrigger("ChargeAttack1");
                    else animator.SetTrigger("ChargeAttack3");
                    Invoke("AttackCharge", 0.6f);
                }
            }

            if (currentBulletCharge != null && isCharging && canChargeAttack)
            {
                currentBulletCharge.transform.position = projectileSpawnPos.position;
                // Example: maxAttackCharge 100 and charge 40 give mult 0.4, so the scale is (−0.4
                // × PlayerMovement.scale, 0.4).
                float mult = currentAttackCharge / maxAttackCharge;
                Debug.Log(mult);
                if(mult >= maxScale)
                {
                    // A ResetMove is queued on every frame spent at this cap; AttackCharge cancels
                    // them.
                    Invoke("ResetMove", 1.7f);
                    mult = maxScale;
                }
                currentBulletCharge.transform.localScale = new Vector2(-mult * PlayerMovement.Instance.scale, mult);
                // The radius is half the unscaled sprite; the scale above sizes it with the sprite.
                currentBulletCharge.GetComponent<CircleCollider2D>().radius = 0.5f;
            }
        }
    }

    /// <summary>
    /// Gives the gun attackDamage and enables it. StopAttack disables it 1 s later, and ResetAttack
    /// sets canAttack after cooldownToAttack.
    /// </summary>
    private void Attack()
    {
        animator.SetTrigger("Attack");
        try
        {
            gun.SetDamage(attackDamage);
            gun.ChangeStateCanAttacking(true);
        }
        catch { }
        Invoke("StopAttack", 1);
    }

    private void StopAttack()
    {
        try
        {
            gun.ChangeStateCanAttacking(false);
        }
        catch { }
        Invoke("ResetAttack", cooldownToAttack);
    }

    private void ResetAttack()
    {
        canAttack = true;
    }

    private void AddPoint()
    {
        currentAttackCharge++;

        if(currentAttackCharge >= maxAttackCharge)
        {
            charged = true;
            currentAttackCharge = maxAttackCharge;
        }
    }

    private void ResetMove()
    {
        GetComponent<Rigidbody2D>().gravityScale = 1;
        animator.SetBool("Completed", true);
        // A dead player stays unable to move.
        abilityController.CanMove = !abilityController.IsDead;
    }

    private void AttackCharge()
    {
        // This returns early if the charge was already fired.
        if (!isCharging) return;
        setted = false;
        // Weak charges are enlarged to minScale, so the shot never launches smaller than that.
        if (currentAttackCharge / maxAttackCharge < minScale)
        {
            currentBulletCharge.transform.localScale = new Vector2(-minScale * PlayerMovement.Instance.scale, minScale);
        }

        currentBulletCharge.GetComponent<Bullet>().Detect();
        Sounds.StopSound(Sounds.Sound.PlayerChargeAttack);
        Sounds.PlaySound(Sounds.Sound.PlayerChargeShoot);

        currentBulletCharge.SetActive(true);
        played = false;
        isCharging = false;

        try
        {
            // Vector2.right times the player's localScale points the force along the facing x
            // direction.
            currentBulletCharge.GetComponent<Rigidbody2D>().AddForce(Vector2.right * gameObject.transform.localScale * speedBullet * 10);
            // Damage must be read here, before currentAttackCharge is zeroed below.
            currentBulletCharge.GetComponent<Bullet>().SetDamage(currentAttackCharge);
        }
        catch { }

        canChargeAttack = false;
        currentAttackCharge = 0;
        Invoke("ResetAttackCharge", charcheAttackCooldown);

        // The shot gives movement back now; the ResetMove calls queued while fully charged go.
        CancelInvoke("ResetMove");
        ResetMove();
    }

    private void ResetAttackCharge()
    {
        // Only the reference is cleared; the launched bullet object stays in the scene.
        currentBulletCharge = null;
        canChargeAttack = true;
    }
}
