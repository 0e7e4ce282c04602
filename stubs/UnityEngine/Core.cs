// Plain stand-in for the Unity engine (not Unity's code; written from how the game's scripts call it):
// Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and RectTransform, and Instantiate's cloning.
#pragma warning disable SYSLIB0050 // [Serializable]/[NonSerialized] are read the way Unity reads them
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value ?? "";

        internal static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Destroys at the end of the frame (OnDisable then OnDestroy for a GameObject's tree).</summary>
        public static void Destroy(Object obj) { if (!IsNull(obj)) EngineLoop.pendingDestroy.Add(obj); }
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) EngineLoop.delayedDestroy.Add((EngineLoop.Now + t, obj));
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return (T)Cloner.Instantiate(original);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly RectTransform tf;
        internal bool selfActive = true;
        internal SceneData scene;           // meaningful on roots; a child belongs to its root's scene
        internal long order;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            SetName(name);
            tf = new RectTransform { go = this };
            components.Add(tf);
            EngineLoop.AddObject(this);
        }

        public GameObject gameObject => this;
        public Transform transform => tf;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (tf._parent == null || tf._parent.go.activeInHierarchy);

        internal GameObject Root { get { var t = (Transform)tf; while (t._parent != null) t = t._parent; return t.go; } }
        internal SceneData Scene => Root.scene;
        /// <summary>Gets messages: not destroyed, not an asset, not in a scene whose builder is still running.</summary>
        internal bool Live { get { var s = Scene; return !destroyed && s != null && !s.isAsset && !s.building; } }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            EngineLoop.ActivityChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return tf;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.type != null && !components.Any(c => req.type.IsInstanceOfType(c))) AddComponent(req.type);
            var comp = (Component)Activator.CreateInstance(type, true);
            Attach(comp);
            if (comp is MonoBehaviour mb && activeInHierarchy && Live) EngineLoop.Wake(this, mb);
            return comp;
        }
        internal void Attach(Component comp)
        {
            comp.go = this;
            components.Add(comp);
            EngineLoop.AddComponent(comp);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>() => InChildren<T>().ToArray();
        internal IEnumerable<T> InChildren<T>()
        {
            if (!activeInHierarchy) yield break;
            foreach (var c in GetComponents<T>()) yield return c;
            foreach (var child in tf.children.ToArray())
                foreach (var c in child.go.InChildren<T>()) yield return c;
        }
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in tf.children.ToArray())
                foreach (var g in child.go.Tree()) yield return g;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.tf;
        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.InChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>()
        {
            for (Transform t = go.tf; t != null; t = t._parent)
            {
                var c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb) EngineLoop.EnabledChanged(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enableSent, started;

        /// <summary>The first step runs now; then one step a frame (see EngineLoop.Step).</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(co);
            EngineLoop.Resume(co);
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in EngineLoop.coroutines)
                if (co.owner == (object)this && co.root == routine) co.done = true;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal long resumeFrame;
        internal object waitFor;     // AsyncOperation or Coroutine, else null
        internal Coroutine(MonoBehaviour owner, IEnumerator root) { this.owner = owner; this.root = root; stack.Push(root); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lpos, leuler, lscale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            var list = _parent.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == _parent) return;
            for (var t = p; t != null; t = t._parent)
                if ((object)t == this) { Debug.LogError("SetParent: a transform cannot become its own descendant's child"); return; }
            Vector3 wpos = position, weul = EulerSum(), wscale = lossyScale;
            bool was = go.activeInHierarchy;
            var oldScene = go.Scene;
            _parent?.children.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this); else go.scene = oldScene;
            if (worldPositionStays)
            {
                position = wpos;
                leuler = weul - (p != null ? p.EulerSum() : Vector3.zero);
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                lscale = new Vector3(Div(wscale.x, ps.x), Div(wscale.y, ps.y), Div(wscale.z, ps.z));
            }
            EngineLoop.ActivityChanged(go, was);
        }
        static float Div(float a, float b) => b == 0f ? a : a / b;

        internal N.Matrix4x4 LocalMatrix =>
            N.Matrix4x4.CreateScale(lscale.N) *
            N.Matrix4x4.CreateFromYawPitchRoll(leuler.y * Mathf.Deg2Rad, leuler.x * Mathf.Deg2Rad, leuler.z * Mathf.Deg2Rad) *
            N.Matrix4x4.CreateTranslation(lpos.N);
        internal N.Matrix4x4 WorldMatrix => _parent == null ? LocalMatrix : LocalMatrix * _parent.WorldMatrix;
        static Vector3 InvTransform(N.Matrix4x4 m, Vector3 p) =>
            N.Matrix4x4.Invert(m, out var inv) ? Vector3.From(N.Vector3.Transform(p.N, inv)) : p;

        public Vector3 localPosition { get => lpos; set => lpos = value; }
        public Vector3 position
        {
            get => Vector3.From(WorldMatrix.Translation);
            set => lpos = _parent == null ? value : InvTransform(_parent.WorldMatrix, value);
        }
        public Vector3 InverseTransformPoint(Vector3 p) => InvTransform(WorldMatrix, p);

        internal Vector3 EulerSum() => _parent == null ? leuler : leuler + _parent.EulerSum();
        static float Norm(float a) { a %= 360f; return a < 0f ? a + 360f : a; }
        static Vector3 Norm(Vector3 v) => new Vector3(Norm(v.x), Norm(v.y), Norm(v.z));
        /// <summary>2D-minded: rotations add per axis (exact for rotations about z only).</summary>
        public Vector3 localEulerAngles { get => Norm(leuler); set => leuler = value; }
        public Vector3 eulerAngles
        {
            get => Norm(EulerSum());
            set => leuler = value - (_parent != null ? _parent.EulerSum() : Vector3.zero);
        }
        public void Rotate(Vector3 eulers) => leuler = leuler + eulers;
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

        public Vector3 localScale { get => lscale; set => lscale = value; }
        public Vector3 lossyScale
        {
            get
            {
                var s = lscale;
                for (var t = _parent; t != null; t = t._parent) s = new Vector3(s.x * t.lscale.x, s.y * t.lscale.y, s.z * t.lscale.z);
                return s;
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    }

    /// <summary>Instantiate: clones a GameObject tree with its components and serialized fields.</summary>
    static class Cloner
    {
        static readonly Assembly Engine = typeof(Object).Assembly;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original)
        {
            GameObject srcRoot = original as GameObject ?? (original as Component)?.go;
            if (srcRoot == null)
            {
                var copy = (Object)MemberwiseCopy(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clones = new List<GameObject>();
            // no messages while building: Attach only registers; Awake/OnEnable run below
            GameObject root = CloneTree(srcRoot, null, map, clones);
            root.name = srcRoot.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component sc) CopyComponent(sc, (Component)pair.Value, map);
            root.scene = EngineLoop.CurrentScene;
            foreach (var g in clones)
                if (g.activeInHierarchy && g.Live) EngineLoop.WakeObject(g);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> clones)
        {
            var g = new GameObject(src.name) { selfActive = src.selfActive, layer = src.layer, tag = src.tag, isStatic = src.isStatic };
            clones.Add(g);
            map[src] = g;
            map[src.tf] = g.tf;
            if (parent != null) { g.tf._parent = parent; parent.children.Add(g.tf); }
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(nc);
                map[c] = nc;
            }
            foreach (var child in src.tf.children) CloneTree(child.go, g.tf, map, clones);
            return g;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Transform st)
            {
                var dt = (Transform)dst;
                dt.lpos = st.lpos; dt.leuler = st.leuler; dt.lscale = st.lscale;
                if (st is RectTransform sr && dt is RectTransform dr) { dr.sizeDelta = sr.sizeDelta; dr.pivot = sr.pivot; }
                return;
            }
            if (src is Behaviour sb) ((Behaviour)dst).isEnabled = sb.isEnabled;
            if (src is Renderer sren) { ((Renderer)dst).mat = sren.mat == null ? null : new Material(sren.mat); return; }
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == Engine;
                foreach (var f in t.GetFields(Fields))
                    if (engine || Serialized(f))
                        f.SetValue(dst, Copy(f.GetValue(src), map, engine, 0));
            }
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.Attributes.HasFlag(FieldAttributes.NotSerialized) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && SerializableType(f.FieldType, 0);

        static bool SerializableType(Type t, int depth)
        {
            if (depth > 3 || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0], depth + 1);
            if (t.Assembly == Engine) return t.IsValueType;
            return t.Attributes.HasFlag(TypeAttributes.Serializable) && !t.IsAbstract && !t.IsInterface && (t.IsValueType || t.IsClass);
        }

        static object Copy(object v, Dictionary<object, object> map, bool engine, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal || v is Delegate) return v;
            if (v is Events.UnityEventBase ev) return ev.CloneRemapped(map);
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, engine, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) nl.Add(Copy(item, map, engine, depth + 1));
                return nl;
            }
            if (t.Assembly == Engine || engine)
            {
                if (!t.IsValueType && t.IsGenericType && v is IDictionary) return Activator.CreateInstance(t, v);
                return v;
            }
            if (!t.Attributes.HasFlag(TypeAttributes.Serializable) || depth > 10) return v;
            // a boxed struct is already a copy (SetValue writes into the box); a class is made fresh, as Unity does
            object copy = t.IsValueType ? v : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(Fields))
                    if (Serialized(f)) f.SetValue(copy, Copy(f.GetValue(v), map, false, depth + 1));
            return copy;
        }

        static readonly MethodInfo Memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object MemberwiseCopy(object o) => Memberwise.Invoke(o, null);
    }
}
