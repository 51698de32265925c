namespace DrasaRa.Bathyscapher.Model.Gaming.Storaging
{
    /// <summary>
    /// The factory of the floating resources, which makes none here: part of the game state,
    /// and nothing reads it beyond its type.
    /// </summary>
    public class ResourceFactory
    {
    }
}
