/*
 * Merges several mesh filters into one skinned mesh on this object, with one bone per source
 * transform. If meshFilters is empty, it gathers them from the children. It sums vertex, normal,
 * index and uv counts to size the arrays, copies each part in while offsetting triangle indices,
 * and hides the source renderers. It then attaches a SkinnedMeshRenderer using the assigned
 * material, or else the first one found.
 */
using UnityEngine;
 
public class MeshMerger : MonoBehaviour
{
    #region Custom attributes

    public MeshFilter[] meshFilters;
    public Material material;

    #endregion

    #region Lifecycle

    void Start()
    {
        if (meshFilters.Length == 0)
        {
            var filterComponents = GetComponentsInChildren(typeof(MeshFilter));

            meshFilters = new MeshFilter[filterComponents.Length];
            int index = 0;

            foreach (Component c in filterComponents)
            {
                meshFilters[index++] = (MeshFilter) c;
            }
        }

        int vertexesLength = 0;
        int normalsLength = 0;
        int trianglesLength = 0;
        int uvsLength = 0;

        foreach (MeshFilter filter in meshFilters)
        {
            vertexesLength += filter.mesh.vertices.Length;
            normalsLength += filter.mesh.normals.Length;
            trianglesLength += filter.mesh.triangles.Length;
            uvsLength += filter.mesh.uv.Length;

            if (material == null)
            {
                material = filter.gameObject.renderer.material;
            }
        }

        Vector3[] vertices = new Vector3[vertexesLength];
        Vector3[] normals = new Vector3[normalsLength];
        // Each filter gets one bone with an identity bind pose, so its vertices stay in the source
        // mesh's local space and are placed by that bone's transform.
        Transform[] bones = new Transform[meshFilters.Length];
        Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
        BoneWeight[] boneWeights = new BoneWeight[vertexesLength];
        int[] triangles = new int[trianglesLength];
        Vector2[] uvs = new Vector2[uvsLength];

        int vertexPosition = 0;
        int normalPosition = 0;
        int trianglePosition = 0;
        int uvPosition = 0;

        int boneIndex = 0;

        foreach (MeshFilter filter in meshFilters)
        {
            foreach (int triangle in filter.mesh.triangles)
            {
                // Indices are shifted by the number of vertices copied so far; if the first mesh
                // has 24 vertices, index 0 of the second becomes 24. Triangles must be copied
                // before the vertex loop advances vertexPosition.
                triangles[trianglePosition++] = triangle + vertexPosition;
            }

            bones[boneIndex] = filter.transform;
            bindPoses[boneIndex] = Matrix4x4.identity;

            foreach (Vector3 vertex in filter.mesh.vertices)
            {
                // Every vertex is weighted fully to the bone of its own filter.
                boneWeights[vertexPosition].weight0 = 1;
                boneWeights[vertexPosition].boneIndex0 = boneIndex;
                vertices[vertexPosition++] = vertex;
            }

            foreach (Vector3 normal in filter.mesh.normals) normals[normalPosition++] = normal;

            foreach (Vector2 uv in filter.mesh.uv) uvs[uvPosition++] = uv;

            boneIndex++;

            MeshRenderer renderer = filter.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;

            if (renderer)
            {
                // Source renderers are disabled but not removed, so their transforms still drive
                // the bones.
                renderer.enabled = false;
            }
        }

        Mesh mesh = new Mesh();
        mesh.name = gameObject.name;
        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.boneWeights = boneWeights;
        mesh.uv = uvs;
        mesh.triangles = triangles;
        mesh.bindposes = bindPoses;

        SkinnedMeshRenderer skinnedRenderer = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;

        skinnedRenderer.sharedMesh = mesh;
        skinnedRenderer.bones = bones;

        gameObject.renderer.material = material;
    }

    #endregion
}
