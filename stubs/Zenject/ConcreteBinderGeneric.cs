// Stand-in for Zenject's binder returned by DiContainer.Bind<T>(): FromInstance, AsSingle.
using System;

namespace Zenject
{
    public class ConcreteBinderGeneric<TContract>
    {
        readonly DiContainer container;

        internal ConcreteBinderGeneric(DiContainer container)
        {
            this.container = container;
            container.SetProvider(typeof(TContract), () => container.Single(typeof(TContract)));
        }

        /// <summary>Resolving TContract gives this instance.</summary>
        public ConcreteBinderGeneric<TContract> FromInstance(TContract instance)
        {
            container.SetProvider(typeof(TContract), () => instance);
            return this;
        }

        /// <summary>One instance for every resolve (the default here).</summary>
        public ConcreteBinderGeneric<TContract> AsSingle()
        {
            return this;
        }
    }
}
