// Stand-in for the Unity player loop, Time and UnityEngine.SceneManagement: the host drives frames on
// simulated time with Engine.Step / Engine.Run (host-only calls, no such class in Unity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow;
        internal static bool inFixed;
        internal static float frameDelta;
        /// <summary>
        /// Returns the frame time even inside FixedUpdate, unlike Unity, where Time.time read
        /// during FixedUpdate gives Time.fixedTime.
        /// </summary>
        public static float time => (float)now;
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta * timeScale;
        public static float unscaledDeltaTime => frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    /// <summary>The engine's part, for the host: frames, scenes, lifecycle, prefabs.</summary>
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int building, nextOrder;
        static double fixedAccumulator;
        internal static string pendingScene;
        internal static string activeScene = "";

        /// <summary>Set by Application.Quit: the host's loop stops.</summary>
        public static bool QuitRequested { get; set; }
        /// <summary>Exceptions thrown by scripts; as in Unity they are logged and the frame goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void Reset()
        {
            foreach (var g in objects.ToArray()) DestroyNow(g, false);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); Errors.Clear();
            pendingScene = null; activeScene = ""; QuitRequested = false; fixedAccumulator = 0;
            Time.now = Time.unscaledNow = 0; Time.frameDelta = 0; Time.frameCount = 0; Time.timeScale = 1f;
            StandInState.Reset();
        }

        /// <summary>A GameObject outside the scene: no lifecycle runs on it; Instantiate copies it in.</summary>
        public static GameObject Prefab(string name, Transform parent = null)
        {
            var g = new GameObject(name, true);
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        /// <summary>Builds objects as a scene load does: Awake and OnEnable wait until build returns.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0)
                foreach (var g in objects.ToArray()) Refresh(g, false);
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            int frames = (int)Math.Round(seconds / dt);
            for (int i = 0; i < frames && !QuitRequested; i++) Step(dt);
        }

        public static void Step(float dt = 0.02f)
        {
            if (pendingScene != null) LoadPending();
            Time.frameCount++;
            Time.frameDelta = dt;
            Time.unscaledNow += dt;
            Time.now += dt * Time.timeScale;

            RunStarts();
            fixedAccumulator += dt * Time.timeScale;
            // No cap applies here: a long dt runs every fixed step it covers, and deltaTime stays
            // the full dt. This is unlike Unity, which limits a frame by Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    ForEachLive("FixedUpdate");
                    Physics.Step(Time.fixedDeltaTime);
                }
                finally { Time.inFixed = false; }
            }
            ForEachLive("Update");
            StepInvokes();
            StepCoroutines();
            Guard(() => DG.Tweening.DOTween.Step(Time.deltaTime));
            ForEachLive("LateUpdate");
            GUI.BeginFrame();
            ForEachLive("OnGUI");
            foreach (var d in destroys.Where(d => d.at <= Time.now).ToArray())
            {
                destroys.Remove(d);
                if (d.obj is GameObject g) DestroyNow(g, true);
                else if (d.obj is Component c) DestroyComponent(c);
            }
        }

        static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var g in objects.Where(o => !o.isPrefab && o.transform.parentT == null).ToArray()) DestroyNow(g, true);
            destroys.RemoveAll(d => d.obj == null);
            activeScene = name;
            Build(() => SceneManager.RaiseLoaded(new Scene(name)));
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(o => !o.isDestroyed && !o.isPrefab).ToArray();

        internal static void Register(GameObject g)
        {
            g.order = nextOrder++;
            objects.Add(g);
            if (!g.isPrefab && building == 0) g.live = true;
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is Behaviour b && c.gameObject.live) Activate(b);
        }

        static void Activate(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabledFlag && b.gameObject.live && !b.isDestroyed) Call(b, "OnEnable");
        }

        /// <summary>Delivers Awake/OnEnable or OnDisable where an object's activity in the hierarchy changed.</summary>
        internal static void Refresh(GameObject g, bool recursive)
        {
            if (building > 0 || g.isDestroyed) return;
            bool now = g.activeInHierarchy;
            if (now != g.live)
            {
                g.live = now;
                foreach (var b in g.components.OfType<Behaviour>().ToArray())
                {
                    if (now) Activate(b);
                    else if (b.awoken && b.enabledFlag) Call(b, "OnDisable");
                }
                if (!now) coroutines.RemoveAll(c => c.owner.gameObject == g && (c.done = true));
            }
            if (recursive)
                foreach (var child in g.transform.children.ToArray()) Refresh(child.gameObject, true);
        }

        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (var b in behaviours.ToArray())
                {
                    if (b.started || !b.awoken || !b.enabledFlag || !b.gameObject.live || b.isDestroyed) continue;
                    b.started = true;
                    again = true;
                    var m = FindMethod(b.GetType(), "Start", 0, null);
                    if (m == null) continue;
                    object r = Guard(() => m.Invoke(b, null));
                    if (r is IEnumerator e) StartCoroutine(b, e, null);
                }
            }
        }

        static void ForEachLive(string method)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && b.enabledFlag && b.gameObject.live && !b.isDestroyed) Call(b, method);
        }

        internal static MethodInfo FindMethod(Type t, string name, int args, Type returns)
        {
            if (methods.TryGetValue((t, name, args), out var m)) return m;
            for (Type k = t; k != null && m == null && k != typeof(MonoBehaviour); k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && (returns == null || returns.IsAssignableFrom(x.ReturnType)));
            return methods[(t, name, args)] = m;
        }

        internal static void Call(Behaviour b, string method)
        {
            var m = FindMethod(b.GetType(), method, 0, null);
            if (m != null) Guard(() => m.Invoke(b, null));
        }

        internal static void CallMessage(MonoBehaviour b, string method, object value)
        {
            var m = FindMethod(b.GetType(), method, 1, null);
            if (m != null) Guard(() => m.Invoke(b, new[] { value }));
            else if ((m = FindMethod(b.GetType(), method, 0, null)) != null) Guard(() => m.Invoke(b, null));
        }

        static object Guard(Func<object> f)
        {
            try { return f(); }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                Errors.Add(inner);
                Console.Error.WriteLine(inner);
                return null;
            }
        }
        static void Guard(Action a) => Guard(() => { a(); return null; });

        // --- coroutines and Invoke ---

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            // Throws for an inactive object, unlike Unity, which logs this error and starts
            // nothing.
            if (!owner.gameObject.live) throw new InvalidOperationException(
                $"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) =>
            coroutines.RemoveAll(c => c.owner == (object)owner && which(c) && (c.done = true));

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Guard(() => throw ex); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                switch (e.Current)
                {
                    case WaitForSeconds w: c.resumeAt = Time.now + w.seconds; c.resumeAfterFrame = -1; return;
                    case Coroutine other: c.waitFor = other; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    default: c.resumeAfterFrame = Time.frameCount; c.resumeAt = double.NegativeInfinity; return;
                }
            }
        }

        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

        static void StepCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.owner.isDestroyed || !c.owner.gameObject.live) continue;
                if (c.waitFor != null) { if (!c.waitFor.done) continue; c.waitFor = null; }
                else if (Time.frameCount <= c.resumeAfterFrame || Time.now < c.resumeAt - 1e-6) continue;
                Advance(c);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.now + time));

        static void StepInvokes()
        {
            foreach (var i in invokes.Where(i => i.at <= Time.now + 1e-6).ToArray())
            {
                invokes.Remove(i);
                // A method that is not found is skipped silently, unlike Unity, which logs that
                // the Invoke could not be called.
                if (!i.owner.isDestroyed) Call(i.owner, i.method);
            }
        }

        // --- destroy ---

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.isDestroyed) return;
            if (obj is GameObject g && g.isPrefab && building == 0 && t <= 0) { DestroyNow(g, false); return; }
            destroys.Add((obj, Time.now + Math.Max(t, 0f)));
        }

        static void DestroyNow(GameObject g, bool callScripts)
        {
            if (g.isDestroyed) return;
            g.transform.parentT?.children.Remove(g.transform);
            g.transform.parentT = null;
            foreach (var t in g.transform.Subtree().ToArray())
            {
                var o = t.gameObject;
                foreach (var c in o.components.ToArray())
                {
                    if (callScripts && c is Behaviour b && b.awoken)
                    {
                        if (o.live && b.enabledFlag) Call(b, "OnDisable");
                        Call(b, "OnDestroy");
                    }
                    Forget(c);
                }
                o.isDestroyed = true;
                o.live = false;
                objects.Remove(o);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.isDestroyed || c is Transform) return;
            if (c is Behaviour b && b.awoken)
            {
                if (c.gameObject.live && b.enabledFlag) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.gameObject.components.Remove(c);
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.isDestroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                coroutines.RemoveAll(x => x.owner == (object)mb && (x.done = true));
                invokes.RemoveAll(x => x.owner == (object)mb);
            }
        }

        // --- instantiate ---

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Instantiate: not a GameObject or Component", nameof(original));
            var map = new Dictionary<Object, Object>();
            building++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
                if (position.HasValue) copy.transform.localPos = position.Value;
                if (rotation.HasValue) copy.transform.localRot = rotation.Value;
            }
            finally { building--; }
            if (building == 0) foreach (var t in copy.transform.Subtree().ToArray()) Refresh(t.gameObject, false);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
            if (src.transform is RectTransform srt) { g.EnsureRectTransform(); ((RectTransform)g.transform).sizeDelta = srt.sizeDelta; }
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPos = src.transform.localPos;
            g.transform.localRot = src.transform.localRot;
            g.transform.localScl = src.transform.localScl;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                g.components.Add(n);
                if (n is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = n;
            }
            foreach (var child in src.transform.children)
            {
                var cg = CloneTree(child.gameObject, map);
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static readonly Assembly standIns = typeof(Engine).Assembly;

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = t.Assembly == standIns || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) || f.IsDefined(typeof(SerializeField));
                    // Public fields of types such as Dictionary keep the same reference, so a
                    // clone shares the original's collection. This is unlike Unity, which does not
                    // serialize dictionaries and leaves the clone with whatever its own field
                    // initializer built.
                    if (serialized && !f.IsInitOnly) f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(Remap(x, map));
                    return list;
            }
            var type = v.GetType();
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute)) && type.Assembly != typeof(object).Assembly && !(v is Delegate))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public Scene(string name) { this.name = name; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>Raised when a scene opens; the host builds that scene's objects here.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);
        /// <summary>Takes effect at the next frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
    }
}
