/*
 * Slides the item up from one screen height below to its anchored place, each start delayed by
 * startDelay plus indexDelay times currentIndex; index 3 starts after 0.5 s.
 */
using UnityEngine;

namespace DrasaRa.Bathyscapher.Presentation.UI.Screens.Hold
{
    public class ResourceItemShowAnimator : MonoBehaviour
    {
        [HideInInspector]
        public int currentIndex;

        [SerializeField]
        private RectTransform itemTransform;

        [SerializeField]
        private float startDelay = 0.2f, indexDelay = 0.1f, animationTime = 0.2f;

        public void Animate(float screenHeight)
        {
            itemTransform.anchoredPosition = new Vector2(0, -screenHeight);
            LeanTween.moveAnchored(itemTransform, Vector2.zero, animationTime).setDelay(startDelay + indexDelay * currentIndex).setEaseOutCirc();
        }
    }
}
