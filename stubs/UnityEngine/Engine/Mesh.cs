// Stand-in for UnityEngine.Mesh and UnityEngine.MeshFilter: vertex and triangle data (arrays are copied in and out, as in Unity).
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] vertexArray = new Vector3[0];
        Vector3[] normalArray = new Vector3[0];
        int[][] subMeshes = { new int[0] };

        public Bounds bounds;

        public Vector3[] vertices { get => (Vector3[])vertexArray.Clone(); set { vertexArray = (Vector3[])value.Clone(); RecalculateBounds(); } }
        public Vector3[] normals { get => (Vector3[])normalArray.Clone(); set => normalArray = (Vector3[])value.Clone(); }

        public int[] triangles
        {
            get => subMeshes.SelectMany(t => t).ToArray();
            // Indices are not checked against the vertex count here, while Unity rejects triangles
            // that refer to vertices past the end of the vertex array.
            set { subMeshes = new[] { (int[])value.Clone() }; RecalculateBounds(); }
        }

        public int subMeshCount
        {
            get => subMeshes.Length;
            set
            {
                var resized = new int[value][];
                for (int i = 0; i < value; i++) resized[i] = i < subMeshes.Length ? subMeshes[i] : new int[0];
                subMeshes = resized;
            }
        }

        public int[] GetTriangles(int submesh) => (int[])subMeshes[submesh].Clone();

        public void SetTriangles(int[] triangles, int submesh)
        {
            var copy = (int[][])subMeshes.Clone();
            copy[submesh] = (int[])triangles.Clone();
            subMeshes = copy;
            RecalculateBounds();
        }

        public void RecalculateBounds()
        {
            if (vertexArray.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(vertexArray[0], Vector3.zero);
            foreach (var v in vertexArray) b.Encapsulate(v);
            bounds = b;
        }

        internal Vector3[] SharedVertices => vertexArray;
        internal int[][] SharedTriangles => subMeshes;
    }

    public class MeshFilter : Component
    {
        Mesh ownMesh;

        public Mesh sharedMesh;

        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) sharedMesh = ownMesh = new Mesh();
                else if (!ReferenceEquals(sharedMesh, ownMesh))
                {
                    ownMesh = Object.Instantiate(sharedMesh);
                    ownMesh.name = sharedMesh.name + " Instance";
                    sharedMesh = ownMesh;
                }
                return ownMesh;
            }
            set => sharedMesh = ownMesh = value;
        }
    }
}
