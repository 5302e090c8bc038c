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
		Mesh mesh = GetComponent<MeshFilter>().mesh;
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
        // Writes back to this object's own copy of the mesh, so the mesh asset and other objects
        // using it stay as they were.
        mesh.vertices = vertices;
		
		if (AddCollider) {
			if (!gameObject.GetComponent<MeshCollider>()) {
				gameObject.AddComponent<MeshCollider>();
			}
		}
	}
}
