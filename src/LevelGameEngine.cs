/*
 * Prepares a level scene when it starts. It clears the coin count, removes each road's Markers
 * child and queues named dirt-road side objects in MemoryManager.ObjectsToDestroy. It then spawns
 * the vehicle at a spawn transform chosen by a setting, starts the timer and hands the new vehicle
 * to the camera, Hud and EndCollider. The order matters: Vehicles.CurrentVehicleGO is read only
 * after InstantiateVehicle has run.
 */
using UnityEngine;

public class LevelGameEngine : MonoBehaviour {
	
	public SpriteText TimeToBeatDisplay;
	
	public bool SkipSplineAndStartGame;
	public Material RoadSideSnow;
	
	Transform SpawnPos;
	
	// Use this for initialization
	void Start () {
		
		Levels.CurrentLevel.Coins = 0;
		
		// Each road that is found must have a Markers child, or Find returns null and .gameObject
		// throws.
		GameObject TarRoad = GameObject.Find("RoadTar1");
		if (TarRoad) {
			Destroy(TarRoad.transform.Find("Markers").gameObject);
		}
		
		GameObject RoadBelowBridge = GameObject.Find("RoadBelowBridge1");
		if (RoadBelowBridge) {
			Destroy(RoadBelowBridge.transform.Find("Markers").gameObject);
		}
		
		GameObject DirtRoad = GameObject.Find("RoadDirtTrack1");
		if (DirtRoad) {
			Destroy(DirtRoad.transform.Find("Markers").gameObject);
		}
		
		// A name with slashes is searched as a path from a root object; these objects are only
		// queued here, not destroyed.
		GameObject SideObject1 = GameObject.Find("RoadDirtTrack1/Side Objects/Bootcamp Fence");
		if (SideObject1) {
			MemoryManager.ObjectsToDestroy.Add(SideObject1);
		}
		
		GameObject SideObject2 = GameObject.Find("RoadDirtTrack1/Side Objects/rocks");
		if (SideObject2) {
			MemoryManager.ObjectsToDestroy.Add(SideObject2);
		}
		
		GameObject SideObject3 = GameObject.Find("RoadDirtTrack1/Side Objects/rocksRight");
		if (SideObject3) {
			MemoryManager.ObjectsToDestroy.Add(SideObject3);
		}
		
		GameObject SideObject4 = GameObject.Find("RoadDirtTrack1/Side Objects/rocksRightBig");
		if (SideObject4) {
			MemoryManager.ObjectsToDestroy.Add(SideObject4);
		}
		
		GameObject SideObject5 = GameObject.Find("RoadDirtTrack1/Side Objects/GrassRight1");
		if (SideObject5) {
			MemoryManager.ObjectsToDestroy.Add(SideObject5);
		}
		
		GameObject SideObject6 = GameObject.Find("RoadDirtTrack1/Side Objects/GrassLeft1");
		if (SideObject6) {
			MemoryManager.ObjectsToDestroy.Add(SideObject6);
		}
		
		GameObject SideObject7 = GameObject.Find("RoadDirtTrack1/Side Objects/GrassOnRoad");
		if (SideObject7) {
			MemoryManager.ObjectsToDestroy.Add(SideObject7);
		}

		// Exact string compare: only "yes" picks SpawnPosTest. If the chosen spawn object is
		// missing, .transform throws.
		if (GameEngine.GetSettingBlock("Alternative Spawn Posistion") == "yes") {
			SpawnPos = GameObject.Find("Terrain/SpawnPosTest").transform;		
		}
		else {
			SpawnPos = GameObject.Find("Terrain/SpawnPos").transform;
		}
		
		// Must be set before InstantiateVehicle, which takes no position arguments.
		Vehicles.VehicleTransform = SpawnPos;
		
		Vehicles.InstantiateVehicle ();
		VehicleChassis.EmitDust = Levels.CurrentLevel.EmitDust;
		
		Levels.LastLevelPlayed = Levels.CurrentLevel.LevelName;
		
		TimeCounter.StartCounter ();
		
		if (TimeToBeatDisplay) {
			TimeToBeatDisplay.Text = TimeCounter.FormatTime( Levels.CurrentLevel.RequiredTimeToComplete);
		}
		
		SmoothFollow.Car = Vehicles.CurrentVehicleGO.rigidbody;
		// If the spawned vehicle has no CameraTarget child, target becomes null.
		SmoothFollow.target = Vehicles.CurrentVehicleGO.transform.Find("CameraTarget");

		SmoothFollow.ShouldFollow = true;
		
		Hud.Car = Vehicles.CurrentVehicleGO;
		EndCollider.Car = Vehicles.CurrentVehicleGO;
		
	}
}
