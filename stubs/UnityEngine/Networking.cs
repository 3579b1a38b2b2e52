// Stand-in for UnityEngine.Networking: UnityWebRequest makes a real HTTP exchange with HttpClient
// (JSON body); Send() gives the operation a coroutine yields on.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequest
    {
        /// <summary>
        /// Requests time out after 30 seconds here, where Unity's UnityWebRequest waits without
        /// limit unless its timeout is set.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly string url;
        private readonly byte[] body;

        private UnityWebRequest(string url, byte[] body)
        {
            this.url = url;
            this.body = body;
        }

        public string method { get; set; } = "PUT";
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Put(string uri, byte[] bodyData) => new UnityWebRequest(uri, bodyData);

        public AsyncOperation Send() => new AsyncOperation { task = Exchange() };

        private async Task Exchange()
        {
            try
            {
                var request = new HttpRequestMessage(new HttpMethod(method), url) { Content = new ByteArrayContent(body ?? Array.Empty<byte>()) };
                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                using (HttpResponseMessage response = await client.SendAsync(request))
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                    if (responseCode >= 400)
                    {
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
