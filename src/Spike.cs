/*
 * Applies a large hit (999 by default) to the player whenever the player's collider enters or
 * stays in this trigger. A water variant also plays a splash on entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// Odecitani zdravi, primo od dana osoba
public class Spike : MonoBehaviour
{
    [SerializeField] private float damage = 999f;
    [SerializeField] bool isWater;
    [SerializeField] GameObject water;
    private void Start()
    {
       
        // The collider is forced to be a trigger at runtime, so the player passes into the spike
        // and both trigger callbacks fire.
        GetComponent<Collider2D>().isTrigger = true;
    }
    private void OnTriggerEnter2D(Collider2D collision)
   {
   
        if (collision.CompareTag("Player"))
        {
           
         PlayerMovement.Instance.GetComponent<HealtController>().TakeDamage(damage, false, transform, new Color(), "", 10);
         
                if (isWater)
                {
                    Sounds.PlaySound(Sounds.Sound.WaterSplash);
                }
            }
           
    }
    private void OnTriggerStay2D(Collider2D collision)
    {

        if (collision.CompareTag("Player"))
        {
            // Damage repeats on every physics step the player stays inside, until the player's
            // current health reaches 0.
            if (PlayerMovement.Instance.GetComponent<HealtController>().GetCurrentHealt(false) <= 0)
            {
                return;
            }
            PlayerMovement.Instance.GetComponent<HealtController>().TakeDamage(damage, false, transform, new Color(), "", 10);
            
        }
    }
}
