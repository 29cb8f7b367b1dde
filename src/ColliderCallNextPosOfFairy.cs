/*
 * Fairy checkpoint trigger. Once the player is within distance, it asks FairyController whether to
 * advance, at most every half second and never in the first two seconds. If the answer is yes, it
 * records its UniqueID in the save and removes itself.
 */
using UnityEngine;

[RequireComponent(typeof(UniqueID))]
public class ColliderCallNextPosOfFairy : MonoBehaviour
{
    [SerializeField] PlayerMovement player;
    [SerializeField] float distance;

    float timer;
    private void Start()
    {
        player = PlayerMovement.Instance;
        timer = Time.time + 2;
    }

    private void Update()
    {
        if (Vector2.Distance(transform.position, player.transform.position) <= distance && Time.time > timer)
        {
            // The half-second cooldown is reset on every check, whether or not the fairy advances.
            timer = Time.time + 0.5f;
            if (FairyController.Instance.CanNextCheck())
            {
                SaveManager.Instance.data.destroyedChecksFairy.Add(GetComponent<UniqueID>().ToString());
                Destroy(gameObject);
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, distance);
    }
}
