namespace DrasaRa.Bathyscapher.Presentation.UI.Screens.Hold
{
    /// <summary>
    /// The hold screen; its list is a HoldInfiniteAdapter among its children.
    /// </summary>
    public class HoldScreen : Screen
    {
    }
}
