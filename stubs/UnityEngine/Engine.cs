// Stand-in for the Unity engine: the player loop behind Host (registry, life cycle, frame, Invoke, coroutines, Destroy, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class Engine
    {
        internal static readonly SortedDictionary<int, Object> objects = new SortedDictionary<int, Object>();   // live, by id (creation order)
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static string activeScene = "", pendingScene;
        internal static int loading, frame;

        class Call { public MonoBehaviour mb; public string name; public double at; public float rate; }
        static readonly List<Call> invokes = new List<Call>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object o, double at)> doomed = new List<(Object, double)>();

        internal static void Register(Object o, int id) => objects[id] = o;
        internal static Object ById(int id) => objects.TryGetValue(id, out var o) ? o : null;

        internal static void Forget(Object o)
        {
            o.destroyed = true;
            objects.Remove(o.id);
            if (o is Component c) comps.Remove(c);
        }

        internal static void Reset()
        {
            foreach (var o in objects.Values) o.destroyed = true;
            objects.Clear(); comps.Clear(); invokes.Clear(); routines.Clear(); doomed.Clear();
            scenes.Clear(); resources.Clear();
            activeScene = ""; pendingScene = null; loading = frame = 0;
        }

        // Scene objects (not assets); those of inactive GameObjects only if asked; other objects always.
        internal static IEnumerable<Object> Live(bool inactive) => objects.Values.Where(o =>
        {
            var g = o as GameObject ?? (o as Component)?.go;
            return g == null ? !(o is Component) : !g.asset && (inactive || g.activeInHierarchy);
        });

        static void Try(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogError(e); }
        }

        // ---- messages: found by name, private ones and base classes' too ----

        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Method(Type type, string name, bool arg)
        {
            if (methods.TryGetValue((type, name, arg), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(All).Where(i => i.Name == name && i.GetParameters().Length <= 1)
                    .OrderBy(i => i.GetParameters().Length == (arg ? 1 : 0) ? 0 : 1).FirstOrDefault();
            return methods[(type, name, arg)] = m;
        }

        // An exception in a message is logged and the frame goes on; a returned IEnumerator runs as a coroutine.
        internal static void Send(MonoBehaviour m, string name, object arg = null, bool hasArg = false)
        {
            var mi = Method(m.GetType(), name, hasArg);
            if (mi == null) return;
            try
            {
                var r = mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, mi.GetParameters().Length == 1 ? new[] { arg } : null, null);
                if (r is IEnumerator e) StartCoroutine(m, e);
            }
            catch (Exception e) { Debug.LogError(e); }
        }

        // ---- life cycle: Awake/OnEnable/OnDisable follow the active and enabled state ----

        internal static void Refresh(GameObject g)
        {
            if (loading > 0 || g.asset) return;
            foreach (var c in g.components.ToArray()) Refresh(c);
            foreach (var t in g.tr.children.ToArray()) Refresh(t.go);
        }

        internal static void Refresh(Component c)
        {
            if (loading > 0 || c.destroyed || c.go.asset) return;
            if (!c.awoken && c.go.activeInHierarchy)
            {
                c.awoken = true;
                Try(c.EngineAwake);
                if (c is MonoBehaviour a) Send(a, "Awake");
            }
            if (!(c is MonoBehaviour m) || !m.awoken) return;
            bool on = !m.destroyed && m.on && m.go.activeInHierarchy;
            if (on != m.live)
            {
                m.live = on;
                Send(m, on ? "OnEnable" : "OnDisable");
            }
            if (!m.go.activeInHierarchy) StopAll(m);
        }

        static IEnumerable<MonoBehaviour> Behaviours() => comps.OfType<MonoBehaviour>().ToArray();

        static void Pass(string name)
        {
            foreach (var m in Behaviours())
                if (m.live && m.started && !m.destroyed) Send(m, name);
        }

        static void Starts()
        {
            foreach (var m in Behaviours())
                if (m.live && !m.started && !m.destroyed)
                {
                    m.started = true;
                    Send(m, "Start");
                }
        }

        internal static void SendAll(string name)
        {
            foreach (var m in Behaviours())
                if (m.awoken && !m.destroyed) Send(m, name);
        }

        // ---- one frame ----

        internal static void Frame()
        {
            frame++;
            Input.NextFrame();
            Starts();
            Time.Advance();
            while (Time.ft + Time.fixedDeltaTime <= Time.t + 1e-6)
            {
                Time.ft += Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    Pass("FixedUpdate");
                    Try(() => Physics2D.Simulate(Time.fixedDeltaTime));
                }
                finally { Time.inFixed = false; }
            }
            Starts();
            Pass("Update");
            Invokes();
            Coroutines(false);
            foreach (var c in comps.ToArray())
                if (!c.destroyed && c.awoken && c.go.activeInHierarchy && (!(c is Behaviour b) || b.on)) Try(c.EngineFrame);
            Try(Host.Tick);
            Pass("LateUpdate");
            Coroutines(true);
            Destroys();
            if (pendingScene != null)
            {
                var s = pendingScene;
                pendingScene = null;
                LoadNow(s);
            }
        }

        // ---- Invoke / InvokeRepeating on scaled time (a repeating call fires at most once a frame) ----

        internal static void Invoke(MonoBehaviour m, string name, float time, float rate) =>
            invokes.Add(new Call { mb = m, name = name, at = Time.t + Math.Max(time, 0), rate = rate });

        internal static void CancelInvoke(MonoBehaviour m, string name) =>
            invokes.RemoveAll(i => ReferenceEquals(i.mb, m) && (name == null || i.name == name));

        static void Invokes()
        {
            foreach (var i in invokes.OrderBy(i => i.at).ToArray())
            {
                if (i.at > Time.t || !invokes.Contains(i)) continue;
                if (i.rate < 0 || i.mb.destroyed) invokes.Remove(i);
                else i.at = i.at + i.rate > Time.t ? i.at + i.rate : Time.t + i.rate;
                if (i.mb.destroyed) continue;
                if (Method(i.mb.GetType(), i.name, false) == null) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
                else Send(i.mb, i.name);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator e)
        {
            if (!m.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { mb = m, e = e };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.frame = frame; c.until = -1; c.real = c.eof = false; c.child = null;
            bool more;
            try { more = c.e.MoveNext(); }
            catch (Exception ex) { Debug.LogError(ex); more = false; }
            if (!more) { Stop(c); return; }
            switch (c.e.Current)
            {
                case WaitForSeconds w: c.until = Time.t + w.seconds; break;
                case WaitForSecondsRealtime w: c.real = true; c.until = Time.ut + w.seconds; break;
                case WaitForEndOfFrame _: c.eof = true; break;
                case Coroutine ch: c.child = ch; break;
                case IEnumerator ie: c.child = StartCoroutine(c.mb, ie); break;
            }
        }

        static void Coroutines(bool eof)
        {
            foreach (var c in routines.ToArray())
            {
                if (c.done || c.eof != eof) continue;
                if (c.mb.destroyed || !c.mb.go.activeInHierarchy) Stop(c);
                else if (eof || c.frame < frame && (c.child != null ? c.child.done : c.until < 0 || (c.real ? Time.ut : Time.t) >= c.until)) Step(c);
            }
        }

        static void Stop(Coroutine c)
        {
            c.done = true;
            routines.Remove(c);
        }

        internal static void StopCoroutine(IEnumerator e)
        {
            // Every coroutine running this enumerator is stopped, whichever MonoBehaviour started
            // it; in Unity, StopCoroutine only stops coroutines running on the behaviour it is
            // called on.
            foreach (var c in routines.Where(c => c.e == e).ToArray()) Stop(c);
        }

        static void StopAll(MonoBehaviour m)
        {
            foreach (var c in routines.Where(c => c.mb == (object)m).ToArray()) Stop(c);
        }

        // ---- Destroy: deferred to the end of the frame (or t seconds of scaled time) ----

        internal static void Destroy(Object o, float t)
        {
            if (!Object.IsNull(o)) doomed.Add((o, Time.t + t));
        }

        static void Destroys()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (var d in doomed.ToArray())
                    if (d.at <= Time.t)
                    {
                        doomed.Remove(d);
                        DestroyNow(d.o);
                        any = true;
                    }
            }
        }

        internal static void DestroyNow(Object o)
        {
            // A Transform is skipped without a message here; Unity logs an error that the
            // Transform component can't be destroyed.
            if (Object.IsNull(o) || o is Transform) return;
            var g = o as GameObject;
            if (!(o is Component) && g == null) { Forget(o); return; }
            var all = g != null ? g.GetComponentsInChildren<Component>(true) : new[] { (Component)o };
            foreach (var m in all.OfType<MonoBehaviour>())
                if (m.live)
                {
                    m.live = false;
                    Send(m, "OnDisable");
                }
            foreach (var m in all.OfType<MonoBehaviour>())
            {
                StopAll(m);
                if (m.awoken) Send(m, "OnDestroy");
            }
            foreach (var c in all)
            {
                if (c.destroyed) continue;
                Try(c.EngineDestroy);
                Forget(c);
                if (c is Transform t) Forget(t.go);
                else if (g == null) c.go.components.Remove(c);
            }
            g?.tr.parentT?.children.Remove(g.tr);
        }

        // ---- scenes ----

        internal static void Keep(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.go;
            if (g == null) return;
            while (g.tr.parentT is not null) g = g.tr.parentT.go;
            g.kept = true;
        }

        internal static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var g in objects.Values.OfType<GameObject>().Where(g => g.tr.parentT is null && !g.asset && !g.kept).ToArray())
                DestroyNow(g);
            activeScene = name;
            Build(build);
        }

        // Objects made while a builder runs get Awake/OnEnable only when it returns, in order of creation.
        internal static void Build(Action build)
        {
            loading++;
            try { build(); }
            finally { loading--; }
            if (loading > 0) return;
            foreach (var c in comps.ToArray()) Refresh(c);
            Destroys();
        }
    }
}
