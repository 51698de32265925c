namespace TorroLor.SQBA.Modules.Purchasing
{
	/// <summary>
	/// Тип товара.
	/// </summary>
	public enum ProductType
	{
		/// <summary>
		/// Товар разового использования (например монеты и бриллианты).
		/// </summary>
		Consumable,

		/// <summary>
		/// Товар постоянного использования (например полная версия игры).
		/// </summary>
		NonConsumable,

		/// <summary>
		/// Подписка.
		/// </summary>
		Subscription
	}
}
