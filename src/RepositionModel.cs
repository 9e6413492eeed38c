/*
 * Finds the area-weighted centre of all mesh triangles in this object's hierarchy in world space
 * and the offset from the object's position to that centre. Reposition can then shift every direct
 * child by an offset. Call FindDistanceToCentre first, because it sets the transform that
 * Reposition moves.
 */
using UnityEngine;

public class RepositionModel : MonoBehaviour
{
    /// <summary>
    /// Accumulates area times centroid over all triangles, so dividing by totalArea gives the
    /// surface centre of the meshes rather than an average of their vertices.
    /// </summary>
    private Vector3 totalWeightedPositionSum;
    private float totalArea;
    private float triangleArea;
    private Vector3 triangleCentre;
    private Vector3 centrePoint;

    private Transform objectTransform;

    public Vector3 DistanceFromCentre { get; set; }

    /// <summary>
    /// Steps must run in this order: reset the sums, accumulate over the hierarchy, divide, then
    /// subtract.
    /// </summary>
    public void FindDistanceToCentre()
    {
        ResetValues();
        FindTotalWeightedPositionSumAndArea(objectTransform);
        FindCenterPoint();
        FindDistanceFromCenter();
    }

    private void ResetValues()
    {
        totalWeightedPositionSum = Vector3.zero;
        totalArea = 0;
        triangleArea = 0;
        // objectTransform is set only here, so Reposition throws until FindDistanceToCentre has
        // run.
        objectTransform = transform;
    }

    private void FindTotalWeightedPositionSumAndArea(Transform goTransform)
    {
        Debug.Log("Calculating for " + goTransform.name);
        CalculateAreaAndWeightedCenterForGameObjectIfItHasMesh(goTransform.gameObject);
        for (int i = 0; i < goTransform.childCount; i++)
        {
            FindTotalWeightedPositionSumAndArea(goTransform.GetChild(i));
        }
    }

    private void CalculateAreaAndWeightedCenterForGameObjectIfItHasMesh(GameObject go)
    {
        MeshFilter meshFilter = go.GetComponent<MeshFilter>();
        if (meshFilter != null)
        {
            Mesh mesh = meshFilter.sharedMesh;
            if (mesh != null)
            {
                CalculateAreaAndWeightedCenterForMesh(go.transform, mesh);
            }
        }
    }

    private void CalculateAreaAndWeightedCenterForMesh(Transform childTransform, Mesh mesh)
    {
        Vector3[] localSpaceVertices = mesh.vertices;
        int[] triangles = mesh.triangles;

        // Indices come in groups of three per triangle, and vertices are moved to world space so
        // that child transforms and scales count in the areas.
        for (int i = 0; i < mesh.triangles.Length; i += 3)
        {
            Vector3 p1 = childTransform.TransformPoint(localSpaceVertices[triangles[i]]);
            Vector3 p2 = childTransform.TransformPoint(localSpaceVertices[triangles[i + 1]]);
            Vector3 p3 = childTransform.TransformPoint(localSpaceVertices[triangles[i + 2]]);

            GetWeightedCenterForTriangle(p1, p2, p3);
        }
    }

    private void GetWeightedCenterForTriangle(Vector3 p1, Vector3 p2, Vector3 p3)
    {
        triangleCentre = CalculateTriangleCentre(p1, p2, p3);
        triangleArea = CalculateTriangleArea(p1, p2, p3);

        // Large triangles pull the centre harder: a triangle of area 2 centred at (1, 0, 0) adds
        // (2, 0, 0) to the sum and 2 to the total.
        totalWeightedPositionSum += triangleArea * triangleCentre;
        totalArea += triangleArea;
    }

    private Vector3 CalculateTriangleCentre(Vector3 p1, Vector3 p2, Vector3 p3)
    {
        return (p1 + p2 + p3) / 3.0f;
    }

    private float CalculateTriangleArea(Vector3 p1, Vector3 p2, Vector3 p3)
    {
        Vector3 v1 = p2 - p1;
        Vector3 v2 = p3 - p1;

        // Half the cross product's length is the triangle's area; degenerate triangles add zero
        // weight.
        float triangleArea = Vector3.Cross(v1, v2).magnitude * 0.5f;

        return triangleArea;
    }

    private void FindCenterPoint()
    {
        // If no mesh triangles were found, totalArea is 0 and the division gives non-finite
        // components.
        centrePoint = totalWeightedPositionSum / totalArea;
    }

    private void FindDistanceFromCenter()
    {
        // A world-space offset; Reposition turns it into the children's local space.
        DistanceFromCentre = transform.position - centrePoint;  
    }

    public void Reposition(Vector3 distance)
    {
        for (int i = 0; i < objectTransform.childCount; i++)
        {
            // The world-space offset is converted once per child with the parent's
            // InverseTransformVector, so rotation and scale of this object are taken into account
            // and every child moves by the same world offset.
            objectTransform.GetChild(i).localPosition += objectTransform.InverseTransformVector(distance);
        }
    }
}
