namespace DrasaRa.Bathyscapher.Model.Saving
{
    /// <summary>
    /// The game's save, as handed out by the providers repository.
    /// </summary>
    public interface ISaveProvider
    {
    }
}
