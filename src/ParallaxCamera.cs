using UnityEngine;

/// <summary>
/// Raises onCameraTranslate with the horizontal change since the last physics step.
/// </summary>
[ExecuteInEditMode]
public class ParallaxCamera : MonoBehaviour
{
    public delegate void ParallaxCameraDelegate(float deltaMovement);
    public ParallaxCameraDelegate onCameraTranslate;

    private float oldPosition;

    // Start is called before the first frame update
    void Start()
    {
        oldPosition = transform.position.x;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if(transform.position.x != oldPosition)
        {
            if (onCameraTranslate != null)
            {
                // The delta is old minus new, so moving right gives a negative value, e.g. 2 to 3
                // gives -1.
                float delta = oldPosition - transform.position.x;
                onCameraTranslate.Invoke(delta);
            }

            // Updated even when nobody is subscribed, so the first subscriber does not receive the
            // accumulated movement.
            oldPosition = transform.position.x;
        }
    }
}
