/*
 * Keeps a 2D box collider enabled only while the installed bathyscaphe's magnet is on, and sizes
 * it from the screen. Awake subscribes to bathyscaphe installs and handles the current bathyscaphe
 * at once. Each install drops the previous magnet subscription before following the new
 * bathyscaphe's MagnetEnabled. A null bathyscaphe disables the collider. OnDestroy disposes both
 * subscriptions.
 */
using System;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Common.CameraUtils;
using UniRx;
using UnityEngine;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes
{
    public class MagnetColliderController : MonoBehaviour
    {
        public BoxCollider2D collider;
        
        private IScreenData screenData;
        private IGamingManager gaming;
        
        private IDisposable moduleSub;
        private IDisposable bathyscapheSub;
        
        [Inject]
        private void Inject(IGamingManager gaming, IScreenData screenData)
        {
            this.gaming = gaming;
            this.screenData = screenData;
        }

        private void Awake()
        {
            // This relies on Inject having set gaming before Awake runs.
            moduleSub = gaming.State.BathyscapheModule.OnBathyscapheInstalled.Subscribe(BathyscapheInstalled);
            BathyscapheInstalled(gaming.State.BathyscapheModule.Bathyscaphe);
        }

        private void Start()
        {
            var size = screenData.ScreenSize;
            // Width is halved and height kept. The offset of half the size puts the box's
            // lower-left corner at the local origin, so a 1080x1920 screen gives size 540x1920 and
            // offset 270x960.
            size.x = size.x / 2f;
            collider.size = size;
            collider.offset = size / 2f;
        }
        
        private void OnDestroy()
        {
            RxUtils.SafeUnsubscribe(ref moduleSub);
            RxUtils.SafeUnsubscribe(ref bathyscapheSub);
        }

        private void BathyscapheInstalled(Model.Gaming.Bathyscaphe bathyscaphe)
        {
            // Only the latest bathyscaphe's magnet stream is followed; the previous one is
            // disposed first.
            RxUtils.SafeUnsubscribe(ref bathyscapheSub);
            
            if (bathyscaphe == null)
            {
                collider.enabled = false;
                return;
            }

            bathyscapheSub = bathyscaphe.MagnetEnabled.Subscribe(MagnetStateChanged);
        }

        private void MagnetStateChanged(bool enabled)
        {
            collider.enabled = enabled;
        }
    }
}
