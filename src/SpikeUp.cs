/*
 * Drives a falling stalactite. While hanging, it repeatedly raycasts downward, growing or
 * shrinking a probe length in 0.1 steps until it finds the ground below, then watches a 1-unit
 * circle at that ground point for the player. Once the player is seen there, it plays the break
 * sound, records its ID as destroyed in the save data and drops with an initial downward speed. It
 * registers itself in SaveManager's spike list by UniqueID, and ResetPos lets that list restore
 * the hanging state.
 */
using UnityEngine;

// Pad krapniku.
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(PolygonCollider2D))]
[RequireComponent(typeof(UniqueID))]

public class SpikeUp : MonoBehaviour
{
    [SerializeField, ReadOnly] float distance = 1;
    [SerializeField] LayerMask groundLayer;
    [SerializeField] LayerMask playerLayer;
    [SerializeField] bool longKrapnik;
    [SerializeField,ReadOnly] Rigidbody2D rb;
    [SerializeField, ReadOnly] bool falling;

    Vector3 startPos;
    bool control;
    Vector3 downPos;
    float timerReset;
    private void OnValidate()
    {
        // Layer 17 and the trigger setting are forced whenever the component is edited in the
        // editor.
        if (this.gameObject.layer != 17)
        {
            GetComponent<Collider2D>().isTrigger = true;
            this.gameObject.layer = 17;
        }
    }
    /// <summary>
    /// Restores the hanging state: the start position, zero velocity and gravity, and a fresh
    /// ground search starting from 0 (or 30 for a long stalactite). timerReset gives a half second
    /// during which a player standing below cannot set off the fall again.
    /// </summary>
    public void ResetPos()
    {
        CancelInvoke();
        rb.velocity = Vector2.zero;
        rb.gravityScale = 0;
        falling = false;
        distance = 0;
        if (longKrapnik)
        {
            distance = 30;
        }
        transform.position = startPos;
        control = true;
        downPos = Vector3.zero;
        gameObject.SetActive(true);
        timerReset = Time.time + 0.5f;
        InvokeRepeating("FindGround", 0.0001f, 0.0001f);
    }
    private void Start()
    {
        bool alreadyRegistered = false;
        // Entries for stalactites that no longer exist compare equal to null and are pruned first.
        // A stalactite whose ID string matches one already in the list is not added a second time.
        SaveManager.Instance.spikesAll.RemoveAll(spike => spike == null);
        foreach(var spike in SaveManager.Instance.spikesAll)
        {
            if (GetComponent<UniqueID>().ID.ToString() == spike.GetComponent<UniqueID>().ID.ToString())
            {
                alreadyRegistered = true;
            }
        }
        if (!alreadyRegistered)
        {
            SaveManager.Instance.spikesAll.Add(this);
        }
        this.startPos = transform.position;
        GetComponent<Collider2D>().isTrigger = true;
        rb = GetComponent<Rigidbody2D>();

        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        rb.gravityScale = 0;
        rb.mass = 20;
        if (longKrapnik)
        {
            // A long stalactite starts its probe at 30, so the search shrinks down toward the
            // ground from far below instead of growing from 1.
            distance = 30;
        }
        this.gameObject.layer = 17;
        InvokeRepeating("FindGround",0.0001f, 0.0001f);
    }
    private void FindGround()
    {
        // Trace with ground 2.35 below: the probe grows from 1 to about 2.3. At that point a 2.3
        // ray misses but a 2.4 ray hits, so the ground lies within that 0.1 band, and downPos is
        // set 2.3 below. Repeated float additions make these values approximate.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector3.down, distance, groundLayer);
        if (hit.collider)
        {
            distance -= 0.1f;
        }
        else
        {
            RaycastHit2D longerHit = Physics2D.Raycast(transform.position, Vector3.down, distance + 0.1f, groundLayer);
            if (!longerHit.collider)
            {
                
                distance += 0.1f;
            }
            else
            {
                control = true;
                downPos = new Vector2(transform.position.x, transform.position.y - distance);
                // Once the ground is found, the repeating invoke stops. control is now true, so
                // Update keeps calling this method each frame to watch for the player.
                CancelInvoke();
            }
        }
        var player =Physics2D.OverlapCircle(new Vector2(transform.position.x, transform.position.y - distance),1f, playerLayer);
        // falling is set straight away, so the fall, sound and save record happen only once per
        // reset.
        if (!falling&&player && !PlayerMovement.Instance.GetComponent<AbilityController>().IsDead && Time.time > timerReset) 
        {
            falling = true;
            Sounds.PlaySound(Sounds.Sound.KrapnikBreak);
            // The UniqueID component's ToString value is stored here, while Start compares the ID
            // property's ToString.
            SaveManager.Instance.data.spikesDestroyed.Add(GetComponent<UniqueID>().ToString());
            rb.velocity = Vector2.down * 20;
            rb.gravityScale = 1;
            
        }

    }
    private void Update()
    {
        if (control)
        {
            FindGround();
        }
        if (downPos != Vector3.zero && control)
        {
            // With the ground at y = -3, the stalactite is deactivated once it falls below y =
            // -13, 10 units under the ground point.
            if(transform.position.y + 10 < downPos.y)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // The trigger fires on any contact with the player, whether the stalactite is hanging
            // or falling.
            Sounds.PlaySound(Sounds.Sound.KrapnikHit);
            PlayerMovement.Instance.GetComponent<HealtController>().TakeDamage(999, false, transform, new Color(),"", 10);
        }
        
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position, Vector2.down * distance);
        Gizmos.DrawWireSphere(new Vector2(transform.position.x, transform.position.y - distance),1);
    }
}
