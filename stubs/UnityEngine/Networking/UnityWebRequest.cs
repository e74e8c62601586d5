// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest GET, its async operation, DownloadHandler) on System.Net.Http.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;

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
    /// The request runs on the thread pool and completes on the main thread, in the frame loop. While one is in
    /// flight a frame lasts its real time, as in Unity, so a download spans frames. Only loopback addresses are
    /// served: any other fails as a network error.
    /// </summary>
    public class UnityWebRequest
    {
        static readonly HttpClient _client = new HttpClient();
        static int _inFlight;

        static UnityWebRequest()
        {
            StandInLoop.onAfterLateUpdate += () =>
            {
                if (Volatile.Read(ref _inFlight) > 0)
                    Thread.Sleep((int)(StandInLoop.frameTime * 1000));
            };
        }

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
            Interlocked.Increment(ref _inFlight);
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
            Interlocked.Decrement(ref _inFlight);
            StandInLoop._Post(op.SetDone);
        }
    }
}
