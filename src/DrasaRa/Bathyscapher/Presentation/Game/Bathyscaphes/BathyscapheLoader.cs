using UnityEngine;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes
{
    /// <summary>
    /// The loading indicator of a vessel view: shown while the view loads.
    /// </summary>
    public class BathyscapheLoader : MonoBehaviour
    {
        [SerializeField]
        private GameObject indicator;

        public void StartLoading()
        {
            indicator.SetActive(true);
        }

        public void EndLoading()
        {
            indicator.SetActive(false);
        }
    }
}
