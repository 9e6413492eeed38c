/*
 * Wraps a map element's GameObject. Position is stored apart and reaches the transform, in world
 * space, only when SetPosition is called. IsActive uses the object's own active flag, not its
 * state in the hierarchy.
 */
using UnityEngine;

public class MapElement
{
    protected GameObject go;
    protected bool animationsAreRunning;

    public MapElement(GameObject go)
    {
        this.go = go;
    }

    public virtual string Name { get; set; }
    public virtual Vector3 Position { get; set; }

    public bool IsActive
    {
        get
        {
            return go.activeSelf;
        }
        set
        {
            go.SetActive(value);
        }
    }

    public void SetPosition()
    {
        go.transform.position = Position;
    }

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        go.transform.SetParent(parent, worldPositionStays);
    }
}
