/*
 * Builds every game subsystem from the configuration and an optional save, and writes them back
 * into one JSON object. The constructor order is a dependency chain: the effects factory feeds the
 * effect processor, which the artifact processor takes. One resource storage is shared by the
 * bathyscaphe module, the journey and the offline statistic. The paywall needs the journey, and
 * the offline statistic needs all three. Session time accumulates through AddSessionTime, and
 * ToJSON stores the running total, which the next start reads back as earlier sessions' time.
 */
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Core.Providing;
using DrasaRa.Bathyscapher.Model.Gaming.Artifacts;
using DrasaRa.Bathyscapher.Model.Gaming.Chests;
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using DrasaRa.Bathyscapher.Model.Gaming.Paywall;
using DrasaRa.Bathyscapher.Model.Gaming.Quests;
using DrasaRa.Bathyscapher.Model.Gaming.Rockfall;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using DrasaRa.Bathyscapher.Model.Gaming.Traveling;
using DrasaRa.Bathyscapher.Model.LuckyWheel;
using DrasaRa.Bathyscapher.Model.Repeller;
using DrasaRa.Bathyscapher.Model.Rockets;
using DrasaRa.Bathyscapher.Model.Saving;
using SimpleJSON;
using TorroLor;

namespace DrasaRa.Bathyscapher.Model.Gaming
{
    /// <summary>
    /// The parts of the game, built from the configuration and the save.
    /// </summary>
    public class GamingState : IGamingState, IEncodable
    {
        /// <summary>
        /// Short save keys, each written by ToJSON and read by the constructor; renaming one means
        /// older saves no longer find that value.
        /// </summary>
        private const string firstStartKey = "frst_strt";
        private const string totalSessionKey = "ttl_ssn";
        private const string postInstallKey = "pst_nstll";
        private const string effectsKey = "ffcts";
        private const string storageKey = "strg";
        private const string journeyKey = "jrn";
        private const string paywallKey = "pwll";

        public long FirstStartTime { get; }

        public long SessionStartTime { get; }

        public bool PostInstallReported { get; internal set; }

        /// <summary>
        /// Adds earlier sessions to this one, e.g. a saved 3600 plus a current 120.7 truncated to
        /// 120 gives 3720.
        /// </summary>
        public long TotalSessionTime => previousSessionsTime + CurrentSessionTime;

        /// <summary>
        /// The cast truncates the accumulated fraction toward zero.
        /// </summary>
        public long CurrentSessionTime => (long)sessionTime;

        public IOfflineStatistic OfflineStatistic => offlineStatistic;

        public ResourceFactory ResourceFactory { get; } = new ResourceFactory();

        public EffectsFactory EffectsFactory { get; }

        public Journey Journey { get; }

        public BathyscapheModule BathyscapheModule { get; }

        public PaywallManager PaywallManager { get; }

        public RepellerProcessor RepellerProcessor { get; } = new RepellerProcessor();

        public RocketsProcessor RocketsProcessor { get; } = new RocketsProcessor();

        public ArtifactProcessor ArtifactProcessor { get; }

        public EffectProcessor EffectProcessor { get; }

        public OceanRewardProcessor OceanRewardProcessor { get; } = new OceanRewardProcessor();

        /// <summary>
        /// Not a separate instance: it is the rockfall module owned by Journey.
        /// </summary>
        public RockfallModule Rockfall => Journey.Rockfall;

        public LuckyWheelManager LuckyWheelManager { get; } = new LuckyWheelManager();

        public QuestManager QuestManager { get; } = new QuestManager();

        /// <param name="saveData">The state's JSON from an earlier run, or null for a new game.</param>
        public GamingState(GameConfiguration configuration, JSONNode saveData, IProvidersRepository repository)
        {
            bool saved = saveData != null;
            // The clock value is truncated to a whole number by the cast.
            SessionStartTime = (long)Chronometer.TimeModule.ActualTime;
            // On a new game the first start is this session's start.
            FirstStartTime = saved ? saveData[firstStartKey].AsLong : SessionStartTime;
            previousSessionsTime = saved ? saveData[totalSessionKey].AsLong : 0;
            // With no save this is false without reading any key.
            PostInstallReported = saved && saveData[postInstallKey].AsBool;

            // The order of these three lines is required: EffectProcessor needs the factory, and
            // ArtifactProcessor needs the processor.
            EffectsFactory = new EffectsFactory(configuration.data.effects);
            EffectProcessor = new EffectProcessor(EffectsFactory, saved ? saveData[effectsKey] : null);
            ArtifactProcessor = new ArtifactProcessor(configuration.data.artifacts, EffectProcessor);

            // The repository may be null; ?. then hands null shop and alerting providers to the
            // storage and its licensor.
            var storage = new ResourceStorage(configuration, repository?.ShopingProvider, saved ? saveData[storageKey] : null,
                repository?.AlertingProvider);
            // The same storage instance goes to the module, the journey and the offline statistic;
            // ToJSON reaches it through BathyscapheModule.ResourceStorage.
            BathyscapheModule = new BathyscapheModule(configuration, storage);
            Journey = new Journey(configuration, BathyscapheModule, storage, new ChestsProcessor(),
                saved ? saveData[journeyKey] : null);
            // The paywall is built after Journey because it takes the journey.
            PaywallManager = new PaywallManager(configuration, repository, Journey, saved ? saveData[paywallKey] : null);
            // Built last because it reads the paywall, the journey and the storage.
            offlineStatistic = new OfflineStatistic(PaywallManager, Journey, storage);
        }

        /// <summary>
        /// Counts the played time of this session.
        /// </summary>
        internal void AddSessionTime(float dt)
        {
            // Float frame deltas are summed into a double, so many small steps lose less precision
            // than a float sum would.
            sessionTime += dt;
        }

        JSONNode IEncodable.ToJSON()
        {
            // TotalSessionTime is saved under totalSessionKey, so the next start reads it as
            // previousSessionsTime and the total keeps growing across sessions; only the current
            // paywall is saved.
            return new JSONObject
            {
                [firstStartKey] = FirstStartTime,
                [totalSessionKey] = TotalSessionTime,
                [postInstallKey] = PostInstallReported,
                [effectsKey] = ((IEncodable)EffectProcessor).ToJSON(),
                [storageKey] = ((IEncodable)BathyscapheModule.ResourceStorage).ToJSON(),
                [journeyKey] = ((IEncodable)Journey).ToJSON(),
                [paywallKey] = ((IEncodable)PaywallManager.CurrentPaywall).ToJSON()
            };
        }

        /// <summary>
        /// Kept internal so the model can call Process, while outside code sees it through the
        /// OfflineStatistic property.
        /// </summary>
        internal readonly OfflineStatistic offlineStatistic;
        private readonly long previousSessionsTime;
        private double sessionTime;
    }
}
