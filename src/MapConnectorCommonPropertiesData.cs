/*
 * Holds the colour shared by connectors in a collection.
 */
using UnityEngine;

[System.Serializable]
public class MapConnectorCommonPropertiesData
{
    public Color color { get; set; }
}
