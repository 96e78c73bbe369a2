// Stand-in for the Unity engine's objects: Object (Instantiate, Destroy), GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with only the members that src/, the start and the tests call. The scene and the
// messages that Unity sends are kept by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static Object Instantiate(Object original)
        {
            Transform from = ObjectOf(original).transform;
            return Instantiate(original, from.position, from.rotation);
        }

        /// <summary>
        /// Clones the object of original (a prefab, or any object) into the scene, with references to that object and
        /// its components pointed at the clone's own, as Unity does; the clone gets Awake at once.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = ObjectOf(original);
            var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
            var map = new Dictionary<object, object> { { source, clone } };
            clone.components.Clear();
            foreach (Component component in source.components)
            {
                var copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                map[component] = copy;
                clone.components.Add(copy);
            }
            clone.transform = (Transform)map[source.transform];
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (Component copy in clone.components)
                for (Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(copy);
                        if (value != null && map.TryGetValue(value, out object own))
                            field.SetValue(copy, own);
                    }
            PlayerLoop.Awake(clone);
            return (Object)map[original];
        }

        static GameObject ObjectOf(Object original)
        {
            return original as GameObject ?? ((Component)original).gameObject;
        }

        /// <summary>Destroys a game object at the end of this frame, or t seconds later.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            PlayerLoop.destroys.Add(new KeyValuePair<GameObject, float>((GameObject)obj, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A new object is in the scene; the start takes a prefab out of it again.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (!PlayerLoop.building)
                PlayerLoop.Awake(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        /// <summary>Objects have no parents here, so the local position is the position.</summary>
        public Vector3 localPosition { get { return position; } set { position = value; } }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                bool was = isEnabled;
                isEnabled = value;
                if (was && !value && this is MonoBehaviour behaviour && behaviour.awoken)
                    PlayerLoop.Send(this, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this);
        }
    }
}
