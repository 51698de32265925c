// Stand-in for the game's server: starts the in-memory server on a loopback URL until Enter or Ctrl+C.
using System;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        /// <summary>Arguments: the URL (else GAME_SERVER_URL) and the shared secret (else GAME_SERVER_SECRET),
        /// or the game's configuration file, whose "server" section gives both.</summary>
        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            string secret = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_SERVER_SECRET");
            if (url != null && url.EndsWith(".json"))
            {
                var server = JsonNode.Parse(File.ReadAllText(url))["server"];
                url = (string)server["url"];
                secret = (string)server["secret"];
            }
            if (string.IsNullOrEmpty(url))
            {
                Console.Error.WriteLine("usage: GameServer <loopback url, e.g. http://127.0.0.1:5080/> [secret] | <GameConfiguration.json>");
                return;
            }
            using (var host = new ServerHost(url, secret))
            {
                host.Start();
                Console.WriteLine("Game server stand-in on " + url);
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                if (!Console.IsInputRedirected) new Thread(() => { Console.ReadLine(); stop.Set(); }) { IsBackground = true }.Start();
                stop.Wait();
            }
        }
    }
}
