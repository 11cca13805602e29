// Stand-in for Unity's Mesh, MeshFilter, CombineInstance and BoneWeight: meshes hold their arrays,
// CombineMeshes really joins them; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Vector3[] _normals = new Vector3[0];
        private Vector2[] _uv = new Vector2[0];
        private Color[] _colors = new Color[0];
        private int[] _triangles = new int[0];
        private BoneWeight[] _boneWeights = new BoneWeight[0];
        private Matrix4x4[] _bindposes = new Matrix4x4[0];
        private Bounds _bounds;

        public int subMeshCount = 1;

        // Instance id of the mesh filter whose own copy this is (0: a shared mesh).
        internal int ownerId;

        public Mesh()
        {
        }

        internal Mesh(Mesh source)
        {
            _vertices = source.vertices;
            _normals = source.normals;
            _uv = source.uv;
            _colors = source.colors;
            _triangles = source.triangles;
            _boneWeights = source.boneWeights;
            _bindposes = source.bindposes;
            _bounds = source._bounds;
            subMeshCount = source.subMeshCount;
            name = source.name;
        }

        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = copy(value); } }
        public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = copy(value); } }
        public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = copy(value); } }
        public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = copy(value); } }
        /// <summary>
        /// Indices are stored unchecked in this stub, while Unity rejects triangles that point past
        /// vertexCount and logs an error; this stub's RecalculateNormals skips such triangles
        /// instead.
        /// </summary>
        public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = copy(value); } }
        public BoneWeight[] boneWeights { get { return (BoneWeight[])_boneWeights.Clone(); } set { _boneWeights = copy(value); } }
        public Matrix4x4[] bindposes { get { return (Matrix4x4[])_bindposes.Clone(); } set { _bindposes = copy(value); } }
        public int vertexCount { get { return _vertices.Length; } }
        public Bounds bounds { get { return _bounds; } set { _bounds = value; } }

        private static T[] copy<T>(T[] values)
        {
            return values != null ? (T[])values.Clone() : new T[0];
        }

        public void Clear()
        {
            _vertices = new Vector3[0];
            _normals = new Vector3[0];
            _uv = new Vector2[0];
            _colors = new Color[0];
            _triangles = new int[0];
            _boneWeights = new BoneWeight[0];
            _bindposes = new Matrix4x4[0];
            _bounds = new Bounds();
            subMeshCount = 1;
        }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                _bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(_vertices[0], Vector3.zero);
            foreach (Vector3 v in _vertices) b.Encapsulate(v);
            _bounds = b;
        }

        // Face normals of the triangles, summed per vertex and normalized.
        public void RecalculateNormals()
        {
            Vector3[] result = new Vector3[_vertices.Length];
            for (int i = 0; i + 2 < _triangles.Length; i += 3)
            {
                int a = _triangles[i], b = _triangles[i + 1], c = _triangles[i + 2];
                if (a >= result.Length || b >= result.Length || c >= result.Length) continue;
                Vector3 n = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
                result[a] += n;
                result[b] += n;
                result[c] += n;
            }
            for (int i = 0; i < result.Length; i++) result[i].Normalize();
            _normals = result;
        }

        public void CombineMeshes(CombineInstance[] combine)
        {
            CombineMeshes(combine, true, true);
        }

        // Appends every instance's arrays; triangle indices are offset by the vertices before them and
        // vertices/normals are moved by the instance's matrix when useMatrices is set.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            List<Vector3> vertices = new List<Vector3>();
            List<Vector3> normals = new List<Vector3>();
            List<Vector2> uv = new List<Vector2>();
            List<Color> colors = new List<Color>();
            List<int> triangles = new List<int>();
            List<BoneWeight> boneWeights = new List<BoneWeight>();
            bool anyNormals = false, anyUv = false, anyColors = false, anyWeights = false;
            int meshes = 0;
            foreach (CombineInstance instance in combine)
            {
                Mesh mesh = instance.mesh;
                if (mesh == null) continue;
                anyNormals |= mesh._normals.Length > 0;
                anyUv |= mesh._uv.Length > 0;
                anyColors |= mesh._colors.Length > 0;
                anyWeights |= mesh._boneWeights.Length > 0;
            }
            foreach (CombineInstance instance in combine)
            {
                Mesh mesh = instance.mesh;
                if (mesh == null) continue;
                meshes++;
                int offset = vertices.Count;
                int count = mesh._vertices.Length;
                Matrix4x4 m = instance.transform;
                for (int i = 0; i < count; i++)
                {
                    vertices.Add(useMatrices ? m.MultiplyPoint3x4(mesh._vertices[i]) : mesh._vertices[i]);
                    if (anyNormals)
                    {
                        Vector3 n = i < mesh._normals.Length ? mesh._normals[i] : Vector3.zero;
                        normals.Add(useMatrices ? m.MultiplyVector(n).normalized : n);
                    }
                    if (anyUv) uv.Add(i < mesh._uv.Length ? mesh._uv[i] : Vector2.zero);
                    if (anyColors) colors.Add(i < mesh._colors.Length ? mesh._colors[i] : Color.white);
                    if (anyWeights) boneWeights.Add(i < mesh._boneWeights.Length ? mesh._boneWeights[i] : new BoneWeight());
                }
                // Each instance's whole triangle list is appended and subMeshIndex is ignored, so
                // even when not merging the triangles are not split per submesh and only
                // subMeshCount changes; Unity takes the triangles of subMeshIndex and keeps one
                // submesh per instance in that case.
                foreach (int index in mesh._triangles) triangles.Add(index + offset);
            }
            _vertices = vertices.ToArray();
            _normals = normals.ToArray();
            _uv = uv.ToArray();
            _colors = colors.ToArray();
            _triangles = triangles.ToArray();
            _boneWeights = boneWeights.ToArray();
            subMeshCount = mergeSubMeshes ? 1 : Math.Max(meshes, 1);
            RecalculateBounds();
        }
    }

    public class MeshFilter : Component
    {
        private Mesh _mesh;

        public Mesh sharedMesh
        {
            get { return _mesh; }
            set { _mesh = value; }
        }

        // This filter's own copy of its mesh, made on first access (a new empty mesh if it has none).
        public Mesh mesh
        {
            get
            {
                if (_mesh == null || _mesh.ownerId != GetInstanceID())
                {
                    // The copy keeps the source's name in this stub, whereas Unity gives the
                    // instantiated mesh an " Instance" suffix.
                    _mesh = _mesh != null ? new Mesh(_mesh) : new Mesh();
                    _mesh.ownerId = GetInstanceID();
                }
                return _mesh;
            }
            set
            {
                _mesh = value;
                if (value != null) value.ownerId = GetInstanceID();
            }
        }
    }

    public struct CombineInstance
    {
        private Mesh _mesh;
        private Matrix4x4 _transform;

        public Mesh mesh { get { return _mesh; } set { _mesh = value; } }
        public Matrix4x4 transform { get { return _transform; } set { _transform = value; } }
        public int subMeshIndex;
    }

    [Serializable]
    public struct BoneWeight
    {
        public float weight0;
        public float weight1;
        public float weight2;
        public float weight3;
        public int boneIndex0;
        public int boneIndex1;
        public int boneIndex2;
        public int boneIndex3;
    }
}
