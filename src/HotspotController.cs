/*
 * Builds and drives the hotspot buttons for the current platform, VR or not. The constructor finds
 * the object tagged HotspotViewController, loads six icon sprites and picks the VR or non-VR
 * button prefab. One of the InitializeHotspotButtons overloads then fills hotspotButtons, either
 * from existing children or by instantiating a given count. SetupHotspots pairs hotspots with
 * buttons by index, so there must be at least as many buttons as hotspots; it does not enable
 * video-player hotspots, which EnableVideoHotspot switches on separately.
 */
using System.Collections.Generic;
using UnityEngine;

public class HotspotController
{
    GameObject hotspotPrefab;
    public List<HotspotButton> hotspotButtons;
    Transform hotspotsParent;
    Sprite[] iconImages;

    public HotspotController()
    {
        InitializeHotspotController();
        LoadHotspotPrefab();
    }

    void InitializeHotspotController()
    {
        hotspotButtons = new List<HotspotButton>();
        // Needs an object with this tag in the scene when the controller is constructed.
        hotspotsParent = GameObject.FindGameObjectWithTag("HotspotViewController").transform;
        // A hotspot's HotspotType indexes this array directly, so valid types run from 0 to 5 in
        // this order.
        iconImages = new Sprite[] { Resources.Load<Sprite>("TourUI/360IconNew"),Resources.Load<Sprite>("TourUI/InfoIconThinNew"), Resources.Load<Sprite>("TourUI/AudioHotspotIconNew"),
            Resources.Load<Sprite>("TourUI/360IconPlay"), Resources.Load<Sprite>("TourUI/VideoPlayIconNew"), Resources.Load<Sprite>("TourUI/DroneIconNew") };
    }

    void LoadHotspotPrefab()
    {
        string hotspotPrefabPath = PlatformConfigurator.Instance.ISVR ? "Prefabs/VRHotspot" : "Prefabs/NonVRHotspot";
        hotspotPrefab = Resources.Load<GameObject>(hotspotPrefabPath);
    }

    void InitializeHVC()
    {
        InitializeHotspotButtons();
    }

    /// <summary>
    /// Expects hotspotButtons to be empty, since button i is read back by the loop index.
    /// </summary>
    public void InitializeHotspotButtons()
    {
        for (int i = 0; i < hotspotsParent.childCount; ++i)
        {
            // Each child must hold an object named VRHotspot or NonVRHotspot matching the
            // platform.
            if (PlatformConfigurator.Instance.ISVR)
                hotspotButtons.Add(hotspotsParent.GetChild(i).Find("VRHotspot").GetComponent<HotspotVRButton>());
            else
                hotspotButtons.Add(hotspotsParent.GetChild(i).Find("NonVRHotspot").GetComponent<HotspotButton>());
            hotspotButtons[i].Initialize(i);
        }
    }

    /// <summary>
    /// Appends totalHotspotCount new prefab instances under hotspotsParent; like the other
    /// overload, it expects an empty list because it reads buttons back by loop index.
    /// </summary>
    public void InitializeHotspotButtons(int totalHotspotCount)
    {
        // May be absent; only the VR branch uses it.
        GameObject gazePointerRing = GameObject.Find("GazePointerRing");
        Transform gazePointerRingTransform = null;
        if (gazePointerRing != null)
        {
            gazePointerRingTransform = gazePointerRing.transform;
        }

        for (int i = 0; i < totalHotspotCount; ++i)
        {
            var createdPrefab = GameObject.Instantiate(hotspotPrefab, hotspotsParent);
            if (PlatformConfigurator.Instance.ISVR)
            {
                hotspotButtons.Add(createdPrefab.GetComponent<HotspotVRButton>());
                // Looks up the camera object by name on every pass, so it must exist in the scene.
                hotspotButtons[i].GetComponent<Canvas>().worldCamera = GameObject.Find("VRCamera").GetComponent<Camera>();
                ((HotspotVRButton)hotspotButtons[i]).Initialize(i, gazePointerRingTransform);
                // When the ring exists, each VR button is handed to its animator in turn.
                if (gazePointerRingTransform != null)
                {
                    gazePointerRingTransform.GetComponent<GazePointerAnimator>()
                        .SetHotspotTransforms(hotspotButtons[i].transform);
                }
            }
            else
            {
                hotspotButtons.Add(createdPrefab.GetComponent<HotspotButton>());
                hotspotButtons[i].GetComponent<Canvas>().worldCamera = GameObject.Find("NonVRCamera").GetComponent<Camera>();
                hotspotButtons[i].Initialize(i);
            }
        }
    }

    public void InitializeHotspots(List<Hotspot> hotspots)
    {
        SetupHotspots(hotspots);
    }

    public void SetupHotspots(List<Hotspot> hotspots)
    {
        for (int i = 0; i < hotspots.Count; ++i)
        {
            // Video-player hotspots are placed and configured here but left in their current
            // active state.
            if (!(hotspots[i].Command is VideoPlayerHotspotCommand))
            {
                EnableHotspot(i);
            }
            LocateHotspot(i, hotspots[i].TP);
            SetHotspotCommand(i, hotspots[i].Command);
            SetHotspotName(i, hotspots[i].Title);
            // A type outside 0 to 5 makes the icon lookup throw.
            SetHotspotIcon(i, hotspots[i].HotspotType);
        }
    }

    public void EnableHotspot(int index)
    {
        hotspotButtons[index].SetActive(true);
    }

    void LocateHotspot(int index, TransformProperties tp)
    {
        hotspotButtons[index].LocateHotspot(tp);
    }

    void SetHotspotCommand(int index, Command hotspotCommand)
    {
        hotspotButtons[index].SetHotspotCommand(hotspotCommand);
    }

    void SetHotspotName(int index, string hotspotName)
    {
        hotspotButtons[index].SetHotspotName(hotspotName);
    }

    void SetHotspotIcon(int index, int hotspotType)
    {
        hotspotButtons[index].SetHotspotIcon(iconImages[hotspotType]);
    }

    public void DisableHotspot(int hotspotIndex)
    {
        hotspotButtons[hotspotIndex].SetActive(false);
    }

    /// <summary>
    /// Deactivates every button but keeps them in the list so SetupHotspots can reuse them.
    /// </summary>
    public void DisableHotspots()
    {
        for (int i = 0; i < hotspotButtons.Count; ++i)
        {
            hotspotButtons[i].SetActive(false);
        }
    }

    public void SetHotspotRaycastersActive(bool value)
    {
        for (int i = 0; i < hotspotButtons.Count; ++i)
        {
            hotspotButtons[i].SetRaycasterActive(value);
        }
    }

    /// <summary>
    /// Shows or hides all buttons at once through their parent, leaving each button's own active
    /// state as it was.
    /// </summary>
    public void SetHotspotsActive(bool value)
    {
        hotspotsParent.gameObject.SetActive(value);
    }

    /// <summary>
    /// Relies on the same index pairing as SetupHotspots, so it should follow it with the same
    /// list.
    /// </summary>
    public void EnableVideoHotspot(List<Hotspot> hotspots)
    {
        for (int i = 0; i < hotspots.Count; ++i)
        {
            if (hotspots[i].Command is VideoPlayerHotspotCommand)
            {
                EnableHotspot(i);
            }
        }
    }

}
