// Stand-in for the Unity engine: its object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour), with only the members that the game's scripts call. Engine.cs runs them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object compares equal to null and tests false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        internal Object Clone() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Engine.Instantiate(original, position, rotation);

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => Engine.destroys.Add(obj);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
            => Engine.components.Where(c => !c.destroyed && c.gameObject.activeInHierarchy).OfType<T>().ToArray();
    }

    /// <summary>
    /// An inactive GameObject stands for a prefab asset: none of its scripts run and no Find sees it.
    /// </summary>
    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public bool activeSelf { get; internal set; } = true;

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            if (activeInHierarchy)
                Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// This object and its active children, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Tree(false).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Tree(bool inactiveToo)
        {
            yield return this;
            foreach (var child in transform.children)
                if (inactiveToo || child.gameObject.activeSelf)
                    foreach (var g in child.gameObject.Tree(inactiveToo))
                        yield return g;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            if (activeInHierarchy)
                foreach (var component in Tree(false).SelectMany(g => g.components).ToArray())
                    Engine.Wake(component);
        }

        static IEnumerable<GameObject> Live => Engine.components.OfType<Transform>().Select(t => t.gameObject).Where(g => g.activeInHierarchy);

        public static GameObject Find(string name) => Live.FirstOrDefault(g => g.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Live.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    /// <summary>
    /// A disabled Behaviour gets no Start or Update.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        /// <summary>
        /// Runs the routine to its first yield at once; Engine.Step resumes it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
