/*
 * Turns artifact ids into active artifacts by asking the effect processor to build the artifact's
 * effect, then catching that effect from the merged announcements of all its modules. An artifact
 * stays in the active list until any module announces that its effect ended. Capture is
 * synchronous: the effect must be announced during CreateEffect.
 */
using System;
using System.Collections.Generic;
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using UniRx;

namespace DrasaRa.Bathyscapher.Model.Gaming.Artifacts
{
    /// <summary>
    /// Activates artifacts: each gives its effect to the effect processor and stays active until
    /// that effect ends.
    /// </summary>
    public class ArtifactProcessor
    {
        public IEnumerable<Artifact> ActiveArtifacts => activeArtifacts;

        public IObservable<Artifact> OnActivateArtifact => onActivateArtifact;

        public ArtifactProcessor(ArtifactsDataContainer container, EffectProcessor effectProcessor)
        {
            this.container = container;
            this.effectProcessor = effectProcessor;

            // One observable per module, taken through the processor's indexer, so a single merged
            // subscription hears every module.
            var newEffects = new IObservable<Effect>[effectProcessor.ModulesCount];
            var endedEffects = new IObservable<Effect>[effectProcessor.ModulesCount];
            for (int i = 0; i < effectProcessor.ModulesCount; ++i)
            {
                newEffects[i] = effectProcessor[i].OnNewEffect;
                endedEffects[i] = effectProcessor[i].OnEffectEnd;
            }
            onNewEffect = Observable.Merge(newEffects);
            // Removal compares by reference, so an artifact leaves only when its own Effect
            // instance ends; this subscription is never disposed.
            Observable.Merge(endedEffects).Subscribe(effect => activeArtifacts.RemoveAll(a => a.effect == effect));
        }

        /// <returns>The activated artifact, or null when the id or its effect is unknown.</returns>
        public Artifact Activate(int artifactId)
        {
            Artifact.Base baseData = container.GetById(artifactId);
            if (baseData == null)
                return null;

            // The processor hands the effect it built to its module, which announces it.
            Effect effect = null;
            // The subscription is disposed right after CreateEffect, so only an effect announced
            // during that call is kept; if several are announced, the last one wins.
            using (onNewEffect.Subscribe(e => effect = e))
            {
                effectProcessor.CreateEffect(baseData.effect, baseData.power, baseData.time, baseData.space);
            }
            if (effect == null)
                return null;

            var artifact = new Artifact(baseData, effect);
            activeArtifacts.Add(artifact);
            onActivateArtifact.OnNext(artifact);
            return artifact;
        }

        private readonly ArtifactsDataContainer container;
        private readonly EffectProcessor effectProcessor;
        private readonly IObservable<Effect> onNewEffect;
        private readonly List<Artifact> activeArtifacts = new List<Artifact>();
        private readonly Subject<Artifact> onActivateArtifact = new Subject<Artifact>();
    }
}
