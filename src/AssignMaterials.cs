/*
 * Recolours the road objects in the open scene to one biome whenever ShouldAssign is set, from
 * Update, which also runs in the editor. Update finds up to three road roots by name. For each one
 * found, it marks the root's descendants static through the recursive SetStatic and fetches its
 * side objects by fixed child paths. It then picks four materials from the biome flags. Next,
 * RandomiseMesh can raise the dirt road's side and track vertices, and the chosen materials are
 * written onto the renderers of every road that was found. The whole pass repeats on each Update
 * while ShouldAssign stays true.
 */
using UnityEngine;

/// <summary>
/// [ExecuteInEditMode] makes Unity call Update in the editor as well, so ticking ShouldAssign in
/// the Inspector applies the materials without entering play mode.
/// </summary>
[ExecuteInEditMode] public class AssignMaterials : MonoBehaviour {
	/// <summary>
	/// Takes effect only together with ShouldAssign and a found RoadDirtTrack1; each pass while it
	/// stays set adds more random height.
	/// </summary>
	public bool RandomizeMeshes;
	
	/// <summary>
	/// Master switch: while it is true, every Update repeats the whole lookup and assignment, and
	/// nothing in this class clears it.
	/// </summary>
	public bool ShouldAssign;
	
	/// <summary>
	/// The biome flags are not exclusive; they are applied in the order Snow, Grass, Dirt, Dessert,
	/// so the last one set wins. For example, Snow and Dirt both on gives the Dirt materials.
	/// </summary>
	public bool Snow;
	public bool Grass;
	public bool Dirt;
	public bool Dessert;
	
	/// <summary>
	/// Goes to the RoadSideRigt1 and RoadSideLeft1 strips of every road found.
	/// </summary>
	public Material RoadSideSnow;
	public Material RoadSideGrass;
	public Material RoadSideDirt;
	public Material RoadSideDessert;
	
	/// <summary>
	/// Used only for the RoadDirt1 track of RoadDirtTrack1.
	/// </summary>
	public Material DirtRoadSnow;
	public Material DirtRoadGrass;
	public Material DirtRoadDirt;
	public Material DirtRoadDessert;
	
	/// <summary>
	/// Covers both the Bush* and the TreesLeft* children.
	/// </summary>
	public Material TreesSnow;
	public Material TreesGrass;
	public Material TreesDirt;
	public Material TreesDessert;
	
	/// <summary>
	/// Covers the rocks, rocksRight and rocksRightBig children.
	/// </summary>
	public Material RocksSnow;
	public Material RocksGrass;
	public Material RocksDirt;
	public Material RocksDessert;
	
	void Update () {
	
		if (ShouldAssign)
		{ 
			// GameObject.Find returns the first active object with that name, or null, so a
			// missing or inactive road just skips its blocks below.
			GameObject TarRoad = GameObject.Find("RoadTar1");			
			
		    // Declared outside the if so that the assignment block further down can reach them;
		    // they stay null when RoadTar1 is absent, and that block is guarded by the same check.
		    Transform SideObjects1  = null;
		    Transform SideObjects2  = null;
		    Transform SideObjects3  = null;
		    Transform SideObjects4  = null;
		    Transform SideObjects5  = null;
		    Transform SideObjects6  = null;
		    Transform SideObjects7  = null;
		    Transform SideObjects8  = null;
		    Transform SideObjects9  = null;
		    Transform SideObjects10 = null;
		    Transform SideObjects11 = null;
		    Transform SideObjects12 = null;
		    Transform SideObjects13 = null;
		    Transform SideObjects14 = null;
		    Transform SideObjects15 = null;
		    Transform SideObjects16 = null;
		    Transform SideObjects17 = null;
		    Transform SideObjects18 = null;
		    Transform SideObjects19 = null;
		    Transform SideObjects20 = null;
		    Transform SideObjects21 = null;
		    Transform SideObjects22 = null;
		    if (TarRoad)
			{
				// Descendants are marked static before the lookups; SetStatic leaves RoadTar1
				// itself unchanged.
				SetStatic(TarRoad.transform);
				// Paths are relative to RoadTar1. Transform.Find returns null for a missing path,
				// and the assignment block then throws NullReferenceException, so every one of
				// these children must exist once RoadTar1 is found.
				SideObjects1            = TarRoad.transform.Find("Side Objects/RoadSideRigt1"	);

				SideObjects2 	= TarRoad.transform.Find("Side Objects/RoadSideLeft1"	);

				SideObjects3 	= TarRoad.transform.Find("Side Objects/BushLeft1"		);
				SideObjects4 	= TarRoad.transform.Find("Side Objects/BushLeft2"		);
				SideObjects5 	= TarRoad.transform.Find("Side Objects/BushLeft3"		);
				SideObjects6 	= TarRoad.transform.Find("Side Objects/BushLeft4"		);
				SideObjects7 	= TarRoad.transform.Find("Side Objects/BushLeft5"		);
				SideObjects8 	= TarRoad.transform.Find("Side Objects/BushLeft6"		);
	            								
				SideObjects9 	= TarRoad.transform.Find("Side Objects/BushRight1"		);
				SideObjects10 = TarRoad.transform.Find("Side Objects/BushRight2"		);
				SideObjects11 = TarRoad.transform.Find("Side Objects/BushRight3"		);
				SideObjects12 = TarRoad.transform.Find("Side Objects/BushRight4"		);
				SideObjects13 = TarRoad.transform.Find("Side Objects/BushRight5"		);
				SideObjects14 = TarRoad.transform.Find("Side Objects/BushRight6"		);
	
				SideObjects15 = TarRoad.transform.Find("Side Objects/rocks"			);
				SideObjects16 = TarRoad.transform.Find("Side Objects/rocksRight"		);
				SideObjects17 = TarRoad.transform.Find("Side Objects/rocksRightBig"	);
	
				SideObjects18 = TarRoad.transform.Find("Side Objects/TreesLeft1"		);
				SideObjects19 = TarRoad.transform.Find("Side Objects/TreesLeft2"		);
				SideObjects20 = TarRoad.transform.Find("Side Objects/TreesLeft3"		);
				SideObjects21 = TarRoad.transform.Find("Side Objects/TreesLeft4"		);
				SideObjects22 = TarRoad.transform.Find("Side Objects/TreesLeft5"		);
			}
			
			// This road only has its two side strips fetched; bushes, rocks and trees under it are
			// not touched.
			GameObject RoadBelowBridge = GameObject.Find("RoadBelowBridge1");
			
			Transform RoadBelowBridgeLeft 	= null;
		    Transform RoadBelowBridgeRight  = null;
		    if (RoadBelowBridge)
			{
				SetStatic(RoadBelowBridge.transform);
				RoadBelowBridgeLeft 	= RoadBelowBridge.transform.Find("Side Objects/RoadSideRigt1"	);
				RoadBelowBridgeRight    = RoadBelowBridge.transform.Find("Side Objects/RoadSideLeft1"	);
			}	 
			
			// RoadDirtTrack1 is optional too, but every dirt-road child path below must exist once
			// the road is found.
			GameObject DirtRoad = GameObject.Find("RoadDirtTrack1");
			if (DirtRoad) SetStatic(DirtRoad.transform);			
			
			// The ternary on each lookup leaves all of these null when RoadTar1's dirt counterpart
			// is absent, instead of throwing.
			Transform DirtRoadLeft 	= DirtRoad ? DirtRoad.transform.Find("Side Objects/RoadSideRigt1"	) : null;
			Transform DirtRoadRight = DirtRoad ? DirtRoad.transform.Find("Side Objects/RoadSideLeft1"	) : null;
			Transform DirtRoadTrack = DirtRoad ? DirtRoad.transform.Find("Side Objects/RoadDirt1"		) : null;
			
			Transform DirtRoadObjects3 	= DirtRoad ? DirtRoad.transform.Find("Side Objects/BushLeft1"		) : null;
			Transform DirtRoadObjects4 	= DirtRoad ? DirtRoad.transform.Find("Side Objects/BushLeft2"		) : null;
			Transform DirtRoadObjects5 	= DirtRoad ? DirtRoad.transform.Find("Side Objects/BushLeft3"		) : null;
			Transform DirtRoadObjects6 	= DirtRoad ? DirtRoad.transform.Find("Side Objects/BushLeft4"		) : null;
			Transform DirtRoadObjects7 	= DirtRoad ? DirtRoad.transform.Find("Side Objects/BushLeft5"		) : null;
			Transform DirtRoadObjects8 	= DirtRoad ? DirtRoad.transform.Find("Side Objects/BushLeft6"		) : null;
            								
			Transform DirtRoadObjects9 	= DirtRoad ? DirtRoad.transform.Find("Side Objects/BushRight1"		) : null;
			Transform DirtRoadObjects10 = DirtRoad ? DirtRoad.transform.Find("Side Objects/BushRight2"		) : null;
			Transform DirtRoadObjects11 = DirtRoad ? DirtRoad.transform.Find("Side Objects/BushRight3"		) : null;
			Transform DirtRoadObjects12 = DirtRoad ? DirtRoad.transform.Find("Side Objects/BushRight4"		) : null;
			Transform DirtRoadObjects13 = DirtRoad ? DirtRoad.transform.Find("Side Objects/BushRight5"		) : null;
			Transform DirtRoadObjects14 = DirtRoad ? DirtRoad.transform.Find("Side Objects/BushRight6"		) : null;

			Transform DirtRoadObjects15 = DirtRoad ? DirtRoad.transform.Find("Side Objects/rocks"			) : null;
			Transform DirtRoadObjects16 = DirtRoad ? DirtRoad.transform.Find("Side Objects/rocksRight"		) : null;
			Transform DirtRoadObjects17 = DirtRoad ? DirtRoad.transform.Find("Side Objects/rocksRightBig"	) : null;

			Transform DirtRoadObjects18 = DirtRoad ? DirtRoad.transform.Find("Side Objects/TreesLeft1"		) : null;
			Transform DirtRoadObjects19 = DirtRoad ? DirtRoad.transform.Find("Side Objects/TreesLeft2"		) : null;
			Transform DirtRoadObjects20 = DirtRoad ? DirtRoad.transform.Find("Side Objects/TreesLeft3"		) : null;
			Transform DirtRoadObjects21 = DirtRoad ? DirtRoad.transform.Find("Side Objects/TreesLeft4"		) : null;
			Transform DirtRoadObjects22 = DirtRoad ? DirtRoad.transform.Find("Side Objects/TreesLeft5"		) : null;
			
				
			// These stay null if no biome flag is set, and are then assigned as null below.
			Material RoadSide 	= null;
			Material RoadTrack 	= null;
			Material Trees    	= null;
			Material Rocks		= null;

			if (Snow) {
				RoadSide	= RoadSideSnow;
				RoadTrack	= DirtRoadSnow;
				Trees 		= TreesSnow;
				Rocks 		= RocksSnow;
			}
			if (Grass) {
				RoadSide 	= RoadSideGrass;
				RoadTrack	= DirtRoadGrass;
				Trees 		= TreesGrass;
				Rocks		= RocksGrass;
			}
			if (Dirt) {
				RoadSide 	= RoadSideDirt;
				RoadTrack 	= DirtRoadDirt;
				Trees		= TreesDirt;
				Rocks		= RocksDirt;
			}
			if (Dessert) {
				RoadSide 	= RoadSideDessert;
				RoadTrack 	= DirtRoadDessert;
				Trees 		= TreesDessert;
				Rocks 		= RocksDessert;
			}
			
			// Each call edits the object's own copy of the mesh, so repeated runs keep stacking
			// height on that copy, not on the mesh asset.
			if (RandomizeMeshes && DirtRoad)
			{
				// The multipliers differ per piece: 0.5 and 1 for the two side strips, 0.2 for the
				// track. Only the track gets a MeshCollider.
				RandomiseMesh(DirtRoadLeft.gameObject,  	0.5f, false);
				RandomiseMesh(DirtRoadRight.gameObject, 	1,    false);
				RandomiseMesh(DirtRoadTrack.gameObject, 	0.2f, true );
			}
			
			// Adds the MeshCollider only if none is present, so repeated passes keep one.
			if (TarRoad)
			{
				// Like the other tar-road children, this path must exist whenever RoadTar1 is
				// found, or the GetComponent call throws.
				Transform RoadSideDual 	= TarRoad.transform.Find("Side Objects/RoadTarDual1"	);
				if (!RoadSideDual.gameObject.GetComponent<MeshCollider>())
					RoadSideDual.gameObject.AddComponent<MeshCollider>();
			}
			
			if (TarRoad)
			{
			    // The same child-to-material mapping is reused for the dirt road below, which
			    // additionally gives its RoadDirt1 track the RoadTrack material.
			    SideObjects1 .renderer.material = RoadSide;
				SideObjects2 .renderer.material = RoadSide;
				
				SideObjects3 .renderer.material = Trees;
				SideObjects4 .renderer.material = Trees;
				SideObjects5 .renderer.material = Trees;
				SideObjects6 .renderer.material = Trees;
				SideObjects7 .renderer.material = Trees;
				SideObjects8 .renderer.material = Trees;
				SideObjects9 .renderer.material = Trees;
				SideObjects10.renderer.material = Trees;
				SideObjects11.renderer.material = Trees;
				SideObjects12.renderer.material = Trees;
				SideObjects13.renderer.material = Trees;
				SideObjects14.renderer.material = Trees;
				SideObjects15.renderer.material = Rocks;
				SideObjects16.renderer.material = Rocks;
				SideObjects17.renderer.material = Rocks;
				SideObjects18.renderer.material = Trees;
				SideObjects19.renderer.material = Trees;
				SideObjects20.renderer.material = Trees;
				SideObjects21.renderer.material = Trees;
				SideObjects22.renderer.material = Trees;
			}

			if (RoadBelowBridge)
			{
			    RoadBelowBridgeLeft .renderer.material = RoadSide;
				RoadBelowBridgeRight.renderer.material = RoadSide;
			}

			if (DirtRoad)
			{
			    DirtRoadLeft .renderer.material = RoadSide;
				DirtRoadRight.renderer.material = RoadSide;
			
				DirtRoadTrack.renderer.material = RoadTrack;
			
				DirtRoadObjects3 .renderer.material = Trees;
				DirtRoadObjects4 .renderer.material = Trees;
				DirtRoadObjects5 .renderer.material = Trees;
				DirtRoadObjects6 .renderer.material = Trees;
				DirtRoadObjects7 .renderer.material = Trees;
				DirtRoadObjects8 .renderer.material = Trees;
			
				DirtRoadObjects9 .renderer.material = Trees;
				DirtRoadObjects10.renderer.material = Trees;
				DirtRoadObjects11.renderer.material = Trees;
				DirtRoadObjects12.renderer.material = Trees;
				DirtRoadObjects13.renderer.material = Trees;
				DirtRoadObjects14.renderer.material = Trees;	
			
				DirtRoadObjects15.renderer.material = Rocks;
				DirtRoadObjects16.renderer.material = Rocks;
				DirtRoadObjects17.renderer.material = Rocks;
	
				DirtRoadObjects18.renderer.material = Trees;
				DirtRoadObjects19.renderer.material = Trees;
				DirtRoadObjects20.renderer.material = Trees;
				DirtRoadObjects21.renderer.material = Trees;
				DirtRoadObjects22.renderer.material = Trees;
			}

		}
	}
	
	/// <summary>
	/// Depth-first walk that marks every descendant static but not Parent itself; the recursion is
	/// as deep as the hierarchy.
	/// </summary>
	void SetStatic(Transform Parent) {
		foreach (Transform Child in Parent) {
			Child.gameObject.isStatic = true;
			SetStatic(Child);
		}
	}
	
	/// <summary>
	/// Raises each vertex by a random amount that grows with its distance from x = 0: MoveBy = (|x|
	/// - 4) / 4 * Multiplier, capped at 10. Example: x = 12 with Multiplier 0.5 gives (12 - 4) / 4
	/// * 0.5 = 1, so y rises by a random value between 0 and 1. x = 100 with Multiplier 1 gives 24,
	/// which is clamped to 10.
	/// </summary>
	void RandomiseMesh (GameObject SourceMesh, float Multiplier, bool AddCollider)
	{
		// Without a MeshFilter on SourceMesh this line throws.
		Mesh TheMesh = SourceMesh.GetComponent<MeshFilter>().mesh;

		// Mesh.vertices returns a copy, so the edits take effect only when the array is assigned
		// back after the loop.
		Vector3[] Vertices = TheMesh.vertices;

		for (int i = 0; i < Vertices.Length; i++) 
		{
			float MoveBy = Mathf.Abs(Vertices[i].x) - 4;
			MoveBy = MoveBy / 4;
			MoveBy = MoveBy * Multiplier;
			
			if (MoveBy > 10) {
				MoveBy = 10;
			}
			
			Vertices[i].y += Random.Range(0,MoveBy);
		}
			
		TheMesh.vertices = Vertices;
			
		// In Update only the dirt track passes true; the presence check keeps a single collider
		// across repeated passes.
		if (AddCollider) {
			if (!SourceMesh.GetComponent<MeshCollider>()) {
				SourceMesh.AddComponent<MeshCollider>();
			}
		}
	}
}
