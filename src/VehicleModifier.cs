/*
 * Immediate-mode debug panel, drawn in the left half of the screen, for tuning the engine, chassis
 * and transmission components that Start finds on the same object. Each OnGUI pass draws buttons
 * for drive, differential and transmission type, read-outs of RPM, gear and speed, and sliders
 * that write straight into chassis fields. When any control changes during a pass, the chassis is
 * told to reapply its configuration.
 */
using UnityEngine;

public class VehicleModifier : MonoBehaviour
{
	private VehicleEngine engine;
	private VehicleChassis chassis;
	private VehicleAutoTransmission auto;
	private VehicleManualTransmission manual;

	/// <summary>
	/// Caches the sibling components once, and OnGUI dereferences all four every frame, so the
	/// object needs each of them.
	/// </summary>
	void Start ()
	{	
		engine = GetComponent<VehicleEngine>();
		chassis = GetComponent<VehicleChassis>();
		auto = GetComponent<VehicleAutoTransmission>();
		manual = GetComponent<VehicleManualTransmission>();
	}
	
	void OnGUI ()
	{
		GUILayout.BeginArea(new Rect(5, 5, Screen.width / 2, Screen.height));
		
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("AWD")) chassis.driveType = VehicleChassis.DriveType.AWD;
		if(GUILayout.Button("FWD")) chassis.driveType = VehicleChassis.DriveType.FWD;
		if(GUILayout.Button("RWD")) chassis.driveType = VehicleChassis.DriveType.RWD;
		GUILayout.Label("Current Drive Type: " + chassis.driveType.ToString());
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("Normal")) chassis.diffType = VehicleChassis.DiffType.Slip;
		if(GUILayout.Button("Limited Slip")) chassis.diffType = VehicleChassis.DiffType.LimitedSlip;
		if(GUILayout.Button("Locked")) chassis.diffType = VehicleChassis.DiffType.Locked;
		GUILayout.Label("Current Diff Type: " + chassis.diffType.ToString());
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		// The two transmissions are switched as a pair, so after either press one is enabled and
		// the other is not, and the label reads only the automatic one's state.
		if(GUILayout.Button("Auto")) { auto.enabled = true; manual.enabled = false; }
		if(GUILayout.Button("Manual")) { auto.enabled = false; manual.enabled = true; }
		GUILayout.Label("Transmission Type: " + (auto.enabled ? "Automatic" : "Manual"));
		if(manual.enabled) GUILayout.Label("Use [ and ] to change gears.");
		GUILayout.EndHorizontal();
		
		GUILayout.Label("RPM: " + engine.motorRPM.ToString());
		GUILayout.Label("Gear: " + engine.gearIndex.ToString());
		GUILayout.Label("KPH: " + chassis.wheelSpeed.ToString());
		
		GUILayout.Space(5);
		
		// The balance slider is drawn only for AWD, so picking FWD or RWD hides it but leaves its
		// last value in place.
		if(chassis.driveType == VehicleChassis.DriveType.AWD)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label("Front Drive Balance: " + chassis.frontBalanceForAWD.ToString(), GUILayout.Width(200));
			// Assigning the slider's return value back is what applies a drag, and the 0 to 1
			// range bounds what the slider itself can set.
			chassis.frontBalanceForAWD = GUILayout.HorizontalSlider(chassis.frontBalanceForAWD, 0.0f, 1.0f);
			GUILayout.EndHorizontal();
		}
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Front Suspension Distance:", GUILayout.Width(200));
		// Each tuning row below repeats this pattern: a 200-pixel label, then a slider whose range
		// is set by the given min and max, e.g. 0.1 to 1.5 here.
		chassis.frontSuspensionDistance = GUILayout.HorizontalSlider(chassis.frontSuspensionDistance, 0.1f, 1.5f);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Front Spring Power:", GUILayout.Width(200));
		chassis.frontSpring = GUILayout.HorizontalSlider(chassis.frontSpring, 1000.0f, 10000.0f);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Front Spring Damping:", GUILayout.Width(200));
		chassis.frontDamper = GUILayout.HorizontalSlider(chassis.frontDamper, 100.0f, 10000.0f);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Front Wheel Mass:", GUILayout.Width(200));
		chassis.frontWheelMass = GUILayout.HorizontalSlider(chassis.frontWheelMass, 10.0f, 100.0f);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Rear Suspension Distance:", GUILayout.Width(200));
		chassis.rearSuspensionDistance = GUILayout.HorizontalSlider(chassis.rearSuspensionDistance, 0.1f, 1.5f);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Rear Spring Power:", GUILayout.Width(200));
		chassis.rearSpring = GUILayout.HorizontalSlider(chassis.rearSpring, 1000.0f, 10000.0f);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Rear Spring Damping:", GUILayout.Width(200));
		chassis.rearDamper = GUILayout.HorizontalSlider(chassis.rearDamper, 100.0f, 10000.0f);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Rear Wheel Mass:", GUILayout.Width(200));
		chassis.rearWheelMass = GUILayout.HorizontalSlider(chassis.rearWheelMass, 10.0f, 100.0f);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Max Brake Power: ", GUILayout.Width(200));
		chassis.maxBrakePower = GUILayout.HorizontalSlider(chassis.maxBrakePower, 0.0f, 10000.0f);
		GUILayout.EndHorizontal();
		
		// GUI.changed is set when a button or slider changed during this pass, so
		// UpdateConfiguration runs only after edits, not every frame.
		if(GUI.changed)
		{
			chassis.UpdateConfiguration();
		}
		
		GUILayout.EndArea();
	}
}
