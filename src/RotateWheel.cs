/*
 * Spins this object every frame about a local axis chosen from Direction at Start, at
 * RotationSpeed degrees per second.
 */
using UnityEngine;

public class RotateWheel : MonoBehaviour {

	public float RotationSpeed = 30;
	public string Direction = "up";
	
	private Vector3 RotateDirection;
	
	/// <summary>
	/// "up" and "down" turn opposite ways about Y, "left" and "right" opposite ways about X; any
	/// other string leaves a zero axis, so nothing turns.
	/// </summary>
	void Start() {
		if (Direction == "up") {
			RotateDirection = -Vector3.up;
		} if (Direction == "down") {
			RotateDirection = Vector3.up;
		} if (Direction == "left") {
			RotateDirection = -Vector3.left;
		} if (Direction == "right") {
			RotateDirection = -Vector3.right;
		}
	}
	
	void Update () {
		transform.Rotate(RotateDirection * Time.deltaTime * RotationSpeed);
	}
}
