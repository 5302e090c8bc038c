/*
 * Shows the current vehicle's gear, speed with its unit and engine RPM on this object's
 * SpriteText, refreshing every tenth of a second from a coroutine started in Start.
 */
using UnityEngine;
using System.Collections;

public class Speedo : MonoBehaviour {
	static SpriteText TextDisplay;
	
	static GameObject ThisGameObject;
	
	#region Singleton-y bits #1
	private static Speedo instance;
	public static Speedo Instance {
		get {
			if (instance == null) {
				// Fetched lazily from ThisGameObject, which is set in Start.
				instance = ThisGameObject.GetComponent<Speedo>();
			}
			return instance;
		}
	}
	#endregion
		
	void Start() {
		ThisGameObject = this.gameObject;
		TextDisplay = this.gameObject.GetComponent<SpriteText>();
		StartCoroutine(UpdateSpeedo());
	}
	
	static IEnumerator UpdateSpeedo() {
		while (true) {
			// The loop never exits, so the readout keeps refreshing while this object is active;
			// RPM is shown with no decimals.
			yield return new WaitForSeconds (1/10f);
			TextDisplay.Text = "Gear:" + Units.DisplayGear(Vehicles.CurrentVehicleEngine.gearIndex) + "\r\nSpeed: " + 
			Units.Speed(Vehicles.CurrentVehicleEngine.rigidbody.velocity.magnitude) + " " + Units.SpeedUnit + 
			"\r\nRevs: " + Vehicles.CurrentVehicleEngine.motorRPM.ToString("F0");
		}
	}
}
