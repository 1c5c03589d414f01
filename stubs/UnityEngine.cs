// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.AI). It is not the engine:
// it holds only what the game's scripts call, and what the host's part needs to build a scene and
// run frames (GameObject's constructor, AddComponent, PlayerPrefs.SetInt and the Scene class).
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
        public virtual string name { get; set; }
        internal virtual bool gone => destroyed;

        // False for null and for a destroyed object.
        public static implicit operator bool(Object o) => o is not null && !o.gone;

        // t seconds of game time later the object leaves the scene.
        public static void Destroy(Object obj, float t) => Scene.Run(Remove(obj, t));

        static IEnumerator Remove(Object obj, float t)
        {
            yield return new WaitForSeconds(t);
            obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool active = true;
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Scene.objects.Add(this);
        }

        internal override bool gone => destroyed || transform.parent != null && transform.parent.gameObject.gone;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal IEnumerable<MonoBehaviour> behaviours => components.OfType<MonoBehaviour>();

        /// <summary>
        /// Only flips the flag: no OnEnable or OnDisable is called, as Unity would do.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable runs here on adding, whereas Unity calls them at once for an
            // active object; Start comes later from Scene.Pass.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // Calls the named method, public or not, on each MonoBehaviour of the object.
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no behaviour has is silently skipped, whereas Unity's default
            // SendMessage logs an error when there is no receiver.
            foreach (var behaviour in behaviours.ToList())
                behaviour.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool gone => destroyed || gameObject.gone;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls no OnEnable or OnDisable, unlike Unity's property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Runs even on an inactive object and goes on after deactivation or destruction, whereas
        /// Unity refuses to start a coroutine on an inactive object and stops its coroutines when
        /// it is deactivated.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Scene.Run(routine);

        internal void Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    // World positions; no rotation is modelled.
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 localPosition;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        // Keeps the world position, as the engine does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var keep = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = keep;
            }
        }

        public Transform GetChild(int index) => children[index];

        public Vector3 TransformDirection(Vector3 direction) => direction;

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color yellow => new Color(1, 1, 0, 1);
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // The nearest enabled box of an active object along the ray whose layer is in the mask.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var nearest = maxDistance;
            // Only BoxColliders are tested, whereas Unity's ray also hits colliders of other
            // shapes.
            foreach (var box in Scene.Live().Select(o => o.GetComponent<BoxCollider>()))
            {
                if (!box || !box.enabled || (layerMask & 1 << box.gameObject.layer) == 0)
                    continue;
                var distance = box.Entry(origin, direction);
                if (distance <= nearest)
                {
                    nearest = distance;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider;
        }
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        // How far along the ray it enters the box: infinity when it misses it or starts inside.
        internal float Entry(Vector3 origin, Vector3 direction)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            var centre = transform.position;
            foreach (var (o, d, c, half) in new[] { (origin.x, direction.x, centre.x, size.x / 2), (origin.y, direction.y, centre.y, size.y / 2), (origin.z, direction.z, centre.z, size.z / 2) })
            {
                if (d == 0)
                {
                    if (Math.Abs(o - c) > half)
                        return float.PositiveInfinity;
                    continue;
                }
                float a = (c - half - o) / d, b = (c + half - o) / d;
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near > 0 && near <= far ? near : float.PositiveInfinity;
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly HashSet<string> triggers = new HashSet<string>();

        public void SetBool(string name, bool value) => bools[name] = value;

        /// <summary>
        /// The trigger stays set for good, whereas Unity resets it once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Animation : Behaviour
    {
        public string lastPlayed;

        /// <summary>
        /// Always reports success, whereas Unity returns false for a clip the component does not
        /// have.
        /// </summary>
        public bool Play(string animation)
        {
            lastPlayed = animation;
            return true;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();

        /// <summary>
        /// Nothing is heard: the clip is recorded and its name printed, whereas Unity plays it.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
            Debug.Log("sound " + clip.name);
        }
    }

    public class Camera : Behaviour
    {
        // The active camera whose object is tagged MainCamera.
        public static Camera main => Scene.Live().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        // There is no renderer.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    // Kept in memory.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    // The one scene, game time and the frames, for the host's part.
    public static class Scene
    {
        public const double step = 0.02;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(IEnumerator routine, double due)> routines = new List<(IEnumerator, double)>();
        static int steps;

        public static double time => steps * step;

        // Empties the scene, the game time and PlayerPrefs.
        public static void Clear()
        {
            objects.Clear();
            routines.Clear();
            steps = 0;
            PlayerPrefs.ints.Clear();
        }

        public static GameObject Find(string name) => objects.FirstOrDefault(o => o && o.name == name);

        internal static List<GameObject> Live() => objects.Where(o => o && o.activeInHierarchy).ToList();

        // Lets game time pass in fixed steps; each step starts the behaviours not yet started, calls
        // FixedUpdate and Update, then resumes the coroutines whose wait is over.
        public static void Pass(double seconds)
        {
            for (var end = time + seconds - step / 4; time < end;)
            {
                steps++;
                var behaviours = Live().SelectMany(o => o.behaviours).Where(b => b.enabled).ToList();
                foreach (var behaviour in behaviours.Where(b => !b.started))
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
                behaviours.ForEach(b => b.Call("FixedUpdate"));
                behaviours.ForEach(b => b.Call("Update"));
                foreach (var due in routines.Where(r => r.due <= time + step / 4).ToList())
                {
                    routines.Remove(due);
                    Run(due.routine);
                }
            }
        }

        // Runs the routine to its next yield; a WaitForSeconds resumes it that much later, anything
        // else at the next step.
        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? step / 2)));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    // The value stays between minValue and maxValue.
    public class Slider : Behaviour
    {
        float current;
        public float minValue = 0, maxValue = 1;

        public float value { get => current; set => current = Math.Clamp(value, minValue, maxValue); }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Nothing moves: this agent has no destination or path, unlike Unity's.
    /// </summary>
    public class NavMeshAgent : Behaviour { }
}
