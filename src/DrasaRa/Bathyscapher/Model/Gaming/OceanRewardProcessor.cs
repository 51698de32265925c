namespace DrasaRa.Bathyscapher.Model.Gaming
{
    /// <summary>
    /// The rewards found in the ocean. Part of the game state; nothing reads it beyond its type yet.
    /// </summary>
    public class OceanRewardProcessor
    {
    }
}
