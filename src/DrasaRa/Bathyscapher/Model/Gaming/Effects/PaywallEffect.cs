using DrasaRa.Bathyscapher.Model.Gaming.Paywall;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Base for effects whose recipient is a PaywallProcessor (PaywallManager.CurrentPaywall); other recipients are ignored.
	/// </summary>
	public abstract class PaywallEffect : Effect<PaywallProcessor> {
		public PaywallEffect(Base baseData, float power, float time, NotificationSpace space) : base(baseData, power, time, space) {
		}
	}
}
