// Stand-in for UnityEngine.Renderer, MeshRenderer and LineRenderer: materials, bounds and line points as data; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        Material[] instanced;

        public bool enabled = true;
        /// <summary>
        /// Always false in this stub, because no camera draws anything; in Unity it is true while
        /// any camera sees the renderer.
        /// </summary>
        public bool isVisible => false;

        public Material sharedMaterial
        {
            get => shared.Length > 0 ? shared[0] : null;
            set => sharedMaterials = new[] { value };
        }

        public Material[] sharedMaterials
        {
            get => (Material[])shared.Clone();
            set { shared = (Material[])value.Clone(); instanced = null; }
        }

        public Material material
        {
            get => shared.Length > 0 ? materials[0] : null;
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get
            {
                if (instanced == null)
                {
                    instanced = new Material[shared.Length];
                    for (int i = 0; i < shared.Length; i++)
                        instanced[i] = shared[i] == null ? null : new Material(shared[i]) { name = shared[i].name + " (Instance)" };
                    shared = (Material[])instanced.Clone();
                }
                return (Material[])instanced.Clone();
            }
            set => sharedMaterials = value;
        }

        public virtual Bounds bounds
        {
            get
            {
                var filter = GetComponent<MeshFilter>();
                Mesh mesh = filter != null ? filter.sharedMesh : null;
                return mesh == null ? new Bounds(transform.position, Vector3.zero) : Collider.WorldBounds(transform, mesh.bounds.center, mesh.bounds.size);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = { Vector3.zero, Vector3.forward };

        public bool useWorldSpace = true;

        public Vector3 GetPosition(int index) => points[index];
        public void SetPosition(int index, Vector3 position) => points[index] = position;

        public override Bounds bounds
        {
            get
            {
                Vector3 At(int i) => useWorldSpace ? points[i] : transform.TransformPoint(points[i]);
                if (points.Length == 0) return new Bounds(transform.position, Vector3.zero);
                var b = new Bounds(At(0), Vector3.zero);
                for (int i = 1; i < points.Length; i++) b.Encapsulate(At(i));
                return b;
            }
        }
    }
}
