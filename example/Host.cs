// The console host: plays Unity's part. It registers the assets and scenes (Scenes.cs), loads a
// scene, and carries out one player action a line:
// tap X, press X, release X, slide X V, swipe left|right|up|down, wait S, enter X, speed V, air,
// mouse X Y [S], key K, click T, show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host
{
	static bool ready;

	/// <summary>Sets the culture and registers the assets and scenes (once), and loads the scene.</summary>
	public static void Start(string scene)
	{
		if (!ready)
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Scenes.Register();
			ready = true;
		}
		Application.LoadLevel(scene);
		Engine.Frame();
	}

	/// <summary>Carries out one player action, then lets a frame pass.</summary>
	public static void Do(string line)
	{
		string[] words = line.Trim().Split(' ');
		string command = words[0], rest = line.Trim().Substring(command.Length).Trim();
		switch (command)
		{
			case "": return;
			case "wait": Engine.Run(Number(rest)); return;
			case "show": Show(); return;
			case "tap": Tap(rest); break;
			case "press": Control<UIButton>(rest).Press(); break;
			case "release": Control<UIButton>(rest).Release(); break;
			case "slide":
				string name = rest.Substring(0, rest.LastIndexOf(' '));
				float value = Number(rest.Substring(name.Length));
				UISlider slider = Find(name) ? Control<UISlider>(name) : null;
				if (slider) slider.Slide(value); else Engine.SetSlider(name, value);
				break;
			case "swipe":
				Vector2 to = rest == "left" ? new Vector2(340, 360) : rest == "right" ? new Vector2(940, 360) : rest == "up" ? new Vector2(640, 660) : new Vector2(640, 60);
				FingerGestures.Swipe(0, new Vector2(640, 360), to, 0.2f);
				break;
			case "enter": Enter(rest); break;
			case "speed": Roll(Number(rest)); break;
			case "air": foreach (WheelCollider w in Vehicle().GetComponentsInChildren<WheelCollider>()) w.ground = null; break;
			case "mouse":
				string[] axes = rest.Split(' ');
				Engine.SetAxis("Mouse X", Number(axes[0]));
				Engine.SetAxis("Mouse Y", Number(axes[1]));
				if (axes.Length > 2) Engine.SetAxis("Mouse ScrollWheel", Number(axes[2]));
				break;
			case "key": Engine.PressKey(rest == "[" ? KeyCode.LeftBracket : rest == "]" ? KeyCode.RightBracket : (KeyCode)Enum.Parse(typeof(KeyCode), rest)); break;
			case "click": Engine.Click(rest); break;
			default: Console.WriteLine("Unknown action: " + line); return;
		}
		Engine.Frame();
	}

	static float Number(string text) { return float.Parse(text.Trim(), CultureInfo.InvariantCulture); }

	/// <summary>The active object named X (or at path X), else the one whose SpriteText shows X.</summary>
	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go) return go;
		SpriteText text = Object.FindObjectsOfType(typeof(SpriteText)).Cast<SpriteText>().FirstOrDefault(t => t.Text == name);
		return text ? text.gameObject : null;
	}

	/// <summary>The control on the object, else in its children, else in its parents.</summary>
	static T Control<T>(string name) where T : Component
	{
		GameObject go = Find(name);
		if (!go) throw new ArgumentException("Nothing named or showing '" + name + "' on screen");
		T found = go.GetComponent<T>() ?? go.GetComponentsInChildren<T>().FirstOrDefault();
		for (Transform t = go.transform; !found && t != null; t = t.parent) found = t.GetComponent<T>();
		if (!found) throw new ArgumentException("No " + typeof(T).Name + " on '" + name + "'");
		return found;
	}

	static void Tap(string name)
	{
		ControlBase control = Control<ControlBase>(name);
		if (control is UIButton) ((UIButton)control).Tap();
		else if (control is UIListItem) ((UIListItem)control).Tap();
		else if (control is UIScrollList) ((UIScrollList)control).Tap();
	}

	static GameObject Vehicle()
	{
		return ((VehicleChassis)Object.FindObjectsOfType(typeof(VehicleChassis)).First()).gameObject;
	}

	/// <summary>The vehicle meets X: a trigger hears of the vehicle, the crash colliders of X, and a solid X is a collision.</summary>
	static void Enter(string name)
	{
		GameObject target = Find(name), vehicle = Vehicle();
		Collider other = target.GetComponent<Collider>();
		Transform crash = vehicle.transform.Find("crashcolliders");
		Collider own = crash ? crash.GetComponent<Collider>() : vehicle.GetComponent<Collider>();
		if (other.isTrigger) target.SendMessage("OnTriggerEnter", own);
		else vehicle.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = vehicle.rigidbody.velocity });
		if (crash) crash.gameObject.SendMessage("OnTriggerEnter", other);
	}

	/// <summary>The vehicle rolls on the road at the speed, its wheels turning to match.</summary>
	static void Roll(float speed)
	{
		GameObject vehicle = Vehicle();
		vehicle.rigidbody.velocity = vehicle.transform.forward * speed;
		GameObject road = GameObject.Find("RoadDirt1");
		foreach (WheelCollider w in vehicle.GetComponentsInChildren<WheelCollider>())
		{
			w.ground = road ? road.GetComponent<Collider>() : null;
			w.rpm = speed / (2 * Mathf.PI * w.radius) * 60;
		}
	}

	/// <summary>Prints every text on screen: SpriteText, GUIText and GUI labels, with object paths.</summary>
	static void Show()
	{
		foreach (SpriteText t in Object.FindObjectsOfType(typeof(SpriteText)).Cast<SpriteText>())
			if (t.Text != string.Empty && (!t.renderer || t.renderer.enabled)) Print(t, t.Text);
		foreach (GUIText t in Object.FindObjectsOfType(typeof(GUIText)).Cast<GUIText>())
			if (t.enabled && t.text != string.Empty) Print(t, t.text);
		foreach (string label in Engine.Labels) Console.WriteLine("GUI: " + label);
	}

	static void Print(Component c, string text)
	{
		string path = c.name;
		for (Transform t = c.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		Console.WriteLine(path + " " + c.transform.localPosition + ": " + text.Replace("\r\n", " | "));
	}
}
