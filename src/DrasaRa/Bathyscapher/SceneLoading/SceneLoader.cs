using System.Collections.Generic;
using UnityEngine;

namespace DrasaRa.Bathyscapher.SceneLoading
{
    /// <summary>
    /// The loading screen: it stays up while any requester holds it.
    /// </summary>
    public class SceneLoader : MonoBehaviour
    {
        [SerializeField]
        private GameObject loaderView;

        private readonly HashSet<object> holders = new HashSet<object>();

        public void RequestHoldLoader(object requester)
        {
            holders.Add(requester);
            loaderView.SetActive(true);
        }

        /// <summary>
        /// The loader hides once the last holder releases it.
        /// </summary>
        public void RequestHideLoader(object requester)
        {
            holders.Remove(requester);
            if (holders.Count == 0)
            {
                loaderView.SetActive(false);
            }
        }
    }
}
