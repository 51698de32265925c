using System.Collections.Generic;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Artifacts;
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using UniRx;
using UnityEngine;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes.Effects
{
    /// <summary>
    /// Follows the effect module GetModule picks and keeps its valid effects in effects. A new
    /// valid effect calls SetNewEffect with its power; every change calls PrepareView.
    /// </summary>
    public abstract class EffectBaseController : MonoBehaviour
    {
        protected readonly List<Effect> effects = new List<Effect>();

        private EffectModule module;
        private ArtifactProcessor artifactProcessor;
        private readonly CompositeDisposable subscriptions = new CompositeDisposable();

        [Inject]
        private void Inject(IGamingManager gaming)
        {
            module = GetModule(gaming.State.EffectProcessor);
            artifactProcessor = gaming.State.ArtifactProcessor;
        }

        protected abstract EffectModule GetModule(EffectProcessor processor);

        protected abstract bool IsValidEffect(Effect effect);

        protected abstract void PrepareView();

        /// <summary>
        /// Called with the power of each new valid effect, before PrepareView.
        /// </summary>
        protected virtual void SetNewEffect(float power)
        {
        }

        protected virtual void Start()
        {
            foreach (Effect effect in module.TempEffects)
            {
                if (IsValidEffect(effect))
                {
                    effects.Add(effect);
                }
            }

            module.OnNewEffect.Subscribe(OnNewEffect).AddTo(subscriptions);
            module.OnEffectEnd.Subscribe(OnEffectEnd).AddTo(subscriptions);
            // An artifact is announced after its effect, so the view is prepared again once it is
            // known which share of the power the ads bring.
            artifactProcessor.OnActivateArtifact.Subscribe(OnActivateArtifact).AddTo(subscriptions);
            PrepareView();
        }

        protected virtual void OnDestroy()
        {
            subscriptions.Dispose();
        }

        /// <summary>
        /// The powers multiply, as effect multipliers stack; 1 with no effect.
        /// </summary>
        protected float GetPower()
        {
            float power = 1f;
            foreach (Effect effect in effects)
            {
                power *= effect.power;
            }

            return power;
        }

        /// <summary>
        /// The full power, shown as the factor.
        /// </summary>
        protected float GetActualPower()
        {
            return GetPower();
        }

        /// <summary>
        /// The share of the power that the effects of active ad artifacts bring: power 6 with an ad
        /// x2 gives 3.
        /// </summary>
        protected float GetAdvertisingPower()
        {
            float adMultiplier = 1f;
            foreach (var artifact in artifactProcessor.ActiveArtifacts)
            {
                if (artifact.baseData.isForAds && effects.Contains(artifact.effect))
                {
                    adMultiplier *= artifact.baseData.power;
                }
            }

            float power = GetPower();
            return power - power / adMultiplier;
        }

        private void OnNewEffect(Effect effect)
        {
            if (!IsValidEffect(effect) || effects.Contains(effect))
            {
                return;
            }

            effects.Add(effect);
            SetNewEffect(effect.power);
            PrepareView();
        }

        private void OnActivateArtifact(Artifact artifact)
        {
            if (effects.Contains(artifact.effect))
            {
                PrepareView();
            }
        }

        private void OnEffectEnd(Effect effect)
        {
            if (effects.Remove(effect))
            {
                PrepareView();
            }
        }
    }
}
