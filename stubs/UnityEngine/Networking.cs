// Stand-in for the Unity engine's web requests: a real HTTP GET through System.Net.Http.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        string url;
        Task request;
        public DownloadHandler downloadHandler = new DownloadHandler();
        /// <summary>
        /// Unity leaves error null when a request succeeds; this stub starts it as an empty string
        /// and keeps it that way.
        /// </summary>
        public string error = "";

        public bool isDone => request != null && request.IsCompleted;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            request = Task.Run(async () =>
            {
                try
                {
                    using var client = new HttpClient();
                    var response = await client.GetAsync(url);
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                    response.EnsureSuccessStatusCode();
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            });
            return new UnityWebRequestAsyncOperation { done = () => isDone };
        }

        public void Dispose()
        {
        }
    }
}
