namespace DrasaRa.Bathyscapher.Presentation.UI.Screens.OxygenPumping
{
    /// <summary>
    /// The OxygenPumping screen; ScreenSystem reuses one already queued in its layer.
    /// </summary>
    public class OxygenPumpingScreen : Screen
    {
    }
}
