// Stand-in for iTween: MoveTo, RotateAdd, ShakePosition, AudioTo and Stop, run on simulated frames by
// an iTween component on the tweened object. A tween starting after its delay stops that object's
// other running tween of its kind; a finished tween sends its oncomplete message to its target.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string kind;
	Hashtable args;
	float elapsed, delay, duration;
	bool running, stopped;
	Vector3 from, to;
	float fromVolume, toVolume, fromPitch, toPitch;
	AudioSource source;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", args); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, "audio", args); }
	public static void AudioTo(GameObject target, float volume, float pitch, float time)
	{
		Launch(target, "audio", Hash("volume", volume, "pitch", pitch, "time", time));
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in Tweens(target)) tween.Finish(false);
	}

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		Hashtable lower = new Hashtable();
		foreach (DictionaryEntry e in args) lower[e.Key.ToString().ToLowerInvariant()] = e.Value;
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = lower;
		tween.delay = tween.Arg("delay", 0);
		tween.duration = tween.Arg("time", 1);
	}

	float Arg(string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }
	bool Local { get { return args.ContainsKey("islocal") && (bool)args["islocal"]; } }
	Vector3 Position { get { return Local ? transform.localPosition : transform.position; } set { if (Local) transform.localPosition = value; else transform.position = value; } }

	void Begin()
	{
		running = true;
		foreach (iTween other in Tweens(gameObject))
			if (other != this && other.kind == kind && other.running) other.Finish(false);
		if (kind == "move")
		{
			from = Position;
			// Only a Vector3 is read as the position here. iTween's own MoveTo also accepts a
			// Transform as "position", and this cast does not.
			to = args.ContainsKey("position") ? (Vector3)args["position"] : new Vector3(Arg("x", from.x), Arg("y", from.y), Arg("z", from.z));
		}
		else if (kind == "rotate")
		{
			from = Local ? transform.localEulerAngles : transform.eulerAngles;
			to = from + new Vector3(Arg("x", 0), Arg("y", 0), Arg("z", 0));
		}
		else if (kind == "shake")
		{
			from = Position;
			to = (Vector3)args["amount"];
		}
		else
		{
			source = GetComponent<AudioSource>();
			fromVolume = source.volume;
			fromPitch = source.pitch;
			toVolume = Arg("volume", fromVolume);
			toPitch = Arg("pitch", fromPitch);
		}
	}

	static iTween[] Tweens(GameObject target) { return target.components.OfType<iTween>().ToArray(); }

	void Update()
	{
		if (stopped) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!running) Begin();
		float t = duration <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / duration);
		// Only "easeOutSine" is eased here. Any other or missing easetype runs linearly, including
		// the enum form, which is not a string. iTween's own default ease is easeOutExpo.
		float eased = (args["easetype"] as string) == "easeOutSine" ? (float)Math.Sin(t * Math.PI / 2) : t;
		if (kind == "move") Position = from + (to - from) * eased;
		else if (kind == "rotate")
		{
			Vector3 angles = from + (to - from) * eased;
			if (Local) transform.localEulerAngles = angles; else transform.eulerAngles = angles;
		}
		else if (kind == "shake")
			Position = t < 1 ? from + new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z)) : from;
		else
		{
			source.volume = Mathf.Lerp(fromVolume, toVolume, eased);
			source.pitch = Mathf.Lerp(fromPitch, toPitch, eased);
		}
		if (t >= 1) Finish(true);
	}

	void Finish(bool complete)
	{
		if (stopped) return;
		stopped = true;
		Destroy(this);
		if (!complete || !args.ContainsKey("oncomplete")) return;
		GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
		target.SendMessage((string)args["oncomplete"]);
	}
}
