/*
 * A state behaviour that moves the animated object straight toward the player each update while
 * its state is active, using the player transform cached when the state is entered.
 */
using UnityEngine;

public class FollowBehaviour : StateMachineBehaviour
{

    Transform playerTransform;
    [SerializeField] float speed;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        playerTransform = PlayerMovement.Instance.transform;    
    }

    // Update is called once per frame
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Moves on both axes at speed units per second.
        animator.transform.position = Vector2.MoveTowards(animator.transform.position, playerTransform.position, speed * Time.deltaTime);
    }
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
