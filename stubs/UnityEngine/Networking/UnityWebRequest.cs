// Stand-in for Unity's engine (UnityEngine.Networking.UnityWebRequest), not the engine rebuilt: hands on to HttpClient and completes inside the frame loop.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        static readonly HttpClient client = new HttpClient();
        static readonly List<UnityWebRequest> running = new List<UnityWebRequest>();

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Task<(int code, string reason, byte[] body)> task;
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        /// <summary>Seconds; 0 waits as long as HttpClient does.</summary>
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; }
        public bool isDone { get; private set; }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        /// <summary>Starts the request on HttpClient; the result is handed back during a later frame of the loop.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler?.data != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
                if (uploadHandler.contentType != null) message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(uploadHandler.contentType);
            }
            foreach (var h in headers)
                if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value)) message.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            var cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            task = Send(message, cancel.Token);
            operation = new UnityWebRequestAsyncOperation(this);
            running.Add(this);
            return operation;
        }

        static async Task<(int, string, byte[])> Send(HttpRequestMessage message, CancellationToken token)
        {
            using var response = await client.SendAsync(message, token).ConfigureAwait(false);
            return ((int)response.StatusCode, response.ReasonPhrase, await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false));
        }

        internal static void CompleteFinished()
        {
            foreach (var request in running.ToArray())
            {
                if (!request.task.IsCompleted) continue;
                running.Remove(request);
                request.Complete();
            }
        }

        internal static void AbandonAll() => running.Clear();

        void Complete()
        {
            if (task.IsCompletedSuccessfully)
            {
                var (code, reason, body) = task.Result;
                responseCode = code;
                if (downloadHandler != null) downloadHandler.data = body;
                result = code >= 400 ? Result.ProtocolError : Result.Success;
                if (code >= 400) error = "HTTP/1.1 " + code + " " + reason;
            }
            else
            {
                result = Result.ConnectionError;
                error = task.IsCanceled ? "Request timeout" : task.Exception?.GetBaseException().Message;
            }
            isDone = true;
            operation.Finish();
        }

        public void Dispose() => running.Remove(this);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) => webRequest = request;

        public UnityWebRequest webRequest { get; }
    }
}
