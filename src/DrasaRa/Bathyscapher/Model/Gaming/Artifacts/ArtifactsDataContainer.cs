/*
 * Supplies the EntitiesContainer base with artifact entries: CreateEntity wraps one configuration
 * JSON node in a new Artifact.Base.
 */
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.Artifacts
{
    public class ArtifactsDataContainer : EntitiesContainer<Artifact.Base>
    {
        public ArtifactsDataContainer(JSONNode node) : base(node)
        {
        }

        protected override Artifact.Base CreateEntity(JSONNode node)
        {
            return new Artifact.Base(node);
        }
    }
}
