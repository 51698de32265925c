using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Core.Configuration
{
    /// <summary>
    /// An entry of a configuration section, found by its "id".
    /// </summary>
    public class BaseEntity : IBaseEntity
    {
        public int Id { get; private set; }

        public BaseEntity(JSONNode node)
        {
            Id = node["id"].AsInt;
        }
    }
}
