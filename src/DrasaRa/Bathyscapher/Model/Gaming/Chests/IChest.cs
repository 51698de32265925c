namespace DrasaRa.Bathyscapher.Model.Gaming.Chests
{
    /// <summary>
    /// A chest given to the player, shown by the chest reward screen.
    /// </summary>
    public interface IChest
    {
    }
}
