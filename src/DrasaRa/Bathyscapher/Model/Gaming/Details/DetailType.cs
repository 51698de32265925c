namespace DrasaRa.Bathyscapher.Model.Gaming.Details
{
    /// <summary>
    /// The slot a detail is installed in; the real types are 0..count-1.
    /// </summary>
    public enum DetailType
    {
        None = -1,
        Engine = 0,
        Harvester = 1,
        Hold = 2,
        Magnet = 3
    }
}
