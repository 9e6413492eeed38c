/*
 * Describes one map connector: its id, model and route, transform values, animation flag and its
 * own properties.
 */
using UnityEngine;

[System.Serializable]
public class MapConnectorData
{
	public string id { get; set; }
	public string model { get; set; }
	public string route { get; set; }
	public Vector3 position { get; set; }
	public Vector3 eulerRotation { get; set; }
	public Vector3 scale { get; set; }
	public bool is_animated { get; set; }
	public MapConnectorCommonPropertiesData properties { get; set; }
}
