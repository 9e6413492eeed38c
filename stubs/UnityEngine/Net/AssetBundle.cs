// Stand-in for UnityEngine.AssetBundle and AssetBundleRequest: a bundle is a zip archive whose entries are assets named by file name and typed by extension; a .prefab entry is a blank placeholder GameObject from a JSON tree of names and engine components.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        sealed class Entry
        {
            public string path, assetName, extension;
            public byte[] bytes;
            public Object main;
            public Sprite sprite;
        }

        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        readonly List<Entry> entries = new List<Entry>();
        readonly List<Object> givenOut = new List<Object>();

        AssetBundle() { }

        internal static AssetBundle Open(string bundleName, byte[] bytes, out string failure)
        {
            failure = null;
            List<Entry> read = new List<Entry>();
            if (bundleName != "" && loaded.Any(b => b.name == bundleName))
                failure = "The AssetBundle '" + bundleName + "' can't be loaded because another AssetBundle with the same files is already loaded.";
            else
            {
                try
                {
                    using ZipArchive zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read);
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        using MemoryStream content = new MemoryStream();
                        using (Stream s = e.Open()) s.CopyTo(content);
                        read.Add(new Entry { path = e.FullName, assetName = Path.GetFileNameWithoutExtension(e.Name), extension = Path.GetExtension(e.Name).ToLowerInvariant(), bytes = content.ToArray() });
                    }
                }
                catch (InvalidDataException)
                {
                    failure = "Failed to decompress data for the AssetBundle '" + bundleName + "'.";
                }
            }
            if (failure != null) { Debug.LogError(failure); return null; }
            AssetBundle bundle = new AssetBundle { name = bundleName };
            bundle.entries.AddRange(read);
            loaded.Add(bundle);
            return bundle;
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles()
        {
            return loaded.ToArray();
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (AssetBundle b in loaded.ToArray()) b.Unload(unloadAllObjects);
        }

        public bool Contains(string name) { return entries.Any(e => Matches(e, name)); }

        public string[] GetAllAssetNames()
        {
            return entries.Select(e => e.path.ToLowerInvariant()).ToArray();
        }

        /// <summary>
        /// Builds every matching asset at once and returns a request that is already done with
        /// progress 1, whereas Unity loads the assets over later frames.
        /// </summary>
        public AssetBundleRequest LoadAllAssetsAsync<T>()
        {
            return new AssetBundleRequest(All(typeof(T)));
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            if (unloadAllLoadedObjects) foreach (Object o in givenOut) Destroy(o);
            givenOut.Clear();
            entries.Clear();
            DestroyImmediate(this);
        }

        protected internal override void OnStandInDestroy() { loaded.Remove(this); }

        static bool Matches(Entry e, string name)
        {
            return string.Equals(e.assetName, name, StringComparison.OrdinalIgnoreCase) || string.Equals(e.path, name, StringComparison.OrdinalIgnoreCase);
        }

        Object[] All(Type type)
        {
            return entries.Select(e => Get(e, type)).Where(o => o != null).ToArray();
        }

        static bool IsImage(Entry e) { return e.extension == ".png" || e.extension == ".jpg" || e.extension == ".jpeg"; }

        static bool IsAudio(Entry e) { return e.extension == ".wav" || e.extension == ".mp3" || e.extension == ".ogg"; }

        static bool IsPrefab(Entry e) { return e.extension == ".prefab"; }

        // Kept out of the scene like an asset: not found, not woken; Instantiate clones it active.
        static GameObject Prefab(JToken node)
        {
            GameObject go = new GameObject((string)node["name"] ?? "");
            GameObject.All.Remove(go);
            foreach (JToken component in node["components"] ?? new JArray()) go.AddComponent(typeof(GameObject).Assembly.GetType("UnityEngine." + component));
            foreach (JToken child in node["children"] ?? new JArray()) Prefab(child).transform.SetParent(go.transform, false);
            return go;
        }

        Object Get(Entry e, Type type)
        {
            // Every image entry also yields a sprite centred on its texture and covering all of
            // it, made once per entry; a Unity bundle holds sprites only for textures imported as
            // sprites.
            if (type == typeof(Sprite))
            {
                if (!IsImage(e)) return null;
                if (e.sprite == null)
                {
                    Texture2D texture = (Texture2D)Get(e, typeof(Texture2D));
                    e.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    e.sprite.name = e.assetName;
                    givenOut.Add(e.sprite);
                }
                return e.sprite;
            }
            // Any entry that is not an image, audio or prefab becomes a TextAsset of its raw
            // bytes, whatever its extension; Unity makes TextAssets only from text-type file
            // extensions.
            Type mainType = IsImage(e) ? typeof(Texture2D) : IsAudio(e) ? typeof(AudioClip) : IsPrefab(e) ? typeof(GameObject) : typeof(TextAsset);
            if (!type.IsAssignableFrom(mainType)) return null;
            if (e.main == null)
            {
                if (IsImage(e))
                {
                    Texture2D texture = new Texture2D(2, 2);
                    texture.LoadImage(e.bytes);
                    e.main = texture;
                }
                else if (IsAudio(e)) e.main = AudioClip.FromFile(e.extension, e.bytes);
                else if (IsPrefab(e)) e.main = Prefab(e.bytes.Length == 0 ? new JObject() : JToken.Parse(Encoding.UTF8.GetString(e.bytes)));
                else e.main = new TextAsset(e.bytes);
                e.main.name = e.assetName;
                givenOut.Add(e.main);
            }
            return e.main;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object[] assets) { allAssets = assets; }

        public Object[] allAssets { get; }
        public Object asset => allAssets.Length > 0 ? allAssets[0] : null;
        public override bool isDone => true;
        public override float progress => 1f;
    }
}
