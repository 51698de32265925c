/*
 * Base for effects that accept only a LevelProcessor recipient; ApplyTo ignores any other object.
 */
using DrasaRa.Bathyscapher.Model.Gaming.Traveling;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	public abstract class LevelEffect : Effect<LevelProcessor> {
		public LevelEffect(Base baseData, float power, float time, NotificationSpace space) : base(baseData, power, time, space) {
		}
	}
}
