// Stand-in for the Unity engine: Instantiate's deep copy and the serializer's field rules (also used by JsonUtility).
#pragma warning disable SYSLIB0050 // Unity's [Serializable]/[NonSerialized] rules
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static partial class Engine
    {
        internal static readonly Assembly Asm = typeof(Object).Assembly;

        // Unity's rule for the game's own types: public or [SerializeField], not static/readonly/[NonSerialized], of a storable type.
        internal static bool Saved(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Storable(f.FieldType);

        /// <summary>
        /// Unlike Unity, which serializes neither multidimensional or jagged arrays nor lists of
        /// lists, this check accepts them, because an array or List only recurses on its element
        /// type.
        /// </summary>
        static bool Storable(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray ? Storable(t.GetElementType()) : IsList(t) ? Storable(t.GetGenericArguments()[0])
            : !t.IsAbstract && !t.IsSubclassOf(typeof(Delegate)) && (t.IsSerializable || t.Assembly == Asm) && !t.FullName.StartsWith("System."));

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static object New(Type t) => t.IsValueType || t.GetConstructor(All & ~BindingFlags.DeclaredOnly, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // A new component or ScriptableObject of the game gets "", empty arrays/lists and new serializable
        // objects in its null serialized fields, as Unity's serializer gives it.
        internal static void FillDefaults(object o, int depth)
        {
            for (var t = o.GetType(); t.Assembly != Asm && t != typeof(object) && depth < 7; t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    var ft = f.FieldType;
                    if (!Saved(f) || f.GetValue(o) != null || typeof(Object).IsAssignableFrom(ft)) continue;
                    var v = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : New(ft);
                    if (!IsList(ft) && !ft.IsArray && ft != typeof(string)) FillDefaults(v, depth + 1);
                    f.SetValue(o, v);
                }
        }

        internal static T Instantiate<T>(T original, Transform parent, Vector3? pos, Quaternion rot) where T : Object
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                var o = (Object)Activator.CreateInstance(original.GetType());
                Copy(original, o, null);
                o.name = original.name + "(Clone)";
                return (T)o;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root;
            loading++;
            try
            {
                root = Clone(src, map);
                foreach (var (a, b) in map)
                    if (a is Component c && !(c is Transform)) Copy(c, b, map);
                root.name = src.name + "(Clone)";
                // A given parent wins here and pos and rot are dropped; Unity's Instantiate with
                // position, rotation and parent places the clone at that world position and
                // rotation under the parent.
                if (parent != null) root.tr.SetParent(parent, false);
                else if (pos == null) { root.tr.lp = src.tr.position; root.tr.lr = src.tr.rotation; }
                else { root.tr.lp = pos.Value; root.tr.lr = rot; }
            }
            finally { loading--; }
            Refresh(root);
            return (T)map[original];
        }

        static GameObject Clone(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { layer = s.layer, tag = s.tag, self = s.self };
            if (s.tr is RectTransform) g.tr.ToRect();
            g.tr.lp = s.tr.lp; g.tr.lr = s.tr.lr; g.tr.ls = s.tr.ls;
            map[s] = g;
            map[s.tr] = g.tr;
            foreach (var c in s.components.ToArray())
                if (!(c is Transform) && !c.destroyed)
                {
                    var n = (Component)Activator.CreateInstance(c.GetType());
                    g.Attach(n);
                    map[c] = n;
                }
            foreach (var t in s.tr.children)
            {
                var k = Clone(t.go, map);
                k.tr.parentT = g.tr;
                g.tr.children.Add(k.tr);
            }
            return g;
        }

        // The game's types copy their serialized fields, engine types every field but the engine's bookkeeping.
        static bool Copies(Type t, FieldInfo f) => t.Assembly == Asm ? !f.IsNotSerialized : Saved(f);

        static void Copy(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                    if (Copies(t, f)) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            if (from is Behaviour b) ((Behaviour)to).on = b.on;
        }

        // Deep copy of a serialized value; references into the copied tree point at the copies.
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is Object o) return map != null && map.TryGetValue(o, out var m) ? m : o;
            if (v == null || v is string || v is Delegate || depth > 7) return v;
            var t = v.GetType();
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (v is IList l)
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var x in l) r.Add(CopyValue(x, map, depth + 1));
                return r;
            }
            if (v is IDictionary d)
            {
                var r = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in d) r[CopyValue(e.Key, map, depth + 1)] = CopyValue(e.Value, map, depth + 1);
                return r;
            }
            if (t.IsValueType || !t.IsSerializable || t.FullName.StartsWith("System.")) return v;
            var n = New(t);
            for (var x = t; x != typeof(object); x = x.BaseType)
                foreach (var f in x.GetFields(All))
                    if (Copies(x, f)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
            return n;
        }
    }
}
