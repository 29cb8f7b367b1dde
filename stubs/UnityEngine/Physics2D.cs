// Stand-in for the Unity engine (UnityEngine.Physics2D): plain axis-aligned 2D physics (no rotation, no friction),
// queries, body steps and trigger/collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A collider in world space: a box (half extents hx, hy) or a circle (radius hx).
    internal struct Area { public bool round; public float x, y, hx, hy; }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static readonly List<Component> all = new List<Component>();   // colliders, bodies, effectors, joints
        static Dictionary<(int, int), (Collider2D, Collider2D)> trig = new(), coll = new();
        static readonly HashSet<int> ignored = new HashSet<int>();
        const float Skin = 0.01f, Step = 0.2f;
        const int Default = -5;   // every layer but Ignore Raycast (2)

        // The project's layer collision matrix (for the host): pairs of layers that neither collide nor trigger.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            foreach (int k in new[] { layer1 * 32 + layer2, layer2 * 32 + layer1 })
                if (ignore) ignored.Add(k); else ignored.Remove(k);
        }

        internal static void ResetAll()
        {
            all.Clear(); trig.Clear(); coll.Clear(); ignored.Clear();
            gravity = new Vector2(0, -9.81f);
        }

        // ---- queries (triggers are found; inactive objects and disabled colliders are not) ----

        static bool Found(Component k, int mask, out Collider2D c)
        {
            c = k as Collider2D;
            return c != null && c.enabled && c.gameObject.activeInHierarchy && (mask & 1 << c.gameObject.layer) != 0;
        }

        static List<Collider2D> Overlap(Area q, int mask, bool one)
        {
            var r = new List<Collider2D>();
            foreach (var k in all)
                if (Found(k, mask, out var c) && Pen(q, c.Shape(), out _, out _) >= 0)
                {
                    r.Add(c);
                    if (one) break;
                }
            return r;
        }

        static Area Circle(float x, float y, float r) => new Area { round = true, x = x, y = y, hx = r, hy = r };

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Overlap(Circle(point.x, point.y, radius), layerMask, true).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = Default) =>
            Overlap(Circle(point.x, point.y, radius), layerMask, false).ToArray();

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask) =>
            Overlap(new Area { x = point.x, y = point.y, hx = MathF.Abs(size.x) / 2, hy = MathF.Abs(size.y) / 2 }, layerMask, true).FirstOrDefault();

        // The nearest hit; a ray that starts inside a collider hits it at distance 0 with normal -direction.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = Default)
        {
            var best = new RaycastHit2D();
            float len = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
            if (len == 0) return best;
            float dx = direction.x / len, dy = direction.y / len;
            foreach (var k in all)
                if (Found(k, layerMask, out var c) && Ray(c.Shape(), origin.x, origin.y, dx, dy, out float t, out float nx, out float ny)
                    && t <= distance && (best.collider == null || t < best.distance))
                    best = new RaycastHit2D { collider = c, distance = t, point = new Vector2(origin.x + dx * t, origin.y + dy * t), normal = new Vector2(nx, ny) };
            return best;
        }

        // Swept circle, sampled along the path; one hit per collider, nearest first. The normal points
        // from the collider toward the circle's centre.
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            float len = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float dx = len > 0 ? direction.x / len : 0, dy = len > 0 ? direction.y / len : 0;
            int n = (int)MathF.Min(MathF.Ceiling(distance / MathF.Max(radius / 2, 0.01f)), 10000);
            foreach (var k in all)
            {
                if (!Found(k, layerMask, out var c)) continue;
                var s = c.Shape();
                for (int i = 0; i <= n; i++)
                {
                    float t = n == 0 ? 0 : distance * i / n;
                    var q = Circle(origin.x + dx * t, origin.y + dy * t, radius);
                    if (Pen(q, s, out float nx, out float ny) < 0) continue;
                    hits.Add(new RaycastHit2D { collider = c, distance = t, normal = new Vector2(nx, ny), point = new Vector2(q.x - nx * radius, q.y - ny * radius) });
                    break;
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // ---- geometry ----

        // Penetration depth of a into b (negative: the gap) and the normal (nx, ny) that pushes a out
        // of b. Boxes use the axis of least penetration, unless a moved by (mx, my) this step and was
        // apart on just one axis before: then that axis.
        internal static float Pen(Area a, Area b, out float nx, out float ny, float mx = 0, float my = 0)
        {
            float dx = a.x - b.x, dy = a.y - b.y;
            nx = 0; ny = 1;
            if (a.round && b.round)
            {
                float d = MathF.Sqrt(dx * dx + dy * dy);
                if (d > 1e-6f) { nx = dx / d; ny = dy / d; }
                return a.hx + b.hx - d;
            }
            if (a.round || b.round)
            {
                Area c = a.round ? a : b, r = a.round ? b : a;
                float ex = c.x - Math.Clamp(c.x, r.x - r.hx, r.x + r.hx), ey = c.y - Math.Clamp(c.y, r.y - r.hy, r.y + r.hy);
                float d = MathF.Sqrt(ex * ex + ey * ey), sg = a.round ? 1 : -1;
                if (d > 1e-6f) { nx = sg * ex / d; ny = sg * ey / d; return c.hx - d; }
                // the centre is inside the box: treat the circle as its bounding box
            }
            float px = a.hx + b.hx - MathF.Abs(dx), py = a.hy + b.hy - MathF.Abs(dy);
            float qx = a.hx + b.hx - MathF.Abs(dx - mx), qy = a.hy + b.hy - MathF.Abs(dy - my);
            bool useX = px > 0 && py > 0 && (qx <= 0) != (qy <= 0) ? qx <= 0 : px < py;
            if (useX) { nx = dx < 0 ? -1 : 1; ny = 0; return px; }
            ny = dy < 0 ? -1 : 1;
            return py;
        }

        // Ray (unit direction) against a shape: distance t and the surface normal.
        static bool Ray(Area s, float ox, float oy, float dx, float dy, out float t, out float nx, out float ny)
        {
            nx = -dx; ny = -dy; t = 0;
            float fx = ox - s.x, fy = oy - s.y;
            if (s.round)
            {
                float c = fx * fx + fy * fy - s.hx * s.hx, b = fx * dx + fy * dy, disc = b * b - c;
                if (c <= 0) return true;
                if (b > 0 || disc < 0) return false;
                t = -b - MathF.Sqrt(disc);
                nx = (fx + dx * t) / s.hx; ny = (fy + dy * t) / s.hx;
                return true;
            }
            if (MathF.Abs(fx) <= s.hx && MathF.Abs(fy) <= s.hy) return true;
            Slab(fx, dx, s.hx, out float x0, out float x1);
            Slab(fy, dy, s.hy, out float y0, out float y1);
            t = MathF.Max(x0, y0);
            if (t > MathF.Min(x1, y1) || t < 0) return false;
            if (x0 > y0) { nx = -MathF.Sign(dx); ny = 0; } else { nx = 0; ny = -MathF.Sign(dy); }
            return true;
        }

        static void Slab(float f, float d, float h, out float t0, out float t1)
        {
            if (d == 0)
            {
                bool inside = MathF.Abs(f) <= h;
                t0 = inside ? float.NegativeInfinity : float.PositiveInfinity;
                t1 = -t0;
                return;
            }
            float a = (-h - f) / d, b = (h - f) / d;
            t0 = MathF.Min(a, b); t1 = MathF.Max(a, b);
        }

        static bool Ignored(Collider2D a, Collider2D b) => ignored.Count > 0 && ignored.Contains(a.gameObject.layer * 32 + b.gameObject.layer);

        // As Unity's Joint2D.enableCollision (false by default): a jointed body does not collide with its connected body.
        static bool Jointed(Rigidbody2D r, Rigidbody2D b, Dictionary<Rigidbody2D, Joint2D> joints) =>
            r != null && joints.TryGetValue(r, out var j) && ReferenceEquals(j.connectedBody, b);

        static bool Under(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
                if (ReferenceEquals(t, root)) return true;
            return false;
        }

        // A one-way platform p (with an enabled effector) blocks a body only while rotationalOffset is
        // 0 and the body's bottom was (my ago) at or above its top.
        static bool Blocks(Dictionary<GameObject, PlatformEffector2D> fx, Collider2D p, Area ps, Area body, float my = 0) =>
            !fx.TryGetValue(p.gameObject, out var e) || e.rotationalOffset == 0 && body.y - body.hy - my >= ps.y + ps.hy - 0.05f;

        // ---- the fixed step ----

        internal static void Simulate(float dt)
        {
            var cs = new List<Collider2D>();
            var bodies = new List<Rigidbody2D>();
            var fx = new Dictionary<GameObject, PlatformEffector2D>();
            var joints = new Dictionary<Rigidbody2D, Joint2D>();
            foreach (var k in all)
            {
                if (k == null || !k.gameObject.activeInHierarchy || k is Behaviour b && !b.enabled) continue;
                if (k is Collider2D c) cs.Add(c);
                else if (k is Rigidbody2D r) bodies.Add(r);
                else if (k is PlatformEffector2D e) fx[e.gameObject] = e;
                else if (k is Joint2D j && j.GetComponent<Rigidbody2D>() is Rigidbody2D jb) joints[jb] = j;
            }
            var rbOf = new Dictionary<Collider2D, Rigidbody2D>();
            var S = new Dictionary<Collider2D, Area>();
            foreach (var c in cs) { rbOf[c] = c.attachedRigidbody; S[c] = c.Shape(); }

            // Dynamic bodies: gravity, velocity, then pushed out of the solid colliders they overlap,
            // in sub-steps of at most Step units.
            foreach (var B in bodies)
            {
                var k = B.constraints;
                if (joints.ContainsKey(B)) continue;
                if ((k & RigidbodyConstraints2D.FreezePosition) == RigidbodyConstraints2D.FreezePosition) { B.velocity = new Vector2(0, 0); continue; }
                float vx = B.velocity.x + gravity.x * B.gravityScale * dt, vy = B.velocity.y + gravity.y * B.gravityScale * dt;
                if ((k & RigidbodyConstraints2D.FreezePositionX) != 0) vx = 0;
                if ((k & RigidbodyConstraints2D.FreezePositionY) != 0) vy = 0;
                var t = B.transform;
                var own = cs.FindAll(c => !c.isTrigger && ReferenceEquals(rbOf[c], B));
                int n = Math.Clamp((int)MathF.Ceiling(MathF.Max(MathF.Abs(vx), MathF.Abs(vy)) * dt / Step), 1, 50);
                for (int i = 0; i < n; i++)
                {
                    float mx = vx * dt / n, my = vy * dt / n;
                    var p = t.position;
                    t.position = new Vector3(p.x + mx, p.y + my, p.z);
                    foreach (var o in own)
                        foreach (var x in cs)
                        {
                            if (x.isTrigger || Ignored(o, x) || Under(x.transform, t) || Jointed(rbOf[x], B, joints)) continue;
                            Area a = o.Shape(), s = S[x];
                            float d = Pen(a, s, out float nx, out float ny, mx, my);
                            if (d <= 0) continue;
                            if (fx.ContainsKey(x.gameObject))
                            {
                                if (vy > 0 || !Blocks(fx, x, s, a, my)) continue;
                                nx = 0; ny = 1; d = s.y + s.hy - (a.y - a.hy);
                            }
                            p = t.position;
                            t.position = new Vector3(p.x + nx * d, p.y + ny * d, p.z);
                            float dot = vx * nx + vy * ny;
                            if (dot < 0) { vx -= dot * nx; vy -= dot * ny; }
                        }
                }
                B.velocity = new Vector2(vx, vy);
                foreach (var c in cs) if (ReferenceEquals(rbOf[c], B)) S[c] = c.Shape();
            }

            // Jointed bodies follow their connected body (or stay put without one).
            foreach (var (B, j) in joints)
            {
                var cb = j.connectedBody;
                if (cb != null)
                {
                    Vector3 p = B.transform.position, q = cb.transform.position;
                    B.transform.position = new Vector3(q.x + j.ox, q.y + j.oy, p.z);
                    B.velocity = cb.velocity;
                }
                else B.velocity = new Vector2(0, 0);
            }
            foreach (var c in cs) S[c] = c.Shape();

            // Contacts: pairs with at least one body, not on the same body.
            var nt = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            var nc = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            var msgs = new List<(Collider2D to, string name, object arg)>();
            foreach (var a in cs)
            {
                var ra = rbOf[a];
                if (ra == null) continue;
                foreach (var b in cs)
                {
                    var rb = rbOf[b];
                    if (ReferenceEquals(ra, rb) || rb != null && b.GetInstanceID() < a.GetInstanceID() || Ignored(a, b)) continue;
                    float d = Pen(S[a], S[b], out float nx, out float ny);
                    var key = (a.GetInstanceID(), b.GetInstanceID());
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (d <= 0) continue;
                        nt[key] = (a, b);
                        string m = trig.ContainsKey(key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                        msgs.Add((a, m, b));
                        msgs.Add((b, m, a));
                    }
                    else if (d > -Skin && Blocks(fx, b, S[b], S[a]) && Blocks(fx, a, S[a], S[b]))
                    {
                        nc[key] = (a, b);
                        if (coll.ContainsKey(key)) continue;
                        msgs.Add((a, "OnCollisionEnter2D", Hit(b, rb, nx, ny)));
                        msgs.Add((b, "OnCollisionEnter2D", Hit(a, ra, -nx, -ny)));
                    }
                }
            }
            foreach (var (key, (a, b)) in trig)
                if (!nt.ContainsKey(key))
                {
                    msgs.Add((a, "OnTriggerExit2D", b));
                    msgs.Add((b, "OnTriggerExit2D", a));
                }
            trig = nt;
            coll = nc;
            foreach (var (c, m, arg) in msgs) Send(c, m, arg);
        }

        // The Collision2D the receiver gets about other; (nx, ny) points from other toward the receiver.
        static Collision2D Hit(Collider2D other, Rigidbody2D body, float nx, float ny) => new Collision2D
        {
            gameObject = body != null ? body.gameObject : other.gameObject,
            collider = other,
            rigidbody = body,
            contacts = new[] { new ContactPoint2D { normal = new Vector2(nx, ny) } }
        };

        // To the collider's object and, if different, its body's object.
        static void Send(Collider2D c, string name, object arg)
        {
            if (c == null) return;
            var go = c.gameObject;
            var r = c.attachedRigidbody;
            go.SendMessage(name, arg);
            if (r != null && !ReferenceEquals(r.gameObject, go)) r.gameObject.SendMessage(name, arg);
        }
    }
}
