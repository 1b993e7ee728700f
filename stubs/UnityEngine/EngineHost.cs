// Stand-in for the Unity player's engine loop (no Unity here): frames, life cycle, invokes, coroutines, destroy, cloning, placeholders, scene loads, and the host's send/click/show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class Invocation { internal MonoBehaviour owner; internal string method; internal float due, repeat; }

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static Type pendingScene;
        static string pendingLevel;
        static double lastFrame = -1;

        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;

        /// <summary>An active root object that counts as a placeholder.</summary>
        public static GameObject CreateRoot(string name) { return new GameObject(name) { placeholder = true }; }

        /// <summary>One frame: Start, Update, invokes, coroutines, LateUpdate, end of frame, destroys, scene load.</summary>
        public static void Frame()
        {
            double now = clock.Elapsed.TotalSeconds;
            Time.deltaTime = lastFrame < 0 ? 1f / 60 : (float)Math.Min(now - lastFrame, 1.0 / 3);
            lastFrame = now;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour m in list)
            {
                if (m.on && !m.started && !m.dead)
                {
                    m.started = true;
                    if (Msg(m, "Start") is IEnumerator e) StartCoroutine(m, e, "Start");
                }
            }
            // Unlike Unity, no FixedUpdate or OnGUI is ever sent. Start, Update and LateUpdate are
            // the only per-frame messages a behaviour gets here.
            foreach (MonoBehaviour m in list) if (m.on && m.started && !m.dead) Msg(m, "Update");
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.due > Time.time || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                CallByName(i.owner, i.method, false, null);
            }
            foreach (Coroutine c in coroutines.ToArray()) if (!c.done && !c.endOfFrame && Ready(c)) Step(c);
            foreach (MonoBehaviour m in list) if (m.on && m.started && !m.dead) Msg(m, "LateUpdate");
            foreach (Coroutine c in coroutines.ToArray()) if (!c.done && c.endOfFrame) Step(c);
            coroutines.RemoveAll(c => c.done);
            while (pendingDestroy.Count > 0)
            {
                Object[] d = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in d) DestroyNow(o, true);
            }
            if (pendingScene == null) return;
            try { LoadNow(); }
            catch (Exception e) { Report(e); }
        }

        /// <summary>Frames for that long in real time, about 60 a second; stops early on Application.Quit.</summary>
        public static void Run(float seconds)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.Elapsed.TotalSeconds < seconds && !quitRequested)
            {
                double next = sw.Elapsed.TotalSeconds + 1.0 / 60;
                Frame();
                double left = Math.Min(next, seconds) - sw.Elapsed.TotalSeconds;
                if (left > 0) Thread.Sleep(TimeSpan.FromSeconds(left));
            }
        }

        /// <summary>What a native SDK's UnitySendMessage does: calls METHOD on the components of the active object OBJECT. Null on success, else the error text (also printed).</summary>
        public static string Send(string objectName, string method, string arg)
        {
            GameObject go = FindActive(objectName, g => true);
            if (go == null) return Print("SendMessage: no active object '" + objectName + "'");
            bool any = false;
            foreach (Component c in go.comps.ToArray())
            {
                MethodInfo m = c is MonoBehaviour ? FindMethod(c.GetType(), method, arg != null) : null;
                if (m == null) continue;
                any = true;
                try
                {
                    ParameterInfo[] ps = m.GetParameters();
                    object[] args = new object[ps.Length];
                    if (ps.Length == 1)
                    {
                        Type t = ps[0].ParameterType;
                        if (arg == null) args[0] = ps[0].HasDefaultValue ? ps[0].DefaultValue : t == typeof(string) ? "" : null;
                        else if (t == typeof(GameObject)) args[0] = FindActive(arg, g => true) ?? new GameObject(arg) { placeholder = true };
                        else args[0] = t == typeof(string) || t == typeof(object) ? arg : Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
                    }
                    m.Invoke(c, args);
                }
                catch (Exception e) { return Report(e); }
            }
            return any ? null : Print("SendMessage " + method + " has no receiver!");
        }

        /// <summary>Sends OnClick to the active object NAME (a name or a path end), as a tap through UICamera does. False when there is none or its colliders are off.</summary>
        public static bool Click(string name)
        {
            GameObject go = FindActive(name, g => true);
            if (go == null) return false;
            Collider[] cols = go.comps.OfType<Collider>().ToArray();
            if (cols.Length > 0 && !cols.Any(c => c.enabled)) return false;
            UICamera.currentCamera = UICamera.mainCamera;
            Message(go, "OnClick", false, null);
            UICamera.currentCamera = null;
            return true;
        }

        /// <summary>The screen as text: each active object holding an enabled label, sprite, texture, input or slider, with its path and value(s).</summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject r in roots.ToArray()) ShowTree(r, "", sb);
            return sb.ToString();
        }

        static void ShowTree(GameObject g, string path, StringBuilder sb)
        {
            if (!g.activeInHierarchy) return;
            if (!g.frame) path = path.Length == 0 ? g.name : path + "/" + g.name;
            List<string> vals = new List<string>();
            foreach (Component c in g.comps)
            {
                if (c is Behaviour b && !b.enabled) continue;
                if (c is UILabel l) vals.Add(l.text);
                else if (c is UISprite s) vals.Add(s.spriteName);
                else if (c is UITexture t) vals.Add(t.mainTexture == null ? "" : t.mainTexture.name);
                else if (c is UIInput i) vals.Add(i.value);
                else if (c is UIProgressBar p) vals.Add(p.value.ToString("0.###", CultureInfo.InvariantCulture));
            }
            if (vals.Count > 0) sb.Append(path).Append(": ").Append(string.Join(" | ", vals).Replace("\n", "\\n")).Append('\n');
            foreach (Transform k in g.transform.kids.ToArray()) ShowTree(k.gameObject, path, sb);
        }

        /// <summary>Destroys every object at once and clears the engine's state, for tests.</summary>
        public static void Reset()
        {
            foreach (GameObject r in roots.ToArray()) Kill(r, false);
            roots.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            messages.Clear();
            Resources.cache.Clear();
            pendingScene = null;
            quitRequested = false;
            Time.time = 0;
            Time.frameCount = 0;
            lastFrame = -1;
            UICamera.currentCamera = null;
            UICamera.blank = null;
            PlayerPrefs.Reload();
        }

        // ---- life cycle ----

        internal static object Msg(MonoBehaviour m, string name)
        {
            MethodInfo mi = Lookup(m.GetType(), name);
            if (mi == null) return null;
            try { return mi.Invoke(m, null); }
            catch (Exception e) { Report(e); return null; }
        }

        static MethodInfo Lookup(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo mi)) return mi;
            for (Type t = type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                mi = t.GetMethod(name, All, null, Type.EmptyTypes, null);
            return messages[(type, name)] = mi;
        }

        /// <summary>Awake on first activation, then OnEnable/OnDisable as active-and-enabled changes.</summary>
        internal static void Refresh(MonoBehaviour m)
        {
            if (m.dead || m.go == null) return;
            if (!m.awoken && m.go.activeInHierarchy)
            {
                m.awoken = true;
                Msg(m, "Awake");
            }
            bool want = m.awoken && m._enabled && m.go.activeInHierarchy && !m.dead;
            if (want == m.on) return;
            m.on = want;
            if (!want && !m.go.activeInHierarchy) StopCoroutines(m);
            Msg(m, want ? "OnEnable" : "OnDisable");
        }

        internal static void RefreshTree(GameObject g)
        {
            foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour m) Refresh(m);
            foreach (Transform k in g.transform.kids.ToArray()) RefreshTree(k.gameObject);
        }

        internal static Component Add(GameObject go, Type t)
        {
            if (t == typeof(Transform)) return go.transform;
            if (t.IsAbstract || !typeof(Component).IsAssignableFrom(t))
            {
                Debug.LogError("AddComponent: cannot add " + t.Name);
                return null;
            }
            Component c = (Component)Activator.CreateInstance(t, true);
            c.go = go;
            go.comps.Add(c);
            if (c is MonoBehaviour m) behaviours.Add(m);
            // Unity's AddComponent never creates other objects. Here, a component added to a
            // placeholder object also gets placeholder children for its empty public fields, and
            // the components on those children are filled the same way in turn.
            if (go.placeholder) Fill(c);
            if (c is MonoBehaviour mb) Refresh(mb);
            return c;
        }

        /// <summary>Fields the scenes leave empty, as "Class.field": the game sets them at run time and reads null as "not yet".</summary>
        static readonly HashSet<string> unsetFields = new HashSet<string> { "UiTopBar.starReward" };

        /// <summary>Blank scene content: null public GameObject/Transform/component fields get a placeholder child named after the field;
        /// null arrays of them get three placeholder children named after the field and index, other null arrays become empty.</summary>
        static void Fill(Component c)
        {
            GameObject go = c.gameObject;
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(c) != null
                    || unsetFields.Contains(f.DeclaringType.Name + "." + f.Name)) continue;
                Type t = f.FieldType;
                object v = null;
                if (t.IsArray)
                {
                    Type e = t.GetElementType();
                    bool blank = e == typeof(GameObject) || e == typeof(Transform) || typeof(Component).IsAssignableFrom(e) && !e.IsAbstract;
                    Array a = Array.CreateInstance(e, blank ? 3 : 0);
                    for (int i = 0; i < a.Length; i++) a.SetValue(Make(go, e, f.Name + i), i);
                    v = a;
                }
                else if (typeof(Component).IsAssignableFrom(t) && t != typeof(Transform))
                {
                    for (Transform p = go.transform.parent; v == null && p != null; p = p.parent) v = p.gameObject.Get(t);
                    if (v == null && !t.IsAbstract) v = Make(go, t, f.Name);
                }
                else if (t == typeof(GameObject) || t == typeof(Transform)) v = Make(go, t, f.Name);
                if (v != null) f.SetValue(c, v);
            }
        }

        /// <summary>A placeholder child named after a field, as the field's type: GameObject, Transform or a component.</summary>
        static object Make(GameObject go, Type t, string name)
        {
            GameObject g = Child(go, name);
            return t == typeof(GameObject) ? g : t == typeof(Transform) ? g.transform : Add(g, t);
        }

        /// <summary>The child sits in a frame object of its own (left out of paths), as scene objects sit in containers: code that
        /// hides or fills a field's parent then touches that frame, not the owner.</summary>
        static GameObject Child(GameObject parent, string name, bool frame = true)
        {
            GameObject g = new GameObject(frame ? name + "(frame)" : name, true) { placeholder = true, layer = parent.layer, frame = frame };
            g.transform._parent = parent.transform;
            parent.transform.kids.Add(g.transform);
            return frame ? Child(g, name, false) : g;
        }

        /// <summary>A blank asset of a type: a placeholder prefab (not in the scene) for GameObject and components, else an empty object with that name.</summary>
        internal static Object Blank(Type t, string name)
        {
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                GameObject g = new GameObject(name, true) { placeholder = true };
                return t == typeof(GameObject) ? g : (Object)g.GetComponent(t);
            }
            Object o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }

        // ---- destroy ----

        internal static void Destroy(Object o)
        {
            if (!(o is null) && !o.dead && !pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }

        static void DestroyNow(Object o, bool callbacks)
        {
            if (o.dead) return;
            // Destroying a Transform does nothing here and prints no message, whereas Unity
            // refuses it with an error. An object that is neither a GameObject nor a component is
            // only marked dead.
            if (o is GameObject g)
            {
                Transform p = g.transform._parent;
                if (p != null) p.kids.Remove(g.transform); else roots.Remove(g);
                Kill(g, callbacks);
            }
            else if (o is Component c && !(c is Transform))
            {
                End(c, callbacks);
                c.go.comps.Remove(c);
            }
            else if (!(o is Transform)) o.dead = true;
        }

        static void Kill(GameObject g, bool callbacks)
        {
            foreach (Component c in g.comps.ToArray()) End(c, callbacks);
            foreach (Transform k in g.transform.kids.ToArray()) Kill(k.gameObject, callbacks);
            g.transform.kids.Clear();
            g.dead = true;
        }

        static void End(Component c, bool callbacks)
        {
            if (c is MonoBehaviour m)
            {
                if (callbacks && m.on) Msg(m, "OnDisable");
                if (callbacks && m.awoken) Msg(m, "OnDestroy");
                m.on = false;
                behaviours.Remove(m);
                invokes.RemoveAll(i => i.owner == m);
                StopCoroutines(m);
            }
            c.dead = true;
        }

        // ---- scenes ----

        internal static void LoadLevel(string name)
        {
            // Unity loads a scene's saved objects from the build. Here a scene is a non-abstract
            // MonoBehaviour class named "Scene" plus the level name, matched regardless of case,
            // so LoadLevel("Main") finds a class SceneMain. At the end of a Frame, after its
            // destroys, every root not kept is replaced by one new root carrying that class.
            string want = "Scene" + name;
            Type t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                .FirstOrDefault(x => string.Equals(x.Name, want, StringComparison.OrdinalIgnoreCase) && typeof(MonoBehaviour).IsAssignableFrom(x) && !x.IsAbstract);
            if (t == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = t;
            pendingLevel = name;
        }

        static void LoadNow()
        {
            Type t = pendingScene;
            pendingScene = null;
            foreach (GameObject r in roots.ToArray()) if (!r.keep) DestroyNow(r, true);
            CreateRoot(pendingLevel).AddComponent(t);
        }

        // ---- calls by name ----

        /// <summary>The method NAME on the type or its bases, public or not: with an argument a one-parameter one first, else a parameterless one first.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            List<MethodInfo> ms = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                ms.AddRange(t.GetMethods(All).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod));
            return ms.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? ms.FirstOrDefault();
        }

        internal static object CallByName(MonoBehaviour target, string name, bool withArg, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, withArg);
            if (m == null)
            {
                Debug.LogError("Trying to call method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { withArg ? arg : ps[0].HasDefaultValue ? ps[0].DefaultValue : null };
            try { return m.Invoke(target, args); }
            catch (Exception e) { Report(e); return null; }
        }

        internal static void Message(GameObject go, string name, bool withArg, object arg)
        {
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour m && FindMethod(m.GetType(), name, withArg) != null) CallByName(m, name, withArg, arg);
        }

        internal static void AddInvoke(MonoBehaviour m, string name, float time, float repeat)
        {
            if (FindMethod(m.GetType(), name, false)?.GetParameters().Length != 0)
            {
                Debug.LogError("Trying to Invoke method: " + m.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { owner = m, method = name, due = Time.time + time, repeat = repeat });
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (m.go == null || !m.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = m, routine = routine, method = method };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour m) { foreach (Coroutine c in coroutines) if (c.owner == m) c.done = true; }

        static bool Ready(Coroutine c)
        {
            if (c.frame > Time.frameCount) return false;
            if (c.wait is WWW w) return w.isDone;
            if (c.wait is Coroutine k) return k.done;
            return c.until <= 0 || Time.time >= c.until;
        }

        static void Step(Coroutine c)
        {
            c.wait = null;
            c.until = 0;
            c.endOfFrame = false;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                Report(e);
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            c.frame = Time.frameCount + 1;
            if (y is WaitForSeconds s) c.until = Time.time + Math.Max(s.seconds, 1e-6f);
            else if (y is WaitForEndOfFrame) c.endOfFrame = true;
            else if (y is WWW || y is Coroutine) c.wait = y;
            else if (y is IEnumerator e)
            {
                Coroutine k = new Coroutine { owner = c.owner, routine = e };
                coroutines.Add(k);
                Step(k);
                c.wait = k;
            }
        }

        // ---- clone ----

        /// <summary>Instantiate: deep copy of the object's tree with its components; fields are copied, references into the tree point to the copies.</summary>
        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object o = (Object)Activator.CreateInstance(original.GetType(), true);
                foreach (FieldInfo f in Fields(original.GetType())) f.SetValue(o, f.GetValue(original));
                o.name = original.name + "(Clone)";
                return o;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<object, object> kv in map.ToArray())
            {
                if (!(kv.Key is Component from) || from is Transform) continue;
                // Unlike Unity, which copies only serialized fields, every instance field is
                // copied here, private ones included. Delegates and dictionaries are the
                // exception: they keep whatever the new instance's constructor gave them.
                foreach (FieldInfo f in Fields(from.GetType()))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(IDictionary).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(kv.Value, Remap(f.GetValue(from), map));
                }
            }
            if (parent != null)
            {
                copy.transform._parent = parent;
                parent.kids.Add(copy.transform);
            }
            else
            {
                copy.asset = false;
                roots.Add(copy);
            }
            RefreshTree(copy);
            return (Object)map[original];
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All)) yield return f;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name, true) { active = src.active, placeholder = src.placeholder, frame = src.frame, tag = src.tag, layer = src.layer };
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localScale = src.transform.localScale;
            foreach (Component c in src.comps)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.comps.Add(n);
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                if (n is MonoBehaviour m) behaviours.Add(m);
                map[c] = n;
            }
            foreach (Transform k in src.transform.kids)
            {
                GameObject kc = CopyTree(k.gameObject, map);
                kc.transform._parent = g.transform;
                g.transform.kids.Add(kc.transform);
            }
            return g;
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out object r) ? r : v;
            if (v is Array a && !a.GetType().GetElementType().IsPrimitive)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) n.Add(Remap(x, map));
                return n;
            }
            return v;
        }

        // ---- lookups and reports ----

        /// <summary>The last active object (depth first from the roots) whose name or path end is NAME and that matches.</summary>
        internal static GameObject FindActive(string name, Func<GameObject, bool> match)
        {
            GameObject found = null;
            void Walk(GameObject g, string path)
            {
                if (!g.activeInHierarchy) return;
                if (!g.frame) path = path == null ? g.name : path + "/" + g.name;
                if (!g.frame && match(g) && (name == null || g.name == name || path == name || path.EndsWith("/" + name))) found = g;
                foreach (Transform k in g.transform.kids.ToArray()) Walk(k.gameObject, path);
            }
            foreach (GameObject r in roots.ToArray()) Walk(r, null);
            return found;
        }

        /// <summary>Prints an exception from game code as one line, with its message and its top frame in game code.</summary>
        internal static string Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            StackFrame[] fs = new StackTrace(e, false).GetFrames();
            MethodBase top = fs.Select(f => f.GetMethod()).FirstOrDefault(m => m?.DeclaringType != null && m.DeclaringType.Assembly != typeof(object).Assembly
                && m.DeclaringType.Assembly != typeof(EngineHost).Assembly) ?? fs.FirstOrDefault()?.GetMethod();
            return Print("Exception: " + e.GetType().Name + ": " + e.Message + (top == null ? "" : " at " + top.DeclaringType?.Name + "." + top.Name));
        }

        static string Print(string line)
        {
            Console.Out.WriteLine(line);
            return line;
        }
    }
}
