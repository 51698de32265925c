using System.Collections.Generic;
using System.Linq;
using DrasaRa.Bathyscapher.Model.Core.Providing;
using TorroLor;
using TorroLor.GameCore;
using TorroLor.GameCore.Features.CoreDefaults;
using TorroLor.GameCore.Features.GameServer;
using UnityEngine;
using AdditionalProps = TorroLor.GameCore.Features.CoreDefaults.Analytics.AdditionalProps;
using IAnalyticsAdapter = TorroLor.GameCore.Features.CoreDefaults.Analytics.IAnalyticsAdapter;

namespace DrasaRa.Bathyscapher.Model.Clans
{
    /// <summary>
    /// The game's side of the clans SDK: the player, the profile on the game server, the hard
    /// currency clans cost, and analytics events written to the log.
    /// </summary>
    public class ClansGameAdapter : IGameAdapter, IAnalyticsAdapter
    {
        private readonly IPlayerProvider playerProvider;
        private readonly IShopingProvider shopingProvider;

        public ClansGameAdapter(IPlayerProvider playerProvider, IShopingProvider shopingProvider)
        {
            this.playerProvider = playerProvider;
            this.shopingProvider = shopingProvider;
        }

        public string PlayerKey => playerProvider.Player.Id;

        public string PlayerId => playerProvider.Player.Id;

        public long Score => playerProvider.Player.Score;

        public void RegisterPlayer(string nickname, string iconJson, string country, Block onSuccess, FailBlock onFail)
        {
            BBGC.Features.GetFeature<GameServerFeature>().RegisterPlayer(nickname, iconJson, country, onSuccess, onFail);
        }

        public void UpdatePlayer(string nickname, string iconJson, string country, Block onSuccess, FailBlock onFail)
        {
            BBGC.Features.GetFeature<GameServerFeature>().UpdatePlayer(nickname, iconJson, country, onSuccess, onFail);
        }

        public void PrepareForSpendCurrency(PDouble cost, Block onSuccess, FailBlock onFail)
        {
            if (shopingProvider.CurrentHardCurrency >= cost)
            {
                onSuccess.SafeInvoke();
            }
            else
            {
                onFail.SafeInvoke((long)GameErrorCodes.NotEnoughMoney, "Not enough hard currency");
            }
        }

        public void SpendCurrency(PDouble cost, PlaceOfSpendResources place)
        {
            shopingProvider.SpendHardCurrency(cost);
        }

        public void AddCurrency(PDouble amount)
        {
            shopingProvider.AddHardCurrency(amount);
        }

        public void PostEvent(string eventName, Dictionary<string, object> data, AdditionalProps additionalProps = default(AdditionalProps))
        {
            Debug.Log("[Analytics] " + eventName + " " + string.Join(", ", data.Select(pair => pair.Key + "=" + pair.Value)));
        }

        public void AddUserProfileCounter(string attributeKey, double delta)
        {
            Debug.Log("[Analytics] profile " + attributeKey + " += " + delta);
        }
    }
}
