/*
 * Turns the magnet on by setting a flag on the bathyscaphe the effect is applied to; power, time
 * and notification space go only to BathyscapheEffect.
 */
namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Turns the vessel's magnet on.
	/// </summary>
	public sealed class BathyscapheMagnetEffect : BathyscapheEffect {
		public BathyscapheMagnetEffect(Base baseData, float power, float time, NotificationSpace space) : base(baseData, power, time, space) {
		}

		protected override void ApplyTo(Bathyscaphe recipient) {
			// Only the recalculating flag is set here; power and time are not read by this
			// override.
			recipient.recalculatingMagnetEnabled = true;
		}
	}
}
