/*
 * Owns four EffectModule instances, one per recipient kind (bathyscaphe, resource storage, chests
 * and paywall), each loaded from and saved to its own key in one JSON object. New effects are
 * built by the factory and routed to the module whose base class they derive from. The invalid
 * events of all modules are merged into one subscription that clears IsEffectsValid, and
 * ValidateEffects prunes every module and sets the flag again. ApplyTo walks the game state to
 * each recipient and hands it to the matching module, and CalculateTimeToProcess reports how long
 * until the next temporary effect ends.
 */
using DrasaRa.Bathyscapher.Model.Gaming.Chests;
using DrasaRa.Bathyscapher.Model.Gaming.Paywall;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using DrasaRa.Bathyscapher.Model.Gaming.Traveling;
using DrasaRa.Bathyscapher.Model.Saving;
using JetBrains.Annotations;
using SimpleJSON;
using System;
using UniRx;
using UnityEngine;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Главный класс обработки эффектов.
	/// </summary>
	public class EffectProcessor : ITickable, IEncodable, IDisposable {

		#region Константы сохранения/загрузки.

		private const string bathyscapheEffectsKey = "bthscph_ffcts";
		private const string resStorageEffectsKey = "rs_strg_ffcts";
		private const string chestEffectsKey = "chst_ffcts";
		private const string paywallEffectsKey = "pwll_ffcts";

		#endregion Константы сохранения/загрузки



		#region Данные и состояние.

		/// <summary>
		/// Модуль эффектов для батискафа.
		/// </summary>
		public EffectModule BathyscapheEffects {
			get; private set;
		}

		/// <summary>
		/// Модуль эффектов ресурсов.
		/// </summary>
		public EffectModule ResourceStorageEffects {
			get; private set;
		}

		/// <summary>
		/// Модуль эффектов сундуков.
		/// </summary>
		public EffectModule ChestEffects {
			get; private set;
		}

		/// <summary>
		/// Модуль эффектов преград.
		/// </summary>
		public EffectModule PaywallEffects {
			get; private set;
		}


		/// <summary>
		/// Имеют ли эффекты актуальные данные.
		/// </summary>
		public bool IsEffectsValid {
			get; private set;
		}

		#endregion Данные и состояние.



		#region Конструктор.

		public EffectProcessor([NotNull] EffectsFactory factory, [CanBeNull] JSONNode saveData) {
			this.factory = factory;

			// With no save data, each module receives null and starts empty.
			BathyscapheEffects = new EffectModule(factory, saveData != null ? saveData[bathyscapheEffectsKey] : null);
			ResourceStorageEffects = new EffectModule(factory, saveData != null ? saveData[resStorageEffectsKey] : null);
			ChestEffects = new EffectModule(factory, saveData != null ? saveData[chestEffectsKey] : null);
			PaywallEffects = new EffectModule(factory, saveData != null ? saveData[paywallEffectsKey] : null);

			// This array fixes the order used by Tick, ValidateEffects and the indexer: index 0 is
			// the bathyscaphe module, and index 3 is the paywall module.
			allModules = new EffectModule[] {
				BathyscapheEffects, ResourceStorageEffects, ChestEffects, PaywallEffects
			};

			// The flag is cleared whenever any module adds an effect or sees one expire, and it
			// stays cleared until ValidateEffects runs.
			subscription = Observable.Merge(new [] {
				BathyscapheEffects.OnEffectBecameInvalid,
				ResourceStorageEffects.OnEffectBecameInvalid,
				ChestEffects.OnEffectBecameInvalid,
				PaywallEffects.OnEffectBecameInvalid
			}).Subscribe(_ => {
				IsEffectsValid = false;
			});

			IsEffectsValid = false;
		}

		#endregion Конструктор.

		#region IEncodable.

		JSONNode IEncodable.ToJSON() {
			return new JSONObject {
				[bathyscapheEffectsKey] = ((IEncodable)BathyscapheEffects).ToJSON(),
				[resStorageEffectsKey] = ((IEncodable)ResourceStorageEffects).ToJSON(),
				[chestEffectsKey] = ((IEncodable)ChestEffects).ToJSON(),
				[paywallEffectsKey] = ((IEncodable)PaywallEffects).ToJSON()
			};
		}

		#endregion IEncodable.

		#region Динамические поля.

		/// <summary>
		/// Количество модулей эффектов.
		/// </summary>
		public int ModulesCount {
			get {
				return allModules.Length;
			}
		}

		/// <summary>
		/// Модуль эффектов по индексу.
		/// </summary>
		public EffectModule this[int index] {
			get {
				return allModules[index];
			}
		}

		#endregion Динамические поля.

		#region Деструктор.

		/// <summary>
		/// The finalizer and Dispose share the disposed flag, so the subscription is handed to
		/// SafeUnsubscribe at most once.
		/// </summary>
		~EffectProcessor() {
			Dispose();
		}

		public void Dispose() {
			if (disposed) {
				return;
			}
			disposed = true;

			RxUtils.SafeUnsubscribe(ref subscription);
		}

		#endregion Деструктор.

		#region Методы.

		public void CreateEffect(int id, float power, float time, NotificationSpace space) {
			// The factory returns null for an unknown id or an unbuildable name; AddEffect then
			// ignores the null, so the call does nothing.
			Effect effect = factory.CreateEffect(id, power, time, space);

			AddEffect(effect);
		}

		public void ApplyTo(IGamingManager gamingManager) {
			if (gamingManager == null || gamingManager.State == null) {
				return;
			}

			// The bathyscaphe and resource storage come from the bathyscaphe module, the chests
			// from the journey, and the paywall from the current paywall. A missing link stops
			// only its own branch.
			ApplyTo(gamingManager.State.BathyscapheModule);
			ApplyTo(gamingManager.State.Journey);
			ApplyTo(gamingManager.State.PaywallManager.CurrentPaywall);
		}

		public void ValidateEffects() {
			for (int i = 0; i < allModules.Length; ++i) {
				allModules[i].Validate();
			}

			// Set only after every module has pruned its expired effects.
			IsEffectsValid = true;
		}

		/// <summary>
		/// Находит время до ближайшего эффекта в пределах range.
		/// </summary>
		/// <param name="range"></param>
		/// <returns>Возвращает min(ближайший эффект, range).</returns>
		public float CalculateTimeToProcess(float range) {
			// Returns the smaller of range and the nearest end time; with range 10 and a nearest
			// effect ending in 4, the result is 4.
			float result = range;

			Effect nearEffect = FindNearEffect(result);
			if (nearEffect != null) {
				result = nearEffect.condition.TimeLeft;
			}

			return result;
		}

		#endregion Методы.

		#region ITickable.

		public void Tick(float dt) {
			for (int i = 0; i < allModules.Length; ++i) {
				allModules[i].Tick(dt);
			}
		}

		#endregion ITickable.

		#region Вспомогательные методы.

		/// <summary>
		/// Находит ближайший к концу эффект к тому времени, чтобы закончиться от 0 до timeRange.
		/// </summary>
		/// <param name="timeRange"></param>
		/// <returns></returns>
		private Effect FindNearEffect(float timeRange) {
			Effect target = null;

			// The range shrinks to each TimeLeft found, so a later module only replaces the target
			// with an equal or shorter time. With range 10 and module bests of 4 and 6, the second
			// search runs with 4, returns null, and the result stays 4.
			for (int i = 0; i < allModules.Length; ++i) {

				Effect effectFromModule = allModules[i].FindNearEffect(timeRange);

				if (effectFromModule != null) {
					target = effectFromModule;
					timeRange = target.condition.TimeLeft;
				}
			}

			return target;
		}

		private void ApplyTo(BathyscapheModule module) {
			if (module == null)
				return;

			ApplyTo(module.Bathyscaphe);
			ApplyTo(module.ResourceStorage);
		}

		private void ApplyTo(Journey journey) {
			if (journey == null) {
				return;
			}

			ApplyTo(journey.ChestsProcessor);
		}

		private void ApplyTo(PaywallProcessor paywall) {
			if (paywall == null) {
				return;
			}

			PaywallEffects.ApplyTo(paywall);
		}

		private void ApplyTo(Bathyscaphe bathyscaphe) {
			if (bathyscaphe == null) {
				return;
			}

			BathyscapheEffects.ApplyTo(bathyscaphe);
		}

		private void ApplyTo(ResourceStorage resourceStorage) {
			if (resourceStorage == null) {
				return;
			}

			ResourceStorageEffects.ApplyTo(resourceStorage);
		}

		private void ApplyTo(ChestsProcessor processor) {
			if (processor == null) {
				return;
			}

			ChestEffects.ApplyTo(processor);
		}

		private void AddEffect(Effect effect) {
			if (effect == null) {
				return;
			}

			// The checks are independent, so an effect is offered to every module whose base type
			// it derives from; TryAddEffect may still refuse it.
			if (effect is BathyscapheEffect) {
				BathyscapheEffects.TryAddEffect(effect);
			}

			if (effect is ResourceStorageEffect) {
				ResourceStorageEffects.TryAddEffect(effect);
			}

			if (effect is ChestEffect) {
				ChestEffects.TryAddEffect(effect);
			}

			if (effect is PaywallEffect) {
				PaywallEffects.TryAddEffect(effect);
			}
		}

		#endregion Вспомогательные методы.



		private EffectsFactory factory;
		private IDisposable subscription;
		private bool disposed = false;

		private EffectModule[] allModules;
	}
}
