/*
 * Holds a hotspot's name, position, attached command and integer type code.
 */
using UnityEngine;

public class HotspotInfo
{
    public string name { get; set; }
    public Vector3 position { get; set; }
    public CommandData command { get; set; }
    public int hotspot_type { get; set; }
}
