using TorroLor;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Saving;
using DrasaRa.Bathyscapher.Presentation.UI.Localization;
using JetBrains.Annotations;
using SimpleJSON;
using System;
using UnityEngine;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {

	/// <summary>
	/// Эффект для изменения параметров работы объектов.
	/// </summary>
	public abstract class Effect : IEncodable {

		#region Описание базовых данных эффекта.

		/// <summary>
		/// Основные данные эффекта.
		/// </summary>
		public class Base : BaseEntity {
			#region Данные.

			/// <summary>
			/// The builder picks the concrete effect class from the prefix and suffix of this name,
			/// so renaming an entry in configuration changes which class is built.
			/// </summary>
			public readonly string name;

			#endregion Данные.

			public Base(JSONNode node) : base(node) {
				name = node["name"].Value;
			}
		}

		#endregion Описание базовых данных эффекта.

		#region Ключи сохранения/загрузки.
		/// <summary>
		/// These keys are stored in saves; changing one makes previously saved effects load with
		/// zero or default values.
		/// </summary>
		private const string idKey = "id";
		private const string powerKey = "pwr";
		private const string conditionKey = "cndtion";
		private const string notificationSpaceKey = "not_spc";
		#endregion Ключи сохранения/загрузки.

		#region Публичные методы.

		/// <summary>
		/// Возможно ли применить данный эффект к данному обьекту.
		/// </summary>
		/// <param name="recipient">Получатель.</param>
		/// <returns></returns>
		public abstract bool CanApplyToObject(object recipient);

		/// <summary>
		/// Применить эффект к получателю.
		/// </summary>
		/// <param name="inRecipient">Получатель эффекта.</param>
		public abstract void ApplyTo(object inRecipient);

		#endregion Публичные методы.



		#region Данные.

		/// <summary>
		/// Основные данные.
		/// </summary>
		public readonly Base baseData;
		/// <summary>
		/// Уникальный идентификатор.
		/// </summary>
		public readonly int id;
		/// <summary>
		/// Мощность эффекта.
		/// </summary>
		/// <remarks>Динамическая величина эффекта.</remarks>
		public readonly float power;

		/// <summary>
		/// Пространство уведомления.
		/// </summary>
		public readonly NotificationSpace notificationSpace;

		/// <summary>
		/// Условие эффекта.
		/// </summary>
		public readonly EffectCondition condition;

		#endregion Данные.



		#region Производные свойства.

		/// <summary>
		/// Является ли эффект константным.
		/// </summary>
		public bool IsConstant {
			// With no condition, an effect counts as neither constant nor active.
			get { return condition != null && condition.isConstant; }
		}

		/// <summary>
		/// Возникает ли в данный момент эмоайия от эффекта.
		/// </summary>
		/// <remarks>Когда Время жизни > 0 или Время = Константно.</remarks>
		public bool IsActive {
			get { return condition != null && condition.IsActive; }
		}

		/// <summary>
		/// Отображать в трее.
		/// </summary>
		public bool ShowInTray {
			// notificationSpace is a bit set, so an effect can be shown in several places at once.
			get { return (notificationSpace & NotificationSpace.Tray) != 0; }
		}

		/// <summary>
		/// Отображать в игре.
		/// </summary>
		public bool ShowInGame {
			get { return (notificationSpace & NotificationSpace.InGame) != 0; }
		}

		/// <summary>
		/// Отображать в игре при помощи шейдера.
		/// </summary>
		public bool ShowWithShader {
			get { return (notificationSpace & NotificationSpace.WithShader) != 0; }
		}

		/// <summary>
		/// Локализованное название.
		/// </summary>
		/// <remarks>На основе <see cref="GetEffectName"/>.</remarks>
		public string Name {
			get { return GetEffectName(id, power); }
		}

		/// <summary>
		/// Локализованное описание.
		/// </summary>
		/// <remarks>На основе <see cref="GetEffectDesc"/>.</remarks>
		public string Description {
			// This passes startTime, the duration given at creation, not the time that is left.
			get { return GetEffectDesc(id, power, condition.startTime); }
		}

		/// <summary>
		/// Имя иконки для трея.
		/// </summary>
		/// <remarks>На основе <see cref="GetTrayIconName"/>.</remarks>
		public string TrayIconName {
			get { return GetTrayIconName(id); }
		}

		/// <summary>
		/// Имя иконки для отображения в магазине.
		/// </summary>
		/// <remarks>На основе <see cref="GetEffectBigIconName"/>.</remarks>
		public string BigIconName {
			get { return GetEffectBigIconName(id); }
		}

		#endregion Производные свойства.



		#region Конструторы.

		/// <summary>
		/// A time at or below EffectCondition.constantTimeEps (0.001) makes the effect constant.
		/// For example, 0 or -1 gives a constant effect, and 30 gives a temporary one counting down
		/// from 30.
		/// </summary>
		public Effect(Base baseData, float power, float time, NotificationSpace space) {
			this.id = baseData.Id;
			this.baseData = baseData;
			this.power = power;
			this.notificationSpace = space;

			condition = new EffectCondition(time);
		}

		#endregion Конструторы.



		#region Преобразование.

		/// <summary>
		/// Writes exactly the fields FromJSON reads back.
		/// </summary>
		JSONNode IEncodable.ToJSON() {
			return new JSONObject {
				[idKey] = id,
				[powerKey] = power,
				[conditionKey] = ((IEncodable)condition).ToJSON(),
				[notificationSpaceKey] = (int)notificationSpace
			};
		}

		/// <summary>
		/// Returns null when json or factory is null, or when the factory cannot build the id.
		/// </summary>
		public static Effect FromJSON([CanBeNull] JSONNode json, [NotNull] EffectsFactory factory) {
			if (json == null || factory == null) {
				return null;
			}

			int id = json[idKey].AsInt;
			float power = json[powerKey].AsFloat;
			NotificationSpace space = (NotificationSpace)json[notificationSpaceKey].AsInt;
			// The condition is restored from its own node, so the saved remaining time carries
			// over instead of restarting from the full duration.
			EffectCondition condition = new EffectCondition(json[conditionKey]);

			return factory.CreateEffect(id, power, space, condition);
		}

		#endregion Преобразование.



		#region Локализация.

		/// <summary>
		/// Возвращает локализованное название эффекта.
		/// </summary>
		/// <param name="effectId">Id эффекта.</param>
		/// <param name="power">Сила эффекта.</param>
		/// <returns></returns>
		/// <remarks>Сила нужна, чтобы пропечаталось в случае необходимости в названии эффекта.</remarks>
		public static string GetEffectName(int effectId, float power) {
			// Looks up the key "EFFECT_{id}" with the power put in place of "VALUE". For example,
			// id 7 with power 1.5 gives the key "EFFECT_7" and the value "1.5". power.ToString()
			// formats using the current culture.
			return LocalizationUtils.Instance.GetStringWithValue(
				string.Format("EFFECT_{0}", effectId), power.ToString(), "VALUE");
		}

		/// <summary>
		/// Возвращает локализованное описание эффекта.
		/// </summary>
		/// <param name="effectId">Id эффекта.</param>
		/// <param name="power">Сила эффекта.</param>
		/// <param name="time">Время.</param>
		/// <returns></returns>
		public static string GetEffectDesc(int effectId, float power, float time) {
			return LocalizationUtils.Instance.GetEffectDesc(effectId, power, time);
		}

		/// <summary>
		/// Возвращает имя иконки для трея эффекта.
		/// </summary>
		/// <param name="effectId">Id эффекта.</param>
		/// <returns></returns>
		public static string GetTrayIconName(int effectId) {
			// For example, id 12 gives "effects-tray_12".
			return string.Format("effects-tray_{0}", effectId).ToLowerInvariant();
		}

		/// <summary>
		/// Возвращает имя иконки для отображения в магазине эффекта.
		/// </summary>
		/// <param name="effectId">Id эффекта.</param>
		/// <returns></returns>
		public static string GetEffectBigIconName(int effectId) {
			return string.Format("effects-big_{0}", effectId).ToLowerInvariant();
		}

		#endregion Локализация.
	}



	/// <summary>
	/// Эффект для определённого класса объектов.
	/// </summary>
	/// <typeparam name="T">Обьекты какого класса принимаются.</typeparam>
	public abstract class Effect<T> : Effect
		where T : class {

		#region Конструкторы.

		public Effect(Base baseData, float power, float time, NotificationSpace space)
			: base(baseData, power, time, space) {
		}

		#endregion Конструкторы.

		#region Переопределённые методы, обязательные к реализации в потомках.

		/// <summary>
		/// Логика применения данного эффекта к обьекту класса T.
		/// </summary>
		/// <param name="recipient">Объект, к которому применяется эффект.</param>
		protected abstract void ApplyTo(T recipient);

		#endregion Переопределённые методы, обязательные к реализации в потомках.

		#region Переопределённые методы.

		/// <summary>
		/// Применить эффект к объекту recipient.
		/// </summary>
		/// <param name="inRecipient">Объект, к которому применяется эффект.</param>
		public sealed override void ApplyTo(object inRecipient) {
			// Recipients that are not a T are ignored without error, so a module can pass one
			// recipient to all of its effects.
			if (inRecipient == null)
				return;

			T targetObject = inRecipient as T;
			if (targetObject == null)
				return;

			ApplyTo(targetObject);
		}

		/// <summary>
		/// Можно ли данный эффект применить к данному объекту.
		/// </summary>
		/// <param name="recipient"></param>
		/// <returns></returns>
		public sealed override bool CanApplyToObject(object recipient) {
			// Returns true exactly when the recipient is non-null and is a T.
			if (recipient == null)
				return false;

			var targetObject = recipient as T;
			if (targetObject == null)
				return false;

			return true;
		}

		#endregion Переопределённые методы.
	}
}
