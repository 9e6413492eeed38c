// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP through one shared HttpClient and local file reads, with fixed hosts mapped to this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        sealed class Response
        {
            public long code;
            public string reason;
            public string error;
            public byte[] body;
        }

        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false, AllowAutoRedirect = false }) { Timeout = Timeout.InfiniteTimeSpan };
        static readonly List<Task> inFlight = new List<Task>();
        static Dictionary<string, string> hostMap;

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        UnityWebRequestAsyncOperation operation;
        Task<Response> task;
        CancellationTokenSource cancel;
        Result state = Result.InProgress;
        bool finished, aborted;
        long received, expected = -1;
        string errorText;

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public int timeout { get; set; }
        /// <summary>
        /// Set only when a poll sees the finished task, so it reads 0 until isDone, result, error,
        /// downloadProgress or the download handler's isDone has been read after completion; Unity
        /// fills it as soon as the response headers arrive.
        /// </summary>
        public long responseCode { get; private set; }

        static UnityWebRequest() { Frames.BeforeFrame += WaitForNetwork; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static Dictionary<string, string> HostMap
        {
            get { return hostMap ??= ReadHostMap(Environment.GetEnvironmentVariable("UNITY_STANDIN_HOSTS")); }
            set { hostMap = value; }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Delete(string uri)
        {
            return new UnityWebRequest(uri, "DELETE");
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }

        public void SetRequestHeader(string name, string value) { requestHeaders[name] = value; }

        public bool isDone { get { Poll(); return finished; } }
        public Result result { get { Poll(); return state; } }
        public string error { get { Poll(); return errorText; } }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public float downloadProgress
        {
            get
            {
                if (isDone) return 1f;
                long total = Interlocked.Read(ref expected);
                return total > 0 ? (float)Interlocked.Read(ref received) / total : 0f;
            }
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its state cannot be changed");
            operation = new UnityWebRequestAsyncOperation(this);
            if (downloadHandler != null) downloadHandler.request = this;
            cancel = new CancellationTokenSource();
            if (timeout > 0) cancel.CancelAfter(timeout * 1000);
            task = Start();
            Poll();
            return operation;
        }

        public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }

        public void Abort()
        {
            if (cancel == null || finished) return;
            aborted = true;
            cancel.Cancel();
        }

        /// <summary>
        /// Only aborts; Unity's Dispose also disposes the upload and download handlers by default.
        /// </summary>
        public void Dispose() { Abort(); }

        internal void Poll()
        {
            if (finished || task == null || !task.IsCompleted) return;
            finished = true;
            Response r = task.Result;
            responseCode = r.code;
            if (r.error != null) { state = Result.ConnectionError; errorText = r.error; }
            else if (r.code >= 400) { state = Result.ProtocolError; errorText = "HTTP/1.1 " + r.code + " " + r.reason; }
            else state = Result.Success;
            downloadHandler?.Complete(r.body ?? Array.Empty<byte>());
        }

        internal void FailProcessing(string message)
        {
            state = Result.DataProcessingError;
            errorText = message;
        }

        Task<Response> Start()
        {
            if (downloadHandler is DownloadHandlerAssetBundle bundleHandler && bundleHandler.TryGetCached(out byte[] cached))
                return Task.FromResult(new Response { code = 200, body = cached });
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Uri target = Uri.TryCreate(url, UriKind.Absolute, out Uri parsed) ? MapUrl(parsed) : null;
                if (target == null) return Task.FromResult(new Response { error = "Cannot resolve destination host" });
                string contentType = uploadHandler?.contentType ?? "application/octet-stream";
                return Track(SendHttp(target, method, uploadHandler?.data, contentType, new Dictionary<string, string>(requestHeaders), cancel.Token));
            }
            return Task.FromResult(ReadFile(url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url));
        }

        static Response ReadFile(string path)
        {
            if (!File.Exists(path)) return new Response { error = "Cannot connect to destination host" };
            return new Response { code = 200, body = File.ReadAllBytes(path) };
        }

        async Task<Response> SendHttp(Uri uri, string verb, byte[] body, string contentType, Dictionary<string, string> headers, CancellationToken token)
        {
            try
            {
                for (int redirects = 0; ; redirects++)
                {
                    using HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(verb), uri);
                    if (body != null)
                    {
                        message.Content = new ByteArrayContent(body);
                        message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (message.Headers.TryAddWithoutValidation(h.Key, h.Value) || message.Content == null) continue;
                        message.Content.Headers.Remove(h.Key);
                        message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    using HttpResponseMessage response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
                    int code = (int)response.StatusCode;
                    // After 32 redirects the 3xx response itself is returned and, being below 400,
                    // counts as a success; Unity instead fails the request with a redirect-limit
                    // error.
                    if (code >= 300 && code < 400 && response.Headers.Location != null && redirects < 32)
                    {
                        uri = MapUrl(new Uri(uri, response.Headers.Location));
                        if (uri == null) return new Response { error = "Cannot resolve destination host" };
                        if (code == 303 || (code <= 302 && verb == "POST")) { verb = "GET"; body = null; }
                        continue;
                    }
                    Interlocked.Exchange(ref expected, response.Content.Headers.ContentLength ?? 0);
                    MemoryStream content = new MemoryStream();
                    using (Stream stream = await response.Content.ReadAsStreamAsync(token).ConfigureAwait(false))
                    {
                        byte[] buffer = new byte[81920];
                        int n;
                        while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
                        {
                            content.Write(buffer, 0, n);
                            Interlocked.Add(ref received, n);
                        }
                    }
                    return new Response { code = code, reason = response.ReasonPhrase, body = content.ToArray() };
                }
            }
            catch (OperationCanceledException)
            {
                return new Response { error = aborted ? "Request aborted" : "Request timeout" };
            }
            catch (HttpRequestException e)
            {
                return new Response { error = e.HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host" : "Cannot connect to destination host" };
            }
            catch (IOException)
            {
                return new Response { error = "Cannot connect to destination host" };
            }
        }

        internal static Task<T> Track<T>(Task<T> work)
        {
            lock (inFlight) inFlight.Add(work);
            return work;
        }

        /// <summary>
        /// Before each frame, this blocks for up to one frame step while any tracked request or
        /// ping is pending, so replies tend to land on an earlier frame; Unity's main loop never
        /// waits on the network.
        /// </summary>
        static void WaitForNetwork()
        {
            Task[] pending;
            lock (inFlight)
            {
                inFlight.RemoveAll(t => t.IsCompleted);
                pending = inFlight.ToArray();
            }
            if (pending.Length > 0) Task.WaitAny(pending, (int)(Frames.Step * 1000));
        }

        static Dictionary<string, string> ReadHostMap(string setting)
        {
            Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string pair in (setting ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) map[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
            }
            return map;
        }

        static Uri MapUrl(Uri uri)
        {
            if (HostMap.TryGetValue(uri.Authority, out string to) || HostMap.TryGetValue(uri.Host, out to))
                uri = to.Contains("://") ? new Uri(to.TrimEnd('/') + uri.PathAndQuery) : new UriBuilder(uri) { Host = to }.Uri;
            // A host that is not localhost or a loopback address after mapping gives null, and the
            // request then fails with a resolve error without being sent, whereas Unity connects
            // to any host.
            return IsLoopback(uri.DnsSafeHost) ? uri : null;
        }

        internal static string MapAddress(string address)
        {
            if (HostMap.TryGetValue(address, out string to)) address = to.Contains("://") ? new Uri(to).DnsSafeHost : to;
            return IsLoopback(address) ? address : null;
        }

        static bool IsLoopback(string host)
        {
            return string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase) || IPAddress.TryParse(host, out IPAddress ip) && IPAddress.IsLoopback(ip);
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; }

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public override bool isDone => webRequest.isDone;
        public override float progress => webRequest.downloadProgress;
    }
}
