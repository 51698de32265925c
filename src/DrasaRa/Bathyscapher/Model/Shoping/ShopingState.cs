/*
 * Holds the player's soft and hard currency, chest keys and repair kits, which code in the same
 * assembly sets, and one subscription module that is created with the state and never replaced.
 */
namespace DrasaRa.Bathyscapher.Model.Shoping
{
    /// <summary>
    /// The player's wallet and subscription.
    /// </summary>
    public class ShopingState
    {
        public CurrencyAmount SoftCurrency { get; internal set; }

        public CurrencyAmount HardCurrency { get; internal set; }

        public long ChestKeys { get; internal set; }

        public long RepairKits { get; internal set; }

        public SubscriptionModule SubscriptionModule { get; } = new SubscriptionModule();
    }
}
