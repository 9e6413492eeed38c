/// <summary>
/// The map UI panels; the value is the panel's index in MapUIController's panel array.
/// </summary>
public enum MapPanelUIType
{
    MapPanel,
    MapSelectionPanel,
    PathSelectionPanel,
    SectionSelectionPanel,
    TransformPanel,
    MapControlsPanel
}
