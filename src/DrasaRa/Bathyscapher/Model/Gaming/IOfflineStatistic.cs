using DrasaRa.Bathyscapher.Model.Gaming.Storaging;

namespace DrasaRa.Bathyscapher.Model.Gaming
{
    /// <summary>
    /// What happened while the player was away.
    /// </summary>
    public interface IOfflineStatistic
    {
        bool HasOfflineInfo { get; }

        /// <summary>
        /// Seconds into the absence at which the oxygen ran out; 0 when it lasted.
        /// </summary>
        float OxygenEndTime { get; }

        long MilesPassed { get; }

        /// <summary>
        /// Seconds into the absence at which the hold became full; 0 when it did not.
        /// </summary>
        float StorageFillTime { get; }

        ResourceAmount ResourceCollected { get; }

        /// <summary>
        /// Marks the statistic as shown.
        /// </summary>
        void Showed();
    }
}
