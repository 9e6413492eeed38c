/*
 * Holds a PDF config's default properties and item list for the component factory; a missing list
 * is returned as an empty one.
 */
using UnityEngine;

public class PanelPagePDFConfigData : IPanelPageComponentConfigData
{
    public PanelPagePDFPropertiesData default_properties { get; set; }

    public PanelPagePDFData[] collection { get; set; }

    public PanelPageComponentData[] GetCollection()
    {
        return collection ?? new PanelPagePDFData[0];
    }


    public PanelPageComponentPropertiesData GetDefaultProperties()
    {
        return default_properties;
    }
}
