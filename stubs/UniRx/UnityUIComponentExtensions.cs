// Stand-in for UniRx's UnityUIComponentExtensions: a Button's clicks as an observable.
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        /// <summary>Emits once per click; disposing the subscription removes the listener.</summary>
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return Rx.Create<Unit>(observer =>
            {
                UnityAction call = () => observer.OnNext(Unit.Default);
                button.onClick.AddListener(call);
                return () => button.onClick.RemoveListener(call);
            });
        }
    }
}
