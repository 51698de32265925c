using System;
using System.IO;
using DrasaRa.Bathyscapher.Model.Clans;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using SimpleJSON;
using TorroLor;
using TorroLor.Clans;
using TorroLor.GameCore;
using TorroLor.GameCore.Features.BackPress;
using TorroLor.GameCore.Features.Clans;
using TorroLor.GameCore.Features.GameServer;
using TorroLor.GameCore.Features.Referals;
using TorroLor.Referals;
using UniRx;
using UnityEngine;

namespace DrasaRa.Bathyscapher
{
    /// <summary>
    /// The root of the scene: builds the game from the shipped configuration and the saves,
    /// registers the SDK features, runs the game each frame and saves it when the app pauses or
    /// quits.
    /// </summary>
    public class AppController : MonoBehaviour
    {
        private const string GameSaveFile = "game.json";
        private const string ClansSaveFile = "clans.json";

        [SerializeField]
        private ClanPanelPrefabs clanPanels = new ClanPanelPrefabs();

        private readonly ReactiveProperty<AppController> initialized = new ReactiveProperty<AppController>();
        private GameController gameController;
        private BackPressFeature backPressFeature;
        private ClansFeature clansFeature;
        private double pausedAt;

        /// <summary>
        /// Fires once the game is built, also to subscribers that come later.
        /// </summary>
        public IObservable<AppController> OnInitializeComplete => initialized.Where(app => app != null);

        /// <summary>
        /// Built on first use, so the installer can bind the managers before any Awake.
        /// </summary>
        public GameController GameController
        {
            get
            {
                if (gameController == null)
                {
                    Initialize();
                }
                return gameController;
            }
        }

        private void Initialize()
        {
            var configuration = GameConfiguration.Load();
            var server = configuration.Node["server"];

            backPressFeature = new BackPressFeature();
            BBGC.Features.Register(backPressFeature);

            // The paywall reads the clans feature when it is built, so clans come before the game.
            var clansConfiguration = new ClansConfiguration
            {
                Server = server["url"], Secret = server["secret"], ServerApiVersion = server["api_version"].AsInt,
                Panels = clanPanels
            };
            clansFeature = new ClansFeature(new ClanFullSettings(clansConfiguration,
                new ClanParams(configuration.Node["clans"]), null, null, null));
            BBGC.Features.Register(clansFeature);
            var clansSave = Read(ClansSaveFile);
            if (clansSave != null)
            {
                clansFeature.Core.InitState(clansSave);
            }

            var save = Read(GameSaveFile);
            gameController = new GameController(configuration, save);
            BBGC.Features.Register(new GameServerFeature(server["url"], server["secret"],
                gameController.PlayerProvider.Player));
            BBGC.Features.Register(new ReferalsFeature(new ReferalsProgram(server["url"], server["secret"],
                configuration.Node["referals"]["reward_per_invite"].AsDouble)));
            var adapter = new ClansGameAdapter(gameController.PlayerProvider, gameController.ShopingManager);
            clansFeature.Core.ConnectWithGame(adapter, adapter);
            // The saved state comes back initialized, so a registered player's clan and profile are read anew.
            if (clansFeature.Core.State.Registered)
            {
                clansFeature.Core.CheckCounters();
                gameController.PlayerProvider.UpdatePlayer();
            }

            if (save != null)
            {
                ReturnAfter(Chronometer.TimeModule.ActualTime - save[GameController.SavedAtKey].AsDouble);
            }
            initialized.Value = this;
        }

        private void Awake()
        {
            if (gameController == null)
            {
                Initialize();
            }
        }

        private void Update()
        {
            gameController.Tick(Time.deltaTime);
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                backPressFeature.BackPress();
            }
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                pausedAt = Chronometer.TimeModule.ActualTime;
                Save();
            }
            else if (pausedAt > 0)
            {
                ReturnAfter(Chronometer.TimeModule.ActualTime - pausedAt);
            }
        }

        private void OnApplicationQuit()
        {
            Save();
        }

        private void ReturnAfter(double seconds)
        {
            if (seconds > 0)
            {
                gameController.GamingManager.OfflineTick((float)seconds);
            }
        }

        private void Save()
        {
            File.WriteAllText(SavePath(GameSaveFile), gameController.ToJSON().ToString());
            File.WriteAllText(SavePath(ClansSaveFile), clansFeature.Core.ToJson().ToString());
        }

        private static JSONNode Read(string file)
        {
            var path = SavePath(file);
            return File.Exists(path) ? JSON.Parse(File.ReadAllText(path)) : null;
        }

        private static string SavePath(string file)
        {
            return Path.Combine(Application.persistentDataPath, file);
        }
    }
}
