/*
 * When a collider whose name contains neither "Joint" nor "Wheel" enters, spawns the dust prefab
 * here and plays the wheel collision sound.
 */
using UnityEngine;

public class RotatingWheelSound : MonoBehaviour {

	public GameObject DustPrefab;
	
	void OnTriggerEnter (Collider other) {
		if (!other.gameObject.name.Contains("Joint") && !other.gameObject.name.Contains("Wheel")) {
			Instantiate(DustPrefab, transform.position, transform.rotation);
			GameEngine.PlaySoundPitch("WheelCollideSound");
		}
	}
}
