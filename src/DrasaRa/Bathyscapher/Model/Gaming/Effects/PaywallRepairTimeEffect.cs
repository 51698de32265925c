/*
 * Shortens paywall repair by overriding the processor's work time with this effect's power. A
 * negative value means no override is set yet; otherwise the smaller time is kept. For example, -1
 * becomes 30, and a second effect of 20 then lowers it to 20.
 */
using DrasaRa.Bathyscapher.Model.Gaming.Paywall;
using UnityEngine;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Уменьшает время чинки преград.
	/// </summary>
	public sealed class PaywallRepairTimeEffect : PaywallEffect {
		public PaywallRepairTimeEffect(Base baseData, float power, float time, NotificationSpace space) : base(baseData, power, time, space) {
		}

		protected override void ApplyTo(PaywallProcessor recipient) {
			float original = recipient.recalculatingOverrideWorkTime;
			if (original < 0.0f) {
				recipient.recalculatingOverrideWorkTime = power;
			} else {
				recipient.recalculatingOverrideWorkTime = Mathf.Min(original, power);
			}
		}
	}
}
