// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest GET, its async operation, DownloadHandler) on System.Net.Http.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] _data;
        public byte[] data { get { return _data; } }
        public string text { get { return _data == null ? null : Encoding.UTF8.GetString(_data); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    /// <summary>
    /// The request runs on the thread pool and completes on the main thread, in the frame loop. Only loopback
    /// addresses are served: any other fails as a network error.
    /// </summary>
    public class UnityWebRequest
    {
        static readonly HttpClient _client = new HttpClient();

        public string url { get; private set; }
        public DownloadHandler downloadHandler { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { url = uri, downloadHandler = new DownloadHandler() };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            _Send(op);
            return op;
        }

        async void _Send(UnityWebRequestAsyncOperation op)
        {
            try
            {
                var uri = new Uri(url);
                if (!uri.IsLoopback)
                    throw new HttpRequestException("only loopback addresses are served");
                using (var response = await _client.GetAsync(uri).ConfigureAwait(false))
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler._data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        isHttpError = true;
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            StandInLoop._Post(op.SetDone);
        }
    }
}
