// Stand-in for Unity's engine (UnityEngine.Object), not the engine rebuilt: identity, fake null of destroyed objects, Instantiate, Destroy.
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
        string objectName;
        internal bool destroyed;

        /// <summary>Called for every MonoBehaviour right before its Awake (once), so a container (Zenject) can inject first.</summary>
        internal static Action<MonoBehaviour> BeforeAwake;

        public virtual string name { get => objectName; set => objectName = value; }

        public override string ToString() => name + " (" + GetType().Name + ")";

        static bool IsNull(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is null ? destroyed : ReferenceEquals(this, other);

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        /// <summary>Destruction happens at the end of the current (or next) frame; OnDisable/OnDestroy follow.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Lifecycle.ScheduleDestroy(obj);
        }

        // Scenes are never unloaded by this stand-in, so every object already survives a scene load.
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>The first object or component of type T on an active GameObject, in creation order.</summary>
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>Every object or component of type T on active GameObjects, in creation order (the host reads the UI with it).</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Lifecycle.gameObjects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T t) found.Add(t);
                found.AddRange(go.GetComponents<T>());
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>Clones a GameObject hierarchy (or the one owning a component) under <paramref name="parent"/>, keeping local values;
        /// serialized fields are copied (shallow) and references into the cloned hierarchy re-pointed to the clones. Active clones are awakened.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneObjects(source, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            root.name = source.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (root.activeInHierarchy) Lifecycle.Activate(root);
            return (T)map[original];
        }

        static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform);
            go.SetActiveSilently(source.activeSelf);
            map[source] = go;
            source.transform.CopyValuesTo(go.transform);
            map[source.transform] = go.transform;
            foreach (var c in source.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform)
                CloneObjects(child.gameObject, map).transform.SetParentSilently(go.transform);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        || !Serializable(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        // What Unity serializes: primitives, strings, enums, engine values and objects, [Serializable] types, arrays and lists of them.
        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine")
            || (t.IsArray ? Serializable(t.GetElementType())
                : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Serializable(t.GetGenericArguments()[0])
                : t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System"));

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var clone) ? clone : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(Remap(item, map));
                    return copy;
                default: return value;
            }
        }
    }
}
