using System;
using SimpleJSON;
using TorroLor;
using UniRx;

namespace DrasaRa.Bathyscapher.Model.Gaming.LocationFlags
{
    /// <summary>
    /// Collects a location's flags as the journey passes them: each entry spreads its flags
    /// evenly from its minimum to its maximum distance.
    /// </summary>
    public class LocationFlagsProcessor
    {
        private readonly LocationFlagsDataContainer container;
        private readonly Subject<PInt> onCollectedFlagsChange = new Subject<PInt>();

        private int collectedFlags;

        /// <summary>
        /// Fires with the new total when it changes.
        /// </summary>
        public IObservable<PInt> OnCollectedFlagsChange => onCollectedFlagsChange;

        public LocationFlagsProcessor(JSONNode node)
        {
            container = new LocationFlagsDataContainer(node);
        }

        /// <param name="silent">Sets the total without firing (on load).</param>
        public void UpdateDistance(int locationId, double distance, bool silent = false)
        {
            int total = 0;
            foreach (LocationFlags flags in container.Entities)
            {
                if (flags.location != locationId || distance < flags.minDistance)
                    continue;
                double share = flags.maxDistance > flags.minDistance
                    ? (distance - flags.minDistance) / (flags.maxDistance - flags.minDistance)
                    : 1;
                total += (int)(Math.Min(share, 1) * flags.maxFlags);
            }

            if (total == collectedFlags)
                return;
            collectedFlags = total;
            if (!silent)
                onCollectedFlagsChange.OnNext(total);
        }
    }
}
