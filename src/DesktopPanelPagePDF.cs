/*
 * Desktop PDF component that adds nothing beyond what the PanelPagePDF base does with its data,
 * properties and object.
 */
using UnityEngine;
using UnityEngine.UI;
using Paroxe.PdfRenderer;

public class DesktopPanelPagePDF : PanelPagePDF
{
    public DesktopPanelPagePDF(PanelPagePDFData panelPageComponentData, PanelPagePDFPropertiesData defaultProperties, GameObject panelPagePDFObject) : base(panelPageComponentData, defaultProperties, panelPagePDFObject)
    {}
}
