// Stand-in for the Unity engine (UnityEngine.Rigidbody2D, RigidbodyConstraints2D, ForceMode2D, Joint2D, FixedJoint2D): bodies moved by Physics2D.Simulate.
namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    [System.Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public RigidbodyConstraints2D constraints;

        // Force: v += F/m*dt (fixed step); Impulse: v += F/m.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float k = (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1) / mass;
            velocity = new Vector2(velocity.x + force.x * k, velocity.y + force.y * k);
        }

        // No rotation here, so the point of application does not matter.
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode) => AddForce(force, mode);

        internal override void EngineAwake() => Physics2D.all.Add(this);
        internal override void EngineDestroy() => Physics2D.all.Remove(this);
    }

    // The body on the joint's object keeps the offset it had to connectedBody when that was set;
    // with no connectedBody it is held where it is (fixed to the world), as in Unity.
    public class Joint2D : Behaviour
    {
        Rigidbody2D body;
        internal float ox, oy;

        public Rigidbody2D connectedBody
        {
            get => body;
            set
            {
                body = value;
                if (value == null) return;
                Vector3 p = transform.position, q = value.transform.position;
                ox = p.x - q.x; oy = p.y - q.y;
            }
        }

        internal override void EngineAwake() => Physics2D.all.Add(this);
        internal override void EngineDestroy() => Physics2D.all.Remove(this);
    }

    public class FixedJoint2D : Joint2D { }
}
