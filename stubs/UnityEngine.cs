// Stand-in for the Unity engine's scene objects, components and frame loop. No renderer, physics or
// animation: a host (the example) builds the scene in code and calls Host.Load, Host.Frame and Host.Quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return this == other as Object; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        /// <summary>
        /// Only a GameObject can be copied here, and a component passed in fails the cast; Unity's
        /// Instantiate also accepts a component and copies its whole object. The rotation argument
        /// is ignored.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Host.Clone((GameObject)original, null);
            clone.transform.position = position;
            return clone;
        }
        /// <summary>
        /// The object is removed at once, while Unity delays the destruction until the end of the
        /// frame.
        /// </summary>
        public static void Destroy(Object obj) { Host.Destroy(obj); }
        /// <summary>
        /// Keeps nothing, unlike Unity, where the object survives loading a new scene; Host.Clear
        /// destroys it along with the rest.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        /// <summary>
        /// Both finders also return components on inactive objects, unlike Unity's defaults, which
        /// skip them.
        /// </summary>
        public static Object FindObjectOfType(Type type) { return Host.Components().FirstOrDefault(type.IsInstanceOfType); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Host.Components().OfType<T>().ToArray(); }
        internal Object Copy() { return (Object)MemberwiseClone(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        /// <summary>
        /// Only flips the flag; unlike Unity, it sends no OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(need.type) == null) AddComponent(need.type);
            return Host.Attach((Component)Activator.CreateInstance(type), this);
        }
        public static GameObject Find(string name) { return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this };
            coroutine.stack.Push(routine);
            if (coroutine.Step(0f)) Host.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        YieldInstruction waiting;

        // Runs until the next yield; false once the routine has ended.
        internal bool Step(float deltaTime)
        {
            // A coroutine stops early only when its owner is destroyed. Unity also stops it when
            // the owner's object is deactivated.
            if (owner == null) return false;
            if (waiting != null && waiting.KeepWaiting(deltaTime)) return true;
            waiting = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Host.Fail(e); return false; }
                if (!more) { stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                // A yielded Coroutine is not a YieldInstruction here, so it waits one frame rather
                // than until that coroutine ends, as it would in Unity.
                waiting = top.Current as YieldInstruction;
                return true;
            }
            return false;
        }
    }

    public class YieldInstruction
    {
        internal virtual bool KeepWaiting(float deltaTime) { return false; }
    }

    public class WaitForSeconds : YieldInstruction
    {
        float left;
        public WaitForSeconds(float seconds) { left = seconds; }
        internal override bool KeepWaiting(float deltaTime) { left -= deltaTime; return left > 0f; }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// position and localPosition are separate fields that never follow each other or the
        /// parent, unlike Unity's linked values.
        /// </summary>
        public Vector3 position, localPosition, eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 forward = new Vector3(0, 0, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }
        /// <summary>
        /// Only forward changes and worldUp is ignored. Unity turns the whole rotation, whereas
        /// eulerAngles stay as they were here.
        /// </summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) { forward = (worldPosition - position).normalized; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { }
    public class SerializeField : Attribute { }

    // What Unity does around the scripts: loading the scene, the frame loop and the messages.
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static bool loaded;
        public static List<Exception> Exceptions = new List<Exception>();

        internal static IEnumerable<Component> Components() { return objects.ToList().SelectMany(g => g.components.ToList()); }

        // Ends the scene: every object is destroyed, so singletons look for the next scene's.
        public static void Clear()
        {
            loaded = false;
            foreach (GameObject g in objects.ToList()) Destroy(g);
            coroutines.Clear();
            toStart.Clear();
            Exceptions.Clear();
        }

        // Takes an object out of the scene, as a prefab that only Instantiate copies.
        public static GameObject Asset(GameObject prefab)
        {
            objects.Remove(prefab);
            return prefab;
        }

        public static void Load()
        {
            loaded = true;
            List<Component> all = Components().ToList();
            // Awake goes to every MonoBehaviour, even on inactive objects. Unity sends it only
            // once the object is first active.
            foreach (MonoBehaviour m in all.OfType<MonoBehaviour>()) Send(m, "Awake");
            toStart.AddRange(all.OfType<MonoBehaviour>());
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            foreach (MonoBehaviour m in toStart.ToList())
                if (m.destroyed) toStart.Remove(m);
                else if (m.enabled && m.gameObject.activeInHierarchy) { toStart.Remove(m); Send(m, "Start"); }
            foreach (MonoBehaviour m in Components().OfType<MonoBehaviour>())
                if (!m.destroyed && m.enabled && m.gameObject.activeInHierarchy && !toStart.Contains(m)) Send(m, "Update");
            foreach (Coroutine c in coroutines.ToList())
                if (!c.Step(Time.deltaTime)) coroutines.Remove(c);
        }

        public static void SendAll(string message, params object[] args)
        {
            foreach (MonoBehaviour m in Components().OfType<MonoBehaviour>()) Send(m, message, args);
        }

        public static void Quit()
        {
            SendAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        internal static Component Attach(Component c, GameObject g)
        {
            c.gameObject = g;
            g.components.Add(c);
            if (loaded && c is MonoBehaviour m && objects.Contains(g))
            {
                Send(m, "Awake");
                toStart.Add(m);
            }
            return c;
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.SetActive(original.activeSelf);
            clone.transform.parent = parent;
            clone.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform))) Attach((Component)c.Copy(), clone);
            for (int i = 0; i < original.transform.childCount; i++) Clone(original.transform.GetChild(i).gameObject, clone.transform);
            return clone;
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                for (int i = g.transform.childCount - 1; i >= 0; i--) Destroy(g.transform.GetChild(i).gameObject);
                foreach (Component c in g.components.ToList()) Destroy(c);
                g.transform.parent = null;
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour m && loaded) Send(m, "OnDestroy");
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                messages[(type, message)] = method;
            }
            if (method == null || target.destroyed) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
        }

        internal static void Fail(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e);
        }
    }
}
