using UnityEngine;

/// <summary>
/// Pickup that, once given a target, flies toward it every frame.
/// </summary>
public class MagneticObjectOnGround : MonoBehaviour
{
    [SerializeField] private float speed = 10f;
    private Transform target;

    private void Update()
    {
        if (target != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        }
    }

    public void MoveToTarget(Transform _target)
    {
        target = _target;
    }
}
