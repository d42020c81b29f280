// Stand-in for the Unity engine: objects, game objects and their components, as the scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, this stub does not override == or the bool conversion, so a destroyed object
    /// still compares unequal to null.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Copies the object with its children; references inside the copy point at the copies.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<object, object>();
            // Only a GameObject can be copied here, and any other object throws an
            // InvalidCastException; Unity also takes a component, copies its whole object and
            // returns the copy's component.
            GameObject copy = ((GameObject)original).CopyTree(copies, null);
            foreach (KeyValuePair<object, object> pair in copies)
            {
                if (pair.Key is Component component && !(component is Transform))
                {
                    CopyFields(component, (Component)pair.Value, copies);
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Awaken(copy);
            return copy;
        }

        // Serialized fields are copied: the public ones of the scripts and those of the engine's own types.
        static void CopyFields(Component from, Component to, Dictionary<object, object> copies)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields marked [SerializeField] are not copied in this stub; Unity
                    // copies them along with the public ones.
                    if (!field.IsDefined(typeof(NonSerializedAttribute)) && (field.IsPublic || type.Namespace == "UnityEngine"))
                    {
                        object value = field.GetValue(from);
                        field.SetValue(to, value != null && copies.TryGetValue(value, out object copy) ? copy : value);
                    }
                }
            }
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // A component passed here throws an InvalidCastException; Unity's Destroy also removes
            // a single component.
            Engine.destroyed.Add((GameObject)obj);
        }

        /// <summary>
        /// Does nothing in this stub; Unity keeps the object alive when another scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return GameObject.ActiveComponents<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Add(typeof(T));
            Engine.Awaken(this);
            return component;
        }

        Component Add(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>This object's and its descendants' components, active objects only.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            return activeInHierarchy ? components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray() : new T[0];
        }

        /// <summary>The components of type T on the scene's active objects.</summary>
        internal static IEnumerable<T> ActiveComponents<T>() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>();

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return scene.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

        internal GameObject CopyTree(Dictionary<object, object> copies, Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Skip(1))
            {
                copies[component] = copy.Add(component.GetType());
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CopyTree(copies, copy.transform);
            }
            return copy;
        }
    }
}
