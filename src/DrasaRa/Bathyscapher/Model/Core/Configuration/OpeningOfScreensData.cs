using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Core.Configuration
{
    /// <summary>
    /// From which location on the screens open.
    /// </summary>
    public class OpeningOfScreensData
    {
        public readonly int mapLocation;

        public OpeningOfScreensData(JSONNode node)
        {
            mapLocation = node["map_location"].AsInt;
        }
    }
}
