// Stand-in for UniRx's Observable.Timer: fires once on the frame loop after the given scaled time (hands on to System.Reactive).
using System;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        /// <summary>Emits 0 and completes once dueTime of scaled game time has passed; disposing first cancels it.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return Rx.Create<long>(observer =>
            {
                double left = dueTime.TotalSeconds;
                Action tick = null;
                tick = () =>
                {
                    left -= Time.deltaTime;
                    if (left > 0) return;
                    PlayerLoop.OnFrame -= tick;
                    observer.OnNext(0L);
                    observer.OnCompleted();
                };
                PlayerLoop.OnFrame += tick;
                return () => PlayerLoop.OnFrame -= tick;
            });
        }
    }
}
