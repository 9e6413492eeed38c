/*
 * Performs the web downloads for the asset and config controllers as coroutines and reports
 * results through callbacks. Before each non-local request it fetches fresh access tokens from the
 * server, or in WebGL builds copies them from the first tour entry, and sends the assets token in
 * a header; video URLs read VideosToken. Failed requests are only logged and their callbacks are
 * skipped, so callers must cope with state that was never updated.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

public class Downloader : MonoBehaviour
{
    #region Singleton
    private static Downloader instance;

    /// <summary>
    /// Sent as the __token__ header on every non-local request.
    /// </summary>
    public string assetsToken;
    public string VideosToken { get; private set; }
    public bool isLocal;
	public bool isWebGLBuild;

    private Timer timer;

    public static Downloader Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Downloader>();
                if (instance == null)
                {
                    var c = new GameObject("Downloader");
                    c.AddComponent<Downloader>();
                    instance = c.GetComponent<Downloader>();
                    // A Downloader created on demand is marked local, so it skips token requests
                    // and headers.
                    instance.isLocal = true;
                }
            }

            return instance;
        }
    }
    #endregion

    private void Initialize()
    {
        // The timer is not in use because unity doesn't allow calling a coroutine from another thread
    }

    private void OnTimerTrigger()
    {
        // Requests tokens for the tour at the index saved under tour_index.
        StartCoroutine(RequestAccessTokens(AccountManager.Instance.TourDataList.data[PlayerPrefs.GetInt("tour_index")].tour_id));
    }

    /**
     * Download json
     */
    public delegate void OnTextDownloadCompleteHandler(string downloadedText);
    public IEnumerator DownloadJson(string url, OnTextDownloadCompleteHandler OnTextDownloadComplete, Dictionary<string, string> headers = null)
    {
        // Outside local and WebGL modes, tokens are refreshed before every request; WebGL builds
        // copy them without a server call.
        if (isLocal == false && isWebGLBuild == false) {
            yield return StartCoroutine(RequestAccessTokens(AccountManager.Instance.TourDataList.data[PlayerPrefs.GetInt("tour_index")].tour_id));
        } else if(isWebGLBuild) {
			RetrieveTokens("");
		}
        var www = UnityWebRequest.Get(url);
        // isLocal also controls the header: local downloads go out without a token.
        if (!isLocal)
        {
            AddTokenHeader(www);
        }
        www.Send();
        // Polled each frame rather than yielding the request.
        while (!(www.isDone))
        {
            yield return null;
        }
        // On error the callback is not called, and the text is dropped after logging.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.LogError(www.error);
        }
        else
        {
            OnTextDownloadComplete(www.downloadHandler.text);
        }
        // Disposed on both paths once the text has been handed over.
        www.Dispose();
    }

    private void AddTokenHeader(UnityWebRequest www)
    {
        www.SetRequestHeader("__token__", assetsToken);
    }

    public delegate void OnAssetBundleCompleteHandler(string url, AssetBundle downloadedAssetBundle);

    public IEnumerator DownloadAssetBundle(string url, uint version, OnAssetBundleCompleteHandler OnAssetBundleComplete, Dictionary<string, string> headers = null)
    {
        if (isLocal == false && isWebGLBuild == false) {
            yield return StartCoroutine(RequestAccessTokens(AccountManager.Instance.TourDataList.data[PlayerPrefs.GetInt("tour_index")].tour_id));
        }
		else if(isWebGLBuild) {
			RetrieveTokens("");
		}
        
        // The version and a CRC of 0 go to Unity's asset-bundle request; a CRC of 0 skips the CRC
        // check.
        var www = UnityWebRequestAssetBundle.GetAssetBundle(url, version, 0);
        if (!isLocal) {
            AddTokenHeader(www);
        }
		www.Send();
		float lastValue = 0.0f;
        while (!(www.isDone))
        {
			// Progress events fire only after a gain of more than 0.01: from 0, readings of 0.005
			// then 0.012 raise one event, at 0.012.
			if((www.downloadProgress - lastValue) > .01f)
			{
				
				lastValue = www.downloadProgress;
				EventManager.Instance.TriggerEvent(new DownloadPercentageChangedEvent(lastValue));
			}
            yield return null;
        }

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            // The loaded bundle is taken from the asset-bundle download handler.
            AssetBundle downloadedAssetBundle = ((DownloadHandlerAssetBundle)www.downloadHandler).assetBundle;
            OnAssetBundleComplete(url, downloadedAssetBundle);
        }
        www.Dispose();
    }

    /**
     * Get Access token from server
     */
    public IEnumerator RequestAccessTokens(int id)
    {
        // The endpoint is the server URL plus api/tours/token/ and the tour id; the using block
        // disposes the request when done.
        using (UnityWebRequest www = UnityWebRequest.Get(ServerManager.Instance.SERVER_URL + "api/tours/token/" + id))
        {
            // Authorized with the signed-in user's access token.
            www.SetRequestHeader("Authorization", "Bearer " + AccountManager.Instance.User.access_token);
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                // The tokens stay unchanged when the token request fails.
                RetrieveTokens(www.downloadHandler.text);
            }
        }
    }

    private void RetrieveTokens(string responseText = "")
    {
        // Non-WebGL builds parse the server response; WebGL builds ignore it and read the first
        // tour entry's tokens regardless of tour_index.
        if (!isWebGLBuild) {
            var deserializedResponse = JsonConvert.DeserializeObject<AssetTokensResp>(responseText);
            assetsToken = deserializedResponse.data.assets_token;
            VideosToken = deserializedResponse.data.videos_token;
        } else {
			assetsToken = AccountManager.Instance.TourDataList.data[0].assets_token;
			VideosToken = AccountManager.Instance.TourDataList.data[0].videos_token;
        }
    }
}
