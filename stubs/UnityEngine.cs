// Stand-in for the Unity engine's object model and player loop: objects, components, the life cycle
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationPause/Quit), coroutines on
// scaled game time, Instantiate and scene switches. Only what the game's scripts call; no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = Engine.CloneTree(source, parent, map);
            copy.name = source.name + "(Clone)";
            Engine.Activate(copy);
            return (T)map[original];
        }

        /// <summary>
        /// Here the whole tree is disabled, hears OnDestroy and leaves the scene at once, and a
        /// destroyed object still compares unequal to null. In Unity, destruction waits until after
        /// the current Update loop, and a destroyed object compares equal to null.
        /// </summary>
        public static void Destroy(GameObject obj) { Engine.DestroyTree(obj); }

        /// <summary>
        /// Here it gives only the name, while Unity's ToString adds the type in parentheses after
        /// the name.
        /// </summary>
        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self_active = true;
        internal bool destroyed;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            SetTransform(new Transform());
            Engine.Register(this);
        }

        internal void SetTransform(Transform t)
        {
            if (transform != null)
            {
                t.parent_field = transform.parent_field;
                t.children.AddRange(transform.children);
                foreach (Transform c in t.children) c.parent_field = t;
                if (t.parent_field != null) t.parent_field.children[t.parent_field.children.IndexOf(transform)] = t;
                t.localPosition = transform.localPosition;
                t.eulerAngles = transform.eulerAngles;
                t.localScale = transform.localScale;
            }
            t.gameObject = this;
            t.name = name;
            transform = t;
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return self_active; } }
        public bool activeInHierarchy
        {
            get { return self_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == self_active) return;
            if (value)
            {
                self_active = true;
                Engine.Activate(this);
            }
            else
            {
                Engine.Deactivate(this);
                self_active = false;
            }
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            if (type.IsInstanceOfType(transform)) return transform;
            return components.FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return new Component[] { transform }.Concat(components).OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.name = name;
            if (c is Transform t)
            {
                SetTransform(t);
                return t;
            }
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !Engine.building && activeInHierarchy && Engine.Contains(this)) Engine.Wake(mb);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Here it is a plain property: setting it calls neither OnEnable nor OnDisable, as Unity
        /// does for a script on an active object. It only gates Start and Update in Engine.Frame
        /// and the OnEnable call in Wake.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class Transform : Component
    {
        internal Transform parent_field;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 eulerAngles { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// Here these are fixed world axes that ignore eulerAngles, unlike Unity, where they turn
        /// with the transform's rotation.
        /// </summary>
        public Vector3 up { get { return Vector3.up; } }
        public Vector3 right { get { return Vector3.right; } }
        public Transform parent { get { return parent_field; } set { SetParent(value); } }

        public Vector3 position
        {
            // Here only parent offsets are added; parent rotation and scale are ignored, unlike
            // Unity, which applies both.
            get { return parent_field == null ? localPosition : parent_field.position + localPosition; }
            set { localPosition = parent_field == null ? value : value - parent_field.position; }
        }

        /// <summary>
        /// Here localPosition is kept, so the world position moves with the new parent. Unity's
        /// SetParent(p) and the parent setter keep the world position instead and change
        /// localPosition.
        /// </summary>
        public void SetParent(Transform p)
        {
            parent_field?.children.Remove(this);
            parent_field = p;
            p?.children.Add(this);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
    }

    public class RectTransform : Transform { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resume_time;
        internal int resume_frame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enable_called, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null));
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines) co.done = true;
            coroutines = new List<Coroutine>();
        }
    }

    public class ScriptableObject : Object { }
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo { }

    /// <summary>The player loop: scenes registered by the host, the frames and the life cycle.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        /// <summary>Script execution order of the project settings: a lower number runs first.</summary>
        public static Func<Type, int> ExecutionOrder = t => 0;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        static string pending_scene;
        internal static AsyncOperation pending_async;
        public static int frameCount { get; private set; }
        public static bool quitRequested { get; internal set; }
        public static string sceneName { get; private set; }
        /// <summary>How many scenes were loaded, a scene loading itself again included.</summary>
        public static int loadCount { get; private set; }
        public static int loadFrame { get; private set; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }
        internal static bool Contains(GameObject go) { return objects.Contains(go); }
        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>Takes an object out of the scene: it is a prefab that Instantiate copies.</summary>
        public static void MakePrefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform c in go.transform.children) MakePrefab(c.gameObject);
        }

        /// <summary>Starts afresh at a scene: a new run of the player with a clean clock.</summary>
        public static void Start(string scene)
        {
            Unload();
            Time.Reset();
            frameCount = 0;
            quitRequested = false;
            pending_scene = null;
            pending_async = null;
            PlayerPrefs.Reload();
            Load(scene);
        }

        internal static void RequestScene(string name) { pending_scene = name; }

        static void Unload()
        {
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null) DestroyTree(go);
            objects = new List<GameObject>();
        }

        static void Load(string scene)
        {
            if (!scenes.ContainsKey(scene)) throw new ArgumentException("no scene named " + scene);
            Unload();
            sceneName = scene;
            loadCount++;
            loadFrame = frameCount;
            building = true;
            try { scenes[scene](); }
            finally { building = false; }
            foreach (MonoBehaviour mb in Ordered(objects)) Wake(mb);
        }

        static List<MonoBehaviour> Ordered(IEnumerable<GameObject> gos)
        {
            return gos.SelectMany(g => g.components.OfType<MonoBehaviour>()).OrderBy(m => ExecutionOrder(m.GetType())).ToList();
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.gameObject.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.enable_called && mb.gameObject.activeInHierarchy)
            {
                mb.enable_called = true;
                Call(mb, "OnEnable");
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToList())
                foreach (GameObject g in Tree(c.gameObject)) yield return g;
        }

        internal static void Activate(GameObject go)
        {
            if (building || !objects.Contains(go) || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in Tree(go).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                Wake(mb);
        }

        internal static void Deactivate(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in Tree(go).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                Disable(mb);
        }

        static void Disable(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            if (mb.enable_called)
            {
                mb.enable_called = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void DestroyTree(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToList())
            {
                if (g.destroyed) continue;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                g.destroyed = true;
                objects.Remove(g);
            }
            go.transform.SetParent(null);
        }

        internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var fresh = new List<Component>();
            GameObject root = CopyObject(src, parent, map, fresh);
            foreach (Component c in fresh) Remap(c, map);
            return root;
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static GameObject CopyObject(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> fresh)
        {
            var go = new GameObject(src.name);
            if (src.transform.GetType() != typeof(Transform)) go.AddComponent(src.transform.GetType());
            go.self_active = src.self_active;
            go.transform.SetParent(parent);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.eulerAngles = src.transform.eulerAngles;
            go.transform.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                // Every field is copied here, private and non-serialized ones included. Unity's
                // Instantiate copies only serialized fields, so the copy's others start from their
                // defaults there.
                var copy = (Component)memberwise.Invoke(c, null);
                copy.gameObject = go;
                if (copy is MonoBehaviour mb)
                {
                    mb.awoken = mb.enable_called = mb.started = false;
                    mb.coroutines = new List<Coroutine>();
                }
                go.components.Add(copy);
                map[c] = copy;
                fresh.Add(copy);
            }
            foreach (Transform child in src.transform.children) CopyObject(child.gameObject, go.transform, map, fresh);
            return go;
        }

        static void Remap(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object && map.TryGetValue(v, out object copy)) f.SetValue(c, copy);
                    else if (v is Object[] arr)
                    {
                        var a = (Array)arr.Clone();
                        for (int i = 0; i < a.Length; i++)
                            if (a.GetValue(i) != null && map.TryGetValue(a.GetValue(i), out object e)) a.SetValue(e, i);
                        f.SetValue(c, a);
                    }
                }
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { true }); }
            catch (TargetInvocationException e) { throw Unwrap(e); }
        }

        static Exception Unwrap(TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            return e;
        }

        /// <summary>Runs a coroutine on to its next yield and notes when it resumes.</summary>
        internal static void Step(Coroutine co)
        {
            bool more = co.routine.MoveNext();
            if (co.done) return;
            if (!more)
            {
                co.done = true;
                co.owner.coroutines.Remove(co);
                return;
            }
            co.resume_frame = frameCount + 1;
            // Any yield other than WaitForSeconds resumes on the next frame here. In Unity,
            // WaitForEndOfFrame resumes later in the same frame, and yielding a Coroutine waits
            // until that coroutine ends.
            co.resume_time = co.routine.Current is WaitForSeconds w ? Time.now + w.seconds - 1e-6 : 0;
        }

        /// <summary>One frame: the clock, Start, Update, the coroutines, then the end of the frame.</summary>
        public static void Frame()
        {
            frameCount++;
            Time.Advance();
            List<MonoBehaviour> ordered = Ordered(objects);
            foreach (MonoBehaviour mb in ordered)
            {
                if (!mb.started && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy && !mb.gameObject.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in ordered)
                if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy && !mb.gameObject.destroyed) Call(mb, "Update");
            foreach (Coroutine co in objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).SelectMany(m => m.coroutines).ToList())
            {
                if (co.done || frameCount < co.resume_frame || Time.now < co.resume_time) continue;
                Step(co);
            }
            if (pending_async != null)
            {
                pending_async.progress = 0.9f;
                if (pending_async.allowSceneActivation)
                {
                    pending_async.isDone = true;
                    pending_scene = pending_async.scene;
                    pending_async = null;
                }
            }
            if (pending_scene != null)
            {
                string next = pending_scene;
                pending_scene = null;
                Load(next);
            }
        }

        /// <summary>Quitting: every script hears OnApplicationPause and OnApplicationQuit, then PlayerPrefs is saved.</summary>
        public static void Quit()
        {
            List<MonoBehaviour> awake = Ordered(objects).Where(m => m.awoken).ToList();
            foreach (MonoBehaviour mb in awake) Call(mb, "OnApplicationPause");
            foreach (MonoBehaviour mb in awake) Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
            quitRequested = true;
        }
    }
}
