namespace TorroLor.SQBA.Utils
{
	/// <summary>
	/// Values are explicit, so declaration order does not matter.
	/// PurchaseItemBlockPriceUpdateFailed is 15, the highest, even though it is listed before 8.
	/// Common (-1) covers unknown errors.
	/// </summary>
	public enum FailCode : long
	{
		/// <summary>
		/// Неизвестная ошибка.
		/// </summary>
		Common = -1,

		/// <summary>
		/// Менеджер был инициализирован некорректно - модуль или экземпляр SQBA не найден.
		/// </summary>
		NotInitializedProperly = 1,

		/// <summary>
		/// Ключ ACCESS_TOKEN не был предоставлен для работы с платным яйцом.
		/// </summary>
		ApiKeyNotProvided = 2,

		/// <summary>
		/// Объект конфигурации не был предоставлен (который настраивается в настройках).
		/// </summary>
		ConfigurationNotProvided = 3,

		/// <summary>
		/// Ошибка запроса к серверу.
		/// </summary>
		NetworkRequest = 4,

		/// <summary>
		/// Модуль оплаты не был инициализирован.
		/// </summary>
		PurchasesModuleNotInitialized = 5,

		/// <summary>
		/// Происходит процесс восстановления покупок.
		/// </summary>
		PurchaseRestorationInProcess = 6,

		/// <summary>
		/// Ошибка при восстановлении покупок.
		/// </summary>
		PurchaseRestorationFailed = 7,

		/// <summary>
		/// Ошибка при обновлении цен iap.
		/// </summary>
		PurchasePriceUpdateFailed = 15,

		/// <summary>
		/// Ошибка совершения покупки.
		/// </summary>
		FailedPurchase = 8,

		/// <summary>
		/// Ошибка валидации покупки.
		/// </summary>
		FailedPurchaseValidation = 9,

		/// <summary>
		/// Ошибка при обработке архива.
		/// </summary>
		ProcessingArchive = 10,

		/// <summary>
		/// Ошибка при распаковке архива.
		/// </summary>
		Unzipping = 11,
		
		/// <summary>
		/// Пуст запрос на сервере.
		/// </summary>
		EmptyPendingQuery = 12,

		/// <summary>
		/// Ошибка кода на сервере.
		/// </summary>
		IncorrectPendingCode = 13,

		/// <summary>
		/// Ошибка валидации подписки.
		/// </summary>
		FailedSubscriptionCheck = 14,
	}
}
