using DrasaRa.Bathyscapher.Model.Core.Configuration;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.LocationFlags {

	/// <summary>
	/// Данные о флагах локации.
	/// </summary>
	public class LocationFlags : BaseEntity {
		#region Данные.

		/// <summary>
		/// Идентификатор локации.
		/// </summary>
		public readonly int location;

		/// <summary>
		/// Минимальное расстояние.
		/// </summary>
		public readonly long minDistance;

		/// <summary>
		/// Максимальное расстояние.
		/// </summary>
		public readonly long maxDistance;

		/// <summary>
		/// Максимальное количество флагов.
		/// </summary>
		public readonly int maxFlags;

		#endregion Данные.

		#region Конструкторы.

		/// <summary>
		/// location is its own field, separate from the entry's Id. The distances are read as long
		/// values.
		/// </summary>
		public LocationFlags(JSONNode node)
			: base(node) {
			location = node["location"].AsInt;
			minDistance = node["min_distance"].AsLong;
			maxDistance = node["max_distance"].AsLong;
			maxFlags = node["max_flags"].AsInt;
		}
		#endregion Конструкторы.
	}
}
