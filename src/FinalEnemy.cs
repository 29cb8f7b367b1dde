/*
 * Runs a final boss that closes the arena when the player comes near and cycles between walking
 * and a two-stage ranged attack. Update culls the boss beyond 40 units, then handles movement, the
 * one-time wall activation and the attack. DistanceAttack spawns the first effect; Update then
 * waits for that effect's BossEffect.isOk before spawning a random follow-up and starting the
 * cooldown. EnemyEnd ends the fight once and is guarded by alreadyDead.
 */
using System.Collections.Generic;
using UnityEngine;

public class FinalEnemy : MonoBehaviour
{
    [SerializeField] float distanceToWalk;
    [SerializeField] float speed;
    [SerializeField] float attackDistance;
    [SerializeField] float attackCooldown;
    [SerializeField] Transform downPos;
    [SerializeField] Transform upPos;
    [SerializeField] Transform upPos1;

    [SerializeField] GameObject prefab;
    [SerializeField] List<GameObject> prefabsList;
    GameObject lastPrefab;

    bool closed;

    [SerializeField] float attackingCooldown;
    float timer;
    [SerializeField] Transform mid;

    Animator animator;
    bool attacking;

    [SerializeField] List<GameObject> walls;


    /// <summary>
    /// Becomes true only after ResetScript runs, two seconds after each attack begins.
    /// </summary>
    bool canMove;

    bool alreadyDead;
    private void Start()
    {
        animator = GetComponent<Animator>();
    }
    public void EnemyEnd()
    {
        if (alreadyDead)
        {
            return;
        }
        alreadyDead = true;
        Sounds.StopPlayFightBackground();
        PlayerMovement.Instance.PlayEnd();
    }
    /// <summary>
    /// Defaults mid to the boss's own transform, so the range checks and gizmos have a point to
    /// measure from.
    /// </summary>
    private void OnValidate()
    {
        if (mid == null)
        {
            mid = transform;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (alreadyDead)
        {
            return;
        }
        // Beyond 40 units the animator is switched off and nothing else is done this frame.
        if(Vector2.Distance(PlayerMovement.Instance.transform.position,transform.position)>=40f)
        {
            animator.enabled = false;
            return;
        }
        else
        {
            animator.enabled = true;
        }

        if (Vector2.Distance(transform.position, PlayerMovement.Instance.transform.position) <= distanceToWalk && canMove && !attacking)
        {
            animator.SetBool("IsWalking", true);
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(PlayerMovement.Instance.transform.position.x, transform.position.y), speed * Time.deltaTime);
        }
        else if(Vector2.Distance(transform.position, PlayerMovement.Instance.transform.position) <= attackCooldown-1f)
        {
            animator.SetBool("IsWalking", true);
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(PlayerMovement.Instance.transform.position.x, transform.position.y), speed * Time.deltaTime);
        }
        else
        {
            animator.SetBool("IsWalking", false);
            if(!attacking)
                animator.SetBool("IsIdle", true);
            else
                animator.SetBool("IsIdle", false);

        }

        // The first time the player is within distanceToWalk, fight music starts and all walls are
        // activated; closed stops this from happening again.
        if (Vector2.Distance(mid.position, PlayerMovement.Instance.transform.position) <= distanceToWalk)
        {
            if (!closed)
            {
                closed = true;
                Sounds.PlayBackgroundFightSound(Sounds.Sound.BackgroundSoundLastBossFight);
                foreach (GameObject go in walls)
                {
                    go.SetActive(true);
                }
            }
        }


        // Starts an attack when the player is within attackDistance, the cooldown has passed and
        // no attack is running; it also stops the boss walking until ResetScript.
        if (Vector2.Distance(mid.position, PlayerMovement.Instance.transform.position) <= attackDistance && Time.time > timer && !attacking)
        {

            canMove = false;
            animator.SetTrigger("DistanceAttack");
            animator.SetBool("IsWalking", false);
            animator.SetBool("IsIdle", false);
            attacking = true;
            DistanceAttack();
        }
        else
        {
            if (attacking)
            {
                if (lastPrefab.GetComponent<BossEffect>().isOk)
                {
                    attacking = false;
                    // Random.Range with ints excludes the upper bound, so with 3 prefabs the index
                    // is 0, 1 or 2.
                    int index = Random.Range(0, prefabsList.Count);
                    Debug.Log(index);
                    GameObject effect = Instantiate(prefabsList[index]);
                    switch (index)
                    {
                        // Index 1 spawns at upPos1 and is cleared faster; every other index spawns
                        // at upPos and lasts longer.
                        case 1:
                            effect.transform.position = upPos1.position;
                            timer = Time.time + attackingCooldown;
                            Destroy(effect, 1.5f);
                            Destroy(lastPrefab, 1f);
                            break;
                        default:
                            effect.transform.position = upPos.position;
                            timer = Time.time + attackingCooldown;
                            Destroy(effect, 3f);
                            Destroy(lastPrefab, 2f);
                            break;
                    }

                }
            }
        }
    }
    /// <summary>
    /// Spawns the first stage at downPos; Update polls its BossEffect through lastPrefab.
    /// </summary>
    void DistanceAttack()
    {
        lastPrefab = Instantiate(prefab);
        lastPrefab.transform.position = downPos.position;
        Invoke("ResetScript", 2f);   
    }
    void ResetScript()
    {
        canMove = true;
        animator.SetBool("IsIdle", true);
    }
    private void OnDrawGizmos()
    {
        if (!this.enabled)
        {
            return;
        }
        Gizmos.DrawWireSphere(mid.position, distanceToWalk);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(mid.position, attackDistance);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, 40f);
    }
}
