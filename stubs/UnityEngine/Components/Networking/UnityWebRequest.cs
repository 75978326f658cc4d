// Stand-in for Unity's UnityWebRequest (engine not rebuilt): hands on to HttpClient; the body streams into downloadHandler.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly string url;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        HttpMethod method = HttpMethod.Get;
        HttpContent content;
        Task task;

        public UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Post(string url, WWWForm formData)
        {
            return new UnityWebRequest(url) { method = HttpMethod.Post, content = formData.Content() };
        }

        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        // Like Unity 5: set for system errors (no connection), not for HTTP error codes.
        public string error { get; private set; }
        public long responseCode { get; private set; } = -1;
        public bool isDone { get { return task != null && task.IsCompleted; } }
        public float downloadProgress { get { return isDone ? 1f : downloadHandler.Progress(); } }

        public AsyncOperation Send()
        {
            // A second Send starts another run over the same handler here. Unity refuses to send a
            // request twice.
            task = Run(downloadHandler, cancel.Token);
            return new UnityWebRequestAsyncOperation(this);
        }

        async Task Run(DownloadHandler handler, CancellationToken token)
        {
            try
            {
                using (HttpRequestMessage message = new HttpRequestMessage(method, url) { Content = content })
                using (HttpResponseMessage response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    responseCode = (long)response.StatusCode;
                    long? length = response.Content.Headers.ContentLength;
                    if (length != null) handler.Length((int)length.Value);
                    byte[] buffer = handler.buffer ?? new byte[16384];
                    using (System.IO.Stream stream = await response.Content.ReadAsStreamAsync(token))
                    {
                        int n;
                        while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                            if (!handler.Receive(buffer, n)) break;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            // The handler completes here even after an error or cancellation.
            handler.Complete();
        }

        public void Dispose() { cancel.Cancel(); }
    }
}
