// Stand-in for the Unity engine (UnityEngine.Transform, RectTransform): hierarchy and local/world position, rotation, scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp, ls = new Vector3(1, 1, 1);
        /// <summary>
        /// Unity exposes this local rotation as localRotation (and localEulerAngles); this stub
        /// keeps it internal and offers only the world rotation and eulerAngles.
        /// </summary>
        internal Quaternion lr = Quaternion.identity;
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position
        {
            get => parentT is null ? lp : parentT.ToWorld(lp);
            set => lp = parentT is null ? value : parentT.ToLocal(value);
        }
        public Quaternion rotation
        {
            get => parentT is null ? lr : parentT.rotation * lr;
            set => lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 lossyScale => parentT is null ? ls : Mul(parentT.lossyScale, ls);
        /// <summary>
        /// Unity's Transform also has forward (rotation times +z), which this stub leaves out.
        /// </summary>
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 up => rotation * new Vector3(0, 1, 0);

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = p == null ? ws : Div(ws, p.lossyScale);
            }
            if (p != null && p.go.asset) MarkAsset(go);
            Engine.Refresh(go);
        }

        static void MarkAsset(GameObject g)
        {
            g.asset = true;
            foreach (var c in g.tr.children) MarkAsset(c.go);
        }

        internal Vector3 ToWorld(Vector3 p)
        {
            var q = lp + lr * Mul(ls, p);
            return parentT is null ? q : parentT.ToWorld(q);
        }

        internal Vector3 ToLocal(Vector3 p)
        {
            var q = parentT is null ? p : parentT.ToLocal(p);
            return Div(Quaternion.Inverse(lr) * (q - lp), ls);
        }

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static float D(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));

        // AddComponent<RectTransform>() turns the object's Transform into a RectTransform, as in Unity.
        internal void ToRect()
        {
            var r = new RectTransform { lp = lp, lr = lr, ls = ls, parentT = parentT, children = children };
            if (parentT is not null) parentT.children[parentT.children.IndexOf(this)] = r;
            foreach (var c in children) c.parentT = r;
            r.go = go;
            go.components[go.components.IndexOf(this)] = r;
            go.tr = r;
            Engine.comps.Add(r);
            Engine.Forget(this);
        }
    }

    /// <summary>
    /// Empty here. Unity's RectTransform adds anchors, pivot, sizeDelta and anchoredPosition, none
    /// of which exist in this stub.
    /// </summary>
    public class RectTransform : Transform { }
}
