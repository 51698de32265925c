// Stand-in for UniRx's ObservableExtensions: Subscribe with a callback (hands on to System.Reactive).
using System;

namespace UniRx
{
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return System.ObservableExtensions.Subscribe(source, onNext);
        }
    }
}
