using UnityEngine;

namespace DrasaRa.Common.CameraUtils
{
    public interface IScreenData
    {
        /// <summary>
        /// The screen size in UI units, e.g. 1080×1920.
        /// </summary>
        Vector2 ScreenSize { get; }
    }
}
