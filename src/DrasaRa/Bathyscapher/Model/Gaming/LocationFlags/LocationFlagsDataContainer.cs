using DrasaRa.Bathyscapher.Model.Core.Configuration;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.LocationFlags {

	/// <summary>
	/// Контейнер данных о флагах локаций.
	/// </summary>
	public class LocationFlagsDataContainer : EntitiesContainer<LocationFlags> {

		#region Конструкторы.

		public LocationFlagsDataContainer(JSONNode node) : base(node) {
		}
		#endregion Конструкторы.

		#region Базовые методы.

		/// <summary>
		/// Создаёт обьект данных о флагах локации.
		/// </summary>
		/// <param name="node">JSON узел контейнера.</param>
		/// <returns></returns>
		protected override LocationFlags CreateEntity(JSONNode node) {
			// Each configuration entry becomes one LocationFlags object holding the location, the
			// distance bounds and the flag limit.
			return new LocationFlags(node);
		}
		#endregion Базовые методы.
	}
}
