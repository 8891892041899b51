// Stand-in for the Unity engine: objects, components and the frame loop that runs the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: one call runs one frame of fixed length on the game clock.
    /// </summary>
    public static class Engine
    {
        public const float frameLength = 0.02f;
        public static float time;

        internal static List<GameObject> objects = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float wake;
        }

        /// <summary>
        /// Destroys every object and starts the clock again.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList())
            {
                Kill(g);
            }
            objects.Clear();
            routines.Clear();
            contacts.Clear();
            frame = 0;
            time = 0;
            SceneManager.pending = null;
        }

        public static void RunFrame()
        {
            SceneManager.Load();
            Input.NextFrame();

            foreach (MonoBehaviour s in Live<MonoBehaviour>())
            {
                if (!s.awoken && s.gameObject.active)
                {
                    s.awoken = true;
                    Send(s, "Awake");
                }
            }
            foreach (MonoBehaviour s in Live<MonoBehaviour>())
            {
                if (!s.started && s.enabled && s.gameObject.active)
                {
                    s.started = true;
                    Send(s, "Start");
                }
            }
            foreach (MonoBehaviour s in Live<MonoBehaviour>())
            {
                if (s.started && s.enabled && s.gameObject.active)
                {
                    Send(s, "Update");
                }
            }

            foreach (Routine r in routines.ToList())
            {
                if (!r.owner.destroyed && r.frame <= frame && time >= r.wake - 0.0001f)
                {
                    Step(r);
                }
            }
            routines.RemoveAll(r => r.owner.destroyed || r.steps == null);

            MoveBodies();

            objects.RemoveAll(g => g.destroyed);
            frame++;
            time = frame * frameLength;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            routines.RemoveAll(r => r.owner == owner);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            try
            {
                if (!r.steps.MoveNext())
                {
                    r.steps = null;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
                r.steps = null;
                return;
            }
            r.frame = frame + 1;
            // Every yielded value other than WaitForSeconds resumes on the next frame in this
            // stub, unlike Unity, which, for example, holds a coroutine yielding an AsyncOperation
            // until it is done.
            r.wake = r.steps.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        static void MoveBodies()
        {
            foreach (Rigidbody2D body in Live<Rigidbody2D>())
            {
                Vector3 p = body.transform.position;
                body.transform.position = new Vector3(p.x + body.velocity.x * frameLength, p.y + body.velocity.y * frameLength, p.z);
            }

            List<BoxCollider2D> boxes = Live<BoxCollider2D>();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (BoxCollider2D a in boxes.Where(b => b.GetComponent<Rigidbody2D>() != null))
            {
                foreach (BoxCollider2D b in boxes.Where(b => b.gameObject != a.gameObject && Overlap(a, b)))
                {
                    touching.Add((a, b));
                    if (!contacts.Contains((a, b)))
                    {
                        // Every first overlap counts as a trigger in this stub, unlike Unity,
                        // which sends OnTriggerEnter2D only when one of the two colliders is a
                        // trigger.
                        Message(b.gameObject, "OnTriggerEnter2D", a);
                        Message(a.gameObject, "OnTriggerEnter2D", b);
                    }
                }
            }
            contacts = touching;
        }

        // Boxes reach right and up from their object's position, as from a bottom-left pivot.
        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 p = a.transform.position, q = b.transform.position;
            return p.x < q.x + b.size.x && q.x < p.x + a.size.x && p.y < q.y + b.size.y && q.y < p.y + a.size.y;
        }

        static void Message(GameObject g, string message, object argument)
        {
            foreach (MonoBehaviour s in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (g.active)
                {
                    Send(s, message, argument);
                }
            }
        }

        // Messages are found by name, public or private, as the engine does.
        static void Send(MonoBehaviour s, string message, params object[] arguments)
        {
            MethodInfo m = s.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(s, m.GetParameters().Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        public static void Report(Exception e)
        {
            Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message);
        }

        public static List<T> Live<T>()
        {
            return objects.Where(g => g.active).SelectMany(g => g.components).OfType<T>().ToList();
        }

        internal static IEnumerable<GameObject> Children(GameObject g)
        {
            return objects.Where(o => ReferenceEquals(o.transform.parentTransform, g.transform)).ToList();
        }

        internal static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
            }
            foreach (GameObject child in Children(g))
            {
                Kill(child);
            }
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            // Reference equality only, unlike Unity, whose Equals also treats a destroyed object
            // as equal to null.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies the object with its children and components; references inside the copied
        /// hierarchy point into the copy. The copy is live.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map);
            foreach (Component c in map.Values.OfType<Component>())
            {
                Remap(c, map);
            }
            copy.name = source.name + "(Clone)";
            // The copy is always switched on, unlike Unity, where a clone keeps the original's
            // active state.
            copy.activeSelf = true;
            copy.transform.parentTransform = null;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            map[source] = copy;
            copy.components.Clear();
            foreach (Component c in source.components)
            {
                Component clone = (Component)c.MemberwiseClone();
                if (clone is MonoBehaviour s)
                {
                    s.awoken = s.started = false;
                }
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (GameObject child in Engine.Children(source))
            {
                Copy(child, map);
            }
            return copy;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (value is Array array)
                    {
                        array = (Array)array.Clone();
                        for (int i = 0; i < array.Length; ++i)
                        {
                            if (array.GetValue(i) is Object e && map.TryGetValue(e, out mapped))
                            {
                                array.SetValue(mapped, i);
                            }
                        }
                        f.SetValue(c, array);
                    }
                }
            }
        }

        /// <summary>
        /// Destruction takes effect at once, so == null is true straight away. Unity finishes
        /// destroying after the current Update loop and refuses to destroy a Transform, which this
        /// stub would remove from the component list.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g)
            {
                Engine.Kill(g);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Live<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        // Active when it and every parent are switched on.
        internal bool active
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.active); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next RunFrame in this stub, unlike Unity, which calls it during
            // AddComponent on an active object.
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.active && g.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopRoutines(this);
        }
    }

    /// <summary>
    /// Keeps its place relative to its parent, so children move with it.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        Vector3 localPosition;
        /// <summary>
        /// Kept as given and never combined with the parent's, unlike Unity's world rotation.
        /// </summary>
        public Quaternion rotation;

        public Vector3 position
        {
            get
            {
                Vector3 p = parent == null ? new Vector3() : parent.position;
                return new Vector3(p.x + localPosition.x, p.y + localPosition.y, p.z + localPosition.z);
            }
            set
            {
                Vector3 p = parent == null ? new Vector3() : parent.position;
                localPosition = new Vector3(value.x - p.x, value.y - p.y, value.z - p.z);
            }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                parentTransform = value;
                position = p;
            }
        }
    }
}
