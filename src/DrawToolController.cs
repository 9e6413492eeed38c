using UnityEngine;
using UnityEngine.Windows;

/// <summary>
/// This class is in charge of turning on draw mode and taking a screenshot
/// </summary>
public class DrawToolController : MonoBehaviour
{
    public System.Action DrawModeClosing;

    [SerializeField] private DrawPanelController drawPanelController;
    [SerializeField] private ScreenshotController nonVRCameraScreenshotController;
    [SerializeField] private ScreenshotController mapCameraScreenshotController;

    private Texture2D screenshot;

    public void Initialize()
    {
        drawPanelController.Initialize();
        AddEvents();
    }

    private void AddEvents()
    {
        drawPanelController.DrawingCancelled += OnDrawingCancelled;
    }

    private void OnDrawingCancelled()
    {
        CloseDrawMode();
    }

    /// <summary>
    /// This methods activates draw tools and takes a screenshot of the section area or big map.
    /// </summary>
    /// <param name="isAreaMode"></param>
    public void ActivateDrawMode(bool isAreaMode)
    {
        // The screenshot is stored so CloseDrawMode can destroy it and free the texture.
        screenshot = isAreaMode ? nonVRCameraScreenshotController.TakeScreenshot() : mapCameraScreenshotController.TakeScreenshot();

        // assign screenshot to image
        drawPanelController.AddImageToDraw(screenshot);

        // Create a blank picture on which I can draw
        drawPanelController.SetActive(true);

        // No need VR hands during drawing
        AppModes.Instance.SetDrawingActive(true);

        CursorManager.Instance.SetCursor(CursorType.None);
    }

    /// <summary>
    /// Close canvas image that draw process has done on, raycast on it and the Canvas itself
    /// </summary>
    public void CloseDrawMode()
    {
        // Destroyed first so each session's screenshot texture is released.
        Destroy(screenshot);
        screenshot = null;
        drawPanelController.SetActive(false);
        // Not null-checked, so at least one subscriber must be attached before draw mode closes.
        DrawModeClosing();
        AppModes.Instance.SetDrawingActive(false);
    }
}
