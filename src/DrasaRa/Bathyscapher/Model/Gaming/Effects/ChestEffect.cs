using DrasaRa.Bathyscapher.Model.Gaming.Chests;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Base for effects whose recipient is a ChestsProcessor; other recipients are ignored.
	/// </summary>
	public abstract class ChestEffect : Effect<ChestsProcessor> {
		public ChestEffect(Base baseData, float power, float time, NotificationSpace space) : base(baseData, power, time, space) {
		}
	}
}
