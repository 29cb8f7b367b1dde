/*
 * Unlocks an AbilityItem when the player comes within 5 units, either at once or, with onKeyE, on
 * pressing E. Granting sets the item unlocked, shows it in MSGBox and has the player's
 * AbilityController refresh its abilities. The E path also plays a sound and records this object's
 * UniqueID string in the save's SanctuaryCompleted list, which Start checks so that an already
 * used spot removes itself on load.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(UniqueID))]
public class GiveNewAbility : MonoBehaviour
{
    [SerializeField] private Transform player;

    [SerializeField] private AbilityItem itemAbility;

    [SerializeField] private bool onKeyE;

    [SerializeField] private bool afterDestroyThis;

    [SerializeField] private TextMeshPro text;

    private void Start()
    {
        // Overwrites any inspector value with the player's transform.
        player = PlayerMovement.Instance.gameObject.transform;
        if (onKeyE)
        {
            foreach (var completedId in SaveManager.Instance.data.SanctuaryCompleted)
            {
                // Matches against the component's string form, the same form that is added when
                // the ability is granted.
                if(completedId == GetComponent<UniqueID>() + "")
                {
                    if (text != null) Destroy(text.gameObject);
                    if(afterDestroyThis)
                    {
                        Destroy(gameObject);
                    }
                    else
                    {
                        // Only this component goes, leaving the rest of the object in the scene.
                        Destroy(this);
                    }
                }
            }
        }
    }


    void Update()
    {
        if (text != null)
        {
            // Vector2.Distance drops z, so only the 2D gap counts against the 5-unit range that
            // OnDrawGizmos also draws.
            if (Vector2.Distance(transform.position, player.position) <= 5f)
            {
                text.gameObject.SetActive(true);
            }
            else
            {
                text.gameObject.SetActive(false);
            }
        }

        if (Vector2.Distance(transform.position, player.position) <= 5f)
        {
            if (onKeyE)
            {
                if (Input.GetKeyDown(KeyCode.E))
                {
                    Sounds.PlaySound(Sounds.Sound.Oltar);

                    itemAbility.unlocked = true;
                    MSGBox.Instance.SetNewValues("Získal jsi novou schopnost\n<U>" + itemAbility.nameOfAbility + "</U>", itemAbility.destriptionOfAbility);
                    MSGBox.Instance.ShowMsg();
                    player.gameObject.GetComponent<AbilityController>().UpdateAbilities();
                    SaveManager.Instance.data.SanctuaryCompleted.Add(GetComponent<UniqueID>() + "");

                    if (text != null) Destroy(text.gameObject);

                    if (afterDestroyThis)
                    {
                        Destroy(gameObject);
                    } 
                    else
                    {
                        Destroy(this);
                    }
                }
            }
            else
            {
                // Without onKeyE the grant happens on the first frame in range, and nothing is
                // written to the save.
                itemAbility.unlocked = true;
                MSGBox.Instance.SetNewValues("Získal jsi novou schopnost\n<U>" + itemAbility.nameOfAbility + "</U>", itemAbility.destriptionOfAbility);
                MSGBox.Instance.ShowMsg();
                player.gameObject.GetComponent<AbilityController>().UpdateAbilities();
                Destroy(gameObject);
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, 5f);
    }
}
