using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using DrasaRa.Bathyscapher;
using DrasaRa.Bathyscapher.Model.Clans;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Core.Providing;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Shoping;
using GameServer;
using SimpleJSON;
using TorroLor;
using TorroLor.Clans;
using TorroLor.Clans.Controller.Panels.Landing;
using TorroLor.Clans.Controller.Panels.PlayerRegister;
using TorroLor.Clans.Model;
using TorroLor.Clans.Model.Timeline;
using TorroLor.Clans.Networking;
using TorroLor.GameCore;
using TorroLor.GameCore.Features.Clans;
using TorroLor.GameCore.Features.CoreDefaults;
using TorroLor.GameCore.Features.GameServer;
using TorroLor.GameCore.Features.Referals;
using TorroLor.GameServer;
using TorroLor.Referals;
using UniRx;
using UnityEngine;
using Xunit;

namespace Bathyscapher.Tests
{
    /// <summary>ClanCore as ClansFeature creates it, against the game server stand-in on a free loopback port.</summary>
    [Collection("Billing")] // with the other tests that register BBGC features and run the frame loop
    public class ClansTests
    {
        /// <summary>
        /// The same secret goes to the server host, the clans configuration, the player's server
        /// feature and the mate's connection.
        /// </summary>
        const string Secret = "clans-test-secret";
        static readonly string Url;
        static readonly ServerHost Server;
        /// <summary>
        /// Player, shop, core and game adapter are static, so their state carries over from one
        /// test to the next within the run.
        /// </summary>
        static readonly TestPlayer Player = new TestPlayer();
        static readonly ShopingManager Shop = new ShopingManager(GameConfiguration.Load());
        static readonly ClanCore Core;
        static readonly GameServerFeature PlayerServer;
        static readonly ClansGameAdapter Game = new ClansGameAdapter(Player, Shop);

        static ClansTests()
        {
            // Binding to port 0 lets the OS pick a free port, and stopping the listener at once
            // frees that port so ServerHost can bind it.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/";
            socket.Stop();
            Server = new ServerHost(Url, Secret);
            Server.Start();

            var config = new ClansConfiguration { Server = Url, Secret = Secret };
            config.Panels.Landing = Prefab<LandingClanPanel>();
            config.Panels.PlayerRegister = Prefab<PlayerRegisterClanPanel>();
            // These costs are what the currency checks in ClanLifeRunsThroughTheServer subtract.
            var parameters = new ClanParams(JSON.Parse("{\"create_clan_cost\": 100, \"update_player_cost\": 10, \"update_clan_cost\": 50}"));
            PlayerServer = new GameServerFeature(Url, Secret, Player.Player);
            // ClanCore is one per process: drop one that another test may have made without a server.
            typeof(ClanCore).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            BBGC.Features.Register(new ClansFeature(new ClanFullSettings(config, parameters, null, null, null)));
            // Core is taken from the registered feature rather than built here, so it is the
            // instance ClansFeature set up with this configuration.
            Core = BBGC.Features.GetFeature<ClansFeature>().Core;
        }

        /// <summary>A game started by another test connects the same ClanCore to its own player and server: each test takes it back.</summary>
        public ClansTests()
        {
            // xUnit creates a fresh instance for each test, so this reset runs before every one of
            // them.
            BBGC.Features.Register(PlayerServer);
            // Reloads the state from a snapshot holding only a status, which undoes any
            // registration or clan membership an earlier test left in the shared core.
            Core.InitState(JSON.Parse("{\"status\": 3}"));
            Core.ConnectWithGame(Game, Game);
        }

        [Fact]
        public void ClanLifeRunsThroughTheServer()
        {
            // Empties and refills the shared shop so the balance starts at exactly 500, whatever
            // earlier tests spent or earned.
            Shop.SpendHardCurrency(Shop.CurrentHardCurrency);
            Shop.AddHardCurrency(500);
            Ok((s, f) => Core.RegisterPlayer("Captain", null, "DE", s, f));
            Assert.True(Core.State.Initialized);
            Ok((s, f) => Core.UpdatePlayerRequest("Skipper", null, "DE", s, f));
            Assert.Equal("Skipper", Player.Player.Nickname);
            Ok((s, f) => Core.CreateClanRequest(new ClanEdit { title = "Deep Divers", country = "DE" }, s, f));
            // Starting from 500, updating the player costs 10 and creating the clan costs 100,
            // leaving 390; registering took nothing.
            Assert.Equal(390, Hard);
            Assert.Equal(ClanRole.Administrator, Core.State.User.Role);
            Ok((s, f) => Core.SwitchPushes(true, s, f));
            Assert.True(Core.State.User.PushesEnabled);
            string clanId = Core.State.Clan.Id;

            // This is a second client, acting for player p2 on the same server, that plays the
            // other clan member.
            var mate = new ServerConnection(Url, Secret, 1);
            mate.PlayerKeyAcquired("p2");
            // Registers p2 under the nickname Mate, which the profile cache returns after
            // validation.
            Ok((s, f) => new GameServerFeature(Url, Secret, new LocalPlayer("p2")).RegisterPlayer("Mate", null, "DE", s, f));
            Assert.True(Get<NetworkSuccessAnswer>((s, f) => mate.JoinToClan("p2", clanId, 5, s, f)).success);
            // Validate refreshes the core's state from the server, and that refresh brings in
            // Mate's profile and the pending join request.
            Ok(Core.Validate);
            Assert.Equal("Mate", Core.State.ProfileCache.GetProfile("p2").nickname);
            Assert.Equal(1, Core.State.JoinRequestsCount);
            Assert.Equal("p2", Get<ClanUser[]>(Core.GetIncomingPlayers).Single().Id);
            // Two promotions and one demotion leave p2 one step above the pending request, at
            // Member, with no join requests left.
            Ok((s, f) => Core.PromotePlayer("p2", s, f));
            Ok((s, f) => Core.PromotePlayer("p2", s, f));
            Ok((s, f) => Core.DemotePlayer("p2", s, f));
            Assert.Equal((ClanRole.Member, 0), (Core.State.Clan.GetUser("p2").Role, Core.State.JoinRequestsCount));
            Ok((s, f) => Core.UpdateClanRequest(new ClanEdit { title = "Deeper Divers", country = "DE" }, s, f));
            // An empty title is refused with code 400, and the next check shows no charge for it:
            // 390 minus 50 for the one good update gives 340.
            Assert.Equal(400, Fails((s, f) => Core.UpdateClanRequest(new ClanEdit { title = "" }, s, f)));
            Assert.Equal((340, "Deeper Divers"), (Hard, Core.State.Clan.Title));
            Ok((s, f) => Core.KickFromClan("p2", s, f));
            Assert.Null(Core.State.Clan.GetUser("p2"));
            // Asked from p2's side, the server reports the kick, who made it and the clan's title
            // at that time.
            var kicked = Get<ClanUserAnswer>((s, f) => mate.GetClanUser("p2", "p2", s, f));
            Assert.Equal((UserStatus.Kicked, "p1", "Deeper Divers"), (kicked.status, kicked.kickerId, kicked.clanTitle));
            // UpdateScore sends the score it reads from the test player.
            Player.Player.Score = 70;
            Ok(Core.UpdateScore);
            Assert.Equal(70, Core.State.Clan.Score);

            // A restart from saves whose clans state is initialized, a join request having come meanwhile; while the start
            // reads it, the base directory holds a Resources folder with the shipped configuration pointed at this server.
            Assert.True(Get<NetworkSuccessAnswer>((s, f) => mate.JoinToClan("p2", clanId, 5, s, f)).success);
            // A new temporary folder keeps this restart's save files apart from other runs.
            Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
            var shipped = GameConfiguration.Load().Node;
            (shipped["server"]["url"], shipped["server"]["secret"]) = (Url, Secret);
            Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Resources"));
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "Resources", "GameConfiguration.json"), shipped.ToString());
            // clans.json holds the core's current state, so the restarted game starts already
            // inside the clan.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "clans.json"), Core.ToJson().ToString());
            // saved_at is the chronometer's current time, and the saved journey distance of 120.7
            // is what the wait below expects to see as a clan score of 120.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "game.json"), "{\"saved_at\": " + (long)Chronometer.TimeModule.ActualTime +
                ", \"player\": {\"id\": \"p1\"}, \"gaming\": {\"jrn\": {\"dstnc\": 120.7}}}");
            // The base directory is redirected only while AppController starts and is cleared
            // right after, so later code resolves the usual base directory again.
            AppContext.SetData("APP_CONTEXT_BASE_DIRECTORY", Application.persistentDataPath);
            var game = new GameObject("App").AddComponent<AppController>().GameController;
            AppContext.SetData("APP_CONTEXT_BASE_DIRECTORY", null);
            // The restarted game loads asynchronously, so the loop runs until the second join
            // request, the saved distance as score and the player's country have all arrived.
            Assert.True(PlayerLoop.RunUntil(() => Core.State.JoinRequestsCount == 1 && Core.State.Clan.Score == 120 && game.PlayerProvider.Player.Country == "DE"));
            Assert.Equal("Skipper", game.PlayerProvider.Player.Nickname);
            // The reward goes into the restarted game's own shop, which ends at 40, not into the
            // test's Shop.
            Server.World.AddReferral("p1", "friend-2", 2);
            Assert.Equal(2, Get<RewardTakeAnswer>((s, f) => Core.TakeInviteReward(new RewardedItem("friend-2"), s, f)).rewardCount);
            Assert.Equal(40, (double)game.ShopingManager.CurrentHardCurrency);
            // Takes the core back from the restarted game for the rest of the test.
            BBGC.Features.Register(PlayerServer);
            Core.ConnectWithGame(Game, Game);

            Get<NetworkSuccessAnswer>((s, f) => Core.SendMessage("Hello, divers", s, f));
            var feed = Get<List<FeedItem>>((s, f) => Core.GetTimeline(1, s, f));
            Assert.Equal("Hello, divers", feed[0].text);
            // Reading the timeline records the newest item's id as the last one seen.
            Assert.Equal(feed[0].id, Core.State.LastFeedItemId);

            Assert.Equal(1, Get<TopResponse>((s, f) => Core.GetWorldTop(1, s, f)).ownPlace);
            Assert.Contains(Get<TopResponse>((s, f) => Core.GetLocalTop(1, "DE", s, f)).clans, c => c.Id == clanId);
            Assert.Empty(Get<TopResponse>((s, f) => Core.GetLocalTop(1, "FR", s, f)).clans);
            // A lowercase part of the title is enough to find Deeper Divers.
            Assert.Equal(clanId, Get<List<Clan>>((s, f) => Core.SearchClan(new ClanSearch { title = "divers" }, 1, s, f)).Single().Id);

            Ok(Core.DeleteClan);
            // The administrator who deleted the clan sees it as disbanded by p1.
            Assert.Equal((UserStatus.ClanDisbanded, "p1", "Deeper Divers"), (Core.State.UserStatus, Core.State.KickerId, Core.State.ClanTitle));
            Assert.Null(Core.State.Clan);
            // The mate's new open clan is then the only one that both the newbies top and the
            // recommendations return.
            var mates = Get<Clan>((s, f) => mate.CreateClan(new ClanEdit { title = "Mates", isOpen = true }, s, f));
            Assert.Equal(mates.Id, Get<TopResponse>((s, f) => Core.GetNewbiesTop(1, s, f)).clans.Single().Id);
            Assert.Equal(mates.Id, Get<TopResponse>(Core.GetRecommendedClans).clans.Single().Id);
            Ok((s, f) => Core.JoinClan(mates, s, f));
            // Joining the open clan makes p1 a plain member beside p2, two users in all.
            Assert.Equal((ClanRole.Member, 2), (Core.State.User.Role, Core.State.Clan.Users.Count));
            Ok(Core.LeaveClan);
            Assert.Equal(UserStatus.Left, Core.State.UserStatus);
            Ok((s, f) => Core.CreateClanRequest(new ClanEdit { title = "Solo" }, s, f));
            // Leaving costs nothing to check here, but the creation before it charges the shared
            // shop again.
            Ok(Core.LeaveClan); // an administrator leaving disbands
            Assert.Equal((UserStatus.ClanDisbanded, "Solo"), (Core.State.UserStatus, Core.State.ClanTitle));
        }

        [Fact]
        public void InviteRewardIsTakenOnceAndAddsCurrency()
        {
            Server.World.AddReferral("p1", "friend-1", 2);
            BBGC.Features.Register(new ReferalsFeature(new ReferalsProgram(Url, Secret, 25)));
            Shop.SpendHardCurrency(Shop.CurrentHardCurrency);
            // With the shop emptied first, two rewards at 25 each from the program registered
            // above give exactly 50.
            Assert.Equal(2, Get<RewardTakeAnswer>((s, f) => Core.TakeInviteReward(new RewardedItem("friend-1"), s, f)).rewardCount);
            Assert.Equal(50, Hard);
            // A second take of the same friend's reward is refused with code 30; a => s() drops
            // the typed answer so the call fits Fails.
            Assert.Equal(30, Fails((s, f) => Core.TakeInviteReward(new RewardedItem("friend-1"), a => s(), f)));
        }

        [Fact]
        public void RefusalsFailWithoutARequestAndAStaleMembershipIsInvalidated()
        {
            var refused = new List<string>();
            // Each refusal records its reason, and the success callbacks are null because none of
            // these calls may succeed.
            FailBlock No(string what) => (c, m) => refused.Add(what);
            // The constructor's snapshot is unregistered and has no clan, so every call down to
            // the InitState below is refused on that ground.
            Core.UpdatePlayerRequest("x", null, null, null, No("not registered"));
            Core.GetClan(null, null, No("null clan"));
            Core.JoinClan(null, null, No("null clan"));
            Core.LeaveClan(null, No("not in a clan"));
            Core.SwitchPushes(true, null, No("not in a clan"));
            Core.GetTimeline(1, null, No("not in a clan"));
            // Registered but with no clan, so creating a clan gets as far as the cost check, which
            // the emptied shop fails.
            Core.InitState(JSON.Parse("{\"registered\": true, \"status\": 3}"));
            Shop.SpendHardCurrency(Shop.CurrentHardCurrency);
            Core.CreateClanRequest(new ClanEdit { title = "Poor" }, null, (c, m) => refused.Add(c == (long)GameErrorCodes.NotEnoughMoney ? "no money" : m));

            // The local state claims a membership in clan c9 with p1 as its only user.
            Core.InitState(JSON.Parse("{\"registered\": true, \"validated\": true, \"status\": 0, \"user\": {\"id\": \"p1\", \"clan_id\": \"c9\", \"role\": 1}, " +
                "\"clan\": {\"id\": \"c9\", \"title\": \"T\", \"users\": [{\"id\": \"p1\", \"clan_id\": \"c9\", \"role\": 1}]}}"));
            Core.SendMessage("", null, No("empty message"));
            Core.CreateClanRequest(new ClanEdit { title = "Other" }, null, No("in a clan"));
            Core.PromotePlayer("p2", null, No("not a moderator"));
            Core.KickFromClan("p2", null, No("not a moderator"));
            Core.GetIncomingPlayers(null, No("not a moderator"));
            Core.DeleteClan(null, No("not an administrator"));
            // This is counted without running the frame loop, so all 13 refusals must arrive
            // synchronously: six before the first InitState, the poor creation, and six made while
            // in the clan.
            Assert.Equal(13, refused.Count);
            Assert.Contains("no money", refused);
            Assert.Equal(21, Fails((s, f) => Core.GetTimeline(1, items => s(), f))); // the server knows no clan c9
            // The failed request also turns Validated off, though the snapshot had it on.
            Assert.False(Core.State.Validated);
        }

        [Fact]
        public void StateIsSavedAndRestored()
        {
            // The snapshot covers the saved fields, with a second user p3 in the clan besides p1.
            var state = new State();
            state.FromJson(JSON.Parse("{\"registered\": true, \"initialized\": true, \"validated\": true, \"status\": 0, \"last_feed\": 7, \"unread\": 2, " +
                "\"user\": {\"id\": \"p1\", \"clan_id\": \"c1\", \"role\": 2, \"pushes\": true}, \"clan_icon\": {\"type\": 0, \"index\": 3}, " +
                "\"clan\": {\"id\": \"c1\", \"title\": \"T\", \"score\": 40, \"users\": [{\"id\": \"p1\", \"role\": 2}, {\"id\": \"p3\", \"role\": 0}]}}"));
            Assert.True(state.IsUserInClan);
            // The JSON carries no join-request count, so this 1 is derived from the loaded clan's
            // users.
            Assert.Equal(1, state.JoinRequestsCount);
            var restored = new State();
            restored.FromJson(JSON.Parse(state.ToJson().ToString()));
            // Saving the restored state yields the same JSON as the original, so loading neither
            // loses nor alters a field.
            Assert.Equal(state.ToJson().ToString(), restored.ToJson().ToString());
            // The L suffixes give the expected tuple long members, so its type matches the tuple
            // built from the state.
            Assert.Equal((true, 7L, 2L, 40L), (restored.Validated, restored.LastFeedItemId, restored.UnreadedMessageCount, restored.Clan.Score));
        }

        [Fact]
        public void ShowOpensThePanelOfTheRegistrationStateAndPausesThePaywall()
        {
            // Passing typeof(RectTransform) replaces the default Transform, so GetComponent finds
            // a RectTransform to pass to Show.
            var root = new GameObject("root", typeof(RectTransform)).GetComponent<RectTransform>();
            var shown = new List<bool>();
            // Disposing the subscription when the block ends stops later Show calls from adding to
            // the list.
            using (Core.OnClansShowStateChanged.Subscribe(shown.Add))
            {
                // The state from the constructor is unregistered, so Show opens the player
                // registration panel.
                Core.Show(root);
                root.GetComponentInChildren<PlayerRegisterClanPanel>().Close();
                // Registered and initialized, so the next Show opens the landing panel instead.
                Core.InitState(JSON.Parse("{\"status\": 3, \"registered\": true, \"initialized\": true}"));
                Core.Show(root);
                // Ticks while the clans screen is shown are not counted: the first 5 seconds are
                // lost, and only the 5 after closing reach SessionTimer.
                var paywall = new PaywallProcessor(null, null, new PaywallProcessor.Base(GameConfiguration.Load().Node["paywall"]), null);
                paywall.Tick(5, false);
                root.GetComponentInChildren<LandingClanPanel>().Close();
                paywall.Tick(5, false);
                Assert.Equal(5, paywall.SessionTimer);
            }
            // The leading false arrives on subscribing, before any Show; after that each Show adds
            // true and each Close adds false.
            Assert.Equal(new[] { false, true, false, true, false }, shown);
        }

        static T Prefab<T>() where T : Component => UiScene.Build<T>(typeof(T).Name);

        /// <summary>
        /// Runs the call and pumps the frame loop until either callback has fired. Success yields 0
        /// and failure yields the callback's code, and the test fails if RunUntil reports false
        /// first.
        /// </summary>
        static long Fails(Action<Block, FailBlock> call)
        {
            long? code = null;
            call(() => code = 0, (c, m) => code = c);
            Assert.True(PlayerLoop.RunUntil(() => code != null));
            return code.Value;
        }

        /// <summary>
        /// Success is the 0 that Fails returns, so any failure code fails the assertion.
        /// </summary>
        static void Ok(Action<Block, FailBlock> call) => Assert.Equal(0, Fails(call));

        /// <summary>
        /// Adapts a typed success callback: it stores the answer, then signals success so Ok sees
        /// 0.
        /// </summary>
        static T Get<T>(Action<Block<T>, FailBlock> call)
        {
            T result = default(T);
            Ok((s, f) => call(answer => { result = answer; s(); }, f));
            return result;
        }

        /// <summary>
        /// The balance is read as a double so the checks can compare it with plain number literals.
        /// </summary>
        static double Hard => (double)Shop.CurrentHardCurrency;

        /// <summary>
        /// This player provider always reports itself validated as player p1, and its
        /// OnPlayerValidated subject is never fed.
        /// </summary>
        class TestPlayer : IPlayerProvider
        {
            public bool IsPlayerValidated => true;
            public LocalPlayer Player { get; } = new LocalPlayer("p1");
            public IObservable<Null> OnPlayerValidated { get; } = new Subject<Null>();
            /// <summary>
            /// Reports success at once without sending any request.
            /// </summary>
            public void UpdatePlayer(Block onSuccess = null, FailBlock onFail = null) => onSuccess.SafeInvoke();
        }
    }
}
