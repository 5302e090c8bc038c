/*
 * Spins this object continuously about an axis picked by Direction.
 */
using UnityEngine;

public class RotateWorld : MonoBehaviour {
	private Vector3 RotateDirection;
	public float RotationSpeed = 30;
	public string Direction = "up";
	// Use this for initialization
	void Start () {
		if (Direction == "up")
			RotateDirection = -Vector3.up;
		if (Direction == "down")
			RotateDirection = Vector3.up;
		if (Direction == "left")
			RotateDirection = -Vector3.left;
		if (Direction == "right")
			RotateDirection = -Vector3.right;
	}
	
	void Update () {
		// RotationSpeed is in degrees per second; an unrecognised Direction leaves a zero axis, so
		// nothing turns.
		transform.Rotate(RotateDirection * Time.deltaTime * RotationSpeed);
	}
}
