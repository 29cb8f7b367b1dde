/*
 * Runs a proximity conversation: when the player comes within distaceToTalk of mid, talking starts
 * at once or on E (onKey), the player is frozen and sentences go to the Dialog singleton. canTalk
 * gates each conversation, and Dialog.Instance.completed is polled to end it, give movement back
 * and, for the witch, play the camera's timeline once per save. canTalk only re-arms after the
 * player leaves the radius, so standing still never restarts the same text.
 */
using System.Collections;
using UnityEngine;

public class NPCController : MonoBehaviour
{
    [SerializeField] private float distaceToTalk;

    private Transform player;

    [TextArea(5, 5)]
    [SerializeField] private string[] sentences;
    private bool canTalk;
    [SerializeField] private bool onKey;
    [SerializeField] private bool isWitch;
    [SerializeField] private GameObject spikesOnRemove;
    [SerializeField] private Transform mid;
    private bool wait;

    private void OnValidate()
    {
        // Defaulting to this object's transform gives the distance check and the gizmo a centre
        // when none is assigned.
        if (mid == null) mid = transform;
    }

    // Start is called before the first frame update
    void Start()
    {
        player = PlayerMovement.Instance.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (wait)
        {
            // While wait is set, the player's velocity is zeroed every frame until the camera's
            // PlayableDirector stops playing, which then also clears the shared cutscene flag.
            PlayerMovement.Instance.GetComponent<Rigidbody2D>().velocity = Vector3.zero;

            if (FindObjectOfType<Camera>().gameObject.GetComponent<UnityEngine.Playables.PlayableDirector>().state != UnityEngine.Playables.PlayState.Playing)
            {
                wait = false;
                SaveManager.Instance.isCutScene = false;
            }
        }

        // The three branches are exclusive and ordered: starting a talk wins, then ending one,
        // then re-arming. While the player is in range with canTalk false, only the completed
        // check can run.
        if (Vector2.Distance(mid.position, player.position) <= distaceToTalk && canTalk)
        {
            if (!onKey)
            {
                canTalk = false;
                player.GetComponent<AbilityController>().CanMove = false;
                // Sentences are set before the index is reset and writing begins, so Dialog starts
                // at the first line of this NPC's text.
                Dialog.Instance.SetSentences(sentences);
                Dialog.Instance.ResetIndex();
                Dialog.Instance.Write();
            } else
            {
                if (Input.GetKeyDown(KeyCode.E))
                {
                    canTalk = false;
                    player.GetComponent<AbilityController>().CanMove = false;
                    Dialog.Instance.SetSentences(sentences);
                    Dialog.Instance.ResetIndex();
                    Dialog.Instance.Write();
                }
            }
        } else if (Dialog.Instance.completed && !canTalk)
        {
            if (isWitch)
            {
                // The saved witchIsCompleted flag limits the cutscene to one play per save data,
                // because RemoveSpikes sets it right after the coroutine starts.
                if (!SaveManager.Instance.data.witchIsCompleted)
                {
                    StartCoroutine(PlayCutscene());
                    RemoveSpikes();
                }
            }

            // Movement comes back once per conversation: clearing completed lets the branch below
            // re-arm canTalk once the player is out of range.
            Dialog.Instance.completed = false;
            player.GetComponent<AbilityController>().CanMove = true;
        }
        else if (Vector2.Distance(mid.position, player.position) > distaceToTalk && !canTalk) canTalk = true;
    }

    private void RemoveSpikes()
    {
        SaveManager.Instance.data.witchIsCompleted = true;
    }

    IEnumerator PlayCutscene()
    {
        var director = FindObjectOfType<Camera>().gameObject.GetComponent<UnityEngine.Playables.PlayableDirector>();
        director.Play();
        SaveManager.Instance.isCutScene = true;
        PlayerMovement.Instance.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        PlayerMovement.Instance.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        // The wait lasts the timeline's duration in seconds. Afterwards the body can move again,
        // but its rotation stays frozen.
        yield return new WaitForSeconds((float)director.duration);
        PlayerMovement.Instance.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        PlayerMovement.Instance.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        SaveManager.Instance.isCutScene = false;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(mid.position, distaceToTalk);
    }
}
