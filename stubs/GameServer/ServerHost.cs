// Stand-in for the game's server: an HttpListener that checks the request signature and hands the JSON on to World.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    public sealed class ServerHost : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string secret;

        public ServerHost(string url, string secret)
        {
            listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
            this.secret = secret;
        }

        /// <summary>The in-memory data; a test may seed referral rewards through it.</summary>
        public World World { get; } = new World();

        public void Start()
        {
            listener.Start();
            Task.Run(Loop);
        }

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception e) { Reply(context, 500, new JsonObject { ["error"] = 500, ["message"] = e.Message }); }
            }
        }

        void Answer(HttpListenerContext context)
        {
            byte[] body;
            using (var ms = new MemoryStream()) { context.Request.InputStream.CopyTo(ms); body = ms.ToArray(); }
            if (!string.IsNullOrEmpty(secret))
            {
                string expected = Convert.ToHexString(HMACSHA256.HashData(Encoding.UTF8.GetBytes(secret), body));
                if (!string.Equals(expected, context.Request.Headers["X-Signature"], StringComparison.OrdinalIgnoreCase))
                {
                    Reply(context, 403, new JsonObject { ["error"] = 403, ["message"] = "bad signature" });
                    return;
                }
            }
            var request = body.Length > 0 ? JsonNode.Parse(body) as JsonObject : new JsonObject();
            string path = context.Request.Url.AbsolutePath.Trim('/');
            if (path.StartsWith("v1/")) path = path.Substring(3);
            JsonObject answer;
            lock (World) answer = World.Handle(path, context.Request.Headers["X-Player-Key"], request);
            Reply(context, answer == null ? 404 : 200, answer ?? new JsonObject { ["error"] = 404, ["message"] = "no such call: " + path });
        }

        static void Reply(HttpListenerContext context, int status, JsonObject json)
        {
            byte[] data = Encoding.UTF8.GetBytes(json.ToJsonString());
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }
    }
}
