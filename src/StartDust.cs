/*
 * Sets the shared VehicleChassis.EmitDust flag whenever any collider enters this trigger.
 */
using UnityEngine;

public class StartDust : MonoBehaviour {
	public ParticleEmitter Dust;
	
	void OnTriggerEnter() {
		VehicleChassis.EmitDust = true;
	}
}
