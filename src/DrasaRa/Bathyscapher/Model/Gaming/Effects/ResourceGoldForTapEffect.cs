/*
 * Raises the storage's reward coefficient by power. Stacked effects add up: effects of 0.5 and
 * 0.25 raise it by 0.75.
 */
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	public sealed class ResourceGoldForTapEffect : ResourceStorageEffect {
		public const string suffix = "_GOLD_FOR_TAP";
		public ResourceGoldForTapEffect(Base baseData, float power, float time, NotificationSpace space) : base(baseData, power, time, space) {
		}

		protected override void ApplyTo(ResourceStorage recipient) {
			recipient.RewardCoefficientRecalc += power;
		}
	}
}
