/*
 * Base for effects that act only on a ResourceStorage; EffectBuilder picks its subclasses by name
 * suffix.
 */
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	public abstract class ResourceStorageEffect : Effect<ResourceStorage> {
		public ResourceStorageEffect(Base baseData, float power, float time, NotificationSpace space) : base(baseData, power, time, space) {
		}
	}
}
