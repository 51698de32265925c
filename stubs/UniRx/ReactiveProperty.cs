// Stand-in for UniRx's ReactiveProperty<T>: emits its value on subscribe, then each change (not equal values); Dispose completes it.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace UniRx
{
    public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        readonly BehaviorSubject<T> subject;
        T value;

        public ReactiveProperty() : this(default(T)) { }
        public ReactiveProperty(T initialValue) { value = initialValue; subject = new BehaviorSubject<T>(initialValue); }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                subject.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer) { return subject.Subscribe(observer); }
        public void Dispose() { subject.OnCompleted(); }
    }
}
