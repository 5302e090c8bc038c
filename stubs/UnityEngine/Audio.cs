// Stand-in for UnityEngine's sound: AudioClip (a name and a length; blank placeholder clips) and
// AudioSource, whose Play prints what plays and stays playing for the clip's length (looping: until Stop).
using System;

namespace UnityEngine
{
	public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool playOnAwake = true;
		public AudioVelocityUpdateMode velocityUpdateMode;
		bool playing;
		double endsAt;

		public bool isPlaying { get { return playing && (loop || Engine.time < endsAt); } }

		public void Play()
		{
			playing = true;
			endsAt = Engine.time + (clip == null ? 0 : clip.length);
			Console.WriteLine("[sound] " + (clip == null ? name : clip.name) + " volume " + volume.ToString("0.##") + " pitch " + pitch.ToString("0.##"));
		}
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}
}
