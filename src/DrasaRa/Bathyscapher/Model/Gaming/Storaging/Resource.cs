using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.Storaging
{
    /// <summary>
    /// A resource held in the hold: its configuration and the amount stored.
    /// </summary>
    public class Resource
    {
        public int Id { get; }

        public int LicenseId { get; }

        public string CaptionKey { get; }

        public ResourceAmount Amount { get; internal set; }

        public Resource(JSONNode node)
        {
            Id = node["id"].AsInt;
            LicenseId = node["license"].AsInt;
            CaptionKey = node["caption"];
        }
    }
}
