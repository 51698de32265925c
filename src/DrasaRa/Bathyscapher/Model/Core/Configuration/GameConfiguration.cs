using SimpleJSON;
using UnityEngine;

namespace DrasaRa.Bathyscapher.Model.Core.Configuration
{
    /// <summary>
    /// The game's configuration: one JSON document, one section per part of the game.
    /// </summary>
    public class GameConfiguration
    {
        /// <summary>
        /// Resources name of the configuration shipped with the game.
        /// </summary>
        public const string ResourceName = "GameConfiguration";

        /// <summary>
        /// The whole document; each part reads its own section.
        /// </summary>
        public JSONNode Node { get; private set; }

        public readonly ConfigurationData data;

        public GameConfiguration(JSONNode root)
        {
            Node = root;
            data = new ConfigurationData(root);
        }

        public static GameConfiguration Load()
        {
            return new GameConfiguration(JSON.Parse(Resources.Load<TextAsset>(ResourceName).text));
        }
    }
}
