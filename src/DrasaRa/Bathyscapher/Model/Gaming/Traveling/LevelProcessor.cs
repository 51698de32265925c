using System.Collections.Generic;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.Traveling
{
    /// <summary>
    /// Follows which level of the configuration the journey's distance is in.
    /// </summary>
    public class LevelProcessor
    {
        private readonly List<MetaLevel> levels = new List<MetaLevel>();

        /// <summary>
        /// The level of the current location.
        /// </summary>
        public MetaLevel MetaLevel { get; private set; }

        public LevelProcessor(JSONNode node)
        {
            foreach (JSONNode levelNode in node.Children)
                levels.Add(new MetaLevel(levelNode));
            levels.Sort((a, b) => a.StartDistance.CompareTo(b.StartDistance));
            MetaLevel = levels[0];
        }

        public void UpdateDistance(double distance)
        {
            foreach (MetaLevel level in levels)
            {
                if (level.StartDistance <= distance)
                    MetaLevel = level;
            }
        }
    }
}
