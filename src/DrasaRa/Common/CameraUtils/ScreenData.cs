using UnityEngine;

namespace DrasaRa.Common.CameraUtils
{
    /// <summary>
    /// Sits on the root canvas, whose rect is the screen in UI units.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScreenData : MonoBehaviour, IScreenData
    {
        public Vector2 ScreenSize => GetComponent<RectTransform>().rect.size;
    }
}
