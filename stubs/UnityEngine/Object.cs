// Stand-in for the Unity engine (UnityEngine.dll), not a rebuild of it: objects, components and their
// life cycle, Instantiate and Destroy, transforms, coroutines, and Host, the part that Unity's player does
// (running frames, clearing everything between runs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
    public class Object {
        string _name;
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object b ? this == b : o == null && Dead(this);
        public override int GetHashCode() => base.GetHashCode();
        public static void Destroy(Object obj, float t = 0f) { if (!Dead(obj)) Host.destroys.Add((obj, Time.time + t)); }
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object => Host.Clone(original, parent);
        public static T[] FindObjectsOfType<T>() => Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object {
        internal List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public GameObject(string name = "New Game Object") { this.name = name; transform = new Transform(); Attach(transform); Host.objects.Add(this); }
        internal void Attach(Component c) { c.gameObject = this; components.Add(c); }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public T AddComponent<T>() where T : Component, new() { var c = new T(); Attach(c); if (activeInHierarchy) Host.Wake(c); return c; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInParent<T>() {
            for (var t = transform; t != null; t = t.parent) if (t.GetComponent<T>() is T c) return c;
            return default;
        }
        public void SetActive(bool value) {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Host.Activate(this, !was);
        }
        internal void SetActiveQuietly(bool value) => active = value;
        /// <summary>
        /// No error is given when nothing answers, and inactive objects get the message too; Unity
        /// logs an error by default when there is no receiver and skips inactive objects.
        /// </summary>
        public void SendMessage(string methodName, object value = null) { foreach (var c in components.ToArray()) Host.Call(c, methodName, value); }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component {
        [SerializeField] bool _enabled = true;
        internal bool awake, started;
        public bool enabled {
            get => _enabled;
            set {
                if (_enabled == value) return;
                _enabled = value;
                if (awake && gameObject.activeInHierarchy) Host.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour {
        /// <summary>
        /// On an inactive object Unity refuses to start the coroutine; here its first step runs and
        /// Resume drops it afterwards.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { Host.Step(new Host.Routine { owner = this, body = routine }, true); return new Coroutine(); }
    }

    public class Coroutine { }
    public class WaitForEndOfFrame { }
    /// <summary>Done by the next frame: a coroutine that yields it resumes then.</summary>
    public class AsyncOperation { }
    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 position {
            get => _parent == null ? localPosition : _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition) + _parent.position;
            set => localPosition = _parent == null ? value : Vector3.Divide(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.lossyScale);
        }
        public Quaternion rotation {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public void SetParent(Transform p, bool worldPositionStays = true) {
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Vector3.Divide(scale, p.lossyScale);
            }
            if (was != gameObject.activeInHierarchy) Host.Activate(gameObject, !was);
        }
    }

    /// <summary>The host's part, which Unity's player does: frames, physics steps, and a clean slate between runs.</summary>
    public static class Host {
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public object wait; public float until; public int frame; }
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static List<Routine> routines = new List<Routine>();
        internal static int frame, cameraAsked;
        /// <summary>Run after the bodies moved in each frame's physics step: the host sends the collisions there.</summary>
        public static Action physics;
        /// <summary>The user's answer when asked for the camera: it counts from the frame after the asking.</summary>
        public static bool cameraPermission = true;
        public static WebCamDevice[] cameras;
        public static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static Host() => Reset();

        /// <summary>Unloads everything, as between runs; PlayerPrefs are cleared too unless kept, as across a restart.</summary>
        public static void Reset(bool keepPlayerPrefs = false) {
            foreach (var g in objects.ToArray()) if (g.transform.parent == null && g.activeInHierarchy) Activate(g, false);
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); destroys.Clear(); routines.Clear(); assets.Clear();
            physics = null; cameraPermission = true; cameraAsked = int.MaxValue;
            cameras = new[] { new WebCamDevice { name = "Back Camera" }, new WebCamDevice { name = "Front Camera" } };
            Time.time = Time.deltaTime = 0; frame = 0;
            if (!keepPlayerPrefs) PlayerPrefs.DeleteAll();
            Input.touches = new Touch[0]; Input.mousePosition = Vector3.zero;
        }

        /// <summary>Runs one frame of dt seconds: physics, Start, Update, coroutines, then the destroys that are due.</summary>
        public static void Frame(float dt = 1f / 30f) {
            frame++; Time.deltaTime = dt; Time.time += dt;
            // One gravity step per frame of dt, with no mass, drag, collisions or angularVelocity
            // and no FixedUpdate calls; Unity steps physics at a fixed interval.
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) if (!rb.isKinematic) {
                rb.velocity += new Vector3(0, -9.81f, 0) * dt;
                rb.transform.position += rb.velocity * dt;
            }
            physics?.Invoke();
            var live = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var b in live) if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
            // No LateUpdate is called here, unlike Unity.
            foreach (var b in live) if (b.started && Runs(b)) Call(b, "Update");
            // A coroutine that yields anything other than null, AsyncOperation, WaitForSeconds or
            // WaitForEndOfFrame, such as another coroutine, never resumes here; Unity would wait
            // for it.
            Resume(r => r.wait == null || r.wait is AsyncOperation ? r.frame < frame : r.wait is WaitForSeconds && Time.time >= r.until);
            Resume(r => r.wait is WaitForEndOfFrame);
            foreach (var d in destroys.ToArray()) if (d.time <= Time.time) { destroys.Remove(d); Kill(d.obj); }
        }

        public static void Run(float seconds, float dt = 1f / 30f) { for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt); }

        static bool Runs(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void Resume(Func<Routine, bool> due) {
            foreach (var r in routines.ToArray()) {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (due(r)) Step(r, false);
            }
        }

        internal static void Step(Routine r, bool first) {
            if (!r.body.MoveNext()) { routines.Remove(r); return; }
            if (first) routines.Add(r);
            r.wait = r.body.Current; r.frame = frame;
            if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
        }

        internal static void Activate(GameObject g, bool on) {
            foreach (var c in g.components.ToArray()) {
                if (on) Wake(c);
                else if (c is Behaviour b && b.awake && b.enabled) Call(b, "OnDisable");
            }
            foreach (var child in g.transform.children.ToArray()) if (child.gameObject.activeSelf) Activate(child.gameObject, on);
        }

        internal static void Wake(Component c) {
            if (!(c is Behaviour b)) return;
            if (!b.awake) { b.awake = true; Call(b, "Awake"); }
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        /// <summary>Calls a message by name: the most derived method of that name, private or not.</summary>
        internal static void Call(Component c, string message, object value = null) {
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType) {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
                if (m == null) continue;
                try { if (m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null) is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
        }

        /// <summary>
        /// Destroying sends OnDisable but never OnDestroy, which Unity calls.
        /// </summary>
        static void Kill(Object o) {
            if (o.destroyed) return;
            if (o is GameObject g) {
                if (g.activeInHierarchy) Activate(g, false);
                g.transform.parent?.children.Remove(g.transform);
                MarkDead(g);
            } else if (o is Component c) {
                if (c is Behaviour b && b.awake && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            } else o.destroyed = true;
        }

        static void MarkDead(GameObject g) {
            g.destroyed = true;
            objects.Remove(g);
            foreach (var c in g.components) c.destroyed = true;
            foreach (var child in g.transform.children) MarkDead(child.gameObject);
        }

        /// <summary>Instantiate: clones the hierarchy with its components, points references into it at the clone's parts, then wakes it.</summary>
        internal static T Clone<T>(T original, Transform parent) where T : Object {
            var source = original is Component oc ? oc.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, map);
            copy.SetActiveQuietly(false);
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (var pair in map) if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
            var copy = new GameObject(source.name + (map.Count == 0 ? "(Clone)" : ""));
            copy.SetActiveQuietly(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components) if (!(c is Transform)) {
                var n = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children) {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// Public and [SerializeField] instance fields of any type are copied by reference, so a
        /// Dictionary or a [System.Serializable] class such as PreparedBall ends up shared with the
        /// original; Unity copies serializable classes by value and does not copy dictionaries.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map) {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a) { var c = (Array)a.Clone(); for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map), i); return c; }
            if (v is IList l && v.GetType().IsGenericType) { var c = (IList)Activator.CreateInstance(v.GetType()); foreach (var x in l) c.Add(Remap(x, map)); return c; }
            return v;
        }
    }
}
