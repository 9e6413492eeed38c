using UnityEngine;

public class MapSizeMeasurer : MonoBehaviour
{
    public GameObject mapObject;

    /// <summary>
    /// Starts at the map object's position with zero size, so the measured box holds that point
    /// and the map's renderers.
    /// </summary>
    private Bounds bounds = new Bounds();
    float height;
    float width;
    float depth;

    void Start()
    {
        bounds = new Bounds(mapObject.transform.position, Vector3.zero);
        ExtendBounds(mapObject);
        GetTotalSize();
    }

    void ExtendBounds(GameObject obj)
    {
        Renderer r = obj.GetComponent<Renderer>();

        if (r != null)
        {
            // Renderer bounds are in world space, so the size includes scale and rotation.
            bounds.Encapsulate(r.bounds);
        }

        for (int i = 0; i < obj.transform.childCount; i++)
        {
            // Walks all descendants, including inactive ones.
            ExtendBounds(obj.transform.GetChild(i).gameObject);
        }
    }

    void GetTotalSize()
    {
        width = bounds.size.x;
        height = bounds.size.y;
        depth = bounds.size.z;
    }

    /// <summary>
    /// Not called, so the sizes are computed but never logged.
    /// </summary>
    void DisplaySize()
    {
        Debug.Log("width: " + width);
        Debug.Log("height: " + height);
        Debug.Log("depth: " + depth);
    }
}
