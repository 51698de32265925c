/*
 * Tracks the distance travelled and drives extraction and travel each tick. Extraction uses the
 * current level's rate times the vessel's extraction speed. Travel moves the vessel by its speed.
 * Every distance change is pushed to the level, location-flag and rockfall processors in that
 * order. Only the distance is saved; the processors are rebuilt from configuration and brought up
 * to the saved distance with silent set.
 */
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Gaming.Chests;
using DrasaRa.Bathyscapher.Model.Gaming.LocationFlags;
using DrasaRa.Bathyscapher.Model.Gaming.Rockfall;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using DrasaRa.Bathyscapher.Model.Saving;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.Traveling
{
    /// <summary>
    /// The vessel's journey: it moves at the vessel's speed, and the current level's resources
    /// fill the hold at the vessel's extraction speed.
    /// </summary>
    public class Journey : ITickable, IEncodable
    {
        private const string distanceKey = "dstnc";

        private readonly BathyscapheModule bathyscapheModule;
        private readonly ResourceStorage storage;

        /// <summary>
        /// Distance travelled, in kilometres.
        /// </summary>
        public double Distance { get; private set; }

        /// <summary>
        /// Seconds the vessel's oxygen lasts while the player is away.
        /// </summary>
        public float OxygenTime { get; }

        public ChestsProcessor ChestsProcessor { get; }

        public LevelProcessor LevelProcessor { get; }

        public LocationFlagsProcessor LocationFlagsProcessor { get; }

        public RockfallModule Rockfall { get; }

        public Journey(GameConfiguration configuration, BathyscapheModule bathyscapheModule, ResourceStorage storage,
            ChestsProcessor chestsProcessor, JSONNode saveData)
        {
            JSONNode node = configuration.Node;
            this.bathyscapheModule = bathyscapheModule;
            this.storage = storage;
            ChestsProcessor = chestsProcessor;
            OxygenTime = node["journey"]["oxygen_time"].AsFloat;
            LevelProcessor = new LevelProcessor(node["levels"]);
            LocationFlagsProcessor = new LocationFlagsProcessor(node["location_flags"]);
            Rockfall = new RockfallModule(node["rockfalls"]);

            Distance = saveData != null ? saveData[distanceKey].AsDouble : 0;
            // Brings the level, flags and rockfall up to the restored or starting distance with
            // silent true, unlike the false used while travelling.
            UpdateDistance(true);
        }

        public void Tick(float dt)
        {
            // Extraction runs before travel, so a tick extracts at the level in effect when it
            // started; a level reached by travel applies from the next tick.
            Extract(dt);
            Travel(dt);
        }

        /// <summary>
        /// Seconds until the hold is full at the current level and extraction speed.
        /// </summary>
        public double TimeToFillHold()
        {
            // Example: capacity 100, total 40, rate 2 per second, speed 1.5 gives 60 / 3 = 20 s. A
            // full hold gives 0, and a zero rate gives infinity, or NaN when also full.
            double perSecond = (double)LevelProcessor.MetaLevel.TotalResourcePerSecond * ExtractionSpeed;
            return (double)(storage.Capacity - storage.TotalAmount) / perSecond;
        }

        private double ExtractionSpeed => bathyscapheModule.Bathyscaphe.ExtractionSpeedParam.Value;

        private void Extract(double seconds)
        {
            storage.AddResourcePack(LevelProcessor.MetaLevel.Extract(seconds, ExtractionSpeed));
        }

        private void Travel(double seconds)
        {
            // Speed × seconds, added to the distance in kilometres.
            Distance += bathyscapheModule.Bathyscaphe.Speed * seconds;
            UpdateDistance(false);
        }

        private void UpdateDistance(bool silent)
        {
            // The level goes first because the flag update reads the MetaLevel's LocationId.
            LevelProcessor.UpdateDistance(Distance);
            LocationFlagsProcessor.UpdateDistance(LevelProcessor.MetaLevel.LocationId, Distance, silent);
            Rockfall.UpdateDistance(Distance, silent);
        }

        JSONNode IEncodable.ToJSON()
        {
            return new JSONObject { [distanceKey] = Distance };
        }
    }
}
