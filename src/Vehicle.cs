/*
 * Plain data for one vehicle: its name, price and active flag.
 */
using UnityEngine;

public class Vehicle {
	public string VehicleName;
	public int Price;
	public bool Active;
	
	public static Vehicle CreateVehicle() {
		return new Vehicle();
	}
}
