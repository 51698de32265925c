using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.UI.Screens
{
    /// <summary>
    /// Holds one screen prefab per type and instantiates it through the container.
    /// </summary>
    public class ScreenHub : MonoBehaviour, IScreenHub
    {
        [SerializeField]
        private List<Screen> prefabs = new List<Screen>();

        public Screen GetScreenByType(DiContainer container, ScreenType type)
        {
            Screen prefab = prefabs.Find(screen => screen.Type == type);
            if (prefab == null)
            {
                return null;
            }

            return container.InstantiatePrefabForComponent<Screen>(prefab);
        }
    }
}
