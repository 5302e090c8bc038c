/*
 * Keeps a level timer that leaves out paused spans and shows it on this object's SpriteText once a
 * second while running. PauseCounter records when a pause began; StartCounter adds the time since
 * then to TotalPauseTime, and GetTime subtracts that total from Time.timeSinceLevelLoad.
 */
using UnityEngine;
using System.Collections;

public class TimeCounter : MonoBehaviour {
	static float TotalPauseTime = 0;
	
	private static float LastPauseTime;
	private static bool Busy;
	private SpriteText TimeDisplay;
	
	public static void StartCounter () {
		// Example: Awake zeroes LastPauseTime, so a start at 3 s adds 3; pausing at 10 s and
		// starting at 15 s adds 5; GetTime at 20 s returns 12.
		TotalPauseTime += Time.timeSinceLevelLoad - LastPauseTime;
		Busy = true;
	}
	public static void PauseCounter() {
		LastPauseTime = Time.timeSinceLevelLoad;
		Busy = false;
	}
	public static float GetTime() {
		return Time.timeSinceLevelLoad - TotalPauseTime;
	}
	void Awake () {
		LastPauseTime = 0;
		TotalPauseTime = 0;
	}
	void Start () {
		StartCoroutine(UpdateTimeDisplay());
		TimeDisplay = gameObject.GetComponent<SpriteText>();
	}
	
	public static string FormatTime(float TimeToFormat) {
		   int minutes = Mathf.FloorToInt(TimeToFormat / 60f);
		   int seconds = Mathf.FloorToInt(TimeToFormat - minutes * 60);
		   // Example: 125.5 seconds gives 2 minutes, 5 seconds, 500 milliseconds, formatted
		   // "2:05:500".
		   int milliseconds = Mathf.FloorToInt((TimeToFormat - (minutes * 60) - seconds)  * 1000);
		   return System.String.Format("{0:0}:{1:00}:{2:000}", minutes, seconds, milliseconds);
	}
	
	IEnumerator UpdateTimeDisplay() {
		while (true) {
			yield return new WaitForSeconds (1);
			if (Busy) {
				TimeDisplay.Text = "Time: " + FormatTime(TimeCounter.GetTime());
			}
		}
	}
}
