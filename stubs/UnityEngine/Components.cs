// Plain stand-in for the Unity engine (not Unity's code; written from how the game's scripts call it):
// engine components that only hold state (Animator, Camera, Canvas, colliders, particles...) and asset types.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Plain: Play makes a state current with normalizedTime running from the given start by deltaTime
    /// per frame (1 a second, never wrapping); triggers and bools are stored.</summary>
    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        float time;
        int stateHash;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>Host/test readable: the state last played (null before any Play).</summary>
        public string currentState { get; private set; }
        /// <summary>Host/test readable: every SetTrigger, in order.</summary>
        public readonly List<string> triggers = new List<string>();

        internal static int Hash(string s)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in s) h = (h ^ c) * 16777619;
                lock (names) names[h] = s;
                return h;
            }
        }

        public void Play(string stateName) => Play(stateName, 0, 0f);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
            stateHash = Hash(stateName);
            time = normalizedTime;
        }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            stateHash = stateNameHash;
            lock (names) currentState = names.TryGetValue(stateNameHash, out var n) ? n : currentState;
            time = normalizedTime;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(stateHash, time, currentState);
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public void StopPlayback() { }
        internal void Advance(float dt) => time += dt;
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(int hash, float time, string state) { fullPathHash = hash; normalizedTime = time; this.state = state; }
        public int fullPathHash { get; }
        public float normalizedTime { get; }
        public bool IsName(string name) => name == state;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        /// <summary>The first active camera tagged "MainCamera", else the first active camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var g in EngineLoop.objects)
                {
                    if (g.destroyed || !g.Live || !g.activeInHierarchy) continue;
                    var cam = g.GetComponent<Camera>();
                    if (cam == null || !cam.enabled) continue;
                    if (g.tag == "MainCamera") return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }
    }

    public class Canvas : Behaviour { public int sortingOrder { get; set; } }
    public class CanvasGroup : Behaviour { public float alpha { get; set; } = 1f; }

    /// <summary>Like Unity's renderer.material, each renderer (a clone too) has its own material.</summary>
    public class Renderer : Component
    {
        internal Material mat;
        public Material material { get => mat ?? (mat = new Material()); set => mat = value; }
    }

    /// <summary>Stores colours and floats by property name; `color` is "_Color".</summary>
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material() { }
        internal Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
        public void SetColor(string name, Color value) => colors[name] = value;
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class ParticleSystem : Component
    {
        Color color = Color.white;
        float size = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public float playbackSpeed { get; set; } = 1f;
        public Color startColor { get => color; set => color = value; }
        public float startSize { get => size; set => size = value; }
        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxGradient startColor { get => new MinMaxGradient(ps.color); set => ps.color = value.color; }
            public MinMaxCurve startSize { get => new MinMaxCurve(ps.size); set => ps.size = value.constant; }
        }
        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; set; }
        }
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }
            public float constant { get; set; }
        }
    }

    public class Collider2D : Behaviour { public Vector2 offset { get; set; } }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
    public class EdgeCollider2D : Collider2D
    {
        Vector2[] pts = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        public Vector2[] points { get => (Vector2[])pts.Clone(); set => pts = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
    }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public class Rigidbody2D : Component { public RigidbodyType2D bodyType { get; set; } }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public float distance { get; set; }
    }

    /// <summary>No physics is simulated: a raycast never hits.</summary>
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => new RaycastHit2D();
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5,
            ["Player"] = 8, ["Earth"] = 9, ["Enemy"] = 10, ["Gimic"] = 11,
        };
        public static int NameToLayer(string layerName) => layerName != null && layers.TryGetValue(layerName, out var l) ? l : -1;
    }

    /// <summary>Blank art: the host creates these with the public constructors.</summary>
    public class Texture : Object { }
    public class Font : Object { }
    public class AssetBundle : Object { }
    public class Sprite : Object
    {
        public Sprite() : this(new Rect(0f, 0f, 100f, 100f)) { }
        public Sprite(Rect rect) { this.rect = rect; }
        public Rect rect { get; }
    }

    /// <summary>Immediate-mode GUI: nothing is drawn (OnGUI never runs).</summary>
    public static class GUI { public static void Label(Rect position, string text, GUIStyle style) { } }
    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }
    public class GUIStyleState { public Color textColor { get; set; } = Color.black; }
}
