/*
 * Watches a box at the shield for the player layer. Once the player has stayed inside for
 * delayStay seconds, it tells KnightController to knock the player back if canKnockBack is set, or
 * to attack otherwise.
 */
using UnityEngine;

public class ShieldScript : MonoBehaviour
{
    public static ShieldScript Instance;
    [SerializeField] private GameObject shield;
    [SerializeField] private float multiplayer, multiplayer1;
    [SerializeField] private LayerMask layerPlayer;
    [SerializeField] private float delayStay;
    private float timer;
    private bool setted;
    public bool canKnockBack = false;
    private void Awake()
    {
        Instance = this;
    }
    private void Update()
    {
        // The box is multiplayer wide and multiplayer1 tall, with no rotation.
        if (Physics2D.OverlapBox(shield.transform.position, new Vector3(multiplayer, multiplayer1), 0, layerPlayer))
        {
            // The first frame inside arms the timer. A frame after the delay fires once and
            // disarms, and the next frame re-arms, so staying inside fires roughly every delayStay
            // seconds. Leaving the box disarms it.
            if (Time.time > timer && setted)
            {
                setted = false;
                if (canKnockBack)
                {
                    KnightController.Instance.KnockBackPlayer();
                }
                else
                {
                    KnightController.Instance.Attack();
                }
            }
            else if(!setted)
            {
                setted = true;
                timer = Time.time + delayStay;
            }
        }
        else
        {
            setted = false;
        }
    }
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(shield.transform.position, new Vector3(multiplayer, multiplayer1));
    }
}
