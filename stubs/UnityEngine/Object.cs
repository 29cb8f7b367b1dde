// Stand-in for the Unity engine (UnityEngine.Object): instance ids, names, destroyed objects compare equal to null.
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id;
        internal bool destroyed;
        string objName = "";

        public Object() => Engine.Register(this, id = ++lastId);

        // A component's name is its GameObject's name.
        public string name
        {
            get => this is Component { go: GameObject g } ? g.name : objName;
            set { if (this is Component { go: GameObject g }) g.name = value; else objName = value; }
        }

        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object x, Object y) => IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);

        // Destruction waits for the end of the frame (or t seconds of scaled time).
        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.Keep(target);

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, null, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Instantiate(original, parent, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Instantiate(original, null, position, rotation);

        // Scene objects only (no assets); components and objects of inactive GameObjects only if asked.
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            Engine.Live(includeInactive).OfType<T>().ToArray();
    }
}
