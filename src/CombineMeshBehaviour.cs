/*
 * Merges every child mesh, inactive ones included, into one mesh on a new "combinedMesh" child
 * drawn with a single material. The original children are deactivated before the new child is
 * created, so the new child stays active.
 */
using UnityEngine;

public class CombineMeshBehaviour : BaseBehaviour {
	
	public override void Start ()
	{
		base.Start();

		var filters = GetComponentsInChildren(typeof(MeshFilter), true);
		var combine = new CombineInstance[filters.Length];
		
		Material material = null;
		
		for(var i = 0; i < filters.Length; i++){
			
			// Only the first renderer's material is kept, so every merged part draws with it.
			material = null == material ? filters[i].GetComponent<MeshRenderer>().material : material;
			combine[i].mesh = ((MeshFilter)filters[i]).sharedMesh;
			// Matrices are taken into this transform's space, where the new child sits.
			combine[i].transform = transform.worldToLocalMatrix * filters[i].transform.localToWorldMatrix;
		}
		
        foreach(Transform child in gameObject.transform) {
			child.gameObject.SetActive(false);
		}
		
		
		var combinedMesh = GameFactory.createEmptyGameObject("combinedMesh", gameObject.transform);
		
		var meshFilter = combinedMesh.AddComponent<MeshFilter>();
		
		meshFilter.mesh = new Mesh();
		
		meshFilter.mesh.CombineMeshes(combine);
		// Normals are recalculated from the merged geometry.
		meshFilter.mesh.RecalculateNormals();
		
		
		var meshRender = combinedMesh.AddComponent<MeshRenderer>();
		meshRender.material = material;
	}
}
