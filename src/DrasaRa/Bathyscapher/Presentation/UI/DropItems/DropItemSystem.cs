/*
 * Spawns a coin under this object at the drop's start position, moves it with LeanTween to the
 * wallet target and destroys it when it arrives.
 */
using UnityEngine;

namespace DrasaRa.Bathyscapher.Presentation.UI.DropItems
{
    /// <summary>
    /// Flies dropped coins from where they dropped to the wallet counter.
    /// </summary>
    public class DropItemSystem : MonoBehaviour
    {
        [SerializeField]
        private GameObject softCurrencyPrefab;
        [SerializeField]
        private Transform softCurrencyTarget;
        [SerializeField]
        private float flyTime = 0.5f;

        public void DropItem(SoftCurrencyDropItemData data)
        {
            GameObject coin = Instantiate(softCurrencyPrefab, transform);
            Vector3 start = data.startPosition;
            // The target's position is read once, so the coin does not follow a target that moves
            // during the flight.
            Vector3 end = softCurrencyTarget.position;
            coin.transform.position = start;

            // LeanTween drives r from 0 to 1 over flyTime seconds with a quadratic ease-in, and
            // Lerp turns r into a point on the straight line.
            LeanTween.value(coin, r => coin.transform.position = Vector3.Lerp(start, end, r), 0f, 1f, flyTime)
                .setEaseInQuad()
                .setOnComplete(() => Destroy(coin));
        }
    }
}
