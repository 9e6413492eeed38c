/*
 * Mutable set of hotspot fields: id, name, position, command and an integer type.
 */
using UnityEngine;

public class HotspotData
{
    public string id { get; set; }
    public string name { get; set; }
    public Vector3 position { get; set; }
    public Command hotspotCommand { get; set; }
    public int hotspot_type { get; set; }
}
