// Stand-in for the Unity engine (UnityEngine.RaycastHit2D, Collision2D, ContactPoint2D): results of 2D queries and contacts.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    // normal points from the other collider toward the receiver's collider.
    public struct ContactPoint2D { public Vector2 normal; }

    public class Collision2D
    {
        public GameObject gameObject;   // the other body's object, else the other collider's
        public Collider2D collider;     // the other collider
        public Rigidbody2D rigidbody;   // the other body, if any
        public ContactPoint2D[] contacts;
    }
}
