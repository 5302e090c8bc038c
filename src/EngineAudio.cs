/*
 * Crossfades looping engine clips by a 0 to 1 mix, which VehicleEngine sets from motor RPM. Start
 * makes one AudioSource per clip. Each Update eases a smoothed copy of mix toward it and plays
 * only the two clips around that point, weighting their volumes and bending their pitches toward
 * each other.
 */
using UnityEngine;

public class EngineAudio : MonoBehaviour
{
    public AudioClip[] clips;
    public float mix = 0f;
    float _mix = 0f;
    AudioSource[] sources;
    public bool showGUI = true;
	public float bend = .4f;
	public float lerpSpeed = .5f;
	

	void Start ()
	{
	    sources = new AudioSource[clips.Length];

		for( int i=0; i<clips.Length ;i++ )
		{
   		    sources[i] = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
			sources[i].playOnAwake = false;
			sources[i].velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
			sources[i].loop = true;
			sources[i].clip = clips[i];
		}
	}

    void Update()
    {
        if (clips.Length == 0)
            return;

        // Kept just below 1 so cl+1 stays a valid index when there are two clips or more. With 3
        // clips and a mix of 0.99999, i = 1.99998, cl = 1 and cl+1 = 2.
        mix = Mathf.Clamp(mix, 0, 0.99999f);
        // A falling mix is followed at once, while a rising one is eased in at lerpSpeed.
        if(mix < _mix)
        {
            _mix = mix;
        }
        else
        {
            _mix = Mathf.Lerp(_mix, mix, Time.deltaTime * lerpSpeed);
        }

        float i = (_mix * (clips.Length-1));
        int cl = Mathf.FloorToInt(i);
        // Example with 3 clips: a smoothed mix of 0.75 gives i 1.5, so clips 1 and 2 play at
        // volume 0.5, with pitches 1.2 and 0.8 when bend is 0.4.
        float df = i - cl;

        for (int a = 0; a<clips.Length; a++)
        {
            if (a == cl ||a == cl+1)
            {
                if (!sources[a].isPlaying)
                {
                    sources[a].Play();     
                }
            }
            else
            {   
                sources[a].Stop();
            }
        }

        sources[cl].volume = (1 - df);
        if (cl + 1 < clips.Length) sources[cl + 1].volume = df;

        sources[cl].pitch = 1 + (df * bend);
        if (cl + 1 < clips.Length) sources[cl+1].pitch = 1 - ((1-df) * bend);
    }
}
