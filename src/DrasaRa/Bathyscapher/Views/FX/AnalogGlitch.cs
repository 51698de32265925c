using UnityEngine;

namespace DrasaRa.Bathyscapher.Views.FX
{
    /// <summary>
    /// The analog glitch image effect of the camera; the renderer is not rebuilt, so it only holds
    /// the values it would draw with.
    /// </summary>
    public class AnalogGlitch : MonoBehaviour
    {
        [Range(0f, 1f)]
        public float scanLineJitter;

        [Range(0f, 1f)]
        public float colorDrift;
    }
}
