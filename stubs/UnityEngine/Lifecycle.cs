// Stand-in for Unity's engine: the lifecycle messages (found by reflection on the type and its bases), activation and destruction.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the registries of live objects and behaviours, finds lifecycle methods by reflection
    /// (cached per type, name and argument count), and runs Awake, OnEnable, OnDisable and
    /// OnDestroy. Destroy requests are queued and flushed in batches at the end of a frame.
    /// Anything a flush destroys joins a later batch of the same flush.
    /// </summary>
    internal static class Lifecycle
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo Find(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; m is null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[(type, name, argc)] = m;
        }

        static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            var m = Find(mb.GetType(), name, 0);
            if (m != null) Invoke(mb, m, null);
        }

        internal static bool Send(MonoBehaviour mb, string name, object value)
        {
            var m = Find(mb.GetType(), name, 1);
            if (m != null && (value is null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                Invoke(mb, m, new[] { value });
            else if ((m = Find(mb.GetType(), name, 0)) != null) Invoke(mb, m, null);
            else return false;
            return true;
        }

        /// <summary>Injection hook, then Awake (once), then OnEnable if still active and enabled.</summary>
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awakened)
            {
                mb.m_Awakened = true;
                Object.BeforeAwake?.Invoke(mb);
                Call(mb, "Awake");
            }
            if (!mb.m_EnableSent && mb.isActiveAndEnabled)
            {
                mb.m_EnableSent = true;
                Call(mb, "OnEnable");
            }
        }

        /// <summary>OnDisable if OnEnable was sent; coroutines die with the object's deactivation, not with enabled = false.</summary>
        static void Disable(MonoBehaviour mb, bool deactivated = true)
        {
            if (deactivated) mb.StopAllCoroutines();
            if (!mb.m_EnableSent) return;
            mb.m_EnableSent = false;
            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.gameObject is null || !mb.gameObject.activeInHierarchy || !mb.m_Awakened) return;
            if (mb.enabled) Wake(mb);
            else Disable(mb, false);
        }

        /// <summary>The object became active in the hierarchy: wake its behaviours, then its active children, depth first.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.destroyed && go.activeInHierarchy) Wake(mb);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) Disable(mb);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        internal static void FlushDestroyed()
        {
            while (toDestroy.Count > 0)
            {
                var batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var obj in batch) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray())
                    if (!(c is Transform)) DestroyNow(c);
                go.transform.SetParentSilently(null);
                go.transform.destroyed = go.destroyed = true;
                gameObjects.Remove(go);
            }
            else if (obj is Transform t)
            {
                // In this stub, destroying a Transform destroys its whole GameObject, unlike
                // Unity, which refuses and logs an error.
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.m_Awakened) Call(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
                c.gameObject?.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        /// <summary>Destroys every object at once (the host's fresh start).</summary>
        internal static void DestroyAll()
        {
            toDestroy.Clear();
            foreach (var go in gameObjects.ToArray())
                if (go.transform.parent is null) DestroyNow(go);
            gameObjects.Clear();
            behaviours.Clear();
        }
    }
}
