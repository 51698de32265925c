using DrasaRa.Bathyscapher.Model.Gaming.Chests;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Adds a share of gold to every chest: power 0.5 gives 50% more.
	/// </summary>
	public sealed class ChestGoldAddEffect : ChestEffect {
		public ChestGoldAddEffect(Base baseData, float power, float time, NotificationSpace space) : base(baseData, power, time, space) {
		}

		protected override void ApplyTo(ChestsProcessor recipient) {
			recipient.recalculatingGoldAdd += power;
		}
	}
}
