using DrasaRa.Bathyscapher.Model.Gaming.Traveling;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Влияет на количество иногда появляющихся ресурсов (скажем, золотой жилы).
	/// </summary>
	public sealed class LevelResourceAppearEffect : LevelEffect {
		/// <summary>
		/// Passes all arguments on to LevelEffect unchanged.
		/// </summary>
		public LevelResourceAppearEffect(Base baseData, float power, float time, NotificationSpace space) : base(baseData, power, time, space) {
		}

		protected override void ApplyTo(LevelProcessor recipient) {
		}
	}
}
