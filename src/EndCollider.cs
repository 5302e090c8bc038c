/*
 * Ends the level the first time any collider enters this trigger: it brakes the static Car, which
 * must already be set, stores the elapsed time, pauses the counter and shows the HUD's completion
 * controls.
 */
using UnityEngine;

public class EndCollider : MonoBehaviour {
	public static GameObject Car = null;
	public static bool LevelCompleted;
	
	private void Start() {
		// Static fields outlive scene loads, so each level start clears the flag.
		LevelCompleted = false;
	}
	
    private void OnTriggerEnter(Collider other) {
		// Later entries, including other colliders, do nothing until Start runs again.
		if (!LevelCompleted) {
        	Car.GetComponent<VehicleChassis>().brake = 1f;
			LevelCompleted = true;
            Levels.CurrentLevel.TimeToCompleteThisLevel = TimeCounter.GetTime();
			Debug.Log("Don't delete!!!!! Float time to complete this level:" + TimeCounter.GetTime());
			TimeCounter.PauseCounter();
            GameObject.Find("HUD").GetComponent<Hud>().ShowLevelControls("LevelCompleted");
		}
    }
}
