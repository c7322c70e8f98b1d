// Stand-in for the Unity engine, not Unity itself: objects, components and the scene hierarchy as the
// scripts in src/ use them. Engine.cs runs them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null);

        /// <summary>Deep-copies a GameObject with its children and components.</summary>
        public static Object Instantiate(Object original) => Engine.Instantiate((GameObject)original);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;

        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy)
                Engine.ActiveChanged(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return null;
        }

        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        /// <summary>The first active object of the scene with that tag, or null.</summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        internal bool awake;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        /// <summary>Called when the component's object becomes active or inactive.</summary>
        internal virtual void Enabled(bool enabled) { }

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Calls this component's own parameterless method of that name after delay seconds of
        /// scaled game time.</summary>
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>World positions without rotation or scale: a child keeps its offset from its parent.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 localPosition;

        public Quaternion rotation { get; set; } = new Quaternion(0, 0, 0, 1);
        /// <summary>What Rotate has turned, in degrees.</summary>
        public Vector3 eulerAngles { get; private set; }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : Vector3.Add(parentTransform.position, localPosition);
            set => localPosition = parentTransform == null ? value : Vector3.Sub(value, parentTransform.position);
        }

        /// <summary>Setting the parent keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public void Translate(float x, float y, float z) => position = Vector3.Add(position, new Vector3(x, y, z));

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            eulerAngles = Vector3.Add(eulerAngles, new Vector3(xAngle, yAngle, zAngle));
    }
}
