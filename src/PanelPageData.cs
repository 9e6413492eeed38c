/*
 * Pairs a panel page's properties with its collection of components.
 */
using UnityEngine;

public class PanelPageData
{
    public PanelPagePropertiesData properties { get; set; }
    public PanelPageComponentCollectionData components { get; set; }
}
