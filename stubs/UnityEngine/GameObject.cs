// Stand-in for Unity's engine (UnityEngine.GameObject), not the engine rebuilt: components, activation and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds an object's components and active flag, with children reached through its Transform,
    /// and hands lifecycle work to Lifecycle. Construction registers the object in
    /// Lifecycle.gameObjects, and Attach registers each behaviour. SetActive calls Activate or
    /// Deactivate only when activeInHierarchy actually changes. AddComponent wakes a new behaviour
    /// at once when the object is active in the hierarchy.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = (Transform)Attach(rect ? new RectTransform() : new Transform());
            Lifecycle.gameObjects.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was == activeInHierarchy) return;
            if (value) Lifecycle.Activate(this);
            else Lifecycle.Deactivate(this);
        }

        internal void SetActiveSilently(bool value) => active = value;

        internal Component Attach(Component c)
        {
            c.Owner = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Lifecycle.behaviours.Add(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adding a RectTransform replaces the Transform; required components are added first; on an active object the new behaviour is awakened and enabled.</summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transform)) return transform;
                var rt = new RectTransform();
                transform.CopyValuesTo(rt);
                transform.ReplaceWith(rt);
                components[components.IndexOf(transform)] = rt;
                rt.Owner = this;
                transform.destroyed = true;
                transform = rt;
                return rt;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) is null) AddComponent(req.m_Type0);
            var c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is MonoBehaviour mb && activeInHierarchy) Lifecycle.Wake(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            result.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform) Collect(child.gameObject, includeInactive, result);
        }

        /// <summary>Calls the method named <paramref name="methodName"/> (any access, with no parameter or one) on every behaviour of this active object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
                received |= Lifecycle.Send(mb, methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
