/*
 * Supplies the EntitiesContainer base with bathyscaphe entries: CreateEntity wraps one
 * configuration JSON node in a new Bathyscaphe.Base.
 */
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming
{
    public class BathyscaphesDataContainer : EntitiesContainer<Bathyscaphe.Base>
    {
        public BathyscaphesDataContainer(JSONNode node) : base(node)
        {
        }

        protected override Bathyscaphe.Base CreateEntity(JSONNode node)
        {
            return new Bathyscaphe.Base(node);
        }
    }
}
