// Stand-in for the Unity engine: the engine's own part. It loads a scene that code has built,
// runs it frame by frame as the engine calls scripts, and resets to an empty scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<Component> components = new List<Component>();
        internal static List<Object> destroys = new List<Object>();
        static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static bool loading = true;
        static int frame;
        static float time;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float time;
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Drops the scene (its objects then compare equal to null) and starts building a new one:
        /// until Load, no script is woken.
        /// </summary>
        public static void Reset()
        {
            foreach (var c in components)
                c.destroyed = c.gameObject.destroyed = true;
            components.Clear();
            destroys.Clear();
            routines.Clear();
            touching.Clear();
            loading = true;
            frame = 0;
            time = 0;
        }

        /// <summary>
        /// Sets a field as the Inspector would, a private [SerializeField] one too.
        /// </summary>
        public static void Set(object target, string field, object value) => target.GetType().GetField(field, Fields).SetValue(target, value);

        /// <summary>
        /// Wakes the scene built since Reset: Awake, then OnEnable, for each component in order of
        /// creation on an active object.
        /// </summary>
        public static void Load()
        {
            loading = false;
            foreach (var m in components.OfType<MonoBehaviour>().ToArray())
                if (!m.awake && m.gameObject.activeInHierarchy)
                    Wake(m);
            Flush();
        }

        /// <summary>
        /// One frame: trigger messages, Start once before a script's first Update, Update,
        /// coroutines, navigation agents' moves, then the frame's destroys.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
            time += deltaTime;
            frame++;
            Triggers();
            var scripts = components.OfType<MonoBehaviour>().ToArray();
            foreach (var m in scripts)
                if (Runs(m) && !m.started)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            foreach (var m in scripts)
                if (Runs(m))
                    Send(m, "Update");
            foreach (var r in routines.ToArray())
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (frame >= r.frame && time >= r.time)
                {
                    routines.Remove(r);
                    Advance(r);
                }
            foreach (var agent in components.OfType<AI.NavMeshAgent>().ToArray())
                agent.Move();
            Flush();
        }

        static bool Runs(MonoBehaviour m) => m.awake && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy;

        static void Send(MonoBehaviour m, string message, params object[] args)
            => m.GetType().GetMethod(message, Fields)?.Invoke(m, BindingFlags.DoNotWrapExceptions, null, args, null);

        /// <summary>
        /// Awake for a component never woken, then OnEnable when it is enabled.
        /// </summary>
        internal static void Wake(Component c)
        {
            if (loading || !(c is MonoBehaviour m) || m.destroyed)
                return;
            if (!m.awake)
            {
                m.awake = true;
                Send(m, "Awake");
            }
            if (m.enabled)
                Send(m, "OnEnable");
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) => Advance(new Routine { owner = owner, steps = steps });

        static void Advance(Routine r)
        {
            if (!r.steps.MoveNext())
                return;
            r.frame = frame + 1;
            r.time = r.steps.Current is WaitForSeconds wait ? time + wait.seconds : 0;
            routines.Add(r);
        }

        static void Flush()
        {
            foreach (var o in destroys)
                if (o is GameObject g)
                {
                    g.transform.parentTransform?.children.Remove(g.transform);
                    foreach (var x in g.Tree(true))
                    {
                        x.destroyed = true;
                        x.components.ForEach(c => c.destroyed = true);
                    }
                }
                else if (o is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            destroys.Clear();
            components.RemoveAll(c => c.destroyed);
        }

        /// <summary>
        /// Copies the object with its children and components; references inside the copy point
        /// at the copy. The copy is active and woken at once.
        /// </summary>
        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original as GameObject ?? ((Component)(Object)original).gameObject, map);
            foreach (var o in map.Values)
                for (var type = o.GetType(); type != typeof(object); type = type.BaseType)
                    foreach (var field in type.GetFields(Fields | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(o);
                        if (value is Object v && map.TryGetValue(v, out var mapped))
                            field.SetValue(o, mapped);
                        else if (value is Object[] array)
                        {
                            var copied = (Object[])array.Clone();
                            for (int i = 0; i < copied.Length; i++)
                                if (copied[i] is object && map.TryGetValue(copied[i], out var element))
                                    copied[i] = element;
                            field.SetValue(o, copied);
                        }
                    }
            copy.name += "(Clone)";
            copy.transform.parentTransform = null;
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            copy.activeSelf = true;
            foreach (var c in copy.Tree(false).SelectMany(g => g.components).ToArray())
                Wake(c);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var g = (GameObject)source.Clone();
            map[source] = g;
            g.components = new List<Component>();
            foreach (var c in source.components)
            {
                var k = g.Attach((Component)c.Clone());
                map[c] = k;
                if (k is MonoBehaviour m)
                    m.awake = m.started = false;
            }
            g.transform = (Transform)map[source.transform];
            g.transform.children = source.transform.children.Select(child => Copy(child.gameObject, map).transform).ToList();
            return g;
        }

        /// <summary>
        /// Compares each pair of enabled colliders, one of them a trigger, with the last frame's:
        /// OnTriggerEnter when their boxes start to overlap, OnTriggerExit when they stop.
        /// </summary>
        static void Triggers()
        {
            var colliders = components.OfType<Collider>().Where(Solid).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a.Box, b.Box))
                        now.Add((a, b));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToArray())
                Notify(pair, "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p) && Solid(p.Item1) && Solid(p.Item2)).ToArray())
                Notify(pair, "OnTriggerExit");
            touching = now;
        }

        internal static bool Solid(Collider c) => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy;

        static bool Overlap((Vector3 center, Vector3 size) a, (Vector3 center, Vector3 size) b)
            => Enumerable.Range(0, 3).All(i => System.Math.Abs(a.center[i] - b.center[i]) * 2 < System.Math.Abs(a.size[i]) + System.Math.Abs(b.size[i]));

        static void Notify((Collider a, Collider b) pair, string message)
        {
            foreach (var m in pair.a.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Send(m, message, pair.b);
            foreach (var m in pair.b.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Send(m, message, pair.a);
        }
    }
}
