namespace TorroLor.GameCore.Features
{
	/// <summary>
	///     Типы фич. Чем выше значение перечисления, тем раньше будет вызываться инициация / валидация фичи.
	/// </summary>
	enum FeaturePriority
	{
		/// <summary>
		/// Each member is the previous one plus one, so values run from 0 to 17. Save (17) starts
		/// first and Localization last, and any insertion shifts all later values.
		/// </summary>
		Localization = 0,
		JellyB = Localization + 1,

		Alerts = JellyB + 1,
		Notifications = Alerts + 1,

		BackPress = Notifications + 1,
		Chronometer = BackPress + 1,
		SQBA = Chronometer + 1,
		SQBAFiles = SQBA + 1,
		CoreDefaults = SQBAFiles + 1,
		GDPR = CoreDefaults + 1,
		AppUpdate = GDPR + 1,
		RateFeature = AppUpdate + 1,
		Ads = RateFeature + 1,
		Referals = Ads + 1,
		GameServer = Referals + 1,
		BBGames = GameServer + 1,
		Clans = BBGames + 1,
		Save = Clans + 1,
	}
}
