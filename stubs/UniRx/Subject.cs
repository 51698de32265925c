// Stand-in for UniRx's Subject<T>: a hot, synchronous event stream without replay (hands on to System.Reactive).
using System;

namespace UniRx
{
    public class Subject<T> : IObservable<T>
    {
        readonly System.Reactive.Subjects.Subject<T> inner = new System.Reactive.Subjects.Subject<T>();

        public void OnNext(T value) { inner.OnNext(value); }
        public IDisposable Subscribe(IObserver<T> observer) { return inner.Subscribe(observer); }
    }
}
