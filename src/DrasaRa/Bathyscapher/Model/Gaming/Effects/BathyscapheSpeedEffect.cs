/*
 * Scales the vessel's speed factor, which is reset to 1 before each recalculation, so two active
 * effects of power 1.5 and 2 give 3.
 */
namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Multiplies the speed of the vessel.
	/// </summary>
	public sealed class BathyscapheSpeedEffect : BathyscapheEffect {
		public BathyscapheSpeedEffect(Base baseData, float power, float time, NotificationSpace space) : base(baseData, power, time, space) {
		}

		protected override void ApplyTo(Bathyscaphe recipient) {
			recipient.recalculatingSpeedFactor *= power;
		}
	}
}
