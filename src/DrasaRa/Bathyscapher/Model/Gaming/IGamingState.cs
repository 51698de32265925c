/*
 * Aggregates session timing, offline statistics, factories and gameplay modules behind read-only
 * properties, so consumers can read game state but cannot replace any part of it.
 */
using DrasaRa.Bathyscapher.Model.Gaming.Artifacts;
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using DrasaRa.Bathyscapher.Model.Gaming.LuckyWheel;
using DrasaRa.Bathyscapher.Model.Gaming.Paywall;
using DrasaRa.Bathyscapher.Model.Gaming.Quests;
using DrasaRa.Bathyscapher.Model.Gaming.Rockfall;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using DrasaRa.Bathyscapher.Model.Gaming.Traveling;
using DrasaRa.Bathyscapher.Model.Repeller;
using DrasaRa.Bathyscapher.Model.Rockets;
using DrasaRa.Bathyscapher.Model.LuckyWheel;

namespace DrasaRa.Bathyscapher.Model.Gaming
{
    public interface IGamingState
    {
        /// <summary>
        /// Timing values are plain longs and the interface defines no setters, so how they advance
        /// is left to the implementation.
        /// </summary>
        long FirstStartTime { get; }
        
        long SessionStartTime { get; }

        bool PostInstallReported { get; }

        long TotalSessionTime { get; }

        long CurrentSessionTime { get; }

        IOfflineStatistic OfflineStatistic { get; }

        ResourceFactory ResourceFactory { get; }

        EffectsFactory EffectsFactory { get; }

        /// <summary>
        /// This is the same Journey type that IGamingManagerProvider exposes.
        /// </summary>
        Journey Journey { get; }

        BathyscapheModule BathyscapheModule { get; }

        PaywallManager PaywallManager { get; }

        RepellerProcessor RepellerProcessor { get; }

        RocketsProcessor RocketsProcessor { get; }

        ArtifactProcessor ArtifactProcessor { get; }

        EffectProcessor EffectProcessor { get; }

        OceanRewardProcessor OceanRewardProcessor { get; }

        RockfallModule Rockfall { get; }

        LuckyWheelManager LuckyWheelManager { get; }

        QuestManager QuestManager { get; }
    }
}
