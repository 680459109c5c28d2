// Stand-in for Unity's UnityWebRequest and WWW: real HTTP calls that end as coroutines.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbPOST = "POST";
        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        public string url, method;
        public int timeout;
        public long responseCode;
        public bool isNetworkError, isHttpError;
        public DownloadHandler downloadHandler = new DownloadHandler();
        public volatile bool isDone;
        string body;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri, method = "GET" }; }
        public static UnityWebRequest Put(string uri, string bodyData) { return new UnityWebRequest { url = uri, method = "PUT", body = bodyData }; }
        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url);
            if (body != null)
            {
                string type;
                message.Content = new StringContent(body, Encoding.UTF8, headers.TryGetValue("Content-Type", out type) ? type : "application/octet-stream");
            }
            foreach (KeyValuePair<string, string> h in headers)
                if (h.Key != "Content-Type") message.Headers.TryAddWithoutValidation(h.Key, h.Value);
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    using (CancellationTokenSource cancel = new CancellationTokenSource(timeout > 0 ? timeout * 1000 : -1))
                    {
                        HttpResponseMessage response = client.SendAsync(message, cancel.Token).Result;
                        responseCode = (long)response.StatusCode;
                        isHttpError = responseCode >= 400;
                        downloadHandler.text = response.Content.ReadAsStringAsync().Result;
                    }
                }
                catch (Exception) { isNetworkError = true; }
                isDone = true;
            });
            return new UnityWebRequestAsyncOperation { request = this };
        }

        /// <summary>
        /// Frees nothing, unlike Unity's Dispose, which releases the request's native resources.
        /// </summary>
        public void Dispose() { }
    }

    public class DownloadHandler
    {
        public string text = "";
    }

    public class UnityWebRequestAsyncOperation : YieldInstruction
    {
        internal UnityWebRequest request;
        internal override bool KeepWaiting(float deltaTime) { return !request.isDone; }
    }
}

namespace UnityEngine
{
    public class WWW : YieldInstruction
    {
        readonly Networking.UnityWebRequest request;

        public WWW(string url)
        {
            request = Networking.UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public string text { get { return request.downloadHandler.text; } }
        public string error { get { return request.isNetworkError ? "Cannot connect to destination host" : request.isHttpError ? request.responseCode + " error" : null; } }
        internal override bool KeepWaiting(float deltaTime) { return !request.isDone; }
        public void Dispose() { request.Dispose(); }
    }
}
