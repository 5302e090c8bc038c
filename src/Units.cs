/*
 * Holds the unit system from PlayerPrefs, defaulting to "US" on first run, and formats speed and
 * gear for display. ResetValues maps "US" to mph and "Metric" to Km/h and must run again after
 * GameUnits changes.
 */
using UnityEngine;

public class Units : MonoBehaviour {
	public static string GameUnits;
	public static string SpeedUnit;
	
	void Start () {
		if (PlayerPrefs.GetInt("UnitsSetUp") != 1) {
			PlayerPrefs.SetString("Units", "US");
			PlayerPrefs.SetInt("UnitsSetUp", 1);
		}
		
		GameUnits = PlayerPrefs.GetString ("Units");
		ResetValues();
	}
	
	public static void ResetValues() {
		if (GameUnits == "US") {
			SpeedUnit = "mph";
		} if (GameUnits == "Metric") {
			SpeedUnit = "Km/h";
		}
	}
	
	public static string Speed(float Speed) {
		// Raw speed is scaled by 4 first: a magnitude of 10 gives "40" in Metric and "25" in US
		// through the 0.6213712 mile factor; any other unit string returns empty.
		Speed = Speed * 4;
		if (GameUnits == "US") {
			return (Speed * 0.6213712f).ToString("F0");
		} if (GameUnits == "Metric") {
			return Speed.ToString("F0");
		}
		return string.Empty;
	}
	public static string DisplayGear(int GearNumber) {
		// Gear 0 shows "Neutral" even with the reverse flag set; otherwise the reverse flag wins
		// over the gear number.
		if (GearNumber == 0) {
			return "Neutral";
		} if (VehicleControl.ReverseGear) {
			return "Reverse";
		} else {
			return string.Empty + GearNumber;
		}
	}
}
