/*
 * Wraps a spawned connector object and applies its data's world position through the base
 * SetPosition, plus its local rotation and scale, each only when its method is called.
 */
using UnityEngine;

public class MapConnector : MapElement
{
    private MapConnectorData mad;
    private GameObject mapConnectorObject;
    private Animation animation;

    public MapConnector(MapConnectorData mad, GameObject mapConnectorObject) : base(mapConnectorObject)
    {
        this.mad = mad;
        Position = mad.position;
        animation = mapConnectorObject.GetComponent<Animation>();
    }

    public void Initialize()
    {
    }

    public void SetRotation()
    {
        go.transform.localEulerAngles = mad.eulerRotation;
    }

    public void SetScale()
    {
        go.transform.localScale = mad.scale;
    }
}
