/*
 * Stand-in for the Unity engine's object model: Object (with Unity's null), GameObject,
 * Component, Transform, Behaviour and MonoBehaviour, and Host, the host's handle that runs frames
 * and loads scenes from its table. Messages (Awake, OnEnable, Start, Update, OnTriggerEnter2D) are
 * found by name, as Unity does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string mName;
        public virtual string name { get { return mName; } set { mName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && destroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { if (obj != null) Host.pendingDestroy.Add(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            // Unity accepts only root objects here. This stub instead marks the root of whatever
            // object it is given, so that object's whole hierarchy survives scene loads.
            go.transform.root.gameObject.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.objects)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t) return t;
            return null;
        }
        public static T Instantiate<T>(T original) where T : Object { return Host.Clone(original, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Host.Clone(original, t => { t.position = position; t.rotation = rotation; });
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool mActive = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name = "GameObject") : this(name, true) { }
        internal GameObject(string name, bool active)
        {
            this.name = name;
            mActive = active;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.objects.Add(this);
        }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActive; } }
        public bool activeInHierarchy { get { return mActive && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Host.FillSerializedLists(c);
            Host.Register(c);
            if (!Host.loading && activeInHierarchy) Host.Activate(c);
            return c;
        }
        public T GetComponent<T>() { foreach (Component c in components) if (c is T t && !c.destroyed) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }

        public void SetActive(bool value)
        {
            if (mActive == value) return;
            bool was = activeInHierarchy;
            mActive = value;
            // Deactivating sends no OnDisable, unlike Unity. Reactivating sends OnEnable again
            // through ActivateTree, except while a scene or a clone is being built.
            if (!was && activeInHierarchy && !Host.loading) Host.ActivateTree(this);
        }
        public void SendMessage(string methodName)
        {
            // A name that no component defines is skipped silently. Unity's default options log an
            // error when no receiver is found.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b) Host.Send(b, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        internal Component CloneShallow() { return (Component)MemberwiseClone(); }
        internal virtual void OnActivated() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled sends neither OnEnable nor OnDisable here, as Unity does.
        /// </summary>
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Pending { target = this, method = methodName, time = time }); }
        public void CancelInvoke() { Host.invokes.RemoveAll(p => p.target == (object)this); }
        public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(p => p.target == (object)this && p.method == methodName); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    /// <summary>
    /// The seconds are dropped, and MonoBehaviour here has no StartCoroutine to wait on them.
    /// </summary>
    public class WaitForSeconds { public WaitForSeconds(float seconds) { } }

    public class Transform : Component
    {
        Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        Quaternion mLocalRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }
        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value.Normalized(); } }
        public Transform parent { get { return mParent; } set { SetParent(value, true); } }
        public Transform root { get { return mParent is null ? this : mParent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (mParent is object) mParent.children.Remove(this);
            mParent = p;
            if (p is object) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (!was && gameObject.activeInHierarchy && !Host.loading) Host.ActivateTree(gameObject);
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 lossyScale
        {
            get { return mParent is null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); }
        }
        public Vector3 position
        {
            get { return mParent is null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent is null ? value : mParent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return mParent is null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { localRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value.Normalized(); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return mLocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
    }

    /// <summary>The host's handle on the stand-in: the scene table, the frame step and scene loads.</summary>
    public static class Host
    {
        internal class Pending { public object target; public string method; public float time; }
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string CurrentScene { get; private set; }
        public static int FrameCount { get; private set; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool loading;
        internal static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Live objects, in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }

        /// <summary>Live components of a type, active or not.</summary>
        public static List<T> All<T>() { return Objects.SelectMany(o => o.components.OfType<T>()).ToList(); }

        /// <summary>Destroys every object, kept ones included, and forgets pending work.</summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.ToArray()) Kill(go);
            objects.Clear(); behaviours.Clear(); invokes.Clear(); pendingDestroy.Clear();
            Physics2D.Clear();
            pendingScene = null; CurrentScene = null; FrameCount = 0;
            Input.Clear();
        }

        /// <summary>Unloads the scene at once (kept objects stay) and builds the named one from the table.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.transform.root.gameObject.keep) Kill(go);
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            invokes.RemoveAll(p => ((Object)p.target).destroyed);
            Physics2D.Clear();
            CurrentScene = name;
            var before = new HashSet<GameObject>(objects);
            loading = true;
            try { Scenes[name](); }
            finally { loading = false; }
            foreach (GameObject go in objects.ToArray())
                if (!before.Contains(go) && go.transform.parent is null && go.activeInHierarchy) ActivateTree(go);
        }

        /// <summary>Runs one frame: input events, physics and triggers, Start, the host's own event
        /// (a button press), Update, invokes, clips, then destroys and scene loads.</summary>
        public static void Step(Action uiEvent = null)
        {
            FrameCount++;
            Input.DispatchTouches();
            Physics2D.Step(Time.deltaTime);
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour b in list)
                if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            uiEvent?.Invoke();
            // Only Start and Update are sent each frame; LateUpdate and FixedUpdate are never
            // called in this stub.
            foreach (MonoBehaviour b in list)
                if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            foreach (Pending p in invokes.ToArray())
            {
                p.time -= Time.deltaTime;
                if (p.time > 0) continue;
                invokes.Remove(p);
                if (!((Object)p.target).destroyed) Send((MonoBehaviour)p.target, p.method);
            }
            foreach (Animator a in Animator.all.ToArray()) a.Advance(Time.deltaTime);
            foreach (Object o in pendingDestroy.ToArray())
            {
                if (o is GameObject go) Kill(go);
                else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
            }
            pendingDestroy.Clear();
            Input.EndFrame();
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        /// <summary>
        /// Killing an object sends neither OnDisable nor OnDestroy, unlike Unity. Its components
        /// are only flagged as destroyed; the whole subtree is also flagged.
        /// </summary>
        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform t in go.transform.children.ToArray()) Kill(t.gameObject);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b) behaviours.Add(b);
            Physics2D.Register(c);
            if (c is Animator a) Animator.all.Add(a);
        }

        /// <summary>Unity's serializer leaves public List and array fields empty, not null.</summary>
        internal static void FillSerializedLists(Component c)
        {
            if (!(c is MonoBehaviour)) return;
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        internal static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Activate(c);
            foreach (Transform t in go.transform.children.ToArray()) ActivateTree(t.gameObject);
        }

        internal static void Activate(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            c.OnActivated();
            if (!(c is MonoBehaviour b)) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        /// <summary>Calls a message method (any access, declared anywhere up the class chain), as Unity does.</summary>
        public static void Send(MonoBehaviour target, string method, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                methods[(type, method)] = m;
            }
            if (m != null) Call(target, m, m.GetParameters().Length == 0 ? null : args);
        }

        /// <summary>Calls a script's method; as in Unity, an exception in it is logged and the frame goes on.</summary>
        public static void Call(Component target, MethodInfo method, object[] args = null)
        {
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Console.WriteLine($"[exception] {e.InnerException.GetType().Name}: {e.InnerException.Message}\n{e.InnerException.StackTrace}"); }
        }

        internal static T Clone<T>(T original, Action<Transform> place) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var made = new List<Component>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy;
            try
            {
                copy = CloneTree(src, map, made);
                foreach (Component c in made) Remap(c, map);
                place?.Invoke(copy.transform);
            }
            finally { loading = wasLoading; }
            if (!loading && copy.activeInHierarchy) ActivateTree(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> made)
        {
            var go = new GameObject(src.name, src.activeSelf) { tag = src.tag, layer = src.layer };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                // MemberwiseClone copies every field, private and non-serialized ones included.
                // Unity's Instantiate copies only serialized fields, so the two can differ in a
                // clone's private state.
                Component n = c.CloneShallow();
                n.gameObject = go;
                n.destroyed = false;
                if (n is MonoBehaviour b) { b.awoken = false; b.started = false; }
                go.components.Add(n);
                Register(n);
                map[c] = n;
                made.Add(n);
            }
            foreach (Transform t in src.transform.children)
            {
                GameObject child = CloneTree(t.gameObject, map, made);
                child.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    // As in Unity, a reference to something inside the copied hierarchy is
                    // redirected to its copy. Other plain class objects are shared with the
                    // original rather than duplicated.
                    if (v is Object o) { if (map.TryGetValue(o, out Object n)) f.SetValue(c, n); }
                    else if (v is Array arr)
                    {
                        Array copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object n)) copy.SetValue(n, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && v.GetType().IsGenericType)
                    {
                        IList copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object n) ? n : e);
                        f.SetValue(c, copy);
                    }
                }
        }
    }
}
