using System.Collections.Generic;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Core.Configuration
{
    /// <summary>
    /// The entries of one configuration section (a JSON array), by id.
    /// </summary>
    public abstract class EntitiesContainer<T> where T : BaseEntity
    {
        private readonly List<T> entities = new List<T>();
        private readonly Dictionary<int, T> byId = new Dictionary<int, T>();

        protected EntitiesContainer(JSONNode node)
        {
            if (node == null)
                return;

            foreach (JSONNode child in node)
            {
                T entity = CreateEntity(child);
                entities.Add(entity);
                byId[entity.Id] = entity;
            }
        }

        protected abstract T CreateEntity(JSONNode node);

        public int Count => entities.Count;

        /// <summary>
        /// The entries in file order.
        /// </summary>
        public IEnumerable<T> Entities => entities;

        /// <returns>The entry, or null for an unknown id.</returns>
        public T GetById(int id)
        {
            T entity;
            return byId.TryGetValue(id, out entity) ? entity : null;
        }
    }
}
