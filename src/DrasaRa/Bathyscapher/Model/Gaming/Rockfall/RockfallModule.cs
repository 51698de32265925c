using System;
using SimpleJSON;
using TorroLor;
using UniRx;

namespace DrasaRa.Bathyscapher.Model.Gaming.Rockfall
{
    /// <summary>
    /// Starts a rockfall every configured interval of kilometres once the journey passes the
    /// start kilometre; every hard_every-th one is hard.
    /// </summary>
    public class RockfallModule
    {
        private readonly RockfallsCommon common;
        private readonly double interval;
        private readonly int hardEvery;
        private readonly Subject<Null> onStartHardRockfall = new Subject<Null>();

        private int startedRockfalls;

        public IObservable<Null> OnStartHardRockfall => onStartHardRockfall;

        public RockfallModule(JSONNode node)
        {
            common = new RockfallsCommon(node);
            interval = node["interval"].AsDouble;
            hardEvery = node["hard_every"].AsInt;
        }

        /// <param name="silent">Counts the rockfalls already passed without firing (on load).</param>
        public void UpdateDistance(double distance, bool silent = false)
        {
            if (distance < common.kilometerOfStart || interval <= 0)
                return;

            int count = (int)((distance - common.kilometerOfStart) / interval) + 1;
            while (startedRockfalls < count)
            {
                startedRockfalls++;
                if (!silent && hardEvery > 0 && startedRockfalls % hardEvery == 0)
                    onStartHardRockfall.OnNext(null);
            }
        }
    }
}
