using UnityEngine;

namespace DrasaRa.Bathyscapher.Presentation.UI.DropItems
{
    /// <summary>
    /// A coin dropped from a world position.
    /// </summary>
    public class SoftCurrencyDropItemData
    {
        public readonly Vector3 startPosition;

        public SoftCurrencyDropItemData(Vector3 startPosition)
        {
            this.startPosition = startPosition;
        }
    }
}
