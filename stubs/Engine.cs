// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): a plain object model,
// written from what the game's scripts call, that lets them run here. Nothing is drawn; Host.cs
// plays the frames.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute { }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        /// <summary>
        /// Shows only x and y, to two decimals; Unity's Vector3 also prints z.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public class Object
    {
        private string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>Builds a new instance of a prefab that Resources.Load returned; Awake runs at once.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Unity clones the given object or component, while this rebuilds a GameObject prefab
            // with the builder registered under its name; a component passed here reaches Host as
            // null.
            return Host.Instantiate(original as GameObject) as T;
        }

        /// <summary>
        /// This destroys the whole object and its children at once and takes it out of the
        /// hierarchy; Unity waits until the end of the frame and, when given a component, removes
        /// only that component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((obj as Component)?.gameObject ?? obj as GameObject).transform.Destroy();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? target as GameObject).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        private readonly List<Component> components = new List<Component>();
        private bool active = true;
        internal bool destroyed;
        internal bool kept;

        public GameObject(string name) : this(name, false) { }

        /// <summary>An asset (a prefab that Resources.Load hands out) stays out of the hierarchy.</summary>
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            if (!asset)
            {
                roots.Add(transform);
            }
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>The first active object with this name, or null.</summary>
        public static GameObject Find(string name)
        {
            foreach (Transform t in Transform.All())
            {
                if (t.name == name && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// This only sets the flag; Unity also calls OnEnable or OnDisable on the object's scripts.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        internal List<Component> Components => components;

        /// <summary>
        /// The new script waits in Host.fresh until Host calls Awake later; Unity calls Awake
        /// inside AddComponent when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Host.fresh.Add(b);
            }
            return c;
        }

        /// <summary>Calls the method of that name on every script of this object.</summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = Host.FindMethod(c.GetType(), methodName);
                if (m != null && m.GetParameters().Length == 0)
                {
                    m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
                    received = true;
                }
            }
            if (!received)
            {
                System.Console.WriteLine($"SendMessage {methodName} has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Finds the method by name, runs it up to its first yield and resumes it later.</summary>
        public void StartCoroutine(string methodName) { StartCoroutine(methodName, null); }

        public void StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Host.FindMethod(GetType(), methodName);
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            Host.Step(new Host.Routine { owner = this, body = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) });
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>World units: the parent's position plus the local position.</summary>
        public Vector3 position
        {
            // This ignores the parents' scale and rotation, which Unity applies.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>Moves under the new parent, keeping the world position, as the last child.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Siblings.Remove(this);
            parent = newParent;
            Siblings.Add(this);
            position = world;
        }

        public void SetAsLastSibling()
        {
            Siblings.Remove(this);
            Siblings.Add(this);
        }

        private List<Transform> Siblings => parent == null ? GameObject.roots : parent.children;

        /// <summary>Every object of the hierarchy, parents before children, in drawing order.</summary>
        internal static IEnumerable<Transform> All()
        {
            foreach (Transform root in GameObject.roots.ToArray())
            {
                foreach (Transform t in root.Tree())
                {
                    yield return t;
                }
            }
        }

        internal IEnumerable<Transform> Tree()
        {
            yield return this;
            foreach (Transform child in children.ToArray())
            {
                foreach (Transform t in child.Tree())
                {
                    yield return t;
                }
            }
        }

        internal void Destroy()
        {
            foreach (Transform t in Tree())
            {
                t.gameObject.destroyed = true;
            }
            Siblings.Remove(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition { get => localPosition; set => localPosition = value; }
        public Vector3 sizeDelta { get; set; }
    }

    public class Animator : Behaviour
    {
        /// <summary>The last trigger set and not reset since: what the state machine would play.</summary>
        public string LastTrigger { get; private set; }

        public void SetTrigger(string name) { LastTrigger = name; }

        public void ResetTrigger(string name)
        {
            if (LastTrigger == name)
            {
                LastTrigger = null;
            }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>One screen pixel is one world unit.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        /// <summary>From min to max, max excluded.</summary>
        public static int Range(int min, int max) => source.Next(min, max);
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        /// <summary>
        /// This is always LinuxPlayer, while Unity reports the platform the game is running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => System.Environment.MachineName;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public void Play() { PlayOneShot(clip); }
        public void PlayOneShot(AudioClip sound) { System.Console.WriteLine("sound: " + sound.name); }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static void SetInt(string key, int value) { values[key] = value; }
        public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
        public static void Save() { }
    }

    public static class Resources
    {
        /// <summary>The prefab registered with Host under this name, or null.</summary>
        public static T Load<T>(string path) where T : Object => Host.Prefab(path) as T;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Requests the load; Host carries it out at the next frame.</summary>
        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
    }
}
