// Stand-in for the Unity engine (UnityEngine): objects, components and transforms, with Unity's
// null rule and the messages the engine sends them. Part of the stand-in engine, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>Unity's null rule: a destroyed object is false and equals null.</summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && !this);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Gives the bare name, unlike Unity, whose ToString adds the type in brackets after the
        /// name.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Engine.Clone(original, position, rotation);

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T t) return t;
                foreach (Component c in go.components)
                {
                    if (c is T found && (!(c is Behaviour b) || b.enabled)) return found;
                }
            }
            return null;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        [SerializeField] string m_name;
        public string tag = "Untagged";
        [SerializeField] internal bool m_active = true;
        internal bool prefab;
        internal bool keepOnLoad;
        internal readonly List<Component> components = new List<Component>();

        public override string name { get => m_name; set => m_name = value; }
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            m_name = name;
            // Every object gets a RectTransform here, unlike Unity, where a plain GameObject gets
            // a Transform and only UI objects get a RectTransform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Register(this);
        }

        public bool activeSelf => m_active;

        /// <summary>A prefab's objects are outside the scene and never active.</summary>
        internal bool inScene => !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.inScene);

        public bool activeInHierarchy => m_active && inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && c);

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && c);

        public T[] GetComponents<T>() => components.Where(c => c is T && c).Cast<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            // Inactive children and their components are searched too, unlike Unity, whose
            // GetComponentInChildren without includeInactive only returns components on active
            // objects.
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && !Engine.Building) Engine.Wake(c);
            return c;
        }

        /// <summary>Calls the named method on every script of this object, as Unity does.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                {
                    if (Engine.Call(mb, methodName, value == null ? null : new[] { value }, true)) received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal bool awoken;
        internal bool onEnabled;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
            => gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (!(this is MonoBehaviour mb) || !awoken || !gameObject.activeInHierarchy) return;
                if (value && !onEnabled) { onEnabled = true; Engine.Call(mb, "OnEnable"); }
                else if (!value && onEnabled) { onEnabled = false; Engine.Call(mb, "OnDisable"); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(routine);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        [SerializeField] Vector3 m_localPosition;
        [SerializeField] Quaternion m_rotation = Quaternion.identity;
        [SerializeField] Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => m_parent;
            set => SetParent(value);
        }

        /// <summary>Keeps the local position; the world position follows the new parent.</summary>
        public void SetParent(Transform p)
        {
            bool was = gameObject.activeInHierarchy;
            // Unity's SetParent keeps the world position by default; here the local offset stays,
            // so the child's world position jumps to follow the new parent.
            m_parent?.children.Remove(this);
            m_parent = p;
            p?.children.Add(this);
            if (!was && gameObject.activeInHierarchy) Engine.Activate(gameObject);
            else if (was && !gameObject.activeInHierarchy) Engine.Deactivate(gameObject);
        }

        public Transform root => m_parent == null ? this : m_parent.root;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }

        /// <summary>World position: the parent's position plus the local offset (no parent rotation or scale).</summary>
        public Vector3 position
        {
            get => m_parent == null ? m_localPosition : m_parent.position + m_localPosition;
            set => m_localPosition = m_parent == null ? value : value - m_parent.position;
        }

        /// <summary>
        /// Stored and returned as set, unlike Unity, where rotation is the world rotation and so
        /// includes every parent's rotation.
        /// </summary>
        public Quaternion rotation { get => m_rotation; set => m_rotation = value; }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }
    }

    /// <summary>Every object carries one; anchoredPosition is the local x and y.</summary>
    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta { get => m_sizeDelta; set => m_sizeDelta = value; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
