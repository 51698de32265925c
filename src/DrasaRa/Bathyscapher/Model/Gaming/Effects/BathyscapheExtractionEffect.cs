namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Multiplies the extraction speed of the vessel.
	/// </summary>
	public sealed class BathyscapheExtractionEffect : BathyscapheEffect {
		public BathyscapheExtractionEffect(Base baseData, float power, float time, NotificationSpace space) : base(baseData, power, time, space) {
		}

		protected override void ApplyTo(Bathyscaphe recipient) {
			recipient.recalculatingExtractionFactor *= power;
		}
	}
}
