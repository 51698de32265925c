/*
 * Splits the parsed configuration root into its sections, handing each named key's node to its own
 * reader. All the readers are built once in the constructor, and the readonly fields stay fixed
 * after that.
 */
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Artifacts;
using DrasaRa.Bathyscapher.Model.Gaming.Details;
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Core.Configuration
{
    /// <summary>
    /// The configuration sections read into entries.
    /// </summary>
    public class ConfigurationData
    {
        public readonly EffectsDataContainer effects;
        public readonly ArtifactsDataContainer artifacts;
        public readonly DetailsDataContainer details;
        public readonly BathyscaphesDataContainer bathyscaphes;
        public readonly OpeningOfScreensData openingOfScreens;

        public ConfigurationData(JSONNode root)
        {
            effects = new EffectsDataContainer(root["effects"]);
            artifacts = new ArtifactsDataContainer(root["artifacts"]);
            details = new DetailsDataContainer(root["details"]);
            bathyscaphes = new BathyscaphesDataContainer(root["bathyscaphes"]);
            // This section is read as a single object with one value, mapLocation, rather than as
            // a list of entries.
            openingOfScreens = new OpeningOfScreensData(root["opening_of_screens"]);
        }
    }
}
