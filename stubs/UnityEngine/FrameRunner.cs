// Stand-in for the Unity engine (UnityEngine): the player loop that the host and the tests drive, one 1/60 s frame a call.
// Messages are called by name whatever their access; an exception in one is logged and ends only that call or coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Coroutine waitingOn;
        internal int resumeFrame;
        internal double resumeAt;
    }

    public static class FrameRunner
    {
        class Invocation { public MonoBehaviour owner; public string method; public double at; public float rate; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static int pendingScene = -1;
        internal static int activeScene = -1, frameCount;
        internal static double time;
        internal static bool loading;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>Set by Application.Quit; the host then ends the app.</summary>
        public static bool QuitRequested { get; internal set; }
        public static IEnumerable<GameObject> Roots => AllObjects().Where(g => g.transform.parent == null).ToList();
        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : "";
        internal static int SceneCount => scenes.Count;

        /// <summary>Forgets every object, scene, timer and setting, and points the app's folders at these.</summary>
        public static void Reset(string assetsDir, string persistentDir)
        {
            foreach (GameObject go in objects) MarkDestroyed(go);
            objects.Clear(); coroutines.Clear(); invocations.Clear(); destroys.Clear(); scenes.Clear(); pressed.Clear(); keysDown.Clear();
            pendingScene = activeScene = -1;
            frameCount = 0; time = 0; QuitRequested = false;
            Application.dataPath = Path.GetFullPath(assetsDir);
            Application.persistentDataPath = Path.GetFullPath(persistentDir);
            Directory.CreateDirectory(Application.persistentDataPath);
            PlayerPrefs.Load();
            Resources.Clear();
            Social.Active = null;
            Input.mousePosition = Vector3.zero;
        }

        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        public static void Prefab(GameObject go)
        {
            go.asset = true;
            objects.Remove(go);
            foreach (Transform child in go.transform) Prefab(child.gameObject);
        }
        public static void PressKey(KeyCode key) => pressed.Add(key);
        public static void Pause(bool paused)
        {
            if (paused) { Broadcast("OnApplicationFocus", false); Broadcast("OnApplicationPause", true); }
            else { Broadcast("OnApplicationPause", false); Broadcast("OnApplicationFocus", true); }
        }
        public static void Quit() => Broadcast("OnApplicationQuit");
        public static void Run(float seconds) { for (int i = Mathf.RoundToInt(seconds * 60); i > 0; i--) Frame(); }

        public static void Frame()
        {
            System.Threading.Thread.Sleep(1); // a frame takes real time too, so the game's worker threads get on as beside Unity's frames
            frameCount++;
            // Time advances by exactly 1/60 s per frame whatever real time passes, so 90 frames
            // always give 1.5 s; Unity's time follows the clock.
            time = frameCount / 60.0;
            keysDown.Clear();
            keysDown.UnionWith(pressed);
            pressed.Clear();

            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour mb in behaviours)
                if (!mb.started && Live(mb)) { mb.started = true; Send(mb, "Start"); }
            // Only Start, Update and OnGUI are sent each frame; Unity also sends FixedUpdate and
            // LateUpdate, which this stub never calls.
            foreach (MonoBehaviour mb in behaviours)
                if (mb.started && Live(mb)) Send(mb, "Update");

            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.waitingOn != null ? c.waitingOn.done : frameCount >= c.resumeFrame && time + 1e-6 >= c.resumeAt) Step(c);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (Invocation inv in invocations.ToList())
            {
                if (!inv.owner) { invocations.Remove(inv); continue; }
                if (time + 1e-6 < inv.at) continue;
                if (inv.rate < 0) invocations.Remove(inv); else inv.at += Math.Max(inv.rate, 1 / 60.0);
                Send(inv.owner, inv.method);
            }

            // OnGUI is sent once a frame here, while Unity sends it several times a frame, once
            // per GUI event such as layout and repaint.
            foreach (MonoBehaviour mb in behaviours) if (mb.started && Live(mb)) Send(mb, "OnGUI");

            foreach (var d in destroys.ToList())
                if (time + 1e-6 >= d.at) { destroys.Remove(d); DestroyNow(d.obj); }

            if (pendingScene >= 0) LoadNow();
        }

        internal static void Register(GameObject go) => objects.Add(go);
        internal static IEnumerable<GameObject> AllObjects() => objects.ToList();
        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        static List<MonoBehaviour> Behaviours() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.awoken && mb.enabled).ToList();

        internal static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene with build index " + index + " couldn't be loaded"); return; }
            pendingScene = index;
        }

        static void LoadNow()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in Roots) if (!go.kept) DestroyNow(go);
            activeScene = index;
            loading = true;
            try { scenes[index].build(); }
            catch (Exception ex) { Debug.LogException(ex); }
            finally { loading = false; }
            foreach (GameObject go in AllObjects())
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                        if (!mb.awoken) Wake(mb);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.awoken) Wake(mb);
                else if (mb.enabled) Send(mb, "OnEnable");
            foreach (Transform child in go.transform) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
                StopCoroutines(c => c.owner == mb);
            }
            foreach (Transform child in go.transform) Deactivate(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj != null) destroys.Add((obj, time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(m => m.awoken))
                {
                    if (mb.enabled && go.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                go.transform.SetParent(null, false);
                objects.Remove(go);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform) MarkDestroyed(child.gameObject);
        }

        internal static MethodInfo FindMethod(Type type, string name, Type[] args)
        {
            var key = (type, name, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                methods[key] = m;
            }
            return m;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Select(a => a.GetType()).ToArray());
            if (m == null) return;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (GameObject go in AllObjects())
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (mb.awoken && !mb.destroyed) Send(mb, message, args);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.waitingOn = null;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception ex) { c.done = true; Debug.LogException(ex); return; }
            object current = c.routine.Current;
            c.resumeFrame = frameCount + 1;
            c.resumeAt = 0;
            if (current is WaitForSeconds w) c.resumeAt = time + w.seconds;
            else if (current is Coroutine nested) c.waitingOn = nested;
            else if (current is IEnumerator inner) c.waitingOn = StartCoroutine(c.owner, inner, null);
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines) if (which(c)) c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            if (FindMethod(owner.GetType(), method, Type.EmptyTypes) == null)
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
            else invocations.Add(new Invocation { owner = owner, method = method, at = time + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
    }
}
