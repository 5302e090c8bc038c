/*
 * On any trigger entry, sets the door's local X rotation to 5.3 degrees, keeping Y and Z.
 */
using UnityEngine;

public class RingBehavior : MonoBehaviour {

	public GameObject Door;
	
	void OnTriggerEnter() {
		Vector3 Angle = Door.transform.localEulerAngles;
		Angle.x = 5.3f;
		Door.transform.localEulerAngles = Angle;
	}
}
