/*
 * Maps resource ids to sets of icons configured in the inspector and returns one of a set's UI
 * sprites at random.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DrasaRa.Bathyscapher.Views
{
    /// <summary>
    /// The icons of each resource.
    /// </summary>
    public class ResourceIconContainer : MonoBehaviour
    {
        [Serializable]
        public class ResourceIcons
        {
            public int resourceId;
            public List<Sprite> inUiSprites = new List<Sprite>();

            public Sprite GetRandomInUiSprite()
            {
                // With int bounds, Range excludes the maximum, so the index is always inside the
                // list; an empty list returns null.
                return inUiSprites.Count == 0 ? null : inUiSprites[UnityEngine.Random.Range(0, inUiSprites.Count)];
            }
        }

        [SerializeField]
        private List<ResourceIcons> icons = new List<ResourceIcons>();

        public bool TryGetResourceIcons(int resourceId, out ResourceIcons resourceIcons)
        {
            // When two entries share an id, the first one in the list is returned.
            resourceIcons = icons.Find(i => i.resourceId == resourceId);
            return resourceIcons != null;
        }
    }
}
