/*
 * Exercises the game's effects from end to end. A GamingManager built by TestRepository over the
 * shipped configuration is advanced with Tick, and the tests read back the vessel, storage, chests
 * and paywall that the effects change. xUnit builds a new instance per test, so each test gets its
 * own game and shop from the constructor. The Billing collection keeps these tests from running in
 * parallel with the other classes, which share the static feature registry and billing store.
 */
using System;
using System.Collections.Generic;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Artifacts;
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using DrasaRa.Bathyscapher.Model.Saving;
using DrasaRa.Bathyscapher.Model.Shoping;
using SimpleJSON;
using UniRx;
using Xunit;

namespace Bathyscapher.Tests
{
    // The shipped configuration: effect ids 1-10 (speed, extraction, magnet, storms, chest gold, paywall repair,
    // gold for tap, sell price of resources 1 and 2); artifact 2 gives extraction x2 for 300 s, for ads.
    [Collection("Billing")]
    public class GameStateTests
    {
        private readonly GamingManager game;
        private readonly ShopingManager shop;

        public GameStateTests()
        {
            // A null save starts a new game. The shop comes out through the out parameter so tests
            // can check the currency that effects pay.
            game = TestRepository.NewGame(null, out shop);
        }

        private EffectProcessor Effects => game.State.EffectProcessor;
        private Bathyscaphe Vessel => game.State.BathyscapheModule.Bathyscaphe;

        [Fact]
        public void EffectsAreBuiltByTheirConfiguredNameAndNamedFromTheStrings()
        {
            EffectsFactory factory = game.State.EffectsFactory;
            // Entry i holds the type expected for effect id i + 1. Ids 9 and 10 share one type and
            // differ only in the resource whose price they change.
            Type[] types = { typeof(BathyscapheSpeedEffect), typeof(BathyscapheExtractionEffect),
                typeof(BathyscapheMagnetEffect), typeof(BathyscapheMineralStormEffect), typeof(BathyscapheMineralStormBigEffect),
                typeof(ChestGoldAddEffect), typeof(PaywallRepairTimeEffect), typeof(ResourceGoldForTapEffect),
                typeof(ResourceMultiplySellPrice), typeof(ResourceMultiplySellPrice) };
            for (int id = 1; id <= types.Length; id++)
                Assert.IsType(types[id - 1], factory.CreateEffect(id, 2, 0, NotificationSpace.Tray));
            // Id 10 is the sell-price effect for resource 2, so its resourceId is 2.
            Assert.Equal(2, ((ResourceMultiplySellPrice)factory.CreateEffect(10, 2, 0, NotificationSpace.Tray)).resourceId);
            // An id missing from the configuration builds nothing, and so does a known id with an
            // unknown effect name.
            Assert.Null(factory.CreateEffect(99, 2, 0, NotificationSpace.Tray));
            Assert.Null(EffectBuilder.Build(new Effect.Base(JSON.Parse("{\"id\":1,\"name\":\"EFFECT_FOO\"}")), 2, 0, NotificationSpace.Tray));

            // Power 2 and 90 s give "x2" and "1:30", so the duration is shown as minutes and
            // seconds.
            Effect speed = factory.CreateEffect(1, 2, 90, NotificationSpace.Tray);
            Assert.Equal("Speed x2", speed.Name);
            Assert.Equal("The vessel moves 2 times faster for 1:30", speed.Description);
        }

        [Fact]
        public void TemporaryEffectsCountDownAndAreRemovedWhenTheyEnd()
        {
            var ended = new List<Effect>();
            Effects.BathyscapheEffects.OnEffectEnd.Subscribe(ended.Add);
            // Speed x2 runs for 10 s. Extraction x1.5 has duration 0, which the assertions below
            // treat as lasting without end.
            Effects.CreateEffect(1, 2, 10, NotificationSpace.InGame);
            Effects.CreateEffect(2, 1.5f, 0, NotificationSpace.InGame);

            game.Tick(4);
            Assert.Equal(2f, Vessel.SpeedFactor);
            // After 4 of the 10 s, 6 s remain on the speed effect. Asking for 100 s gives back 6
            // and asking for 5 gives 5, so processing stops at the next effect's end.
            Assert.Equal(6f, Effects.CalculateTimeToProcess(100), 3);
            Assert.Equal(5f, Effects.CalculateTimeToProcess(5));

            // 4 + 7 = 11 s passes the speed effect's end, so it is reported once and removed and
            // the speed factor returns to 1. The duration-0 extraction effect stays.
            game.Tick(7);
            Assert.IsType<BathyscapheSpeedEffect>(Assert.Single(ended));
            Assert.Empty(Effects.BathyscapheEffects.TempEffects);
            Assert.Equal(1f, Vessel.SpeedFactor);
            Assert.Equal(1.5, Vessel.ExtractionSpeedParam.Value, 3);
        }

        [Fact]
        public void RecalculationChangesEveryRecipient()
        {
            int recalculated = 0;
            game.OnRecalculated.Subscribe(_ => recalculated++);
            // Effect id and power pairs, all for 60 s: speed, extraction, magnet, chest gold 0.5,
            // paywall repair 20, two gold-for-tap effects and two sell-price effects for resource
            // 1.
            var powers = new[] { (1, 2f), (2, 1.5f), (3, 1f), (6, 0.5f), (7, 20f), (8, 0.5f), (8, 0.5f), (9, 2f), (9, 1.5f) };
            foreach (var (id, power) in powers)
                Effects.CreateEffect(id, power, 60, NotificationSpace.Tray);

            // All nine effects are created before one tick, and the recalculation event fires once
            // for that tick, not once per effect.
            game.Tick(1);
            Assert.Equal(1, recalculated);
            Assert.Equal(2f, Vessel.SpeedFactor);
            Assert.Equal(1.5, Vessel.ExtractionSpeedParam.Value, 3);
            Assert.True(Vessel.MagnetEnabled.Value);
            var storage = game.State.BathyscapheModule.ResourceStorage;
            // Ten units of resource 1 given for a tap yield 1.0 soft currency with both
            // gold-for-tap effects applied.
            Assert.True(storage.TryGiveSoftRewardForPack(new Dictionary<int, ResourceAmount> { [1] = 10 }));
            Assert.Equal(1.0, (double)shop.CurrentSoftCurrency, 3);
            // With sell-price powers 2 and 1.5 on resource 1, ten units are priced at 30.
            Assert.Equal(30.0, (double)storage.GetSellResourcePrice(storage.Licensor.GetLicenseById(1), 1, 10), 3);
            Assert.Equal(0.5f, game.Journey.ChestsProcessor.GoldAdd);
            PaywallProcessor paywall = game.State.PaywallManager.CurrentPaywall;
            // Once the paywall is enabled, the repair power of 20 becomes the penalty timer in
            // place of the configured penalty.
            paywall.Enable();
            Assert.Equal(20f, paywall.PenaltyTimer);
        }

        [Fact]
        public void SavedEffectsKeepTheirTimeLeft()
        {
            // Speed runs for 30 s, and a duration-0 magnet is expected to survive the reload as
            // well.
            Effects.CreateEffect(1, 2, 30, NotificationSpace.Tray);
            Effects.CreateEffect(3, 1, 0, NotificationSpace.Tray);
            game.Tick(10);

            // The save goes to text and back, so the reloaded game sees only what the JSON holds.
            JSONNode save = JSON.Parse(((IEncodable)game).ToJSON().ToString());
            var loaded = new GamingManager(GameConfiguration.Load(), save, new TestRepository(shop));
            loaded.Tick(0.5f);

            Effect speed = Assert.Single(loaded.State.EffectProcessor.BathyscapheEffects.TempEffects);
            // The 10 s before the save leave 20 of the 30 s, and the reloaded game's 0.5 s tick
            // leaves 19.5.
            Assert.Equal(19.5f, speed.condition.TimeLeft, 3);
            Bathyscaphe vessel = loaded.State.BathyscapheModule.Bathyscaphe;
            Assert.Equal(2f, vessel.SpeedFactor);
            Assert.True(vessel.MagnetEnabled.Value);
            // The session timer carries over too: 10 s before the save plus 0.5 s after the load.
            Assert.Equal(10.5f, loaded.State.PaywallManager.CurrentPaywall.SessionTimer, 3);
        }

        [Fact]
        public void ArtifactLastsAsLongAsItsEffect()
        {
            ArtifactProcessor artifacts = game.State.ArtifactProcessor;
            var activated = new List<Artifact>();
            artifacts.OnActivateArtifact.Subscribe(activated.Add);

            // Artifact 2 is configured and id 99 isn't. Activating 99 returns null and raises no
            // event, so exactly one activation is seen.
            Artifact artifact = artifacts.Activate(2);
            Assert.Null(artifacts.Activate(99));
            Assert.Same(artifact, Assert.Single(activated));
            Assert.True(artifact.baseData.isForAds);
            // The artifact's extraction x2 shows only after a tick, when the effects are
            // recalculated.
            game.Tick(1);
            Assert.Same(artifact, Assert.Single(artifacts.ActiveArtifacts));
            Assert.Equal(2.0, Vessel.ExtractionSpeedParam.Value, 3);

            // 1 + 300 s runs past the artifact's 300 s effect, which ends the artifact and brings
            // extraction back to 1.
            game.Tick(300);
            Assert.Empty(artifacts.ActiveArtifacts);
            Assert.Equal(1.0, Vessel.ExtractionSpeedParam.Value, 3);
        }
    }
}
