/*
 * Maps an effect's configured name to a concrete effect class. The name's prefix picks a group
 * (bathyscaphe, chest, paywall or resource storage), and its suffix picks the class within that
 * group; both are matched ignoring case. EffectsFactory looks up the base data by id and calls one
 * of the two Build overloads. The condition overload, used when loading saves, turns a saved
 * condition back into a time and forwards to the time overload. A name that fits no group or no
 * suffix yields null.
 */
using System;
using UnityEngine;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Класс для создания обьектов типа эффект
	/// </summary>
	public static class EffectBuilder {

		#region Константы.

		/// <summary>
		/// These prefixes and suffixes are compared against Effect.Base.name, so changing one
		/// changes which configured and saved effects can still be built.
		/// </summary>
		private const string bathyscapheEffectPrefix = "EFFECT_BATHYSCAPHE";
		private const string bathyscapheSpeedSuffix = "_SPEED";
		private const string bathyscapheExtractionSuffix = "_EXTRACTION";

		private const string resourceStoragePrefix = "EFFECT_RES_STORAGE";

		private const string chestEffectPrefix = "EFFECT_CHEST";
		private const string chestGoldAddSuffix = "_GOLD_ADD";

		private const string paywallEffectPrefix = "EFFECT_PAYWALL";
		private const string paywallRepairSuffix = "_REPAIR_TIME";
		#endregion Константы



		/// <summary>
		/// Создать эффект по его базовым данным и условию работы.
		/// </summary>
		/// <param name="baseData"></param>
		/// <param name="condition"></param>
		/// <returns></returns>
		public static Effect Build(Effect.Base baseData, float power, NotificationSpace space, EffectCondition condition) {
			if (condition == null)
				return null;

			// Zero is the time given to a constant effect: the Effect constructor builds a new
			// EffectCondition, which treats any time at or below constantTimeEps as constant.
			float time = 0.0f;

			if (!condition.isConstant) {
				time = condition.TimeLeft;
				// A temporary effect with almost nothing left must not turn constant when rebuilt,
				// so its time is raised to 0.002, just above constantTimeEps (0.001). For example,
				// TimeLeft 0.0005 becomes 0.002 and the effect stays temporary. The rebuilt
				// condition is new, so its start time equals this remaining time.
				if (time < EffectCondition.constantTimeEps) {
					time = 0.002f;
				}
			}

			return Build(baseData, power, time, space);
		}

		/// <summary>
		/// Создать эффект по его базовым данным.
		/// </summary>
		/// <param name="baseData"></param>
		/// <returns></returns>
		public static Effect Build(Effect.Base baseData, float power, float time, NotificationSpace space) {
			if (baseData == null || string.IsNullOrEmpty(baseData.name))
				return null;

			// Groups are tried in this order and the first matching prefix wins. If that group's
			// builder finds no matching suffix, null is returned without trying other groups and
			// without the log message below.
			if (IsBathyscapheEffect(baseData))
				return BuildBathyscapheEffect(baseData, power, time, space);

			if (IsChestEffect(baseData))
				return BuildChestEffect(baseData, power, time, space);

			if (IsPaywallEffect(baseData))
				return BuildPaywallEffect(baseData, power, time, space);

			if (IsResourceStorageEffect(baseData))
				return BuildResourceStorageEffect(baseData, power, time, space);

			// Reached only when no group prefix matches the name.
			Debug.LogFormat("Can't create Effect with '{0}' name", baseData.name);
			return null;
		}



		#region Батискаф.

		private static BathyscapheEffect BuildBathyscapheEffect(Effect.Base baseData, float power, float time, NotificationSpace space) {
			if (baseData.name.EndsWith(bathyscapheSpeedSuffix, StringComparison.OrdinalIgnoreCase)) {
				return new BathyscapheSpeedEffect(baseData, power, time, space);
			}
			if (baseData.name.EndsWith(bathyscapheExtractionSuffix, StringComparison.OrdinalIgnoreCase)) {
				return new BathyscapheExtractionEffect(baseData, power, time, space);
			}
			if (baseData.name.EndsWith("_MAGNET", StringComparison.OrdinalIgnoreCase)) {
				return new BathyscapheMagnetEffect(baseData, power, time, space);
			}
			if (baseData.name.EndsWith("_MINERAL_STORM", StringComparison.OrdinalIgnoreCase)) {
				return new BathyscapheMineralStormEffect(baseData, power, time, space);
			}
			// A name ending in "_MINERAL_STORM_BIG" does not end in "_MINERAL_STORM", so this
			// check and the one above never match the same name.
			if (baseData.name.EndsWith("_MINERAL_STORM_BIG", StringComparison.OrdinalIgnoreCase)) {
				return new BathyscapheMineralStormBigEffect(baseData, power, time, space);
			}

			return null;
		}

		private static bool IsBathyscapheEffect(Effect.Base baseData) {
			return baseData.name.StartsWith(bathyscapheEffectPrefix, StringComparison.OrdinalIgnoreCase);
		}

		#endregion Батискаф.

		#region Ресурсы.

		private static ResourceStorageEffect BuildResourceStorageEffect(Effect.Base baseData, float power, float time, NotificationSpace space) {
			// The suffixes are constants declared on each effect class, so the builder and the
			// class share one spelling.
			if (baseData.name.EndsWith(ResourceMultiplySellPrice.suffix, StringComparison.OrdinalIgnoreCase)) {
				return new ResourceMultiplySellPrice(baseData, power, time, space);
			}
			if (baseData.name.EndsWith(ResourceGoldForTapEffect.suffix, StringComparison.OrdinalIgnoreCase)) {
				return new ResourceGoldForTapEffect(baseData, power, time, space);
			}
			return null;
		}

		private static bool IsResourceStorageEffect(Effect.Base baseData) {
			return baseData.name.StartsWith(resourceStoragePrefix, StringComparison.OrdinalIgnoreCase);
		}

		#endregion Ресурсы.
		#region Сундуки.

		private static ChestEffect BuildChestEffect(Effect.Base baseData, float power, float time, NotificationSpace space) {
			if (baseData.name.EndsWith(chestGoldAddSuffix, StringComparison.OrdinalIgnoreCase)) {
				return new ChestGoldAddEffect(baseData, power, time, space);
			}
			return null;
		}

		private static bool IsChestEffect(Effect.Base baseData) {
			return baseData.name.StartsWith(chestEffectPrefix, StringComparison.OrdinalIgnoreCase);
		}

		#endregion Сундуки.
		#region Преграды.

		private static PaywallEffect BuildPaywallEffect(Effect.Base baseData, float power, float time, NotificationSpace space) {
			if (baseData.name.EndsWith(paywallRepairSuffix, StringComparison.OrdinalIgnoreCase)) {
				return new PaywallRepairTimeEffect(baseData, power, time, space);
			}
			return null;
		}

		private static bool IsPaywallEffect(Effect.Base baseData) {
			return baseData.name.StartsWith(paywallEffectPrefix, StringComparison.OrdinalIgnoreCase);
		}

		#endregion Преграды.
	}
}
