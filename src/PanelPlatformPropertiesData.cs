/*
 * Pairs a desktop layout with a VR layout for the same item.
 */
using UnityEngine;

public class PanelPlatformPropertiesData
{
    public PanelCommonPropertiesData desktop { get; set; }
    public PanelCommonPropertiesData vr { get; set; }
}
