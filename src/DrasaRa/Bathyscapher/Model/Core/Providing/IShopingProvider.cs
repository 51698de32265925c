/*
 * Wallet and shop contract. It exposes soft currency, hard currency and chest key balances, and
 * add methods that take no callbacks. Spend and buy methods report their outcome through success,
 * cancel or fail callbacks instead of return values.
 */
using DrasaRa.Bathyscapher.Model.Gaming.Shop;
using DrasaRa.Bathyscapher.Model.Shoping;
using TorroLor;

namespace DrasaRa.Bathyscapher.Model.Core.Providing
{
    public interface IShopingProvider
    {
        long ChestKeyCount { get; }

        CurrencyAmount CurrentSoftCurrency { get; }

        CurrencyAmount CurrentHardCurrency { get; }

        string SubscriptionId { get; }

        ISubscriptionModule SubscriptionModule { get; }

        void AddSoftCurrency(CurrencyAmount currency);

        void AddHardCurrency(CurrencyAmount currency);

        void AddChestKey(long count);

        /// <summary>
        /// Repair kits can be added and spent here, but this interface exposes no repair kit
        /// balance.
        /// </summary>
        void AddRepairKits(long count);

        void SpendRepairKits(long count, Block onSuccess = null, FailBlock onFail = null);

        /// <summary>
        /// Overloads accept either a shop item id or a ShopItem; fromAlert defaults to false.
        /// </summary>
        void BuyShopItem(int shopItemId, Block onSuccess, Block onCancel, FailBlock onFail, bool fromAlert = false);

        void BuyShopItem(ShopItem shopItem, Block onSuccess, Block onCancel, FailBlock onFail, bool fromAlert = false);

        void BuySubscription(ShopSubscription subscription, Block onSuccess, Block onCancel, FailBlock onFail);

        void SpendSoftCurrency(CurrencyAmount currency, Block onSuccess = null, FailBlock onFail = null);

        /// <summary>
        /// Spends a soft amount and a hard amount in one call, matching the soft-plus-hard option
        /// in RequestNotEnoughSoftCurrencyAlert.
        /// </summary>
        void SpendSoftCurrency(CurrencyAmount softCurrency, CurrencyAmount hardCurrency, Block onSuccess = null,
            FailBlock onFail = null);

        void SpendHardCurrency(CurrencyAmount currency, Block onSuccess = null, FailBlock onFail = null);

        void SpendChestKey(long count, Block onSuccess = null, FailBlock onFail = null);

        void EnableSale(float salePower, long saleTime);

        void MultiplySoftCurrency(float percentage);

        ShopItem FindShopItemByIapName(string iapName);
    }
}
