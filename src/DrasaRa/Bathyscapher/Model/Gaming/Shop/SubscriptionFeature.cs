namespace DrasaRa.Bathyscapher.Model.Gaming.Shop
{
    /// <summary>
    /// A perk of a subscription; EMPTY is none.
    /// </summary>
    public enum SubscriptionFeature
    {
        EMPTY,
        REPAIR_KIT,
        PARTIAL_SALE
    }
}
