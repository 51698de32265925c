/*
 * Replays the time away in one step. The paywall takes its share first, and the rest is capped at
 * the oxygen time. The journey is ticked once over that span. The distance and the hold's total
 * are compared before and after, and each moment is reported as seconds since the player left.
 * HasOfflineInfo stays set until Showed clears it.
 */
using System;
using DrasaRa.Bathyscapher.Model.Gaming.Paywall;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using DrasaRa.Bathyscapher.Model.Gaming.Traveling;

namespace DrasaRa.Bathyscapher.Model.Gaming
{
    /// <summary>
    /// Plays the time the player was away: the paywall's offline time first, then travel and
    /// extraction while the vessel's oxygen lasts, and keeps what happened for the screen.
    /// </summary>
    public class OfflineStatistic : IOfflineStatistic
    {
        private readonly PaywallManager paywallManager;
        private readonly Journey journey;
        private readonly ResourceStorage storage;

        public bool HasOfflineInfo { get; private set; }

        public float OxygenEndTime { get; private set; }

        public long MilesPassed { get; private set; }

        public float StorageFillTime { get; private set; }

        public ResourceAmount ResourceCollected { get; private set; }

        public OfflineStatistic(PaywallManager paywallManager, Journey journey, ResourceStorage storage)
        {
            this.paywallManager = paywallManager;
            this.journey = journey;
            this.storage = storage;
        }

        public void Process(float seconds)
        {
            // OfflineTick returns the seconds it leaves over; the difference is the paywall's
            // penalty, which offsets the reported moments.
            float left = paywallManager.CurrentPaywall.OfflineTick(seconds);
            float penalty = seconds - left;
            float travelTime = Math.Min(left, journey.OxygenTime);
            // Example: 1000 s away, 700 left, oxygen 500: penalty 300, travel 500, oxygen ended at
            // 800 s; it is 0 when oxygen outlasts the time left.
            OxygenEndTime = left > journey.OxygenTime ? penalty + journey.OxygenTime : 0;

            double fillTime = journey.TimeToFillHold();
            // It is 0 for an already-full hold (fill time 0) or one not filled within travelTime.
            // With fill time 200 in the example above, the hold filled at 500 s.
            StorageFillTime = fillTime > 0 && fillTime <= travelTime ? penalty + (float)fillTime : 0;

            double distance = journey.Distance;
            ResourceAmount amount = storage.TotalAmount;
            // Snapshots are taken before the single Tick, so the deltas cover only this offline
            // span.
            journey.Tick(travelTime);
            MilesPassed = (long)Math.Round(journey.Distance - distance);
            ResourceCollected = storage.TotalAmount - amount;
            HasOfflineInfo = true;
        }

        public void Showed()
        {
            HasOfflineInfo = false;
        }
    }
}
