// Stand-in for the Unity engine (UnityEngine.JsonUtility): serialized fields as JSON; engine objects as {"instanceID":N}.
using System;
using System.Collections;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => obj == null ? "" : Write(obj, obj.GetType()).ToJsonString();
        public static T FromJson<T>(string json) => (T)Read(JsonNode.Parse(json), typeof(T));

        static JsonNode Write(object v, Type t)
        {
            if (typeof(Object).IsAssignableFrom(t)) return new JsonObject { ["instanceID"] = Object.IsNull((Object)v) ? 0 : ((Object)v).id };
            if (t == typeof(string)) return (string)v ?? "";
            if (t.IsEnum) return Convert.ToInt64(v);
            if (t == typeof(bool)) return (bool)v;
            if (t == typeof(float)) return (float)v;
            if (t == typeof(double)) return (double)v;
            if (t.IsPrimitive) return Convert.ToInt64(v);
            // A top-level array or list is written as a JSON array here, though Unity's
            // JsonUtility does not support arrays or lists as the top-level object.
            if (t.IsArray || Engine.IsList(t))
                return new JsonArray(((IEnumerable)v ?? Array.Empty<object>()).Cast<object>().Select(x => Write(x, Element(t))).ToArray());
            var o = new JsonObject();
            v ??= Engine.New(t);
            foreach (var f in Fields(t)) o[f.Name] = Write(f.GetValue(v), f.FieldType);
            return o;
        }

        static object Read(JsonNode n, Type t)
        {
            if (typeof(Object).IsAssignableFrom(t)) { var o = Engine.ById((int)n["instanceID"]); return Object.IsNull(o) ? null : o; }
            if (t == typeof(string)) return (string)n;
            if (t == typeof(bool)) return (bool)n;
            if (t.IsEnum) return Enum.ToObject(t, (long)n);
            if (t.IsPrimitive) return Convert.ChangeType((double)n, t);
            if (t.IsArray || Engine.IsList(t))
            {
                var items = n.AsArray().Select(x => Read(x, Element(t))).ToArray();
                var a = Array.CreateInstance(Element(t), items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
                if (t.IsArray) return a;
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in a) l.Add(x);
                return l;
            }
            var r = Engine.New(t);
            foreach (var f in Fields(t))
                if (n[f.Name] is JsonNode c) f.SetValue(r, Read(c, f.FieldType));
            return r;
        }

        static Type Element(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        static System.Collections.Generic.IEnumerable<System.Reflection.FieldInfo> Fields(Type t)
        {
            for (var x = t; x != null && x != typeof(object) && x != typeof(ValueType) && (x == t || x.Assembly != Engine.Asm); x = x.BaseType)
                foreach (var f in x.GetFields(Engine.All))
                    if (Engine.Saved(f)) yield return f;
        }
    }
}
