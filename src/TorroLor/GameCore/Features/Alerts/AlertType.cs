namespace TorroLor.GameCore.Features.Alerts
{
	/// <summary>
	/// Positive is 0, the value of an unset AlertType.
	/// </summary>
	public enum AlertType
	{
		/// <summary>
		/// Положительное уведомление.
		/// </summary>
		Positive,

		/// <summary>
		/// Отрицательное уведомление.
		/// </summary>
		Negative,

		/// <summary>
		/// Деструктивное уведомление.
		/// </summary>
		Destructive
	}
}
