namespace DrasaRa.Bathyscapher.Model.Rockets
{
    /// <summary>
    /// The rockets of the vessel. Part of the game state; nothing reads it beyond its type yet.
    /// </summary>
    public class RocketsProcessor
    {
    }
}
