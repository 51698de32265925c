namespace TorroLor.GameCore.Features.Notifications
{
	/// <summary>
	/// Positive is 0, the value an unset NotificationType takes.
	/// </summary>
	public enum NotificationType
	{
		/// <summary>
		/// Позитивное сообщение.
		/// </summary>
		Positive,

		/// <summary>
		/// Предупреждение.
		/// </summary>
		Warning,

		/// <summary>
		/// Информационное сообщение.
		/// </summary>
		Information
	}
}
