/*
 * Plays an intro scene: logos slide to set local heights, lightning splines and bolts start in
 * turn, and once the intro audio ends the scene moves on to LevelToLoad through AutoFade. Two
 * coroutines run side by side from Start, both timed from the same moment.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
	
	public string LevelToLoad;
	
	public GameObject InAssociationWith;
	public GameObject ClientLogo;
	public GameObject BelvavelLogo;
	public GameObject LightningTarget;
	
	public LightningBolt[] Bolts;
	public SplineController[] TheSplineControllers;
	
	
	// Use this for initialization
	void Start () {
		StartCoroutine(WaitForMusicToFinish());
		
		iTween.MoveTo(InAssociationWith, iTween.Hash("y", 36.35233f, "time", 1f, "easetype", "easeOutSine", "islocal", true, "delay", 0.5f)); 
		iTween.MoveTo(ClientLogo, iTween.Hash("y", 184.7336f, "time", 1f, "easetype", "easeOutSine", "islocal", true, "delay", 2f)); 
		iTween.MoveTo(InAssociationWith, iTween.Hash("y", 117.572205f, "time", 1f, "easetype", "easeOutSine", "islocal", true, "delay", 2f)); 
		
		StartCoroutine(Lightning());
	}
	
	IEnumerator Lightning() {
		yield return new WaitForSeconds(2f);
		
		iTween.MoveTo(LightningTarget, iTween.Hash("y", 10.22641f, "time", 1f, "easetype", "easeOutSine", "islocal", true, "delay", 2f)); 
		
		foreach (SplineController TheSplineController in TheSplineControllers) {
			TheSplineController.StartSpline();
		}
		
		// The splines started at 2 s; the bolts then switch on from about 4.8 s, one every 0.1 s.
		yield return new WaitForSeconds(2.8f);
		
		foreach (LightningBolt Bolt in Bolts) {
			yield return new WaitForSeconds(0.1f);
			Bolt.enabled = true;
		}
	}
	
	IEnumerator WaitForMusicToFinish() {
		yield return new WaitForSeconds(2f);
		
		audio.Play();
		
		// Polled every 0.2 s, so the next scene starts at most that long after the audio stops.
		while(true) {
			yield return new WaitForSeconds(0.2f);
			if (!audio.isPlaying)
				break;
		}
		
		AutoFade.LoadLevel(LevelToLoad, 1, 1, Color.black);
	}
}
