/*
 * Measures frames per second every frequency seconds into the static FramesPerSec, and shows it on
 * the guiText only when the "Debug Enabled" setting is "yes".
 */
using UnityEngine;
using System.Collections;

public class FPSCounter : MonoBehaviour {
    public float   frequency    = 0.5F;
	
	private static bool DisplayFPS = true;
	
    public static int FramesPerSec { get; protected set; }
	
    // Use this for initialization
    void Start () 
	{
		StartCoroutine(FPS());
		
		if(GameEngine.GetSettingBlock("Debug Enabled") == "yes")
		{
			DisplayFPS = true;
		}
		else
		{
			// Not debugging, so destroy and don't display at all
			Destroy(guiText);
			DisplayFPS = false;
		}
	}

	IEnumerator FPS() 
	{    
		for(;;)
		{
			// Capture frame-per-second
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;
			
			yield return new WaitForSeconds(frequency);
			
			// Unscaled real time gives the span that actually passed, e.g. 30 frames over 0.5 s
			// rounds to 60.
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;
			
			FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
			
			if(DisplayFPS)
			{
				// Display it
				gameObject.guiText.text = FramesPerSec.ToString() + " fps";
			}
		}
	}
}
