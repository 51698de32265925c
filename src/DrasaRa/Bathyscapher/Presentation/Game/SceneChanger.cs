using System.Collections.Generic;

namespace DrasaRa.Bathyscapher.Presentation.Game
{
    /// <summary>
    /// Changes between the ocean and the surface. Any registered blocker keeps the vessel from
    /// surfacing.
    /// </summary>
    public class SceneChanger
    {
        private readonly HashSet<object> surfacingBlockers = new HashSet<object>();

        public bool IsSurfacingBlocked => surfacingBlockers.Count > 0;

        /// <summary>
        /// Registering the same blocker twice keeps it once.
        /// </summary>
        public void RegisterSurfacingBlocker(object blocker)
        {
            surfacingBlockers.Add(blocker);
        }

        public void UnregisterSurfacingBlocker(object blocker)
        {
            surfacingBlockers.Remove(blocker);
        }
    }
}
