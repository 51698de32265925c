namespace DrasaRa.Bathyscapher.Model.Gaming.Storaging
{
    /// <summary>
    /// Makes the floating resources. Part of the game state; nothing reads it beyond its type yet.
    /// </summary>
    public class ResourceFactory
    {
    }
}
