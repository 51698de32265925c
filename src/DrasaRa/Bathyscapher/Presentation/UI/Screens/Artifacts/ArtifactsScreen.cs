namespace DrasaRa.Bathyscapher.Presentation.UI.Screens.Artifacts
{
    /// <summary>
    /// The Artifacts screen; ScreenSystem reuses one already queued in its layer.
    /// </summary>
    public class ArtifactsScreen : Screen
    {
    }
}
