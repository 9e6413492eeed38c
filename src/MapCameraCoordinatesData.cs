/*
 * Holds a camera position and rotation, and a pair of them as start and target.
 */
using UnityEngine;

public class MapCameraCoordinatesData
{
    public Vector3 position { get; set; }
    public Vector3 rotation { get; set; }
}

public class MapCameraData
{
    public MapCameraCoordinatesData start { get; set; }
    public MapCameraCoordinatesData target { get; set; }
}
