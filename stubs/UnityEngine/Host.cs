// Stand-in for the Unity engine: Host, the host program's handle on the engine (frames, input, scenes, assets, reflection helpers).
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        // ---- frames: each is 1/60 s of unscaled time ----
        public static void Frame() => Engine.Frame();
        public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
        public static void Seconds(float s) => Frames((int)MathF.Round(s * 60));
        internal static event Action FrameTick;
        internal static void Tick() => FrameTick?.Invoke();

        // ---- input: held state; Down/Up are the edges seen by the next frame ----
        public static void SetKey(KeyCode key, bool held) { if (held) Input.held.Add(key); else Input.held.Remove(key); }
        public static void SetMouseButton(int button, bool held) { if (held) Input.mouse.Add(button); else Input.mouse.Remove(button); }
        public static Vector3 MousePosition { get; set; }

        // ---- scenes and assets ----
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;
        public static void LoadSceneNow(string name) => Engine.LoadNow(name);
        public static void Build(Action build) => Engine.Build(build);
        public static GameObject NewPrefab(string name) => new GameObject(name) { asset = true };
        public static void RegisterResource(string path, Object asset) => Engine.resources[path] = asset;

        public static string PersistentDataPath { get; set; }
        public static bool QuitRequested { get; set; }

        // Destroys everything (no messages) and clears scenes, resources, input, time, invokes, coroutines and physics.
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            Random.Reset();
            Screen.Reset();
            PlayerPrefs.Reset();
            Physics2D.ResetAll();
            MousePosition = default;
            QuitRequested = false;
        }

        // ---- reflection: private fields and methods, base classes included ----
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static MemberInfo Member(object target, string name)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, Any | BindingFlags.DeclaredOnly) is MemberInfo m || (m = t.GetProperty(name, Any | BindingFlags.DeclaredOnly)) != null) return m;
            throw new MissingMemberException(target.GetType().Name, name);
        }

        public static void Set(object target, string field, object value)
        {
            var m = Member(target, field);
            if (m is FieldInfo f) f.SetValue(target, To(value, f.FieldType));
            else ((PropertyInfo)m).SetValue(target, To(value, ((PropertyInfo)m).PropertyType));
        }

        public static T Get<T>(object target, string field)
        {
            var m = Member(target, field);
            return (T)(m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target));
        }

        // As an animation event would: a returned IEnumerator is started as a coroutine.
        public static object Call(object target, string method, params object[] args)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(Any | BindingFlags.DeclaredOnly))
                {
                    var ps = m.GetParameters();
                    if (m.Name != method || ps.Length != args.Length) continue;
                    var r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args.Select((a, i) => To(a, ps[i].ParameterType)).ToArray(), null);
                    return r is IEnumerator e && target is MonoBehaviour mb ? mb.StartCoroutine(e) : r;
                }
            throw new MissingMethodException(target.GetType().Name, method);
        }

        // A value for a member of type t: implicit conversions (int to LayerMask, Vector3 to Vector2, ...),
        // numbers, enums, and arrays or lists into List<> or arrays.
        static object To(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            var op = t.GetMethods().Concat(v.GetType().GetMethods()).FirstOrDefault(m => m.Name == "op_Implicit"
                && m.ReturnType == t && m.GetParameters()[0].ParameterType.IsInstanceOfType(v));
            if (op != null) return op.Invoke(null, new[] { v });
            if (t.IsEnum) return Enum.ToObject(t, v);
            if (v is IEnumerable e && (t.IsArray || Engine.IsList(t)))
            {
                var el = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = e.Cast<object>().Select(x => To(x, el)).ToArray();
                var a = Array.CreateInstance(el, items.Length);
                Array.Copy(items, a, items.Length);
                return t.IsArray ? a : Activator.CreateInstance(t, a);
            }
            return Convert.ChangeType(v, t);
        }
    }
}
