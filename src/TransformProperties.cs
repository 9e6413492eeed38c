/*
 * Holds a position and rotation. When only a position is given, the rotation looks along the
 * vector from the origin to that position, so (0,0,5) gives the identity rotation.
 */
using UnityEngine;

public class TransformProperties
{
    public Vector3 Position { get; private set; }

    private Quaternion rotation;
    public Quaternion Rotation { get { return rotation; } }

    public TransformProperties(Vector3 position) : this(position, FindRotation(position))
    { }

    public TransformProperties(Vector3 position, Quaternion rotation)
    {
        Position = position;
        this.rotation = rotation;
    }

    private static Quaternion FindRotation(Vector3 pos)
    {
        return Quaternion.LookRotation(pos);
    }
}
