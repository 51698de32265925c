namespace DrasaRa.Bathyscapher.Model.Shoping
{
    /// <summary>
    /// The shop as the screens see it.
    /// </summary>
    public interface IShopingManager
    {
        ShopingState State { get; }

        bool CanSpendSoftCurrency(CurrencyAmount amount);
    }
}
