// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Transform, Behaviour and MonoBehaviour (no Unity here): a scene tree with the Unity life cycle, driven by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        string _name = "";
        internal bool dead;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            if (a is null || b is null) return (a is null || a.dead) && (b is null || b.dead);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.dead; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { EngineHost.Destroy(obj); }

        public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original, null); }

        public static Object Instantiate(Object original) { return EngineHost.Clone(original, null); }

        /// <summary>A component (or object) of that type on an active object, else null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            GameObject g = EngineHost.FindActive(null, o => o.Get(typeof(T)) != null || o is T);
            return g == null ? null : g as T ?? (T)(Object)g.Get(typeof(T));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }
    }
#pragma warning restore 660, 661

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, placeholder, keep, asset, frame;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            comps.Add(new Transform { go = this });
            if (!asset) EngineHost.roots.Add(this);
        }

        public Transform transform { get { return (Transform)comps[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!active || dead) return false;
                Transform p = transform.parent;
                return p == null ? !asset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) EngineHost.RefreshTree(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        internal Component Get(Type t)
        {
            foreach (Component c in comps) if (t.IsInstanceOfType(c)) return c;
            return null;
        }

        // A placeholder answers for missing parts by adding a blank one.
        Component GetOrBlank(Component found, Type t)
        {
            if (found == null && placeholder && !t.IsAbstract && typeof(Component).IsAssignableFrom(t)) found = AddComponent(t);
            return found;
        }

        /// <summary>
        /// On a placeholder a missing component is added blank and returned, unlike Unity, which
        /// gives null when no such component is there; GetComponentInChildren and
        /// GetComponentInParent below do the same through GetOrBlank.
        /// </summary>
        public T GetComponent<T>() { return (T)(object)GetOrBlank(Get(typeof(T)), typeof(T)); }

        public Component GetComponent(Type type) { return GetOrBlank(Get(type), type); }

        public T[] GetComponents<T>()
        {
            List<T> r = new List<T>();
            foreach (Component c in comps) if (c is T t) r.Add(t);
            return r.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : (T)(object)GetOrBlank(null, typeof(T));
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> r = new List<T>();
            Collect(this, r, includeInactive);
            return r.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> r, bool all)
        {
            if (!all && !go.active) return;
            foreach (Component c in go.comps) if (c is T t) r.Add(t);
            foreach (Transform k in go.transform.kids.ToArray()) Collect(k.gameObject, r, all);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform p = transform; p != null; p = p.parent)
            {
                Component c = p.gameObject.Get(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return (T)(object)GetOrBlank(null, typeof(T));
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType) { return EngineHost.Add(this, componentType); }

        public void SendMessage(string methodName) { EngineHost.Message(this, methodName, false, null); }

        public void SendMessage(string methodName, object value) { EngineHost.Message(this, methodName, true, value); }

        public static GameObject Find(string name) { return EngineHost.FindActive(name, g => true); }

        public static GameObject FindWithTag(string tag) { return EngineHost.FindActive(null, g => g.tag == tag); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public override string name { get { return go?.name; } set { if (go != null) go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
    }

    /// <summary>Position and scale only (no rotation); world values compose the parents' positions and scales.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, d = p - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }

        public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }

        public int childCount { get { return kids.Count; } }

        /// <summary>A placeholder answers for a missing child (a button's label) by adding blank ones.</summary>
        public Transform GetChild(int index)
        {
            while (index >= kids.Count && go.placeholder) new GameObject("child" + kids.Count, true) { placeholder = true }.transform.SetParent(this, false);
            return kids[index];
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.kids.Find(k => k.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == _parent) return;
            GameObject g = gameObject;
            bool was = g.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            bool wasAsset = root.gameObject.asset;
            if (_parent != null) _parent.kids.Remove(this); else EngineHost.roots.Remove(g);
            _parent = p;
            if (p != null) p.kids.Add(this);
            else
            {
                g.asset = wasAsset;
                if (!wasAsset) EngineHost.roots.Add(g);
            }
            if (worldPositionStays)
            {
                position = wp;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
            }
            if (was != g.activeInHierarchy) EngineHost.RefreshTree(g);
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; if (this is MonoBehaviour m) EngineHost.Refresh(m); }
        }

        public bool isActiveAndEnabled { get { return _enabled && go != null && go.activeInHierarchy; } }
    }

    /// <summary>Messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy...) are found by name, public or not; the most derived one is called.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, on;

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.owner == this); }

        public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

        public bool IsInvoking() { return EngineHost.invokes.Exists(i => i.owner == this); }

        public bool IsInvoking(string methodName) { return EngineHost.invokes.Exists(i => i.owner == this && i.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            object r = EngineHost.CallByName(this, methodName, value != null, value);
            return r is IEnumerator e ? EngineHost.StartCoroutine(this, e, methodName) : null;
        }

        public void StopCoroutine(string methodName) { EngineHost.coroutines.ForEach(c => { if (c.owner == this && c.method == methodName) c.done = true; }); }

        public void StopCoroutine(IEnumerator routine) { EngineHost.coroutines.ForEach(c => { if (c.owner == this && c.routine == routine) c.done = true; }); }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine: resumes when what it last yielded is over.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal bool done, endOfFrame;
        internal object wait;
        internal float until;
        internal int frame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
