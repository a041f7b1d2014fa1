// Stand-in for the Unity player loop, not Unity API: the host (the example) registers scenes and
// prefabs here and runs frames. Lifecycle as Unity orders it: nothing runs while a scene or prefab
// is built; then Awake/OnEnable, sceneLoaded, and Start before a script's first Update. A frame runs
// pending Starts, FixedUpdate, the physics step, Update, coroutines, InvokeRepeating and animation
// events, then the frame-end work (destroys, scene load).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, float next, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(float at, GameObject g, string message)> timed = new List<(float, GameObject, string)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int building, assets;
        static string pendingScene;

        /// <summary>Errors thrown by scripts' callbacks (logged; the frame goes on, as in Unity).</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>The last scene a script asked to load.</summary>
        public static string LastLoadAsked { get; private set; }
        /// <summary>Set when a script asks for a scene that no builder makes: the host stops there.</summary>
        public static string Unbuilt { get; private set; }

        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        public static IReadOnlyList<string> BuildList => scenes.Select(s => s.name).ToList();
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : null;

        /// <summary>Clears every object, scene state, input and prefs kept in memory (a fresh start).</summary>
        public static void Reset()
        {
            foreach (var g in all.ToArray()) DestroyNow(g);
            all.Clear(); toDestroy.Clear(); coroutines.Clear(); invokes.Clear(); timed.Clear();
            pendingScene = null; LastLoadAsked = null; Unbuilt = null; Errors.Clear();
            building = assets = 0;
            SceneManager.active = default;
            SceneManager.ClearListeners();
            Time.Reset(); Input.Reset(); Resources.Reset(); Physics.Reset(); Application.Reset();
            AudioListener.pause = false;
        }

        /// <summary>Builds objects with no lifecycle (as a scene or prefab file holds them).</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); } finally { building--; }
        }

        /// <summary>Builds a prefab asset: it is not in any scene and runs no script.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            building++; assets++;
            try { return build(); } finally { building--; assets--; }
        }

        internal static void Register(GameObject g) { g.isAsset = assets > 0; all.Add(g); }
        internal static IEnumerable<GameObject> Live() => all.Where(g => !g.isAsset && !g.destroyed).ToArray();
        public static IEnumerable<GameObject> Objects => Live();

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToArray())
                foreach (var d in Tree(c.gameObject)) yield return d;
        }

        internal static void Added(MonoBehaviour mb)
        {
            if (building > 0 || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy) return;
            Enable(mb);
        }

        static void Enable(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabledField && !mb.live && !mb.Dead && mb.gameObject.activeInHierarchy) { mb.live = true; Call(mb, "OnEnable"); }
        }

        internal static void Wake(GameObject root)
        {
            if (building > 0 || root.isAsset) return;
            foreach (var g in Tree(root))
            {
                if (!g.activeInHierarchy || g.destroyed) continue;
                foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Enable(mb);
            }
        }

        internal static void Sleep(GameObject root)
        {
            foreach (var g in Tree(root))
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (building > 0 || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabledField) Enable(mb);
            else if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
        }

        static MethodInfo Find(Type t, string name, int args)
        {
            var key = (t, name, args);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var k = t; k != null && m == null && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (var c in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (c.Name == name && (c.GetParameters().Length == args || c.GetParameters().Length == 0)) { m = c; if (c.GetParameters().Length == args) break; }
            return methods[key] = m;
        }

        /// <summary>Calls a message on one script, by name, private or public (as Unity does).</summary>
        public static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Find(mb.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { LogError(mb, name, e.InnerException); }
        }

        static void LogError(MonoBehaviour mb, string name, Exception e)
        {
            string line = $"{e.GetType().Name} in {mb.GetType().Name}.{name} ({mb.name}): {e.Message}";
            Errors.Add(line);
            Console.Error.WriteLine(line);
        }

        /// <summary>Sends a message to every live script on an object (SendMessage).</summary>
        public static void Send(GameObject g, string name, params object[] args)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.Dead && g.activeInHierarchy) Call(mb, name, args);
        }

        internal static void QueueDestroy(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy && !g.isAsset) Sleep(g);
                // Destroying here runs OnDisable but never OnDestroy; Unity also calls OnDestroy
                // on each MonoBehaviour being destroyed, including those on child objects.
                foreach (var d in Tree(g).ToArray()) { d.destroyed = true; foreach (var c in d.components) c.destroyed = true; all.Remove(d); }
                g.transform.parentField?.children.Remove(g.transform);
                g.transform.parentField = null;
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // ---- Instantiate: copies serialized fields, re-points references into the copied hierarchy.

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, (Vector3, Quaternion)? pose)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("Instantiate: not a GameObject or Component");
            var map = new Dictionary<object, object>();
            GameObject copy;
            building++;
            try
            {
                copy = Clone(src, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, worldStays);
                if (pose != null) { copy.transform.position = pose.Value.Item1; copy.transform.rotation = pose.Value.Item2; }
            }
            finally { building--; }
            if (!copy.isAsset && copy.activeInHierarchy) Wake(copy);
            if (original is Component oc) return (Object)map[oc];
            return copy;
        }

        static GameObject Clone(GameObject src, Dictionary<object, object> map)
        {
            // The copy keeps the source's exact name; Unity adds "(Clone)" to the name of the root
            // object that Instantiate returns.
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.activeField = src.activeField;
            map[src] = g; map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                g.Attach(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children)
            {
                var cg = Clone(child.gameObject, map);
                cg.transform.parentField = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
            bool engineType = from.GetType().Assembly == typeof(Host).Assembly;
            for (var t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.FieldType.IsGenericType && f.FieldType.GetGenericArguments()[0].IsGenericType) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) n.Add(CopyValue(e, map));
                return n;
            }
            // Any other value is copied by reference, so an instance of a plain serializable class
            // ends up shared between the original and the copy; Unity serializes such fields by
            // value, so each copy gets its own instance.
            return v;
        }

        // ---- Coroutines and InvokeRepeating.

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = mb };
            if (Step(c)) coroutines.Add(c);
            return c;
        }

        static bool Step(Coroutine c)
        {
            // Only a yielded WWW is waited on here. Any other yielded value, such as
            // WaitForSeconds, resumes on the next frame, whereas Unity waits as long as that yield
            // instruction asks.
            if (c.routine.Current is WWW w) w.Wait();
            try { return c.routine.MoveNext(); }
            catch (Exception e) { LogError(c.owner, "coroutine", e); return false; }
        }

        /// <summary>Sends a message to an object's scripts after some seconds (an animation event).</summary>
        internal static void After(float seconds, GameObject g, string message) => timed.Add((Time.time + seconds, g, message));

        internal static void InvokeRepeating(MonoBehaviour mb, string method, float time, float rate) => invokes.Add((mb, method, Time.time + time, rate));

        // ---- Scenes and frames.

        internal static void RequestLoad(string name) { LastLoadAsked = name; pendingScene = name; }
        /// <summary>A scene load was asked for and is done at the end of this frame.</summary>
        public static bool LoadPending => pendingScene != null;

        /// <summary>Loads a scene now (the host's start), then runs its lifecycle up to sceneLoaded.</summary>
        public static void LoadScene(string name)
        {
            int index = SceneIndex(name);
            // An unknown scene stops the host here. Unity logs an error that the scene is not in
            // the build settings and keeps running the current scene.
            if (index < 0 || scenes[index].build == null) { Unbuilt = name; return; }
            foreach (var g in all.ToArray()) if (!g.isAsset && !g.destroyed && !g.transform.root.gameObject.keepOnLoad) DestroyNow(g);
            var before = new HashSet<GameObject>(all);
            Build(scenes[index].build);
            SceneManager.active = new Scene(name, index);
            foreach (var g in all.ToArray())
                if (!before.Contains(g) && !g.isAsset && g.transform.parent == null && g.activeInHierarchy) Wake(g);
            SceneManager.RaiseLoaded();
        }

        /// <summary>Work that a stand-in does at the start of each frame (Photon's callback queue).</summary>
        public static event Action FrameStart;

        public static bool Stopped => Unbuilt != null || Application.quitAsked;

        public static void Frame()
        {
            if (Stopped) return;
            Time.Advance();
            FrameStart?.Invoke();
            var scripts = Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var mb in scripts) if (mb.live && !mb.started && !mb.Dead) { mb.started = true; Call(mb, "Start"); }
            // FixedUpdate runs exactly once per frame here. Unity runs it on a fixed timestep, so
            // a frame can have zero, one or several calls.
            foreach (var mb in scripts) if (mb.live && mb.started && !mb.Dead) Call(mb, "FixedUpdate");
            Physics.Step(Live());
            foreach (var mb in scripts) if (mb.live && mb.started && !mb.Dead) Call(mb, "Update");
            foreach (var c in coroutines.ToArray())
            {
                if (c.owner.Dead || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (!Step(c)) coroutines.Remove(c);
            }
            for (int i = 0; i < invokes.Count; i++)
            {
                var inv = invokes[i];
                if (inv.mb.Dead) { invokes.RemoveAt(i--); continue; }
                if (Time.time >= inv.next) { invokes[i] = (inv.mb, inv.method, inv.next + inv.rate, inv.rate); Call(inv.mb, inv.method); }
            }
            foreach (var t in timed.ToArray())
                if (Time.time >= t.at) { timed.Remove(t); if (!t.g.destroyed) Send(t.g, t.message); }
            Input.EndFrame();
            foreach (var o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !Stopped; i++) Frame();
        }
    }
}
