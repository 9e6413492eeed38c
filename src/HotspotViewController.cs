/*
 * Keeps a list of the hotspot buttons already placed under this object for the current platform
 * and configures them from hotspots by index. InitializeHotspotViewController must run before
 * InitializeHotspotButtons, since it creates the list and takes this transform as the parent.
 * Unlike HotspotController, its SetupHotspots can switch on video-player hotspots through a flag
 * and sets no icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class HotspotViewController : MonoBehaviour
{
    List<HotspotButton> hotspotButtons;
    Transform hotspotsParent;

    public void InitializeHotspotViewController()
    {
        hotspotsParent = transform;
        hotspotButtons = new List<HotspotButton>();
    }

    public void InitializeHotspotButtons()
    {
        for (int i = 0; i < hotspotsParent.childCount; ++i)
        {
            // Child i must hold a VRHotspot or NonVRHotspot object matching the platform, and
            // button i is initialized with index i.
            if (PlatformConfigurator.Instance.ISVR)
                hotspotButtons.Add(hotspotsParent.GetChild(i).Find("VRHotspot").GetComponent<HotspotVRButton>());
            else
                hotspotButtons.Add(hotspotsParent.GetChild(i).Find("NonVRHotspot").GetComponent<HotspotButton>());
            hotspotButtons[i].Initialize(i);
        }
    }

    public void SetupHotspots(List<Hotspot> hotspots, bool includesVideoPlayerHotspots)
    {
        for (int i = 0; i < hotspots.Count; ++i)
        {
            // Non-video hotspots are always enabled; video-player ones only when
            // includesVideoPlayerHotspots is true, and otherwise keep their current state.
            if (!(hotspots[i].Command is VideoPlayerHotspotCommand))
            {
                EnableHotspot(i);
            }
            else if (includesVideoPlayerHotspots)
            {
                EnableHotspot(i);
            }
            LocateHotspot(i, hotspots[i].TP);
            SetHotspotCommand(i, hotspots[i].Command);
            SetHotspotName(i, hotspots[i].Title);
        }
    }

    void EnableHotspot(int index)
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

    public void DisableHotspot(int hotspotIndex)
    {
        hotspotButtons[hotspotIndex].SetActive(false);
    }

    /// <summary>
    /// Hides all buttons but keeps them listed for reuse.
    /// </summary>
    public void DisableHotspots()
    {
        for (int i = 0; i < hotspotButtons.Count; ++i)
        {
            hotspotButtons[i].SetActive(false);
        }
    }
}
