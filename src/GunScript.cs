/*
 * Applies area hits from a circle around this object, for both the player and enemies. Other code
 * arms it with ChangeStateCanAttacking(true); the next Update performs one sweep and disarms it
 * whether or not anything was hit. Player mode hits every collider on the toHit layers, can apply
 * a yellow critical, heals through VampirItem and destroys ordinary bullets in range. Enemy mode
 * hits just one collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class GunScript : MonoBehaviour
{
    [SerializeField] private float radius;
    [SerializeField] private float damage;
    [SerializeField] private bool canAttacking;
    [SerializeField] private bool isEnemy = true;
    [SerializeField] private LayerMask toHit;

    List<Collider2D> hits;

    AbilityController abilityController;
    HealtController playerHealth;

    private bool reset;

    public bool isCritical;

    /// <summary>
    /// Caches the player's components, so PlayerMovement.Instance must exist before this Start
    /// runs.
    /// </summary>
    private void Start()
    {
        abilityController = PlayerMovement.Instance.GetComponent<AbilityController>();
        playerHealth = PlayerMovement.Instance.GetComponent<HealtController>();
    }

    public bool AttackingGun
    {
        get => canAttacking;
    }

    public void SetAttackingOnFalse()
    {
        canAttacking = false;
    }

    private void Update()
    {
        if (!isEnemy)
        {
            if (canAttacking && PlayerMovement.Instance.GetComponent<AbilityController>().CanGivingDamage)
            {
                var enemies = Physics2D.OverlapCircleAll(transform.position, radius, toHit);
                // This query has no layer mask, so every collider in the radius is checked for a
                // Bullet below.
                var bullets = Physics2D.OverlapCircleAll(transform.position, radius);
                // Disarming before the hits makes each arming deal damage once.
                canAttacking = false;
                if (enemies.Length != 0)
                {
                    foreach (var enemy in enemies)
                    {
                        enemy.TryGetComponent<HealtController>(out var component);
                        if (component != null)
                        {
                            // If the player is on the toHit layers, it takes damage with the
                            // second argument false and with no hit sound or healing.
                            if (enemy.GetComponent<PlayerMovement>())
                            {
                                component.TakeDamage(damage, false, transform);
                            }
                            else
                            {
                                Sounds.PlaySound(Sounds.Sound.EnemyHit);

                                if (isCritical)
                                {
                                    // The flag is cleared on the first enemy processed, so when
                                    // several are in range only that one gets the yellow critical.
                                    isCritical = false;
                                    component.TakeDamage(damage, true, transform, Color.yellow);
                                }
                                else
                                {
                                    component.TakeDamage(damage, true, transform);
                                }

                                if (abilityController.VampirItem.unlocked)
                                {
                                    // Heals once per enemy hit: with damage 36, each enemy returns
                                    // Mathf.Round(7.2) = 7 health.
                                    playerHealth.AddHeal(Mathf.Round(damage / 5));
                                }
                            }
                        }
                    }

                }

                if (bullets.Length != 0)
                {
                    foreach (var bullet in bullets)
                    {
                        // Bullets that also carry EletricallyBullet survive the sweep.
                        if (bullet.GetComponent<Bullet>() && !bullet.GetComponent<EletricallyBullet>())
                        {
                            Destroy(bullet.gameObject);
                        }
                    }
                }
            }
        } 
        else
        {
            if (canAttacking)
            {
                // OverlapCircle returns one collider or null, so an enemy attack hits at most one
                // target.
                var enemy = Physics2D.OverlapCircle(transform.position, radius, toHit);

                canAttacking = false;
                if (enemy)
                {
                    enemy.TryGetComponent<HealtController>(out var component);
                    if (component != null)
                    {
                        if (enemy.GetComponent<PlayerMovement>())
                        {
                            component.TakeDamage(damage, false, transform);
                        }
                        else
                        {
                            Sounds.PlaySound(Sounds.Sound.EnemyHit);

                            component.TakeDamage(damage, true, transform);
                        }
                    }
                }
            }
        }
    }

    public void ChangeStateCanAttacking(bool value)
    {
        canAttacking = value;
    }

    public void SetDamage(float value)
    {
        damage = value;
    }

    private void OnDrawGizmos()
    {
        if(gameObject.activeSelf)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(transform.position, radius);
        }
    }
}
