/*
 * Drives new or loaded games through paywall, travel and offline ticks, and checks timers,
 * distance, storage and events against the configured numbers listed below. The private
 * constructor takes a save, so a test can build extra games from a JSON fragment that sets only
 * the paywall's session timer. Paywall and travel interact: while the paywall is on, distance and
 * offline miles don't grow.
 */
using System.Collections.Generic;
using Billing;
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Shop;
using DrasaRa.Bathyscapher.Model.Shoping;
using SimpleJSON;
using UniRx;
using Xunit;

namespace Bathyscapher.Tests
{
    // Configuration: paywall session 900..1200 s, penalty 600 s, period 300 s for 5 hard, allowable offline 300 s,
    // session reset 3600 s; oxygen 7200 s; level 1 gives 0.07/s into a hold of 100, location 2 from km 100;
    // location 1 has 4 flags over 10..90 km; rockfalls from km 20 every 10 km, every 3rd hard.
    [Collection("Billing")]
    public class PaywallTravelTests
    {
        private readonly ShopingManager shop;
        private readonly GamingManager gaming;

        public PaywallTravelTests() : this(null)
        {
        }

        private PaywallTravelTests(JSONNode save)
        {
            gaming = TestRepository.NewGame(save, out shop);
        }

        private double Distance => gaming.State.Journey.Distance;

        private float Speed => gaming.State.BathyscapheModule.Bathyscaphe.Speed;

        [Fact]
        public void PaywallEnablesBlocksTravelAndIsBoughtOff()
        {
            PaywallProcessor paywall = gaming.State.PaywallManager.CurrentPaywall;
            // 1200 s is the top of the 900..1200 s session range, so the paywall is on whatever
            // session length was picked.
            gaming.Tick(1200);
            Assert.True(paywall.IsEnabled);

            double distance = Distance;
            gaming.Tick(100);
            // 100 s into the 600 s penalty leaves 500, and the distance stays put while the
            // paywall is on.
            Assert.Equal(500, paywall.PenaltyTimer);
            Assert.Equal(distance, Distance);

            bool bought = false;
            // There is no hard currency yet, so the purchase doesn't call back.
            paywall.PurchasePaywall(() => bought = true, null);
            Assert.False(bought);

            shop.AddHardCurrency(7);
            // 7 hard buys one 300 s period for 5. The penalty drops from 500 to 200 and 2 hard
            // remain.
            paywall.PurchasePaywall(() => bought = true, null);
            Assert.True(bought);
            Assert.Equal(200, paywall.PenaltyTimer);
            Assert.Equal(2, (double)shop.CurrentHardCurrency);

            // With a repair-kit subscription paid for, buying off the paywall turns it off and
            // costs no hard currency.
            BillingStore.PayNextPurchase();
            shop.BuySubscription(new ShopSubscription(JSON.Parse("{\"iap\":\"s\",\"duration\":60,\"features\":[\"REPAIR_KIT\"]}")), null, null, null);
            paywall.PurchasePaywall(null, null);
            Assert.False(paywall.IsEnabled);
            Assert.Equal(2, (double)shop.CurrentHardCurrency);
        }

        [Fact]
        public void LongAbsenceAppliesThePenalty()
        {
            // The session timer already stands at the 1200 s maximum, so the paywall is on from
            // the start of the absence.
            var game = new PaywallTravelTests(JSON.Parse("{\"pwll\":{\"sssn_tmr\":1200}}")).gaming;
            // Paywall repair with power 500 sets the penalty to 500 s, and 400 s away leaves 100.
            // No miles are counted while travel is blocked.
            game.State.EffectProcessor.CreateEffect(7, 500f, 10000f, NotificationSpace.InGame);
            game.OfflineTick(400);
            Assert.Equal(100, game.State.PaywallManager.CurrentPaywall.PenaltyTimer);
            Assert.Equal(0, game.State.OfflineStatistic.MilesPassed);

            // Before the session time is reached, an absence of the reset time clears the session timer.
            var rested = new PaywallTravelTests(JSON.Parse("{\"pwll\":{\"sssn_tmr\":500}}")).gaming;
            rested.OfflineTick(3600);
            Assert.Equal(0, rested.State.PaywallManager.CurrentPaywall.SessionTimer);
        }

        [Fact]
        public void DistanceGrowsWithSpeedAndReportsFlagsAndHardRockfall()
        {
            var flags = new List<int>();
            int hardRockfalls = 0;
            gaming.State.Journey.LocationFlagsProcessor.OnCollectedFlagsChange.Subscribe(f => flags.Add(f));
            gaming.State.Rockfall.OnStartHardRockfall.Subscribe(_ => hardRockfalls++);

            // Speed x2 and extraction x1.5 last longer than the test runs. Tick(0) applies them
            // before any time passes.
            gaming.State.EffectProcessor.CreateEffect(1, 2f, 10000f, NotificationSpace.InGame);
            gaming.State.EffectProcessor.CreateEffect(2, 1.5f, 10000f, NotificationSpace.InGame);
            gaming.Tick(0);
            gaming.Tick(100);
            // 2 km after 100 s matches speed x2 on 0.01 km/s. The hold gains 0.07 × 1.5 × 100 =
            // 10.5, well under its 100.
            Assert.Equal(2 * 0.01 * 100, Distance, 6);
            Assert.Equal(0.07 * 1.5 * 100, (double)gaming.State.BathyscapheModule.ResourceStorage.TotalAmount, 6);
            Assert.Empty(flags);

            // The tick is the time needed to cover the rest of the way to 45 km at the current
            // speed. By then the first flag is collected, and rockfalls at 20, 30 and 40 km have
            // passed, the third of them hard.
            gaming.Tick((float)((45 - Distance) / Speed));
            Assert.Equal(45, Distance, 3);
            Assert.Equal(new[] { 1 }, flags);
            Assert.Equal(1, hardRockfalls);

            gaming.Tick(600); // the paywall's penalty, enabled on the way
            // 101 km is past km 100, where location 2 begins.
            gaming.Tick((float)((101 - Distance) / Speed));
            Assert.Equal(2, gaming.State.Journey.LevelProcessor.MetaLevel.LocationId);
        }

        [Fact]
        public void AbsenceProducesTheOfflineStatistic()
        {
            // After 10000 s away, oxygen ends at 7200 s and the hold of 100 fills at 0.07/s after
            // about 1428.6 s. The 72 miles equal 7200 s at 0.01 km/s.
            gaming.OfflineTick(10000);
            IOfflineStatistic statistic = gaming.State.OfflineStatistic;

            Assert.True(statistic.HasOfflineInfo);
            Assert.Equal(7200, statistic.OxygenEndTime);
            Assert.Equal(100 / 0.07, statistic.StorageFillTime, 1);
            Assert.Equal(100, (double)statistic.ResourceCollected, 3);
            Assert.Equal(72, statistic.MilesPassed);
            // Showing the statistic clears it, so it is reported once.
            statistic.Showed();
            Assert.False(statistic.HasOfflineInfo);
        }
    }
}
