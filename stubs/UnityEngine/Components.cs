// Stand-in for the Unity engine: physics without simulation (axis-aligned boxes for triggers and
// rays), the other built-in components and the editor attributes, with only the members that the
// game's scripts call. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;

        /// <summary>
        /// The world box: a unit cube scaled by the transform.
        /// </summary>
        internal virtual (Vector3 center, Vector3 size) Box => (transform.position, transform.lossyScale);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override (Vector3 center, Vector3 size) Box
            => (transform.position + Vector3.Scale(center, transform.lossyScale), Vector3.Scale(size, transform.lossyScale));
    }

    public class CharacterController : Collider
    {
        public float height = 2;
        public PhysicMaterial sharedMaterial;

        internal override (Vector3 center, Vector3 size) Box => (transform.position, Vector3.Scale(new Vector3(1, height, 1), transform.lossyScale));
    }

    public class PhysicMaterial : Object
    {
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest enabled non-trigger box that the ray enters within maxDistance; a box the
        /// ray starts inside is passed over.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = maxDistance;
            bool found = false;
            foreach (var c in Engine.components.OfType<Collider>().Where(c => !c.isTrigger && Engine.Solid(c)))
            {
                var (center, size) = c.Box;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    float o = ray.origin[i] - center[i], d = ray.direction[i], half = Math.Abs(size[i]) / 2;
                    if (Math.Abs(d) < 1e-9f)
                    {
                        if (Math.Abs(o) > half)
                            exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (-half - o) / d, t2 = (half - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter >= 0 && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    found = true;
                    hitInfo.point = ray.origin + ray.direction * enter;
                }
            }
            return found;
        }
    }

    /// <summary>
    /// Keeps the parameters that scripts set; a trigger stays set and reads back with GetBool.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var value) ? value : 0;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
        public void SetTrigger(string name) => bools[name] = true;
    }

    public class Animation : Behaviour
    {
        string playing;

        public void CrossFade(string animation, float fadeLength) => playing = animation;
        public bool IsPlaying(string name) => playing == name;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class MeshRenderer : Behaviour
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// No browser here: it logs the address.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();
        float current;

        /// <summary>
        /// Kept between minValue and maxValue; each change fires onValueChanged.
        /// </summary>
        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current)
                    return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }

        public class SliderEvent
        {
            Action<float> calls;

            public void AddListener(Action<float> call) => calls += call;
            internal void Invoke(float value) => calls?.Invoke(value);
        }
    }

    public class Image : Behaviour
    {
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// The whole world is walkable: on the mesh while enabled on an active object, it moves straight
    /// towards its destination each frame.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        bool hasPath;

        public bool isOnNavMesh => enabled && !destroyed && gameObject.activeInHierarchy;

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
                return false;
            destination = target;
            hasPath = true;
            return true;
        }

        internal void Move()
        {
            if (!isOnNavMesh || !hasPath)
                return;
            Vector3 way = destination - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = way.magnitude <= step ? destination : transform.position + way.normalized * step;
        }
    }
}
