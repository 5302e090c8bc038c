// Stand-in for the AutoFade scene fader: nothing is drawn; the level loads after the fade-out time.
using System.Collections;
using UnityEngine;

public class AutoFade : MonoBehaviour
{
	static bool Fading;

	public static void LoadLevel(string level, float fadeOutTime, float fadeInTime, Color color)
	{
		if (Fading) return;
		Fading = true;
		GameObject fader = new GameObject("AutoFade");
		DontDestroyOnLoad(fader);
		AutoFade fade = fader.AddComponent<AutoFade>();
		fade.StartCoroutine(fade.Fade(level, fadeOutTime, fadeInTime));
	}

	IEnumerator Fade(string level, float fadeOutTime, float fadeInTime)
	{
		yield return new WaitForSeconds(fadeOutTime);
		Application.LoadLevel(level);
		yield return new WaitForSeconds(fadeInTime);
		Fading = false;
		Destroy(gameObject);
	}
}
