/*
 * Holds one map button's shared properties, target scene id, name, icon and world position.
 */
using UnityEngine;

public class AppendingAreaButtonData
{
    public MapButtonCommonPropertiesData default_properties {get;set;}
    public string sceneID { get; set; }
    public string name { get; set; }
    public string icon { get; set; }
    public Vector3 position { get; set; }
}
