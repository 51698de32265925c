/*
 * Shows a notification dot and optional expanding glows based on how many observed conditions are
 * active. OnChange counts the conditions that are both enabled by an observe flag and reported
 * true by the mediator. The dot appears at numberOfActivePointsForPoint or more and may blink. The
 * glows animate at numberOfActivePointsForGlows or more. For example, if only observeDetails and
 * observeMap are set and both report true, the count is 2: with the defaults of 1 and 4, the dot
 * shows and the glows stay off. Both loops reschedule themselves with delayedCall until their flag
 * is cleared and their tweens are cancelled.
 */
using TorroLor;
using DrasaRa.Bathyscapher.Model.Gaming;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.UI
{
    public class NotificationPointController : MonoBehaviour
    {
        [SerializeField]
        private Image point;

        [SerializeField]
        private List<Image> glows;

        [SerializeField]
        private int numberOfActivePointsForPoint = 1;

        [SerializeField]
        private int numberOfActivePointsForGlows = 4;

        /// <summary>
        /// This is the alpha each glow is reset to before it fades.
        /// </summary>
        [SerializeField]
        private float startAlphaGlow = 1f;

        [SerializeField]
        private bool observeLuckyWheel;
        
        [SerializeField]
        private bool observeArtifacts;
        
        [SerializeField]
        private bool observeDetails;
        
        [SerializeField]
        private bool observeBathyscaphes;
        
        [SerializeField]
        private bool observeClans;
        
        [SerializeField]
        private bool observeMap;
        
        [SerializeField]
        private bool observeAdsArtifactCanBeReady;
        
        [SerializeField]
        private bool animatePoint;
        
        /// <summary>
        /// This is the index of the next glow to animate. It cycles through glows.
        /// </summary>
        private int currentIndexGlow;
        private bool animatedGlows;
        private bool animatedPoint;
        private NotificationPointsMediator mediator;

        private CompositeDisposable subscription = new CompositeDisposable();

        [Inject]
        void Inject(NotificationPointsMediator notificationPointsMediator)
        {
            this.mediator = notificationPointsMediator;
        }
        
        void Awake()
        {
            // The mediator comes from Inject. The subscription is disposed in OnDestroy.
            mediator.OnChange
                .Subscribe(OnChange)
                .AddTo(subscription);
        }

        void Start()
        {
            // Runs once so the view reflects the mediator's state without waiting for a change
            // event.
            OnChange();
        }

        void OnDestroy()
        {
            RxUtils.SafeUnsubscribe(ref subscription);

            animatedGlows = false;
            animatedPoint = false;
            AnimationCancel();
        }

        /// <summary>
        /// The parameter is not used. The default lets Start call this directly.
        /// </summary>
        private void OnChange(Null @null = null)
        {
            int notifications = 0;

            notifications += (observeDetails && mediator.AvailableDetail) ? 1 : 0;
            notifications += (observeLuckyWheel && mediator.LuckyWheelReady) ? 1 : 0;
            notifications += (observeBathyscaphes && mediator.AvailableBathyscaphe) ? 1 : 0;
            notifications += (observeArtifacts && mediator.ArtifactsReady) ? 1 : 0;
            notifications += (observeClans && mediator.ClansNotification) ? 1 : 0;
            notifications += (observeMap && mediator.MapNotification) ? 1 : 0;
            notifications += (observeAdsArtifactCanBeReady && mediator.AdsArtifactCanBeReady) ? 1 : 0;
                            
            // The dot's visibility follows the threshold even when animatePoint is off.
            point.enabled = notifications >= numberOfActivePointsForPoint;

            if (animatePoint && notifications >= numberOfActivePointsForPoint)
            {
                StartPointAnimation();
            }
            else
            {
                StopPointAnimation();
            }

            // With no glows, all glow logic is skipped.
            if (glows.Count <= 0)
            {
                return;
            }

            if (notifications >= numberOfActivePointsForGlows)
            {
                StartGlowsAnimation();
            }
            else
            {
                StopGlowsAnimation();
            }
        }
        
        private void StartPointAnimation()
        {
            if (animatedPoint)
            {
                return;
            }

            // The flag stops a second call from starting a parallel blink loop.
            animatedPoint = true;
            PointLoopAnimation();
        }

        private void StopPointAnimation()
        {
            if (!animatedPoint)
            {
                return;
            }

            // The scheduled loop and its blink are dropped too, so a restart runs a single loop.
            animatedPoint = false;
            LeanTween.cancel(point.gameObject);
        }
        
        private void StartGlowsAnimation()
        {
            if (animatedGlows)
            {
                return;
            }

            animatedGlows = true;
            // A restart always begins from the first glow.
            currentIndexGlow = 0;

            for (int i = 0; i < glows.Count; i++)
            {
                glows[i].gameObject.SetActive(true);
                // Vector3.forward is (0,0,1), so x and y scale are zero and the glow is invisible
                // until its tween scales it up.
                glows[i].transform.localScale = Vector3.forward;
                Color color = glows[i].color;
                color.a = startAlphaGlow;
                glows[i].color = color;
            }
            
            GlowsLoopAnimation();
        }

        private void StopGlowsAnimation()
        {
            if (!animatedGlows)
            {
                return;
            }

            animatedGlows = false;
            // This also cancels the point tweens and the point loop, so a running point loop
            // starts again.
            AnimationCancel();
            PointLoopAnimation();
        }

        private void AnimationCancel()
        {
            // This removes the glow loop's delayedCall, which is bound to this gameObject.
            LeanTween.cancel(gameObject);
            LeanTween.cancel(point.gameObject);
            
            for (int i = 0; i < glows.Count; i++)
            {
                // The glows are hidden as well as stopped.
                glows[i].gameObject.SetActive(false);
                LeanTween.cancel(glows[i].gameObject);
            }
        }

        private void GlowsLoopAnimation()
        {
            if (!animatedGlows)
            {
                return;
            }

            Image glow = glows[currentIndexGlow];
            // Each glow grows to full scale and fades to 0 over 4 s, then resets. With 3 glows
            // they start at 0, 1.4 and 2.8 s, and glow 0 restarts at 4.2 s, after its first tween
            // has finished and reset it.
            LeanTween.alphaGraphic(glow, 0f, 4f);
            LeanTween
                .scale(glow.gameObject, Vector3.one, 4f)
                .setOnComplete(()=>
                {
                    glow.transform.localScale = Vector3.forward;
                    Color color = glow.color;
                    color.a = startAlphaGlow;
                    glow.color = color;
                });

            currentIndexGlow++;
            // The index wraps, so with 3 glows it runs 0, 1, 2, 0.
            currentIndexGlow %= glows.Count;

            LeanTween.delayedCall(gameObject, 1.4f, GlowsLoopAnimation);
        }

        private void PointLoopAnimation()
        {
            if (!animatedPoint)
            {
                return;
            }

            LTSeq seq = LeanTween.sequence();
            // The blink fades out and back in over 1.0 s. The next loop starts after 1.4 s,
            // leaving about 0.4 s at full alpha.
            seq.append(LeanTween.alphaGraphic(point, 0f, 0.5f));
            seq.append(LeanTween.alphaGraphic(point, 1f, 0.5f));

            // This is bound to point.gameObject, so StopPointAnimation's cancel also stops the
            // reschedule.
            LeanTween.delayedCall(point.gameObject, 1.4f, PointLoopAnimation);
        }
    }
}
