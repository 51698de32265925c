namespace DrasaRa.Bathyscapher.Presentation.UI.Screens.LuckyWheel
{
    /// <summary>
    /// The LuckyWheel screen; ScreenSystem reuses one already queued in its layer.
    /// </summary>
    public class LuckyWheelScreen : Screen
    {
    }
}
