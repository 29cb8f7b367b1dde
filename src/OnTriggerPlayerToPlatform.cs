/*
 * Drives a one-way platform's player reactions from overlap boxes sized by the parent
 * PlatformEffector2D's lossyScale. A middle box starts DashUp(false), and a distanceSide-wide
 * strip at each end starts DashUp(true). For example, with scale.x 6 the middle box is 4 wide and
 * the left strip spans x−3 to x−2. Both checks are skipped while rotationalOffset is 180, the
 * state RotateOffset holds for 0.8 s while the player drops through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnTriggerPlayerToPlatform : MonoBehaviour
{
    [SerializeField] private PlatformEffector2D effector2D;
    private float distanceSide = 1.0f;
    [SerializeField] private LayerMask player;

    void OnValidate()
    {
        // Keeps the edge strips 1 unit wide in the editor, as in a build.
        distanceSide = 1.0f;
    }

    void Start()
    {
        // This replaces any serialized value with the PlatformEffector2D found on this object or a
        // parent.
        effector2D = GetComponentInParent<PlatformEffector2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // The coroutine is started again on every frame the overlap holds, not once per landing.
        if (Physics2D.OverlapBox(transform.position, 
            new Vector3(effector2D.transform.lossyScale.x - distanceSide * 2, effector2D.transform.lossyScale.y), 0, player) &&
            effector2D.rotationalOffset != 180 && effector2D.GetComponent<Collider2D>().enabled)
            {
                StartCoroutine(PlayerMovement.Instance.DashUp(false));
            }

        Collider2D playerOnLeftEdge = Physics2D.OverlapBox(new Vector3(transform.position.x - effector2D.transform.lossyScale.x / 2 + distanceSide / 2, transform.position.y), 
            new Vector2(distanceSide, effector2D.transform.lossyScale.y), 0, player);
        Collider2D playerOnRightEdge = Physics2D.OverlapBox(new Vector3(transform.position.x + effector2D.transform.lossyScale.x / 2 - distanceSide / 2, transform.position.y), new Vector2(distanceSide,
            effector2D.transform.lossyScale.y), 0, player);
        if (playerOnLeftEdge && 
            effector2D.rotationalOffset != 180 && effector2D.GetComponent< Collider2D>().enabled)
        {
            StartCoroutine(PlayerMovement.Instance.DashUp(true));
        }
        if (playerOnRightEdge &&
            effector2D.rotationalOffset != 180 && effector2D.GetComponent<Collider2D>().enabled)
        {
            StartCoroutine(PlayerMovement.Instance.DashUp(true));
        }
    }

    public IEnumerator RotateOffset()
    {
        // DashDown starts before the flip, and the 180 offset also pauses this script's Update
        // checks until it returns to 0.
        StartCoroutine(PlayerMovement.Instance.DashDown());
        effector2D.rotationalOffset = 180;
        yield return new WaitForSeconds(0.8f);
        effector2D.rotationalOffset = 0;
    }

    void OnDrawGizmos()
    {
        // In the editor Start has not run, so the effector is looked up here for the gizmos.
        if (effector2D == null) effector2D = GetComponentInParent<PlatformEffector2D>();
        Gizmos.color = Color.green;
        Gizmos.DrawCube(transform.position, new Vector3(effector2D.transform.lossyScale.x - distanceSide * 2, effector2D.transform.lossyScale.y));
        Gizmos.color = Color.blue;
        Gizmos.DrawCube(new Vector3(transform.position.x - effector2D.transform.lossyScale.x / 2 + distanceSide / 2, transform.position.y), new Vector2(distanceSide, effector2D.transform.lossyScale.y));
        Gizmos.DrawCube(new Vector3(transform.position.x + effector2D.transform.lossyScale.x / 2 - distanceSide / 2, transform.position.y), new Vector2(distanceSide, effector2D.transform.lossyScale.y));
    }
}
