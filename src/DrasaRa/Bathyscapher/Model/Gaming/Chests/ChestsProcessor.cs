namespace DrasaRa.Bathyscapher.Model.Gaming.Chests
{
    /// <summary>
    /// Makes chests, with the gold the effects add to them.
    /// </summary>
    public class ChestsProcessor
    {
        /// <summary>
        /// Effects add to this between PrepareForRecalculate and ApplyParameters.
        /// </summary>
        public float recalculatingGoldAdd;

        /// <summary>
        /// Share of gold added to every chest: 0.5 gives 50% more.
        /// </summary>
        public float GoldAdd { get; private set; }

        public void PrepareForRecalculate()
        {
            recalculatingGoldAdd = 0f;
        }

        public void ApplyParameters()
        {
            GoldAdd = recalculatingGoldAdd;
        }

        public Chest CreateChest(double gold)
        {
            return new Chest(gold * (1.0 + GoldAdd));
        }
    }
}
