/*
 * Keeps the configured licences by id and the set of bought ids restored from the save. A purchase
 * first checks the price against the wallet. When the wallet is short and an alerting provider
 * exists, the alert gets callbacks that re-enter the purchase methods. Otherwise the spend goes
 * straight to the shop, and only the shop's success callback marks the licence bought. ToJSON
 * writes the bought ids as an array, the same shape the constructor reads back.
 */
using System.Collections.Generic;
using DrasaRa.Bathyscapher.Model.Core.Providing;
using DrasaRa.Bathyscapher.Model.Saving;
using SimpleJSON;
using TorroLor;

namespace DrasaRa.Bathyscapher.Model.Gaming.Storaging
{
    /// <summary>
    /// Keeps the licences from the configuration and which of them are bought.
    /// </summary>
    public class Licensor : IEncodable
    {
        private readonly Dictionary<int, License> licenses = new Dictionary<int, License>();
        private readonly HashSet<int> bought = new HashSet<int>();
        private readonly IShopingProvider shop;
        private readonly IAlertingProvider alerting;

        /// <param name="alerting">Asked for the shop alert when the wallet is short; with none the purchase
        /// fails through onFail.</param>
        public Licensor(JSONNode node, IShopingProvider shop, JSONNode saveData, IAlertingProvider alerting)
        {
            this.shop = shop;
            this.alerting = alerting;
            foreach (JSONNode licenseNode in node.Children)
            {
                var license = new License(licenseNode);
                // A duplicate id in the configuration keeps the last licence read.
                licenses[license.Id] = license;
            }
            if (saveData != null)
            {
                // Saved ids are not checked against the configured licences, and the HashSet drops
                // repeats.
                foreach (JSONNode id in saveData.Children)
                    bought.Add(id.AsInt);
            }
        }

        public License GetLicenseById(int id)
        {
            License license;
            return licenses.TryGetValue(id, out license) ? license : null;
        }

        public bool IsBought(License license)
        {
            // A null licence, such as one GetLicenseById returned for an unknown id, counts as not
            // bought.
            return license != null && bought.Contains(license.Id);
        }

        public void BuyLicenseBySoftCurrency(int licenseId, Block onSuccess, FailBlock onFail = null)
        {
            License license = GetLicenseById(licenseId);
            // Unknown or already-bought licences return without calling either callback.
            if (license == null || IsBought(license))
                return;

            // Example: price 500 and balance 320 leave 180 missing, which goes to the alert
            // together with the hard price. The alert also gets a soft retry and a switch to hard
            // currency.
            CurrencyAmount missing = license.baseData.softPrice - shop.CurrentSoftCurrency;
            // The retry callbacks re-enter this method, so a top-up before the retry makes missing
            // non-positive and the spend path is taken.
            if (alerting != null && missing > 0)
                alerting.RequestNotEnoughSoftCurrencyAlert(missing, license.baseData.hardPrice,
                    () => BuyLicenseBySoftCurrency(licenseId, onSuccess, onFail),
                    () => BuyLicenseByHardCurrency(licenseId, onSuccess, onFail), onFail);
            else
                shop.SpendSoftCurrency(license.baseData.softPrice, () => OnBought(license, onSuccess), onFail);
        }

        public void BuyLicenseByHardCurrency(int licenseId, Block onSuccess, FailBlock onFail = null)
        {
            License license = GetLicenseById(licenseId);
            if (license == null || IsBought(license))
                return;

            // Same check in hard currency; this alert offers only a retry, since there is no
            // cheaper currency to switch to.
            CurrencyAmount missing = license.baseData.hardPrice - shop.CurrentHardCurrency;
            if (alerting != null && missing > 0)
                alerting.RequestNotEnoughHardCurrencyAlert(missing, () => BuyLicenseByHardCurrency(licenseId, onSuccess, onFail), onFail);
            else
                shop.SpendHardCurrency(license.baseData.hardPrice, () => OnBought(license, onSuccess), onFail);
        }

        JSONNode IEncodable.ToJSON()
        {
            var ids = new JSONArray();
            foreach (int id in bought)
                ids.Add(id);
            return ids;
        }

        private void OnBought(License license, Block onSuccess)
        {
            // Recorded only from the shop's success callback, so a failed spend leaves the licence
            // unbought; it persists only through ToJSON.
            bought.Add(license.Id);
            onSuccess.SafeInvoke();
        }
    }
}
