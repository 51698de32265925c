namespace DrasaRa.Bathyscapher.Model.LuckyWheel
{
    /// <summary>
    /// The lucky wheel. Part of the game state; nothing reads it beyond its type yet.
    /// </summary>
    public class LuckyWheelManager
    {
    }
}
