/*
 * Plays the magnet particle system while the installed bathyscaphe's MagnetEnabled is true and
 * stops it when it is false. Awake stops the particles, subscribes to bathyscaphe installs and
 * handles the current bathyscaphe immediately. Each install disposes the previous magnet
 * subscription. A null bathyscaphe only drops it and leaves the particles as they are. OnDestroy
 * disposes both subscriptions.
 */
using System;
using DrasaRa.Bathyscapher.Model.Gaming;
using UniRx;
using UnityEngine;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes
{
    public class MagnetVisualController : MonoBehaviour
    {
        [SerializeField] private ParticleSystem particle;

        private IGamingManager gaming;
        
        private IDisposable moduleSub;
        private IDisposable bathyscapheSub;

        [Inject]
        private void Inject(IGamingManager gaming)
        {
            this.gaming = gaming;
        }

        private void Awake()
        {
            // Stopping first makes the effect start off until MagnetEnabled reports true.
            StopAnimation();
            moduleSub = gaming.State.BathyscapheModule.OnBathyscapheInstalled.Subscribe(BathyscapheInstalled);
            BathyscapheInstalled(gaming.State.BathyscapheModule.Bathyscaphe);
        }

        private void OnDestroy()
        {
            RxUtils.SafeUnsubscribe(ref moduleSub);
            RxUtils.SafeUnsubscribe(ref bathyscapheSub);
        }
        
        private void BathyscapheInstalled(Model.Gaming.Bathyscaphe bathyscaphe)
        {
            // This drops the old bathyscaphe's stream, so its magnet changes no longer reach this
            // view.
            RxUtils.SafeUnsubscribe(ref bathyscapheSub);
            if (bathyscaphe == null)
            {
                return;
            }
            
            bathyscapheSub = bathyscaphe.MagnetEnabled.Subscribe(MagnetStateChanged);
        }

        private void MagnetStateChanged(bool state)
        {
            if (state)
            {
                StartAnimation();
            }
            else
            {
                StopAnimation();
            }
        }

        public void StartAnimation()
        {
            particle.Play();
        }

        public void StopAnimation()
        {
            particle.Stop();
        }
    }
}
