/*
 * Drives one row of the hold screen for a single resource. It shows the stored count, the sell
 * price under the resource's license and a fill bar, and places marks for the craft needs of
 * bathyscaphes and details. It also switches between sell, drop, license-purchase and
 * resource-purchase controls. Assigning Resource rebinds the row through UpdateAll, which reads
 * storage, so Inject must have run first. After that, count, price and marks refresh on every
 * timer second while the row is enabled, on each adapter selection change, and once in the
 * LateUpdate after each enable. Marks are borrowed from the adapter's pool and handed back when no
 * longer used.
 */
using TorroLor;
using DrasaRa.Bathyscapher.Audio;
using DrasaRa.Bathyscapher.Model;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Details;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using DrasaRa.Bathyscapher.Model.Shoping;
using DrasaRa.Bathyscapher.Presentation.UI.DropItems;
using DrasaRa.Bathyscapher.Presentation.UI.Localization;
using DrasaRa.Bathyscapher.ViewModel;
using DrasaRa.Bathyscapher.Views;
using DrasaRa.Bathyscapher.Views.Buttons;
using DrasaRa.Bathyscapher.Views.UI;
using DrasaRa.Common;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.UI.Screens.Hold
{
    public class ResourceItem : MonoBehaviour
    {
        private const string exploreKey = "EXPLORE";
        private const string buyRemainingKey = "BUY_REMAINING_GOLD";

        private static string _exploreString;
        private static string _buyRemainingString;

        [SerializeField]
        private Image backgroundBorder;
        [SerializeField]
        private Image background;
        [SerializeField]
        private Image fillImage;
        [SerializeField]
        private Image iconImage;
        [SerializeField]
        private Text nameText;
        [SerializeField]
        private I2.Loc.Localize nameLocalize;
        [SerializeField]
        private SmoothResourceCountText countText;
        [SerializeField]
        private SmoothCurrencyCountText priceText;
        [SerializeField]
        private TextButton sellButton;
        [SerializeField]
        private TextButton partialSaleButton;
        [SerializeField]
        private Transform softCurrencyDropStart;
        [SerializeField]
        private Transform softCurrencyPartDropStart;
        [SerializeField]
        private GameObject newResourceContainer;
        [SerializeField]
        private CurrencyButton buyLicenseSoftButton;
        [SerializeField]
        private CurrencyButton buyLicenseHardButton;
        [SerializeField]
        private Button dropButton;
        [SerializeField]
        private Image blinkImage;
        [SerializeField]
        private AmountSlider amountSlider;
        [SerializeField]
        private RectTransform markParent;
        [SerializeField]
        private GameObject overheadMark;
        [SerializeField]
        private Text overheadText;
        [SerializeField]
        private GameObject foreground;
        [SerializeField]
        private Button purchaseButton;

        /// <summary>
        /// The default* colors are applied when the license is bought and the new* colors when it
        /// is not, in UpdateLicenseInfo.
        /// </summary>
        [SerializeField]
        private Color defaultBorderColor = ColorUtils.FromHex(0xF5F5F7FF);
        [SerializeField]
        private Color newBorderColor = ColorUtils.FromHex(0xF5F5F7FF);

        [SerializeField]
        private Color defaultBackgroundColor = ColorUtils.FromHex(0xF5F5F7FF);
        [SerializeField]
        private Color newBackgroundColor = Color.white;

        [SerializeField]
        private Color defaultFillColor = ColorUtils.FromHex(0xBC6745FF);
        [SerializeField]
        private Color newFillColor = ColorUtils.FromHex(0xA1A4ADFF);

        /// <summary>
        /// Icon tint whenever no sprite is assigned, which includes every unlicensed row and bought
        /// rows without icons.
        /// </summary>
        [SerializeField]
        private Color iconColorLocked = ColorUtils.FromHex(0xD6D9E0FF);

        [SerializeField]
        private Color defaultNameColor = ColorUtils.FromHex(0x05315AFF);
        [SerializeField]
        private Color newNameColor = ColorUtils.FromHex(0xF23636FF);

        /// <summary>
        /// Blink sets the overlay alpha to blinkAlpha, then fades it to zero over blinkTime
        /// seconds.
        /// </summary>
        [SerializeField]
        private float blinkTime = 0.5f;
        [SerializeField]
        [Range(0f, 1f)]
        private float blinkAlpha = 0.5f;

        /// <summary>
        /// Step and period handed to amountSlider.SetEmptySliderMode after each sell or drop.
        /// </summary>
        [SerializeField]
        private float sellEmptySliderStep = 0.1f;
        [SerializeField]
        private float sellEmptySliderPeriod = 0.25f;

        /// <summary>
        /// Sell button caption in sale state; with the default "{0}%" and the argument 100 it reads
        /// "100%".
        /// </summary>
        [SerializeField]
        private string partSaleFormat = "{0}%";
        /// <summary>
        /// Localization key whose upper-cased text is put back on the sell button when sale state
        /// ends.
        /// </summary>
        [SerializeField]
        private string sellTextKey = "SALE";

        /// <summary>
        /// Marks currently borrowed from the adapter. List position equals the mark's placement
        /// index, so ReturnMarksFromIndex can release the unused tail.
        /// </summary>
        private List<MarkItem> marks = new List<MarkItem>();

        private HoldInfiniteAdapter adapter;

        private IGamingState gamingState;
        private IShopingManager shopingManager;
        private DropItemSystem dropSystem;
        private ResourceStorage storage;
        private ResourceIconContainer iconContainer;
        private GlobalDiscreteTimer timer;
        private SoundManager soundManager;
        private ScreenSystem screenSystem;

        private Resource resource;
        /// <summary>
        /// Looked up from Resource.LicenseId in UpdateAll and set to null when no resource is
        /// bound; UpdatePriceCountAndButtons dereferences it.
        /// </summary>
        private License license;

        /// <summary>
        /// Count of craft needs whose mark would fall past the right end of the bar (percentage
        /// above 1). It is reset on each UpdateMarks and shown as "+N".
        /// </summary>
        private int overheadMarksCount;

        /// <summary>
        /// Set in OnEnable and cleared by the next LateUpdate, which refreshes the row once.
        /// </summary>
        private bool needLateRecalc;

        /// <summary>
        /// True from the first sell click with partial sale available until a full sale or a
        /// rebind; it decides whether the sell button sells or only opens the partial choice.
        /// </summary>
        private bool saleState;

        /// <summary>
        /// Click subscriptions made in Awake; disposed only in OnDestroy, so they survive disable
        /// and enable.
        /// </summary>
        private CompositeDisposable commonSubscription = new CompositeDisposable();

        /// <summary>
        /// timerSubscription exists only while enabled with a resource bound; adapterSubscription
        /// follows the Adapter property.
        /// </summary>
        private IDisposable timerSubscription;
        private IDisposable adapterSubscription;

        /// <summary>
        /// Resolved on first read and kept in a static field, so every row shares one lookup and
        /// upper-casing; nothing in this class clears the cache.
        /// </summary>
        private static string ExploreString
        {
            get { return _exploreString ?? (_exploreString = LocalizationUtils.Instance.GetString(exploreKey).ToUpperInvariant()); }
        }

        private static string BuyRemainingString
        {
            get { return _buyRemainingString ?? (_buyRemainingString = LocalizationUtils.Instance.GetString(buyRemainingKey).ToUpperInvariant()); }
        }

        public TextButton SellButton
        {
            get
            {
                return sellButton;
            }
        }

        /// <summary>
        /// Assigning the instance already bound returns early and does not refresh; any other
        /// value, null included, runs UpdateAll.
        /// </summary>
        public Resource Resource
        {
            get
            {
                return resource;
            }
            set
            {
                if (resource == value)
                {
                    return;
                }

                resource = value;

                UpdateAll();
            }
        }

        /// <summary>
        /// The old adapter's selection subscription is dropped before the new one is made, so the
        /// row reacts to only one adapter at a time.
        /// </summary>
        public HoldInfiniteAdapter Adapter
        {
            get
            {
                return adapter;
            }
            set
            {
                if (adapter == value)
                {
                    return;
                }

                RxUtils.SafeUnsubscribe(ref adapterSubscription);

                adapter = value;

                if (adapter != null)
                {
                    adapterSubscription = adapter
                        .OnSelectionUpdate
                        .Subscribe(OnSelectionChanged);
                }
            }
        }

        /// <summary>
        /// The Resource setter, UpdateAll and the click handlers read these fields. ResourceStorage
        /// is taken from the game state once here.
        /// </summary>
        [Inject]
        private void Inject(IGamingManager game, DropItemSystem dropSystem, GlobalDiscreteTimer timer, ResourceIconContainer iconContainer, IShopingManager shopingManager, SoundManager soundManager, ScreenSystem screenSystem)
        {
            this.soundManager = soundManager;
            this.timer = timer;
            gamingState = game.State;
            this.dropSystem = dropSystem;
            storage = game.State.BathyscapheModule.ResourceStorage;
            this.iconContainer = iconContainer;
            this.shopingManager = shopingManager;
            this.screenSystem = screenSystem;
        }

        /// <summary>
        /// Count text shows no decimals and price text two, each followed by a second format
        /// argument supplied by the text component.
        /// </summary>
        private void Awake()
        {
            partialSaleButton.Pressable = true;
            countText.Truncate = true;
            countText.Format = "{0:0.}{1}";
            priceText.Truncate = true;
            priceText.Format = "{0:0.00}{1}";

            sellButton.OnClickAsObservable().Subscribe(_ => { OnSellButtonClicked(); }).AddTo(commonSubscription);
            partialSaleButton.OnClickAsObservable().Subscribe(_ => { OnPartialSellButtonClicked(); }).AddTo(commonSubscription);
            buyLicenseSoftButton.OnClickAsObservable().Subscribe(OnBuyLicenseSoftClicked).AddTo(commonSubscription);
            buyLicenseHardButton.OnClickAsObservable().Subscribe(OnBuyLicenseHardClicked).AddTo(commonSubscription);
            dropButton.OnClickAsObservable().Subscribe(OnDropButtonClicked).AddTo(commonSubscription);
            purchaseButton.OnClickAsObservable().Subscribe(OnPurchaseClicked).AddTo(commonSubscription);
        }

        /// <summary>
        /// Repeats the attempt from OnEnable; the timerSubscription null check in
        /// TrySubscribeToTimer keeps it from subscribing twice.
        /// </summary>
        private void Start()
        {
            TrySubscribeToTimer();
        }

        private void OnDestroy()
        {
            RxUtils.SafeUnsubscribe(ref commonSubscription);
            RxUtils.SafeUnsubscribe(ref adapterSubscription);
            RxUtils.SafeUnsubscribe(ref timerSubscription);
        }

        public void Blink()
        {
            var color = blinkImage.color;
            color.a = blinkAlpha;
            blinkImage.color = color;

            LeanTween.alphaGraphic(blinkImage, 0f, blinkTime);
        }

        /// <summary>
        /// Needs both Resource and license set, which UpdateAll ensures before calling it. The
        /// price is for the whole stored amount. UpdateFill then also redraws the marks.
        /// </summary>
        public void UpdatePriceCountAndButtons()
        {
            countText.Value = Resource.Amount;
            CurrencyAmount price = storage.GetSellResourcePrice(license, Resource.Id, Resource.Amount);
            priceText.Value = price;
            UpdateFill(Resource.Amount);

            // IsPositive when the soft price of the license is affordable; the message then reads
            // the explore text, otherwise the buy-remaining text.
            buyLicenseSoftButton.IsPositive = shopingManager.CanSpendSoftCurrency(license.baseData.softPrice);

            if (buyLicenseSoftButton.IsPositive)
            {
                buyLicenseSoftButton.Message = ExploreString;
            }
            else
            {
                buyLicenseSoftButton.Message = BuyRemainingString;
            }

            // Only active buttons are updated; a hidden button keeps its last Pressable value. A
            // price of 0.75 leaves both unpressable, 1 or more makes them pressable.
            if (sellButton.isActiveAndEnabled)
            {
                sellButton.Pressable = price >= 1;
            }

            if (partialSaleButton.isActiveAndEnabled)
            {
                partialSaleButton.Pressable = price >= 1;
            }
        }

        /// <summary>
        /// An index at or past Count does nothing, and index 0 releases all marks. The list is
        /// trimmed after the loop so indices stay valid while returning.
        /// </summary>
        public void ReturnMarksFromIndex(int index)
        {
            if (index >= marks.Count)
            {
                return;
            }

            for (int i = index; i < marks.Count; i++)
            {
                adapter.ReturnMark(marks[i]);
            }

            marks.RemoveRange(index, marks.Count - index);
        }

        /// <summary>
        /// With the partial-sale feature, the first click only enters sale state: it shows the
        /// partial button, relabels the sell button "100%" and hides the icon. A second click sells
        /// everything. Passing commonClick skips that two-step flow and sells at once.
        /// </summary>
        public void OnSellButtonClicked(bool commonClick = false)
        {
            if (!commonClick && shopingManager.State.SubscriptionModule.IsThisFeatureAvailable(Model.Gaming.Shop.SubscriptionFeature.PARTIAL_SALE))
            {
                if (saleState)
                {
                    // Selling needs a bought license; otherwise the click does nothing, even in
                    // sale state.
                    if (storage.Licensor.IsBought(license))
                    {
                        storage.SellResource(
                            resource.Id,
                            false,
                            () =>
                            {
                                OnSellCompleted(false);
                            });
                    }
                }
                else
                {
                    // Running tweens on both buttons are cancelled first, so a fade-out from
                    // ResetSaleState cannot finish after this fade-in and hide the partial button.
                    LeanTween.cancel(sellButton.gameObject);
                    LeanTween.cancel(partialSaleButton.gameObject);

                    partialSaleButton.Pressable = true;
                    LeanTween.alphaCanvas(partialSaleButton.GetComponent<CanvasGroup>(), 1f, 0.2f);

                    sellButton.Label = String.Format(partSaleFormat, 100);
                    iconImage.gameObject.SetActive(false);
                    saleState = true;
                }
            }
            else if (storage.Licensor.IsBought(license))
            {
                // Without the feature, or with commonClick set, a bought license sells everything
                // on one click and the sale state is not entered.
                storage.SellResource(
                    resource.Id,
                    false,
                    () =>
                    {
                        OnSellCompleted(false);
                    });
            }
        }

        /// <summary>
        /// Leaves sale state once everything is sold or the row is bound anew: the sell button gets
        /// its caption back, the icon shows again and the partial button fades out.
        /// </summary>
        private void ResetSaleState()
        {
            if (!saleState)
            {
                return;
            }

            saleState = false;
            sellButton.Label = LocalizationUtils.Instance.GetString(sellTextKey).ToUpperInvariant();
            iconImage.gameObject.SetActive(true);
            LeanTween.cancel(partialSaleButton.gameObject);
            LeanTween.alphaCanvas(partialSaleButton.GetComponent<CanvasGroup>(), 0f, 0.2f);
        }

        private void OnPartialSellButtonClicked()
        {
            // Acts only in sale state while the feature is available. SellResource gets true here,
            // and OnSellCompleted(true) keeps the row in sale state for further partial sales.
            if (!saleState || !shopingManager.State.SubscriptionModule.IsThisFeatureAvailable(Model.Gaming.Shop.SubscriptionFeature.PARTIAL_SALE))
            {
                return;
            }

            storage.SellResource(
                resource.Id,
                true,
                () =>
                {
                    OnSellCompleted(true);
                });

        }

        private void OnEnable()
        {
            TrySubscribeToTimer();

            // The blink overlay starts hidden again even if a Blink tween was running when the row
            // was disabled.
            var color = blinkImage.color;
            color.a = 0f;
            blinkImage.color = color;

            needLateRecalc = true;
        }

        private void OnDisable()
        {
            RxUtils.SafeUnsubscribe(ref timerSubscription);
        }

        private void LateUpdate()
        {
            if (!needLateRecalc)
            {
                return;
            }
            needLateRecalc = false;

            if (Resource != null)
            {
                UpdatePriceCountAndButtons();
            }
        }

        /// <summary>
        /// Empties the bar at once: zero with normalized set skips the division, and animated false
        /// is passed to UpdateValues as true. Marks are still recomputed.
        /// </summary>
        private void ResetFill()
        {
            UpdateFill(0, false, true);
        }

        private void UpdateFill(ResourceAmount inAmount, bool animated = true, bool normalized = false)
        {
            // Non-positive estimates are replaced by one so the division below has a positive
            // divisor.
            ResourceAmount supposedAmount = CalculateSupposedAmount();

            if (supposedAmount <= ResourceAmount.zero)
            {
                supposedAmount = ResourceAmount.one;
            }

            // Without normalized, the fill is the share of the estimated full amount. For example,
            // 30 held with an estimate of 120 gives 0.25.
            ResourceAmount normalAmount = normalized ? inAmount : inAmount / supposedAmount;
            amountSlider.currentFill = (float)normalAmount;
            amountSlider.UpdateValues(!animated);

            UpdateMarks(supposedAmount);
        }

        /// <summary>
        /// Estimates this resource's amount once storage is full. Free space divided by the level's
        /// total rate, scaled by the extraction ratio, gives the seconds left. That time, times
        /// this provider's scaled rate, is added to the stored amount. Example: capacity 1000,
        /// total 400, level rate 2/s, ratio 1 gives 300 s; a provider at 0.5/s adds 150.
        /// </summary>
        private ResourceAmount CalculateSupposedAmount()
        {
            var level = gamingState.Journey.LevelProcessor.MetaLevel;
            var provider = level.GetProviderByResourceId(Resource.Id);
            if (provider == null)
            {
                // Without a provider for this resource on the meta level, the row's own amount is
                // the estimate, so the fill shows full.
                return resource.Amount;
            }

            ResourceAmount timeRatio = gamingState.BathyscapheModule.Bathyscaphe.ExtractionSpeedParam.Value;
            ResourceAmount levelProductionSpeed = level.TotalResourcePerSecond * timeRatio;
            // A zero level rate makes levelProductionSpeed zero here, and the result then depends on
            // ResourceAmount division.
            ResourceAmount timeToFullCapacity = (storage.Capacity - storage.TotalAmount) / levelProductionSpeed;

            return provider.ProductionSpeed * timeRatio * timeToFullCapacity + storage.GetResourceAmount(resource.Id);
        }

        /// <summary>
        /// index counts marks placed so far and doubles as the next slot in the marks list.
        /// Anything beyond it is returned at the end. With no adapter nothing changes, including
        /// marks already held.
        /// </summary>
        private void UpdateMarks(ResourceAmount supposedAmount)
        {
            if (adapter == null)
            {
                return;
            }

            overheadMarksCount = 0;

            int index = 0;
            // Bathyscaphe marks are placed only when no detail is selected, and detail marks only
            // when no bathyscaphe is. With both null both loops run; with both set neither does.
            if (adapter.SelectedDetail == null)
            {
                if (adapter.SelectedBathyscaphe != null)
                {
                    index = SetMarkToBathyscaphe(adapter.SelectedBathyscaphe, index, supposedAmount);
                }
                else
                {
                    foreach (Bathyscaphe bathyscaphe in adapter.Bathyscaphes)
                    {
                        index = SetMarkToBathyscaphe(bathyscaphe, index, supposedAmount);
                    }
                }
            }

            if (adapter.SelectedBathyscaphe == null)
            {
                if (adapter.SelectedDetail != null)
                {
                    index = SetMarkToDetail(adapter.SelectedDetail, index, supposedAmount);
                }
                else
                {
                    foreach (Detail detail in adapter.Details)
                    {
                        index = SetMarkToDetail(detail, index, supposedAmount);
                    }
                }
            }

            // The foreground shows when something is selected but no mark landed on this row,
            // either because the selection needs none of this resource or its need exceeds the
            // bar.
            foreground.SetActive(index == 0 && (adapter.SelectedDetail != null || adapter.SelectedBathyscaphe != null));

            // An overflowing need gets no mark of its own and is only counted in this label.
            if (overheadMarksCount <= 0)
            {
                overheadMark.gameObject.SetActive(false);
            }
            else
            {
                overheadMark.gameObject.SetActive(true);
                overheadText.text = string.Format("+{0}", overheadMarksCount);
            }

            ReturnMarksFromIndex(index);
        }

        /// <summary>
        /// Returns index unchanged when the craft pack lacks this resource or the need overflows
        /// the bar. Otherwise it places a mark in the adapter's bathyscaphe color and returns index
        /// + 1.
        /// </summary>
        private int SetMarkToBathyscaphe(
            Bathyscaphe bathyscaphe, int index, ResourceAmount supposedAmount)
        {
            ResourceAmount needAmount;
            if (!bathyscaphe.BaseData.craftPack.TryGetValue(resource.Id, out needAmount))
            {
                return index;
            }

            float markPercentage = CalculateMarkPercentage(needAmount, supposedAmount);

            if (CheckForOverhead(markPercentage))
            {
                return index;
            }

            MarkItem mark = GetMarkWithIndex(index);
            mark.markImage.color = adapter.BathyscapheColor;
            SetupMarkPosition(mark, markPercentage);

            return index + 1;
        }

        /// <summary>
        /// Same flow as the bathyscaphe variant, but the mark color comes from the detail type.
        /// </summary>
        private int SetMarkToDetail(
            Detail detail, int index, ResourceAmount supposedAmount)
        {
            ResourceAmount needAmount;
            if (!detail.baseData.craftPack.TryGetValue(resource.Id, out needAmount))
            {
                return index;
            }

            float markPercentage = CalculateMarkPercentage(needAmount, supposedAmount);
            
            if (CheckForOverhead(markPercentage))
            {
                return index;
            }

            MarkItem mark = GetMarkWithIndex(index);
            mark.markImage.color = ColorUtils.FromHex(DetailsUtils.GetColorByDetailType(detail.Type));
            SetupMarkPosition(mark, markPercentage);

            return index + 1;
        }

        /// <summary>
        /// Clamped only at zero; values above 1 are left for CheckForOverhead. A need of 60 against
        /// an estimate of 120 gives 0.5.
        /// </summary>
        private float CalculateMarkPercentage(ResourceAmount needed, ResourceAmount supposed)
        {
            return Mathf.Max((float)(needed / supposed), 0f);
        }

        private bool CheckForOverhead(float percentage)
        {
            if (percentage > 1f)
            {
                overheadMarksCount++;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Callers raise index by one per placed mark, so index is at most Count. A new pooled mark
        /// is appended exactly at position index.
        /// </summary>
        private MarkItem GetMarkWithIndex(int index)
        {
            MarkItem result;

            if (marks.Count <= index)
            {
                result = adapter.TakeMark();
                marks.Add(result);
            }
            else
            {
                result = marks[index];
            }

            return result;
        }

        /// <summary>
        /// Reparents to markParent and offsets along its width. A width of 400 and a percentage of
        /// 0.5 put the mark at x 200.
        /// </summary>
        private void SetupMarkPosition(MarkItem mark, float percentage)
        {
            mark.RectTransform.SetParent(markParent);
            mark.RectTransform.anchoredPosition = new Vector2(markParent.rect.width * percentage, 0f);
        }

        /// <summary>
        /// Subscribes only with a resource bound, while active and enabled, and when no
        /// subscription exists. OnDisable clears it so the next enable can subscribe again.
        /// </summary>
        private void TrySubscribeToTimer()
        {
            if (Resource == null)
            {
                return;
            }

            if (!isActiveAndEnabled || timerSubscription != null)
            {
                return;
            }

            timerSubscription = timer
                .OnSecondPassed
                .Subscribe(Tick);
        }

        /// <summary>
        /// Sale state resets first for both branches. A null resource hides the row and returns
        /// every mark. Otherwise the fill resets, the row is activated, and the license is looked
        /// up before the two update calls that read it.
        /// </summary>
        private void UpdateAll()
        {
            ResetSaleState();

            if (Resource == null)
            {
                license = null;
                gameObject.SetActive(false);
                ReturnMarksFromIndex(0);
                return;
            }

            ResetFill();

            gameObject.SetActive(true);
            license = storage.Licensor.GetLicenseById(Resource.LicenseId);

            buyLicenseSoftButton.Amount = license.baseData.softPrice;
            buyLicenseHardButton.Amount = license.baseData.hardPrice;

            UpdateLicenseInfo();

            UpdatePriceCountAndButtons();
        }

        /// <summary>
        /// Also runs as the callback after a license purchase. Only the bought branch sets the
        /// localized name and picks a random in-UI icon. The unbought branch clears the sprite, so
        /// the icon gets the locked tint below.
        /// </summary>
        private void UpdateLicenseInfo()
        {
            if (storage.Licensor.IsBought(license))
            {
                newResourceContainer.SetActive(false);
                dropButton.gameObject.SetActive(false);

                sellButton.gameObject.SetActive(true);
                partialSaleButton.gameObject.SetActive(true);

                backgroundBorder.color = defaultBorderColor;
                background.color = defaultBackgroundColor;
                fillImage.color = defaultFillColor;
                nameText.color = defaultNameColor;
                
                nameLocalize.SetTerm(Resource.CaptionKey);
                purchaseButton.gameObject.SetActive(true);
                ResourceIconContainer.ResourceIcons icons;
                
                if (iconContainer.TryGetResourceIcons(Resource.Id, out icons))
                {
                    iconImage.sprite = icons.GetRandomInUiSprite();
                }
                else
                {
                    iconImage.sprite = null;
                }
            }
            else
            {
                newResourceContainer.SetActive(true);
                dropButton.gameObject.SetActive(true);
                sellButton.gameObject.SetActive(false);
                partialSaleButton.gameObject.SetActive(false);

                
                backgroundBorder.color = newBorderColor;
                background.color = newBackgroundColor;
                fillImage.color = newFillColor;
                nameText.color = newNameColor;
                iconImage.sprite = null;
                purchaseButton.gameObject.SetActive(false);
            }

            iconImage.color = iconImage.sprite != null ? Color.white : iconColorLocked;
        }

        /// <summary>
        /// Called every timer second while subscribed, keeping count, price and marks current as
        /// resources change.
        /// </summary>
        private void Tick(TorroLor.Null @null)
        {
            UpdatePriceCountAndButtons();
        }

        private void UpdateAllItemsAmount()
        {
            if (adapter != null)
            {
                adapter.UpdateAllItemsAmount();
            }
        }

        /// <summary>
        /// Asks the adapter to refresh every row's amount. A full sale leaves sale state, while a
        /// partial one keeps it. The coin drop starts from the full or partial anchor to match the
        /// button pressed.
        /// </summary>
        private void OnSellCompleted(bool part)
        {
            soundManager.Play(TypesOfSound.SellResource, -1);
            amountSlider.SetEmptySliderMode(sellEmptySliderStep, sellEmptySliderPeriod);
            UpdateAllItemsAmount();

            if (!part)
            {
                ResetSaleState();
            }

            dropSystem.DropItem(new SoftCurrencyDropItemData(part ? softCurrencyPartDropStart.position : softCurrencyDropStart.position));
        }

        /// <summary>
        /// Calls TakeoutResource with 1f for this resource, then plays the same empty-bar effect
        /// and row refresh as a sale.
        /// </summary>
        private void OnDropButtonClicked(Unit unit)
        {
            soundManager.Play(TypesOfSound.Tap, -1);
            storage.TakeoutResource(resource.Id, 1f);
            amountSlider.SetEmptySliderMode(sellEmptySliderStep, sellEmptySliderPeriod);
            UpdateAllItemsAmount();
        }

        /// <summary>
        /// Only UpdateLicenseInfo runs after purchase; price and count follow on the next tick or
        /// selection change.
        /// </summary>
        private void OnBuyLicenseSoftClicked(Unit unit)
        {
            storage.Licensor.BuyLicenseBySoftCurrency(
                license.Id,
                UpdateLicenseInfo);
        }

        private void OnBuyLicenseHardClicked(Unit unit)
        {
            storage.Licensor.BuyLicenseByHardCurrency(
                license.Id,
                UpdateLicenseInfo);
        }

        /// <summary>
        /// The refresh passes through UpdateFill into UpdateMarks, so marks follow the new
        /// selection.
        /// </summary>
        private void OnSelectionChanged(TorroLor.Null @null)
        {
            if (Resource != null)
            {
                UpdatePriceCountAndButtons();
            }
        }
        
        /// <summary>
        /// Hands only the resource id to the purchase screen.
        /// </summary>
        private void OnPurchaseClicked(Unit unit)
        {
            screenSystem.ShowPurchaseOfResources(resource.Id);
        }
    }
}
