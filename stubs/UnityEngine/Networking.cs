// Stand-in for the Unity engine: web requests over real HTTP, and URL escaping.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class WWW
    {
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandlerBuffer : IDisposable
    {
        public string text { get; internal set; }

        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            this.request = request;
        }

        public override bool isDone => request.isDone;
    }

    /// <summary>Network error, HTTP error and done are told apart once the request has ended.</summary>
    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        private readonly HttpMethod method;
        private readonly string url;
        private readonly string body;
        private Task task;
        private bool networkError;

        private UnityWebRequest(HttpMethod method, string url, string body)
        {
            this.method = method;
            this.url = url;
            this.body = body;
        }

        public DownloadHandlerBuffer downloadHandler { get; set; }

        public string error { get; private set; }

        public long responseCode { get; private set; }

        public bool isDone => task != null && task.IsCompleted;

        public bool isNetworkError => isDone && networkError;

        public bool isHttpError => isDone && responseCode >= 400;

        /// <summary>
        /// This stub leaves downloadHandler null, unlike Unity's Get, which attaches a buffer.
        /// </summary>
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(HttpMethod.Get, uri, null);

        /// <summary>Sends the text as it is, as the request's body.</summary>
        public static UnityWebRequest Post(string uri, string postData) => new UnityWebRequest(HttpMethod.Post, uri, postData);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task = Task.Run(async () =>
            {
                try
                {
                    var message = new HttpRequestMessage(method, url);
                    message.Headers.ConnectionClose = true;

                    if (body != null)
                        message.Content = new StringContent(body, Encoding.UTF8, "application/json");

                    using var response = await client.SendAsync(message, cancellation.Token);
                    var text = await response.Content.ReadAsStringAsync();
                    responseCode = (long)response.StatusCode;

                    if (downloadHandler != null)
                        downloadHandler.text = text;

                    if (responseCode >= 400)
                        error = $"HTTP/1.1 {responseCode} {response.ReasonPhrase}";
                }
                catch (Exception e)
                {
                    networkError = true;
                    error = e.Message;
                }
            });

            return new UnityWebRequestAsyncOperation(this);
        }

        public void Dispose() => cancellation.Cancel();
    }
}
