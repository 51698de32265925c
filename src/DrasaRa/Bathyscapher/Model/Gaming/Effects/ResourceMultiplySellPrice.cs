/*
 * Multiplies one resource's sell price by power. The constructor reads the resource id from the
 * name: it removes the suffix and parses the text after the last underscore, so
 * "EFFECT_RES_STORAGE_7_SELL_PRICE" gives 7. Non-numeric text makes int.Parse throw. Stacked
 * effects multiply: 2 and 1.5 give ×3.
 */
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Умножает цену продажи ресурса.
	/// </summary>
	public sealed class ResourceMultiplySellPrice : ResourceStorageEffect {
		public const string suffix = "_SELL_PRICE";

		public readonly int resourceId;

		public ResourceMultiplySellPrice(Base baseData, float power, float time, NotificationSpace space) : base(baseData, power, time, space) {
			string resourceIdStr = baseData.name.Replace(suffix, string.Empty);
			int separatorPos = resourceIdStr.LastIndexOf('_') + 1;
			resourceIdStr = resourceIdStr.Substring(separatorPos);
			resourceId = int.Parse(resourceIdStr);
		}

		protected override void ApplyTo(ResourceStorage recipient) {
			float original = recipient.GetRecalcSellMultiplierForResource(resourceId);
			recipient.SetRecalcSellMultiplierForResource(resourceId, original * power);
		}
	}
}
