// The engine stand-in's driver: the simulated frame loop (60 frames a second), scene and asset
// registry, level loading, deferred Destroy, Instantiate's deep copy, messages, coroutines and Invoke.
// The host's entry points are RegisterScene, RegisterAsset, Build, Frame, Run, PressKey, SetAxis,
// Click and SetSlider; Labels holds what OnGUI showed in the last frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static List<GameObject> objects = new List<GameObject>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static List<Object> toDestroy = new List<Object>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Behaviour> deferred = new List<Behaviour>();
		static int building;
		internal static string pendingLevel;
		internal static double time, levelStart, fixedTime;
		internal static int frameCount;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysPressed = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> clicks = new HashSet<string>(), clicked = new HashSet<string>();
		internal static Dictionary<string, float> sliders = new Dictionary<string, float>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>What OnGUI's labels showed in the last frame.</summary>
		public static List<string> Labels = new List<string>();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Makes an asset loadable by Resources.Load; a GameObject becomes a prefab, kept out of the scene.</summary>
		public static void RegisterAsset(string path, Object asset)
		{
			assets[path] = asset;
			GameObject go = asset as GameObject;
			if (!(go is null)) MarkPrefab(go);
		}
		internal static void MarkPrefab(GameObject go)
		{
			go.prefab = true;
			objects.Remove(go);
			foreach (Transform child in go.transform) MarkPrefab(child.gameObject);
		}

		/// <summary>Runs a builder; Awake and OnEnable of what it adds run after it returns.</summary>
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building > 0) return;
			List<Behaviour> list = deferred;
			deferred = new List<Behaviour>();
			foreach (Behaviour b in list) Refresh(b);
		}

		public static void PressKey(KeyCode key) { keysPressed.Add(key); }
		/// <summary>Sets an input axis for the next frame.</summary>
		public static void SetAxis(string axis, float value) { axes[axis] = value; }
		public static void Click(string buttonText) { clicks.Add(buttonText); }
		public static void SetSlider(string label, float value) { sliders[label] = value; }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Frame()
		{
			frameCount++;
			// Each frame adds exactly 1/60 s, so every run gives the same times. Unity's frame
			// time instead follows the real time each frame takes.
			time += 1.0 / 60;
			keysDown = keysPressed;
			keysPressed = new HashSet<KeyCode>();
			clicked = clicks;
			clicks = new HashSet<string>();

			foreach (Behaviour b in Behaviours())
				if (b.enabledCalled && !b.started && !b.destroyed) { b.started = true; Call(b, "Start", null); }
			while (fixedTime + Time.fixedDeltaTime <= time + 1e-9)
			{
				fixedTime += Time.fixedDeltaTime;
				Send("FixedUpdate");
			}
			Send("Update");
			RunCoroutines();
			Send("LateUpdate");
			Labels = new List<string>();
			// OnGUI runs once per frame here. Unity calls it several times a frame, once for each
			// GUI event such as layout and repaint.
			foreach (Behaviour b in Behaviours())
				if (b.started && b.enabledCalled && !b.destroyed) { GUI.changed = false; Call(b, "OnGUI", null); }
			axes.Clear();
			keysDown.Clear();
			clicked.Clear();
			DestroyQueued();
			if (pendingLevel != null) LoadQueuedLevel();
		}

		static void Send(string message)
		{
			foreach (Behaviour b in Behaviours())
				if (b.started && b.enabledCalled && !b.destroyed) Call(b, message, null);
		}

		internal static IEnumerable<GameObject> SceneObjects() { return objects.ToArray(); }

		static List<Behaviour> Behaviours()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList();
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static Type FindType(string name)
		{
			return typeof(Engine).Assembly.GetType("UnityEngine." + name) ?? typeof(Engine).Assembly.GetType(name);
		}

		// Awake when the object is first active, then OnEnable or OnDisable as the state changes.
		internal static void Refresh(Behaviour b)
		{
			GameObject go = b.gameObject;
			if (go.prefab || b.destroyed) return;
			if (building > 0) { if (!deferred.Contains(b)) deferred.Add(b); return; }
			bool active = go.activeInHierarchy;
			if (active && !b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			bool wanted = active && b.enabledFlag && !b.destroyed;
			if (wanted == b.enabledCalled) return;
			b.enabledCalled = wanted;
			Call(b, wanted ? "OnEnable" : "OnDisable", null);
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray()) Refresh(b);
			foreach (Transform child in go.transform) RefreshTree(child.gameObject);
		}

		/// <summary>Calls a method by name, private ones too, with or without its one argument.</summary>
		internal static void Call(Component target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return;
			try
			{
				object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator && target is MonoBehaviour)
					StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
			}
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			methods[(type, name)] = m;
			return m;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void Invoke(MonoBehaviour owner, string name, float delay)
		{
			StartCoroutine(owner, InvokeLater(owner, name, delay));
		}
		static IEnumerator InvokeLater(MonoBehaviour owner, string name, float delay)
		{
			yield return new WaitForSeconds(delay);
			Call(owner, name, null);
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception ex) { Console.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + ex); more = false; }
			if (!more) { c.done = true; return; }
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeFrame = frameCount + 1;
			c.resumeAt = wait == null ? 0 : time + wait.seconds;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
				if (frameCount >= c.resumeFrame && time + 1e-6 >= c.resumeAt) Step(c);
				if (c.done) coroutines.Remove(c);
			}
		}

		internal static void QueueDestroy(Object obj) { if (!toDestroy.Contains(obj)) toDestroy.Add(obj); }

		static void DestroyQueued()
		{
			while (toDestroy.Count > 0)
			{
				Object[] list = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go is null)
			{
				Component c = (Component)obj;
				if (c is Behaviour) DisableAndDestroy((Behaviour)c);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform) DestroyNow(child.gameObject);
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray()) DisableAndDestroy(b);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			go.transform.SetParent(null);
			objects.Remove(go);
		}

		static void DisableAndDestroy(Behaviour b)
		{
			if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable", null); }
			if (b.awoken) Call(b, "OnDestroy", null);
			b.destroyed = true;
		}

		static void LoadQueuedLevel()
		{
			string name = pendingLevel;
			pendingLevel = null;
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' is not registered"); return; }
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent is null && !go.keep) DestroyNow(go);
			Application.loadedLevelName = name;
			levelStart = time;
			Build(build);
		}

		/// <summary>Instantiate: copies a GameObject tree (or a component's), pointing references into it at the copies.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			RefreshTree(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, isStatic = source.isStatic };
			go.activeSelfFlag = source.activeSelfFlag;
			go.transform.SetParent(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.gameObject = go;
				go.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				// Only public fields and public read-write properties are copied. Unity's
				// Instantiate copies serialized fields instead: public ones and private ones
				// marked SerializeField, but not properties.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
				foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0) p.SetValue(to, Remap(p.GetValue(from), map));
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!(o is null)) return map.ContainsKey(o) ? map[o] : o;
			Array array = value as Array;
			// Values that are neither engine Objects nor arrays of them, such as lists, plain
			// class instances or arrays of those, come back unchanged. The clone therefore shares
			// them with the original, while Unity deep-copies serializable ones.
			if (array == null || !typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) return value;
			Array copy = (Array)array.Clone();
			for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
			return copy;
		}
	}
}
