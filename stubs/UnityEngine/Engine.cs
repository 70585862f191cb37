// Stand-in for the Unity engine's player loop: scenes, messages (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable), coroutines, Invoke, Instantiate and Destroy, stepped on simulated time by
// the host (the example program or a test). Part of the stand-in engine, not Unity's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double resumeAt;
        internal int resumeFrame;
        internal Coroutine waitFor;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)Engine.scaledTime;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// The host's side of the stand-in engine: it registers the scene builders, steps frames and
    /// reads the objects. Scripts reach it only through the Unity members above.
    /// </summary>
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static double scaledTime, unscaledTime;

        /// <summary>Scene names by build index, each with the host's builder.</summary>
        public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();
        public static string CurrentScene { get; private set; }
        static string pendingScene;

        /// <summary>While true, new objects take their fields before any message (a scene or prefab being built).</summary>
        public static bool Building { get; private set; }

        /// <summary>Tests set this so a script's exception fails them; the example logs it and goes on, as Unity does.</summary>
        public static bool ThrowExceptions;

        class Invocation
        {
            public MonoBehaviour owner; public string name; public double at; public float rate; public bool cancelled;
        }

        internal static void Register(GameObject go) { objects.Add(go); if (Building) go.prefab |= buildingPrefab; }
        static bool buildingPrefab;

        /// <summary>All live objects of the scene (and those kept by DontDestroyOnLoad), in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => g.inScene).ToList();

        /// <summary>Empties the world: every object, coroutine and invocation, time and PlayerPrefs stay.</summary>
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear(); coroutines.Clear(); invocations.Clear(); toDestroy.Clear();
            pendingScene = null; CurrentScene = null; Time.timeScale = 1;
        }

        /// <summary>Builds objects (a prefab when prefab is true) whose scripts wake only when the build ends.</summary>
        public static GameObject Build(Func<GameObject> builder, bool prefab)
        {
            bool was = Building, wasPrefab = buildingPrefab;
            Building = true; buildingPrefab = prefab;
            GameObject root;
            try { root = builder(); }
            finally { Building = was; buildingPrefab = wasPrefab; }
            if (!Building && root && root.activeInHierarchy) Activate(root);
            return root;
        }

        internal static void Activate(GameObject go)
        {
            if (Building || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Wake(c);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || !c || !c.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.onEnabled && mb && mb.gameObject.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable"); }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                StopCoroutines(mb);
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        static MethodInfo Find(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out var found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            }
            return methods[(type, name, argCount)] = found;
        }

        /// <summary>Calls a script's method by name, private or public, as Unity's messages do; false when it has none.</summary>
        public static bool Call(MonoBehaviour mb, string name, object[] args = null, bool message = false)
        {
            MethodInfo m = Find(mb.GetType(), name, args?.Length ?? 0);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] values = ps.Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            try
            {
                object result = m.Invoke(mb, values);
                if (result is IEnumerator routine && (name == "Start" || message)) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        internal static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return value is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, value);
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        static void Report(Exception e)
        {
            if (ThrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
            Debug.LogException(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null) return;
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)owner).ToList()) StopCoroutine(co);
        }

        static bool Ready(Coroutine co)
        {
            if (co.waitFor != null) return co.waitFor.done;
            return Time.frameCount >= co.resumeFrame && scaledTime >= co.resumeAt - 1e-6;
        }

        static void Advance(Coroutine co)
        {
            co.waitFor = null;
            while (!co.done && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { StopCoroutine(co); Report(e); return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is Coroutine other) { co.waitFor = other; if (other.done) continue; return; }
                // Any other yielded value, a nested IEnumerator included, only waits one frame
                // here. Unity runs a yielded IEnumerator as a nested coroutine before resuming.
                co.resumeAt = scaledTime + (y is WaitForSeconds w ? w.seconds : 0);
                co.resumeFrame = Time.frameCount + 1;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void Invoke(MonoBehaviour owner, string name, float time, float rate)
        {
            invocations.Add(new Invocation { owner = owner, name = name, at = scaledTime + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (var i in invocations.Where(i => i.owner == (object)owner && (name == null || i.name == name))) i.cancelled = true;
            invocations.RemoveAll(i => i.cancelled);
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                // No OnDestroy message is sent here, unlike Unity, which calls OnDestroy on each
                // awoken script of a destroyed object.
                foreach (Component c in go.components) { c.destroyed = true; if (c is MonoBehaviour mb) CancelInvoke(mb, null); }
                go.transform.m_parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb); CancelInvoke(mb, null);
                    if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        /// <summary>Copies an object with its children and components; references inside the copied tree point at the copies.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            bool was = Building;
            Building = true;
            try
            {
                copy = CopyTree(source, null, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            }
            finally { Building = was; }
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!Building && copy.activeInHierarchy) Activate(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, m_active = source.m_active };
            copy.prefab = false;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            if (parent != null) copy.transform.SetParent(parent);
            foreach (Transform child in source.transform.children.ToList()) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Other reference values, such as instances of plain serializable classes, end up
            // shared between original and copy here. Unity's Instantiate gives the copy its own
            // instances.
            return value;
        }

        static IEnumerable<MonoBehaviour> Running()
            => SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                .Where(mb => mb && mb.enabled && mb.gameObject.activeInHierarchy).ToList();

        /// <summary>One frame of dt seconds: Start, Update, invocations, coroutines, LateUpdate, then destroys and a requested scene load.</summary>
        public static void Step(float dt)
        {
            unscaledTime += dt;
            Time.unscaledDeltaTime = dt;
            // deltaTime has no upper limit here; Unity clamps it to Time.maximumDeltaTime.
            Time.deltaTime = dt * Time.timeScale;
            scaledTime += Time.deltaTime;
            Time.frameCount++;

            foreach (var mb in Running())
                if (!mb.started && mb && mb.enabled && mb.gameObject.activeInHierarchy) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in Running())
                if (mb.started && mb && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");

            foreach (var inv in invocations.ToList())
            {
                if (inv.cancelled || scaledTime < inv.at - 1e-6) continue;
                if (!inv.owner) { invocations.Remove(inv); continue; }
                if (inv.rate < 0) invocations.Remove(inv); else inv.at += inv.rate > 0 ? inv.rate : 1e-9;
                // A name the script lacks is skipped silently here; Unity logs an error that the
                // method couldn't be called.
                Call(inv.owner, inv.name);
            }

            foreach (var co in coroutines.ToList())
                if (!co.done && Ready(co)) { if (co.owner) Advance(co); else StopCoroutine(co); }

            foreach (var mb in Running())
                if (mb.started && mb && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "LateUpdate");

            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            Input.EndFrame();
            if (pendingScene != null) LoadNow();
        }

        /// <summary>Steps frames of frameTime seconds until the given time has passed.</summary>
        public static void Run(float seconds, float frameTime = 1f / 30)
        {
            double end = unscaledTime + seconds - 1e-6;
            while (unscaledTime < end) Step((float)Math.Min(frameTime, end + 1e-6 - unscaledTime));
        }

        internal static void RequestLoad(string name)
        {
            if (Scenes.All(s => s.name != name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = name;
        }

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= Scenes.Count) { Debug.LogError("Scene with build index " + index + " couldn't be loaded"); return; }
            pendingScene = Scenes[index].name;
        }

        /// <summary>Ends the current scene's objects (not those kept by DontDestroyOnLoad) and builds the requested one.</summary>
        public static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
            CurrentScene = name;
            Debug.Log("[scene] " + name);
            var build = Scenes.First(s => s.name == name).build;
            bool was = Building;
            Building = true;
            try { build(); }
            finally { Building = was; }
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && g.inScene && !g.keepOnLoad).ToList()) Activate(go);
        }

        /// <summary>Loads a scene at once, as the host does at launch.</summary>
        public static void Load(string name) { RequestLoad(name); if (pendingScene != null) LoadNow(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The load happens at the end of the current frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
    }
}
