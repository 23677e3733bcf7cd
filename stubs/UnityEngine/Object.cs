// Stand-in for the Unity engine's scene objects: objects, components, transforms and the
// cloning that Instantiate does. Written from the game's calls; it draws nothing.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>
        /// Clones the original's GameObject with its children and components; fields of the clones
        /// that referred inside the original refer to the matching clones.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var clones = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, clones);
            foreach (Object clone in clones.Values.OfType<Component>())
            {
                for (System.Type type = clone.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(clone) is Object value && clones.TryGetValue(value, out Object mapped))
                        {
                            field.SetValue(clone, mapped);
                        }
                    }
                }
            }
            copy.transform.SetParent(parent);
            return (T)clones[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> clones)
        {
            // The clone keeps the source's name, whereas Unity appends "(Clone)" to it.
            var copy = new GameObject(source.name);
            copy.active = source.active;
            clones[source] = copy;
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)copy.transform;
            to.localScale = from.localScale;
            to.anchoredPosition = from.anchoredPosition;
            to.sizeDelta = from.sizeDelta;
            clones[from] = to;
            foreach (Component component in source.components.Skip(1))
            {
                // Copies every field shallowly, private ones included; Unity copies only
                // serialized fields and gives the clone its own copies of their lists.
                var clone = (Component)component.MemberwiseClone();
                if (clone is MonoBehaviour behaviour)
                {
                    // The clone wakes at the next Engine.Frame, whereas Unity runs an active
                    // clone's Awake inside Instantiate.
                    behaviour.awoken = behaviour.started = false;
                }
                copy.components.Add(clone);
                clones[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, clones).transform.SetParent(to);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destroying a component here removes its whole object at once. Unity removes just
            // that component, after the current frame's Update.
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.transform.SetParent(null);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            GameObject.all.Remove(go);
            go.components.ForEach(c => c.destroyed = true);
            go.transform.children.ForEach(child => MarkDestroyed(child.gameObject));
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }

    public class GameObject : Object
    {
        /// <summary>Every live object of the scene, in the order it was made.</summary>
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new RectTransform { gameObject = this });
            all.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Engine.Frame, whereas Unity calls it inside AddComponent on
            // an active object.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
    }

    public class Canvas : Component
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Matches only a direct child's name; Unity's Find also accepts a slash-separated path.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void SetAsLastSibling()
        {
            Transform p = parent;
            SetParent(p);
        }
    }

    /// <summary>
    /// Every GameObject's transform, as in a UI scene; its local position is its anchored position.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
    }
}
