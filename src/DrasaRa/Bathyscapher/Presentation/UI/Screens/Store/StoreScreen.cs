namespace DrasaRa.Bathyscapher.Presentation.UI.Screens.Store
{
    /// <summary>
    /// The Store screen; ScreenSystem reuses one already queued in its layer.
    /// </summary>
    public class StoreScreen : Screen
    {
    }
}
