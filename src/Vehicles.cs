using UnityEngine; 
using System.Collections.Generic; 
using System.Globalization;

public class Vehicles : MonoBehaviour
{
	
	public static List<Vehicle> VehicleList = new List<Vehicle>();
	
	public static Vehicle CurrentVehicle;
	public static GameObject CurrentVehicleGO;
	public static VehicleChassis CurrentVehicleChassis;
	public static VehicleEngine CurrentVehicleEngine;
	
	public GameObject SnowParticles;
	public GameObject DustParticles;
	
	public static Transform VehicleTransform;
	
	static int CurrentVehicleIndex;
	
	private static GameObject ThisGameObject;
	
	private static Vehicles instance;
	public static Vehicles Instance
	{
	    get 
	    {
	        if (instance == null)
	        {
	            instance = ThisGameObject.GetComponent<Vehicles>();
	        }
	 
	        return instance;
	    }
	}
	
	
	
	void Start()
	{
		ThisGameObject = gameObject;
	}
	
	public void StartAfterGameEngine(string Status)
	{
		ThisGameObject = gameObject;
		
        // This is a unity Awake function replacement to make sure game engine loaded
        string[] VehicleLines = GameEngine.GetSettingBlock("Vehicles").Split("\n"[0]);   
        foreach(string VehicleLine in VehicleLines) 
        {

            // One Vehicle is created and added to VehicleList per settings line, so list order is
            // the index saved as LastActiveVehicle; reordering the setting block shifts which
            // truck a saved index points at.
            Vehicle TempVehicle = Vehicle.CreateVehicle();
               
            // Fields are split on commas and read by position, up to index 17, so every line,
            // including any trailing blank line, needs at least 18 fields or the indexing and
            // parsing throw.
            string[] VehicleLineArray = VehicleLine.Split(","[0]); 
            TempVehicle.VehicleName = VehicleLineArray[0];
            TempVehicle.Price = int.Parse(VehicleLineArray[17]);
            

            VehicleList.Add(TempVehicle); 
            

            // The first-run block writes the defaults from settings into PlayerPrefs only while
            // VehiclesSetUp is not 1, or for a vehicle with nothing saved yet; afterwards the saved
            // values win, so later edits to those settings columns do not reach existing saves.
            if(
            	PlayerPrefs.GetInt("VehiclesSetUp") != 1 || PlayerPrefs.GetInt("Vehicle" + TempVehicle.VehicleName + "Engine") == 0
            )
            {
            	// Initial vehicle
            	if(PlayerPrefs.GetInt("VehiclesSetUp") != 1)
            		PlayerPrefs.SetInt("LastActiveVehicle",0);
            	// Initially active or not   VehicleLineArray[1]
            	if(VehicleLineArray[1] == "1")
            	{
            		TempVehicle.Active = true;
            		PlayerPrefs.SetInt("Vehicle" + TempVehicle.VehicleName + "Active",1);
            	}
            	else
            	{
            		PlayerPrefs.SetInt("Vehicle" + TempVehicle.VehicleName + "Active",0);
            	}
            	
            	// Drive Type   VehicleLineArray[3]
            	PlayerPrefs.SetString("Vehicle" + TempVehicle.VehicleName + "Drive Type",VehicleLineArray[3]);
            	
            	// Diff Type   VehicleLineArray[4]
            	PlayerPrefs.SetString("Vehicle" + TempVehicle.VehicleName + "Diff Type",VehicleLineArray[4]);
            	
            	// Mass        VehicleLineArray[5]
            	PlayerPrefs.SetFloat("Vehicle" + TempVehicle.VehicleName + "Mass",float.Parse(VehicleLineArray[5], CultureInfo.InvariantCulture));
            	
            	
            	// Front Spring  VehicleLineArray[6]
            	PlayerPrefs.SetFloat("Vehicle" + TempVehicle.VehicleName + "Front Spring",float.Parse(VehicleLineArray[6], CultureInfo.InvariantCulture));
            	// Front Damper  VehicleLineArray[7]
            	PlayerPrefs.SetFloat("Vehicle" + TempVehicle.VehicleName + "Front Damper",float.Parse(VehicleLineArray[7], CultureInfo.InvariantCulture));

                // Rear Spring  VehicleLineArray[8]
                PlayerPrefs.SetFloat("Vehicle" + TempVehicle.VehicleName + "Rear Spring", float.Parse(VehicleLineArray[8], CultureInfo.InvariantCulture));
                // Rear Damper  VehicleLineArray[9]
                PlayerPrefs.SetFloat("Vehicle" + TempVehicle.VehicleName + "Rear Damper", float.Parse(VehicleLineArray[9], CultureInfo.InvariantCulture));
            	
            	
            	// Front Wheel Radius  VehicleLineArray[10]
            	PlayerPrefs.SetFloat("Vehicle" + TempVehicle.VehicleName + "Front Wheel Radius",float.Parse(VehicleLineArray[10], CultureInfo.InvariantCulture));
            	
            	// Rear Wheel Radius  VehicleLineArray[11]
            	PlayerPrefs.SetFloat("Vehicle" + TempVehicle.VehicleName + "Rear Wheel Radius",float.Parse(VehicleLineArray[11], CultureInfo.InvariantCulture));
            	
            	// Gears   VehicleLineArray[12] 
            	PlayerPrefs.SetInt("Vehicle" + TempVehicle.VehicleName + "Gears",int.Parse(VehicleLineArray[12]));
            	
            	// Final Drive Ratio   VehicleLineArray[13]
            	PlayerPrefs.SetFloat("Vehicle" + TempVehicle.VehicleName + "Final Drive Ratio",
            	                     float.Parse(VehicleLineArray[13], CultureInfo.InvariantCulture));
            	
                // Suspension Distance VehicleLineArray[16]
                PlayerPrefs.SetFloat("Vehicle" + TempVehicle.VehicleName + "Suspension Distance",
                                     float.Parse(VehicleLineArray[16], CultureInfo.InvariantCulture));
            	// Setting up engine and transmission - defaults to 1
            	PlayerPrefs.SetInt("Vehicle" + TempVehicle.VehicleName + "Engine",1);
            	PlayerPrefs.SetInt("Vehicle" + TempVehicle.VehicleName + "Gearbox",1);


            }

            
            // Is the vehicle activated?
        	if(PlayerPrefs.GetInt("Vehicle" + TempVehicle.VehicleName + "Active") == 1)
        	{
        		TempVehicle.Active = true;
        	}
        	else
        	{
        		TempVehicle.Active = false;
        	}
            

        	// With Force Active Vehicles set to yes, column 2 overrides the saved unlock state for
        	// this session; nothing is written back to PlayerPrefs.
        	if(GameEngine.GetSettingBlock("Force Active Vehicles") == "yes")
        	{
            	if(VehicleLineArray[2] == "1")
            	{
            		TempVehicle.Active = true;
            	}
            	else
            	{
            		TempVehicle.Active = false;	
            	}
        	}
        }        

        
        // Which vehicle to use when starting
        if(GameEngine.GetSettingBlock("Force Active Vehicles") == "yes")
        {
        	// Initial Vehicle must be a valid index into VehicleList or the lookup below throws.
        	CurrentVehicleIndex = int.Parse(GameEngine.GetSettingBlock("Initial Vehicle"));
        }
        else
        {
        	CurrentVehicleIndex = PlayerPrefs.GetInt("LastActiveVehicle");
        }
        
        // Setting current vehicle
        CurrentVehicle = VehicleList[CurrentVehicleIndex];
        
        
        // This flag is set only after the whole loop has finished, so a parse failure on any line
        // leaves setup to run again on the next start.
        if(PlayerPrefs.GetInt("VehiclesSetUp") != 1 )
        {
        	// Done setting up player prefs - never do it again
        	PlayerPrefs.SetInt("VehiclesSetUp",1);
        }
	
	}
	
	
    /// <summary>
    /// This rebuilds the truck from CurrentVehicle and the saved PlayerPrefs values.
    /// VehicleTransform must be set and the prefab must carry VehicleChassis, VehicleEngine, a
    /// Rigidbody and four wheel transforms.
    /// </summary>
    public static void InstantiateVehicle()
    {
    	// Blow up vehicle if exists
    	if(CurrentVehicleGO)
    	{
    		// Destroy takes effect at the end of the frame, so the old truck still exists while
    		// the new one is set up.
    		Destroy(CurrentVehicleGO);
    	}
    	
    	// Instantiate vehicle
    	// Vehicle Body and Parameters
    	CurrentVehicleGO = Instantiate(Resources.Load("VehiclePrefabs/" + CurrentVehicle.VehicleName),VehicleTransform.position,VehicleTransform.rotation) as GameObject;

		CurrentVehicleGO.transform.parent = VehicleTransform;
     		
     	CurrentVehicleChassis = CurrentVehicleGO.GetComponent<VehicleChassis>();
     	CurrentVehicleEngine = CurrentVehicleGO.GetComponent<VehicleEngine>();
     	
     	// Drive Type   VehicleLineArray[3]
     	if(PlayerPrefs.GetString("Vehicle" + CurrentVehicle.VehicleName + "Drive Type") == "AWD")
     	{
     		// A Drive Type that matches none of these strings leaves the prefab's own drive type
     		// in place.
     		CurrentVehicleChassis.driveType = VehicleChassis.DriveType.AWD;
     	}
     	
     	if(PlayerPrefs.GetString("Vehicle" + CurrentVehicle.VehicleName + "Drive Type") == "FWD")
     	{
     		CurrentVehicleChassis.driveType = VehicleChassis.DriveType.FWD;
     	}
     	
     	if(PlayerPrefs.GetString("Vehicle" + CurrentVehicle.VehicleName + "Drive Type") == "RWD")
     	{
     		CurrentVehicleChassis.driveType = VehicleChassis.DriveType.RWD;
     	}
     	
     	
     	
     	// Diff Type   VehicleLineArray[4]
     	if(PlayerPrefs.GetString("Vehicle" + CurrentVehicle.VehicleName + "Diff Type") == "Locked")
     	{
     		CurrentVehicleChassis.diffType = VehicleChassis.DiffType.Locked;
     	}
     	
     	if(PlayerPrefs.GetString("Vehicle" + CurrentVehicle.VehicleName + "Diff Type") == "LimitedSlip")
     	{
     		CurrentVehicleChassis.diffType = VehicleChassis.DiffType.LimitedSlip;
     	}

     	if(PlayerPrefs.GetString("Vehicle" + CurrentVehicle.VehicleName + "Diff Type") == "Slip")
     	{
     		CurrentVehicleChassis.diffType = VehicleChassis.DiffType.Slip;
     	}                
     
     	
     	// Mass        VehicleLineArray[5]
     	CurrentVehicleGO.rigidbody.mass = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Mass");
 		
 		
 		// Front Spring  VehicleLineArray[6]
 		CurrentVehicleChassis.frontSpring = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Front Spring");
		// Front Damper  VehicleLineArray[7]
		CurrentVehicleChassis.frontDamper = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Front Damper");
		
 		
		// Rear Spring  VehicleLineArray[8]
		CurrentVehicleChassis.rearSpring = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Rear Spring");
		// Rear Damper  VehicleLineArray[9]
		CurrentVehicleChassis.rearDamper = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Rear Damper");

        
     	// Front Wheel Radius  VehicleLineArray[10]
     	CurrentVehicleChassis.frontWheelRadius = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Front Wheel Radius");
     	// Also scale wheel in the same way
     	Vector3 NewWheelScale = new Vector3(
     		CurrentVehicleChassis.frontWheelRadius,
     		CurrentVehicleChassis.frontWheelRadius,
     		CurrentVehicleChassis.frontWheelRadius);
     		
     		
     	// The scale is twice the radius, so a radius of 0.5 gives a scale of 1; indices 0 and 1
     	// are the front wheels and 2 and 3 the rear.
     	CurrentVehicleChassis.wheelTransforms[0].transform.localScale = NewWheelScale * 2;
     	CurrentVehicleChassis.wheelTransforms[1].transform.localScale = NewWheelScale * 2;
     	
     	// Rear Wheel Radius  VehicleLineArray[11]
     	CurrentVehicleChassis.rearWheelRadius = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Rear Wheel Radius");
     	// Also scale wheel in the same way
     	Vector3 NewRearWheelScale = new Vector3(
     		CurrentVehicleChassis.rearWheelRadius,
     		CurrentVehicleChassis.rearWheelRadius,
     		CurrentVehicleChassis.rearWheelRadius);
     		
     		
     	CurrentVehicleChassis.wheelTransforms[2].transform.localScale = NewRearWheelScale * 2;
     	CurrentVehicleChassis.wheelTransforms[3].transform.localScale = NewRearWheelScale * 2;
     	
     	// Gears   VehicleLineArray[12] 
     	CurrentVehicleEngine.numberOfGears = PlayerPrefs.GetInt("Vehicle" + CurrentVehicle.VehicleName + "Gears");
     	
     	// Final Drive Ratio   VehicleLineArray[13]
     	// Multiply final drive ratio by 0.5 / rear wheel radius
     	
     	CurrentVehicleEngine.finalDriveRatio = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Final Drive Ratio");
     	
     	// The ratio is scaled against a 0.5 rear radius, so a ratio of 4 on a 1.0 radius becomes
     	// 2. A radius of 0 divides to infinity.
     	CurrentVehicleEngine.finalDriveRatio = CurrentVehicleEngine.finalDriveRatio * (0.5f / CurrentVehicleChassis.rearWheelRadius);

        // Suspension Distance VehicleLineArray[16]
        CurrentVehicleChassis.frontSuspensionDistance = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Suspension Distance");
        CurrentVehicleChassis.rearSuspensionDistance = PlayerPrefs.GetFloat("Vehicle" + CurrentVehicle.VehicleName + "Suspension Distance");
        
        
        // Setting up engine and transmission
     	int EngineNumber = 1;
     	// With Force Engine and Gearbox set, the settings field replaces whatever part was bought
     	// in the menu.
     	if(GameEngine.GetSettingBlock("Force Engine and Gearbox") == "yes")
     	{
     		// This forces engine and gearbox loading to be suprerior to vehicle selection screen
     		EngineNumber = int.Parse(GameEngine.GetSettingField("Vehicles",CurrentVehicle.VehicleName,"Engine"));
     	}
     	else
     	{
     		// Nothing forced - will load from player prefs bought engines
     		EngineNumber = PlayerPrefs.GetInt("Vehicle" + CurrentVehicle.VehicleName + "Engine");
     	}
     	// The engine number selects a prefab at Engines/<name><number>, so name "Truck" and engine
     	// 2 load "Truck2".
     	InstallEngine(EngineNumber);

     	int GearBoxNumber = 1;
     	if(GameEngine.GetSettingBlock("Force Engine and Gearbox") == "yes")
     	{
     		// This forces engine and gearbox loading to be suprerior to vehicle selection screen
     		GearBoxNumber = int.Parse(GameEngine.GetSettingField("Vehicles",CurrentVehicle.VehicleName,"Gearbox"));
     	}
     	else
     	{
     		// Nothing forced - will load from player prefs bought gearboxes
     		GearBoxNumber = PlayerPrefs.GetInt("Vehicle" + CurrentVehicle.VehicleName + "Gearbox");
     	}
     	InstallTransmission(GearBoxNumber);
     	
        
        // Destroy chain if there is one
        Destroy(GameObject.Find("Chain1(Clone)"));
        Destroy(GameObject.Find("Chain2(Clone)"));
        Destroy(GameObject.Find("Chain1s_Rope"));
        Destroy(GameObject.Find("Chain2s_Rope"));
        // Instantiate chain if vehicle not activated
        if(CurrentVehicle.Active == false)
        {
        	// A locked truck swaps its box collider for a convex mesh collider on Body/Body and
        	// gets two chains crossed at 90 degrees around the spawn point.
        	Transform VTrans = CurrentVehicleGO.transform;
        	// If inactive, remove normal collider
       		Destroy(CurrentVehicleGO.GetComponent<BoxCollider>());
       		
       		// And add mesh collider
       		
			Transform CurrentVehicleGOBody = CurrentVehicleGO.transform.Find("Body/Body");
			
			// The mesh collider is set convex so it can sit on a non-kinematic rigidbody.
			MeshCollider BodyMeshCollider = CurrentVehicleGOBody.gameObject.AddComponent("MeshCollider") as MeshCollider;
			BodyMeshCollider.convex = true;

     		Vector3 HitchPosition = VehicleTransform.position;
     		Object.Instantiate(Resources.Load("VehiclePrefabs/Chain1"), HitchPosition, VTrans.rotation);
     		
     		HitchPosition = VehicleTransform.position;
     		Quaternion HitchRotation = Quaternion.Euler(VTrans.rotation.eulerAngles.x,VTrans.rotation.eulerAngles.y + 90,VTrans.rotation.eulerAngles.z);
     		
     		Object.Instantiate(Resources.Load("VehiclePrefabs/Chain2"), HitchPosition, HitchRotation);

            // Begin Fix Chain Magnet Repulsion
     		Vehicles.Instance.StartCoroutine(LockChainAfterDelay(VehicleTransform));
            // End Fix Chain Magnet Repulsion
        }

		// This requires Levels.CurrentLevel to be set before the spawn.
		if(Levels.CurrentLevel.Environment == "Snow")
		{
        	CurrentVehicleChassis.DustPrefab = Vehicles.Instance.SnowParticles;
        }
        else
        {
        	CurrentVehicleChassis.DustPrefab = Vehicles.Instance.DustParticles;
        }
		
        // Destroy crash colliders if in menu
        if(Application.loadedLevelName == "Menu")
        {
            // The Menu scene has no crash handling, so the crashcolliders child must exist on
            // every prefab loaded there.
            Destroy(CurrentVehicleGO.transform.Find("crashcolliders").gameObject);
        }
    }

    /// <summary>
    /// The choice is saved before it is installed, so the next spawn uses the same part.
    /// </summary>
    public static void ChangeEngine(int NewEngineNumber)
    {
    	// Setting up player prefs
    	PlayerPrefs.SetInt("Vehicle" + CurrentVehicle.VehicleName + "Engine",NewEngineNumber);
    	// Now change torque curve
    	InstallEngine(NewEngineNumber);
    	// Refresh specs
    	Menu.RefreshSpecs();
    }
    
    public static void ChangeTransmission(int NewTransmissionNumber)
    {
    	// Setting up player prefs
    	PlayerPrefs.SetInt("Vehicle" + CurrentVehicle.VehicleName + "Gearbox",NewTransmissionNumber);
    	// Now change transmission
    	InstallTransmission(NewTransmissionNumber);
    	// Refresh specs
    	Menu.RefreshSpecs();
    }

    static void InstallTransmission(int TransmissionNumber)
    {
    	// Create a sapre transmission from prefab repository 
    	GameObject SpareTransmission = Instantiate(Resources.Load("VehiclePrefabs/GearBoxes/" + CurrentVehicle.VehicleName + TransmissionNumber)) as GameObject;
    	// Get gear ratio to current vehicle transmission
    	CurrentVehicleEngine.gearRatios = SpareTransmission.GetComponent<SpareGearbox>().gearRatios;
    	// Destroy spare transmission object
    	Destroy(SpareTransmission);
    }

    static void InstallEngine(int EngineNumber)
    {
    	// Create a sapre engine from prefab repository 
    	GameObject SpareEngine = Instantiate(Resources.Load("VehiclePrefabs/Engines/" + CurrentVehicle.VehicleName + EngineNumber)) as GameObject;
    	// Get torque curve to current vehicle engine
    	CurrentVehicleEngine.torqueCurve = SpareEngine.GetComponent<SpareEngine>().torqueCurve;
    	// Destroy spare engine object
    	Destroy(SpareEngine);
    }

    //Chain Magnet repulsion fix v1.4
    static System.Collections.IEnumerator LockChainAfterDelay(Transform VehicleTransform)
    {
        // The wait gives the chain prefabs time to build their rope children before they are
        // looked up by name.
        yield return new WaitForSeconds(0.1f);

        // Find returns only active objects named Chain1s_Rope; if none exists, the next line
        // throws.
        GameObject ChainItems1 = GameObject.Find("Chain1s_Rope");
        ChainItems1.transform.parent = VehicleTransform; //Add to active vehicle
        foreach (Transform Item in ChainItems1.transform) //Move links to layer 8
        {
            Transform ChainLink = Item.Find("ChainLink(Clone)");

            if (ChainLink)
                ChainLink.gameObject.layer = 8;
        }

        GameObject ChainItems2 = GameObject.Find("Chain2s_Rope");
        ChainItems2.transform.parent = VehicleTransform; //Add to active vehicle
        foreach (Transform Item in ChainItems2.transform) //Move links to layer 8
        {
            Transform ChainLink = Item.Find("ChainLink(Clone)");

            if (ChainLink)
                ChainLink.gameObject.layer = 8;
        }

        // After 6.5 seconds the chain links lose their colliders, joints and bodies, so they stop
        // acting on the truck.
        yield return new WaitForSeconds(6.5f);

        // The truck can be swapped during the wait, which destroys the chains, so each one is
        // checked before use.
        if (ChainItems1) //If Chain1 still exists let it fall
        {
            foreach (Transform Item in ChainItems1.transform)
            {
                Destroy(Item.GetComponent<BoxCollider>());
                Destroy(Item.GetComponent<CharacterJoint>());
                Destroy(Item.rigidbody);
            }
        }

        if (ChainItems2) //If Chain2 still exists let is fall
        {
            foreach (Transform Item in ChainItems2.transform)
            {
                Destroy(Item.GetComponent<BoxCollider>());
                Destroy(Item.GetComponent<CharacterJoint>());
                Destroy(Item.rigidbody);
            }
        }
    }

    public static void GetNextVehicle(Transform VehicleTransform)
    {

        CurrentVehicleIndex++;
        // Index wraps to the first truck after the last, so browsing never runs past the list.
        if(CurrentVehicleIndex >= VehicleList.Count)
        {
            CurrentVehicleIndex = 0;
        }
        CurrentVehicle = VehicleList[CurrentVehicleIndex];
        
        InstantiateVehicle();
        // Save that last vehicle selected
        PlayerPrefs.SetInt("LastActiveVehicle",CurrentVehicleIndex);
    }

    public static void GetPreviousVehicle(Transform VehicleTransform)
    {

        CurrentVehicleIndex--;
        // Stepping back from the first truck wraps to the last.
        if(CurrentVehicleIndex < 0)
        {
            CurrentVehicleIndex = (VehicleList.Count - 1);
        }
        CurrentVehicle = VehicleList[CurrentVehicleIndex];
        
        
        
        InstantiateVehicle();
        // Save that last vehicle selected
        PlayerPrefs.SetInt("LastActiveVehicle",CurrentVehicleIndex);
    }

    public static void ActivateVehicle()
    {
    	// This unlocks only the truck currently shown and saves that unlock at once; the chains
    	// stay until the next InstantiateVehicle.
    	CurrentVehicle.Active = true;
    	PlayerPrefs.SetInt("Vehicle" + CurrentVehicle.VehicleName + "Active",1);
    }



}
