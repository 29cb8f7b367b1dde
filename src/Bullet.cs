/*
 * Charged projectile. A spawner sets its target, speed, bounces, damage and launch delay, and may
 * pin it to a spawn transform and call ChangeSize. Nothing runs in Update until Detect is called.
 * ChangeSize grows the bullet with a repeating invoke and, when fully grown, schedules CanMove. In
 * the shown code, this chain is the only way move gets set. The next Update then turns the bullet
 * toward the target and applies one impulse. Hits on toHit deal damage and end the bullet. Ground
 * touches and other collisions count toward one shared bounce limit.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [SerializeField] LayerMask toHit;
    [SerializeField] LayerMask groundLayer;
    float Damage;
    Vector3 target;
    float speed;
    bool move;
    [SerializeField] float distandeDetect = 1;
    Collider2D col;
    int bounces;
    int currentBounces;

    Rigidbody2D rb;
    bool called;

    bool canDetect;
    Vector3 lastVelocity;

    float timeToCanMove;
    float minSize;

    Transform spawnTarget;
    float maxAttackCharge;
    float currentAttackCharge;

    Vector2 directionOnGround;
    bool onGround;
    private void Start()
    {
        col = GetComponent<Collider2D>();
        rb = GetComponent<Rigidbody2D>();
        // The object is destroyed after 30 seconds whatever else happens.
        Destroy(gameObject, 30);
    }

    /// <summary>
    /// Electric bullets are destroyed without the destroy sound.
    /// </summary>
    private void Disable()
    {
        if(!GetComponent<EletricallyBullet>())
        {
            Sounds.PlaySound(Sounds.Sound.BulletDestroy, transform.position);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Collisions before Detect are ignored. Bounce rule: with bounces 0 the first counted contact
    /// destroys the bullet. With bounces 3, contacts 1 and 2 reflect and contact 3 destroys it, and
    /// ground touches count toward the same total.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (canDetect)
        {
            // Contacts with layers 6 and 12 are left to the ground check in Update, which counts
            // their bounce.
            if(collision.gameObject.layer == 12 || collision.gameObject.layer == 6)
            {
                return;
            }
            currentBounces++;
            EletricallyBullet electricBullet;
            TryGetComponent<EletricallyBullet>(out electricBullet);
            // An electric bullet calls Show only once, guarded by called, and is neither reflected
            // nor destroyed here.
            if (electricBullet != null)
            {
                if (!called)
                {
                    called = true;
                    electricBullet.Show();
                }
            }
            else
            {
                if (bounces == 0 || currentBounces >= bounces)
                {
                    Disable();
                }
                else
                {
                    // lastVelocity is set only at launch, so every reflection mirrors the launch
                    // direction and keeps the launch speed. Max with 0 leaves the magnitude
                    // unchanged.
                    float bounceSpeed = lastVelocity.magnitude;
                    Vector2 reflect = Vector2.Reflect(lastVelocity.normalized, collision.contacts[0].normal);

                    rb.velocity = reflect * Mathf.Max(bounceSpeed, 0);

                    directionOnGround = reflect;
                }
            }
        }
    }

    public void Detect()
    {
        canDetect = true;
    }

    /// <summary>
    /// max serves both as the number of growth ticks and as the divisor for the scale.
    /// </summary>
    public void ChangeSize(float min, float max)
    {
        maxAttackCharge = max;
        minSize = min;
        InvokeRepeating("SizeUp", 0.001f, 0.001f);
    }

    void SizeUp()
    {
        currentAttackCharge++;
        if (currentAttackCharge >= maxAttackCharge)
        {
            // CancelInvoke stops every pending invoke on this behaviour, so it must come before
            // scheduling CanMove, or that call would be cancelled too.
            CancelInvoke();
            currentAttackCharge = maxAttackCharge;
            Invoke("CanMove", timeToCanMove);
        }
        // Example with max 50 and min 0.3: tick 10 gives 0.2, which is raised to 0.3. Tick 25
        // gives 0.5, and tick 50 gives 1 and ends the growth. The collider radius is kept at half
        // the scale.
        float scale = currentAttackCharge / maxAttackCharge;
        if (scale < minSize)
        {
            scale = minSize;
        }
        if (scale > maxAttackCharge)
        {
            scale = maxAttackCharge;
        }
    transform.localScale = new Vector2(scale,scale);
        col.GetComponent<CircleCollider2D>().radius = scale / 2;
    }

    void Update()
    {
        if (canDetect)
        {
            // Only one overlapping collider is handled per frame. The player takes damage with no
            // knockback, while others get TakeDamage with this transform passed in. Any hit on
            // toHit ends a plain bullet, even if it has no HealtController.
            Collider2D hitCollider = Physics2D.OverlapCircle(transform.position, distandeDetect, toHit);
            if (hitCollider)
            {
                move = false;
                rb.velocity = Vector2.zero;
                HealtController healthController = null;
                hitCollider.gameObject.TryGetComponent<HealtController>(out healthController);
                if (healthController != null)
                {
                    if(healthController.GetComponent<PlayerMovement>())
                    {
                        healthController.TakeDamageNoKnockback(Damage);
                    }
                    else
                    {
                        healthController.TakeDamage(Damage,true,transform);
                    }
                }
                {
                    EletricallyBullet electricBullet;
                    TryGetComponent<EletricallyBullet>(out electricBullet);
                    if (electricBullet != null)
                    {
                        if(!called)
                        {
                          called = true;
                          electricBullet.Show();
                        }
                    }
                    else
                    {
                        Disable();
                    }
                }
            }
            RaycastHit2D [] groundHits = null;
            // With a distance of 0, the cast acts as an overlap test of radius 0.8, and its
            // direction does not matter.
            groundHits = Physics2D.CircleCastAll(transform.position, 0.8f, target - transform.position, 0, groundLayer);

            // A bounce is counted once per touch of the ground, not on every frame of it.
            if (groundHits.Length != 0 && !onGround)
            {
                currentBounces++;
                if (bounces == 0 || currentBounces >= bounces)
                { 
                    Disable();
                }
                else
                {
                    float bounceSpeed = lastVelocity.magnitude;
                    Vector2 reflect = Vector2.Reflect(lastVelocity.normalized, groundHits[0].normal);

                    rb.velocity = reflect * Mathf.Max(bounceSpeed, 0);

                    directionOnGround = reflect;
                }
            }
            // The contact state is remembered so the next frame can tell a new touch from a
            // continued one.
            onGround = groundHits.Length != 0;

            if (move)
            {
                // Clearing spawnTarget ends the pinning to the spawn point once the bullet is
                // launched.
                spawnTarget = null;
                move = false;
                Vector3 vectorToTarget = target - transform.position;

                directionOnGround = vectorToTarget;

                float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
                Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
                // The launch happens in this one frame, so the bullet turns to the aim angle at once.
                transform.rotation = q;
                rb.AddForce(transform.right * speed, ForceMode2D.Impulse);

                lastVelocity = rb.velocity;
            }
            else
            {
                // Before launch, the bullet is snapped onto spawnTarget every frame.
                if (spawnTarget != null && !move)
                {
                    transform.position = spawnTarget.position;
                }
            }
        }
    }

    /// <summary>
    /// This must be called before growth finishes, because SizeUp reads the value when it schedules
    /// CanMove.
    /// </summary>
    public void SetTimeCanMove(float time)
    {
        timeToCanMove = time;
    }

    void CanMove()
    {
        timeToCanMove = 0;
        move = true;
    }

    public void SetTargetSpawn(Transform spawn)
    {
        spawnTarget = spawn;
    }

    Vector3 CalculateVelocity(Vector3 target, Vector3 origin, float time)
    {
        Vector3 distance = target - transform.position;
        Vector3 distanceXZ = distance;
        distanceXZ.y = 0f;

        float Sy = distance.y;
        float Sxz = distanceXZ.magnitude / time * Time.deltaTime;

        float Vxz = Sxz / time;
        float Vy = Sy / time + 0.5f * Mathf.Abs(Physics2D.gravity.y) * time;

        Vector3 result = distanceXZ.normalized;
        result *= Sxz;
        result.y = Vy;

        return result;
    }

    /// <summary>
    /// Only stores the launch parameters. Movement waits for CanMove, and a bounce count of 0 means
    /// the first counted contact destroys the bullet.
    /// </summary>
    public void MoveOnTarget(Vector3 targetToMove, float speedProjectile, bool targeting = false, int amountOfBounces = 0)
    {
        if (!targeting)
        {
            target = new Vector3(targetToMove.x, targetToMove.y, targetToMove.z);
        }
        else
        {
            target = targetToMove;
        }
        bounces = amountOfBounces;
        speed = speedProjectile;
    }

    public void SetDamage(float value)
    {
        Damage = value;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, distandeDetect);
    }
}
