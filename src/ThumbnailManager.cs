using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Runtime.InteropServices;

/// <summary>
/// Managed the thumbnail in the UI loading panel.
/// </summary>
public class ThumbnailManager : MonoBehaviour {

    [SerializeField]
    private Image thumbnailImage;

    [DllImport("__Internal")]
    private static extern void FadeOutProgressPanel();

    private Sprite thumbnail;
    private AssetBundle bundle;

    /// <summary>
    /// Loads and displays thumbnail in the UI.
    /// </summary>
    /// <param name="bundle"></param>
    public void LoadThumbnail(AssetBundle bundle) {
        // Loading runs as a coroutine so the frame is not blocked while assets load.
        StartCoroutine(LoadThumbnailRoutine(bundle));
    }
    public IEnumerator LoadThumbnailRoutine(AssetBundle bundle) { 
        this.bundle = bundle;
        // Every sprite in the bundle is requested; the first asset of the request is taken as the
        // thumbnail.
        AssetBundleRequest ar = bundle.LoadAllAssetsAsync<Sprite> ();
        // Waits one frame at a time until the asynchronous load ends.
        while (!ar.isDone) {
            yield return null;
        }
        thumbnail = ar.asset as Sprite;
        thumbnailImage.sprite = thumbnail;
        // The progress panel is faded out through a browser-side function only after the sprite is
        // set.
        FadeOutProgressPanel();
    }

    /// <summary>
    /// Unloads thumbnail in the UI.
    /// </summary>
    public void UnloadThumbnail()
    {
        // Passing true also unloads assets already loaded from the bundle, which includes the
        // thumbnail sprite.
        bundle.Unload(true);
        Destroy(thumbnail);
    }
}
