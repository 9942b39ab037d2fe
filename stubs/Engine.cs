// Stand-in for the Unity engine (not Unity's code): game objects, components, Instantiate/Destroy
// and the player loop (Awake, OnEnable, Start, mouse events, Update, coroutines, end-of-frame
// destroy and scene loads), driven frame by frame by the host through PlayerLoop.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool destroyed;
        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override string ToString() { return name; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !PlayerLoop.destroyQueue.Contains(obj)) PlayerLoop.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) { return PlayerLoop.Clone(original); }

        /// <summary>
        /// Unity applies the rotation to the clone; this stub ignores the rotation argument and
        /// sets only the position.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)PlayerLoop.Clone(original);
            GameObject go = copy as GameObject ?? (copy as Component).gameObject;
            go.transform.position = position;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true, awoken, live;
        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; PlayerLoop.Refresh(gameObject); }
        }
    }

    public class Coroutine
    {
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal int resumeFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal bool started;

        /// <summary>
        /// Unity refuses to start a coroutine on an inactive object and logs an error; this stub
        /// starts it regardless and runs it to its first yield.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.stack.Push(routine);
            coroutines.Add(c);
            PlayerLoop.Step(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)PlayerLoop.Method(GetType(), methodName).Invoke(this, null));
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isPrefab, keepOnLoad;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            isPrefab = PlayerLoop.buildingPrefab > 0;
            if (!isPrefab) PlayerLoop.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            PlayerLoop.Refresh(this);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            PlayerLoop.Refresh(this);
            return c;
        }

        /// <summary>Reaches every MonoBehaviour's method of that name, private ones too, enabled or not.</summary>
        public void SendMessage(string methodName)
        {
            // Unity by default logs an error when no script on the object has the method; here a
            // missing method is skipped without a message.
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c is MonoBehaviour ? PlayerLoop.Method(c.GetType(), methodName) : null;
                if (m != null && !c.destroyed) PlayerLoop.Call(c, m);
            }
        }

        /// <summary>Active objects only.</summary>
        public static GameObject Find(string name)
        {
            // Unity's GameObject.Find also accepts a path such as "Parent/Child"; this stub
            // compares the whole string to each object's own name.
            return PlayerLoop.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; internal set; }
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        /// <summary>Parents add their position only: rotation and scale do not carry to children.</summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform root { get { return parent == null ? this : parent.root; } }

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
            PlayerLoop.Refresh(gameObject);
        }

        /// <summary>
        /// Unity's Transform.Find also follows slash-separated paths; this stub looks only at
        /// direct children, by exact name.
        /// </summary>
        public Transform FindChild(string n) { return children.FirstOrDefault(c => c.name == n && !c.destroyed); }

        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    /// <summary>Runs the frames. The host calls Frame; scenes, prefabs and input are set through the other stand-ins.</summary>
    public static class PlayerLoop
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static int buildingPrefab;
        internal static bool loading;
        static int frameCount;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Called for an exception that a script throws: Unity logs it and goes on with the frame.</summary>
        public static Action<Exception> OnException = e => Console.WriteLine("Exception: " + e.GetBaseException().GetType().Name + ": " + e.GetBaseException().Message);

        internal static MethodInfo Method(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out MethodInfo m))
            {
                for (Type k = t; k != null && m == null; k = k.BaseType)
                    m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(t, name)] = m;
            }
            return m;
        }

        internal static object Call(object target, MethodInfo m, params object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { OnException(e.InnerException); return null; }
        }

        static void Send(MonoBehaviour b, string name)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return;
            if (Call(b, m) is IEnumerator routine) b.StartCoroutine(routine);
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToList())
                foreach (GameObject g in Subtree(c.gameObject)) yield return g;
        }

        /// <summary>Awake and OnEnable for behaviours that have become live; a deactivated object's coroutines stop.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go == null || go.isPrefab || loading) return;
            foreach (GameObject g in Subtree(go).ToList())
            {
                bool active = g.activeInHierarchy;
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (active && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
                    bool live = active && b.m_Enabled && !b.destroyed;
                    if (live && !b.live) { b.live = true; Send(b, "OnEnable"); }
                    else if (!live && b.live) { b.live = false; if (!active) b.coroutines.Clear(); }
                }
            }
        }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.live && !b.destroyed).ToList();
        }

        /// <summary>Starts the scene loaded by SceneManager.LoadScene and runs one frame of dt seconds.</summary>
        public static void Frame(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            frameCount++;
            SceneManagement.SceneManager.ApplyPending();

            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }

            // Unity also sends OnMouseDown for 3D colliders, as well as other mouse messages such
            // as OnMouseUp; this stub only raycasts 2D colliders and only sends OnMouseDown.
            if (Input.GetMouseButtonDown(0) && Camera.main != null)
            {
                Collider2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider;
                if (hit != null && hit.gameObject.layer != 2) hit.gameObject.SendMessage("OnMouseDown");
            }

            foreach (MonoBehaviour b in Live()) if (b.live && !b.destroyed) Send(b, "Update");

            foreach (MonoBehaviour b in Live())
                foreach (Coroutine c in b.coroutines.ToList())
                    if (b.live && !b.destroyed && b.coroutines.Contains(c) && frameCount >= c.resumeFrame && Time.time >= c.resumeAt - 1e-5f)
                        Step(c);

            EndOfFrame();
            Input.EndFrame();
        }

        internal static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                // Unity logs an error when asked to destroy a Transform; here such a request is
                // dropped without a message.
                if (o is GameObject go) Remove(go);
                else if (o is Component c && !(c is Transform)) { c.destroyed = true; c.gameObject.components.Remove(c); }
            }
        }

        /// <summary>
        /// Unity calls OnDisable and OnDestroy on the scripts of a destroyed object; this stub only
        /// marks them destroyed and calls neither.
        /// </summary>
        internal static void Remove(GameObject go)
        {
            foreach (GameObject g in Subtree(go).ToList())
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        internal static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { OnException(e); c.stack.Clear(); break; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.resumeFrame = frameCount + 1;
                // Unity waits for a yielded Coroutine, such as one from StartCoroutine, to finish.
                // Here any yielded value other than an IEnumerator or WaitForSeconds, including a
                // Coroutine, only waits until the next frame.
                c.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0;
                return;
            }
        }

        /// <summary>Builds a prefab: its objects get no Awake, Start or Update until cloned.</summary>
        internal static GameObject BuildPrefab(Func<GameObject> build)
        {
            buildingPrefab++;
            try { return build(); }
            finally { buildingPrefab--; }
        }

        /// <summary>Clones an object with its children and components; references inside it point into the clone.</summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    foreach (FieldInfo f in Fields(from.GetType()))
                        f.SetValue(pair.Value, Map(f.GetValue(from), map));
            Refresh(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) { copy.transform.parent = parent; parent.children.Add(copy.transform); }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>What Unity serializes: public fields.</summary>
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            // Unity also serializes private fields marked SerializeField and copies nested
            // serializable classes by value. This stub copies public fields only, and plain
            // reference objects other than arrays and generic lists stay shared between original
            // and clone.
            for (Type k = t; k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static object Map(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is EventDelegate d) return d.callback != null ? d : new EventDelegate((MonoBehaviour)Map(d.target, map), d.methodName, d.parameters?.Select(p => Map(p, map)).ToArray());
            if (v is Array a && !(v is string))
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) n.Add(Map(e, map));
                return n;
            }
            return v;
        }

        /// <summary>Every object of the loaded scenes, for the host's own lookups.</summary>
        public static IEnumerable<GameObject> All { get { return objects.Where(g => !g.destroyed).ToList(); } }
    }
}
