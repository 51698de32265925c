namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Base for effects whose recipient is a Bathyscaphe; other recipients are ignored.
	/// </summary>
	public abstract class BathyscapheEffect : Effect<Bathyscaphe> {
		public BathyscapheEffect(Base baseData, float power, float time, NotificationSpace space) : base(baseData, power, time, space) {
		}
	}
}
