namespace DrasaRa.Bathyscapher.Presentation.UI.Screens.Landing
{
    /// <summary>
    /// The Landing screen; ScreenSystem reuses one already queued in its layer.
    /// </summary>
    public class LandingScreen : Screen
    {
    }
}
