using System.Collections.Generic;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.Traveling
{
    /// <summary>
    /// A stretch of the journey: its location, where it starts and the resources it gives.
    /// </summary>
    public class MetaLevel
    {
        private readonly List<ResourceProvider> providers = new List<ResourceProvider>();

        public int LocationId { get; }

        /// <summary>
        /// Distance of the journey at which the level starts.
        /// </summary>
        public double StartDistance { get; }

        public ResourceAmount TotalResourcePerSecond { get; }

        public MetaLevel(JSONNode node)
        {
            LocationId = node["location"].AsInt;
            StartDistance = node["distance"].AsDouble;
            TotalResourcePerSecond = ResourceAmount.zero;
            foreach (JSONNode providerNode in node["providers"].Children)
            {
                var provider = new ResourceProvider(providerNode);
                providers.Add(provider);
                TotalResourcePerSecond += provider.ProductionSpeed;
            }
        }

        /// <returns>The provider of the resource, or null when the level does not give it.</returns>
        public ResourceProvider GetProviderByResourceId(int resourceId)
        {
            return providers.Find(p => p.ResourceId == resourceId);
        }

        /// <summary>
        /// What the level's providers give in the given time at the given extraction speed.
        /// </summary>
        public IDictionary<int, ResourceAmount> Extract(double seconds, double extractionSpeed)
        {
            var pack = new Dictionary<int, ResourceAmount>();
            foreach (ResourceProvider provider in providers)
                pack[provider.ResourceId] = provider.ProductionSpeed * (seconds * extractionSpeed);
            return pack;
        }
    }
}
