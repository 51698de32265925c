namespace DrasaRa.Bathyscapher.Model.Gaming.Chests
{
    /// <summary>
    /// A chest of soft currency.
    /// </summary>
    public class Chest : IChest
    {
        public readonly double gold;

        public Chest(double gold)
        {
            this.gold = gold;
        }
    }
}
