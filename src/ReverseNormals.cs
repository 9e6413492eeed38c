using UnityEngine;

//Flips the normals of a mesh. Used for the skybox.
[RequireComponent(typeof(MeshFilter))]
public class ReverseNormals : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
        if (filter != null)
        {
            // filter.mesh gives this object its own mesh instance, so shared mesh assets are left
            // unchanged.
            Mesh mesh = filter.mesh;
            Vector3[] normals = mesh.normals;
            for (int i = 0; i < normals.Length; i++)
            {
                // Inverted normals make lighting face the inside of the sphere.
                normals[i] = -normals[i];
            }
            mesh.normals = normals;

            for (int m = 0; m < mesh.subMeshCount; m++)
            {
                int[] triangles = mesh.GetTriangles(m);
                for (int i = 0; i < triangles.Length; i += 3)
                {
                    // Swapping two indices of each triangle flips the winding, so faces are culled
                    // from outside and seen from inside; for example 0,1,2 becomes 1,0,2.
                    int temp = triangles[i + 0];
                    triangles[i + 0] = triangles[i + 1];
                    triangles[i + 1] = temp;
                }
                mesh.SetTriangles(triangles, m);
            }
        }

        // The collider, if any, gets the flipped mesh so raycasts hit from within.
        MeshCollider meshCollider = GetComponent<MeshCollider>();
        if (meshCollider != null)
        {
            meshCollider.sharedMesh = filter.mesh;
        }
    }
}
