/*
 * Pairs desktop and VR default panel properties with panels keyed by string.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelConfigData
{
    public PanelPlatformPropertiesData default_properties { get; set; }
    public Dictionary<string, PanelData> collection { get; set; }
}
