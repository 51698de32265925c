using System;
using SimpleJSON;
using TorroLor;
using TorroLor.GameCore;
using TorroLor.GameCore.Features.GameServer;
using TorroLor.GameServer;
using TorroLor.SQBA.Utils;
using UniRx;

namespace DrasaRa.Bathyscapher.Model.Core.Providing
{
    /// <summary>
    /// The player of this device: an id made on the first start and kept in the save, validated
    /// once the game server answers with the player's profile.
    /// </summary>
    public class PlayerProvider : IPlayerProvider
    {
        private const string IdKey = "id";

        private readonly Subject<Null> onPlayerValidated = new Subject<Null>();

        public bool IsPlayerValidated { get; private set; }
        public LocalPlayer Player { get; }
        public IObservable<Null> OnPlayerValidated => onPlayerValidated;

        public PlayerProvider(JSONNode saveData)
        {
            string id = saveData[IdKey];
            Player = new LocalPlayer(string.IsNullOrEmpty(id) ? Guid.NewGuid().ToString("N") : id);
        }

        /// <summary>
        /// Reads the player's profile from the game server; a player the server does not know
        /// fails.
        /// </summary>
        public void UpdatePlayer(Block onSuccess = null, FailBlock onFail = null)
        {
            BBGC.Features.GetFeature<GameServerFeature>().GetProfiles(new[] { Player.Id }, profiles =>
            {
                foreach (JSONNode profile in profiles.Children)
                {
                    if (profile[IdKey].Value == Player.Id)
                    {
                        Player.Nickname = profile["nickname"];
                        Player.IconJson = profile["icon"];
                        Player.Country = profile["country"];
                        IsPlayerValidated = true;
                        onPlayerValidated.OnNext(null);
                        onSuccess.SafeInvoke();
                        return;
                    }
                }
                onFail.SafeInvoke((long)FailCode.Common, "The player is not registered");
            }, onFail);
        }

        public JSONNode ToJSON()
        {
            var node = new JSONObject();
            node[IdKey] = Player.Id;
            return node;
        }
    }
}
