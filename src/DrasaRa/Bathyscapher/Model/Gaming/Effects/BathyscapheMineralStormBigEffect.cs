namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Adds its power to the mineral storm around the vessel (the big storm has a larger power).
	/// </summary>
	public sealed class BathyscapheMineralStormBigEffect : BathyscapheEffect {
		public BathyscapheMineralStormBigEffect(Base baseData, float power, float time, NotificationSpace space) : base(baseData, power, time, space) {
		}

		protected override void ApplyTo(Bathyscaphe recipient) {
			recipient.recalculatingMineralStormPower += power;
		}
	}
}
