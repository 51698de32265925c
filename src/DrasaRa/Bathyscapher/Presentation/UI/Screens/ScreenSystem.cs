/*
 * Keeps UI screens in three stacked layers, each a linked list whose last node is the screen shown
 * in that layer and whose earlier nodes are covered screens kept hidden for later. The public Show
 * methods either take a new screen from the hub or, for some types, reuse one already in the
 * standard layer. They pack their arguments into a string-keyed dictionary and pass both to the
 * private ShowScreen, which appends, parents, prepares and shows the screen and hides the one it
 * covers. CloseScreen and the CloseAll methods unlink screens, re-show what was underneath, and
 * destroy the removed ones either at once or after hiding. Changes of the overall top screen are
 * announced through one subject, which feeds the two public observables and, after Start, the
 * surfacing-blocker registration with the scene changer. Currency alerts arriving through
 * IAlertingListener are routed to the shop-layer purchase screens.
 */
using TorroLor;
using DrasaRa.Bathyscapher.Model;
using DrasaRa.Bathyscapher.Model.Alerting;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Chests;
using DrasaRa.Bathyscapher.Model.Gaming.Details;
using DrasaRa.Bathyscapher.Model.Gaming.Shop;
using DrasaRa.Bathyscapher.Presentation.Game;
using DrasaRa.Bathyscapher.Presentation.UI.Screens.Artifacts;
using DrasaRa.Bathyscapher.Presentation.UI.Screens.Hold;
using DrasaRa.Bathyscapher.Presentation.UI.Screens.Landing;
using DrasaRa.Bathyscapher.Presentation.UI.Screens.LuckyWheel;
using DrasaRa.Bathyscapher.Presentation.UI.Screens.OxygenPumping;
using DrasaRa.Bathyscapher.Presentation.UI.Screens.Store;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.UI.Screens
{
    [RequireComponent(typeof(RectTransform))]
    public class ScreenSystem : MonoBehaviour, IAlertingListener
    {
        /// <summary>
        /// Passed to the hub on every screen lookup, so new screens are built through this Zenject
        /// container.
        /// </summary>
        private DiContainer container;
        private IScreenHub hub;
        private SceneChanger sceneChanger;
        /// <summary>
        /// One list per layer, indexed by the integer value of QueueType; the last node is the
        /// screen shown in that layer and earlier nodes are screens it covers. The lists are only
        /// created in Awake.
        /// </summary>
        private List<LinkedList<Screen>> screenQueues = new List<LinkedList<Screen>>();
        /// <summary>
        /// Its length fixes the number of layers: Awake, CloseScreen and HasScreenInHigherQueues
        /// all take the layer count from it, and each entry is the parent object for that layer's
        /// screens.
        /// </summary>
        private RectTransform[] queueRectTransforms = new RectTransform[3];
        /// <summary>
        /// Emits the screen now on top of all layers, or null when a close leaves nothing; both
        /// public observables are filtered views of it, and Start hooks the surfacing check to it.
        /// </summary>
        private Subject<Screen> onScreenChanged = new Subject<Screen>();

        /// <summary>
        /// True as soon as any layer lists a screen, whether shown or covered.
        /// </summary>
        public bool IsHasAnyScreen {
            get {
                foreach(LinkedList<Screen> queue in screenQueues) {
                    if(queue.Count > 0) {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Checks every listed screen, covered ones included, for the heavy flag.
        /// </summary>
        public bool IsHasAnyHeavyScreen {
            get {
                foreach(LinkedList<Screen> queue in screenQueues) {
                    foreach(Screen screen in queue) {
                        if(screen.IsHeavyScreen) {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        public bool IsHasScreenInShopQueue {
            get {
                LinkedList<Screen> queue = GetQueueByType(QueueType.Shop);

                return queue.Count > 0;
            }
        }

        private IObservable<Screen> onScreenOnTop;

        public IObservable<Screen> OnScreenOnTop {
            get {
                // Built on first access and cached, so all subscribers share one stream that
                // passes only non-null top screens.
                return onScreenOnTop ?? (onScreenOnTop = onScreenChanged.Where(screen => screen != null));
            }
        }

        private IObservable<Null> onAllScreenClosed;
        public IObservable<Null> OnAllScreenClosed {
            get {
                if(onAllScreenClosed == null) {
                    // The remaining-screens test runs when the null arrives, so a null emitted
                    // while some layer still lists a screen is dropped.
                    onAllScreenClosed = onScreenChanged.Where(screen => screen == null && !IsHasAnyScreen).Select(_ => (Null) null);
                }

                return onAllScreenClosed;
            }
        }

        /// <summary>
        /// Zenject calls this method to supply the dependencies; they are only stored here.
        /// </summary>
        [Inject]
        private void Init(DiContainer container, IScreenHub hub, SceneChanger sceneChanger) {
            this.container = container;
            this.hub = hub;
            this.sceneChanger = sceneChanger;
        }

        private void Awake() {
            // Until these lists exist, GetQueueByType has nothing to index, so any Show or close
            // call before Awake fails with an index error.
            for(int i = 0; i < queueRectTransforms.Length; ++i) {
                screenQueues.Add(new LinkedList<Screen>());
            }

            RectTransform rectTransform = GetComponent<RectTransform>();

            // Layer objects are created in index order, so a layer with a higher QueueType value
            // is a later sibling and Unity's UI draws it over the lower layers.
            for(int i = 0; i < queueRectTransforms.Length; ++i) {
                var gameObject = new GameObject(string.Format("{0}_Queue", (QueueType) i));

                queueRectTransforms[i] = gameObject.AddComponent<RectTransform>();
                // Passing false keeps local values instead of world position; with anchors
                // spanning 0 to 1 and a zero sizeDelta, each layer stretches to fill this object
                // exactly.
                queueRectTransforms[i].SetParent(rectTransform, false);
                queueRectTransforms[i].localScale = Vector3.one;
                queueRectTransforms[i].anchorMin = Vector2.zero;
                queueRectTransforms[i].anchorMax = Vector2.one;
                queueRectTransforms[i].sizeDelta = Vector2.zero;
            }
        }

        private void Start() {
            // The subscription starts only here, so emissions from screens shown before Start are
            // missed; the check below catches that case.
            onScreenChanged
                .Subscribe(screen => {
                    CheckSurfacing();
                }
                );

            if(IsHasAnyScreen) {
                CheckSurfacing();
            }
        }

        /// <summary>
        /// The count includes covered screens, not only the one shown.
        /// </summary>
        public int GetScreenCount(QueueType type) {
            return GetQueueByType(type).Count;
        }

        /// <summary>
        /// Reuses a landing screen already in the standard layer by moving its node to the top; a
        /// new one is taken from the hub only when none is listed, and nothing happens if the hub
        /// returns null.
        /// </summary>
        public void ShowLanding() {
            ScreenType type = ScreenType.Landing;
            QueueType queue = QueueType.Standart;

            var screenQueue = GetQueueByType(queue);
            var screenNode = FindNodeForScreenWithType(screenQueue, type);
            // FindNodeForScreenWithType returns the lowest match, so with several landing screens
            // listed the oldest one is raised; the cast expects that node to hold a LandingScreen.
            var screen = screenNode != null ? (LandingScreen) screenNode.Value : hub.GetScreenByType(container, type);

            if(screenNode != null) {
                ShowScreen(screenNode, queue);
            }
            else if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        /// <summary>
        /// Same reuse rule as ShowLanding, applied to the store screen.
        /// </summary>
        public void ShowBathyscapheStore(DetailType detailType = DetailType.None, bool showStatistic = false) {
            ScreenType type = ScreenType.Store;
            QueueType queue = QueueType.Standart;

            var screenQueue = GetQueueByType(queue);
            var screenNode = FindNodeForScreenWithType(screenQueue, type);
            var screen = screenNode != null ? (StoreScreen) screenNode.Value : hub.GetScreenByType(container, type);

            Dictionary<string, object> data = new Dictionary<string, object>();

            // The detail type travels under the key "dtk"; a reused store screen gets this fresh
            // data too, because both paths pass it on to PrepareForShowing.
            data["dtk"] = detailType;

            if(screenNode != null) {
                ShowScreen(screenNode, queue, data);
            }
            else if(screen != null) {
                ShowScreen(screen, queue, data);
            }
        }

        public void ShowHold() {
            ScreenType type = ScreenType.Hold;
            QueueType queue = QueueType.Standart;

            var screenQueue = GetQueueByType(queue);
            var screenNode = FindNodeForScreenWithType(screenQueue, type);
            var screen = screenNode != null ? (HoldScreen) screenNode.Value : hub.GetScreenByType(container, type);

            Dictionary<string, object> data = new Dictionary<string, object>();

            // Evaluated before the hold screen is added, so it is false whenever any screen is
            // already open, an existing hold screen included, and true only when every layer is
            // empty.
            data["is_called_from_ocean"] = !IsHasAnyScreen;

            if(screenNode != null) {
                ShowScreen(screenNode, queue, data);
            }
            else if(screen != null) {
                ShowScreen(screen, queue, data);
            }
        }

        public void ShowOxygenPumping() {
            ScreenType type = ScreenType.OxygenPumping;
            QueueType queue = QueueType.Standart;

            var screenQueue = GetQueueByType(queue);
            var screenNode = FindNodeForScreenWithType(screenQueue, type);
            var screen = screenNode != null ? (OxygenPumpingScreen) screenNode.Value : hub.GetScreenByType(container, type);

            if(screenNode != null) {
                ShowScreen(screenNode, queue);
            }
            else if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        /// <summary>
        /// A null chest skips the screen and calls onComplete at once. Otherwise a new chest screen
        /// is built on every call, with no reuse, in the chosen layer (Extra by default). If the
        /// hub returns null, nothing is shown and onComplete is not called.
        /// </summary>
        public void ShowChestReward(IChest chest, QueueType queueType = QueueType.Extra, Block onComplete = null) {
            if(chest == null) {
                if(onComplete != null) {
                    DelegateUtils.SafeInvoke(onComplete);
                }
                return;
            }
           
            ScreenType type = ScreenType.ChestReward;

            var screen = hub.GetScreenByType(container, type);

            Dictionary<string, object> data = new Dictionary<string, object>();

            data["chest"] = chest;
            data["success_callback"] = onComplete;

            if(screen != null) {
                ShowScreen(screen, queueType, data);
            }
        }

        /// <summary>
        /// Builds a fresh shop screen in the shop layer on each call and sends no data;
        /// ShowPurchase and ShowNotEnoughSoftCurrency open the same screen type with data.
        /// </summary>
        public void ShowShop() {
            ScreenType type = ScreenType.Shop;
            QueueType queue = QueueType.Shop;

            var screen = hub.GetScreenByType(container, type);

            if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        /// <summary>
        /// This and the other plain Show methods below create a new screen of their type on every
        /// call and push it without data; a null from the hub shows nothing.
        /// </summary>
        public void ShowShipsWheel() {
            ScreenType type = ScreenType.ShipsWheel;
            QueueType queue = QueueType.Standart;

            var screen = hub.GetScreenByType(container, type);

            if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        public void ShowStormHelp() {
            ScreenType type = ScreenType.StormHelp;
            QueueType queue = QueueType.Standart;

            var screen = hub.GetScreenByType(container, type);

            if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        /// <summary>
        /// Returns before building any data when the hub has no screen. The required feature and
        /// both callbacks reach the screen through PrepareForShowing.
        /// </summary>
        public void ShowSubscriptionAlert(SubscriptionFeature neededSubFeature = SubscriptionFeature.EMPTY, Block onSuccess = null, FailBlock onFail = null) {
            ScreenType type = ScreenType.Subscription;
            QueueType queue = QueueType.Shop;

            var screen = hub.GetScreenByType(container, type);

            if(screen == null)
            {
                return;
            }

            Dictionary<string, object> data = new Dictionary<string, object>();

            data["needed_sub"] = neededSubFeature;
            data["fail_callback"] = onFail;
            data["success_callback"] = onSuccess;

            ShowScreen(screen, queue, data);
        }

        public void ShowPurchase(CurrencyAmount neededHardCurrency, Block onSuccess = null, FailBlock onFail = null) {
            ScreenType type = ScreenType.Shop;
            QueueType queue = QueueType.Shop;

            var screen = hub.GetScreenByType(container, type);

            if(screen == null)
            {
                return;
            }

            Dictionary<string, object> data = new Dictionary<string, object>();

            // ShowNotEnoughSoftCurrency uses the same screen type and the same amount key, but
            // sets the flag below to true, so the two requests differ in that flag and in their
            // extra entries.
            data["ndd_cr"] = neededHardCurrency;
            data["nt_engh_sft_cr"] = false;
            data["fl_cllbck"] = onFail;
            data["sccss_cllbck"] = onSuccess;

            ShowScreen(screen, queue, data);
        }

        /// <summary>
        /// Sends the soft amount under the key that ShowPurchase uses for the hard amount, and adds
        /// the hard-currency cost and a third callback for the combined soft-plus-hard case.
        /// </summary>
        public void ShowNotEnoughSoftCurrency(CurrencyAmount neededSoftCurrency, CurrencyAmount hardCost, Block onSuccess = null, Block onSoftPlusHardSuccess = null, FailBlock onFail = null) {
            ScreenType type = ScreenType.Shop;
            QueueType queue = QueueType.Shop;

            var screen = hub.GetScreenByType(container, type);

            if(screen == null)
            {
                return;
            }

            Dictionary<string, object> data = new Dictionary<string, object>();

            data["nt_engh_sft_cr"] = true;
            data["hrd_cst"] = hardCost;
            data["ndd_cr"] = neededSoftCurrency;
            data["fl_cllbck"] = onFail;
            data["sccss_cllbck"] = onSuccess;
            data["sft_hrd_sccss_cllbck"] = onSoftPlusHardSuccess;

            ShowScreen(screen, queue, data);
        }

        /// <summary>
        /// Same reuse rule as ShowLanding, applied to the artifacts screen.
        /// </summary>
        public void ShowEffectsScreen() {
            ScreenType type = ScreenType.Artifacts;
            QueueType queue = QueueType.Standart;

            var screenQueue = GetQueueByType(queue);
            var screenNode = FindNodeForScreenWithType(screenQueue, type);
            var screen = screenNode != null ? (ArtifactsScreen) screenNode.Value : hub.GetScreenByType(container, type);

            if(screenNode != null) {
                ShowScreen(screenNode, queue);
            }
            else if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        /// <summary>
        /// Same reuse rule as ShowLanding, applied to the lucky wheel screen.
        /// </summary>
        public void ShowLuckyWheel() {
            ScreenType type = ScreenType.LuckyWheel;
            QueueType queue = QueueType.Standart;

            var screenQueue = GetQueueByType(queue);
            var screenNode = FindNodeForScreenWithType(screenQueue, type);
            var screen = screenNode != null ? (LuckyWheelScreen) screenNode.Value : hub.GetScreenByType(container, type);

            if(screenNode != null) {
                ShowScreen(screenNode, queue);
            }
            else if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        /// <summary>
        /// A new screen per call in the Extra layer, carrying only the location id.
        /// </summary>
        public void ShowNewLocation(int locationId) {
            ScreenType type = ScreenType.NewLocation;
            QueueType queue = QueueType.Extra;

            var screen = hub.GetScreenByType(container, type);

            if(screen == null)
            {
                return;
            }

            Dictionary<string, object> data = new Dictionary<string, object>();

            data["id_location"] = locationId;

            ShowScreen(screen, queue, data);
        }

        /// <summary>
        /// A new statistic screen per call; showNewMark is passed as data even when it is false.
        /// </summary>
        public void ShowStatistic(bool showNewMark = false) {
            ScreenType type = ScreenType.Statistic;
            QueueType queue = QueueType.Standart;

            var screen = hub.GetScreenByType(container, type);

            Dictionary<string, object> data = new Dictionary<string, object>();

            data["show_new_mark"] = showNewMark;

            if(screen != null) {
                ShowScreen(screen, queue, data);
            }
        }

        public void ShowStormBegan() {
            ScreenType type = ScreenType.StormBegan;
            QueueType queue = QueueType.Extra;

            var screen = hub.GetScreenByType(container, type);

            if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        public void ShowStormEnded() {
            ScreenType type = ScreenType.StormEnded;
            QueueType queue = QueueType.Extra;

            var screen = hub.GetScreenByType(container, type);

            if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        public void ShowStormTow() {
            ScreenType type = ScreenType.StormTow;
            QueueType queue = QueueType.Extra;

            var screen = hub.GetScreenByType(container, type);

            if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        public void ShowOdometerReset() {
            ScreenType type = ScreenType.OdometerReset;
            QueueType queue = QueueType.Extra;

            var screen = hub.GetScreenByType(container, type);

            if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        public void ShowLuckyBonus() {
            ScreenType type = ScreenType.LuckyBonus;
            QueueType queue = QueueType.Standart;

            var screen = hub.GetScreenByType(container, type);

            if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        public void ShowBathyscapheOffer() {
            ScreenType type = ScreenType.BathyscapheOffer;
            QueueType queue = QueueType.Standart;

            var screen = hub.GetScreenByType(container, type);

            if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        /// <summary>
        /// The text list and the callback are passed on unchanged; the method returns early when
        /// the hub has no screen.
        /// </summary>
        public void ShowTutorialMessage(List<string> text, Block callback) {
            ScreenType type = ScreenType.TutorialMessage;
            QueueType queue = QueueType.Extra;

            var screen = hub.GetScreenByType(container, type);

            if(screen == null)
            {
                return;
            }

            Dictionary<string, object> data = new Dictionary<string, object>();

            data["string"] = text;
            data["callback"] = callback;

            ShowScreen(screen, queue, data);
        }

        /// <summary>
        /// The target GameObject is handed to the pointer screen as data together with the
        /// callback.
        /// </summary>
        public void ShowTutorialPointer(GameObject button, Block callback) {
            ScreenType type = ScreenType.TutorialPointer;
            QueueType queue = QueueType.Extra;

            var screen = hub.GetScreenByType(container, type);

            if(screen == null)
            {
                return;
            }

            Dictionary<string, object> data = new Dictionary<string, object>();

            data["button"] = button;
            data["callback"] = callback;

            ShowScreen(screen, queue, data);
        }

        public void ShowIOSPushNotifications() {
            ScreenType type = ScreenType.IOSPushNotifications;
            QueueType queue = QueueType.Extra;

            var screen = hub.GetScreenByType(container, type);

            if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        public void ShowMap() {
            ScreenType type = ScreenType.Map;
            QueueType queue = QueueType.Standart;

            var screen = hub.GetScreenByType(container, type);

            if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        public void ShowProgressNotPreserved() {
            ScreenType type = ScreenType.ProgressNotPreserved;
            QueueType queue = QueueType.Standart;

            var screen = hub.GetScreenByType(container, type);

            if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        /// <summary>
        /// detail and bathyscaphe may be null and are stored as they are, the bathyscaphe under
        /// "bathyscaphe_key".
        /// </summary>
        public void ShowPurchaseOfResources(int resourceId, Detail detail = null, Bathyscaphe bathyscaphe = null) {
            ScreenType type = ScreenType.PurchaseOfResources;
            QueueType queue = QueueType.Extra;

            var screen = hub.GetScreenByType(container, type);

            if(screen == null)
            {
                return;
            }

            Dictionary<string, object> data = new Dictionary<string, object>();

            data["resource_id"] = resourceId;
            data["detail"] = detail;
            data["bathyscaphe_key"] = bathyscaphe;

            ShowScreen(screen, queue, data);
        }

        public void ShowTutorialNewBathyscapheGift() {
            ScreenType type = ScreenType.TutorialNewBathyscapheGift;
            QueueType queue = QueueType.Extra;

            var screen = hub.GetScreenByType(container, type);

            if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        public void ShowRepeller() {
            ScreenType type = ScreenType.Repeller;
            QueueType queue = QueueType.Extra;

            var screen = hub.GetScreenByType(container, type);

            if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        public void ShowRocket() {
            ScreenType type = ScreenType.Rocket;
            QueueType queue = QueueType.Extra;

            var screen = hub.GetScreenByType(container, type);

            if(screen != null) {
                ShowScreen(screen, queue);
            }
        }

        /// <summary>
        /// After every layer is emptied a single null is emitted, which fires OnAllScreenClosed
        /// and, through the Start subscription, unregisters the surfacing blocker.
        /// </summary>
        public void CloseAllScreens() {
            foreach(LinkedList<Screen> queue in screenQueues) {
                CloseAllScreensForQueue(queue);
            }

            onScreenChanged.OnNext(null);
        }

        /// <summary>
        /// An empty list returns before any unload request. Only the top screen, and only when it
        /// is showing, is unlinked first and hidden with destruction afterwards; every screen still
        /// listed, including a top that was not showing, is destroyed at once. No change event is
        /// raised here.
        /// </summary>
        public void CloseAllScreensForQueue(LinkedList<Screen> queue) {
            if(queue.Count == 0) {
                return;
            }
            
            Screen screen = queue.Last.Value;

            if(screen.IsShowed) {
                queue.RemoveLast();
                screen.Hide(destroyAfterHide: true);
            }

            foreach(Screen subscreen in queue) {
                Destroy(subscreen.gameObject);
            }
            queue.Clear();

            ResourceUnloadManager.RequestUnload();
        }

        /// <summary>
        /// Only GameObjects are toggled; queues, events and the surfacing blocker stay as they are.
        /// </summary>
        public void HideAllScreens() {
            foreach(LinkedList<Screen> queue in screenQueues) {
                foreach(Screen screen in queue) {
                    screen.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Reactivates every listed GameObject, covered screens included, without touching queues
        /// or events.
        /// </summary>
        public void ShowAllScreens() {
            foreach(LinkedList<Screen> queue in screenQueues) {
                foreach(Screen screen in queue) {
                    screen.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Keeps a screen that is still listed in its layer, as a covered screen is, and destroys
        /// one that has already been unlinked.
        /// </summary>
        public void ScreenHided(Screen screen) {
            if(screen == null)
            {
                return;
            }

            LinkedList<Screen> queue = GetQueueByType(screen.QueueType);

            if(queue.Contains(screen)) {
                return;
            }

            DestroyScreen(screen);
        }

        /// <summary>
        /// Removes a screen from its layer and restores what was under it. If the closed screen was
        /// the top and has a predecessor, that predecessor is re-shown, and its ShowScreen call
        /// raises the change event. Otherwise the top of the highest non-empty layer is reported,
        /// or null if there is none, which feeds OnAllScreenClosed.
        /// </summary>
        public void CloseScreen(Screen screen) {
            if(screen == null)
            {
                return;
            }

            // Set only when the screen was found and unlinked; below, it decides between
            // destroying at once and hiding first.
            bool isQueueUpdated = false;

            LinkedList<Screen> queue = GetQueueByType(screen.QueueType);
            if(queue.Count > 0) {
                LinkedListNode<Screen> node = FindNodeForScreen(queue, screen);
                if(node != null) {
                    bool isScreenOnTopUpdated = false;
                    // Only closing the top needs a re-show; a covered screen is just unlinked.
                    // Example: for layer [A, B, C], closing C re-shows B, while closing B leaves C
                    // on top and then reports the top across all layers.
                    if(node == queue.Last) {
                        LinkedListNode<Screen> previousNode = node.Previous;
                        if(previousNode != null) {
                            // The previous node is moved to the end while the closing node is
                            // still last, so ShowScreen hides the closing screen with
                            // destroyAfterHide false. Trace: [A, B, C] becomes [A, C, B], then
                            // removing C below leaves [A, B].
                            ShowScreen(previousNode, screen.QueueType);
                            isScreenOnTopUpdated = true;
                        }
                    }

                    queue.Remove(node);
                    isQueueUpdated = true;

                    if(!isScreenOnTopUpdated) {
                        // Casting the layer count to QueueType makes the search start at the
                        // highest layer, so this is the top over all layers rather than only this
                        // one; it is null when every layer is empty.
                        var topScreen = GetScreenFromLowerQueue((QueueType) queueRectTransforms.Length);
                        onScreenChanged.OnNext(topScreen);
                    }
                }
            }

            // A screen not found in its layer, or not currently shown, has no hide to wait for and
            // is destroyed immediately.
            if(!isQueueUpdated || !screen.IsShowed) {
                DestroyScreen(screen);
            }
            else {
                screen.Hide(destroyAfterHide: true);
            }
        }

        /// <summary>
        /// Searches the layers strictly below the given one, from high to low, and returns the last
        /// screen of the first non-empty one; called with the layer count, it covers every layer.
        /// </summary>
        private Screen GetScreenFromLowerQueue(QueueType queueType) {
            for(int i = (int) queueType - 1; i >= 0; --i) {
                var queue = GetQueueByType((QueueType) i);

                if(queue.Count == 0) {
                    continue;
                }

                return queue.Last.Value;
            }

            return null;
        }

        /// <summary>
        /// Every destruction here is followed by an unload request.
        /// </summary>
        private void DestroyScreen(Screen screen) {
            Destroy(screen.gameObject);
            ResourceUnloadManager.RequestUnload();
        }

        /// <summary>
        /// Linear scan from the bottom; the equality uses Unity's object comparison, so the node
        /// returned holds this very instance.
        /// </summary>
        private LinkedListNode<Screen> FindNodeForScreen(LinkedList<Screen> queue, Screen screen) {
            for(var node = queue.First; node != null; node = node.Next) {
                if(node.Value == screen) {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the lowest node of the type, so when several are listed the oldest is chosen.
        /// </summary>
        private LinkedListNode<Screen> FindNodeForScreenWithType(LinkedList<Screen> queue, ScreenType type) {
            for(var node = queue.First; node != null; node = node.Next) {
                if(node.Value.Type == type) {
                    return node;
                }
            }

            return null;
        }

        private void ShowScreen(Screen screen, QueueType queueType, Dictionary<string, object> data = null) {
            var queue = GetQueueByType(queueType);

            // Captured before AddLast so that the previous top is the one hidden; in the node
            // overload, the reused node has already been removed, so this is the screen that was
            // beneath it.
            var topNode = queue.Last;
            var topScreen = topNode != null ? topNode.Value : null;

            queue.AddLast(screen);

            RectTransform parentTransform = queueRectTransforms[(int) queueType];

            // Passing false keeps the screen's local layout rather than its world position.
            screen.RectTransform.SetParent(parentTransform, false);
            screen.PrepareForShowing(this, queueType, data);
            // As the last sibling, the screen draws over the other screens of its layer.
            screen.RectTransform.SetAsLastSibling();

            // Announced only when no higher layer holds a screen, since otherwise the overall
            // visible top does not change.
            if(!HasScreenInHigherQueues(queueType))
            {
                onScreenChanged.OnNext(screen);
            }

            if(topScreen != null)
            {
                // The covered screen is hidden but not destroyed and stays listed, so CloseScreen
                // can re-show it later.
                topScreen.Hide(destroyAfterHide: false);
            }

            screen.Show();
        }

        /// <summary>
        /// Moves an existing node to the end of its layer. The Remove must come first so the screen
        /// is not listed twice; LinkedList.Remove throws if the node belongs to a different list,
        /// so queueType must be the node's own layer.
        /// </summary>
        private void ShowScreen(LinkedListNode<Screen> node, QueueType queueType, Dictionary<string, object> data = null) {
            var screen = node.Value;
            var queue = GetQueueByType(queueType);

            queue.Remove(node);

            ShowScreen(screen, queueType, data);
        }

        /// <summary>
        /// Compares layers by the integer value of QueueType; a layer counts as covered if any
        /// later index lists a screen.
        /// </summary>
        public bool HasScreenInHigherQueues(QueueType queueType) {
            for(int i = (int) queueType + 1; i < queueRectTransforms.Length; ++i) {
                LinkedList<Screen> queue = GetQueueByType((QueueType) i);

                if(queue.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// QueueType values map directly to list indices 0 to 2; any other value throws.
        /// </summary>
        private LinkedList<Screen> GetQueueByType(QueueType type) {
            return screenQueues[(int) type];
        }

        /// <summary>
        /// Registers this object as a surfacing blocker while any screen is listed and unregisters
        /// it otherwise; it runs on every emission of the change subject, nulls included.
        /// </summary>
        private void CheckSurfacing() {
            if(IsHasAnyScreen) {
                sceneChanger.RegisterSurfacingBlocker(this);
            }
            else {
                sceneChanger.UnregisterSurfacingBlocker(this);
            }
        }

        /// <summary>
        /// Alert callbacks are passed unchanged to the shop-layer purchase screen.
        /// </summary>
        void IAlertingListener.NotEnoughHardCurrency(CurrencyAmount needed, Block onSuccess, FailBlock onFail) {
            ShowPurchase(needed, onSuccess, onFail);
        }

        void IAlertingListener.NotEnoughSoftCurrency(CurrencyAmount neededSoftCurrency, CurrencyAmount hardCost,
            Block onSuccess, Block onSoftPlusHardPurchase, FailBlock onFail) {
            // Same routing for the soft-currency alert, including the combined soft-plus-hard
            // callback.
            ShowNotEnoughSoftCurrency(neededSoftCurrency, hardCost, onSuccess, onSoftPlusHardPurchase, onFail);
        }
    }
}
