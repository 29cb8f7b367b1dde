using UnityEngine;

/// <summary>
/// Laser attack of the knights. Go places it and switches its beams on; LaserHitting on the beams
/// deals the damage.
/// </summary>
public class LasersController : MonoBehaviour
{
    [SerializeField] private float timeToDestroy = 2f;

    public void Go(Vector2 position)
    {
        transform.position = position;
        gameObject.SetActive(true);
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
        Destroy(gameObject, timeToDestroy);
    }
}
