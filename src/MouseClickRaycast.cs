/*
 * On a left or right mouse press, casts a ray from the cursor through the map camera, then moves
 * the first child, the pointer, to the chosen hit point and activates it.
 */
using System.Linq;
using UnityEngine;

public class MouseClickRaycast : MonoBehaviour
{
    private const string collisionPlaneName = "Collision Plane";
    private const float maxRayDistance = 100f;

    [SerializeField]
    private Camera mapCamera;

    private Transform pointerTransform;

    private void Awake()
    {
        // Requires at least one child, because GetChild(0) throws otherwise.
        pointerTransform = transform.GetChild(0);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            RaycastFromCursor();
        }
    }

    private void RaycastFromCursor()
    {
        Ray ray = mapCamera.ScreenPointToRay(Input.mousePosition);
        // RaycastAll returns hits in no fixed order, so they are sorted nearest first, as
        // GetCorrectHit expects.
        RaycastHit[] hits = Physics.RaycastAll(ray, maxRayDistance).OrderBy(h => h.distance).ToArray();

        if (hits.Length != 0)
        {
            RaycastHit hit = GetCorrectHit(hits);
            Debug.Log(hit.transform.name + " hit at " + hit.point);
            pointerTransform.position = hit.point;
            pointerTransform.gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("No hit");
        }
    }

    /// <summary>
    /// Returns the closest hit that is not the collision plane, or the closest hit if there is none.
    /// </summary>
    /// <param name="hits">Hits ordered by distance.</param>
    /// <returns>The chosen hit.</returns>
    private RaycastHit GetCorrectHit(RaycastHit[] hits)
    {
        RaycastHit hit = hits[0];

        if (hit.transform.name == collisionPlaneName)
        {
            // For example, hits on Collision Plane at distance 2 and on Terrain at distance 5 give
            // the Terrain hit; if every hit is the plane, hits[0] is kept.
            for (int i = 1; i < hits.Length; i++)
            {
                if (hits[i].transform.name != collisionPlaneName)
                {
                    hit = hits[i];
                    break;
                }
            }
        }

        return hit;
    }
}
