/*
 * Plays a crash sound pitched at vehicle speed / 10 on trigger contact, except NoCrash-tagged or
 * Coin objects.
 */
using UnityEngine;

public class CrashCollider : MonoBehaviour {

	void OnTriggerEnter (Collider other) {
		if (other.tag != "NoCrash" && other.name != "Coin") {
			GameEngine.PlaySoundPitch("crashcollision",Vehicles.CurrentVehicleGO.rigidbody.velocity.magnitude/10);
				
		}
	}
}
