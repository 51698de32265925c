namespace DrasaRa.Bathyscapher.Presentation.UI.Screens
{
    /// <summary>
    /// Screen layers. ScreenSystem uses the values as indices 0..2, and a higher layer is drawn
    /// above a lower one.
    /// </summary>
    public enum QueueType
    {
        Standart = 0,
        Extra = 1,
        Shop = 2
    }
}
