/*
 * Groups a page's component configs by kind: buttons, PDFs, videos, bullets, texts and images,
 * each with its own config type.
 */
using UnityEngine;

public class PanelPageComponentCollectionData
{
    public PanelPageButtonConfigData buttons { get; set; }
    public PanelPagePDFConfigData pdfs { get; set; }
    public PanelPageVideoConfigData videos { get; set; }
    public PanelPageBulletConfigData bullets { get; set; }
    public PanelPageTextConfigData texts { get; set; }
    public PanelPageImageConfigData images { get; set; }
}
