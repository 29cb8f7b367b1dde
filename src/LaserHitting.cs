/*
 * Hurts the player without knockback when anything enters this trigger, then again each time
 * seconds while it stays; the player is damaged whichever collider touched.
 */
using UnityEngine;

public class LaserHitting : MonoBehaviour
{
    [SerializeField] private float damage;

    [SerializeField] private float time;
    private float timer;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log(collision.gameObject);
        timer = Time.time + time;
        PlayerMovement.Instance.GetComponent<HealtController>().TakeDamageNoKnockback(damage);

    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(Time.time > timer)
        {
            timer = Time.time + time;
            PlayerMovement.Instance.GetComponent<HealtController>().TakeDamageNoKnockback(damage);
        }
    }
}
