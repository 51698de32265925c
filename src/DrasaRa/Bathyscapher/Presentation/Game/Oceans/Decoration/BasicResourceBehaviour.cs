using System.Collections.Generic;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using UnityEngine;

namespace DrasaRa.Bathyscapher.Presentation.Game.Oceans.Decoration
{
    /// <summary>
    /// A floating resource: carries its pack until the vessel collects it, then shrinks away.
    /// </summary>
    [RequireComponent(typeof(ResourceSwiming))]
    public class BasicResourceBehaviour : MonoBehaviour
    {
        [SerializeField]
        private GameObject softRewardSign;
        [SerializeField]
        private float collectTime = 0.2f;

        public IDictionary<int, ResourceAmount> ResourcePack { get; set; }

        public ResourceSwiming Swiming => GetComponent<ResourceSwiming>();

        /// <summary>
        /// Shows the coin sign when the pack also gave soft currency, and is destroyed once it has
        /// shrunk.
        /// </summary>
        public void Collect(bool wasSoftReleased)
        {
            softRewardSign.SetActive(wasSoftReleased);
            LeanTween.cancel(gameObject);
            LeanTween.scale(gameObject, Vector3.forward, collectTime)
                .setEaseInQuad()
                .setOnComplete(() => Destroy(gameObject));
        }
    }
}
