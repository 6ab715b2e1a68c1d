// Stand-in for Unity's engine (UnityEngine), which does not run here: the objects of a scene,
// their components and transforms. Plain; it holds only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object obj)
        {
            return (object)obj != null && !obj.destroyed && !(obj is Component c && c.gameObject.destroyed);
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }

        /// <summary>Clones a GameObject, or the GameObject of a component, with its children and
        /// components into the scene, and returns the clone of what was given.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = source.Clone();
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.Register();
            if (original is GameObject) return copy;
            return copy.components[source.components.IndexOf((Component)original)];
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0);
        }

        /// <summary>Destroys at the end of the frame in which t seconds have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.timeSinceLevelLoad + t));
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool active = true;
        internal List<Component> components = new List<Component>();

        public Transform transform { get; private set; }

        /// <summary>A new object is part of the scene; Engine.KeepOut makes it a prefab.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component[] GetComponents(Type type)
        {
            return components.FindAll(type.IsInstanceOfType).ToArray();
        }

        /// <summary>
        /// Unity's GetComponentInChildren skips components on inactive objects; this stub searches
        /// itself and every child depth first without looking at active, and the ?? stops further
        /// searching once one is found.
        /// </summary>
        public Component GetComponentInChildren(Type type)
        {
            Component found = GetComponent(type);
            foreach (Transform child in transform.children)
                found = found ?? child.gameObject.GetComponentInChildren(type);
            return found;
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
        }

        /// <summary>Finds an active scene object by name, or by a path such as "/A/B" from a root.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject candidate in Engine.scene)
            {
                if (!candidate.active || candidate.name != parts[parts.Length - 1]) continue;
                Transform step = candidate.transform;
                int i = parts.Length - 1;
                while (i > 0 && step.parent != null && step.parent.name == parts[i - 1])
                {
                    step = step.parent;
                    i--;
                }
                if (i == 0 && (!name.StartsWith("/") || step.parent == null)) return candidate;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null here, where Unity throws a UnityException.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return Engine.scene.Find(g => g.active && g.tag == tag);
        }

        internal GameObject Clone()
        {
            GameObject copy = (GameObject)Copy();
            copy.components = new List<Component>();
            foreach (Component component in components)
            {
                Component clone = (Component)component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.children = new List<Transform>();
            foreach (Transform child in transform.children)
            {
                Transform clone = child.gameObject.Clone().transform;
                clone.parentTransform = copy.transform;
                copy.transform.children.Add(clone);
            }
            return copy;
        }

        internal void Register()
        {
            Engine.scene.Add(this);
            foreach (Transform child in transform.children) child.gameObject.Register();
            if (active)
                foreach (MonoBehaviour behaviour in components.FindAll(c => c is MonoBehaviour))
                    Engine.Call(behaviour, "OnEnable");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Returns nothing here, while Unity's StartCoroutine returns a Coroutine that can be kept
        /// and stopped.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public enum Space { World, Self }

    /// <summary>Position follows the parent's position; rotation and scale are the object's own.</summary>
    public class Transform : Component
    {
        private Vector3 localPosition;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + (relativeTo == Space.World ? translation : rotation * translation);
        }
    }
}
