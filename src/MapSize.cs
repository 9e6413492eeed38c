/*
 * Logs at start the combined renderer bounds of this object and its children, with the center
 * given as an offset from this object's position.
 */
using UnityEngine;

public class MapSize : MonoBehaviour
{
    void Start()
    {
        // Starts as a zero-size box at the pivot, so the pivot always lies inside the logged
        // bounds even when the renderers sit elsewhere.
        Bounds bounds = new Bounds(transform.position, Vector3.zero);
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            bounds.Encapsulate(r.bounds);
        }
        Vector3 localCenter = bounds.center - transform.position;
        bounds.center = localCenter;
        Debug.Log("The local bounds of this model is " + bounds);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
