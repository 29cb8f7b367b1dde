/*
 * Fires one fan of xpPrefab projectiles and then removes itself. A volley starts from Update when
 * the shooting flag is set, or from SetNewValues with a bullet count. Both first rotate the object
 * to 90 degrees on z, and Shoot adds that rotation to every angle, so the fan is centered straight
 * up. Each projectile gets a trigger collider and a velocity along its own angle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NormalShooting : MonoBehaviour
{
    public static NormalShooting Instance;

    [SerializeField] private LayerMask enemyLayer;
    [SerializeField] private float viewDistance = 10f;
    [SerializeField] private float cooldown = 1f;
    [SerializeField] private float bulletSpeed = 1f;
    [SerializeField] private float timeOnDestroy = 1f;
    [SerializeField] private int countBullets = 1;
    [SerializeField] private float radius = 1f;
    [SerializeField] private GameObject xpPrefab;
    [SerializeField, ReadOnly] private Collider2D[] enemies;
    [SerializeField, ReadOnly] private Vector3 direction;
    [SerializeField] float angle;
    [SerializeField, ReadOnly] private List<float> distances;
    [SerializeField] private float projectileSpread = 5f;

    public bool shooting;
    private bool canShoot = true;

    private float timerCooldown;

    private bool isRandom;

    [SerializeField] private int damage;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (shooting)
        {
            shooting = false;
            transform.eulerAngles = new Vector3(0f, 0f, 90f);
            StartCoroutine(Shoot());
        }
    }

    public void SetNewValues(int number)
    {
        transform.eulerAngles = new Vector3(0f, 0f, 90f);
        countBullets = number;
        StartCoroutine(Shoot());
    }

    IEnumerator Shoot()
    {
        // Unless direction is set, Atan2(0, 0) is 0. The first and last bullets lie on the edges of
        // the spread. Example: spread 5 and 5 bullets give step 1.25 and angles 92.5, 91.25, 90,
        // 88.75, 87.5.
        float aimAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + projectileSpread / 2;
        // Dividing by at least 1 avoids a division by zero. A single bullet then fires at the edge
        // of the fan, for example 92.5 rather than 90 with spread 5.
        float angleStep = projectileSpread / Mathf.Max(countBullets - 1, 1);

        for (int i = 0; i < countBullets; i++)
        {
            float projectileAngle = aimAngle - angleStep * i + transform.eulerAngles.z;
            // The projectile is rotated 90 degrees past its travel angle.
            var bullet = Instantiate(xpPrefab, transform.position, Quaternion.Euler(0f, 0f, projectileAngle+90));

            // As a trigger, the projectile reports overlaps instead of colliding physically.
            bullet.GetComponent<Collider2D>().isTrigger = true;
            // Speed is radius * bulletSpeed along the angle's unit vector. For example, radius 1
            // and bulletSpeed 3 give 3 units per second.
            bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Cos(projectileAngle * Mathf.Deg2Rad), Mathf.Sin(projectileAngle * Mathf.Deg2Rad)) * radius * bulletSpeed;
        }



        timerCooldown = Time.time + cooldown;
        yield return new WaitForSeconds(0.1f);
        canShoot = true;
        // The object is destroyed 0.1 s after firing, so each instance fires one volley.
        Destroy(gameObject);
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, viewDistance);
        Gizmos.color = Color.red;

        for (int i = 0; i < countBullets; i++)
        {
            try
            {
                Gizmos.DrawRay(transform.position, direction);
            }
            catch { }
        }
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, radius);

        Gizmos.color = Color.red;

        // Repeats Shoot's angle math to mark each launch direction on the radius circle with a
        // small sphere.
        float aimAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + projectileSpread / 2;
        float angleStep = projectileSpread / Mathf.Max(countBullets - 1, 1);

        for (int i = 0; i < countBullets; i++)
        {
            float projectileAngle = aimAngle - angleStep * i + transform.eulerAngles.z;
            Gizmos.DrawWireSphere((Vector2)transform.position + new Vector2(Mathf.Cos(projectileAngle * Mathf.Deg2Rad), Mathf.Sin(projectileAngle * Mathf.Deg2Rad)) * radius, 0.3f);

        }
    }
}
