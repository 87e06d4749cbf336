// Stand-in for the Unity engine (not the engine's code): the scene's objects, their components and
// hierarchy, as far as the game's scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Copies the whole object with its children and components; serialized field values
        /// are copied, listeners added at run time are not.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored here, unlike Unity, which applies it. A component
            // passed as original fails here with a null reference, unlike Unity, which clones that
            // component's whole object.
            GameObject clone = Clone(original as GameObject, null);
            clone.name += "(Clone)";
            clone.transform.position = position;
            return clone as T;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject can be destroyed in this stub, because the cast throws for a
            // component, unlike Unity, which removes just that component.
            Engine.Destroyed.Add((GameObject)obj);
        }

        static GameObject Clone(GameObject original, GameObject parent)
        {
            var clone = new GameObject(original.name) { activeSelf = original.activeSelf };
            clone.transform.parent = parent?.transform;
            clone.transform.position = original.transform.position;
            foreach (Component component in original.components)
            {
                var copy = (Component)Activator.CreateInstance(component.GetType());
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Only value-type and string fields are copied here, so a public List or
                    // object reference gets its field initializer's value, unlike Unity, which
                    // also copies serialized lists and references.
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && (field.FieldType.IsValueType || field.FieldType == typeof(string)))
                    {
                        field.SetValue(copy, field.GetValue(component));
                    }
                }
                clone.Add(copy);
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, clone);
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.Objects.Add(this);
        }

        public Transform transform { get; }
        internal bool activeSelf { get; set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Finds active objects only.</summary>
        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(found => found.name == name && found.activeInHierarchy);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                Engine.Call(component, "OnEnable");
            }
            return component;
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (activeInHierarchy != wasActive)
            {
                Engine.Notify(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>Looks at this object first, then its ancestors.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform current = transform; current != null; current = current.parent)
            {
                T found = current.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>Finds a direct child by name, inactive ones too.</summary>
        public Transform Find(string name)
        {
            return children.FirstOrDefault(child => child.name == name);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
