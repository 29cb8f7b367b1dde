using UnityEngine;

/// <summary>
/// Class representing an activator object.
/// </summary>
public class Activator : MonoBehaviour
{
    /// <summary>
    /// Position to which the player moves up.
    /// </summary>
    [SerializeField] private Transform upPostion;

    /// <summary>
    /// Movement speed.
    /// </summary>
    [SerializeField] private float speed;

    private bool move;
    private bool moving;
    /// <summary>
    /// Indicates whether the player has touched the object.
    /// </summary>
    private bool touched;

    /// <summary>
    /// Reference to the player.
    /// </summary>
    private PlayerMovement player;

    /// <summary>
    /// Distance for upward movement.
    /// </summary>
    [SerializeField] private float directionUp;

    /// <summary>
    /// Distance for downward interaction.
    /// </summary>
    [SerializeField] private float directionDown;

    private void Start()
    {
        // PlayerMovement.Instance must already be set when this Start runs.
        player = PlayerMovement.Instance;
    }

    /// <summary>
    /// Update method for handling object interactions and movement.
    /// </summary>
    private void Update()
    {

        if (Vector2.Distance(player.transform.position, transform.position) <= directionDown)
        {
            // moving blocks a second F press from restarting the ride while it is under way.
            if(!moving && Input.GetKeyDown(KeyCode.F))
            {
                MoveUp();
            }
        }

        if (move)
        {
            // The player is centred horizontally first. MoveTowards lands exactly on the target,
            // so this exact comparison ends.
            if (player.transform.position.x != transform.position.x && !touched)
            {
                player.transform.position = Vector2.MoveTowards(player.transform.position, new Vector2(transform.position.x, player.transform.position.y), speed * Time.deltaTime);
            }
            else
            {
                touched = true;
                // Once centred, both moves run each frame, so the player can travel up to twice
                // speed * deltaTime in one frame.
                player.transform.position = Vector2.MoveTowards(player.transform.position, new Vector2(transform.position.x, player.transform.position.y), speed * Time.deltaTime);
                player.transform.position = Vector2.MoveTowards(player.transform.position, upPostion.position, speed * Time.deltaTime);
                // The ride ends near upPostion or when Space is pressed. Gravity is then set to 1,
                // not to the value it had before.
                if (Vector2.Distance(player.transform.position, upPostion.position) <= directionUp || Input.GetKeyDown(KeyCode.Space))
                {
                    touched = false;
                    moving = false;
                    move = false;

                    player.GetComponent<AbilityController>().CanMove = true;
                    player.GetComponent<Rigidbody2D>().gravityScale = 1;
                }
            }
        }
        
    }

    /// <summary>
    /// Moves the player up.
    /// </summary>
    private void MoveUp()
    {
        touched = false;
        move = true;
        moving = true;
        // Turning off movement and gravity lets the lift carry the player without any fall.
        player.GetComponent<AbilityController>().CanMove = false;
        player.GetComponent<Rigidbody2D>().gravityScale = 0;
    }

    /// <summary>
    /// Draws interaction areas in the editor.
    /// </summary>
    private void OnDrawGizmos()
    {
        // Blue marks the arrival radius; red marks the range where F works.
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(upPostion.position, directionUp);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, directionDown);
    }
}
