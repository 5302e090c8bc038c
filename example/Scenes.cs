// The host's assets and scenes, built in code with just the objects, names, tags and fields that
// the scripts look up. Art is blank placeholder: empty renderers, meshes and textures, silent clips.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Register must run before any scene builder, because the builders read the static fields it fills
/// and load prefabs through Resources.Load by the paths that Assets registers.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Both are loaded once by Register; Block reads Settings, so it can only be called after
	/// Register has run.
	/// </summary>
	static TextAsset Settings, Credits;
	/// <summary>
	/// Built in Assets; LoadEngine hands this same object to every scene's LoadGameEngine.
	/// </summary>
	static GameObject GameEnginePrefab;

	/// <summary>
	/// Each name becomes an object under Main Camera/Sounds, carrying an AudioSource whose clip has
	/// the same name.
	/// </summary>
	static readonly string[] Sounds = { "ButtonSound", "CarAlarm", "kaching", "Workshop", "Applause", "AllLevelsCompleted", "crashcollision",
		"wheelcollisionlight", "wheelcollisionloud", "dustroadsound", "WheelCollideSound", "Scroll" };

	static TextAsset Text(string name)
	{
		// The name must match an embedded manifest resource in the assembly that holds GameEngine.
		// A missing resource gives a null stream, and the StreamReader constructor throws on it.
		using (StreamReader r = new StreamReader(typeof(GameEngine).Assembly.GetManifestResourceStream(name))) return new TextAsset(r.ReadToEnd());
	}

	/// <summary>The lines of a settings block, read the way the game reads it.</summary>
	static string[] Block(string name)
	{
		// Both markers must be present; the start marker includes its trailing newline, so the
		// first returned line is the first line after it.
		string s = Settings.text, start = "#" + name + " Start#\n";
		int from = s.IndexOf(start) + start.Length;
		// The length ends one character before the end marker, which drops the newline ahead of
		// it. Example: "#X Start#\na\nb\n#X End#" gives "a\nb", split into ["a", "b"]. A carriage
		// return in a CRLF file stays on each line.
		return s.Substring(from, s.IndexOf("#" + name + " End#") - 1 - from).Split('\n');
	}

	public static void Register()
	{
		// Settings is read before Engine.Build(Assets), because Assets calls Block("Vehicles") and
		// hands Settings to the GameEngine prefab.
		Settings = Text("GameSettings.txt");
		Credits = Text("Credits.txt");
		Engine.Build(Assets);
		Engine.RegisterScene("Loading", Loading);
		Engine.RegisterScene("Menu", Menu);
		// The scene name is "Level" plus the first comma field of each Level List line, so a line
		// "3,..." registers "Level3". Every level is built by the same Level method.
		foreach (string level in Block("Level List")) Engine.RegisterScene("Level" + level.Split(',')[0], Level);
		Engine.RegisterScene("VehicleTest", VehicleTest);
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		// Set after parenting, so x, y and z are relative to the parent; with no parent they are
		// world coordinates.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static SpriteText Label(GameObject go, string text)
	{
		// The added Renderer lets Host.Show skip a label whose renderer is disabled. A label with
		// no Renderer is always printed when its text is not empty.
		SpriteText label = go.AddComponent<SpriteText>();
		label.Text = text;
		go.AddComponent<Renderer>();
		return label;
	}

	static UIButton Button(string name, GameObject parent, MonoBehaviour script, string method, string text = null, float x = 0, float y = 0)
	{
		GameObject go = Make(name, parent, x, y);
		// With no text the button carries no SpriteText, so Host can reach it only by name or
		// path, not by the text it shows.
		if (text != null) Label(go, text);
		UIButton button = go.AddComponent<UIButton>();
		button.scriptWithMethodToInvoke = script;
		// A null method becomes an empty string. The HUD's drive buttons use this together with a
		// null script.
		button.methodToInvoke = method ?? string.Empty;
		return button;
	}

	/// <summary>
	/// Returns the same object, so calls can chain. The scene builders later fetch it with
	/// Resources.Load under this path.
	/// </summary>
	static GameObject Prefab(string path, GameObject go) { Engine.RegisterAsset(path, go); return go; }

	static AnimationCurve Curve(params float[] pairs)
	{
		// The arguments are read as (time, value) pairs. Integer division drops an odd trailing
		// number. Example: Curve(0, 1, 2, 3) gives the keys (0,1) and (2,3).
		Keyframe[] keys = new Keyframe[pairs.Length / 2];
		for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(pairs[2 * i], pairs[2 * i + 1]);
		return new AnimationCurve(keys);
	}

	static Mesh Road()
	{
		Mesh mesh = new Mesh();
		// Twenty-one vertices along x from -10 to 10 at y = z = 0. No triangles are set.
		mesh.vertices = Enumerable.Range(-10, 21).Select(x => new Vector3(x, 0, 0)).ToArray();
		return mesh;
	}

	// ---------- Assets ----------

	static void Assets()
	{
		GameObject dust = Prefab("Dust", Make("Dust"));
		dust.AddComponent<ParticleEmitter>();
		GameObject snow = Prefab("Snow", Make("Snow"));
		snow.AddComponent<ParticleEmitter>();
		GameObject wheelDust = Prefab("WheelDust", Make("WheelDust"));
		// WheelDust objects remove themselves through DestroyAfterTime with a DestroyTime of 2.
		wheelDust.AddComponent<DestroyAfterTime>().DestroyTime = 2;

		GameEnginePrefab = Make("GameEngine");
		GameEnginePrefab.AddComponent<GameEngine>().GameSettingsText = Settings;
		GameEnginePrefab.AddComponent<Levels>();
		Vehicles vehicles = GameEnginePrefab.AddComponent<Vehicles>();
		// The snow and dust prefabs above are handed to Vehicles, so they must be built before
		// this point.
		vehicles.SnowParticles = snow;
		vehicles.DustParticles = dust;
		GameEnginePrefab.AddComponent<MemoryManager>();
		Prefab("GameEngine", GameEnginePrefab);

		string[] lines = Block("Vehicles");
		for (int v = 0; v < lines.Length; v++)
		{
			// The vehicle's name is the first comma field of its line in the Vehicles block.
			string name = lines[v].Split(',')[0];
			Prefab("VehiclePrefabs/" + name, Vehicle(name));
			for (int n = 1; n <= 3; n++)
			{
				// The peak rises by 150 per vehicle and by 100 per tier, and the peak rpm rises by
				// 500 per tier. Example: v = 1, n = 2 gives peak 550 at 3500 rpm. Torque starts at
				// 275 at 0 rpm and falls to 330 at 6000.
				float peak = 300 + 150 * v + 100 * (n - 1), rpm = 3000 + 500 * (n - 1);
				Prefab("VehiclePrefabs/Engines/" + name + n, Make(name + n)).AddComponent<SpareEngine>().torqueCurve = Curve(0, peak / 2, rpm, peak, 6000, peak * 0.6f);
				// Every ratio is scaled by k. Tier 2 gives k = 1.15: first gear 4.025, second gear
				// 2.53, reverse -4.025, and neutral stays 0.
				float k = 1 + 0.15f * (n - 1);
				Prefab("VehiclePrefabs/GearBoxes/" + name + n, Make(name + n)).AddComponent<SpareGearbox>().gearRatios =
					Curve(-1, -3.5f * k, 0, 0, 1, 3.5f * k, 2, 2.2f * k, 3, 1.5f * k, 4, 1.1f * k, 5, 0.9f * k);
			}
		}

		for (int c = 1; c <= 2; c++)
		{
			GameObject chain = Prefab("VehiclePrefabs/Chain" + c, Make("Chain" + c));
			GameObject rope = Make("Chain" + c + "s_Rope", chain);
			// Three links under each rope, stacked 0.3 apart along local y. Each has a
			// BoxCollider, a Rigidbody, a CharacterJoint and a ChainLink(Clone) child.
			for (int i = 0; i < 3; i++)
			{
				GameObject link = Make("Link" + i, rope, 0, i * 0.3f);
				link.AddComponent<BoxCollider>();
				link.AddComponent<Rigidbody>();
				link.AddComponent<CharacterJoint>();
				Make("ChainLink(Clone)", link);
			}
		}

		foreach (string item in new[] { "ListItem", "ListItemWhite", "ListItemBlack" })
		{
			GameObject go = Prefab(item, Make(item));
			go.AddComponent<UIListItem>();
			Label(go, string.Empty);
		}
		foreach (string item in new[] { "EngineCurve", "GearRatioCurve", "Star", "BonusRound" })
			Prefab(item, Make(item)).AddComponent<Renderer>();
		GameObject levelItem = Prefab("LevelSelectListItem", Make("LevelSelectListItem"));
		levelItem.AddComponent<UIListItem>();
		// The level item's name and description are separate child labels. The locked item below
		// has only the description.
		Label(Make("LevelNameText", levelItem), string.Empty);
		Label(Make("LevelDescriptionText", levelItem, 0, -0.2f), string.Empty);
		GameObject lockedItem = Prefab("LevelLockedListItem", Make("LevelLockedListItem"));
		lockedItem.AddComponent<UIListItem>();
		Label(Make("LevelDescriptionText", lockedItem), string.Empty);

		GameObject product = Prefab("ProductButton", Make("ProductButton"));
		product.AddComponent<UIButton>();
		ProductToDisplay display = product.AddComponent<ProductToDisplay>();
		// ProductToDisplay gets its title and price labels through these fields. The price label
		// sits at x = 1 on the button.
		display.titleText = Label(Make("Title", product), string.Empty);
		display.priceText = Label(Make("Price", product, 1), string.Empty);
		GameObject cancel = Prefab("CancelButton", Make("CancelButton"));
		cancel.AddComponent<UIButton>();
		Label(cancel, "Cancel");
	}

	/// <summary>A vehicle as the game's prefabs hold it: body, four wheels, crash colliders and camera target.</summary>
	static GameObject Vehicle(string name)
	{
		GameObject v = Make(name);
		v.AddComponent<Rigidbody>();
		v.AddComponent<BoxCollider>();
		Transform[] wheels = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			// An even i is the left side (x = -0.8) and i < 2 is the front (z = 1.5). So Wheel0 is
			// front left, Wheel1 front right, Wheel2 rear left and Wheel3 rear right.
			GameObject wheel = Make("Wheel" + i, v, i % 2 == 0 ? -0.8f : 0.8f, 0, i < 2 ? 1.5f : -1.5f);
			Make("WheelMesh", wheel).AddComponent<Renderer>();
			wheels[i] = wheel.transform;
		}
		v.AddComponent<VehicleChassis>().wheelTransforms = wheels;
		v.AddComponent<VehicleEngine>();
		// No EngineAudio is added here; this line relies on one already being on v once
		// VehicleEngine has been added.
		v.GetComponent<EngineAudio>().clips = new[] { new AudioClip("EngineLow", 2), new AudioClip("EngineMid", 2), new AudioClip("EngineHigh", 2) };
		v.AddComponent<VehicleAutoTransmission>();
		v.AddComponent<VehicleControl>();
		Make("Body", Make("Body", v)).AddComponent<Renderer>();
		// Host.Enter looks for a child named exactly "crashcolliders" and uses its trigger
		// collider as the vehicle's own collider.
		GameObject crash = Make("crashcolliders", v);
		crash.AddComponent<BoxCollider>().isTrigger = true;
		crash.AddComponent<CrashCollider>();
		// Two units above the body, for cameras that follow the vehicle.
		Make("CameraTarget", v, 0, 2, 0);
		return v;
	}

	// ---------- Scene parts ----------

	static void LoadEngine()
	{
		Make("LoadGameEngine").AddComponent<LoadGameEngine>().GameEnginePrefab = GameEnginePrefab;
	}

	/// <summary>The camera tagged MainCamera, holding a Sounds/name source for every sound the scripts play.</summary>
	static GameObject MainCamera()
	{
		// The MainCamera tag is set below so that tag lookups find this camera.
		GameObject camera = Make("Main Camera", null, 0, 3, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GameObject sounds = Make("Sounds", camera);
		foreach (string sound in Sounds) Make(sound, sounds).AddComponent<AudioSource>().clip = new AudioClip(sound, 1);
		return camera;
	}

	static GameObject Trigger(string name, float z, string tag = "NoCrash")
	{
		GameObject go = Make(name, null, 0, 0, z);
		// The tag defaults to NoCrash. The coins pass "Coin", and the spinning wheel passes
		// "Untagged".
		go.tag = tag;
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	static void Roads(bool markers, params string[] sideObjects)
	{
		foreach (string road in new[] { "RoadTar1", "RoadBelowBridge1", "RoadDirtTrack1" })
		{
			GameObject go = Make(road);
			if (markers) Make("Markers", go);
			GameObject side = Make("Side Objects", go);
			// RoadBelowBridge1 always gets the two road sides, whatever sideObjects holds.
			foreach (string name in road == "RoadBelowBridge1" ? new[] { "RoadSideRigt1", "RoadSideLeft1" } : sideObjects)
			{
				// && binds tighter than ||, so RoadTarDual1 is kept only under RoadTar1 and
				// RoadDirt1 only under RoadDirtTrack1. GameObject.Find("RoadDirt1") in the scenes
				// therefore reaches the dirt-track copy.
				if (road != "RoadTar1" && name == "RoadTarDual1" || road != "RoadDirtTrack1" && name == "RoadDirt1") continue;
				GameObject part = Make(name, side);
				part.AddComponent<Renderer>();
				part.AddComponent<MeshFilter>().sharedMesh = Road();
			}
		}
	}

	/// <summary>The level's HUD; the vehicle test's has no Speedo (its test panel shows revs, gear and speed).</summary>
	static Hud HUD(bool speedo = true)
	{
		GameObject hud = Make("HUD");
		Hud h = hud.AddComponent<Hud>();
		// The drive buttons get no script or method, so only their press state carries meaning.
		h.GoButton = Button("GoButton", hud, null, null, "Go", -5, -151).gameObject;
		h.StopButton = Button("StopButton", hud, null, null, "Stop", 5, -151).gameObject;
		h.LeanLeftButton = Button("leanleftButton", hud, null, null, "Lean Left", -3, -151).gameObject;
		h.LeanRightButton = Button("leanrightButton", hud, null, null, "Lean Right", 3, -151).gameObject;
		h.Hint = Make("Hint", hud, 0, -150);
		Label(h.Hint, "Hold Go to drive, Stop to brake");
		h.PauseButton = Button("PauseButton", hud, h, "PauseButtonPressed", "Pause", 6, -151).gameObject;
		h.ResumeButton = Button("ResumeButton", hud, h, "ResumeButtonPressed", "Resume", 0, -151).gameObject;
		h.UpgradeButton = Button("UpgradeButton", hud, h, "UpgradeButtonPressed", "Upgrade", 3, -158.9782f).gameObject;
		// Yes and Not Now are children of the HUD's UpgradeButton, offset one unit to each side.
		h.YesButton = Button("YesButton", h.UpgradeButton, h, "YesButtonPressed", "Yes", -1).gameObject;
		h.NotNowButton = Button("NotNowButton", h.UpgradeButton, h, "NotNowButtonPressed", "Not Now", 1).gameObject;
		GameObject panel = Make("LevelControl", hud);
		h.LevelControlBackground = Make("LevelControlBackground", panel, 0, 1.56f);
		h.GamePausedHeading = Make("GamePausedHeading", panel, 0, 4.17f);
		Label(h.GamePausedHeading, "Paused");
		h.GameFailedHeading = Make("GameFailedHeading", panel, 0, 4.17f);
		Label(h.GameFailedHeading, "Failed");
		h.LevelCompletedHeading = Make("LevelCompletedHeading", panel, 0, 4.18f);
		Label(h.LevelCompletedHeading, "Level Completed");
		h.StarsBackground = Make("StarsBackground", panel, 0, 2.55f);
		// This relies on Assets having registered "Star" before any level is built.
		h.StarPrefab = (GameObject)Resources.Load("Star");
		h.QuitButton = Button("QuitButton", panel, h, "QuitButtonPressed", "Quit", -2, 3.28f).gameObject;
		h.RetryButton = Button("RetryButton", panel, h, "RetryButtonPressed", "Retry", 0, 3.56f).gameObject;
		h.NextButton = Button("NextButton", panel, h, "NextButtonPressed", "Next", 2, 3.6f).gameObject;
		h.AllLevelsCompleted = Make("AllLevelsCompleted", panel, 0, 4);
		Label(h.AllLevelsCompleted, "All Levels Completed");
		Label(Make("TimeDisplay", hud, -6, -145), string.Empty).gameObject.AddComponent<TimeCounter>();
		// The vehicle test passes speedo = false, so no Speedo object exists there.
		if (speedo) Label(Make("Speedo", hud, 6, -145), string.Empty).gameObject.AddComponent<Speedo>();
		Label(Make("Coins", hud, 0, -145), string.Empty).gameObject.AddComponent<Coins>();
		hud.AddComponent<Units>();
		return h;
	}

	static void FPS()
	{
		GameObject fps = Make("FPS");
		// Host.Show prints this GUIText only while it is enabled and its text is not empty.
		fps.AddComponent<GUIText>();
		fps.AddComponent<FPSCounter>();
	}

	// ---------- Scenes ----------

	static void Loading()
	{
		MainCamera();
		GameObject go = Make("Loading");
		Loading loading = go.AddComponent<Loading>();
		go.AddComponent<AudioSource>().clip = new AudioClip("SplashMusic", 5);
		// Loading goes on to the Menu scene.
		loading.LevelToLoad = "Menu";
		loading.InAssociationWith = Make("InAssociationWith", null, 0, -50);
		loading.ClientLogo = Make("ClientLogo", null, 0, 300);
		loading.BelvavelLogo = Make("BelvavelLogo", null, 0, 100);
		loading.LightningTarget = Make("LightningTarget", null, 0, 30);
		loading.Bolts = new LightningBolt[3];
		for (int i = 0; i < 3; i++)
		{
			loading.Bolts[i] = Make("Bolt" + i).AddComponent<LightningBolt>();
			// The bolts start disabled.
			loading.Bolts[i].enabled = false;
		}
		loading.TheSplineControllers = new SplineController[2];
		for (int s = 0; s < 2; s++)
		{
			GameObject root = Make("SplineRoot" + s);
			// Four nodes 10 apart along x. Height alternates between s*5 and s*5 + 3, and each
			// node turns a further 30 degrees about y (0, 30, 60, 90).
			for (int n = 0; n < 4; n++) Make("Node" + n, root, n * 10, s * 5 + (n % 2) * 3, 0).transform.localEulerAngles = new Vector3(0, n * 30, 0);
			SplineController spline = Make("Spark" + s).AddComponent<SplineController>();
			spline.SplineRoot = root;
			spline.Duration = 3;
			// Spark0 runs once and takes its facing from the nodes' rotations. Spark1 loops and
			// faces along the curve.
			spline.OrientationMode = s == 0 ? eOrientationMode.NODE : eOrientationMode.TANGENT;
			spline.WrapMode = s == 0 ? eWrapMode.ONCE : eWrapMode.LOOP;
			loading.TheSplineControllers[s] = spline;
		}
	}

	static void Menu()
	{
		LoadEngine();
		MainCamera();
		GameObject menuCamera = Make("MenuCamera");
		menuCamera.AddComponent<Camera>();
		GameObject music = Make("Music");
		music.AddComponent<AudioSource>();
		MusicLoopPlayer loops = music.AddComponent<MusicLoopPlayer>();
		loops.Loops = new[] { new AudioClip("MenuLoop0", 8), new AudioClip("MenuLoop1", 8), new AudioClip("MenuLoop2", 8) };
		loops.Sequence = "0121";
		Make("Units").AddComponent<Units>();
		GameObject products = Make("Products");
		products.AddComponent<Products>();
		GameObject wheel = Make("RotatingWheel", null, 0, -2);
		wheel.AddComponent<Renderer>();
		wheel.AddComponent<RotateWheel>();
		GameObject wheelBase = Make("RotatingWheelBase", null, 0, -2.5f);
		wheelBase.AddComponent<Renderer>();

		GameObject store = Make("Store", null, 0, 4);
		DisplayProducts display = store.AddComponent<DisplayProducts>();
		display.productoDisplayGOAndroid = (GameObject)Resources.Load("ProductButton");
		display.CancelButtonGO = (GameObject)Resources.Load("CancelButton");
		StoreKitGUIManager storeKit = store.AddComponent<StoreKitGUIManager>();

		GameObject root = Make("Menu", null, 0, 1);
		Menu m = root.AddComponent<Menu>();
		m.MainCam = menuCamera.GetComponent<Camera>();
		m.RotatingWheel = wheel;
		m.RotatingWheelBase = wheelBase;
		m.Music = music;
		m.VehicleLaunchPos = Make("VehicleLaunchPos", null, 0, 0.5f, 0).transform;
		m.MainMenu = Make("MainMenu", root);
		m.Home = Make("Home", m.MainMenu);
		// The settings panel sits at x = -10, the credits panel at x = 10, and level select at x =
		// 9, all away from Home.
		m.Settings = Make("SettingsPanel", m.MainMenu, -10);
		m.Credits = Make("CreditsPanel", m.MainMenu, 10);

		m.StartButton = Button("StartButton", m.Home, m, "StartButtonPressed", "Start", 0, 5.3f).gameObject;
		m.ActualStartButton = Make("ActualStartButton", m.StartButton);
		m.StartButtonLock = Make("StartButtonLock", m.StartButton);
		m.StartButtonLock.AddComponent<Renderer>();
		m.SettingsButton = Button("SettingsButton", m.Home, m, "SettingsButtonPressed", "Settings", -3, -3.5f).gameObject;
		m.CreditsButton = Button("CreditsButton", m.Home, m, "CreditsButtonPressed", "Credits", 3, -3.4f).gameObject;
		Button("LeftArrow", m.Home, m, "LeftArrowPressed", "<", -5);
		Button("RightArrow", m.Home, m, "RightArrowPressed", ">", 5);
		m.BuyButton = Button("BuyButton", m.Home, m, "BuyButtonPressed", null, 0, -1).gameObject;
		m.BuyButton.AddComponent<Renderer>();
		m.BuyButtonPrice = Label(Make("BuyButtonPrice", m.BuyButton), string.Empty);
		m.UpgradeButton = Button("UpgradeButton", m.Home, m, "UpgradeButtonPressed", "Upgrade", 0, 20).gameObject;
		// Get More calls ShowProducts on the StoreKitGUIManager, not on Menu. The same button is
		// also handed to DisplayProducts.
		m.GetMoreButton = Button("GetMoreButton", m.Home, storeKit, "ShowProducts", "Get More", 4, 2.3f).gameObject;
		display.ShowProductsButton = m.GetMoreButton.GetComponent<UIButton>();
		Label(Make("Coins", m.Home, -4, 4), string.Empty).gameObject.AddComponent<Coins>();
		m.VehicleSpecsScrollBox = Make("VehicleSpecsScrollBox", m.Home, 4, 7).AddComponent<UIScrollList>();

		m.MusicSlider = Make("MusicSlider", m.Settings, 0, 1).AddComponent<UISlider>();
		m.EffectsSlider = Make("EffectsSlider", m.Settings, 0, -1).AddComponent<UISlider>();
		Button("SettingsHomeButton", m.Settings, m, "HomeButtonPressedFromSettings", "Home", 0, -3);
		m.CreditsScrollBox = Make("CreditsScrollBox", m.Credits).AddComponent<UIScrollList>();
		Button("CreditsHomeButton", m.Credits, m, "HomeButtonPressedFromCredits", "Home", 0, -3);

		m.LevelSelectScrollBoxGo = Make("LevelSelect", root, 9);
		m.LevelSelectScrollBox = Make("LevelSelectScrollBox", m.LevelSelectScrollBoxGo).AddComponent<UIScrollList>();
		Button("LevelSelectHomeButton", m.LevelSelectScrollBoxGo, m, "HomeButtonPressedFromLevelSelect", "Home", 0, -3);

		m.UpgradeButtons = Make("UpgradeButtons", root, 0, 20);
		string[] items = { "Engine", "Transmission", "Suspension", "FrontSpring", "FrontDamper", "RearSpring", "RearDamper", "FrontWheelRadius", "RearWheelRadius" };
		for (int i = 0; i < items.Length; i++)
			Button(items[i] + "UpgradeItem", m.UpgradeButtons, m, items[i] + "UpgradeItemClicked", items[i], -4 + i, 3).gameObject.AddComponent<MeshCollider>();
		Button("UpgradeHomeButton", m.UpgradeButtons, m, "HomeButtonPressedFromUpgrade", "Home", 0, -3);
		m.UpgradeMenu = Make("UpgradeMenu", root, 0, 10);
		m.UpgradeMenuEngine = UpgradeMenu("UpgradeMenuEngine", m);
		m.UpgradeMenuTransmission = UpgradeMenu("UpgradeMenuTransmission", m);
		m.UpgradeMenuGeneric = UpgradeMenu("UpgradeMenuGeneric", m);

		m.AboutTextDoc = Credits;
		// These prefabs come from the paths that Assets registered, so Assets must have run first.
		m.playerItemPrefab = (GameObject)Resources.Load("ListItem");
		m.playerItemPrefabWhite = (GameObject)Resources.Load("ListItemWhite");
		m.playerItemPrefabBlack = (GameObject)Resources.Load("ListItemBlack");
		m.LevelSelectListItemPrefab = (GameObject)Resources.Load("LevelSelectListItem");
		m.LevelSelectListItemDisabledPrefab = (GameObject)Resources.Load("LevelLockedListItem");
		m.StarPrefab = (GameObject)Resources.Load("Star");
		m.BonusRoundPrefab = (GameObject)Resources.Load("BonusRound");
		m.EngineCurve = (GameObject)Resources.Load("EngineCurve");
		m.GearRatioCurve = (GameObject)Resources.Load("GearRatioCurve");
		// Every curve texture is a blank 60 by 40 texture.
		m.TorqueCurveTexture = new Texture2D(60, 40);
		m.TorqueCurveTexture1 = new Texture2D(60, 40);
		m.TorqueCurveTexture2 = new Texture2D(60, 40);
		m.TorqueCurveTexture3 = new Texture2D(60, 40);
		m.EmptyTorqueCurveTexture = new Texture2D(60, 40);
		m.TransmissionCurveTexture1 = new Texture2D(60, 40);
		m.TransmissionCurveTexture2 = new Texture2D(60, 40);
		m.TransmissionCurveTexture3 = new Texture2D(60, 40);
		m.GearRatioCurveTexture = new Texture2D(60, 40);
		m.EmptyGearRatioCurveTexture = new Texture2D(60, 40);
	}

	static GameObject UpgradeMenu(string name, Menu m)
	{
		// All three upgrade panels share this layout under UpgradeMenu, 7.7 below its origin.
		GameObject panel = Make(name, m.UpgradeMenu, 0, -7.7f);
		Label(Make("DescriptionText", panel, 0, 2), string.Empty);
		for (int n = 1; n <= 3; n++)
		{
			GameObject item = Make("Item" + n, panel, -4 + 4 * (n - 1));
			Label(Make("Select", item, 0, 1), string.Empty);
			Label(Make("Description", item, 0, -1), string.Empty);
			// The Background button has no text, so it is reached by path, such as
			// UpgradeMenuEngine/Item2/Background. It calls "UpgradeItem" + n + "Selected".
			Button("Background", item, m, "UpgradeItem" + n + "Selected");
		}
		return panel;
	}

	static void Level()
	{
		LoadEngine();
		MainCamera().AddComponent<SmoothFollow>();
		GameObject terrain = Make("Terrain");
		// SpawnPos is at z = 0, and SpawnPosTest is 50 further along.
		Make("SpawnPos", terrain, 0, 1, 0);
		Make("SpawnPosTest", terrain, 0, 1, 50);
		GameObject level = Make("LevelGameEngine");
		level.AddComponent<LevelGameEngine>().TimeToBeatDisplay = Label(Make("TimeToBeat", level), string.Empty);
		HUD();
		FPS();
		// Three coin triggers tagged Coin at z = 10, 20 and 30.
		for (int i = 0; i < 3; i++) Trigger("Coin", 10 + 10 * i, "Coin").AddComponent<Coin>();
		Trigger("EndTrigger", 100).AddComponent<EndCollider>();
		Trigger("StartDust", 5).AddComponent<StartDust>();
		GameObject ring = Trigger("Ring", 40);
		ring.AddComponent<RingBehavior>().Door = Make("Door", ring);
		GameObject spinning = Trigger("SpinningWheel", 60, "Untagged");
		spinning.AddComponent<RotatingWheelSound>().DustPrefab = (GameObject)Resources.Load("WheelDust");
		spinning.AddComponent<RotateWheel>();
		// The rock is the only non-trigger obstacle. Host.Enter on it sends OnCollisionEnter to
		// the vehicle instead of a trigger message.
		Make("Rock", null, 0, 0, 80).AddComponent<BoxCollider>();
		Roads(true, "Bootcamp Fence", "rocks", "rocksRight", "rocksRightBig", "GrassRight1", "GrassLeft1", "GrassOnRoad", "RoadDirt1");
		// This MeshCollider is what Host.Roll uses as each wheel's ground.
		GameObject.Find("RoadDirt1").AddComponent<MeshCollider>();
	}

	static void VehicleTest()
	{
		LoadEngine();
		GameObject camera = MainCamera();
		HUD(false);
		FPS();
		// The test uses the first vehicle in the Vehicles block.
		string name = Block("Vehicles")[0].Split(',')[0];
		GameObject vehicle = Vehicle(name);
		vehicle.transform.localPosition = new Vector3(0, 1, 0);
		VehicleEngine engine = vehicle.GetComponent<VehicleEngine>();
		// Both curves come from the tier-1 engine and gearbox prefabs registered for that vehicle.
		engine.torqueCurve = ((GameObject)Resources.Load("VehiclePrefabs/Engines/" + name + "1")).GetComponent<SpareEngine>().torqueCurve;
		engine.gearRatios = ((GameObject)Resources.Load("VehiclePrefabs/GearBoxes/" + name + "1")).GetComponent<SpareGearbox>().gearRatios;
		vehicle.AddComponent<VehicleModifier>();
		// The manual transmission is added but starts disabled.
		vehicle.AddComponent<VehicleManualTransmission>().enabled = false;
		camera.AddComponent<MouseOrbit>().target = vehicle.transform;
		Make("World").AddComponent<RotateWorld>();
		Make("Signpost").AddComponent<LockRotation>();
		Make("Smoke").AddComponent<DestroyAfterTime>().DestroyTime = 2;

		List<string> side = new List<string> { "RoadSideRigt1", "RoadSideLeft1", "RoadDirt1", "RoadTarDual1", "rocks", "rocksRight", "rocksRightBig" };
		for (int i = 1; i <= 6; i++) { side.Add("BushLeft" + i); side.Add("BushRight" + i); }
		for (int i = 1; i <= 5; i++) side.Add("TreesLeft" + i);
		Roads(false, side.ToArray());
		// Here RoadDirt1 gets RandomiseTerrain with AddCollider set, instead of the MeshCollider
		// that Level adds.
		GameObject.Find("RoadDirt1").AddComponent<RandomiseTerrain>().AddCollider = true;
		AssignMaterials assign = Make("Environment").AddComponent<AssignMaterials>();
		assign.ShouldAssign = true;
		assign.RandomizeMeshes = true;
		assign.Snow = true;
		assign.Dirt = true;
		foreach (string env in new[] { "Snow", "Grass", "Dirt", "Dessert" })
			foreach (string kind in new[] { "RoadSide", "DirtRoad", "Trees", "Rocks" })
				typeof(AssignMaterials).GetField(kind + env).SetValue(assign, new Material { name = kind + env });
	}
}
