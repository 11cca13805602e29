// Stand-in for Unity's Renderer, MeshRenderer and SkinnedMeshRenderer: nothing is drawn; they hold
// their materials (material gives this renderer's own copy on first access) and report bounds.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        private Material _material;

        public Material sharedMaterial
        {
            get { return _material; }
            set { _material = value; }
        }

        public Material material
        {
            get
            {
                if (_material != null && _material.ownerId != GetInstanceID())
                {
                    _material = new Material(_material);
                    _material.name = _material.name + " (Instance)";
                    _material.ownerId = GetInstanceID();
                }
                return _material;
            }
            set
            {
                _material = value;
                if (value != null) value.ownerId = GetInstanceID();
            }
        }

        public Material[] sharedMaterials
        {
            get { return _material != null ? new Material[] { _material } : new Material[0]; }
            // Only the first material is kept. Unity keeps the whole array, one material per
            // submesh.
            set { _material = value != null && value.Length > 0 ? value[0] : null; }
        }

        public Material[] materials
        {
            get { Material m = material; return m != null ? new Material[] { m } : new Material[0]; }
            set { sharedMaterials = value; }
        }

        protected virtual Mesh boundsMesh
        {
            get { MeshFilter filter = GetComponent<MeshFilter>(); return filter != null ? filter.sharedMesh : null; }
        }

        // World-space box around the mesh's vertices; a point at the object's position without a mesh.
        public Bounds bounds
        {
            get
            {
                Mesh mesh = boundsMesh;
                if (mesh == null || mesh.vertexCount == 0) return new Bounds(transform.position, Vector3.zero);
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3[] vertices = mesh.vertices;
                Bounds b = new Bounds(m.MultiplyPoint3x4(vertices[0]), Vector3.zero);
                for (int i = 1; i < vertices.Length; i++) b.Encapsulate(m.MultiplyPoint3x4(vertices[i]));
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];

        protected override Mesh boundsMesh
        {
            get { return sharedMesh; }
        }
    }
}
