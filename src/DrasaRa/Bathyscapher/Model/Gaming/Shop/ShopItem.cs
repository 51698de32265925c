/*
 * Reads one in-app product from configuration: its store name and the soft currency, hard
 * currency, chest keys and repair kits a purchase grants.
 */
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.Shop
{
    /// <summary>
    /// An in-app product and what a purchase of it gives.
    /// </summary>
    public class ShopItem
    {
        public readonly int id;
        public readonly string iapName;
        public readonly CurrencyAmount softCurrency;
        public readonly CurrencyAmount hardCurrency;
        public readonly long chestKeys;
        public readonly long repairKits;

        public ShopItem(JSONNode node)
        {
            id = node["id"].AsInt;
            // The store product name that ShopingManager sends to BillingStore and matches in
            // FindShopItemByIapName.
            iapName = node["iap"];
            // Read as doubles and converted to CurrencyAmount on assignment.
            softCurrency = node["soft"].AsDouble;
            hardCurrency = node["hard"].AsDouble;
            chestKeys = node["chest_keys"].AsLong;
            repairKits = node["repair_kits"].AsLong;
        }
    }
}
