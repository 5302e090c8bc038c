using UnityEngine;

/// <summary>
/// Editor tool that, while ShouldAssign is ticked, reapplies terrain materials to the side objects
/// of RoadTar1, RoadBelowBridge1 and RoadDirtTrack1 on every Update, in edit mode as well as play
/// mode.
/// </summary>
[ExecuteInEditMode] public class AssignMaterials : MonoBehaviour {
	public bool RandomizeMeshes;
	
	public bool ShouldAssign;
	
	public bool Snow;
	public bool Grass;
	public bool Dirt;
	public bool Dessert;
	
	public Material RoadSideSnow;
	public Material RoadSideGrass;
	public Material RoadSideDirt;
	public Material RoadSideDessert;
	
	public Material DirtRoadSnow;
	public Material DirtRoadGrass;
	public Material DirtRoadDirt;
	public Material DirtRoadDessert;
	
	public Material TreesSnow;
	public Material TreesGrass;
	public Material TreesDirt;
	public Material TreesDessert;
	
	public Material RocksSnow;
	public Material RocksGrass;
	public Material RocksDirt;
	public Material RocksDessert;
	
	/// <summary>
	/// Runs every frame while ShouldAssign stays true, so RandomizeMeshes raises the vertices again
	/// each frame; untick it after one pass.
	/// </summary>
	void Update () {
	
		if (ShouldAssign)
		{ 
			GameObject TarRoad = GameObject.Find("RoadTar1");			
			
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
		    // RoadTar1 and RoadBelowBridge1 are optional and each block is guarded, but every
		    // child path under them must exist once the road is found, or the renderer lines below
		    // throw.
		    if (TarRoad)
			{
				SetStatic(TarRoad.transform);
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
			
			GameObject RoadBelowBridge = GameObject.Find("RoadBelowBridge1");
			
			Transform RoadBelowBridgeLeft 	= null;
		    Transform RoadBelowBridgeRight  = null;
		    if (RoadBelowBridge)
			{
				SetStatic(RoadBelowBridge.transform);
				RoadBelowBridgeLeft 	= RoadBelowBridge.transform.Find("Side Objects/RoadSideRigt1"	);
				RoadBelowBridgeRight    = RoadBelowBridge.transform.Find("Side Objects/RoadSideLeft1"	);
			}	 
			
			// RoadDirtTrack1 is not guarded: a scene without it throws here, and every dirt-road
			// child path below must also exist.
			GameObject DirtRoad = GameObject.Find("RoadDirtTrack1");
			SetStatic(DirtRoad.transform);			
			
			Transform DirtRoadLeft 	= DirtRoad.transform.Find("Side Objects/RoadSideRigt1"	);
			Transform DirtRoadRight = DirtRoad.transform.Find("Side Objects/RoadSideLeft1"	);
			Transform DirtRoadTrack = DirtRoad.transform.Find("Side Objects/RoadDirt1"		);
			
			Transform DirtRoadObjects3 	= DirtRoad.transform.Find("Side Objects/BushLeft1"		);
			Transform DirtRoadObjects4 	= DirtRoad.transform.Find("Side Objects/BushLeft2"		);
			Transform DirtRoadObjects5 	= DirtRoad.transform.Find("Side Objects/BushLeft3"		);
			Transform DirtRoadObjects6 	= DirtRoad.transform.Find("Side Objects/BushLeft4"		);
			Transform DirtRoadObjects7 	= DirtRoad.transform.Find("Side Objects/BushLeft5"		);
			Transform DirtRoadObjects8 	= DirtRoad.transform.Find("Side Objects/BushLeft6"		);
            								
			Transform DirtRoadObjects9 	= DirtRoad.transform.Find("Side Objects/BushRight1"		);
			Transform DirtRoadObjects10 = DirtRoad.transform.Find("Side Objects/BushRight2"		);
			Transform DirtRoadObjects11 = DirtRoad.transform.Find("Side Objects/BushRight3"		);
			Transform DirtRoadObjects12 = DirtRoad.transform.Find("Side Objects/BushRight4"		);
			Transform DirtRoadObjects13 = DirtRoad.transform.Find("Side Objects/BushRight5"		);
			Transform DirtRoadObjects14 = DirtRoad.transform.Find("Side Objects/BushRight6"		);

			Transform DirtRoadObjects15 = DirtRoad.transform.Find("Side Objects/rocks"			);
			Transform DirtRoadObjects16 = DirtRoad.transform.Find("Side Objects/rocksRight"		);
			Transform DirtRoadObjects17 = DirtRoad.transform.Find("Side Objects/rocksRightBig"	);

			Transform DirtRoadObjects18 = DirtRoad.transform.Find("Side Objects/TreesLeft1"		);
			Transform DirtRoadObjects19 = DirtRoad.transform.Find("Side Objects/TreesLeft2"		);
			Transform DirtRoadObjects20 = DirtRoad.transform.Find("Side Objects/TreesLeft3"		);
			Transform DirtRoadObjects21 = DirtRoad.transform.Find("Side Objects/TreesLeft4"		);
			Transform DirtRoadObjects22 = DirtRoad.transform.Find("Side Objects/TreesLeft5"		);
			
				
			Material RoadSide 	= null;
			Material RoadTrack 	= null;
			Material Trees    	= null;
			Material Rocks		= null;

			// The flags are checked in order with no else, so when several are ticked the last one
			// wins (Dessert over Dirt over Grass over Snow); with none ticked every material is
			// null.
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
			
			// Each call edits the shared mesh asset in place, so repeated runs keep stacking
			// height on the same vertices.
			if (RandomizeMeshes)
			{
				RandomiseMesh(DirtRoadLeft.gameObject,  	0.5f, false);
				RandomiseMesh(DirtRoadRight.gameObject, 	1,    false);
				RandomiseMesh(DirtRoadTrack.gameObject, 	0.2f, true );
			}
			
			// Adds a new MeshCollider on every pass without checking for an existing one, so
			// colliders pile up while ShouldAssign is on.
			if (TarRoad)
			{
				Transform RoadSideDual 	= TarRoad.transform.Find("Side Objects/RoadTarDual1"	);
				RoadSideDual.gameObject.AddComponent<MeshCollider>();
			}
			
			if (TarRoad)
			{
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

		    DirtRoadLeft .renderer.material = RoadSide;
			DirtRoadRight.renderer.material = RoadSide;
			
			DirtRoadTrack.renderer.material = RoadTrack;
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
	
	/// <summary>
	/// Marks every descendant static but not the parent itself; recursion walks the whole
	/// hierarchy.
	/// </summary>
	void SetStatic(Transform Parent) {
		foreach (Transform Child in Parent) {
			Child.gameObject.isStatic = true;
			SetStatic(Child);
		}
	}
	
	/// <summary>
	/// Raises each vertex by a random amount that grows with distance from the centre line, capped
	/// at 10 before Multiplier's effect is limited.
	/// </summary>
	void RandomiseMesh (GameObject SourceMesh, float Multiplier, bool AddCollider)
	{
		Mesh SourceMeshMesh = SourceMesh.GetComponent<MeshFilter>().sharedMesh;

		Vector3[] Vertices = SourceMeshMesh.vertices;

		for (int i = 0; i < Vertices.Length; i++) 
		{
			// Vertices within 4 units of x = 0 give a negative MoveBy, and Random.Range(0,
			// negative) returns a value in that range, which lowers those vertices. Example: x =
			// 12 with Multiplier 0.5 gives (12 - 4) / 4 * 0.5 = 1, so the rise is in [0, 1).
			float MoveBy = Mathf.Abs(Vertices[i].x) - 4;
			MoveBy = MoveBy / 4;
			MoveBy = MoveBy * Multiplier;
			
			if (MoveBy > 10) {
				MoveBy = 10;
			}
			
			Vertices[i].y += Random.Range(0,MoveBy);
		}
			
		SourceMeshMesh.vertices = Vertices;
			
		// Adds the collider only if none is present, so repeated runs keep one.
		if (AddCollider) {
			if (!SourceMesh.GetComponent<MeshCollider>()) {
				SourceMesh.AddComponent<MeshCollider>();
			}
		}
	}
}
