// Stand-in for UniRx's IReadOnlyReactiveProperty<T>: a value one can read and observe (emits the value on subscribe).
using System;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }
}
