/*
 * Shows a prompt while the player is within distance, and on the first E press runs this object's
 * timeline as a cutscene that ends the level. Six seconds later the player gets the death
 * animation. Ten seconds after that, the level counter is advanced, the checkpoint is cleared, the
 * game is saved and nextLevelName is loaded. For example, pressing E at Time.time 20 gives the
 * death trigger on the first frame after 26 and the scene load about 10 seconds later.
 */
using UnityEngine;

public class OmejScript : MonoBehaviour
{
    private Transform player;
    [SerializeField] private float distance;
    private bool complete;
    [SerializeField] private string nextLevelName;
    [SerializeField] private GameObject text;
    private bool playing;
    private float timer;

    // Start is called before the first frame update
    void Start()
    {
        player = PlayerMovement.Instance.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector2.Distance(transform.position, player.position) <= distance)
        {
            // The catch keeps the later SetActive calls, which run after text is destroyed below,
            // from stopping this Update.
            try
            {
                text.SetActive(true);
            }
            catch{ }
            // complete makes the E press work once. isCutScene set here makes PlayerCombat.Update
            // return early until VillageDeath clears it.
            if (Input.GetKeyDown(KeyCode.E) && !complete)
            {
                playing = true;
                complete = true;
                player.GetComponent<ComboCharacter>().enabled = false;
                GetComponent<UnityEngine.Playables.PlayableDirector>().Play();
                SaveManager.Instance.isCutScene = true;
                PlayerMovement.Instance.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                PlayerMovement.Instance.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                player.GetComponent<Animator>().SetBool("IsWalking", false);
                PlayerMovement.Instance.dustParticle.gameObject.SetActive(false);
                timer = Time.time + 6;
            }
        }
        else
        {
            try
            {
                text.SetActive(false);
            }
            catch { }
        }

        // playing drops to false at once, so this block and the Invoke run a single time.
        if (playing && Time.time > timer)
        {
            Destroy(text.gameObject);
            playing = false;
            player.GetComponent<Animator>().SetTrigger("IsDead");
            GetComponent<SpriteRenderer>().enabled = false;
            Invoke("VillageDeath", 10);
        }
    }

    private void VillageDeath()
    {
        SaveManager.Instance.isCutScene = false;
        SaveManager.Instance.data.level++;
        SaveManager.Instance.data.checkPoint = "";
        SaveManager.Instance.Save();
        LevelManager.Instance.LoadScene(nextLevelName);
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, distance);
    }
}
