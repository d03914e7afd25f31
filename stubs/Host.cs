// Stand-in for the host side of the Unity engine: what the player does for a game. It builds the
// registered scenes and prefabs, calls Awake and Start, plays frames (tweens, coroutines, a pending
// scene load), moves the pointer for a drag and prints the active objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal double at;
        }

        private const float Frame = 1f / 60;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> fresh = new List<MonoBehaviour>();
        internal static string pendingScene;
        private static long frames;

        /// <summary>Engine time in seconds.</summary>
        private static double Time => frames / 60.0;

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        public static void AddPrefab(string name, Func<GameObject> build)
        {
            prefabBuilders[name] = build;
            prefabs[name] = new GameObject(name, true);
        }

        internal static GameObject Prefab(string name) => prefabs.TryGetValue(name, out GameObject p) ? p : null;

        internal static GameObject Instantiate(GameObject original)
        {
            int from = fresh.Count;
            GameObject made = prefabBuilders[original.name]();
            made.name = original.name;
            Awaken(from);
            return made;
        }

        /// <summary>Plays frames of 1/60 s; a scene load requested before is carried out first.</summary>
        public static void Run(float seconds)
        {
            LoadPending();
            for (int i = 0, n = (int)Math.Round(seconds * 60); i < n; i++)
            {
                frames++;
                StartAll();
                Tweener.AdvanceAll(Frame);
                foreach (Routine r in routines.ToArray())
                {
                    if (r.at <= Time + 1e-6)
                    {
                        routines.Remove(r);
                        if (r.owner.gameObject.activeInHierarchy)
                        {
                            Step(r);
                        }
                    }
                }
                LoadPending();
            }
        }

        /// <summary>Moves the pointer from (x1, y1) to (x2, y2), a frame between steps, and sends the drag
        /// events to the first object under the pointer that (or whose parent) handles them.</summary>
        public static void Drag(float x1, float y1, float x2, float y2)
        {
            PointerEventData data = new PointerEventData { position = new Vector3(x1, y1, 0) };
            Input.mousePosition = data.position;
            List<RaycastResult> hits = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data, hits);
            Component handler = null;
            foreach (RaycastResult hit in hits)
            {
                for (Transform t = hit.gameObject.transform; t != null && handler == null; t = t.parent)
                {
                    handler = t.gameObject.Components.Find(c => c is IBeginDragHandler);
                }
                if (handler != null)
                {
                    break;
                }
            }
            if (handler == null)
            {
                Console.WriteLine($"drag: nothing to drag at ({x1}, {y1})");
                return;
            }
            ((IBeginDragHandler)handler).OnBeginDrag(data);
            for (int i = 1; i <= 10; i++)
            {
                Run(Frame);
                data.position = new Vector3(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10, 0);
                Input.mousePosition = data.position;
                ((IDragHandler)handler).OnDrag(data);
            }
            ((IEndDragHandler)handler).OnEndDrag(data);
        }

        /// <summary>Prints every active object: name, position, and any text, fill, trigger or scale.</summary>
        public static void Show()
        {
            Console.WriteLine($"-- time {Time:0.##} s");
            foreach (Transform t in Transform.All())
            {
                if (!t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                int depth = 0;
                for (Transform p = t.parent; p != null; p = p.parent)
                {
                    depth++;
                }
                string line = new string(' ', 2 * depth) + t.name + " " + t.position;
                if (t.GetComponent<Text>() is Text text)
                {
                    line += $" text=\"{text.text}\"";
                }
                if (t.GetComponent<Image>() is Image image && image.fillAmount < 1)
                {
                    line += $" fill={image.fillAmount:0.##}";
                }
                if (t.GetComponent<Animator>()?.LastTrigger is string trigger)
                {
                    line += " trigger=" + trigger;
                }
                Vector3 s = t.localScale;
                if (s.x != 1 || s.y != 1)
                {
                    line += $" scale=({s.x:0.##}, {s.y:0.##})";
                }
                Console.WriteLine(line);
            }
        }

        /// <summary>Destroys the roots not kept across scenes, builds the scene, then calls Awake and
        /// Start on every new component.</summary>
        private static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            if (name == null)
            {
                return;
            }
            if (!scenes.TryGetValue(name, out Action build))
            {
                Console.WriteLine($"Scene '{name}' couldn't be loaded: it is not registered.");
                return;
            }
            Awaken(0);
            foreach (Transform root in GameObject.roots.ToArray())
            {
                if (!root.gameObject.kept)
                {
                    root.Destroy();
                }
            }
            build();
            Awaken(0);
            StartAll();
        }

        /// <summary>Start for the components that have had Awake and not Start; those made meanwhile
        /// wait for the next frame.</summary>
        private static void StartAll()
        {
            MonoBehaviour[] starting = unstarted.ToArray();
            unstarted.Clear();
            foreach (MonoBehaviour b in starting)
            {
                Call(b, "Start");
            }
        }

        private static void Awaken(int from)
        {
            List<MonoBehaviour> waking = fresh.GetRange(from, fresh.Count - from);
            fresh.RemoveRange(from, fresh.Count - from);
            foreach (MonoBehaviour b in waking)
            {
                Call(b, "Awake");
                unstarted.Add(b);
            }
        }

        private static void Call(MonoBehaviour b, string method)
        {
            if (!b.gameObject.destroyed)
            {
                FindMethod(b.GetType(), method)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo m = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>Runs a coroutine up to its next yield and schedules the rest.</summary>
        internal static void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                return;
            }
            r.at = Time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(r);
        }
    }
}
