/*
 * Holds a list of connector entries with one shared set of default properties.
 */
using UnityEngine;

[System.Serializable]
public class MapConnectorCollectionData
{
    public MapConnectorCommonPropertiesData default_properties { get; set; }
	public MapConnectorData[] collection { get; set; }
}
