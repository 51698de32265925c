/*
 * Shows a summary of offline progress after a delay. Start hides the panel and schedules one check
 * after checkDelay seconds. The check runs only if the basic tutorial is completed and offline
 * info exists. Four Prepare methods each turn their row on or off and report whether it is shown.
 * If no row is shown, the panel stays at alpha 0. Otherwise it fades in, holds for
 * showMessageTime, fades out, and showed is true for that span. OnStatisticShowed and
 * OnStatisticHided are derived from showed.
 */
using TorroLor;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using DrasaRa.Bathyscapher.Model.Tutorial;
using DrasaRa.Bathyscapher.ViewModel.Amounts;
using DrasaRa.Common;
using I2.Loc;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.UI.OfflineStatistic
{
    [RequireComponent(typeof(CanvasGroup))]
    public class OfflineStatisticController : MonoBehaviour
    {
        #region Data
        
        [SerializeField]
        private GameObject oxygenRoot;
        [SerializeField]
        private Localize oxygenLocalize;
        [SerializeField]
        private LocalizationParamsManager oxygenL10nParams;

        [SerializeField]
        private GameObject milesRoot;
        [SerializeField]
        private Text milesText;

        [SerializeField]
        private GameObject resourceAmountRoot;
        [SerializeField]
        private Text resourceAmountText;

        [SerializeField]
        private GameObject storageFillRoot;
        [SerializeField]
        private Localize storageLocalize;
        [SerializeField]
        private LocalizationParamsManager storageL10nParams;

        /// <summary>
        /// Both values are in seconds: the delay before the single check, and how long the panel
        /// holds at full alpha.
        /// </summary>
        public float checkDelay = 1.5f;
        public float showMessageTime = 6f;
        /// <summary>
        /// This is public so other code can observe it; it is true while the summary is visible.
        /// </summary>
        public BoolReactiveProperty showed = new BoolReactiveProperty();
        
        private CanvasGroup canvas;
        private IGamingManager gaming;
        private TutorialManager tutorialManager;
        
        #endregion

        private CanvasGroup Canvas
        {
            get { return canvas ?? (canvas = GetComponent<CanvasGroup>()); }
        }
        
        public bool Showed
        {
            get { return showed.Value; }
            private set { showed.Value = value; }
        }
        
        public IObservable<Null> OnStatisticShowed { get; private set; }
        public IObservable<Null> OnStatisticHided { get; private set; }

        
        [Inject]
        private void Inject(IGamingManager gaming, TutorialManager tutorialManager)
        {
            this.gaming = gaming;
            this.tutorialManager = tutorialManager;
        }

        private void Awake()
        {
            // These streams are null until Awake runs. A subscriber to OnStatisticHided gets an
            // item at once while showed is false, because the UniRx reactive property sends its
            // current value on subscription.
            OnStatisticShowed = showed.Where(v => v).Select(v => (Null)null);
            OnStatisticHided = showed.Where(v => !v).Select(v => (Null)null);
        }
        
        private void Start()
        {
            // The panel is hidden by alpha only; the GameObject stays active.
            Canvas.alpha = 0;
            // This is bound to gameObject, so the cancel in OnDestroy drops it if the object is
            // destroyed first.
            LeanTween.delayedCall(gameObject, checkDelay, CheckMessageShow);
        }

        private void OnDestroy()
        {
            LeanTween.cancel(gameObject);
            showed.Dispose();
        }

        private void CheckMessageShow()
        {
            // The check is not retried, so an incomplete tutorial means no summary for this run.
            if (!tutorialManager.State.BasicTutorialCompleted)
            {
                return;
            }

            IOfflineStatistic stats = gaming.State.OfflineStatistic;
            if (!stats.HasOfflineInfo)
            {
                return;
            }
            // This is called as soon as offline info exists, even if no row turns out to be
            // visible.
            stats.Showed();
            
            // Each row that prepares successfully adds 1, so the count ranges from 0 to 4.
            int canBeVisible = 0;
            canBeVisible += PrepareOxygen(stats) ? 1 : 0;
            canBeVisible += PrepareMiles(stats) ? 1 : 0;
            canBeVisible += PrepareResourceAmount(stats) ? 1 : 0;
            canBeVisible += PrepareResourceFill(stats) ? 1 : 0;
            
            if (canBeVisible == 0)
            {
                return;
            }

            Showed = true;
            LTSeq seq = LeanTween.sequence();
            // With the defaults, the panel is visible for 0.2 + 6 + 0.2 = 6.4 s.
            seq.append(LeanTween.alphaCanvas(Canvas, 1f, .2f));
            seq.append(showMessageTime);
            seq.append(LeanTween.alphaCanvas(Canvas, 0f, .2f));
            seq.append(gameObject, delegate
            {
                // showed returns to false only after the fade-out, which raises OnStatisticHided.
                Showed = false;
            });
        }

        private bool PrepareOxygen(IOfflineStatistic statistic)
        {
            // A value of zero or below hides the row. Otherwise the seconds are converted into a
            // count and a localization term key.
            if (statistic.OxygenEndTime <= 0)
            {
                oxygenRoot.SetActive(false);
                return false;
            }
            
            oxygenRoot.SetActive(true);

            var oxyTimeMessage = TimeUtils.SecondsToTimedMessage(statistic.OxygenEndTime);
            // Parameter "0" receives the count, and the term comes from the helper's key. The
            // modifier upper-cases the localized result.
            oxygenL10nParams.SetParameterValue("0", oxyTimeMessage.valueCount.ToString());
            oxygenLocalize.PrimaryTermModifier = Localize.TermModification.ToUpper;
            oxygenLocalize.SetTerm(oxyTimeMessage.key);

            return true;
        }

        private bool PrepareMiles(IOfflineStatistic statistic)
        {
            if (statistic.MilesPassed <= 0)
            {
                milesRoot.SetActive(false);
                return false;
            }
            
            milesRoot.SetActive(true);
            milesText.text = statistic.MilesPassed.ToString();
            return true;
        }
        
        private bool PrepareResourceAmount(IOfflineStatistic statistic)
        {
            // After Floor, an amount of zero or below hides the row.
            var amount = statistic.ResourceCollected.Floor();
            if (amount <= 0)
            {
                resourceAmountRoot.SetActive(false);
                return false;
            }

            resourceAmountRoot.SetActive(true);
            resourceAmountText.text = AmountUtils.ToPrettyString(amount, false);
            return true;
        }

        private bool PrepareResourceFill(IOfflineStatistic statistic)
        {
            // This row follows the oxygen row's pattern: zero or below hides it, and otherwise the
            // term and count come from the time helper.
            if (statistic.StorageFillTime <= 0)
            {
                storageFillRoot.SetActive(false);
                return false;
            }

            storageFillRoot.SetActive(true);
            
            var storageTimeMessage = TimeUtils.SecondsToTimedMessage(statistic.StorageFillTime);
            storageL10nParams.SetParameterValue("0", storageTimeMessage.valueCount.ToString());
            storageLocalize.PrimaryTermModifier = Localize.TermModification.ToUpper;
            storageLocalize.SetTerm(storageTimeMessage.key);
            
            return true;
        }
    }
}
