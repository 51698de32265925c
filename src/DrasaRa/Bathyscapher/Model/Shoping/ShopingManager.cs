/*
 * Holds the wallet in a ShopingState, the shop items from configuration, and a timed sale. Every
 * spend checks the balance first: on success it deducts and calls onSuccess, otherwise it calls
 * onFail with NotEnoughMoney and changes nothing. Shop items and subscriptions are bought through
 * BillingStore; the wallet is credited or the subscription activated only in the store's success
 * callback. Item currency is scaled by the sale factor while a sale lasts. ToJSON writes the four
 * wallet values that the constructor reads back.
 */
using System.Collections.Generic;
using Billing;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Core.Providing;
using DrasaRa.Bathyscapher.Model.Gaming.Shop;
using DrasaRa.Bathyscapher.Model.Saving;
using SimpleJSON;
using TorroLor;
using TorroLor.GameCore.Features.CoreDefaults;
using TorroLor.SQBA.Utils;

namespace DrasaRa.Bathyscapher.Model.Shoping
{
    /// <summary>
    /// The wallet (soft and hard currency, chest keys, repair kits), the in-app shop and the
    /// subscription. Spending more than the wallet holds fails through onFail.
    /// </summary>
    public class ShopingManager : IShopingManager, IShopingProvider, IEncodable
    {
        /// <summary>
        /// Short save keys shared by ToJSON and the constructor.
        /// </summary>
        private const string softKey = "sft";
        private const string hardKey = "hrd";
        private const string chestKeysKey = "chst_kys";
        private const string repairKitsKey = "rpr_kts";

        private readonly List<ShopItem> shopItems = new List<ShopItem>();

        private float salePower;
        /// <summary>
        /// The sale's end on the Chronometer clock; it starts at 0 until EnableSale is called.
        /// </summary>
        private double saleEnd;

        public ShopingState State { get; } = new ShopingState();

        public long ChestKeyCount => State.ChestKeys;

        public CurrencyAmount CurrentSoftCurrency => State.SoftCurrency;

        public CurrencyAmount CurrentHardCurrency => State.HardCurrency;

        public string SubscriptionId => State.SubscriptionModule.Subscription?.iapName;

        public ISubscriptionModule SubscriptionModule => State.SubscriptionModule;

        /// <param name="saveData">The wallet as ToJSON wrote it, or null on a first start; the subscription is
        /// not kept across restarts.</param>
        public ShopingManager(GameConfiguration configuration, JSONNode saveData = null)
        {
            foreach (JSONNode item in configuration.Node["shop_items"].Children)
                shopItems.Add(new ShopItem(item));
            if (saveData == null)
                return;
            State.SoftCurrency = saveData[softKey].AsDouble;
            State.HardCurrency = saveData[hardKey].AsDouble;
            State.ChestKeys = saveData[chestKeysKey].AsLong;
            State.RepairKits = saveData[repairKitsKey].AsLong;
        }

        public bool CanSpendSoftCurrency(CurrencyAmount amount)
        {
            // An equal balance is enough to spend.
            return State.SoftCurrency >= amount;
        }

        public void AddSoftCurrency(CurrencyAmount currency)
        {
            State.SoftCurrency += currency;
        }

        public void AddHardCurrency(CurrencyAmount currency)
        {
            State.HardCurrency += currency;
        }

        public void AddChestKey(long count)
        {
            State.ChestKeys += count;
        }

        public void AddRepairKits(long count)
        {
            State.RepairKits += count;
        }

        public void SpendRepairKits(long count, Block onSuccess = null, FailBlock onFail = null)
        {
            // The count is checked first, so a failed spend leaves the kits untouched.
            if (State.RepairKits < count)
            {
                NotEnough(onFail);
                return;
            }
            State.RepairKits -= count;
            onSuccess.SafeInvoke();
        }

        public void SpendChestKey(long count, Block onSuccess = null, FailBlock onFail = null)
        {
            if (State.ChestKeys < count)
            {
                NotEnough(onFail);
                return;
            }
            State.ChestKeys -= count;
            onSuccess.SafeInvoke();
        }

        public void SpendSoftCurrency(CurrencyAmount currency, Block onSuccess = null, FailBlock onFail = null)
        {
            // Delegates to the combined spend with zero hard currency.
            SpendSoftCurrency(currency, 0, onSuccess, onFail);
        }

        public void SpendSoftCurrency(CurrencyAmount softCurrency, CurrencyAmount hardCurrency, Block onSuccess = null,
            FailBlock onFail = null)
        {
            // Both balances are checked before either is deducted, e.g. soft 100 and hard 5 asked
            // for 80 and 10 fail with neither changed.
            if (!CanSpendSoftCurrency(softCurrency) || State.HardCurrency < hardCurrency)
            {
                NotEnough(onFail);
                return;
            }
            State.SoftCurrency -= softCurrency;
            State.HardCurrency -= hardCurrency;
            onSuccess.SafeInvoke();
        }

        public void SpendHardCurrency(CurrencyAmount currency, Block onSuccess = null, FailBlock onFail = null)
        {
            // Delegates to the combined spend with zero soft currency.
            SpendSoftCurrency(0, currency, onSuccess, onFail);
        }

        public void BuyShopItem(int shopItemId, Block onSuccess, Block onCancel, FailBlock onFail, bool fromAlert = false)
        {
            // Find returns null for an unknown id, and the overload reports that through onFail.
            BuyShopItem(shopItems.Find(i => i.id == shopItemId), onSuccess, onCancel, onFail, fromAlert);
        }

        /// <summary>
        /// The store is asked for the product; only a paid purchase gives the item, raised by the
        /// sale power while a sale lasts.
        /// </summary>
        public void BuyShopItem(ShopItem shopItem, Block onSuccess, Block onCancel, FailBlock onFail, bool fromAlert = false)
        {
            if (shopItem == null)
            {
                onFail.SafeInvoke((long)FailCode.FailedPurchase, "Unknown shop item");
                return;
            }

            BillingStore.Purchase(shopItem.iapName, () =>
            {
                // The sale is evaluated when the purchase completes, e.g. salePower 0.5 turns 1000
                // soft into 1500; chest keys and repair kits are not scaled.
                float factor = Chronometer.TimeModule.ActualTime < saleEnd ? 1f + salePower : 1f;
                AddSoftCurrency(shopItem.softCurrency * factor);
                AddHardCurrency(shopItem.hardCurrency * factor);
                AddChestKey(shopItem.chestKeys);
                AddRepairKits(shopItem.repairKits);
                onSuccess.SafeInvoke();
            }, message => onFail.SafeInvoke((long)FailCode.FailedPurchase, message));
        }

        public void BuySubscription(ShopSubscription subscription, Block onSuccess, Block onCancel, FailBlock onFail)
        {
            BillingStore.Purchase(subscription.iapName, () =>
            {
                // The subscription is activated only after the store reports success.
                State.SubscriptionModule.Activate(subscription);
                onSuccess.SafeInvoke();
            }, message => onFail.SafeInvoke((long)FailCode.FailedPurchase, message));
        }

        public void EnableSale(float salePower, long saleTime)
        {
            this.salePower = salePower;
            // A later call replaces both the power and the end time.
            saleEnd = Chronometer.TimeModule.ActualTime + saleTime;
        }

        /// <summary>
        /// Raises the soft currency by the given percentage of itself.
        /// </summary>
        public void MultiplySoftCurrency(float percentage)
        {
            // Example: 20 turns 1000 into 1200, and a negative percentage lowers the balance.
            State.SoftCurrency += State.SoftCurrency * (percentage / 100.0);
        }

        public ShopItem FindShopItemByIapName(string iapName)
        {
            // Returns the first item with this store name, or null.
            return shopItems.Find(i => i.iapName == iapName);
        }

        JSONNode IEncodable.ToJSON()
        {
            return new JSONObject
            {
                [softKey] = (double)State.SoftCurrency,
                [hardKey] = (double)State.HardCurrency,
                [chestKeysKey] = State.ChestKeys,
                [repairKitsKey] = State.RepairKits
            };
        }

        private static void NotEnough(FailBlock onFail)
        {
            // Shared failure path for every spend that exceeds the wallet.
            onFail.SafeInvoke((long)GameErrorCodes.NotEnoughMoney, "Not enough in the wallet");
        }
    }
}
