// Stand-in for Unity's player loop: object registry, life cycle messages, coroutines, frames, and the host-facing EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    static class Runtime
    {
        internal const int WaitFrame = 0, WaitSeconds = 1, WaitEndOfFrame = 2, WaitCoroutine = 3;

        static readonly List<GameObject> s_Objects = new List<GameObject>();          // live scene objects, creation order
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static List<Coroutine> s_EndOfFrame = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static int DeferDepth, AssetDepth;
        internal static bool InFrame;
        internal static string PendingScene;
        internal static double Time;
        internal static int FrameCount;

        internal static bool Deferred { get { return DeferDepth > 0; } }
        internal static bool BuildingAsset { get { return AssetDepth > 0; } }

        internal static void Register(GameObject go) { if (!go.m_IsAsset) s_Objects.Add(go); }
        internal static List<GameObject> Objects() { return s_Objects; }

        // ---- life cycle messages, found by name on the class or a base, any access ----

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        static MethodInfo Message(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_Messages.TryGetValue(type, out byName)) s_Messages[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (!byName.TryGetValue(name, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                byName[name] = m;
            }
            return m;
        }

        internal static MethodInfo FindMessage(Type type, string name, object arg)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))))
                        return m;
                }
            return null;
        }

        static void Send(Component c, string name)
        {
            var m = Message(c.GetType(), name);
            if (m == null) return;
            try
            {
                var r = m.Invoke(c, null);
                var e = r as IEnumerator;
                if (e != null && c is MonoBehaviour && c.m_GameObject.activeInHierarchy) StartCoroutine((MonoBehaviour)c, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        static bool Live(Component c) { return !c.m_Destroyed && c.m_GameObject != null && c.m_GameObject.activeInHierarchy; }

        // Awake once, then OnEnable if enabled. Nothing while a scene builder runs (the scene is awoken after it).
        internal static void ActivateComponent(Component c)
        {
            var b = c as Behaviour;
            if (b == null || Deferred || !Live(c)) return;
            if (!c.m_Awoken) { c.m_Awoken = true; Send(c, "Awake"); }
            if (b.m_Enabled && !c.m_EnabledCalled && Live(c)) { c.m_EnabledCalled = true; Send(c, "OnEnable"); }
        }

        internal static void DisableComponent(Component c, bool stopCoroutines)
        {
            if (c.m_EnabledCalled) { c.m_EnabledCalled = false; Send(c, "OnDisable"); }
            if (stopCoroutines && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null, null);
        }

        internal static void ActivateTree(GameObject go)
        {
            if (Deferred) return;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                ActivateComponent(c);
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.m_GameObject.activeInHierarchy) ActivateTree(child.m_GameObject);
        }

        internal static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray()) DisableComponent(c, true);
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.m_GameObject.m_Active) DeactivateTree(child.m_GameObject);
        }

        static void AwakeScene()
        {
            foreach (var go in s_Objects.ToArray())
                if (go.transform.m_Parent == null && go.activeInHierarchy) ActivateTree(go);
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, Time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) DeactivateTree(go);
                DestroyTree(go);
                go.transform.Attach(null);
                return;
            }
            var c = obj as Component;
            if (c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                DestroyComponent(c);
                c.m_GameObject.m_Components.Remove(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            DisableComponent(c, true);
            if (c.m_Awoken) Send(c, "OnDestroy");
            c.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray()) DestroyComponent(c);
            foreach (var child in go.transform.m_Children.ToArray()) DestroyTree(child.m_GameObject);
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void RunDestroyQueue()
        {
            var due = new List<Object>();
            for (int i = 0; i < s_DestroyQueue.Count; i++)
                if (s_DestroyQueue[i].Value <= Time + 1e-6) { due.Add(s_DestroyQueue[i].Key); s_DestroyQueue.RemoveAt(i--); }
            foreach (var o in due) DestroyNow(o);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine which)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (co.m_Owner == (object)owner && !co.m_Done && (which == null || co == which) && (routine == null || co.m_Routine == routine))
                    Finish(co, false);
        }

        static void Finish(Coroutine co, bool resumeWaiters)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
            if (!resumeWaiters) return;
            foreach (var w in co.m_Waiters.ToArray())
                if (!w.m_Done && w.m_Wait == WaitCoroutine) Step(w);
            co.m_Waiters.Clear();
        }

        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co, true); return; }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co, true); return; }
                    continue;
                }
                object y = top.Current;
                co.m_WaitFrame = FrameCount;
                var secs = y as WaitForSeconds;
                var other = y as Coroutine;
                var nested = y as IEnumerator;
                if (secs != null) { co.m_Wait = WaitSeconds; co.m_WaitUntil = Time + secs.m_Seconds; return; }
                if (y is WaitForEndOfFrame) { co.m_Wait = WaitEndOfFrame; s_EndOfFrame.Add(co); return; }
                if (other != null)
                {
                    if (other.m_Done) continue;
                    co.m_Wait = WaitCoroutine;
                    other.m_Waiters.Add(co);
                    return;
                }
                if (nested != null) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = WaitFrame;      // null and anything else: the next frame
                return;
            }
        }

        // ---- the frame ----

        static List<Behaviour> LiveBehaviours()
        {
            var r = new List<Behaviour>();
            foreach (var go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.m_Components)
                {
                    var b = c as Behaviour;
                    if (b != null && !b.m_Destroyed && b.m_Enabled && b.m_Awoken) r.Add(b);
                }
            }
            return r;
        }

        static bool Runs(Behaviour b) { return !b.m_Destroyed && b.m_Enabled && b.m_GameObject.activeInHierarchy; }

        /// <summary>
        /// A frame here runs Start, Update, the coroutines waiting on a frame or on seconds,
        /// LateUpdate and queued destruction, then the end-of-frame coroutines and destruction
        /// again; Unity's player loop also has FixedUpdate, the physics step, OnGUI and rendering,
        /// and none of these run here.
        /// </summary>
        internal static void Frame(float deltaTime)
        {
            if (InFrame) throw new InvalidOperationException("EngineHost.Frame called inside a frame");
            InFrame = true;
            try
            {
                FrameCount++;
                // The host's step is scaled but never clamped, whereas Unity caps deltaTime at
                // Time.maximumDeltaTime; for example, Frame(1f) at timeScale 1 advances time by a
                // full second here but by no more than that cap in Unity.
                UnityEngine.Time.deltaTime = deltaTime * UnityEngine.Time.timeScale;
                Time += UnityEngine.Time.deltaTime;
                Input.NextFrame();

                foreach (var b in LiveBehaviours())
                    if (!b.m_Started && Runs(b)) { b.m_Started = true; Send(b, "Start"); }
                foreach (var b in LiveBehaviours())
                    if (b.m_Started && Runs(b)) Send(b, "Update");

                foreach (var co in s_Coroutines.ToArray())
                {
                    if (co.m_Done || co.m_WaitFrame >= FrameCount) continue;
                    if (co.m_Wait == WaitFrame || (co.m_Wait == WaitSeconds && Time >= co.m_WaitUntil - 1e-5)) Step(co);
                }

                foreach (var b in LiveBehaviours())
                    if (b.m_Started && Runs(b)) Send(b, "LateUpdate");
                RunDestroyQueue();

                var eof = s_EndOfFrame;
                s_EndOfFrame = new List<Coroutine>();
                foreach (var co in eof)
                    if (!co.m_Done && co.m_Wait == WaitEndOfFrame) Step(co);
                RunDestroyQueue();
            }
            finally { InFrame = false; }
            if (PendingScene != null)
            {
                var name = PendingScene;
                PendingScene = null;
                LoadScene(name);
            }
        }

        // ---- scenes and prefabs ----

        internal static void RequestScene(string name)
        {
            if (!Scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            // Called inside a frame, the load waits until that frame ends; called outside one, it
            // happens before this call returns, whereas Unity's SceneManager.LoadScene never loads
            // the scene within the call.
            if (InFrame) PendingScene = name;
            else LoadScene(name);
        }

        static void LoadScene(string name)
        {
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_Kept) DestroyNow(go);
            SceneManager.s_ActiveScene = name;
            DeferDepth++;
            try { Scenes[name](); }
            finally { DeferDepth--; }
            AwakeScene();
        }

        internal static GameObject BuildAsset(Func<GameObject> build)
        {
            AssetDepth++;
            try { return build(); }
            finally { AssetDepth--; }
        }

        internal static void Reset()
        {
            for (int round = 0; round < 3 && s_Objects.Count > 0; round++)
                foreach (var go in s_Objects.ToArray())
                    if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyNow(go);
            s_Objects.Clear();
            foreach (var co in s_Coroutines.ToArray()) co.m_Done = true;
            s_Coroutines.Clear();
            s_EndOfFrame.Clear();
            s_DestroyQueue.Clear();
            PendingScene = null;
            Time = 0;
            FrameCount = 0;
            UnityEngine.Time.deltaTime = 0f;
            UnityEngine.Time.timeScale = 1f;
            SceneManager.s_ActiveScene = "";
        }
    }

    // The host's side of the engine: the only class here that is not Unity's.
    public static class EngineHost
    {
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; internal set; }

        public static void Reset(string dataPath)
        {
            Runtime.Reset();
            Input.Clear();
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            Application.temporaryCachePath = dataPath + "/cache";
            Directory.CreateDirectory(Application.temporaryCachePath);
            PlayerPrefs.Reload();
            Resources.ClearFileCache();
            Camera.s_RenderedColor = Color.black;
            OpenedUrls.Clear();
            QuitRequested = false;
        }

        public static void RegisterScene(string name, Action build) { Runtime.Scenes[name] = build; }
        public static void RegisterPrefab(string resourcePath, Func<GameObject> build) { Resources.RegisterPrefab(resourcePath, build); }

        public static void Frame(float deltaTime = 1f / 60f) { Runtime.Frame(deltaTime); }
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (double t = 0; t < seconds - 1e-6; t += deltaTime) Runtime.Frame(deltaTime);
        }

        // Presses and releases are queued: each Frame takes the next one, so a press and a release given
        // before one Frame are seen by two Frames (down, then up).
        public static void SetMouse(Vector2 position, bool pressed) { Input.QueueMouse(position, pressed); }
        public static void PressKey(KeyCode key) { Input.QueueKey(key); }

        public static SystemLanguage Language { get { return Application.systemLanguage; } set { Application.systemLanguage = value; } }
        public static RuntimePlatform Platform { get { return Application.platform; } set { Application.platform = value; } }
        public static void SetScreen(int width, int height, Rect safeArea)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.safeArea = safeArea;
        }

        public static IEnumerable<GameObject> RootObjects
        {
            get
            {
                foreach (var go in Runtime.Objects().ToArray())
                    if (!go.m_Destroyed && go.transform.m_Parent == null) yield return go;
            }
        }
    }

    /// <summary>
    /// Only time, deltaTime and timeScale are here, whereas Unity's Time also has frameCount and
    /// unscaled, fixed and real-time values.
    /// </summary>
    public static class Time
    {
        public static float time { get { return (float)Runtime.Time; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Screen
    {
        /// <summary>
        /// The size starts at 1080 by 1920 and changes only through EngineHost.SetScreen, whereas
        /// Unity reports the size of the real display or window.
        /// </summary>
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
        public static Rect safeArea { get; internal set; } = new Rect(0, 0, 1080, 1920);
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24,
        Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31,
        Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39,
        ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        /// <summary>
        /// Language, platform and data paths are fixed defaults until the host sets them, namely
        /// English, Android and a temp folder, whereas Unity reads the device language and the
        /// platform it runs on and bases persistentDataPath on platform, company and product.
        /// </summary>
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
        public static string temporaryCachePath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-standin", "cache");

        /// <summary>
        /// Nothing is opened: the URL is printed and added to EngineHost.OpenedUrls, whereas Unity
        /// hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
            EngineHost.OpenedUrls.Add(url);
        }

        /// <summary>
        /// The process keeps running and only QuitRequested is set, whereas Unity shuts the player
        /// down, though it ignores Quit in the Editor.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("Quit");
            EngineHost.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Warnings go to standard output just like Log, with nothing marking them as warnings,
        /// whereas Unity's console shows them at warning level.
        /// </summary>
        public static void LogWarning(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Console.Error.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception.GetType().FullName + ": " + exception.Message + Environment.NewLine + exception.StackTrace); }
    }
}
