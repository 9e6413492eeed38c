using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds event listeners used in VR platform.
/// </summary>
public class VRMapUIController : MapUIController
{
    public VRMapUIController(MapController mapController) : base(mapController)
    {

    }

    /// <summary>
    /// Adds no VR-specific behaviour of its own.
    /// </summary>
    protected override void SetPanelActive(PanelUI toggledPanel, bool value)
    {
        base.SetPanelActive(toggledPanel, value);
    }
}
