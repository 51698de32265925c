// Stand-in for the camera's analog glitch image effect: the renderer is not rebuilt, so it only holds the values it would draw with.
using UnityEngine;

namespace DrasaRa.Bathyscapher.Views.FX
{
    public class AnalogGlitch : MonoBehaviour
    {
        [Range(0f, 1f)]
        public float scanLineJitter;

        [Range(0f, 1f)]
        public float colorDrift;
    }
}
