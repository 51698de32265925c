// Stand-in for Zenject's DiContainer: bindings, Resolve, Inject ([Inject] methods, base types first) and prefab instantiation with injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    /// <summary>
    /// Maps each contract type to a provider; Resolve runs it, and the default provider builds one
    /// cached instance per type through its widest constructor, resolving parameters recursively,
    /// then injects it.
    /// </summary>
    public class DiContainer
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        readonly Dictionary<Type, Func<object>> providers = new Dictionary<Type, Func<object>>();
        readonly Dictionary<Type, object> singles = new Dictionary<Type, object>();
        static readonly ConditionalWeakTable<object, object> injected = new ConditionalWeakTable<object, object>();

        public DiContainer()
        {
            providers[typeof(DiContainer)] = () => this;
        }

        public ConcreteBinderGeneric<TContract> Bind<TContract>()
        {
            return new ConcreteBinderGeneric<TContract>(this);
        }

        internal void SetProvider(Type contract, Func<object> provider)
        {
            providers[contract] = provider;
        }

        internal object Single(Type concrete)
        {
            object instance;
            if (singles.TryGetValue(concrete, out instance)) return instance;
            var ctor = concrete.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            instance = ctor.Invoke(ctor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            singles[concrete] = instance;
            Inject(instance);
            return instance;
        }

        public object Resolve(Type contract)
        {
            Func<object> provider;
            if (!providers.TryGetValue(contract, out provider))
                throw new InvalidOperationException("Zenject: no binding for " + contract.FullName);
            return provider();
        }

        /// <summary>Clones the prefab (a GameObject, or the GameObject of a component) under the parent and returns the clone's T;
        /// every MonoBehaviour of the clone is injected by this container, active ones right before their Awake.</summary>
        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parent = null)
        {
            var previous = Object.BeforeAwake;
            Object.BeforeAwake = mb => Inject(mb);
            GameObject clone;
            try
            {
                var source = prefab as GameObject ?? ((Component)prefab).gameObject;
                clone = Object.Instantiate(source, parent);
            }
            finally
            {
                Object.BeforeAwake = previous;
            }
            foreach (var mb in clone.GetComponentsInChildren<MonoBehaviour>(true)) Inject(mb);
            return clone.GetComponent<T>();
        }

        /// <summary>Calls [Inject] methods, base types first; each object only once (by any container).</summary>
        public void Inject(object target)
        {
            if (target == null) return;
            if (!injected.TryAdd(target, null)) return;
            var chain = new List<Type>();
            for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
            {
                // Only methods are injected in this stub; Zenject also fills [Inject] fields and
                // properties, which stay untouched here.
                foreach (var m in t.GetMethods(Members).Where(m => m.IsDefined(typeof(InjectAttribute), false)))
                    m.Invoke(target, m.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            }
        }
    }
}
