/*
 * Follows the target's x position each frame while keeping its own y. The two-argument Vector3
 * constructor also sets z to 0.
 */
using UnityEngine;

// Focus kamery v cutscene.
public class TargetingGM : MonoBehaviour
{
    [SerializeField] private Transform target;
    private void Update()
    {
        transform.position = new Vector3(target.position.x,transform.position.y);
    }
}
