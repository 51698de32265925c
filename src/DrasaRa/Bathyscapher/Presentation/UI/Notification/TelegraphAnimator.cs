/*
 * Loops a three-step animation of two objects. First the grip tilts to -6 degrees while the button
 * dips 1 unit. Then the grip returns to 0 and swings to -10. Then the button goes back to rest
 * while the grip returns to 0, and its completion starts the loop again. Disabling cancels both
 * objects' tweens, and re-enabling restarts the loop.
 */
using UnityEngine;

namespace DrasaRa.Bathyscapher.Presentation.UI.Notification
{
    public class TelegraphAnimator : MonoBehaviour
    {
        [SerializeField]
        private GameObject grip;

        [SerializeField]
        private GameObject btn;

        /// <summary>
        /// OnEnable runs before Start on first activation. This flag keeps it from animating before
        /// restPositionY has been read.
        /// </summary>
        private bool started;
        private float restPositionY;

        void Start()
        {
            restPositionY = btn.transform.localPosition.y;
            Animate();
            started = true;
        }

        void OnEnable()
        {
            if (started)
            {
                Animate();
            }                     
        }

        void OnDisable()
        {
            // Cancelling also drops the pending completion callbacks, so the chain of steps stops.
            LeanTween.cancel(btn);
            LeanTween.cancel(grip);            
        }

        private void Animate()
        {
            // The dip is taken from the resting position read at Start, so a loop cancelled
            // mid-move starts again from the same place.
            LeanTween.moveLocalY(btn, restPositionY - 1, 0.3f);

            LeanTween.rotateZ(grip, -6.0f, 0.3f).setEaseOutBack().setOnComplete(AnimateStep2);
        }

        private void AnimateStep2()
        {
            LTSeq seq = LeanTween.sequence();
            seq.append(LeanTween.rotateZ(grip, 0.0f, 0.3f).setEaseOutBack());
            // Step 3 starts only after both rotations in this sequence finish, 0.6 s in all.
            seq.append(LeanTween.rotateZ(grip, -10.0f, 0.3f).setEaseInQuad().setOnComplete(AnimateStep3));            
        }

        private void AnimateStep3()
        {
            LeanTween.moveLocalY(btn, restPositionY, 0.3f);
            
            LeanTween.rotateZ(grip, 0.0f, 0.3f).setEaseOutQuad().setOnComplete(Animate);
        }
    }
}
