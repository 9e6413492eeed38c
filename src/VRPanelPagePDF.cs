/*
 * A VR PDF component that passes its data, defaults and object straight to PanelPagePDF.
 */
using UnityEngine;

class VRPanelPagePDF : PanelPagePDF
{
    public VRPanelPagePDF(PanelPagePDFData panelPageComponentData, PanelPagePDFPropertiesData defaultProperties, GameObject panelPagePDFObject) : base(panelPageComponentData, defaultProperties, panelPagePDFObject)
    {
    }
}
