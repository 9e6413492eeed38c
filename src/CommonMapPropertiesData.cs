/*
 * Groups the position, rotation, scroll handle size and center, and the container and content
 * bounds used for maps.
 */
using UnityEngine;

public class CommonMapPropertiesData
{
    public Vector3 position { get; set; }
    public Vector3 eulerRotation { get; set; }
    public Vector3 scrollhandle_size { get; set; }
    public Vector3 scrollhandle_center { get; set; }
    public CustomBounds container_bounds { get; set; }
    public CustomBounds content_bounds { get; set; }
}
