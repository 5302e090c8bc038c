using UnityEngine;

[ExecuteInEditMode]
public class RandomiseTerrain : MonoBehaviour {
	public float MaxHeight = 10;
	public float IgnoreWidth = 4;
	public float Multiplier = 0.5f;
	
	public bool AddCollider;
	
	/// <summary>
	/// Raises vertices more the further they lie from the centre line; those within IgnoreWidth get
	/// Random.Range(0, negative), so they can drop.
	/// </summary>
	void Start () {
		Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
        Vector3[] vertices = mesh.vertices;
        for (int i = 0; i < vertices.Length; i++)
        {
			float theHeight = Mathf.Abs(vertices[i].x) - IgnoreWidth;
			theHeight = theHeight / 4;
			theHeight = theHeight * Multiplier;
			if (theHeight > MaxHeight) {
				theHeight = MaxHeight;
			}
            vertices[i].y += Random.Range(0, theHeight);
        }
        // Writes back to the shared mesh, so every object using it changes too.
        mesh.vertices = vertices;
		
		if (gameObject.name == "RoadDirt1") {
			if (!gameObject.GetComponent<MeshCollider>()) {
				gameObject.AddComponent<MeshCollider>();
			}
		}
	}
}
