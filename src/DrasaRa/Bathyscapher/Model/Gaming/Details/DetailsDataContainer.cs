/*
 * Supplies the EntitiesContainer base with detail entries: CreateEntity wraps one configuration
 * JSON node in a new Detail.Base.
 */
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.Details
{
    public class DetailsDataContainer : EntitiesContainer<Detail.Base>
    {
        public DetailsDataContainer(JSONNode node) : base(node)
        {
        }

        protected override Detail.Base CreateEntity(JSONNode node)
        {
            return new Detail.Base(node);
        }
    }
}
