/*
 * Drives the tour's asset pipeline: Initialize picks an asset source, then GetAssetsJson downloads
 * and parses the assets manifest into assetsJson, which every later URL lookup and bundle list
 * reads, so it must finish first. Download coroutines walk the platform's bundle lists in that
 * manifest, fetch each bundle through Downloader, and record it by bundle name.
 * LoadAllDownloadedAssetsAsync then loads assets of five types from those bundles into name-keyed
 * dictionaries that the Get methods read. UpdateAssets swaps in replacement bundles one at a time,
 * and UpdateSpecificArea keeps one per-area bundle and its texture loaded, with progress and
 * completion reported through EventManager events.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Meant to sit in the scene as a single component; Instance finds it on first access and caches
/// it, and gives null if none exists, so Initialize must be called on it before any other member.
/// </summary>
public class AssetController : MonoBehaviour
{
    /// <summary>
    /// Overwritten by Initialize with the selection used to build the asset source.
    /// </summary>
    public AssetSourceSelections assetSourceSelection;

    // Downloaded bundles include text assets, images, maps, etc.
    private Dictionary<string, AssetBundle> downloadedBundleDictionary;

    // For areas with several detailed images (HQ)
    private Dictionary<string, AssetBundle> updateBundleDictionary;

    // the most recent asset bundle to be downloaded
    private AssetBundle lastDownloadedAssetBundle;

    // ScrollView Helpers
    private AssetBundle lastUsedSpecificBundle;

    /// <summary>
    /// Parsed assets manifest; null until a GetAssetsJson download succeeds, and every URL and
    /// bundle-list lookup below indexes into it, so calling them earlier throws.
    /// </summary>
    private JObject assetsJson;

    // Scroll View Images
    private Texture2D singleAreaImage;

    // these hold all the images for the tour
    private Dictionary<string, Texture2D> imageDictionary;
    private Dictionary<string, Sprite> spriteDictionary;

    // these hold all models, map prefabs, etc
    private Dictionary<string, GameObject> prefabDictionary;

    // audio clips
    private Dictionary<string, AudioClip> audioClipDictionary;

    // bytes for the PDFs
    private Dictionary<string, byte[]> pdfBytesDictionary;

    // information about the tour
    private TourData tourData;
    // asset sources factory
    private AssetSourceInterface assetSource;

    // if the assets have been updated
    private bool assetsUpdated;
    /// <summary>
    /// Set to the main bundle count by DownloadMainAssetBundles and passed on in LQ progress
    /// events, so it is zero if the LQ download runs before the main one.
    /// </summary>
    private int totalBundlePhases;
    #region Singleton
    private static AssetController instance;

    public static AssetController Instance
    {
        get
        {
            // The scene search runs only while no instance is cached.
            if (instance == null)
            {
                instance = FindObjectOfType<AssetController>();
            }
            return instance;
        }
    }
    #endregion

    public void Initialize(AssetSourceSelections assetSourceSelection)
    {
        // Each call starts with fresh, empty dictionaries, so assets loaded before a
        // re-initialization are no longer reachable through the getters.
        downloadedBundleDictionary = new Dictionary<string, AssetBundle>();
        updateBundleDictionary = new Dictionary<string, AssetBundle>();

        imageDictionary = new Dictionary<string, Texture2D>();
        spriteDictionary = new Dictionary<string, Sprite>();

        prefabDictionary = new Dictionary<string, GameObject>();

        audioClipDictionary = new Dictionary<string, AudioClip>();
        pdfBytesDictionary = new Dictionary<string, byte[]>();

        this.assetSourceSelection = assetSourceSelection;
        assetsUpdated = false;
        // The factory picks the concrete source class; every URL built later in this class goes
        // through this object.
        assetSource = AssetSourceFactory.CreateAssetSource(assetSourceSelection);
    }

    public GameObject GetPrefab(string name)
    {
        // Indexer lookup: an unknown name throws KeyNotFoundException rather than returning null.
        return prefabDictionary[name];
    }
    
    public Texture2D GetImage(string name)
    {
        // The missing name is logged first; the indexer below then still throws
        // KeyNotFoundException.
        if (imageDictionary.ContainsKey(name) == false)
        {
            Debug.LogError(name + " does not exist");
        }
        return imageDictionary[name];
    }

    public Texture2D GetSingleAreaImage()
    {
        return singleAreaImage;
    }

    public Sprite GetSprite(string name)
    {
        // Unlike GetPrefab and GetImage, a missing sprite yields null.
        if (spriteDictionary.ContainsKey(name))
        {
            return spriteDictionary[name];
        }
        else
        {
            return null;
        }
    }

	public AudioClip GetAudioClip(string name)
	{

		// Null or empty names give null; any other name missing from the dictionary throws.
		if (name == null || name == string.Empty) {
			return null;
		} else {
			return audioClipDictionary [name];
		}
	}

    public byte[] GetPdfBytes(string name)
    {
        return pdfBytesDictionary[name];
    }

    /*
     * Assets List
     */

    // getting the Json from a local or remote url
    public IEnumerator GetAssetsJson()
    {
        // The asset source supplies the manifest URL; parsing happens in the completion callback.
        string url = assetSource.GetAssetsURL();
        yield return StartCoroutine(Downloader.Instance.DownloadJson(url, OnAssetsJsonDownloadComplete));
    }

    // getting the Json from a given url for a specific pin
    public IEnumerator GetAssetsJson(string url)
    {
        // Same flow as the parameterless overload but with a caller-supplied URL; the parsed
        // result replaces assetsJson.
        yield return StartCoroutine(Downloader.Instance.DownloadJson(url, OnAssetsJsonDownloadComplete));
    }

    private void OnAssetsJsonDownloadComplete(string assetsJsonString)
    {
        // If the download fails, Downloader only logs and never calls this, so the previous
        // assetsJson stays in place.
        assetsJson = JObject.Parse(assetsJsonString);
        // Only a RemoteAssetSource also receives the parsed manifest, through AddVideoDictionary.
        if (assetSource is RemoteAssetSource)
        {
            ((RemoteAssetSource)assetSource).AddVideoDictionary(assetsJson);
        }
    }

    public string GetVideoURL(string key)
    {
        return assetSource.GetVideoURL(key);
    }

    public string GetMainConfigURL()
    {
        // Reads the relative path at Configs.main; the source turns it into a full URL.
        string configPath = assetsJson["Configs"]["main"].ToString();
        return assetSource.GetMainConfigURL(configPath);
    }

    /*
     * UPDATE ASSETS
     */

    /**
     * RETURN UPDATED CONFIG URL
     */
    public string GetUpdateConfigURL(int index)
    {
        // index selects an entry of the Configs.updates array; valid values run from 0 to
        // GetUpdateBundlesCount() - 1.
        string updateConfigPath = assetsJson["Configs"]["updates"][index].ToString();
        return assetSource.GetUpdateConfigURL(updateConfigPath);
    }

    /*
     *   THUMBNAIL
     */
    public IEnumerator DownloadThumbnail()
    {
        string thumbnailPath = assetsJson["AssetBundles"]["Thumbnail"]["url"].ToString();
        string thumbnailUrl = assetSource.GetThumbnailUrl(thumbnailPath);
        // The thumbnail is requested with version 1, and its bundle is handed straight to
        // listeners in ThumbnailDownloadedEvent instead of being stored here.
        yield return StartCoroutine(Downloader.Instance.DownloadAssetBundle(thumbnailUrl, 1, OnThumbNailDownloadComplete));
    }

    /*
     *   Asset Bundles:
     *      Download
     */
    public IEnumerator DownloadMainAssetBundles()
    {
        // Bundle lists are grouped under a platform string in the manifest, as in
        // AssetBundles.<platform>.main.
        var mainAssetBundlesVersionPath = PlatformConfigurator.Instance.GetPlatformStringForAssetConfiguration();
        var mainAssetsJson = assetsJson["AssetBundles"][mainAssetBundlesVersionPath]["main"];
        int bundleCount = mainAssetsJson.Count();
        // Remembered so the later LQ progress events can report the main phase count.
        totalBundlePhases = bundleCount;
        for (int i = 0; i < bundleCount; i++)
        {
            // Progress numbers are one-based: with three bundles the events report 1 of 3, 2 of 3
            // and 3 of 3.
            NotifyDownloadingBundle(mainAssetsJson[i]["description"].ToString(), i, bundleCount);
            var bundlePath = mainAssetsJson[i]["url"].ToString();
            string bundleUrl = assetSource.GetMainAssetBundleURLFromJson(bundlePath);

            // The version is passed to UnityWebRequestAssetBundle, which uses it for its bundle
            // cache.
            uint bundleVersion = mainAssetsJson[i]["version"].ToObject<uint>();
            // Downloads run one after another; each finished bundle is stored by name in
            // OnMainAssetBundleDownloadComplete.
            yield return StartCoroutine(Downloader.Instance.DownloadAssetBundle(bundleUrl, bundleVersion, OnMainAssetBundleDownloadComplete));
        }

        // Raised even when some downloads failed, since Downloader only logs failures.
        NotifyMainAssetBundlesDownloadComplete();
    }

    public IEnumerator DownloadLQAssetBundles()
    {
        var platformVersionPath = PlatformConfigurator.Instance.GetPlatformStringForAssetConfiguration();
        var lqAssetsJson = assetsJson["AssetBundles"][platformVersionPath]["LQ"];
        int bundleCount = lqAssetsJson.Count();
        for (int i = 0; i < bundleCount; i++)
        {

            // The index is made one-based here, before the call, whereas NotifyDownloadingBundle
            // adds one itself.
            NotifyDownloadingLQBundle("Images", i + 1, bundleCount, totalBundlePhases);
            var bundlePath = lqAssetsJson[i]["url"].ToString();
            string bundleUrl = assetSource.GetLQAssetBundleURL(bundlePath);

            uint bundleVersion = lqAssetsJson[i]["version"].ToObject<uint>();
            // LQ bundles share the main completion callback, so they land in
            // downloadedBundleDictionary and are loaded along with the main bundles.
            yield return StartCoroutine(Downloader.Instance.DownloadAssetBundle(bundleUrl, bundleVersion, OnMainAssetBundleDownloadComplete));
        }
        // The same completion event as the main phase is raised again.
        NotifyMainAssetBundlesDownloadComplete();
    }

    private void NotifyDownloadingBundle(string downloadingBundleName, int bundleIndex, int bundlesCount)
    {
        // Converts the zero-based loop index to a one-based number for display.
        int bundleNum = bundleIndex + 1;
        EventManager.Instance.TriggerEvent(new NewBundleDownloadStartingEvent(downloadingBundleName,bundleNum, bundlesCount));
    }

    private void NotifyDownloadingLQBundle(string downloadingBundleName, int bundleIndex, int bundleCount, int totalBundlePhases)
    {
        EventManager.Instance.TriggerEvent(new LQBundleDownloadStartngEvent(downloadingBundleName, bundleIndex, bundleCount, totalBundlePhases));
    }


    #region Events
    private void OnThumbNailDownloadComplete(string url, AssetBundle thumbnailBundle)
    {
        EventManager.Instance.TriggerEvent(new ThumbnailDownloadedEvent(thumbnailBundle));
    }

    private void OnMainAssetBundleDownloadComplete(string url, AssetBundle downloadedBundle)
    {
        // Kept so UpdateAssets can load the bundle it has just downloaded.
        lastDownloadedAssetBundle = downloadedBundle;
        // Assignment rather than Add, so a bundle with an existing name overwrites the entry
        // instead of throwing.
        downloadedBundleDictionary[downloadedBundle.name] = lastDownloadedAssetBundle;
    }

    private void OnUpdateAssetBundleDownloadComplete(string url, AssetBundle downloadedBundle)
    {
        // Holds the current area bundle; UpdateSpecificArea unloads it before fetching the next
        // one.
        lastUsedSpecificBundle = downloadedBundle;
    }

    private void NotifyMainAssetBundlesDownloadComplete()
    {
		EventManager.Instance.TriggerEvent(new MainAssetBundlesDownloadComplete());
    }
    #endregion

    #region Asset Loading
    public IEnumerator LoadAllDownloadedAssetsAsync()
    {
        // Bundles are loaded one at a time, in dictionary enumeration order.
        foreach (var bundle in downloadedBundleDictionary)
        {
            // Yielding the nested enumerator runs it to completion inside this coroutine.
            yield return LoadBundleAssetsAsync(bundle.Value);
        }
        PrintDictionaries();
    }

    private IEnumerator LoadBundleAssetsAsync(AssetBundle bundle)
    {
        // Five passes over the same bundle, one per asset type; each pass fills the matching
        // dictionary.
        yield return AsyncLoadAssetOfType<Texture2D>(bundle);
        yield return AsyncLoadAssetOfType<Sprite>(bundle);
        yield return AsyncLoadAssetOfType<GameObject>(bundle);
        yield return AsyncLoadAssetOfType<AudioClip>(bundle);
        // TextAsset contents end up in pdfBytesDictionary as raw bytes.
        yield return AsyncLoadAssetOfType<TextAsset>(bundle);
    }

    private IEnumerator LoadSingleAreaBundle(AssetBundle bundle)
    {

        // Only Texture2D assets are requested; OnAreaTextureLoaded keeps the asset exposed by
        // request.asset.
        var request = bundle.LoadAllAssetsAsync<Texture2D>();

        // Polls once per frame until Unity reports the load finished.
        while (request.isDone == false)
        {
            yield return null;
        }

        OnAreaTextureLoaded(request);
    }

    private IEnumerator AsyncLoadAssetOfType<T>(AssetBundle bundle)
    {
        AssetBundleRequest request = bundle.LoadAllAssetsAsync<T>();

        while (request.isDone == false)
        {
            yield return null;
        }
        // allAssets is cast to T so the handler receives a typed array.
        OnAssetsOfTypeLoaded<T>(request.allAssets.Cast<T>().ToArray());
    }

    private void OnAssetsOfTypeLoaded<T>(T[] assets)
    {

        // An empty result leaves every dictionary untouched.
        if (assets.Length == 0)
        {
            return;
        }

		// The type is judged from the first element alone, since each call comes from a load of a
		// single type.
		if(assets[0].GetType() == typeof(Texture2D))
		{
			for (int i = 0; i < assets.Length; i++)
			{
				Texture2D t = assets[i] as Texture2D;
				// Same-named textures from different bundles overwrite each other and the last one
				// loaded wins, which is how update bundles replace images.
				imageDictionary[t.name] = t;
			}
		}

		if(assets[0].GetType() == typeof(Sprite))
		{
			for (int i = 0; i < assets.Length; i++)
			{
				Sprite t = assets[i] as Sprite;
				spriteDictionary[t.name] = t;
			}
			return;
		}

		if(assets[0].GetType() == typeof(GameObject))
		{
			for (int i = 0; i < assets.Length; i++)
			{
				GameObject t = assets[i] as GameObject;
				prefabDictionary[t.name] = t;
			}
			return;
		}

		if(assets[0].GetType() == typeof(AudioClip))
		{
			for (int i = 0; i < assets.Length; i++)
			{
				AudioClip t = assets[i] as AudioClip;
				audioClipDictionary[t.name] = t;
			}
			return;
		}

		if(assets[0].GetType() == typeof(TextAsset))
		{
			for (int i = 0; i < assets.Length; i++)
			{
				TextAsset t = assets[i] as TextAsset;
				// Every TextAsset is stored as bytes in the PDF dictionary, whatever its content.
				byte[] pdfBytes = t.bytes;
				pdfBytesDictionary[t.name] = pdfBytes;
			}
			return;
		}
    }

    private void OnAreaTextureLoaded(AssetBundleRequest request)
    {
        // The as cast gives null if the loaded asset is not a Texture2D.
        singleAreaImage = request.asset as Texture2D;
    }

    #endregion

    public int GetUpdateBundlesCount()
    {
        // The count equals the number of valid indexes for GetUpdateConfigURL.
        return assetsJson["Configs"]["updates"].Count();
    }

    private void PrintDictionaries()
    {
    }

    private void PrintDictionary<T>(Dictionary<string, T> dict)
    {
        // Logs the value type's name, then each key with its value.
        Debug.Log(typeof(T).FullName + " dictionary:");
        foreach (KeyValuePair<string, T> kvp in dict)
        {
            Debug.Log(kvp.Key + ": " + kvp.Value);
        }
    }

    public void TestAssetBundles()
    {
        // Needs a bundle to have been downloaded first; lastDownloadedAssetBundle is null before
        // then.
        string[] assets = lastDownloadedAssetBundle.GetAllAssetNames();
        foreach (string asset in assets)
        {
            Debug.Log(asset);
        }
    }

    /*
     *  UPDATE ASSETS
     */
    public IEnumerator UpdateAssets()
    {
        var updateConfigVersionPath = PlatformConfigurator.Instance.GetPlatformStringForAssetConfiguration();
        // Update bundles are listed under AssetBundles.<platform>.updates, and their order sets
        // the index carried by UpdatedAssetsDownloadedEvent.
        var updatesJson = assetsJson["AssetBundles"][updateConfigVersionPath]["updates"];
        for (int i = 0; i < updatesJson.Count(); i++)
        {
            var bundlePath = updatesJson[i]["url"].ToString();
            string bundleUrl = assetSource.GetUpdateAssetBundleURL(bundlePath);

            uint bundleVersion = updatesJson[i]["version"].ToObject<uint>();
            // The main callback also stores the update bundle in downloadedBundleDictionary and
            // makes it lastDownloadedAssetBundle.
            yield return StartCoroutine(Downloader.Instance.DownloadAssetBundle(bundleUrl, bundleVersion, OnMainAssetBundleDownloadComplete));

            // Loading overwrites same-named entries in the asset dictionaries, so this bundle's
            // assets take over before the event fires.
            yield return LoadBundleAssetsAsync(lastDownloadedAssetBundle);

            // Notify the UpdateAssetEvent after a bundle has replaced the previous images.
            EventManager.Instance.TriggerEvent(new UpdatedAssetsDownloadedEvent(i));

            // Only after the new assets are loaded is the bundle named in the replace field
            // unloaded and removed; that name must be a key in downloadedBundleDictionary or the
            // indexer throws.
            UnloadAssetBundle(updatesJson[i]["replace"].ToString());
        }
    }

    public IEnumerator UpdateSpecificArea(string areaName)
    {
        // Before switching areas, listeners are told the current area image is being left, and the
        // previous area bundle is unloaded together with its assets.
        if (lastUsedSpecificBundle != null)
        {
            EventManager.Instance.TriggerEvent(new LeaveAreaEvent(singleAreaImage.name));
            lastUsedSpecificBundle.Unload(true);
        }

        var specificConfigVersionPath = PlatformConfigurator.Instance.GetPlatformStringForAssetConfiguration();
        // Each HQ entry carries id, url and version fields, and areaName is matched against id.
        var specificUpdatesJson = assetsJson["AssetBundles"][specificConfigVersionPath]["HQ"] as JArray;

        for (int i = 0; i < specificUpdatesJson.Count; i++)
        {
            if (areaName.Equals(specificUpdatesJson[i]["id"].ToString()))
            {
                var bundlePath = specificUpdatesJson[i]["url"].ToString();
                string bundleUrl = assetSource.GetHQAssetBundleURL(bundlePath);

                uint bundleVersion = specificUpdatesJson[i]["version"].ToObject<uint>();
                // The area bundle goes to OnUpdateAssetBundleDownloadComplete, not the main
                // dictionary, so LoadAllDownloadedAssetsAsync never sees it.
                yield return StartCoroutine(Downloader.Instance.DownloadAssetBundle(bundleUrl, bundleVersion, OnUpdateAssetBundleDownloadComplete));
                // Loads the area's texture into singleAreaImage, which GetSingleAreaImage returns.
                yield return LoadSingleAreaBundle(lastUsedSpecificBundle);
                EventManager.Instance.TriggerEvent(new UpdateSingleAreaEvent());
                // Stops at the first matching id; with no match nothing is downloaded and no event
                // is raised, though the previous bundle has already been unloaded.
                break;
            }
        }
    }

    /*
     * UNLOAD ASSET BUNDLE
     */
    private void UnloadAssetBundle(string bundleName)
    {
        // WillUnload a Bundle downloaded previously.
        downloadedBundleDictionary[bundleName].Unload(true);
        // Removing the entry keeps LoadAllDownloadedAssetsAsync and UnloadAllBundles from reaching
        // the unloaded bundle later.
        downloadedBundleDictionary.Remove(bundleName);
    }

    public void UnloadAllBundles()
    {
        foreach (var bundle in downloadedBundleDictionary)
        {
            // Each entry is looked up again by bundle name and unloaded with its loaded assets,
            // but stays in the dictionary.
            downloadedBundleDictionary[bundle.Value.name].Unload(true);
        }
    }
}
