/// <summary>
/// Plain data naming one toggling in-map element group and whether it is hidable.
/// </summary>
public class TogglingInMapElementsData
{
	public string name { get; set; }

	public bool hidable { get; set; }
}
