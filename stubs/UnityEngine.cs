// Stand-in for the UnityEngine core that the game's scripts call: a plain hierarchy of objects
// and components, with Unity's messages sent by name (Awake, OnEnable, OnDisable, Start, Update)
// and Invoke. No physics, rendering or sound. Engine runs the loaded scene frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = original.Copy(parent);
            if (copy.activeInHierarchy)
            {
                Engine.Toggle(copy, true);
            }
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            // In Unity, Destroy removes the object at the end of the frame and later access fails.
            // In this stub the object is only deactivated and detached at once, and stays usable.
            obj.SetActive(false);
            obj.transform.parent = null;
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform = new Transform();
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
        }

        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal IEnumerable<Component> Components => components.ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            // Unity sends Awake, and OnEnable, at once when a component is added to an active
            // object. This stub sends nothing until the object is toggled or the next frame starts
            // it.
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            // In Unity GetComponent<Transform>() returns the transform. In this stub it returns
            // null, because the transform is not in the component list.
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
            {
                Engine.Toggle(this, value);
            }
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in Components)
            {
                Engine.Send(component, methodName, value == null ? new object[0] : new[] { value });
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.Find(name);
        }

        // A copy with its children and components, field values included; each Renderer gets its own Material
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                Component clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// In Unity, changing enabled sends OnEnable or OnDisable. In this stub it is a plain
        /// property with no messages.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((Time.time + time, this, methodName));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(call => call.target == this && call.method == methodName);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        internal override Component Clone()
        {
            MonoBehaviour clone = (MonoBehaviour)base.Clone();
            clone.awoken = clone.started = false;
            return clone;
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        // Setting the parent moves the object to the end of the new parent's children
        public Transform parent
        {
            get => parentTransform;
            set
            {
                // In Unity, setting parent keeps the world position. In this stub localPosition is
                // kept, so the world position changes with the new parent.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Unlike Unity, parent rotation and scale are ignored: the world position is just the
            // sum of the local positions.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        // Nothing turns: forward is always +z
        public Vector3 forward => new Vector3(0f, 0f, 1f);
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            // No rotation is kept: nothing reads it
        }
    }

    // Unity's part: the loaded scene, its frames, and messages sent by name whatever their access
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(float time, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();

        // Fields are set on the roots first; then Awake and OnEnable on every active object
        public static void Load(params GameObject[] sceneRoots)
        {
            roots.AddRange(sceneRoots);
            foreach (GameObject root in sceneRoots.Where(root => root.activeSelf))
            {
                Toggle(root, true);
            }
        }

        public static void Unload()
        {
            foreach (GameObject root in roots.Where(root => root.activeSelf).ToArray())
            {
                Toggle(root, false);
            }
            roots.Clear();
            invokes.Clear();
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var call in invokes.Where(call => call.time <= Time.time).ToArray())
            {
                invokes.Remove(call);
                if (InScene(call.target.gameObject))
                {
                    Send(call.target, call.method);
                }
            }
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject root in roots.Where(root => root.activeSelf))
            {
                Collect(root, live);
            }
            foreach (MonoBehaviour behaviour in live.Where(behaviour => behaviour.enabled && !behaviour.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in live)
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && InScene(behaviour.gameObject))
                {
                    Send(behaviour, "Update");
                }
            }
        }

        public static void Send(Component target, string message, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, args);
        }

        // OnEnable (after Awake, the first time) or OnDisable on an object that was turned on or off, and on its active children
        internal static void Toggle(GameObject obj, bool on)
        {
            if (!InScene(obj))
            {
                return;
            }
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            Collect(obj, behaviours);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (on && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                if (behaviour.enabled)
                {
                    Send(behaviour, on ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal static GameObject Find(string name)
        {
            return roots.Select(root => Find(root, name)).FirstOrDefault(found => found != null);
        }

        static GameObject Find(GameObject obj, string name)
        {
            if (!obj.activeSelf)
            {
                return null;
            }
            if (obj.name == name)
            {
                return obj;
            }
            foreach (Transform child in obj.transform)
            {
                GameObject found = Find(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static bool InScene(GameObject obj)
        {
            Transform top = obj.transform;
            while (top.parent != null)
            {
                top = top.parent;
            }
            return roots.Contains(top.gameObject);
        }

        // The behaviours of obj and of its children that are active themselves
        static void Collect(GameObject obj, List<MonoBehaviour> into)
        {
            into.AddRange(obj.Components.OfType<MonoBehaviour>());
            foreach (Transform child in obj.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    Collect(child.gameObject, into);
                }
            }
        }
    }
}
