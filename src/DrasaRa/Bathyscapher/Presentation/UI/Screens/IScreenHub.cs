using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.UI.Screens
{
    public interface IScreenHub
    {
        /// <summary>
        /// Creates a new screen of the type with its dependencies injected, or returns null when
        /// the hub has no prefab for it.
        /// </summary>
        Screen GetScreenByType(DiContainer container, ScreenType type);
    }
}
