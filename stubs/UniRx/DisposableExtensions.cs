// Stand-in for UniRx's DisposableExtensions: AddTo a collection (e.g. CompositeDisposable) or to a component's lifetime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        /// <summary>Disposed when the component's GameObject is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            var trigger = component.GetComponent<DisposeOnDestroy>() ?? component.gameObject.AddComponent<DisposeOnDestroy>();
            trigger.disposables.Add(disposable);
            return disposable;
        }
    }
}
