using UnityEngine;

/// <summary>
/// This script is for the Map Button on the non VR interface.
/// </summary>
public class NonVRMapButton : MonoBehaviour
{
    [SerializeField] private GameObject mapZoomSlider;
    private bool mapOpen = false;

    public void ToggleMap()
    {
        // The flag flips even without a slider, so it stays in step with the clicks.
        mapOpen = !mapOpen;

        if(mapZoomSlider != null)
        {
            mapZoomSlider.SetActive(mapOpen);
        }
    }
}
