// A stand-in for the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            return a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        internal virtual void Kill()
        {
            destroyed = true;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            Engine.destroys.Add((obj, Time.time + t));
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only GameObjects are cloned, and only their components, not their child objects. A
            // component passed as the original makes source null, and the call throws. Unity
            // clones the component's whole object with its children and returns the copied
            // component.
            GameObject source = original as GameObject;
            // The clone is always active and parentless, even when the template is inactive. No
            // Awake or OnEnable is sent to its components here. In Unity the clone keeps the
            // original's active state and its scripts get Awake and OnEnable.
            GameObject clone = new GameObject(source.name);
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object> { [source] = clone, [source.transform] = clone.transform };
            foreach (Component component in source.components.Skip(1))
            {
                Component copy = (Component)component.MemberwiseClone();
                clone.components.Add(copy);
                copies[component] = copy;
            }
            foreach (Component copy in clone.components.Skip(1))
            {
                for (Type type = copy.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(copy) is Object value && copies.TryGetValue(value, out Object pointed))
                        {
                            field.SetValue(copy, pointed);
                        }
                    }
                }
            }
            return clone as T;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Find<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Find<T>().ToArray();
        }

        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object
        {
            return FindObjectsOfType<T>();
        }
    }

    public enum FindObjectsSortMode
    {
        None
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal bool live => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.live);

        public void SetActive(bool value)
        {
            // Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            if (component is Behaviour behaviour && behaviour.isActiveAndEnabled)
            {
                // OnEnable is sent, but never Awake, which Unity calls first.
                behaviour.Send("OnEnable");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.live && o.tag == tag).ToArray();
        }

        internal override void Kill()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            foreach (Transform child in transform)
            {
                child.gameObject.Kill();
            }
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool started;
        internal bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.live;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                bool wasEnabled = isEnabled;
                isEnabled = value;
                if (value && !wasEnabled && isActiveAndEnabled)
                {
                    Send("OnEnable");
                }
            }
        }

        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return Activator.CreateInstance<T>();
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

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward => rotation * Vector3.forward;

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored, while Unity adds the missing component when this one is
        /// added.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }
}
