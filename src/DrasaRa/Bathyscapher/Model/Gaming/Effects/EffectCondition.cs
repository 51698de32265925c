using TorroLor;
using DrasaRa.Bathyscapher.Model.Saving;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.Effects {

	/// <summary>
	/// Lifetime of one effect: either constant, or counting down a remaining time.
	/// </summary>
	public class EffectCondition : IEncodable {
		/// <summary>
		/// A duration at or below this value means constant. In Tick, a remaining time below it is
		/// snapped to 0.
		/// </summary>
		public const float constantTimeEps = 0.001f;

		#region Константы сохранения/загрузки.

		private const string constantKey = "cnstnt";
		private const string startTimeKey = "strt_tm";
		private const string timeLeftKey = "tm_lft";
		#endregion Константы сохранения/загрузки



		#region Сохранение/Загрузка.

		/// <summary>
		/// A null json gives a non-constant condition with -1 time left, which is inactive.
		/// </summary>
		public EffectCondition(JSONNode json) {
			isConstant = json != null ? json[constantKey].AsBool : false;
			startTime = json != null ? json[startTimeKey].AsFloat : -1;

			if (json != null) {
				JSONNode timeLeftNode = json[timeLeftKey];
				// Time left is saved as a string (see ToJSON). If it does not parse, the node is
				// read as a number instead.
				if (!PFloat.TryParse(timeLeftNode.Value, out timeLeft)) {
					TimeLeft = timeLeftNode.AsFloat;
				}
			} else {
				TimeLeft = -1;
			}
		}

		JSONNode IEncodable.ToJSON() {
			return new JSONObject {
				[constantKey] = isConstant,
				[startTimeKey] = startTime,
				[timeLeftKey] = timeLeft.ToString()
			};
		}

		#endregion Сохранение/Загрузка.

		#region Производные свойства.

		/// <summary>
		/// Возникает ли в данный момент эмоайия от эффекта.
		/// </summary>
		/// <remarks>Когда Время жизни > 0 или Время = Константно.</remarks>
		public bool IsActive {
			get { return isConstant || TimeLeft > 0; }
		}

		#endregion Производные свойства.



		#region Данные.

		/// <summary>
		/// Является ли эффект константным.
		/// </summary>
		public readonly bool isConstant;

		/// <summary>
		/// На какое время будет применяться данный эффект.
		/// </summary>
		public readonly float startTime;

		/// <summary>
		/// Сколько осталось эффекту работать
		/// </summary>
		private PFloat timeLeft;
		public float TimeLeft {
			get { return timeLeft.Value; }
			private set { timeLeft = (PFloat)value; }
		}
		#endregion Данные.



		#region Конструкторы.

		/// <summary>
		/// The default of -1 gives a constant condition. 60 gives a temporary one with TimeLeft 60,
		/// and 0.001 gives a constant one.
		/// </summary>
		public EffectCondition(float workTime = -1) {
			isConstant = workTime <= constantTimeEps;
			startTime = workTime;
			TimeLeft = workTime;
		}
		#endregion Конструкторы.

		#region Публичные методы.
		/// <summary>
		/// Тик-функция отсчитывает прошедшее время с момента начала действия условия.
		/// </summary>
		/// <param name="dt"></param>
		public void Tick(float dt) {
			if (isConstant)
				return;

			TimeLeft -= dt;

			// Snapping to 0 makes IsActive turn false instead of leaving a tiny positive
			// remainder.
			if (TimeLeft < constantTimeEps)
				TimeLeft = 0.0f;
		}

		#endregion Публичные методы.
	}
}
