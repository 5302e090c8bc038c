/*
 * Plays music built from numbered clips: Update restarts playback whenever the source stops, and
 * Sequence is a string of digits, each picking an entry in Loops. FadeOut and FadeIn tween the
 * volume while Fading keeps the loop code from overwriting it.
 */
using UnityEngine;

public class MusicLoopPlayer : MonoBehaviour {
	public AudioClip[] Loops;
	public string Sequence;
	private int CurrentLoop;
	
	private static GameObject ThisGameObject;
	private static bool Fading = false;
	public static void ChangeSequence(string NewSequence) {
		Instance.Sequence = NewSequence;
	}
	
	private static MusicLoopPlayer instance = null;
    public static MusicLoopPlayer Instance {
        get {
            if(instance == null) {
                instance = ThisGameObject.GetComponent<MusicLoopPlayer>();
            }
            return instance;
        }
    }
	
	void Awake () {
		ThisGameObject = gameObject;
	}
	
	/// <summary>
	/// CurrentLoop is advanced before use and wraps: with Sequence "012" and CurrentLoop 0,
	/// successive calls play Loops[1], Loops[2], then Loops[0].
	/// </summary>
	void PlayNextLoop() {
		
		++CurrentLoop;
		if (CurrentLoop >= Sequence.Length)
			CurrentLoop = 0;
			
		int Loop = int.Parse(Sequence.Substring(CurrentLoop, 1));
		
		audio.clip = Loops[Loop];
		// While fading, iTween owns the volume.
		if (Fading == false)
			audio.volume = GameEngine.MusicVolume;
		audio.Play();
	}
	
	// Update is called once per frame
	void Update () {
		if (audio.isPlaying == false) {
			if (Fading == false)
				audio.volume = GameEngine.MusicVolume;
			PlayNextLoop();
		}
	}
	
	public static void FadeOut(float FadeOutTime) {
		Fading = true;
		iTween.AudioTo(ThisGameObject, 0, 1, FadeOutTime);
	}
	
	public static void FadeIn(float FadeInTime) {
		iTween.AudioTo(ThisGameObject, iTween.Hash("volume", GameEngine.MusicVolume, "time", FadeInTime, "oncomplete", "FadeInComplete", "onCompleteTarget", ThisGameObject));
	}

	/// <summary>
	/// iTween calls this when FadeIn ends, handing volume control back.
	/// </summary>
	void FadeInComplete() {
		Fading = false;
	}
}
