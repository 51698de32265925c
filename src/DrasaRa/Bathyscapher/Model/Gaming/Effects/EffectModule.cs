/*
 * Holds the effects for one kind of recipient in two lists: constant effects, which never expire,
 * and temporary ones, which Tick counts down. Saved effects are split between the lists by each
 * effect's condition, and new effects enter only through TryAddEffect, which announces them. When
 * a temporary effect runs out, Tick raises OnEffectBecameInvalid, and the expired entry stays
 * until Validate removes it and raises OnEffectEnd. ApplyTo passes every stored effect to a
 * recipient, and each effect ignores objects of the wrong type.
 */
using DrasaRa.Bathyscapher.Model.Gaming.LocationFlags;
using DrasaRa.Bathyscapher.Model.Saving;
using JetBrains.Annotations;
using SimpleJSON;
using System;
using System.Collections.Generic;
using UniRx;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {
	/// <summary>
	/// Модуль по обработке эффектов.
	/// </summary>
	public class EffectModule : ITickable, IEncodable {

		#region Константы сохранения/загрузки.

		private const string constEffectsKey = "cnst_ffts";
		private const string tempEffectsKey = "tmp_ffts";

		#endregion Константы сохранения/загрузки



		#region Хранимые эффекты.

		/// <summary>
		/// Список постоянных Эффектов.
		/// </summary>
		private LinkedList<Effect> constEffects;

		/// <summary>
		/// Список эффектов.
		/// </summary>
		private LinkedList<Effect> tempEffects;
		#endregion

		#region Реализация ITickable.

		/// <summary>
		/// Only temporary effects are ticked. The next node is taken before the current one is
		/// processed, the same pattern Validate uses so it can remove nodes during the walk. An
		/// expired effect raises the invalid event again on every tick until Validate drops it.
		/// </summary>
		public void Tick(float dt) {
			LinkedListNode<Effect> currentNode = tempEffects.First;
			LinkedListNode<Effect> next;
			while (null != (next = currentNode)) {
				currentNode = next.Next;
				var ef = next.Value;
				ef.condition.Tick(dt);

				if (!ef.IsActive) {
					notifyAboutInvalid();
				}
			}
		}

		#endregion



		#region Производные свойства.

		public IEnumerable<Effect> TempEffects {
			get { return tempEffects; }
		}

		#endregion Производные свойства.



		#region Потоки событий.

		private Subject<EffectModule> onEffectBecameInvalid = new Subject<EffectModule>();
		private Subject<Effect> onNewEffect = new Subject<Effect>();
		private Subject<Effect> onEffectEnd = new Subject<Effect>();

		/// <summary>
		/// Эффекты стали невалидны.
		/// </summary>
		public IObservable<EffectModule> OnEffectBecameInvalid {
			get { return onEffectBecameInvalid; }
		}

		/// <summary>
		/// Новый эффект.
		/// </summary>
		public IObservable<Effect> OnNewEffect {
			get { return onNewEffect; }
		}

		/// <summary>
		/// Заканчивает действовать эффект.
		/// </summary>
		public IObservable<Effect> OnEffectEnd {
			get { return onEffectEnd; }
		}

		#endregion Потоки событий.



		#region Конструкторы.

		public EffectModule([NotNull] EffectsFactory factory, [CanBeNull] JSONNode saveData) {
			constEffects = new LinkedList<Effect>();
			tempEffects = new LinkedList<Effect>();

			if (saveData == null) {
				return;
			}

			AddEffectsFromJSON(saveData[constEffectsKey].AsArray, factory);
			AddEffectsFromJSON(saveData[tempEffectsKey].AsArray, factory);
		}

		#endregion Конструкторы.

		#region Публичные методы.

		/// <summary>
		/// Находит ближайший к концу эффект к тому времени, чтобы закончиться от 0 до timeRange.
		/// </summary>
		/// <param name="timeRange"></param>
		/// <returns></returns>
		public Effect FindNearEffect(float timeRange) {
			// The result is the effect with the smallest TimeLeft, provided that smallest value is
			// at most timeRange; otherwise the result is null. With times 5, 2, 8, 1 and range 3:
			// 5 is skipped, 2 becomes the target, and 1 replaces it. On a tie the earlier effect
			// is kept, and expired effects at 0 still count.
			Effect target = null;

			LinkedListNode<Effect> currentNode = tempEffects.First;
			LinkedListNode<Effect> next;
			while (null != (next = currentNode)) {
				currentNode = next.Next;
				var ef = next.Value;

				if (target != null && ef.condition.TimeLeft < target.condition.TimeLeft)
					target = ef;
				else if (target == null && ef.condition.TimeLeft <= timeRange)
					target = ef;
			}

			return target;
		}

		/// <summary>
		/// Применить эффекты к получателю.
		/// </summary>
		/// <param name="recipient"></param>
		public void ApplyTo(object recipient) {
			if (recipient == null)
				return;

			// Constant effects are applied before temporary ones, so any recipient that combines
			// values in order sees them in that order.
			foreach (var effect in constEffects) {
				effect.ApplyTo(recipient);
			}

			foreach (var effect in tempEffects) {
				effect.ApplyTo(recipient);
			}
		}

		/// <summary>
		/// Выполняет пересчет доступных эффектов.
		/// Сбрасывает срок действия устаревших эффектов.
		/// Убивает эффекты.
		/// </summary>
		public void Validate() {
			LinkedListNode<Effect> currentNode = tempEffects.First;
			LinkedListNode<Effect> next = null;
			while (null != (next = currentNode)) {
				currentNode = next.Next;
				var ef = next.Value;

				if (ef == null || !ef.IsActive) {
					// Only temporary effects are ever removed. The end event fires after removal
					// and can carry a null entry.
					tempEffects.Remove(next);
					onEffectEnd.OnNext(ef);
				}
			}
		}

		#endregion Публичные методы.

		#region Защищённые методы.

		/// <summary>
		/// Сообщает об невалидности эффектов.
		/// </summary>
		protected void notifyAboutInvalid() {
			onEffectBecameInvalid.OnNext(this);
		}

		#endregion Защищённые методы.

		#region Имплементации интерфейсов.

		#region Implementation of IEncodable interface.

		JSONNode IEncodable.ToJSON() {
			return new JSONObject {
				[constEffectsKey] = EffectsToJson(constEffects),
				[tempEffectsKey] = EffectsToJson(tempEffects)
			};
		}

		#endregion Implementation of IEncodable interface.

		#endregion Имплементации интерфейсов.

		private void AddEffectsFromJSON(JSONArray jsonArray, [NotNull] EffectsFactory factory) {
			if (jsonArray == null) {
				return;
			}

			foreach (JSONNode jsonNode in jsonArray) {
				Effect effect = Effect.FromJSON(jsonNode, factory);
				if (effect == null) {
					continue;
				}

				// Each saved effect is placed by its own condition rather than by the array it
				// came from; temporary effects that had already expired are dropped.
				if (effect.IsConstant) {
					constEffects.AddLast(effect);
				} else if (effect.IsActive) {
					tempEffects.AddLast(effect);
				}
			}
		}

		private JSONArray EffectsToJson(LinkedList<Effect> effects) {
			JSONArray result = new JSONArray();

			foreach (Effect effect in effects) {
				result.Add(((IEncodable)effect).ToJSON());
			}

			return result;
		}

		/// <summary>
		/// Добавляет эффект к списку, если их там еще нет.
		/// </summary>
		/// <param name="effect"></param>
		/// <param name="list"></param>
		/// <returns>Как прошла операция.</returns>
		private bool TryAddEffectToList(Effect effect, LinkedList<Effect> list) {
			// An effect already in the list is refused. On success the invalid event fires before
			// OnNewEffect, so listeners see the module marked stale before they see the new
			// effect.
			if (list.Contains(effect)) {
				return false;
			}

			list.AddLast(effect);
			notifyAboutInvalid();
			onNewEffect.OnNext(effect);
			return true;
		}

		public bool TryAddEffect(Effect effect) {
			if (effect == null)
				return false;

			// An effect that is neither constant nor still active is refused, so nothing already
			// expired enters either list.
			if (effect.IsConstant) {
				return TryAddEffectToList(effect, constEffects);
			} else if (effect.IsActive) {
				return TryAddEffectToList(effect, tempEffects);
			}

			return false;
		}
	}
}
