/*
 * Groups common map properties with an array of map entries.
 */
using UnityEngine;
public class MapConfigData
{
    public CommonMapPropertiesData Properties { get; set; }
    public MapData[] Maps { get; set; }
}
