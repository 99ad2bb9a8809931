// Stand-in for Unity (UnityEngine object model): Object, GameObject, components and transforms,
// Time, Debug and Resources. Nothing is rendered. Positions are world positions: moving a parent
// does not move its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => (T)original.Clone();
        /// <summary>
        /// Only GameObject overrides this, so instantiating any other object throws here, while
        /// Unity can also instantiate components and assets.
        /// </summary>
        internal virtual Object Clone() => throw new NotSupportedException(GetType().Name);

        /// <summary>
        /// Takes effect at once, where Unity delays destruction until after the current Update
        /// loop; OnDestroy is never called here, unlike Unity.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj)
                obj.OnDestroyed();
        }
        internal virtual void OnDestroyed() => destroyed = true;
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene)
                EngineHost.scene.Add(this);
        }

        /// <summary>
        /// Only sets the flag, while Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null)
                    AddComponent(r.m_Type0);
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            if (c is Transform t)
            {
                // A RectTransform takes the place of the plain Transform, as in Unity.
                transform.MoveTo(t);
                components[0] = t;
                transform = t;
                return t;
            }
            components.Add(c);
            if (c is MonoBehaviour b)
                EngineHost.Call(b, "Awake");
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Depth first, this object first, active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default(T);
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null)
                    found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public static GameObject Find(string name) => EngineHost.scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>
        /// The copy has a Transform only and no parent: components and children are not copied,
        /// while Unity's Instantiate clones the whole hierarchy with its components.
        /// </summary>
        internal override Object Clone()
        {
            GameObject copy = new GameObject(name + "(Clone)");
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            copy.activeSelf = activeSelf;
            return copy;
        }

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            foreach (Component c in components)
                c.destroyed = true;
            foreach (Transform child in transform.children.ToList())
                child.gameObject.OnDestroyed();
            transform.SetParent(null);
            EngineHost.scene.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position = Vector3.zero;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public void SetAsFirstSibling()
        {
            if (parent == null)
                return;
            parent.children.Remove(this);
            parent.children.Insert(0, this);
        }

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

        internal void MoveTo(Transform other)
        {
            other.position = position;
            other.rotation = rotation;
            other.localScale = localScale;
            other.parent = parent;
            if (parent != null)
                parent.children[parent.children.IndexOf(this)] = other;
            foreach (Transform child in children)
                child.parent = other;
            other.children.AddRange(children);
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 offsetMin, offsetMax, anchoredPosition, sizeDelta;

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal)
                sizeDelta.x = size;
            else
                sizeDelta.y = size;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield; the engine resumes it once a frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            if (!c.Step())
                EngineHost.coroutines.Add(c);
            return c;
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
    }

    /// <summary>A flat terrain: its surface is at its own transform height everywhere.</summary>
    public class Terrain : Behaviour
    {
        public static Terrain activeTerrain => EngineHost.scene.Where(g => g.activeInHierarchy)
            .Select(g => g.GetComponent<Terrain>()).FirstOrDefault(t => t != null);
        /// <summary>
        /// A fixed 0 whatever the point, where Unity samples the terrain's heightmap; as in Unity,
        /// the result is relative to the terrain's own position.
        /// </summary>
        public float SampleHeight(Vector3 worldPosition) => 0f;
    }

    /// <summary>Keeps the points of a line; nothing is drawn.</summary>
    public class LineRenderer : Component
    {
        private Vector3[] points = new Vector3[0];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetPositions(Vector3[] positions) => Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
        public Vector3 GetPosition(int index) => points[index];
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output, where the tests can capture it, while Unity writes to its
        /// console and log file.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Resources
    {
        /// <summary>Loads from the Resources folder beside the program; a file there is a blank prefab of that name.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            // Any type but GameObject gives null, while Unity loads assets of other types too.
            if (typeof(T) != typeof(GameObject) || !Directory.Exists(folder)
                || !Directory.EnumerateFiles(folder, Path.GetFileName(path) + ".*").Any())
                return null;
            return new GameObject(Path.GetFileName(path), false) as T;
        }
    }
}
