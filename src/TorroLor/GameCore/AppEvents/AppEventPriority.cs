namespace TorroLor.GameCore.AppEvents
{
	/// <summary>
	/// Типы фич. Чем выше значение перечисления, тем раньше будет срабатывать событие приостановки или возобновления.
	/// </summary>
	public enum AppEventPriority
	{
		/// <summary>
		/// Chronometer is -10 and Save is -9. Both are below Game (0), so both fire after Game, and
		/// Chronometer fires last.
		/// </summary>
		Chronometer = Save - 1,
		Save = Game - 9,
		Game = 0,
		CoreDefault = Game + 1,
		Ads = CoreDefault + 1,
	}
}
