// Stand-in for the Unity engine (UnityEngine.Collider2D, the 2D colliders, PhysicsMaterial2D, PlatformEffector2D): axis-aligned boxes and circles, no rotation.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        // The body on this object or the nearest parent.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var r = t.GetComponent<Rigidbody2D>();
                    if (r != null) return r;
                }
                return null;
            }
        }

        internal override void EngineAwake() => Physics2D.all.Add(this);
        internal override void EngineDestroy() => Physics2D.all.Remove(this);

        // World shape from position, offset and lossyScale; capsules and polygons are boxes.
        internal Area Shape()
        {
            var p = transform.position;
            var s = transform.lossyScale;
            float ax = MathF.Abs(s.x), ay = MathF.Abs(s.y), ox = offset.x, oy = offset.y, w = 1, h = 1;
            if (this is CircleCollider2D c)
            {
                float r = c.radius * MathF.Max(ax, ay);
                return new Area { round = true, x = p.x + ox * s.x, y = p.y + oy * s.y, hx = r, hy = r };
            }
            if (this is BoxCollider2D b) { w = b.size.x; h = b.size.y; }
            else if (this is CapsuleCollider2D k) { w = k.size.x; h = k.size.y; }
            else if (this is PolygonCollider2D g && g.points != null && g.points.Length > 0)
            {
                float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
                foreach (var q in g.points)
                {
                    x0 = MathF.Min(x0, q.x); x1 = MathF.Max(x1, q.x);
                    y0 = MathF.Min(y0, q.y); y1 = MathF.Max(y1, q.y);
                }
                ox += (x0 + x1) / 2; oy += (y0 + y1) / 2; w = x1 - x0; h = y1 - y0;
            }
            return new Area { x = p.x + ox * s.x, y = p.y + oy * s.y, hx = w * ax / 2, hy = h * ay / 2 };
        }
    }

    public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }
    public class CapsuleCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class PolygonCollider2D : Collider2D { public Vector2[] points; }

    /// <summary>
    /// Empty here. Unity's PhysicsMaterial2D carries friction and bounciness, and this stub neither
    /// stores nor applies either.
    /// </summary>
    public class PhysicsMaterial2D : Object { }

    // One-way platform: its collider blocks bodies only from above while rotationalOffset is 0.
    public class PlatformEffector2D : Behaviour
    {
        public float rotationalOffset;
        internal override void EngineAwake() => Physics2D.all.Add(this);
        internal override void EngineDestroy() => Physics2D.all.Remove(this);
    }
}
