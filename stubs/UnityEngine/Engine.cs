// Stand-in for the Unity engine: the frame loop, scenes, time, input, prefs and logging. Engine is
// the host's side: the example registers the scenes, feeds input and runs the frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public Func<bool> ready;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<GameObject, float> doomed = new Dictionary<GameObject, float>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static (string name, Action build)[] scenes = { };
        private static int pendingLoad = -1, frame;
        private static bool building;

        public static IEnumerable<GameObject> Objects => objects;

        /// <summary>Clears everything, registers the scenes in build order and loads the first.</summary>
        public static void Start(params (string name, Action build)[] buildOrder)
        {
            foreach (var g in objects.ToList()) Kill(g);
            routines.Clear();
            doomed.Clear();
            Physics2D.touching.Clear();
            Input.keys.Clear();
            Input.axes.Clear();
            Time.timeScale = 1;
            scenes = buildOrder;
            Load(0);
        }

        /// <summary>Marks an object built in code as a prefab: outside the scene, never woken.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.prefab = true;
            objects.Remove(g);
            foreach (var c in g.transform.children) Prefab(c.gameObject);
            return g;
        }

        public static void Press(KeyCode key) => Input.keys.Add(key);
        public static void Hold(string axis, float value) => Input.axes[axis] = value;

        public static void Frame()
        {
            // Each frame here advances a fixed timeScale/60 of a second, unlike Unity, where
            // deltaTime is the measured time the last frame took.
            Time.deltaTime = Time.timeScale / 60f;
            frame++;
            bool On(Behaviour b) => b.enabled && b.awoken && b.gameObject.activeInHierarchy;
            var live = objects.SelectMany(g => g.components).OfType<Behaviour>().Where(On).ToList();
            foreach (var b in live.Where(b => !b.started && On(b))) { b.started = true; Send(b, "Start"); }
            foreach (var b in live.Where(On)) Send(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r)) continue;
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.ready()) { routines.Remove(r); Step(r.owner, r.body); }
            }
            Physics2D.Step();
            Time.time += Time.deltaTime;
            Input.keys.Clear();
            if (pendingLoad >= 0) Load(pendingLoad);
            foreach (var d in doomed.Where(d => d.Value <= Time.time).ToList()) { doomed.Remove(d.Key); Kill(d.Key); }
        }

        internal static void LoadLater(int index) => pendingLoad = index;
        internal static int SceneIndex(string name) => Array.FindIndex(scenes, s => s.name == name);

        private static void Load(int index)
        {
            pendingLoad = -1;
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.persistent).ToList()) Kill(g);
            int first = objects.Count;
            Application.loadedLevel = index;
            building = true;
            scenes[index].build();
            building = false;
            foreach (var g in objects.Skip(first).Where(g => g.transform.parent == null).ToList()) Activate(g);
        }

        internal static void Step(MonoBehaviour owner, IEnumerator body)
        {
            try
            {
                if (!body.MoveNext()) return;
            }
            catch (Exception e) { Report(e); return; }
            var (after, until, www) = (frame, Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0), body.Current as WWW);
            routines.Add(new Routine { owner = owner, body = body, ready = () => frame > after && (www?.isDone ?? Time.time >= until) });
        }

        /// <summary>Calls a script's message by name, private ones too; an exception is printed and the frame goes on.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || m.GetParameters().Length != args.Length) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void SendMessage(GameObject g, string message, params object[] args)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Send(b, message, args);
        }

        internal static void Report(Exception e) =>
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());

        internal static void Wake(Component c)
        {
            if (building || c is not Behaviour b) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void Activate(GameObject g)
        {
            if (building || g.prefab || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToList()) Wake(c);
            foreach (var t in g.transform.children.ToList()) Activate(t.gameObject);
        }

        internal static void Destroy(Object obj, float delay)
        {
            var g = obj as GameObject ?? ((Component)obj).gameObject;
            float at = Time.time + delay;
            if (!doomed.TryGetValue(g, out var earlier) || at < earlier) doomed[g] = at;
        }

        private static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (var t in g.transform.children.ToList()) Kill(t.gameObject);
            foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => b.awoken)) Send(b, "OnDestroy");
            g.destroyed = true;
            objects.Remove(g);
            g.transform.SetParent(null, false);
        }

        /// <summary>Copies an object with its children, its public and [SerializeField] fields, and references into the copy.</summary>
        internal static GameObject Instantiate(GameObject original, bool wake = true)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone(original, null, map);
            foreach (var (from, to) in map.Where(p => p.Key is Component).ToList())
                for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField))) f.SetValue(to, Remap(f.GetValue(from), map));
            if (wake) Activate(copy);
            return copy;
        }

        private static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            g.transform.SetParent(parent, false);
            map[original] = g;
            map[original.transform] = g.transform;
            foreach (var c in original.components.Skip(1)) map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (var t in original.transform.children) Clone(t.gameObject, g.transform, map);
            return g;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is not Object[] a) return value;
            var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a[i], map), i);
            return copy;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        internal static float time;
    }

    /// <summary>
    /// This stub lists only five keys, unlike Unity's KeyCode, which covers the whole keyboard,
    /// mouse and joysticks.
    /// </summary>
    public enum KeyCode { Space, Delete, F, O, Y }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// An axis never set by Hold gives 0 in this stub, unlike Unity, which throws an
        /// ArgumentException for an axis not set up in the input manager.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        /// <summary>
        /// Any available network is reported as local area in this stub; Unity can also report
        /// ReachableViaCarrierDataNetwork, a value this enum lacks.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkInterface.GetIsNetworkAvailable()
            ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        public static void LoadLevel(int index) => Engine.LoadLater(index);

        public static void LoadLevel(string name)
        {
            int index = Engine.SceneIndex(name);
            if (index < 0) Debug.Log("Scene '" + name + "' couldn't be loaded: it is not in the build.");
            else Engine.LoadLater(index);
        }

        /// <summary>
        /// This stub only prints the URL, unlike Unity, which opens it in the browser or app that
        /// handles it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    /// <summary>Kept in a plain file: PLAYERPREFS names it, else playerprefs.txt in the working folder.</summary>
    public static class PlayerPrefs
    {
        private static string path;
        private static Dictionary<string, int> data;

        private static Dictionary<string, int> Data
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
                if (p != path)
                {
                    path = p;
                    data = File.Exists(p) ? File.ReadAllLines(p).Select(l => l.Split('=')).ToDictionary(a => a[0], a => int.Parse(a[1])) : new Dictionary<string, int>();
                }
                return data;
            }
        }

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = value;
        public static void DeleteAll() => Data.Clear();
        public static void Save()
        {
            var d = Data;
            File.WriteAllLines(path, d.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// This stub draws nothing, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => random.Next(min, max);
    }
}
