/*
 * Stand-in for the Unity player loop, driven by the host program (player/) or a test: loads a
 * scene through the host's scene builder, runs one frame at a time (Awake/OnEnable on activation,
 * Start before the first Update, Invoke timers, Update, coroutines, legacy animation, LateUpdate,
 * end-of-frame coroutines, deferred Destroy) with a fixed step of 1/30 s, and sends
 * OnApplicationPause / OnApplicationQuit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 30f;
        /// <summary>Builds scene N by creating its GameObjects; set by the host program.</summary>
        public static Action<int> SceneBuilder;
        /// <summary>Called with the scene index just before a scene replaces the current one.</summary>
        public static Action<int> SceneUnloading;
        public static int frameCount { get; private set; }
        public static int loadedScene { get; private set; } = -1;
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static readonly List<GameObject> roots = new List<GameObject>();
        /// <summary>The root objects of the loaded scenes, active or not.</summary>
        public static IEnumerable<GameObject> Roots { get { return roots; } }
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Animation> animations = new List<Animation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static bool building, inEndOfFrame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Forgets every object and timer, then loads scene 0 as a fresh start does.</summary>
        public static void Start(string persistentDataPath)
        {
            foreach (GameObject go in roots.ToList()) go.DestroyNow();
            roots.Clear(); behaviours.Clear(); colliders.Clear(); animations.Clear();
            coroutines.Clear(); destroyQueue.Clear(); loads.Clear(); Exceptions.Clear();
            frameCount = 0;
            loadedScene = -1;
            Time.Reset();
            Input.Reset();
            Application.persistentDataPath = persistentDataPath;
            System.IO.Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Load();
            LoadScene(0);
        }

        public static void LoadScene(int index)
        {
            if (loadedScene >= 0) SceneUnloading?.Invoke(loadedScene);
            foreach (GameObject go in roots.ToList()) if (!go.keepOnLoad) go.DestroyNow();
            building = true;
            try { SceneBuilder(index); }
            finally { building = false; }
            loadedScene = index;
            List<GameObject> scene = roots.Where(go => !go.keepOnLoad).ToList();
            foreach (GameObject go in scene) if (go.activeInHierarchy) Activate(go);
            // The app is starting up: its scenes hear OnApplicationPause(false) right after Awake.
            foreach (MonoBehaviour mb in behaviours.Where(b => scene.Contains(b.transform.root())).ToList()) if (Live(mb)) Send(mb, "OnApplicationPause", false);
            Debug.Log("Loaded scene " + index);
        }

        public static void Frame()
        {
            frameCount++;
            Time.Advance();
            List<MonoBehaviour> all;
            do
            {
                all = behaviours.Where(b => !b.started && Live(b)).ToList();
                foreach (MonoBehaviour mb in all) { mb.started = true; Send(mb, "Start"); }
            } while (all.Count > 0);
            foreach (MonoBehaviour mb in behaviours.ToList()) mb.RunInvokes();
            foreach (MonoBehaviour mb in behaviours.ToList()) if (mb.started && Live(mb)) Send(mb, "Update");
            Resume(false);
            foreach (AsyncOperation op in loads.ToList()) op.Step();
            foreach (Animation a in animations.ToList()) if (a.gameObject.activeInHierarchy && a.enabled) a.Step(Time.deltaTime);
            foreach (MonoBehaviour mb in behaviours.ToList()) if (mb.started && Live(mb)) Send(mb, "LateUpdate");
            inEndOfFrame = true;
            Resume(true);
            inEndOfFrame = false;
            foreach (Object o in destroyQueue.ToList()) o.DestroyNow();
            destroyQueue.Clear();
            foreach (AsyncOperation op in loads.ToList()) if (op.isDone) { loads.Remove(op); LoadScene(op.scene); }
            Input.EndFrame();
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToList()) if (Live(mb)) Send(mb, "OnApplicationPause", paused);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToList()) if (Live(mb)) Send(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) { coroutines.Remove(c); continue; }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (c.Ready(endOfFrame)) c.Step();
            }
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is Collider col) colliders.Add(col);
            if (c is Animation a) animations.Add(a);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (Transform t in go.transform.Subtree())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform t in go.transform.Subtree())
                foreach (Component c in t.gameObject.components.ToList()) c.OnDeactivated();
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = Method(mb.GetType(), message);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
                // Any message whose method returns an IEnumerator is run as a coroutine here,
                // Awake included, which Unity never runs as a coroutine.
                if (result is IEnumerator e) return mb.StartCoroutine(e, message);
                return result;
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException); }
            return null;
        }

        public static void Report(Exception ex)
        {
            Exceptions.Add(ex);
            Console.WriteLine("Exception: " + ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
        }
    }
}
