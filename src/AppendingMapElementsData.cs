/// <summary>
/// Bundles a map's area button collection and its connector collection.
/// </summary>
public class AppendingMapElementsData
{
    public AppendingAreaButtonCollectionData buttons { get; set; }
    public MapConnectorCollectionData connectors { get; set; }
}
