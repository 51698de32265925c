namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {

	/// <summary>
	/// Фабрика эффектов.
	/// </summary>
	/// <remarks>Ответственна за создание эффектов по предоставленным данным.</remarks>
	public class EffectsFactory {

		#region Конструкторы.

		public EffectsFactory(EffectsDataContainer container) {
			this.container = container;
		}
		#endregion Конструкторы.

		#region Доступ к базовым данным эффектов.

		/// <summary>
		/// Количество эффектов.
		/// </summary>
		public int ItemsCount {
			get { return container.Count; }
		}

		/// <summary>
		/// Возвращает данные об эффекте по его id.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public Effect.Base GetBaseById(int id) {
			// A null result means the id is unknown; all create methods then return null.
			return container.GetById(id);
		}

		#endregion Доступ к базовым данным эффектов.

		#region Создание эффектов.

		/// <summary>
		/// Создаёт эффект по идентификатору.
		/// </summary>
		/// <param name="id">Идентификатор эффекта.</param>
		/// <param name="power">Сила эффекта.</param>
		/// <param name="time">Время действия эффекта.</param>
		/// Если меньше нуля, то режим постоянный.
		/// Если время равно константе <see cref="EffectCondition.constantTimeEps"/> – режим постоянный.
		/// Иначе, режим временный.
		/// <returns></returns>
		public Effect CreateEffect(int id, float power, float time, NotificationSpace space) {
			// For example, time 0, -1 or 0.001 gives a constant effect, and time 0.5 gives a
			// temporary one. A null result means the id or name is unknown.
			Effect.Base baseData = GetBaseById(id);
			if (baseData == null) {
				return null;
			}

			return EffectBuilder.Build(
				baseData, power, time, space);
		}

		/// <summary>
		/// Создаёт эффект с данными power и condition.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="power"></param>
		/// <param name="space"></param>
		/// <param name="condition"></param>
		/// <returns></returns>
		public Effect CreateEffect(int id, float power, NotificationSpace space, EffectCondition condition) {
			// Used when loading; the effect keeps the condition's remaining time.
			if (condition == null) {
				return null;
			}

			Effect.Base baseData = GetBaseById(id);
			if (baseData == null) {
				return null;
			}

			return EffectBuilder.Build(
				baseData, power, space, condition);
		}

		#endregion Создание эффектов.

		#region Состояние и данные.

		/// <summary>
		/// Существует ли эффект с таким Id.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public bool CanCreateResourceWithId(int id) {
			// True when configuration has an effect entry with this id.
			return GetBaseById(id) != null;
		}

		#endregion Состояние и данные.



		private readonly EffectsDataContainer container;
	}
}
