// Stand-in for Unity's player loop (UnityEngine): the frame loop the host and the tests drive, lifecycle calls, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        static readonly List<(Object obj, double due)> pendingDestroy = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool building, endOfFrame;
        internal static int frameCount;
        static bool pendingClick;

        /// Every live (not destroyed) GameObject, in creation order.
        public static IReadOnlyList<GameObject> Objects => objects;
        /// Raised once a frame after Update, Invoke timers and coroutines, before end-of-frame work.
        public static event Action FrameUpdate;
        /// Raised for each exception thrown by a script callback, Invoke, message or coroutine (also written to stderr, as Unity logs it).
        public static event Action<Exception> ScriptException;

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Time.Advance();
            Input.click = pendingClick; pendingClick = false;
            RunStarts();
            if (Time.timeScale > 0)
            {
                foreach (var mb in scripts.ToArray()) if (Ready(mb)) Call(mb, "FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            foreach (var mb in scripts.ToArray()) if (Ready(mb)) Call(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            var fu = FrameUpdate;
            if (fu != null) foreach (Action a in fu.GetInvocationList()) { try { a(); } catch (Exception e) { Report(e); } }
            endOfFrame = true; RunCoroutines(true); endOfFrame = false;
            Input.click = false;
            for (int i = 0; i < pendingDestroy.Count;)
            {
                var (o, due) = pendingDestroy[i];
                if (Time.timeD + 1e-5 >= due) { pendingDestroy.RemoveAt(i); DestroyNow(o); } else i++;
            }
            SceneManager.ProcessPending();
        }

        /// Destroys every object at once and clears all run state; keeps the scene list and FrameUpdate subscribers.
        public static void Reset()
        {
            for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
                foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parentField == null) DestroyGo(g);
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); scripts.Clear(); colliders.Clear(); bodies.Clear(); cameras.Clear();
            coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            SceneManager.Clear();
            building = endOfFrame = pendingClick = Input.click = false;
            frameCount = 0;
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Physics.Reset();
            Random.InitState(0);
            Debug.unityLogger.logEnabled = true;
        }

        /// Invokes the button's onClick now (if it is active, enabled and interactable, as a real tap would),
        /// and makes Input.GetMouseButtonDown(0) true during the next frame. Returns whether onClick ran.
        public static bool Click(UI.Button button)
        {
            pendingClick = true;
            if (Object.IsNull(button) || !button.IsInteractable()) return false;
            try { button.onClick.Invoke(); } catch (Exception e) { Report(e); }
            return true;
        }

        // ---- lifecycle ----
        static bool Ready(MonoBehaviour mb) => !mb.destroyed && mb.started && mb.onEnabledCalled;

        static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (var mb in scripts.ToArray())
                    if (!mb.destroyed && !mb.started && mb.onEnabledCalled)
                    {
                        any = true; mb.started = true;
                        if (Call(mb, "Start") is IEnumerator e && mb.gameObject.activeInHierarchy) StartRoutine(mb, e);
                    }
                if (!any) break;
            }
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) scripts.Add(mb);
            else if (c is Collider col) colliders.Add(col);
            else if (c is Rigidbody rb) bodies.Add(rb);
            else if (c is Camera cam) cameras.Add(cam);
        }
        internal static void Unregister(Component c)
        {
            if (c is MonoBehaviour mb) scripts.Remove(mb);
            else if (c is Collider col) colliders.Remove(col);
            else if (c is Rigidbody rb) bodies.Remove(rb);
            else if (c is Camera cam) cameras.Remove(cam);
        }

        /// Brings a script's Awake/OnEnable/OnDisable state in line with its object's activity and enabled flag.
        internal static void Refresh(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed || mb.go == null || mb.go.inBuild) return;
            if (!mb.go.activeInHierarchy) StopRoutines(r => r.owner == mb);
            if (!mb.awoken && mb.go.activeInHierarchy) { mb.awoken = true; Call(mb, "Awake"); }
            bool want = !mb.destroyed && mb.enabledField && mb.go.activeInHierarchy;
            if (want && !mb.onEnabledCalled) { mb.onEnabledCalled = true; Call(mb, "OnEnable"); }
            else if (!want && mb.onEnabledCalled) { mb.onEnabledCalled = false; Call(mb, "OnDisable"); }
        }
        internal static void RefreshTree(GameObject g)
        {
            if (g.destroyed) return;
            foreach (var c in g.components.ToArray()) Refresh(c);
            foreach (var ch in g.transform.children.ToArray()) RefreshTree(ch.gameObject);
        }

        /// Scene load: destroys the scene's objects (not DontDestroyOnLoad ones), runs build, then Awake/OnEnable in creation order.
        internal static void LoadNow(Action build)
        {
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parentField == null && !g.keep) DestroyGo(g);
            Time.levelLoadD = Time.timeD;
            List<GameObject> built;
            building = true;
            try { build?.Invoke(); }
            finally
            {
                building = false;
                built = objects.FindAll(g => g.inBuild);
                foreach (var g in built) g.inBuild = false;
            }
            foreach (var g in built)
                if (!g.destroyed && g.activeInHierarchy) foreach (var c in g.components.ToArray()) Refresh(c);
        }

        // ---- reflection calls ----
        internal static MethodInfo Method(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == argc) { m = mi; break; }
            return methods[key] = m;
        }
        internal static object Call(MonoBehaviour mb, string name)
        {
            var m = Method(mb.GetType(), name, 0);
            return m == null ? null : Run(mb, m, null);
        }
        internal static object Run(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Report(e); return null; }
        }
        internal static void Report(Exception e)
        {
            Console.Error.WriteLine("[exception] " + e);
            ScriptException?.Invoke(e);
        }
        /// Calls name(value) or name() on a script (SendMessage, physics messages); false if it has neither.
        internal static bool CallMessage(MonoBehaviour mb, string name, object value, bool hasValue)
        {
            var t = mb.GetType();
            var m1 = Method(t, name, 1); var m0 = Method(t, name, 0);
            if (m1 != null && (hasValue && value != null || m0 == null))
            {
                Run(mb, m1, new[] { Convert(value, m1.GetParameters()[0].ParameterType) });
                return true;
            }
            if (m0 != null) { Run(mb, m0, null); return true; }
            return false;
        }
        static object Convert(object v, Type to)
        {
            if (v == null) return to.IsValueType ? Activator.CreateInstance(to) : null;
            if (to.IsInstanceOfType(v)) return v;
            try { if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(to)) return System.Convert.ChangeType(v, to, CultureInfo.InvariantCulture); }
            catch (Exception) { }
            return v;
        }

        // ---- Invoke ----
        internal sealed class InvokeTimer { public MonoBehaviour owner; public string method; public double due; public float rate; public bool cancelled; }
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
            => invokes.Add(new InvokeTimer { owner = mb, method = name, due = Time.timeD + time, rate = rate });
        internal static void CancelInvokes(Predicate<InvokeTimer> p)
            => invokes.RemoveAll(i => { if (!p(i)) return false; i.cancelled = true; return true; });
        static void RunInvokes()
        {
            foreach (var t in invokes.ToArray())
            {
                if (t.cancelled || Time.timeD + 1e-5 < t.due) continue;
                if (t.rate > 0) t.due += t.rate; else { t.cancelled = true; invokes.Remove(t); }
                var m = Method(t.owner.GetType(), t.method, 0);
                if (m == null) Console.Error.WriteLine("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                else Run(t.owner, m, null);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e)
        {
            var c = new Coroutine { owner = mb, routine = e };
            coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopRoutines(Predicate<Coroutine> p)
        {
            foreach (var c in coroutines.ToArray()) if (p(c)) { c.done = true; coroutines.Remove(c); }
        }
        static void Step(Coroutine c)
        {
            if (c.done) return;
            bool more;
            try { more = c.routine.MoveNext(); } catch (Exception e) { Report(e); more = false; }
            if (c.done) return;
            if (!more)
            {
                c.done = true; coroutines.Remove(c);
                foreach (var w in coroutines.ToArray()) if (!w.done && w.wait == 4 && w.child == c) Step(w);
                return;
            }
            c.frame = frameCount; c.atEndOfFrame = endOfFrame; c.child = null; c.op = null;
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.wait = 2; c.until = Time.timeD + w.seconds; break;
                case WaitForEndOfFrame _: c.wait = 3; break;
                case Coroutine k: c.wait = 4; c.child = k; break;
                case AsyncOperation a: c.wait = 5; c.op = a; break;
                case IEnumerator e: c.wait = 4; c.child = StartRoutine(c.owner, e); break;
                default: c.wait = 1; break;
            }
        }
        static void RunCoroutines(bool eof)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                bool later = frameCount > c.frame, go;
                if (eof) go = c.wait == 3 && !(c.atEndOfFrame && c.frame == frameCount);
                else go = c.wait == 1 ? later
                    : c.wait == 2 ? later && Time.timeD + 1e-5 >= c.until
                    : c.wait == 4 ? later && c.child.done
                    : c.wait == 5 && later && c.op.isDone;
                if (go) Step(c);
            }
        }

        // ---- Destroy ----
        internal static void ScheduleDestroy(Object o, float delay)
        {
            if (!Object.IsNull(o)) pendingDestroy.Add((o, Time.timeD + Math.Max(0f, delay)));
        }
        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject g) DestroyGo(g);
            else if (o is Transform) Console.Error.WriteLine("Can't destroy Transform component of '" + o.name + "'.");
            else if (o is Component c) DestroyComponent(c, true);
            else o.destroyed = true;
        }
        static void DestroyGo(GameObject g)
        {
            if (g.destroyed) return;
            foreach (var c in g.components.ToArray()) DestroyComponent(c, false);
            foreach (var ch in g.transform.children.ToArray()) DestroyGo(ch.gameObject);
            g.destroyed = true;
            objects.Remove(g);
            g.transform.parentField?.children.Remove(g.transform);
        }
        static void DestroyComponent(Component c, bool detach)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.onEnabledCalled) { mb.onEnabledCalled = false; Call(mb, "OnDisable"); }
                StopRoutines(r => r.owner == mb);
                CancelInvokes(i => i.owner == mb);
                if (mb.awoken) Call(mb, "OnDestroy");
                StopRoutines(r => r.owner == mb);
            }
            c.destroyed = true;
            Unregister(c);
            if (detach) c.go.components.Remove(c);
        }
    }

    public static class Time
    {
        internal static double timeD, unscaledD, levelLoadD;
        static float scale = 1;
        public static float time => (float)timeD;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeSinceLevelLoad => (float)(timeD - levelLoadD);
        /// <summary>
        /// This value is stored but never used to step the loop: Engine.Frame calls FixedUpdate and
        /// Physics.Step exactly once per frame, and not at all while timeScale is 0. Unity instead
        /// runs as many fixed steps per frame as fixedDeltaTime fits into the elapsed time.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static int frameCount => Engine.frameCount;
        /// <summary>
        /// Every frame adds exactly 0.02 s times timeScale to time, and deltaTime is fixed at that
        /// value, unlike Unity, where deltaTime follows the real time each frame took.
        /// </summary>
        internal static void Advance()
        {
            unscaledDeltaTime = Engine.FrameTime; deltaTime = Engine.FrameTime * scale;
            timeD += 0.02 * scale; unscaledD += 0.02;
        }
        internal static void Reset() { timeD = unscaledD = levelLoadD = 0; scale = 1; deltaTime = unscaledDeltaTime = 0; fixedDeltaTime = 0.02f; }
    }

    public static class Input
    {
        internal static bool click;
        /// <summary>
        /// Only button 0 can be down, and only during the frame after Engine.Click. Other buttons
        /// always give false, unlike Unity, which reads the real mouse.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && click;
    }

    public static class Application
    {
        /// No browser here: prints "[url] <url>" (always, whatever the log setting).
        public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
    }

    public interface ILogger { bool logEnabled { get; set; } }
    public class Logger : ILogger { public bool logEnabled { get; set; } = true; }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();
        static void Write(object m) { if (unityLogger.logEnabled) Console.WriteLine(m == null ? "Null" : m.ToString()); }
        public static void Log(object message) => Write(message);
        /// <summary>
        /// An error is written to stdout just as Log writes a message, with no error level, and
        /// nothing is written when logEnabled is off. Unity records it as an error entry.
        /// </summary>
        public static void LogError(object message) => Write(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        /// <summary>
        /// Until the first queued scene load runs, the active scene has an empty name and build
        /// index -1. In Unity a scene is always loaded.
        /// </summary>
        static Scene active = new Scene("", -1);
        static int pending = -1;

        /// The host fills the scene list; build index = order added (adding a name again replaces its build method).
        public static void AddScene(string name, Action build)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i >= 0) scenes[i] = (name, build); else scenes.Add((name, build));
        }

        /// Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Request(scenes.FindIndex(s => s.name == sceneName), sceneName);
        public static void LoadScene(int sceneBuildIndex) => Request(sceneBuildIndex, "#" + sceneBuildIndex);
        public static Scene GetActiveScene() => active;

        static void Request(int index, string what)
        {
            if (index < 0 || index >= scenes.Count)
                Console.Error.WriteLine("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings.");
            else pending = index;
        }
        internal static void ProcessPending()
        {
            if (pending < 0) return;
            int idx = pending; pending = -1;
            active = new Scene(scenes[idx].name, idx);
            Engine.LoadNow(scenes[idx].build);
        }
        internal static void Clear() { pending = -1; active = new Scene("", -1); }
    }
}
