// Plain stand-in for the Unity engine (not Unity's code; written from how the game's scripts call it):
// the frame loop a host drives (EngineLoop), messages by name, coroutines, scenes, Resources, Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        internal string name;
        internal bool building, isAsset;
        internal SceneData(string name) { this.name = name; }
    }

    /// <summary>Host API: runs frames the way Unity's player loop does, for a console host or tests.</summary>
    public static class EngineLoop
    {
        /// <summary>Exceptions thrown by messages, coroutine steps and scene builders (each also logged with Debug.LogError).</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        public static int frameCount { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<(float due, Object obj)> delayedDestroy = new List<(float, Object)>();
        internal static readonly List<AsyncOperation> finishAtEndOfFrame = new List<AsyncOperation>();
        internal static readonly SceneData bootScene = new SceneData("");
        internal static readonly SceneData assetScene = new SceneData("<assets>") { isAsset = true };
        internal static SceneData building;
        static bool inStep;
        static long nextOrder;

        internal static float Now => frameCount * Time.deltaTime;
        internal static SceneData CurrentScene => building ?? bootScene;

        public static void Step()
        {
            inStep = true;
            try
            {
                Input.BeginFrame();
                SceneManager.RunPendingLoads();
                foreach (var b in behaviours.ToArray())
                    if (!b.started && b.enableSent && !b.destroyed && b.go.Live) { b.started = true; Call(b, "Start", null); }
                // as in Unity, the behaviours to update are taken when the pass begins: one enabled during it waits for the next frame
                foreach (var b in behaviours.Where(b => b.started && b.enableSent).ToArray())
                    if (b.enableSent && !b.destroyed && b.go.Live) Call(b, "Update", null);
                foreach (var a in animators.ToArray())
                    if (a.isEnabled && !a.destroyed && a.go.Live && a.go.activeInHierarchy) a.Advance(Time.deltaTime);
                RunCoroutines();
                foreach (var op in finishAtEndOfFrame) op.Finish();
                finishAtEndOfFrame.Clear();
                float end = (frameCount + 1) * Time.deltaTime;
                foreach (var d in delayedDestroy.Where(d => d.due <= end + 1e-6f).ToArray())
                {
                    delayedDestroy.Remove(d);
                    pendingDestroy.Add(d.obj);
                }
                for (int guard = 0; pendingDestroy.Count > 0 && guard < 100; guard++)
                {
                    var list = pendingDestroy.ToArray();
                    pendingDestroy.Clear();
                    foreach (var o in list) DestroyNow(o, true);
                }
                Compact();
                frameCount++;
            }
            finally { inStep = false; }
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }

        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        /// <summary>Destroys everything without messages and forgets scenes, resources, input, prefs, errors and time.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) DestroyNow(g, false);
            foreach (var o in pendingDestroy.Concat(delayedDestroy.Select(d => d.obj)).ToArray()) DestroyNow(o, false);
            objects.Clear(); behaviours.Clear(); animators.Clear(); coroutines.Clear();
            pendingDestroy.Clear(); delayedDestroy.Clear(); finishAtEndOfFrame.Clear();
            building = null;
            SceneManager.ResetAll();
            Resources.ResetAll();
            Input.ResetAll();
            PlayerPrefs.ResetCache();
            errors.Clear();
            frameCount = 0;
            Debug.isDebugBuild = false;
            Application.ResetAll();
            Screen.ResetAll();
            Random.rng = new System.Random(12345);
        }

        /// <summary>Calls the message on every component of target that has it (e.g. OnTriggerEnter2D, OnApplicationPause).</summary>
        public static void Send(GameObject target, string message, params object[] args)
        {
            if (Object.IsNull(target)) return;
            foreach (var c in target.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, message, args ?? Array.Empty<object>());
        }

        // ---- registry --------------------------------------------------------------------------------
        internal static void AddObject(GameObject g) { g.order = nextOrder++; g.scene = CurrentScene; objects.Add(g); }
        internal static void AddComponent(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (c is Animator a) animators.Add(a);
        }
        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            animators.RemoveAll(a => a.destroyed);
        }

        // ---- messages --------------------------------------------------------------------------------
        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most-derived declaration wins (a derived class's message hides the base one), public or not.</summary>
        static MethodInfo FindMessage(Type type, string name, int argc)
        {
            if (messageCache.TryGetValue((type, name, argc), out var found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                var candidates = t.GetMethods(flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == argc)
                     ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
            }
            messageCache[(type, name, argc)] = found;
            return found;
        }

        internal static void Call(MonoBehaviour b, string name, object[] args)
        {
            var m = FindMessage(b.GetType(), name, args?.Length ?? 0);
            if (m == null) return;
            try
            {
                var result = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator e && b.go.activeInHierarchy) b.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException ?? ex); }
            catch (ArgumentException ex) { Report(ex); }
        }

        internal static void Report(Exception ex)
        {
            errors.Add(ex);
            Debug.LogError(ex.ToString());
        }

        /// <summary>Awake (once) then OnEnable for one behaviour of an active, live object.</summary>
        internal static void Wake(GameObject g, MonoBehaviour b)
        {
            if (b.destroyed || !g.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            if (b.isEnabled && !b.enableSent && !b.destroyed && g.activeInHierarchy) { b.enableSent = true; Call(b, "OnEnable", null); }
        }
        internal static void WakeObject(GameObject g)
        {
            foreach (var c in g.components.ToArray())
            {
                if (!g.activeInHierarchy || g.destroyed) return;
                if (c is MonoBehaviour mb) Wake(g, mb);
            }
        }
        static void Sleep(GameObject g)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb && mb.enableSent)
                {
                    mb.enableSent = false;
                    Call(mb, "OnDisable", null);
                }
            foreach (var co in coroutines)
                if (co.owner.go == (object)g) co.done = true;
        }

        /// <summary>After SetActive or a re-parent: Awake/OnEnable or OnDisable down the subtree whose state changed.</summary>
        internal static void ActivityChanged(GameObject g, bool wasActive)
        {
            bool now = g.activeInHierarchy;
            if (now == wasActive || !g.Live) return;
            Walk(g, now);
        }
        static void Walk(GameObject g, bool activate)
        {
            if (activate) { if (!g.activeInHierarchy) return; WakeObject(g); }
            else Sleep(g);
            foreach (var child in g.tf.children.ToArray())
                if (child.go.selfActive) Walk(child.go, activate);   // an inactive child's subtree did not change
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            var g = b.go;
            if (g == null || b.destroyed || !g.Live || !g.activeInHierarchy || !b.awoken) return;
            if (b.isEnabled && !b.enableSent) { b.enableSent = true; Call(b, "OnEnable", null); }
            else if (!b.isEnabled && b.enableSent) { b.enableSent = false; Call(b, "OnDisable", null); }
        }

        internal static void DestroyNow(Object o, bool messages)
        {
            if (o == null) return;   // also true once destroyed
            if (o is GameObject g)
            {
                var tree = g.Tree().ToList();
                if (messages && g.Live)
                {
                    foreach (var n in tree) if (n.activeInHierarchy) Sleep(n);
                    foreach (var n in tree)
                        foreach (var c in n.components.ToArray())
                            if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy", null);
                }
                g.tf._parent?.children.Remove(g.tf);
                g.tf._parent = null;
                foreach (var n in tree)
                {
                    n.destroyed = true;
                    foreach (var c in n.components) c.destroyed = true;
                }
                foreach (var co in coroutines) if (co.owner.destroyed) co.done = true;
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (messages && c is MonoBehaviour mb && c.go != null && c.go.Live)
                {
                    if (mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable", null); }
                    if (mb.awoken) Call(mb, "OnDestroy", null);
                }
                c.destroyed = true;
                c.go?.components.Remove(c);
                foreach (var co in coroutines) if (co.owner == (object)c) co.done = true;
            }
            else o.destroyed = true;
        }

        // ---- coroutines --------------------------------------------------------------------------------
        /// <summary>Runs a coroutine until its next yield: null / WaitForEndOfFrame wait a frame, an IEnumerator runs
        /// nested, an AsyncOperation or Coroutine waits until done.</summary>
        internal static void Resume(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { co.done = true; Report(ex); return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y is AsyncOperation || y is Coroutine ? y : null;
                co.resumeFrame = inStep ? frameCount + 1 : frameCount;
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || co.owner.go == null || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (frameCount < co.resumeFrame) continue;
                if (co.waitFor is AsyncOperation op && !op.isDone) continue;
                if (co.waitFor is Coroutine other && !other.done) continue;
                Resume(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    public static class Time
    {
        /// <summary>Fixed, so runs are repeatable.</summary>
        public static float deltaTime => 1f / 60f;
        public static float realtimeSinceStartup => EngineLoop.frameCount / 60f;
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; }
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Console.Out.WriteLine("[Error] " + message);
    }

    public class AsyncOperation
    {
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        internal void Finish() { isDone = true; progress = 1f; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class WaitForEndOfFrame { }

    public class TextAsset : Object
    {
        readonly string content;
        /// <summary>Host API: a text asset to register.</summary>
        public TextAsset(string text) { content = text; }
        public string text => content;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, TextAsset> files = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);
        static readonly string[] Extensions = { ".csv", ".txt", ".json", ".bytes" };

        /// <summary>A file shipped under src/Assets/Resources (TextAsset), else a registered object, else null.</summary>
        public static Object Load(string path)
        {
            if (path == null) return null;
            if (files.TryGetValue(path, out var cached)) return cached;
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (var ext in Extensions)
            {
                var file = FindFile(dir, path + ext);
                if (file == null) continue;
                var asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
                files[path] = asset;
                return asset;
            }
            return registered.TryGetValue(path, out var o) && o != null ? o : null;
        }

        /// <summary>Exact path first, then a case-insensitive walk (Unity's Resources paths ignore case).</summary>
        static string FindFile(string dir, string relative)
        {
            var exact = Path.Combine(dir, relative);
            if (File.Exists(exact)) return exact;
            if (!Directory.Exists(dir)) return null;
            var parts = relative.Split('/', '\\');
            string current = dir;
            for (int i = 0; i < parts.Length; i++)
            {
                bool last = i == parts.Length - 1;
                var entries = last ? Directory.GetFiles(current) : Directory.GetDirectories(current);
                current = entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
                if (current == null) return null;
            }
            return current;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var prefix = path.TrimEnd('/') + "/";
            return registered.Where(p => p.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && p.Value is T && p.Value != null)
                             .Select(p => (T)p.Value).ToArray();
        }

        /// <summary>The request is done after one frame.</summary>
        public static ResourceRequest LoadAsync(string path)
        {
            var request = new ResourceRequest { asset = Load(path) };
            EngineLoop.finishAtEndOfFrame.Add(request);
            return request;
        }

        /// <summary>Host API: makes obj the asset at path (a prefab, sprite, font...). A GameObject (its whole tree)
        /// becomes an asset: out of every scene, no messages or Update, never unloaded, cloned live by Instantiate.
        /// Note that `new GameObject()` is live until registered, so AddComponent sends Awake while it is active:
        /// a builder can SetActive(false) before adding components and SetActive(true) after Register (activating
        /// an asset sends nothing, and its clones come out active).</summary>
        public static void Register(string path, Object asset)
        {
            registered[path] = asset;
            var g = asset as GameObject ?? (asset as Component)?.gameObject;
            if (g == null) return;
            if (g.tf._parent != null) { g.tf._parent.children.Remove(g.tf); g.tf._parent = null; }
            g.scene = EngineLoop.assetScene;
        }

        internal static void ResetAll() { registered.Clear(); files.Clear(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        /// <summary>Host API: what loading the scene builds. Roots created while it runs belong to the scene; their
        /// Awake/OnEnable wait until the builder returns (as a Unity scene is fully built before Awake).</summary>
        public static void Register(string name, Action build) { builders[name] = build; }
        public static bool IsLoaded(string name) => loaded.Any(s => s.name == name);
        public static IEnumerable<string> loadedScenes => loaded.Select(s => s.name).ToArray();

        /// <summary>The scene loads at the start of the next frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { pending.Add((sceneName, mode, null)); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op));
            return op;
        }

        public static bool UnloadScene(string sceneName) => Unload(sceneName);
        /// <summary>Done after the frame in which it is called (the next frame if called between frames).</summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Unload(sceneName);
            EngineLoop.finishAtEndOfFrame.Add(op);
            return op;
        }

        static bool Unload(string sceneName)
        {
            var scene = loaded.FirstOrDefault(s => s.name == sceneName);
            if (scene == null) { Debug.LogWarning("Scene to unload is not loaded: " + sceneName); return false; }
            loaded.Remove(scene);
            foreach (var g in EngineLoop.objects.ToArray())
                if (!g.destroyed && g.tf._parent == null && g.scene == scene) Object.Destroy(g);
            return true;
        }

        internal static void RunPendingLoads()
        {
            var list = pending.ToArray();
            pending.Clear();
            foreach (var (name, mode, op) in list)
            {
                if (mode == LoadSceneMode.Single) foreach (var s in loaded.ToArray()) Unload(s.name);
                var scene = new SceneData(name) { building = true };
                loaded.Add(scene);
                var before = EngineLoop.building;
                EngineLoop.building = scene;
                try { if (builders.TryGetValue(name, out var build)) build(); }
                catch (Exception ex) { EngineLoop.Report(ex); }
                finally { EngineLoop.building = before; scene.building = false; }
                foreach (var g in EngineLoop.objects.ToArray())
                    if (!g.destroyed && g.Scene == scene && g.activeInHierarchy) EngineLoop.WakeObject(g);
                op?.Finish();
            }
        }

        internal static void ResetAll() { builders.Clear(); loaded.Clear(); pending.Clear(); }
    }
}
