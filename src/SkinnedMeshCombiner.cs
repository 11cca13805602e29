/*
 * Combines all child skinned meshes into one SkinnedMeshRenderer on this object over the
 * concatenated bone list. For each source renderer, it offsets bone-weight indices by the bones
 * already appended, appends that renderer's bones, records its mesh with its world matrix and
 * disables it. The combined mesh then receives those weights, bind poses taken from the current
 * bone poses and the first textured material found.
 */
using UnityEngine;
using System.Collections.Generic;
 
public class SkinnedMeshCombiner : MonoBehaviour
{    
    private void Start()
    {
        SkinnedMeshRenderer[] allMr = GetComponentsInChildren<SkinnedMeshRenderer>();
        List<Transform> boneList = new List<Transform>();
        List<BoneWeight> bwList = new List<BoneWeight>();
        List<CombineInstance> ciList = new List<CombineInstance>();
        List<Texture2D> textureList = new List<Texture2D>();
        
        int matCount = 0;
        foreach( SkinnedMeshRenderer tmr in allMr) {
            matCount += tmr.sharedMesh.subMeshCount;
        }
        
        Material material = null;
        int[] vertexLength = new int[matCount];
        int boneCount = 0;
        
        for(int i = 0; i < allMr.Length; i++) {
            
            var smr = allMr[i];
            var boneweight = smr.sharedMesh.boneWeights;
            
            foreach(var bw in boneweight) {
                var offsetWeight = bw;
                // For example, if the first renderer has 20 bones, index 3 on the second renderer
                // becomes 23, which points at its own bone in boneList.
                offsetWeight.boneIndex0 += boneCount;
                offsetWeight.boneIndex1 += boneCount;
                offsetWeight.boneIndex2 += boneCount;
                offsetWeight.boneIndex3 += boneCount;
                bwList.Add( offsetWeight );
            }
            
            boneCount += smr.bones.Length;
            
            Transform[] tfs = smr.bones;
            foreach( Transform tf in tfs ) boneList.Add( tf );
                
            // Only renderers with a main texture supply a material, and the first such renderer
            // wins.
            if( smr.material.mainTexture != null ) {
                    
                material = null == material ? smr.renderer.material : material;
                textureList.Add( smr.renderer.material.mainTexture as Texture2D );
            }
            
            var ci = new CombineInstance();
            ci.mesh = smr.sharedMesh;
            vertexLength[i] = ci.mesh.vertexCount;
            ci.transform = smr.transform.localToWorldMatrix;
            ciList.Add( ci );
            smr.enabled = false;
        }
        
        var bindPoseList = new List<Matrix4x4>();
        for( int i = 0 ; i < boneList.Count ; i ++ ) {
            // The matrices in ciList bake the mesh in world space, so the bind pose is the bone's
            // own inverse; bones and mesh transforms must be taken from the same pose.
            bindPoseList.Add( boneList[i].worldToLocalMatrix );
        }

        var combinedRenderer = gameObject.AddComponent<SkinnedMeshRenderer>();
        combinedRenderer.sharedMesh = new Mesh();
        // The meshes are merged into a single submesh using the world matrices. The weights are
        // assigned afterwards in the same order the meshes were added, so bwList lines up with the
        // combined vertices.
        combinedRenderer.sharedMesh.CombineMeshes( ciList.ToArray() , true , true );
        combinedRenderer.sharedMaterial = material;
        combinedRenderer.bones = boneList.ToArray();
        combinedRenderer.sharedMesh.boneWeights = bwList.ToArray();
        combinedRenderer.sharedMesh.bindposes = bindPoseList.ToArray();
        combinedRenderer.sharedMesh.RecalculateBounds();
    }
}
