/*
 * Follows a target's position every frame once StartTargeting is called, and destroys itself as
 * soon as that target object has been destroyed.
 */
using UnityEngine;

public class EletricalPoint : MonoBehaviour
{
    [SerializeField]
    private Transform target;
    [SerializeField]
    private bool start;
    private void Update()
    {
        if (start)
        {
            if (target == null)
            {
                Destroy(gameObject);
                return;
            }
            transform.position = target.position;
        }
    }
    public void StartTargeting(Transform targeting)
    {
        target = targeting;
        start = true;
    }
}
