using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns every panel of the current area, keyed by panel ID. It picks the VR or desktop factory and
/// canvas at construction. Panels are created in bulk when an area loads, opened on window events,
/// and all destroyed on any scene change. On desktop it switches window mode as panels open and
/// close. On VR it places each opened panel near its hotspot and announces whether panels are
/// active.
/// </summary>
public class PanelController
{
    PanelFactory panelFactory;
    Dictionary<string, Panel> panelDictionary;
    Transform panelCanvasTransform;
    Transform cameraTransform;
    /// <summary>
    /// ID of the last opened panel, used by OnBackButtonPressed. It stays null until a panel is
    /// opened.
    /// </summary>
    string currentPanelID;

    public PanelController(Transform cameraTransform)
    {
        if (PlatformConfigurator.Instance.ISVR)
        {
            // The canvas is found by fixed scene object names. GameObject.Find returns null when
            // the root is missing, so this line then throws.
            panelCanvasTransform = GameObject.Find("TourSceneController").transform.Find("WindowViewController").Find("VRWindow").transform;
            panelFactory = new VRPanelFactory(panelCanvasTransform);
        }
        else
        {
            // On desktop the panels go under the Canvas found inside the NonVRWindow object.
            panelCanvasTransform = GameObject.Find("TourSceneController").transform.Find("WindowViewController").Find("NonVRWindow").GetComponentInChildren<Canvas>().transform;
            panelFactory = new DesktopPanelFactory(panelCanvasTransform);
        }

        panelDictionary = new Dictionary<string, Panel>();
        this.cameraTransform = cameraTransform;

        AddEvents();
    }

    private void AddEvents()
    {
        EventManager.Instance.AddListener<OpenWindowEvent>(OnOpenWindowEvent);
        // Changing or going back a scene both destroy every panel.
        EventManager.Instance.AddListener<ChangeSceneEvent>(OnChangeSceneEvent);
        EventManager.Instance.AddListener<GoToPreviousSceneEvent>(OnGoToPrevSceneEvent);
    }

    void OnOpenWindowEvent(OpenWindowEvent e)
    {
        OpenPanel(e.WindowID, e.HotspotPosition, e.HotspotButtonIndex);
    }

    void OnChangeSceneEvent(ChangeSceneEvent e)
    {
        DestroyPanels();
    }

    private void DestroyPanels()
    {
        foreach (KeyValuePair<string, Panel> entry in panelDictionary)
        {
            // Each panel is hidden before destruction, so VR listeners get its closed event.
            entry.Value.SetActive(false);
            entry.Value.Destroy();
        }

        panelDictionary.Clear();

        // With no panels left, desktop leaves window mode and VR announces that no panels are
        // active.
        if (!PlatformConfigurator.Instance.ISVR)
        {
            AppModes.Instance.SetWindowActive(false);
        }
        else
        {
            EventManager.Instance.TriggerEvent(new PanelsActiveEvent(false));
        }
    }

    void OnGoToPrevSceneEvent(GoToPreviousSceneEvent e)
    {
        DestroyPanels();
    }

    public void SetPanelProperties()
    {
        // Without panel config the factory keeps its built-in defaults.
        if (ConfigController.Instance.GetPanelData() != null)
        {
            panelFactory.SetPanelProperties(ConfigController.Instance.GetPanelData().default_properties);
        }
    }

    public void LoadPanelsInArea(string[] panelIDs)
    {
        // Properties go to the factory first, because creating a panel lays it out from them.
        SetPanelProperties();
        LoadPanelDictionary(panelIDs);
    }

    private void LoadPanelDictionary(string[] panelIDs)
    {
        for (int i = 0; i < panelIDs.Length; i++)
        {
            // Dictionary.Add throws ArgumentException on a duplicate ID, including one still
            // loaded from an earlier call.
            panelDictionary.Add(panelIDs[i], panelFactory.CreatePanel(panelIDs[i]));
            panelDictionary[panelIDs[i]].OnPanelExit = OnPanelExit;
        }
    }

    private void OnPanelExit(int hotspotIndex)
    {
        EventManager.Instance.TriggerEvent(new PanelClosingEvent(hotspotIndex));
        // Runs after the exiting panel has hidden itself, so it is not counted as active.
        CheckPanelMode();
    }

    private void CheckPanelMode()
    {
        // Stays false when no panel is active, including when there are no panels.
        bool isActive = false; 

        foreach (KeyValuePair<string, Panel> entry in panelDictionary)
        {
            if (entry.Value.IsActive)
            {
                isActive = true;
                break;
            }
        }

        // Desktop window mode follows whether any panel is still open. VR sends an event only once
        // none remain.
        if (!PlatformConfigurator.Instance.ISVR)
        {
            AppModes.Instance.SetWindowActive(isActive);
        }
        else if (!isActive)
        {
            EventManager.Instance.TriggerEvent(new PanelsActiveEvent(isActive));
        }
    }

    /// <summary>
    /// Delete all panels
    /// </summary>
    public void ClearPanelDictionary()
    {
        // Drops the panel references only. Unlike DestroyPanels, it neither hides nor destroys
        // their objects.
        panelDictionary.Clear();
    }

    /// <summary>
    /// Opens a panel based on the panelID
    /// </summary>
    /// <param name="panelID"></param>
    /// <param name="hotspotPosition"></param>
    /// <param name="hotspotIndex"></param>
    public void OpenPanel(string panelID, Vector3 hotspotPosition, int hotspotIndex)
    {
        currentPanelID = panelID;
        // The panel ID must already be loaded, or the indexer throws KeyNotFoundException.
        panelDictionary[panelID].SetFirstPage();
        panelDictionary[panelID].SetHotspotButtonIndex(hotspotIndex);
        panelDictionary[panelID].SetActive(true);

        if (!PlatformConfigurator.Instance.ISVR)
        {
            // Desktop enters window mode only for panels that ask for the mode block.
            if (panelDictionary[panelID].ActivatesPanelModeBlock)
            {
                AppModes.Instance.SetWindowActive(true);
            }
        }
        else
        {
            EventManager.Instance.TriggerEvent(new PanelsActiveEvent(true));
            // On VR the panel is placed in front of the camera near the hotspot, then turned to
            // face along the camera-to-panel line.
            Vector3 panelPosition = FindPanelPosition(hotspotPosition);

            SetPanelPosition(panelDictionary[panelID], panelPosition);
            SetPanelRotation(panelDictionary[panelID], panelPosition);
        }
    }

    /// <summary>
    /// Occur when the physical back button is pressed
    /// </summary>
    public void OnBackButtonPressed()
    {
        // Acts on the last opened panel. Before any panel is opened the ID is null and the lookup
        // throws.
        panelDictionary[currentPanelID].OnBackButton();
    }

    /// <summary>
    /// Finds the panel's position and rotation in VR
    /// </summary>
    /// <param name="hotspotPosition">Position of the hotspot that opens the panel</param>
    /// <returns></returns>
    private Vector3 FindPanelPosition(Vector3 hotspotPosition)
    {
        Vector3 hotspotDirection = hotspotPosition - cameraTransform.position;

        Vector3 rightDirection = Quaternion.FromToRotation(
            new Vector3(hotspotPosition.x, cameraTransform.position.y, hotspotPosition.z) - cameraTransform.position, hotspotDirection) * Vector3.up;

        // Swings the direction 45 degrees about that axis and puts the panel 0.3 from the camera.
        // Example: camera at origin, hotspot (0, 0, 2) gives axis up, direction (0.707, 0, 0.707),
        // position (0.212, 0, 0.212).
        return (Quaternion.AngleAxis(45f, rightDirection) * hotspotDirection).normalized * 0.3f + cameraTransform.position;
    }

    /// <summary>
    /// Defines the panel's position
    /// </summary>
    /// <param name="panel"></param>
    /// <param name="panelPosition"></param>
    private void SetPanelPosition(Panel panel, Vector3 panelPosition)
    {
        panel.SetPosition(panelPosition);
    }

    /// <summary>
    /// Defines the panel's rotation
    /// </summary>
    /// <param name="panel"></param>
    /// <param name="panelPosition"></param>
    private void SetPanelRotation(Panel panel, Vector3 panelPosition)
    {
        // The panel's forward axis points from the camera toward the panel.
        panel.SetRotation(Quaternion.LookRotation(panelPosition - cameraTransform.position));
    }

    /// <summary>
    /// Used for the VR mouse controller in the menu
    /// </summary>
    /// <param name="v"></param>
    public void SetPanelsActive(bool v)
    {
        // Toggles the shared canvas, which shows or hides all panels at once.
        panelCanvasTransform.gameObject.SetActive(v);
    }
}
