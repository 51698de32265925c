/*
 * When a collider with a BasicResourceBehaviour enters this object's 2D trigger while the
 * bathyscaphe's resource storage is full, the controller bounces the resource away and plays a
 * sound. It also pulses the hold's scale, flashes the hold material's "_Paint" color red and fades
 * it back, and shows the full-storage message. If the storage is not full, nothing happens.
 * Storage and sound come from Zenject injection, which must run before any trigger event.
 */
using DrasaRa.Bathyscapher.Audio;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using DrasaRa.Bathyscapher.Presentation.Game.Oceans.Decoration;
using UnityEngine;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes
{
    /// <summary>
    /// Контроллер взаимодействия с ресурсами отталкиванием
    /// </summary>
    public class RepellerResourcesController : MonoBehaviour
    {
        #region Unity events

        private void Awake()
        {
            // Starts the hold tint at the normal color before any flash.
            UpdateColor(normalColor);
        }

        private void OnDestroy()
        {
            // Cancels tweens on both objects so none keeps calling UpdateColor or scaling the hold
            // after destruction.
            LeanTween.cancel(gameObject);
            LeanTween.cancel(hold);
        }


        #endregion Unity events

        #region Private methods

        [Inject]
        private void Inject(IGamingManager gaming, SoundManager soundManager)
        {
            // Caches the storage once; the IsFull check reads this reference on every trigger.
            storage = gaming.State.BathyscapheModule.ResourceStorage;
            this.soundManager = soundManager;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            BasicResourceBehaviour resource = other.GetComponent<BasicResourceBehaviour>();

            if (resource == null)
                return;

            if (storage.IsFull)
            {
                soundManager.Play(TypesOfSound.ResourceIsNotSelected);
                resource.Swiming.Ricochet(transform);

                // Cancelling running tweens first restarts the pulse and fade on rapid repeated
                // hits instead of stacking them.
                LeanTween.cancel(gameObject);
                LeanTween.cancel(hold);

                LTSeq sequence = LeanTween.sequence(true);
                // Each half takes animationSpeed / 2, so with the defaults the hold grows to 1.2
                // in 0.1 s and returns in 0.1 s.
                sequence.append(LeanTween.scale(hold, new Vector3(scale, scale, 1), animationSpeed / 2));
                sequence.append(LeanTween.scale(hold, Vector3.one, animationSpeed / 2));

                // Red is applied at once, then faded back to normal over animationSpeed seconds
                // through UpdateColor.
                UpdateColor(redColor);
                LeanTween.value(gameObject, UpdateColor, redColor, normalColor, animationSpeed);

                fullMessage.Show();
            }
        }

        private void UpdateColor(Color color)
        {
            bathyscapheHoldMaterial.SetColor("_Paint", color);
        }

        #endregion Private methods

        #region Private fields

        [SerializeField] private Material bathyscapheHoldMaterial;

        [SerializeField] private GameObject hold;
        [SerializeField] private Color normalColor;
        [SerializeField] private Color redColor;

        [SerializeField] private FullStorageMessageController fullMessage;

        [SerializeField] private float animationSpeed = 0.2f;
        [SerializeField] private float scale = 1.2f;

        private ResourceStorage storage;
        private SoundManager soundManager;

        #endregion Private fields
    }
}
