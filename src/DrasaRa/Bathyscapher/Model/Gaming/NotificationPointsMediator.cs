/*
 * The constructor wires two sources into one change stream: the clan counters push straight
 * through, and a one-second timer reruns Recalculate, which checks every configured detail and
 * vessel against the hold. Recalculate fires only when one of its two flags changes. The event
 * carries no data, so subscribers should read the flag properties again after each OnChange.
 */
using System;
using System.Collections.Generic;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Gaming.Details;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using DrasaRa.Common;
using TorroLor;
using TorroLor.Clans;
using TorroLor.GameCore;
using TorroLor.GameCore.Features.Clans;
using UniRx;

namespace DrasaRa.Bathyscapher.Model.Gaming
{
    /// <summary>
    /// Gathers the reasons for notification dots and reports when any of them changes. It checks
    /// every second whether the hold has all a not installed detail or a not owned vessel needs, and
    /// follows the clans' unread messages and join requests. The program has no lucky wheel,
    /// artifact offers, map news or rewarded ads, so those flags stay false.
    /// </summary>
    public class NotificationPointsMediator
    {
        private readonly Subject<Null> onChange = new Subject<Null>();
        private readonly GameConfiguration configuration;
        private readonly BathyscapheModule module;
        private readonly IState clans;

        public IObservable<Null> OnChange => onChange;

        public bool AvailableDetail { get; private set; }

        public bool AvailableBathyscaphe { get; private set; }

        public bool LuckyWheelReady => false;

        public bool ArtifactsReady => false;

        /// <summary>
        /// Read from the clan state on each access rather than stored; the clan events only tell
        /// subscribers to read it again.
        /// </summary>
        public bool ClansNotification => clans.UnreadedMessageCount > 0 || clans.JoinRequestsCount > 0;

        public bool MapNotification => false;

        public bool AdsArtifactCanBeReady => false;

        public NotificationPointsMediator(GameConfiguration configuration, IGamingManager gaming, GlobalDiscreteTimer timer)
        {
            this.configuration = configuration;
            module = gaming.State.BathyscapheModule;
            clans = BBGC.Features.GetFeature<ClansFeature>().Core.State;
            clans.OnNewMessagesCountChanged += () => onChange.OnNext(null);
            clans.OnJoinRequestsCountChanged += () => onChange.OnNext(null);
            timer.OnSecondPassed.Subscribe(_ => Recalculate());
            // This runs once so the flags are correct before the first second passes. Any event it
            // raises reaches no subscriber, because a Subject does not replay past values.
            Recalculate();
        }

        private void Recalculate()
        {
            bool detailAvailable = false;
            foreach (Detail.Base baseData in configuration.data.details.Entities)
            {
                // The |= keeps looping over every entry instead of stopping at the first match. A
                // detail counts only if it is not installed and the hold covers its whole craft
                // pack.
                detailAvailable |= !module.HasInstalled(baseData) && HoldHas(baseData.craftPack);
            }

            bool bathyscapheAvailable = false;
            foreach (Bathyscaphe.Base baseData in configuration.data.bathyscaphes.Entities)
            {
                bathyscapheAvailable |= !module.Owns(baseData) && HoldHas(baseData.craftPack);
            }

            if (detailAvailable == AvailableDetail && bathyscapheAvailable == AvailableBathyscaphe)
            {
                return;
            }

            AvailableDetail = detailAvailable;
            AvailableBathyscaphe = bathyscapheAvailable;
            onChange.OnNext(null);
        }

        /// <summary>
        /// Returns false at the first resource whose stored amount is below the need. For example,
        /// with pack {3: 10} and 7 of resource 3 stored, it returns false. An empty pack returns
        /// true.
        /// </summary>
        private bool HoldHas(IDictionary<int, ResourceAmount> pack)
        {
            ResourceStorage storage = module.ResourceStorage;
            foreach (KeyValuePair<int, ResourceAmount> need in pack)
            {
                if (storage.GetResourceAmount(need.Key) < need.Value)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
