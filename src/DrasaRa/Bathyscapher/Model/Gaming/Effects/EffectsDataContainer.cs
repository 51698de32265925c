using DrasaRa.Bathyscapher.Model.Core.Configuration;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {

	/// <summary>
	/// Контейнер для данных об эффектах.
	/// </summary>
	public class EffectsDataContainer : EntitiesContainer<Effect.Base> {

		#region Конструктор.

		public EffectsDataContainer(JSONNode node)
			: base(node) {
		}

		#endregion Конструктор.

		#region Базовые методы.

		/// <summary>
		/// Создаёт обьект данных эффект.
		/// </summary>
		/// <param name="node">JSON узел контейнера.</param>
		/// <returns></returns>
		protected override Effect.Base CreateEntity(JSONNode node) {
			// Each configuration entry becomes an Effect.Base, which the factory looks up by id.
			return new Effect.Base(node);
		}

		#endregion Базовые методы.
	}
}
