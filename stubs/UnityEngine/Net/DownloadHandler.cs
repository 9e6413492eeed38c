// Stand-in for UnityEngine.Networking's download handlers (buffer, texture, asset bundle) that receive a UnityWebRequest's body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal UnityWebRequest request;
        bool done;

        public bool isDone { get { request?.Poll(); return done; } }
        public byte[] data { get; private set; }

        public string text
        {
            get
            {
                if (data == null) return null;
                using StreamReader reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true);
                return reader.ReadToEnd();
            }
        }

        internal virtual void Complete(byte[] body)
        {
            data = body;
            done = true;
        }

        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The readable flag is ignored; in Unity, false makes the texture's pixels unreadable from
        /// script.
        /// </summary>
        public DownloadHandlerTexture(bool readable = true) { }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            return ((DownloadHandlerTexture)www.downloadHandler).texture;
        }

        internal override void Complete(byte[] body)
        {
            base.Complete(body);
            if (request.result != UnityWebRequest.Result.Success) return;
            Texture2D decoded = new Texture2D(2, 2);
            if (decoded.LoadImage(body)) texture = decoded;
            else request.FailProcessing("Failed to decode the downloaded texture");
        }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        /// <summary>
        /// Cached bytes live in memory for this process only; Unity's versioned cache is kept on
        /// disk.
        /// </summary>
        static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
        readonly string url;
        readonly string cacheKey;

        public AssetBundle assetBundle { get; private set; }

        /// <summary>
        /// The CRC is ignored, so no checksum failure can occur; Unity fails the request when a
        /// nonzero CRC does not match.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc)
        {
            this.url = url;
        }

        public DownloadHandlerAssetBundle(string url, uint version, uint crc)
        {
            this.url = url;
            cacheKey = url + "#" + version;
        }

        internal static bool ClearCache()
        {
            cache.Clear();
            return true;
        }

        internal bool TryGetCached(out byte[] bytes)
        {
            bytes = null;
            return cacheKey != null && cache.TryGetValue(cacheKey, out bytes);
        }

        internal override void Complete(byte[] body)
        {
            base.Complete(body);
            if (request.result != UnityWebRequest.Result.Success) return;
            if (cacheKey != null) cache[cacheKey] = body;
            assetBundle = AssetBundle.Open(BundleName(url), body, out string failure);
            if (assetBundle == null) request.FailProcessing(failure);
        }

        static string BundleName(string url)
        {
            if (url.Contains("://") && Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
                return Uri.UnescapeDataString(uri.Segments[uri.Segments.Length - 1]).TrimEnd('/');
            return Path.GetFileName(url);
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }

        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}
