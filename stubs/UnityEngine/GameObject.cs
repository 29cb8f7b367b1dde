// Stand-in for the Unity engine (UnityEngine.GameObject): active state, layer, tag, components, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool self = true, asset, kept;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        /// <summary>
        /// Any int is accepted as a layer here; Unity only allows layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, and CompareTag below is a plain string match;
        /// Unity throws on setting an undefined tag.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => self;
        // Assets (prefabs) are never active in the hierarchy.
        public bool activeInHierarchy => !asset && Chain;
        internal bool Chain => self && (tr.parentT is null || tr.parentT.go.Chain);

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            Engine.Refresh(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        internal void Attach(Component c)
        {
            c.go = this;
            if (c is Transform t) tr = t;
            components.Add(c);
            Engine.comps.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Required components are added first; Awake/OnEnable follow at once if the object is active.
        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (Get(r.type) == null) AddComponent(r.type);
            if (type == typeof(RectTransform) && !(tr is RectTransform)) tr.ToRect();
            if (typeof(Transform).IsAssignableFrom(type)) return tr;
            var c = (Component)Activator.CreateInstance(type);
            Engine.FillDefaults(c, 0);
            Attach(c);
            Engine.Refresh(c);
            return c;
        }

        internal Component Get(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault(c => !((Component)(object)c).destroyed);
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        // Depth first, this object first; inactive objects only if asked.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.Chain) return;
                r.AddRange(g.components.OfType<T>().Where(c => !((Component)(object)c).destroyed));
                foreach (var t in g.tr.children.ToArray()) Walk(t.go);
            }
            Walk(this);
            return r.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parentT)
                if (t.go.Chain && t.go.GetComponent<T>() is T c) return c;
            return default;
        }

        // Calls the named method (private too) on every MonoBehaviour here, enabled or not.
        public void SendMessage(string methodName, object value = null)
        {
            if (asset) return;
            foreach (var m in components.OfType<MonoBehaviour>().ToArray())
                if (!m.destroyed) Engine.Send(m, methodName, value, value != null);
        }
    }
}
