/*
 * Stand-in for Unity's Object, GameObject, Component, Transform and MonoBehaviour: only the members
 * the scripts call, plus what the host needs to make objects and prefabs. Engine does the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = original.transform.localScale;

            foreach (var component in original.components.Where(c => c is not Transform))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                for (var type = component.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // This copy is shallow. A field that points to the original or to its
                        // components still points there in the clone. Unity's Instantiate remaps
                        // such references to the copy.
                        field.SetValue(clone, field.GetValue(component));
                    }
                }
                copy.Add(clone);
            }

            copy.SetActive(original.activeSelf);
            Engine.Awake(copy);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destroying a component does nothing here. Unity removes just that component.
            if (obj is GameObject gameObject)
            {
                Engine.Destroy(gameObject);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Passing a component does nothing here. Unity keeps that component's whole
            // GameObject.
            if (target is GameObject gameObject)
            {
                gameObject.kept = true;
            }
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.Active().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = Add(new Transform());
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        /// <summary>For the host: finds an active object of the scene by its name.</summary>
        public static GameObject Find(string name)
        {
            return Engine.Active().FirstOrDefault(g => g.name == name);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value)
            {
                Engine.StopRoutines(this);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return Add(new T());
        }

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public void Rotate(Vector3 eulers)
        {
            rotation = rotation * Quaternion.Euler(eulers);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Repeat(this, methodName, time, repeatRate);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
