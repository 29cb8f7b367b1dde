/*
 * Turns a spent bullet into a lightning effect when the player has the BleskItem ability. Show
 * hides the bullet, collects enemy colliders within 10 units and chains them with Electric links.
 * It then damages each collected collider every half second until DestroyAll removes the links,
 * the points and the bullet after timeToDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class EletricallyBullet : MonoBehaviour
{
    [SerializeField]
    private LayerMask enemy;
    [SerializeField]
    private EletricalPoint eletricPointPrefab;
    [SerializeField]
    private Electric eletricManagerPrefab;
    [SerializeField]
    private List<EletricalPoint> eletricPoints;
    [SerializeField]
    private List<Electric> eletricManagers;
    [SerializeField]
    private Collider2D[] cols;
    [SerializeField]
    private float timeToDestroy;
    public void Show()
    {
        GetComponent<Animator>().SetBool("IsDead", true);
        // Without the ability, the bullet is removed at once and no effect or damage follows.
        if (!PlayerMovement.Instance.GetComponent<AbilityController>().BleskItem.unlocked)
        {
            Destroy(gameObject);
            return;
        }
        Sounds.PlaySound(Sounds.Sound.BulletDestroy,transform.position);
        GetComponent<Bullet>().enabled = false;
        GetComponent<Collider2D>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;
        // TakingDamage reuses these colliders, so enemies that enter the radius later are not hit.
        cols = Physics2D.OverlapCircleAll(transform.position, 10, enemy);
        // With two or more enemies, each one gets a following point, and each link joins the two
        // most recently added points, forming the chain 0–1, 1–2, 2–3; four enemies give four
        // points and three links. With fewer than two there are no links, but a single enemy is
        // still damaged.
        if (cols.Length >= 2)
        {
            eletricPoints.Add(Instantiate(eletricPointPrefab, cols[0].transform.position, Quaternion.identity));
            eletricPoints[eletricPoints.Count - 1].GetComponent<EletricalPoint>().StartTargeting(cols[0].transform);
            eletricPoints.Add(Instantiate(eletricPointPrefab, cols[1].transform.position, Quaternion.identity));
            eletricPoints[eletricPoints.Count - 1].GetComponent<EletricalPoint>().StartTargeting(cols[1].transform);
            eletricManagers.Add(Instantiate(eletricManagerPrefab, transform.position, Quaternion.identity));
            eletricManagers[eletricManagers.Count - 1].GetComponent<Electric>().SetTransforms(eletricPoints[eletricPoints.Count - 2].transform, eletricPoints[eletricPoints.Count - 1].transform);

            for (int i = 2; i < cols.Length; i++)
            {
                eletricPoints.Add(Instantiate(eletricPointPrefab, cols[i].transform.position, Quaternion.identity));
                eletricPoints[eletricPoints.Count - 1].GetComponent<EletricalPoint>().StartTargeting(cols[i].transform);
                eletricManagers.Add(Instantiate(eletricManagerPrefab, transform.position, Quaternion.identity));
                eletricManagers[eletricManagers.Count - 1].GetComponent<Electric>().SetTransforms(eletricPoints[eletricPoints.Count - 2].transform, eletricPoints[eletricPoints.Count - 1].transform);
            }
        }
        Invoke("DestroyAll", timeToDestroy);
        // The first tick comes after 0.5 s; destroying this object in DestroyAll also ends the
        // repeating call.
        InvokeRepeating("TakingDamage", .5f, .5f);
    }
    private void DestroyAll()
    {
        foreach (Electric electric in eletricManagers)
        {
            Destroy(electric.gameObject);
        }
        foreach (EletricalPoint electricalPoint in eletricPoints)
        {
            // A point whose enemy died has already destroyed itself.
            if (electricalPoint != null) Destroy(electricalPoint.gameObject);
        }
        Destroy(gameObject);
    }
    private void TakingDamage()
    {
        foreach(Collider2D col in cols)
        {
            // A collider without a HealtController, or one already destroyed, throws here and is
            // skipped.
            try
            {
                col.GetComponent<HealtController>().TakeDamage(1, true, transform, Color.cyan);
            }
            catch { }
        }
    }
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, 10);
    }
}
