// Test helper: runs each test in a fresh copy of the program, starts it through the host's own Start
// and player actions, and keeps what it printed.
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static StringWriter output;

	/// <summary>
	/// Runs the calling test in a fresh copy of the program (its own load context, so every static
	/// is as at program start, with no saves) and returns true when it has; inside that copy it returns false.
	/// </summary>
	public static bool Fresh()
	{
		if (AssemblyLoadContext.GetLoadContext(typeof(Play).Assembly) != AssemblyLoadContext.Default) return false;
		MethodBase test = new StackFrame(1).GetMethod();
		File.Delete(PlayerPrefs.SaveFile);
		Assembly copy = new ProgramCopy().LoadFromAssemblyPath(typeof(Play).Assembly.Location);
		Type type = copy.GetType(test.DeclaringType.FullName);
		try { type.GetMethod(test.Name).Invoke(Activator.CreateInstance(type), null); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		return true;
	}

	class ProgramCopy : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return name.Name == "Game" || name.Name == "Example" || name.Name == "Tests" ? LoadFromAssemblyPath(path) : null;
		}
	}

	/// <summary>Starts the program on a scene; settings may edit the settings text before the engine reads it.</summary>
	public static void Start(string scene, Func<string, string> settings = null)
	{
		output = new StringWriter();
		Console.SetOut(output);
		Host.Start(scene);
		if (settings != null)
		{
			GameEngine engine = ((GameObject)Resources.Load("GameEngine")).GetComponent<GameEngine>();
			engine.GameSettingsText = new TextAsset(settings(engine.GameSettingsText.text));
		}
		Host.Do("wait 0.05");
	}

	/// <summary>The program started again with its saves kept: the old engine and its lists are gone, the saves are read again.</summary>
	public static void Restart(string scene, Func<string, string> settings = null)
	{
		foreach (GameEngine old in Object.FindObjectsOfType(typeof(GameEngine))) Object.Destroy(old.gameObject);
		Engine.Frame();
		typeof(GameEngine).GetField("GameEngineReady", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		GameEngine.Loaded = false;
		typeof(PlayerPrefs).GetField("values", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Levels.LevelList.Clear();
		Vehicles.VehicleList.Clear();
		Products.ProductList.Clear();
		Start(scene, settings);
	}

	public static void Do(params string[] actions) { foreach (string a in actions) Host.Do(a); }

	/// <summary>What the program printed since the last call.</summary>
	public static string Said()
	{
		string s = output.ToString();
		output.GetStringBuilder().Clear();
		return s;
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static T Get<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
	public static string Text(string name) { return Get<SpriteText>(name).Text; }
	public static float Y(string name) { return Find(name).transform.localPosition.y; }
}
