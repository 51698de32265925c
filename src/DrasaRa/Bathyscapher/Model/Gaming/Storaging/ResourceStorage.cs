/*
 * Keeps the hold's resources, capped by a capacity from configuration, and turns them into soft
 * currency. Resource definitions are indexed by id. The save restores each resource's amount and
 * the licensor's bought set. Packs are clamped to the free space, and each resource seen for the
 * first time is announced. Sales need a bought licence and are priced by the licence's sell price
 * times a per-resource multiplier. Multipliers and the tap reward coefficient follow a two-phase
 * update: PrepareForRecalculate resets the recalc values, effects write them, and ApplyParameters
 * makes them live.
 */
using System;
using System.Collections.Generic;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Core.Providing;
using DrasaRa.Bathyscapher.Model.Saving;
using SimpleJSON;
using TorroLor;
using UniRx;

namespace DrasaRa.Bathyscapher.Model.Gaming.Storaging
{
    /// <summary>
    /// The vessel's hold: stores resources up to its capacity and sells them for soft currency.
    /// </summary>
    public class ResourceStorage : IEncodable
    {
        private const string resourcesKey = "rsrcs";
        private const string licensorKey = "lcnsr";

        /// <summary>
        /// Configuration node per resource id; the resources list holds only the resources actually
        /// obtained.
        /// </summary>
        private readonly Dictionary<int, JSONNode> resourcesData = new Dictionary<int, JSONNode>();
        private readonly List<Resource> resources = new List<Resource>();
        private readonly Subject<Resource> onNewResource = new Subject<Resource>();
        private readonly IShopingProvider shop;
        /// <summary>
        /// Fraction of a resource sold by a partial sale.
        /// </summary>
        private readonly double partialSaleShare;

        /// <summary>
        /// Live multipliers read by pricing, next to the ones being rebuilt; ApplyParameters swaps
        /// the reference instead of copying.
        /// </summary>
        private Dictionary<int, float> sellMultipliers = new Dictionary<int, float>();
        private Dictionary<int, float> recalcSellMultipliers = new Dictionary<int, float>();
        /// <summary>
        /// Starts at 0, so TryGiveSoftRewardForPack pays nothing until ApplyParameters first runs.
        /// </summary>
        private float rewardCoefficient;

        public Licensor Licensor { get; }

        /// <summary>
        /// The resources the hold ever had, in order of arrival.
        /// </summary>
        public IReadOnlyList<Resource> Resources => resources;

        public ResourceAmount Capacity { get; }

        public ResourceAmount TotalAmount
        {
            get
            {
                // Recomputed on every read by walking the list; AddResourcePack reads it once per
                // pack entry.
                ResourceAmount total = ResourceAmount.zero;
                foreach (Resource resource in resources)
                    total += resource.Amount;
                return total;
            }
        }

        /// <summary>
        /// A hold filled with fractional amounts can fall a rounding error short of the capacity.
        /// </summary>
        public bool IsFull => (double)(Capacity - TotalAmount) < 1e-9;

        /// <summary>
        /// Fires once for each resource the hold never had before.
        /// </summary>
        public IObservable<Resource> OnNewResource => onNewResource;

        /// <summary>
        /// Gold-for-tap coefficient being recalculated; effects add to it.
        /// </summary>
        public float RewardCoefficientRecalc { get; set; }

        public ResourceStorage(GameConfiguration configuration, IShopingProvider shop, JSONNode saveData,
            IAlertingProvider alerting = null)
        {
            this.shop = shop;
            JSONNode node = configuration.Node;
            Capacity = node["storage"]["capacity"].AsDouble;
            partialSaleShare = node["storage"]["partial_sale"].AsDouble;
            foreach (JSONNode resourceNode in node["resources"].Children)
                resourcesData[resourceNode["id"].AsInt] = resourceNode;
            // Created before the early return so a licensor exists with or without a save.
            Licensor = new Licensor(node["licenses"], shop, saveData != null ? saveData[licensorKey] : null, alerting);
            if (saveData == null)
                return;
            // Keys are resource ids as strings. int.Parse throws on a non-numeric key, and an id
            // absent from configuration throws KeyNotFoundException.
            foreach (string id in saveData[resourcesKey].Keys)
            {
                // Restored resources go straight into the list, so OnNewResource does not fire for
                // them.
                var resource = new Resource(resourcesData[int.Parse(id)]);
                resource.Amount = saveData[resourcesKey][id].AsDouble;
                resources.Add(resource);
            }
        }

        public ResourceAmount GetResourceAmount(int resourceId)
        {
            Resource resource = Find(resourceId);
            return resource != null ? resource.Amount : ResourceAmount.zero;
        }

        /// <summary>
        /// Adds the pack in its order until the hold is full; the rest is lost.
        /// </summary>
        public void AddResourcePack(IDictionary<int, ResourceAmount> pack)
        {
            foreach (KeyValuePair<int, ResourceAmount> pair in pack)
            {
                // Free space is recomputed per entry. Example: capacity 100, total 90, pack {1: 6,
                // 2: 8} adds 6, then only 4 of the 8.
                ResourceAmount free = Capacity - TotalAmount;
                ResourceAmount amount = pair.Value <= free ? pair.Value : free;
                // Skips ids missing from the configuration and non-positive amounts, which
                // includes every entry once the hold is full.
                if (amount <= ResourceAmount.zero || !resourcesData.ContainsKey(pair.Key))
                    continue;

                Resource resource = Find(pair.Key);
                if (resource == null)
                {
                    resource = new Resource(resourcesData[pair.Key]);
                    resources.Add(resource);
                    // The event fires before this pack's amount is added, so a subscriber reading
                    // Amount does not see it yet.
                    onNewResource.OnNext(resource);
                }
                resource.Amount += amount;
            }
        }

        /// <summary>
        /// Pays the pack's configured tap reward scaled by the gold-for-tap coefficient.
        /// </summary>
        /// <returns>Whether any soft currency was paid.</returns>
        public bool TryGiveSoftRewardForPack(IDictionary<int, ResourceAmount> pack)
        {
            // Sums amount × tap_reward × coefficient over known ids, e.g. 2.5 units at tap_reward
            // 4 with coefficient 1.5 gives 15.
            double reward = 0;
            JSONNode resourceNode;
            foreach (KeyValuePair<int, ResourceAmount> pair in pack)
            {
                if (resourcesData.TryGetValue(pair.Key, out resourceNode))
                    reward += (double)pair.Value * resourceNode["tap_reward"].AsDouble * rewardCoefficient;
            }

            // A zero coefficient or a pack of unknown ids ends here without touching the wallet.
            if (reward <= 0)
                return false;

            shop.AddSoftCurrency(reward);
            return true;
        }

        public void TakeoutResource(int resourceId, ResourceAmount amount)
        {
            Resource resource = Find(resourceId);
            if (resource == null)
                return;

            // Taking more than is held leaves zero; the resource stays in the list, and an unknown
            // id changes nothing.
            resource.Amount = amount <= resource.Amount ? resource.Amount - amount : ResourceAmount.zero;
        }

        public CurrencyAmount GetSellResourcePrice(License license, int resourceId, ResourceAmount amount)
        {
            // Uses the live multiplier, 1 when unset, e.g. 10 units × sell price 3 × 1.2 gives 36;
            // whether the licence is bought is not checked here.
            return (double)amount * license.baseData.sellPrice * GetSellMultiplier(sellMultipliers, resourceId);
        }

        /// <summary>
        /// Sells the whole amount, or the configured partial share, of a resource whose licence is
        /// bought.
        /// </summary>
        public void SellResource(int resourceId, bool partial, Block onComplete)
        {
            Resource resource = Find(resourceId);
            if (resource == null)
                return;

            License license = Licensor.GetLicenseById(resource.LicenseId);
            // An unknown resource or an unbought licence returns without calling onComplete.
            if (!Licensor.IsBought(license))
                return;

            // Example: 40 held with share 0.25 sells 10 and leaves 30.
            ResourceAmount amount = partial ? resource.Amount * partialSaleShare : resource.Amount;
            CurrencyAmount price = GetSellResourcePrice(license, resourceId, amount);
            // The amount is removed and paid without asking the shop whether the sale may happen.
            resource.Amount -= amount;
            shop.AddSoftCurrency(price);
            onComplete.SafeInvoke();
        }

        public float GetRecalcSellMultiplierForResource(int resourceId)
        {
            // Reads the multiplier being rebuilt, not the live one.
            return GetSellMultiplier(recalcSellMultipliers, resourceId);
        }

        public void SetRecalcSellMultiplierForResource(int resourceId, float multiplier)
        {
            recalcSellMultipliers[resourceId] = multiplier;
        }

        public void PrepareForRecalculate()
        {
            RewardCoefficientRecalc = 0;
            // A new dictionary, not Clear, because after ApplyParameters both fields share one
            // instance and clearing would wipe the live multipliers.
            recalcSellMultipliers = new Dictionary<int, float>();
        }

        public void ApplyParameters()
        {
            rewardCoefficient = RewardCoefficientRecalc;
            // Both fields now point to the same dictionary, so setting a recalc multiplier before
            // the next PrepareForRecalculate also changes live prices.
            sellMultipliers = recalcSellMultipliers;
        }

        JSONNode IEncodable.ToJSON()
        {
            // Keyed by the id as a string to match the int.Parse on load; resources at zero are
            // still written.
            var amounts = new JSONObject();
            foreach (Resource resource in resources)
                amounts[resource.Id.ToString()] = (double)resource.Amount;
            return new JSONObject
            {
                [resourcesKey] = amounts,
                [licensorKey] = ((IEncodable)Licensor).ToJSON()
            };
        }

        private static float GetSellMultiplier(Dictionary<int, float> multipliers, int resourceId)
        {
            float multiplier;
            // A missing entry gives 1, which leaves the price unchanged.
            return multipliers.TryGetValue(resourceId, out multiplier) ? multiplier : 1f;
        }

        private Resource Find(int resourceId)
        {
            // Linear search returning the first resource with this id, or null.
            return resources.Find(r => r.Id == resourceId);
        }
    }
}
