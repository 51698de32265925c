using System.Collections.Generic;
using DrasaRa.Bathyscapher.Model.Gaming.Shop;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using DrasaRa.Bathyscapher.Presentation.Game;
using DrasaRa.Bathyscapher.Model.Messaging;
using DrasaRa.Bathyscapher.Presentation.UI;
using DrasaRa.Bathyscapher.Presentation.UI.Notification;
using DrasaRa.Bathyscapher.Presentation.UI.OfflineStatistic;
using DrasaRa.Bathyscapher.Presentation.UI.Screens;
using DrasaRa.Bathyscapher.Presentation.UI.Screens.Hold;
using DrasaRa.Bathyscapher.Presentation.UI.Screens.Landing;
using DrasaRa.Bathyscapher.Presentation.UI.ShopButton;
using SimpleJSON;
using TorroLor.GameCore;
using TorroLor.GameCore.Features.BackPress;
using TorroLor.GameCore.Features.Clans;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Screen = DrasaRa.Bathyscapher.Presentation.UI.Screens.Screen;

namespace Bathyscapher.Tests
{
    [Collection("Billing")]
    public class UiTests
    {
        [Fact]
        public void ScreensOpenInTheirLayersAndCloseBackToThePreviousOne()
        {
            using var scene = new UiScene();
            var changer = (SceneChanger)scene.Container.Resolve(typeof(SceneChanger));
            var system = scene.Screens;
            Screen top = null;
            system.OnScreenOnTop.Subscribe(s => top = s);

            system.ShowLanding();
            var landing = top;
            Assert.IsType<LandingScreen>(landing);
            Assert.True(changer.IsSurfacingBlocked);
            system.ShowHold();
            Assert.IsType<HoldScreen>(top);
            Assert.False(landing.IsShowed || landing.gameObject.activeSelf);
            system.ShowLanding();
            Assert.Same(landing, top);
            Assert.Equal(2, system.GetScreenCount(QueueType.Standart));

            scene.Game.AlertingProvider.RequestNotEnoughSoftCurrencyAlert(100, 5, null, null, null);
            var shop = top;
            Assert.Equal(ScreenType.Shop, shop.Type);
            Assert.Equal(QueueType.Shop, shop.QueueType);
            system.ShowHold();
            Assert.Same(shop, top);
            scene.Game.AlertingProvider.RequestNotEnoughSoftCurrencyAlert(100, 5, null, null, null);
            var second = top;
            system.CloseScreen(shop); // buried under the second: the second stays on top
            Assert.Same(second, top);
            Assert.True(BBGC.Features.GetFeature<BackPressFeature>().BackPress());
            Assert.IsType<HoldScreen>(top);
            top.Close();
            Assert.Same(landing, top);
            Assert.True(landing.IsShowed);

            system.HideAllScreens();
            Assert.False(landing.gameObject.activeSelf);
            system.ShowAllScreens();
            Assert.True(landing.gameObject.activeSelf);
            bool allClosed = false;
            system.OnAllScreenClosed.Subscribe(_ => allClosed = true);
            system.CloseAllScreens();
            UiScene.Run(0.02f);
            Assert.True(allClosed && landing == null);
            Assert.False(changer.IsSurfacingBlocked);
        }

        [Fact]
        public void HoldRowsShowSellDropAndBuyTheirResource()
        {
            using var scene = new UiScene();
            var system = scene.Screens;
            var storage = scene.Gaming.State.BathyscapheModule.ResourceStorage;
            var shop = scene.Game.ShopingManager;
            storage.AddResourcePack(new Dictionary<int, ResourceAmount> { [1] = 40, [2] = 10 });
            var drops = scene.Drops;
            var item = UiScene.Build<ResourceItem>("Row");
            Field<Component>(item, "partialSaleButton").gameObject.AddComponent<CanvasGroup>();
            UiScene.Add<ResourceItemShowAnimator>(item.gameObject, "itemTransform", item.GetComponent<RectTransform>());
            var adapter = UiScene.Build<HoldInfiniteAdapter>("Adapter");
            UiScene.Set(adapter, "itemPrefab", item);
            adapter.gameObject.SetActive(true);
            storage.AddResourcePack(new Dictionary<int, ResourceAmount> { [3] = 1 });

            var rows = Field<RectTransform>(adapter, "content").GetComponentsInChildren<ResourceItem>();
            Assert.Equal(3, rows.Length);
            UiScene.Run(0.45f);
            Assert.Equal(0f, rows[0].GetComponent<RectTransform>().anchoredPosition.y);
            Assert.InRange(rows[1].GetComponent<RectTransform>().anchoredPosition.y, -99f, -1f);
            Text Label(ResourceItem row, string field) => Field<Component>(row, field).GetComponentInChildren<Text>(true);
            Assert.Equal("40", Label(rows[0], "countText").text);
            Assert.StartsWith("40.", Label(rows[0], "priceText").text);
            Assert.Equal("+1", Field<Text>(rows[0], "overheadText").text);
            Assert.InRange(Field<Slider>(Field<Component>(rows[0], "amountSlider"), "slider").value, 0.01f, 1f);
            Assert.Single(Field<RectTransform>(rows[0], "markParent").GetComponentsInChildren<MarkItem>());

            Field<Button>(rows[0], "buyLicenseSoftButton").onClick.Invoke();
            Assert.True(rows[0].SellButton.gameObject.activeSelf);
            int coins = drops.transform.childCount;
            rows[0].SellButton.onClick.Invoke();
            Assert.Equal(40, (double)shop.CurrentSoftCurrency, 0);
            Assert.Equal(0, (double)storage.GetResourceAmount(1), 0);
            Assert.Equal(coins + 1, drops.transform.childCount);

            Field<Button>(rows[1], "dropButton").onClick.Invoke();
            Assert.Equal(9, (double)storage.GetResourceAmount(2), 0);
            Field<Button>(rows[1], "buyLicenseSoftButton").onClick.Invoke();
            Assert.Equal(1, system.GetScreenCount(QueueType.Shop));
            shop.AddSoftCurrency(460);
            Field<Button>(rows[1], "buyLicenseSoftButton").onClick.Invoke();
            Assert.True(storage.Licensor.IsBought(storage.Licensor.GetLicenseById(2)));
            Assert.True(rows[1].SellButton.gameObject.activeSelf);

            scene.Game.ShopingManager.State.SubscriptionModule.Activate(new ShopSubscription(JSON.Parse("{\"duration\":60,\"features\":[\"PARTIAL_SALE\"]}")));
            rows[1].SellButton.onClick.Invoke();
            Assert.Equal(9, (double)storage.GetResourceAmount(2), 0);
            Field<Button>(rows[1], "partialSaleButton").onClick.Invoke();
            Assert.Equal(4.5, (double)storage.GetResourceAmount(2), 1);
            rows[1].SellButton.onClick.Invoke(); // the rest, which ends the sale state
            Assert.Equal(0, (double)storage.GetResourceAmount(2), 1);
            Assert.True(Field<Image>(rows[1], "iconImage").gameObject.activeSelf);

            Field<Button>(rows[2], "buyLicenseHardButton").onClick.Invoke();
            Assert.Equal(2, system.GetScreenCount(QueueType.Shop));
            shop.AddHardCurrency(50);
            Field<Button>(rows[2], "buyLicenseHardButton").onClick.Invoke();
            Assert.Equal(0, (double)shop.CurrentHardCurrency);
            Assert.True(rows[2].SellButton.gameObject.activeSelf);

            Field<Button>(rows[1], "purchaseButton").onClick.Invoke();
            Assert.Equal(1, system.GetScreenCount(QueueType.Extra));
        }

        [Fact]
        public void ModelEventsQueueShortMessagesThatSlideInHoldAndGiveWayToTheNext()
        {
            using var scene = new UiScene();
            var panel = UiScene.Build<ShortMessageController>("Message");
            UiScene.Set(panel, "readyMessages", new List<ShortMessage>
            {
                new ShortMessage { type = ShortMessageType.NewResource, titleKey = "MESSAGE_NEW_RESOURCE", textKey = "MESSAGE_NEW_RESOURCE_TEXT", spriteName = "resource" },
                new ShortMessage { type = ShortMessageType.AdsArtifact, titleKey = "MESSAGE_ADS_ARTIFACT", textKey = "MESSAGE_ADS_ARTIFACT_TEXT", spriteName = "boost" },
                new ShortMessage { type = ShortMessageType.NewFlag, titleKey = "MESSAGE_NEW_FLAG", textKey = "MESSAGE_NEW_FLAG_TEXT", spriteName = "flag" },
                new ShortMessage { type = ShortMessageType.Rockfall, titleKey = "MESSAGE_ROCKFALL", textKey = "MESSAGE_ROCKFALL_TEXT", spriteName = "rockfall" }
            });
            var telegraph = UiScene.Build<TelegraphAnimator>("Telegraph", panel.transform);
            UiScene.Active(telegraph.gameObject);
            scene.Container.Inject(panel);
            UiScene.Active(UiScene.Add<ShortMessageMetaController>(UiScene.Make("Meta"), "shortMessageController", panel).gameObject);
            UiScene.Active(UiScene.Make("Notices")).AddComponent<NotificationMessagesController>();
            var title = Field<Text>(panel, "title");
            var rect = panel.GetComponent<RectTransform>();

            scene.Gaming.State.BathyscapheModule.ResourceStorage.AddResourcePack(new Dictionary<int, ResourceAmount> { [3] = 1 });
            scene.Gaming.State.ArtifactProcessor.Activate(2);
            UiScene.Run(0.1f);
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal("NEW RESOURCE", title.text);
            Assert.True(rect.anchoredPosition.x > 0);
            UiScene.Run(1.4f);
            Assert.Equal(0f, rect.anchoredPosition.x);
            Assert.NotEqual(0f, Field<GameObject>(telegraph, "grip").transform.localEulerAngles.z);
            for (int i = 0; i < 3; i++) // turned off and on while the button dips: it dips no lower
            {
                telegraph.gameObject.SetActive(false);
                telegraph.gameObject.SetActive(true);
                UiScene.Run(0.15f);
            }
            UiScene.Run(0.3f);
            Assert.Equal(-1f, Field<GameObject>(telegraph, "btn").transform.localPosition.y, 2);

            Field<Button>(panel, "closeButton").onClick.Invoke();
            Assert.Equal(ScreenType.Hold, scene.Screens.GetComponentInChildren<Screen>().Type);
            UiScene.Run(0.5f);
            Assert.Equal("BOOST ON", title.text);
            UiScene.Run(4f); // past the closed message's hold: the new one keeps its own
            Assert.True(panel.gameObject.activeSelf);
            UiScene.Run(2f);
            Assert.False(panel.gameObject.activeSelf);

            scene.Gaming.State.ArtifactProcessor.Activate(2);
            UiScene.Run(1.5f);
            Assert.True(BBGC.Features.GetFeature<BackPressFeature>().BackPress());
            UiScene.Run(0.5f);
            Assert.False(panel.gameObject.activeSelf);
            Assert.True(BBGC.Features.GetFeature<BackPressFeature>().BackPress());
            Assert.Equal(0, scene.Screens.GetScreenCount(QueueType.Standart));

            scene.Gaming.Tick(4500f); // to km 45: the first flag, then the hard rockfall of km 40
            UiScene.Run(0.1f);
            Assert.Equal("FLAG FOUND", title.text);
            UiScene.Run(6.5f);
            Assert.Equal("ROCKFALL", title.text);
        }

        private static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);

        [Fact]
        public void NotificationDotAndGlowsFollowTheMediatorsCount()
        {
            using var scene = new UiScene();
            var storage = scene.Gaming.State.BathyscapheModule.ResourceStorage;
            var clans = BBGC.Features.GetFeature<ClansFeature>().Core;
            clans.InitState(JSON.Parse("{\"status\": 3}"));
            var controller = UiScene.Build<NotificationPointController>("Dot");
            var glow = UiScene.Make("Glow").AddComponent<Image>();
            UiScene.Set(controller, "glows", new List<Image> { glow });
            UiScene.Set(controller, "observeDetails", true);
            UiScene.Set(controller, "observeBathyscaphes", true);
            UiScene.Set(controller, "observeClans", true);
            UiScene.Set(controller, "numberOfActivePointsForGlows", 2);
            controller.gameObject.SetActive(true);
            UiScene.Run(0.1f);
            var point = Field<Image>(controller, "point");
            Assert.False(point.enabled);

            storage.AddResourcePack(new Dictionary<int, ResourceAmount> { [1] = 40, [2] = 10 });
            UiScene.Run(1f);
            Assert.True(point.enabled && !glow.gameObject.activeSelf);
            storage.AddResourcePack(new Dictionary<int, ResourceAmount> { [1] = 40, [2] = 5 }); // vessel 2's pack as well
            UiScene.Run(1f);
            Assert.True(glow.gameObject.activeSelf);
            storage.TakeoutResource(2, 10f);
            UiScene.Run(1f);
            Assert.False(point.enabled || glow.gameObject.activeSelf);

            clans.InitState(JSON.Parse("{\"unread\": 2}"));
            Assert.True(point.enabled);
            var moderator = "{\"user\": {\"id\": \"p1\", \"role\": 2}, \"clan\": {\"id\": \"c1\", \"users\": [{\"id\": \"p1\", \"role\": 2}";
            clans.InitState(JSON.Parse(moderator + ", {\"id\": \"p3\", \"role\": 0}]}}"));
            Assert.True(point.enabled); // a join request, no unread message
            clans.InitState(JSON.Parse(moderator + "]}}"));
            Assert.False(point.enabled);
        }

        [Fact]
        public void OfflineSummaryShowsTheRowsWithValuesThenFades()
        {
            using var scene = new UiScene();
            scene.Gaming.OfflineTick(3600f);
            var stats = scene.Gaming.State.OfflineStatistic;
            var summary = UiScene.Build<OfflineStatisticController>("Offline");
            summary.gameObject.SetActive(true);
            UiScene.Run(2f);
            Assert.True(summary.Showed);
            Assert.False(stats.HasOfflineInfo);
            Assert.Equal(stats.MilesPassed > 0, Field<GameObject>(summary, "milesRoot").activeSelf);
            Assert.Equal(stats.MilesPassed.ToString(), Field<Text>(summary, "milesText").text);
            Assert.Equal(stats.StorageFillTime > 0, Field<GameObject>(summary, "storageFillRoot").activeSelf);
            Assert.Equal(1f, summary.GetComponent<CanvasGroup>().alpha);
            UiScene.Run(7f);
            Assert.False(summary.Showed);
            Assert.Equal(0f, summary.GetComponent<CanvasGroup>().alpha);
        }

        [Fact]
        public void SubscriptionBonusCountdownShowsWhileTheBonusIsActive()
        {
            using var scene = new UiScene();
            var timer = UiScene.Build<SubscriptionOfferTimer>("Timer");
            timer.gameObject.SetActive(true);
            var text = Field<Text>(timer, "timerText");
            Assert.False(text.gameObject.activeSelf);

            var subscriptions = scene.Game.ShopingManager.State.SubscriptionModule;
            subscriptions.Activate(new ShopSubscription(JSON.Parse("{\"iap\":\"sub\",\"duration\":3600}")));
            Assert.True(text.gameObject.activeSelf);
            Assert.Matches("^0[01]:[0-5][0-9]:[0-5][0-9]$", text.text);
            text.text = "";
            UiScene.Run(1.1f);
            Assert.NotEqual("", text.text);

            subscriptions.Activate(new ShopSubscription(JSON.Parse("{\"iap\":\"sub\",\"duration\":1}")));
            Assert.True(PlayerLoop.RunUntil(() => !text.gameObject.activeSelf, 3f));
        }
    }
}
