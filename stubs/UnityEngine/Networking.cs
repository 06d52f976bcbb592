/*
 * Stand-in for Unity's UnityWebRequest (not Unity itself): a real HTTP GET, done by the time Send's
 * AsyncOperation is yielded, so that a run goes the same way each time.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        string url;
        HttpResponseMessage response;

        public bool isError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public AsyncOperation Send()
        {
            try
            {
                // This blocks until the whole response has been read; Unity's Send returns at once
                // and finishes over later frames.
                response = Client.GetAsync(url).GetAwaiter().GetResult();
                responseCode = (long)response.StatusCode;
                downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                downloadHandler.data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            }
            catch (Exception e) when (e is HttpRequestException || e is InvalidOperationException || e is TaskCanceledException || e is UriFormatException)
            {
                isError = true;
                error = e.Message;
            }
            return new AsyncOperation { isDone = true };
        }

        public void Dispose() => response?.Dispose();

        public string GetResponseHeader(string name)
        {
            if (response == null) return null;
            var headers = response.Headers.Concat(response.Content.Headers);
            return headers.Where(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)).Select(h => string.Join(", ", h.Value)).FirstOrDefault();
        }
    }
}
