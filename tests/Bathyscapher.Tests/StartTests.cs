/*
 * Starts the whole app as a scene would, then checks injection, the running game, a pause that
 * saves and a restart that loads. Start keeps the GameObject inactive until the AppController,
 * installer, SceneContext and Probe are all added. Activation then lets SceneContext fill its
 * container from GameInstaller and inject the scripts. Each test points persistentDataPath at a
 * new temporary folder so saves don't carry over, and ends with PlayerLoop.Reset.
 */
using System.Collections.Generic;
using System.IO;
using DrasaRa.Bathyscapher;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Shoping;
using DrasaRa.Bathyscapher.Model.Tutorial;
using DrasaRa.Common;
using SimpleJSON;
using TorroLor.GameCore;
using TorroLor.GameCore.Features.BackPress;
using TorroLor.GameCore.Features.Clans;
using UniRx;
using UnityEngine;
using Xunit;
using Zenject;

namespace Bathyscapher.Tests
{
    /// <summary>The start as a scene holds it: an AppController, the installer and a script that injects.</summary>
    [Collection("Billing")]
    public class StartTests
    {
        private class Probe : MonoBehaviour
        {
            public object[] Got;

            [Inject]
            private void Inject(IGamingManager gaming, IShopingManager shop, TutorialManager tutorial, GlobalDiscreteTimer timer, AppController app)
            {
                // Keeps the five injected objects in parameter order, to compare with what the
                // game controller exposes.
                Got = new object[] { gaming, shop, tutorial, timer, app };
            }
        }

        private class Listener : IBackPressListener
        {
            public string Name;
            /// <summary>
            /// Whether OnBackPress reports the key as taken; the test expects a taken key not to
            /// reach earlier listeners.
            /// </summary>
            public bool Consume;
            public List<string> Log;

            public bool OnBackPress()
            {
                // The name goes into the shared log so the test can see the order in which
                // listeners were asked.
                Log.Add(Name);
                return Consume;
            }
        }

        private static AppController Start(out Probe probe)
        {
            // Starts from an empty player loop; the restart test calls Start a second time.
            PlayerLoop.Reset();
            var root = new GameObject("App");
            root.SetActive(false);
            var app = root.AddComponent<AppController>();
            // SceneContext looks up installers on its own GameObject, so GameInstaller goes on the
            // same root.
            root.AddComponent<GameInstaller>();
            root.AddComponent<SceneContext>();
            probe = root.AddComponent<Probe>();
            root.SetActive(true);
            // One 0.02 s frame lets the app finish starting.
            PlayerLoop.Step(0.02f);
            return app;
        }

        [Fact]
        public void StartInjectsTheGameRunsItAndAPauseAndRestartKeepsIt()
        {
            Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
            var app = Start(out var probe);
            var game = app.GameController;
            AppController seen = null;
            // Subscribing after startup still delivers the app at once, so completion is replayed
            // to late subscribers.
            app.OnInitializeComplete.Subscribe(a => seen = a);
            Assert.Same(app, seen);
            Assert.Equal(new object[] { game.GamingManager, game.ShopingManager, game.TutorialManager, game.DiscreteTimer, app }, probe.Got);

            int seconds = 0;
            game.DiscreteTimer.OnSecondPassed.Subscribe(_ => seconds++);
            // 3.5 s of frames give three whole seconds on the discrete timer, and the session time
            // counts the same three.
            PlayerLoop.Run(3.5f);
            Assert.Equal(3, seconds);
            Assert.Equal(3, game.GamingManager.State.CurrentSessionTime);
            double distance = game.GamingManager.Journey.Distance;
            Assert.True(distance > 0);
            game.ShopingManager.AddSoftCurrency(42);
            var soft = game.ShopingManager.CurrentSoftCurrency;
            var playerId = game.PlayerProvider.Player.Id;

            // Pausing writes game.json. Its saved-at time is then moved 600 s back to stand for an
            // absence, and the clan title in clans.json is edited; unpausing reports the absence
            // as offline info.
            PlayerLoop.SendPause(true);
            var path = Path.Combine(Application.persistentDataPath, "game.json");
            var save = JSON.Parse(File.ReadAllText(path));
            save[GameController.SavedAtKey] = save[GameController.SavedAtKey].AsDouble - 600;
            File.WriteAllText(path, save.ToString());
            var clansPath = Path.Combine(Application.persistentDataPath, "clans.json");
            var clans = JSON.Parse(File.ReadAllText(clansPath));
            clans["clan_title"] = "Deep";
            File.WriteAllText(clansPath, clans.ToString());
            PlayerLoop.SendPause(false);
            Assert.True(game.GamingManager.State.OfflineStatistic.HasOfflineInfo);

            // A second start over the same folder loads both files. The tests expect the clan
            // title, currency, player id, the earlier 3 s as total session time, and more distance
            // from the absence.
            game = Start(out _).GameController;
            Assert.Equal("Deep", BBGC.Features.GetFeature<ClansFeature>().Core.State.ClanTitle);
            Assert.Equal(soft, game.ShopingManager.CurrentSoftCurrency);
            Assert.Equal(playerId, game.PlayerProvider.Player.Id);
            Assert.Equal(3, game.GamingManager.State.TotalSessionTime);
            Assert.True(game.GamingManager.State.OfflineStatistic.HasOfflineInfo);
            Assert.True(game.GamingManager.Journey.Distance > distance);
            PlayerLoop.Reset();
        }

        [Fact]
        public void BackKeyGoesToTheLatestListenerUntilOneTakesIt()
        {
            Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
            Start(out _);
            var log = new List<string>();
            // Startup has registered the back-press feature.
            var backPress = BBGC.Features.GetFeature<BackPressFeature>();
            backPress.AddListener(new Listener { Name = "first", Consume = true, Log = log });
            var second = new Listener { Name = "second", Log = log };
            backPress.AddListener(second);
            // Removing a listener that was never added changes nothing.
            backPress.RemoveListener(new Listener());

            // The latest listener is asked first. "second" doesn't take the key, so it goes on to
            // "first", which does.
            Input.PressKey(KeyCode.Escape);
            PlayerLoop.Step(0.02f);
            Assert.Equal(new[] { "second", "first" }, log);

            second.Consume = true;
            // Once "second" takes the key, "first" is no longer asked.
            Input.PressKey(KeyCode.Escape);
            PlayerLoop.Step(0.02f);
            Assert.Equal(new[] { "second", "first", "second" }, log);
            PlayerLoop.Reset();
        }
    }
}
