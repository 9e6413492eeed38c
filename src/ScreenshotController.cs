using UnityEngine;
/// <summary>
/// Renders one frame of the assigned camera at screen size into a new texture, which the caller
/// receives.
/// </summary>
public class ScreenshotController : MonoBehaviour
{
    [SerializeField]
    private Camera cam;
    public Texture2D TakeScreenshot()
    {
        int width = Screen.width;
        int height = Screen.height;

        //Set up Rendertexture, Rect, and Texture 
        //with the screen width and height.
        RenderTexture renderTexture = RenderTexture.GetTemporary(width, height, 16);
        // The camera renders into the temporary texture only while this method runs; its target is
        // reset below.
        cam.targetTexture = renderTexture;
        Rect renderRect = new Rect(0, 0, width, height);
        Texture2D takenScreenshot = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.ARGB32, false);

        // Render the camera's view and apply the rendertexture
        // to texture2d that is going to be saved.
        cam.Render();
        // ReadPixels reads from the active render texture, so it must be set before the read.
        RenderTexture.active = renderTexture;
        takenScreenshot.ReadPixels(renderRect, 0, 0);
        // Apply uploads the pixels that were read to the GPU copy of the texture, so it can be
        // shown.
        takenScreenshot.Apply();

        // Reset the active render and camera target texture.
        cam.targetTexture = null;
        RenderTexture.active = null;
        // The temporary texture goes back to the pool; the returned Texture2D stays separate and
        // needs its own cleanup.
        RenderTexture.ReleaseTemporary(renderTexture);

        return takenScreenshot;
    }
}
