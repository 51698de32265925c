namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Adds its power to the mineral storm around the vessel.
	/// </summary>
	public sealed class BathyscapheMineralStormEffect : BathyscapheEffect {
		public BathyscapheMineralStormEffect(Base baseData, float power, float time, NotificationSpace space) : base(baseData, power, time, space) {
		}

		protected override void ApplyTo(Bathyscaphe recipient) {
			recipient.recalculatingMineralStormPower += power;
		}
	}
}
