/// <summary>
/// Plain data for one map section: name, id, nested child sections, and element data used when
/// rebinding groups.
/// </summary>
public class MapSectionData
{
	public string name { get; set; }

	public string id { get; set; }

	public MapSectionData[] sections { get; set; }

	public MapElementsData elements { get; set; }

	public AppendingMapElementsData elements_to_append { get; set; }

	public TogglingInMapElementsData[] toggling_elements { get; set; }
}
