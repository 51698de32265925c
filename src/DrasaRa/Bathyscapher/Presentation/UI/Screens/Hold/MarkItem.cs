using UnityEngine;
using UnityEngine.UI;

namespace DrasaRa.Bathyscapher.Presentation.UI.Screens.Hold
{
    /// <summary>
    /// A craft requirement mark on a hold row's bar, pooled by the adapter.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class MarkItem : MonoBehaviour
    {
        public Image markImage;

        public RectTransform RectTransform => GetComponent<RectTransform>();
    }
}
