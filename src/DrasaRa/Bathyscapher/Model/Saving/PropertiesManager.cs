namespace DrasaRa.Bathyscapher.Model.Saving
{
    /// <summary>
    /// The game's properties, as handed out by the providers repository.
    /// </summary>
    public class PropertiesManager
    {
    }
}
