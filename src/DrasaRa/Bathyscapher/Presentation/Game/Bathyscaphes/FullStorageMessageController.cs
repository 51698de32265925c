/*
 * Pops a message up and hides it again after about a second. Show scales the animated transform up
 * and sets a one-second timer; a repeated Show restarts the pop and the timer. Update counts the
 * timer down, and when it reaches zero Hide shrinks the transform and deactivates the object once
 * the tween completes.
 */
using UnityEngine;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes
{
    [RequireComponent(typeof(CanvasGroup))]
    public class FullStorageMessageController : MonoBehaviour
    {
        [SerializeField] 
        private Transform animatedTransform;

        private CanvasGroup _group;
        private CanvasGroup Group => _group ?? (_group = GetComponent<CanvasGroup>());

        private float timer;

        private void Awake()
        {
            // The object starts hidden unless a countdown is already running.
            if (timer > 0)
                return;
            
            gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            LeanTween.cancel(animatedTransform.gameObject);
        }

        public void Show()
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                // Scale (0,0,1) makes the pop grow from nothing on first activation.
                animatedTransform.localScale = Vector3.forward;
            }

            LeanTween.cancel(animatedTransform.gameObject);
            LeanTween.scale(animatedTransform.gameObject, Vector3.one, 0.2f).setEaseOutExpo();

            timer = 1;
        }

        private void Update()
        {
            // With no countdown running, Update does nothing, which also prevents a second Hide.
            if (timer <= 0)
                return;

            // After Show sets 1, Hide runs once the accumulated frame time passes one second,
            // about 60 frames at 60 fps.
            timer -= Time.deltaTime;

            if (timer > 0)
                return;
            
            Hide();
        }

        private void Hide()
        {
            LeanTween.cancel(animatedTransform.gameObject);
            LeanTween
                .scale(animatedTransform.gameObject, Vector3.forward, 0.2f)
                .setEaseInExpo()
                .setOnComplete(() => gameObject.SetActive(false));
        }
    }
}
