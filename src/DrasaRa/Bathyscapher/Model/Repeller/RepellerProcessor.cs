namespace DrasaRa.Bathyscapher.Model.Repeller
{
    /// <summary>
    /// The repeller of the vessel. Part of the game state; nothing reads it beyond its type yet.
    /// </summary>
    public class RepellerProcessor
    {
    }
}
