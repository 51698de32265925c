/*
 * Checks storage, licences, sales and subscriptions on their own, with a ShopingManager and
 * ResourceStorage built from the shipped configuration instead of a whole game. Currency moves
 * through the shop: licence purchases take it and sales add it. A billing purchase is refused
 * unless BillingStore.PayNextPurchase was called just before; the subscription test checks both
 * cases.
 */
using System.Collections.Generic;
using Billing;
using DrasaRa.Bathyscapher.Model;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using DrasaRa.Bathyscapher.Model.Gaming.Shop;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using DrasaRa.Bathyscapher.Model.Shoping;
using SimpleJSON;
using UniRx;
using Xunit;

namespace Bathyscapher.Tests
{
    // Configuration: capacity 100, partial sale 0.5; resource 2 under licence 2 (soft 500, hard 10, sells at 3).
    [Collection("Billing")]
    public class StorageShopTests
    {
        private readonly ShopingManager shop = new ShopingManager(GameConfiguration.Load());
        private readonly ResourceStorage storage;

        public StorageShopTests()
        {
            storage = new ResourceStorage(GameConfiguration.Load(), shop, null);
        }

        private static Dictionary<int, ResourceAmount> Pack(int id, double amount)
        {
            // Makes a pack of one resource; the double converts to ResourceAmount implicitly.
            return new Dictionary<int, ResourceAmount> { [id] = amount };
        }

        [Fact]
        public void PacksAreStoredUpToCapacityAndNewResourcesAnnouncedOnce()
        {
            var announced = new List<int>();
            storage.OnNewResource.Subscribe(r => announced.Add(r.Id));

            // 60 + 30 of resource 1 leave room for 10. Only 10 of the 30 of resource 2 fit, and
            // none of the 5 of resource 3.
            storage.AddResourcePack(Pack(1, 60));
            storage.AddResourcePack(Pack(1, 30));
            storage.AddResourcePack(Pack(2, 30));
            storage.AddResourcePack(Pack(3, 5));

            Assert.True(storage.IsFull);
            Assert.Equal(10, (double)storage.GetResourceAmount(2));
            Assert.Equal(0, (double)storage.GetResourceAmount(3));
            // Resource 1 is announced once despite two packs. Resource 3 is never announced, since
            // none of it was stored.
            Assert.Equal(new[] { 1, 2 }, announced);

            // Taking some of resource 1 out frees space, so the storage is no longer full.
            storage.TakeoutResource(1, 1f);
            Assert.False(storage.IsFull);
        }

        [Fact]
        public void LicenceIsBoughtOnlyWithEnoughCurrency()
        {
            bool bought = false, refused = false;
            // There is no soft currency for the 500-soft licence, so the failure callback runs
            // with a code and message.
            storage.Licensor.BuyLicenseBySoftCurrency(2, () => bought = true, (code, message) => refused = true);
            Assert.True(refused);
            Assert.False(bought);

            shop.AddHardCurrency(15);
            // 15 hard pays the licence's 10, leaving 5.
            storage.Licensor.BuyLicenseByHardCurrency(2, () => bought = true);
            Assert.True(bought);
            Assert.True(storage.Licensor.IsBought(storage.Licensor.GetLicenseById(2)));
            Assert.Equal(5, (double)shop.CurrentHardCurrency);
        }

        [Fact]
        public void SaleAddsSoftCurrencyFullPartialAndWithSellPriceEffect()
        {
            shop.AddSoftCurrency(500);
            // 500 soft buys licence 2 exactly, so the sales start from a balance of 0.
            storage.Licensor.BuyLicenseBySoftCurrency(2, null);
            storage.AddResourcePack(Pack(2, 40));

            // A partial sale at 0.5 sells half of the 40: 20 units at 3 bring 60, and 20 stay.
            storage.SellResource(2, true, null);
            Assert.Equal(60, (double)shop.CurrentSoftCurrency);

            var baseData = new Effect.Base(JSON.Parse("{\"id\":1,\"name\":\"EFFECT_RES_STORAGE_2_SELL_PRICE\"}"));
            // Prepare, apply the effect, then apply the parameters. The x2 sell price for resource
            // 2 counts only after the last step.
            storage.PrepareForRecalculate();
            new ResourceMultiplySellPrice(baseData, 2f, 10f, NotificationSpace.InGame).ApplyTo(storage);
            storage.ApplyParameters();

            bool completed = false;
            // A full sale of the remaining 20 at 3 × 2 = 6 adds 120, bringing the total to 180 and
            // emptying the resource.
            storage.SellResource(2, false, () => completed = true);
            Assert.True(completed);
            Assert.Equal(180, (double)shop.CurrentSoftCurrency);
            Assert.Equal(0, (double)storage.GetResourceAmount(2));
        }

        [Fact]
        public void SubscriptionFeatureOnlyWhileSubscribedAndBillingRefusesPurchases()
        {
            var subscription = new ShopSubscription(JSON.Parse("{\"iap\":\"sub\",\"duration\":60,\"features\":[\"PARTIAL_SALE\"]}"));
            ISubscriptionModule module = shop.State.SubscriptionModule;
            bool failed = false;

            // Without PayNextPurchase, billing refuses: the failure callback runs and the feature
            // stays off.
            shop.BuySubscription(subscription, null, null, (code, message) => failed = true);
            Assert.True(failed);
            Assert.False(module.IsThisFeatureAvailable(SubscriptionFeature.PARTIAL_SALE));

            BillingStore.PayNextPurchase();
            shop.BuySubscription(subscription, null, null, null);
            // Only the features listed in the subscription turn on, and REPAIR_KIT isn't one of
            // them.
            Assert.True(module.IsThisFeatureAvailable(SubscriptionFeature.PARTIAL_SALE));
            Assert.False(module.IsThisFeatureAvailable(SubscriptionFeature.REPAIR_KIT));

            failed = false;
            // The earlier PayNextPurchase was used up by the subscription, so this purchase is
            // refused and no hard currency arrives.
            shop.BuyShopItem(shop.FindShopItemByIapName("pearls_small"), null, null, (code, message) => failed = true);
            Assert.True(failed);
            Assert.Equal(0, (double)shop.CurrentHardCurrency);
        }
    }
}
