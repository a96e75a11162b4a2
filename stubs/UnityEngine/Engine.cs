// Stand-in for the Unity engine, which can't be had here: the scene objects and the frame loop,
// keeping the engine rules that ../shared/DESIGN.md lists. It shows no picture.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = Copy(original, null);
            Engine.roots.Add(copy);
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            Engine.destroyed.Add(obj);
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.offset = original.transform.offset;
            copy.transform.parent = parent;
            parent?.children.Add(copy.transform);
            foreach (Component component in original.components)
            {
                copy.components.Add(component.CopyTo(copy));
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Messages go by name, private methods too, as the engine sends them.
        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here, and FindGameObjectWithTag gives null for a tag no
        /// object carries; Unity throws for a tag not defined in its tag list, both on setting and
        /// on finding.
        /// </summary>
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        // Objects made while a scene is built join it; others (prefabs) are assets in no scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            // Unity puts every new GameObject into the active scene; this stub adds one only while
            // a scene builder runs.
            if (SceneManager.building)
            {
                Engine.roots.Add(this);
            }
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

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
            // No Awake or OnEnable is sent on adding, unlike Unity, which calls Awake at once on
            // an active object; here a behaviour's first message is Start.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.All().FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; internal set; }
        internal Vector3 offset;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return parent == null ? offset : parent.position + offset; }
            set { offset = parent == null ? value : value - parent.position; }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Translate(float x, float y, float z)
        {
            position = position + new Vector3(x, y, z);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Detach();
            parent = newParent;
            newParent.children.Add(this);
            position = world;
        }

        internal void Detach()
        {
            if (parent == null)
            {
                Engine.roots.Remove(gameObject);
            }
            else
            {
                parent.children.Remove(this);
            }
        }
    }

    /// <summary>
    /// The host's side of the engine: the current scene and the frame step.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

        /// <summary>Every object of the current scene, parents before their children, in order.</summary>
        public static IEnumerable<GameObject> All()
        {
            return roots.ToList().SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject o)
        {
            return new[] { o }.Concat(o.transform.children.SelectMany(c => Tree(c.gameObject)));
        }

        static List<MonoBehaviour> Live()
        {
            return All().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        static void Send(List<MonoBehaviour> behaviours, string message, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.Send(message, args);
                }
            }
        }

        public static void Frame()
        {
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                if (b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            Send(Live(), "FixedUpdate");
            Collide();
            Send(Live(), "Update");

            foreach (GameObject o in destroyed)
            {
                o.transform.Detach();
            }
            destroyed.Clear();
            Input.buttonsDown.Clear();
            SceneManager.EndFrame();
        }

        // Two boxes collide in the frame when they begin to overlap.
        static void Collide()
        {
            List<GameObject> boxes = All().Where(o => o.activeInHierarchy && o.GetComponent<BoxCollider>() != null).ToList();
            HashSet<(GameObject, GameObject)> now = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if (Overlap(boxes[i], boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            // Collision messages go to any two overlapping boxes with no Rigidbody needed, and
            // only to started, enabled behaviours, unlike Unity, which needs a Rigidbody on one
            // side and also sends them to disabled behaviours.
            foreach ((GameObject a, GameObject b) in now.Except(touching).ToList())
            {
                Send(a.components.OfType<MonoBehaviour>().ToList(), "OnCollisionEnter", new Collision { gameObject = b });
                Send(b.components.OfType<MonoBehaviour>().ToList(), "OnCollisionEnter", new Collision { gameObject = a });
            }
            touching = now;
        }

        static bool Overlap(GameObject a, GameObject b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            Vector3 size = a.GetComponent<BoxCollider>().size + b.GetComponent<BoxCollider>().size;
            return System.Math.Abs(d.x) * 2 < size.x && System.Math.Abs(d.y) * 2 < size.y && System.Math.Abs(d.z) * 2 < size.z;
        }
    }
}
