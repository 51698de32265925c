using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.Traveling
{
    /// <summary>
    /// A resource a level gives while the vessel travels through it.
    /// </summary>
    public class ResourceProvider
    {
        public int ResourceId { get; }

        /// <summary>
        /// Amount extracted per second at extraction speed 1.
        /// </summary>
        public ResourceAmount ProductionSpeed { get; }

        public ResourceProvider(JSONNode node)
        {
            ResourceId = node["resource"].AsInt;
            ProductionSpeed = node["speed"].AsDouble;
        }
    }
}
