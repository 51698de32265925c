using System;
using TorroLor;
using UniRx;

namespace DrasaRa.Common
{
    /// <summary>
    /// Signals once per whole second of game time, for views that count down.
    /// </summary>
    public class GlobalDiscreteTimer
    {
        private readonly Subject<Null> onSecondPassed = new Subject<Null>();
        private float elapsed;

        public IObservable<Null> OnSecondPassed => onSecondPassed;

        public void Tick(float deltaTime)
        {
            elapsed += deltaTime;
            while (elapsed >= 1f)
            {
                elapsed -= 1f;
                onSecondPassed.OnNext(null);
            }
        }
    }
}
