/*
 * Holds four points marking the top, bottom, left and right edges.
 */
using UnityEngine;

public class CustomBounds
{
    public Vector3 top { get; set; }
    public Vector3 bottom { get; set; }
    public Vector3 left { get; set; }
    public Vector3 right { get; set; }
}
