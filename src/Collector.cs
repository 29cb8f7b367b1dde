/*
 * Sits on the player and pulls in pickups on collectableLayer. Each frame it picks the pull
 * radius: radiusCollectBoost once the magnet ability is unlocked, otherwise the base of 2. It
 * tells one collectable inside that radius to fly toward it. It then destroys one collectable
 * within 1.7 units that is already moving, adding its item to the inventory when it has one.
 */
using UnityEngine;

public class Collector : MonoBehaviour
{
    public static Collector Instance;
    [SerializeField] float radiusCollect;
    [SerializeField] float radiusCollectBoost;
    [SerializeField] float radiusDestroy;
    [SerializeField] LayerMask collectableLayer;
    [SerializeField] InventoryManager invManager;
    [SerializeField] AbilityController abilityController;
    float defaultRadius;
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        // These assignments overwrite the inspector values for both radii, and defaultRadius keeps
        // the 2 for when the magnet is locked.
        radiusCollect = 2;
        radiusDestroy = 1.7f;
        defaultRadius = radiusCollect;
        abilityController = PlayerMovement.Instance.GetComponent<AbilityController>();
    }

    void Update()
    {
        if(abilityController.MagnetItem.unlocked)
        {
            radiusCollect = radiusCollectBoost;
        }
        else
        {
            radiusCollect = defaultRadius;
        }
        MoveToPlayer();
        DestroyToPlayer();
    }

    void MoveToPlayer()
    {
        // OverlapCircle returns a single collider, so at most one pickup starts moving per frame.
        Collider2D col = Physics2D.OverlapCircle(transform.position, radiusCollect, collectableLayer);
        if (col != null)
        {
            MagneticObjectOnGround magnetic = null;
            col.TryGetComponent<MagneticObjectOnGround>(out magnetic);
            if (magnetic != null)
            {
                magnetic.MoveToTarget(transform);
            }
        }
    }

    void DestroyToPlayer()
    {
        Collider2D col = Physics2D.OverlapCircle(transform.position, radiusDestroy, collectableLayer);
        if (col != null)
        {
            try
            {
                // Only pickups already moving are collected. Any error while checking is swallowed
                // by the empty catch, and the object stays.
                if (col.GetComponent<AddXPPoints>().moving)
                {
                    ItemOnGround itemOnGround = null;
                    col.TryGetComponent<ItemOnGround>(out itemOnGround);
                    if (itemOnGround != null)
                    {
                        invManager.AddItem(itemOnGround.item);
                    }
                    Destroy(col.gameObject);
                }
            }
            catch
            {

            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, radiusCollect);
        Gizmos.DrawWireSphere(transform.position, radiusDestroy);
    }
}
