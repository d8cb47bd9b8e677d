// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking): http, https and file URLs, fetched when sent.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
        internal virtual string Receive(byte[] body) { data = body; return null; }
        public void Dispose() { }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }

    /// The texture is sized from the PNG header; a body that is not a PNG leaves texture null and the request a network error.
    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// Only the PNG size fields are read and no pixels are decoded; Unity's texture handler
        /// also decodes JPG, which fails here.
        /// </summary>
        internal override string Receive(byte[] b)
        {
            data = b;
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (b == null || b.Length < 24) return "Failed to decode texture";
            for (int i = 0; i < 8; i++) if (b[i] != sig[i]) return "Failed to decode texture";
            int w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
            texture = new Texture2D(w, h);
            return null;
        }
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request here gives up after 5 s; Unity's UnityWebRequest has no timeout unless its
        /// timeout property is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };

        /// Fetches the URL now (5 s timeout); the returned operation is done, so a coroutine waiting on it resumes next frame.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            byte[] body = null;
            try
            {
                if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    var path = Uri.UnescapeDataString(url.Substring(7));
                    if (!Path.IsPathRooted(path)) path = Path.Combine(AppContext.BaseDirectory, path);
                    if (File.Exists(path)) { body = File.ReadAllBytes(path); responseCode = 200; }
                    else Fail("Cannot open file " + path);
                }
                else if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
                {
                    using var req = new HttpRequestMessage(new HttpMethod(method), url);
                    using var resp = client.Send(req);
                    responseCode = (long)resp.StatusCode;
                    using var ms = new MemoryStream();
                    resp.Content.ReadAsStream().CopyTo(ms);
                    body = ms.ToArray();
                    if (responseCode >= 400) { isHttpError = true; error = "HTTP/1.1 " + responseCode + " " + resp.ReasonPhrase; }
                }
                else Fail("Cannot resolve destination host");
            }
            catch (Exception e) { Fail(e is OperationCanceledException ? "Request timeout" : "Cannot connect to destination host"); }
            if (!isNetworkError && downloadHandler != null)
            {
                var err = downloadHandler.Receive(body);
                if (err != null && !isHttpError) Fail(err);
            }
            isDone = true;
            op.Complete();
            return op;
        }
        void Fail(string message) { isNetworkError = true; error = message; }

        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerTexture() };
    }
}
