using UnityEngine;

/// <summary>
/// Electric arc between two points: every frame it sits at their midpoint, turned toward the
/// second point and stretched to their distance.
/// </summary>
public class Electric : MonoBehaviour
{
    private Transform from;
    private Transform to;

    public void SetTransforms(Transform _from, Transform _to)
    {
        from = _from;
        to = _to;
    }

    private void Update()
    {
        if (from == null || to == null)
        {
            return;
        }
        Vector3 direction = to.position - from.position;
        transform.position = from.position + direction * 0.5f;
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
        transform.localScale = new Vector3(direction.magnitude, transform.localScale.y, transform.localScale.z);
    }
}
