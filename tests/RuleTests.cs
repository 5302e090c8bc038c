/*
 * Each test here calls Play.Fresh first, so its body runs only inside a fresh copy of the program,
 * then drives the host with scene starts, settings edits, restarts and actions. It asserts on
 * saved PlayerPrefs values, the level, vehicle and product lists, component state, printed output
 * and object positions. Restart keeps the save file, so a second start within one test checks how
 * saves and settings interact.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void Settings_BlocksAndFieldsAreReadByName()
	{
		// In the default context Fresh runs this same test in the copy and returns true, so the
		// outer call ends here and only the copy executes the rest.
		if (Play.Fresh()) return;
		Play.Start("Menu");
		Assert.Equal("1.0", GameEngine.GetSettingBlock("Game Version"));
		// The Level List block holds three lines, which matches the three levels checked in the
		// force-active test.
		Assert.Equal(3, GameEngine.GetSettingBlock("Level List").Split('\n').Length);
		Assert.Equal("800", GameEngine.GetSettingField("Vehicles", "Rig", "Price"));
		Assert.Equal("1", GameEngine.GetSettingField("Vehicles", "Monster", "Engine"));
		// A vehicle row missing from the block gives the literal "Not Found" rather than null.
		Assert.Equal("Not Found", GameEngine.GetSettingField("Vehicles", "Tractor", "Engine"));
	}

	[Fact]
	public void Saves_FirstRunWritesDefaults_SavedValuesWin_ForceBlocksOverrideForTheRun()
	{
		if (Play.Fresh()) return;
		Play.Start("Menu");
		// The first run wrote 1500 as the Pickup mass, so the edited 9999 in settings is ignored
		// and the saved value wins.
		Play.Restart("Menu", s => s.Replace("Pickup,1,1,RWD,Slip,1500", "Pickup,1,1,RWD,Slip,9999"));
		Assert.Equal(1500f, Vehicles.CurrentVehicleGO.rigidbody.mass);

		Play.Restart("Menu", s => s
			.Replace("#Force Active Levels Start#\nno", "#Force Active Levels Start#\nyes")
			.Replace("#Force Active Vehicles Start#\nno", "#Force Active Vehicles Start#\nyes")
			.Replace("#Initial Vehicle Start#\n0", "#Initial Vehicle Start#\n1")
			.Replace("#Force Active Products Start#\nno", "#Force Active Products Start#\nyes")
			.Replace("#Force Engine and Gearbox Start#\nno", "#Force Engine and Gearbox Start#\nyes")
			.Replace("Monster,0,1,AWD,Locked,2500,4000,300,4000,300,0.8,0.8,5,5,1,1", "Monster,0,1,AWD,Locked,2500,4000,300,4000,300,0.8,0.8,5,5,3,2"));
		// Forced blocks make the list follow the settings for this run, while the saved flag for
		// Monster stays 0, so the override is not written back.
		Assert.Equal(new[] { true, true, false }, Levels.LevelList.Select(l => l.Active));
		Assert.Equal(new[] { true, true, false }, Vehicles.VehicleList.Select(v => v.Active));
		Assert.Equal("Monster", Vehicles.CurrentVehicle.VehicleName);
		Assert.Equal(0, PlayerPrefs.GetInt("VehicleMonsterActive"));
		// The Monster row's last two fields were changed from 1,1 to 3,2, so its engine and
		// gearbox come from those forced products.
		Assert.Equal(650f, Vehicles.CurrentVehicleEngine.torqueCurve.Evaluate(4000));
		Assert.Equal(3.5f * 1.15f, Vehicles.CurrentVehicleEngine.gearRatios.Evaluate(1), 3);
		Assert.True(Products.ProductList.Single(p => p.Name == "EnginePickup1").Active);
		Assert.False(Products.ProductList.Single(p => p.Name == "EnginePickup2").Active);
	}

	[Fact]
	public void Saves_ANewGameVersionWipesThem()
	{
		if (Play.Fresh()) return;
		Play.Start("Menu");
		PlayerPrefs.SetInt("Coins", 42);
		Play.Restart("Menu");
		Assert.Equal(42, PlayerPrefs.GetInt("Coins"));
		// Changing the version string wipes every save: Coins returns to the default 500 and the
		// open counter starts again at 1.
		Play.Restart("Menu", s => s.Replace("#Game Version Start#\n1.0", "#Game Version Start#\n1.1"));
		Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
		Assert.Equal("1.1", PlayerPrefs.GetString("Game Version"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameOpenedNumberOfTimes"));
	}

	[Fact]
	public void Upgrades_AnOwnedProductIsRefittedFree_AnUnaffordableOneIsRefused()
	{
		if (Play.Fresh()) return;
		Play.Start("Menu");
		// Starting from 500 coins, buying gearbox Item2 and then tapping the already owned Item1
		// leaves 400, so Item2 cost 100 and the refit was free.
		Play.Do("wait 4", "tap UpgradeButton", "tap TransmissionUpgradeItem", "wait 0.5", "tap UpgradeMenuTransmission/Item2/Background", "wait 3.1");
		Assert.Equal(2, PlayerPrefs.GetInt("VehiclePickupGearbox"));
		Play.Do("tap UpgradeMenuTransmission/Item1/Background", "wait 3.1");
		Assert.Equal(1, PlayerPrefs.GetInt("VehiclePickupGearbox"));
		Assert.Equal(3.5f, Vehicles.CurrentVehicleEngine.gearRatios.Evaluate(1), 3);
		Assert.Equal(400, PlayerPrefs.GetInt("Coins"));

		// With 50 coins, Item3 is refused: the alarm sound is printed, the product stays inactive,
		// the coins are unchanged and GetMoreButton is moved.
		PlayerPrefs.SetInt("Coins", 50);
		Play.Said();
		Play.Do("tap UpgradeMenuTransmission/Item3/Background", "wait 0.6");
		Assert.Contains("CarAlarm", Play.Said());
		Assert.False(Products.CurrentProducts[2].Active);
		Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(5.2f, Play.Y("GetMoreButton"), 3);
	}

	/// <summary>
	/// Selects a drive and diff type, sets wheels 0 and 2 to 100 rpm and wheels 1 and 3 to 300,
	/// runs one step, and returns each wheel's share of the chassis torque to three places.
	/// </summary>
	static float[] Split(string drive, string diff)
	{
		Play.Do("click " + drive, "click " + diff);
		WheelCollider[] wheels = Play.Find("Pickup").GetComponentsInChildren<WheelCollider>();
		wheels[0].rpm = wheels[2].rpm = 100;
		wheels[1].rpm = wheels[3].rpm = 300;
		Play.Do("wait 0.02");
		float torque = Play.Get<VehicleChassis>("Pickup").motorTorque;
		return wheels.Select(w => (float)System.Math.Round(w.motorTorque / torque, 3)).ToArray();
	}

	[Fact]
	public void Torque_IsSplitByDriveAndDiffType()
	{
		if (Play.Fresh()) return;
		Play.Start("VehicleTest");
		Play.Do("press GoButton", "speed 5");
		// Locked splits evenly. Normal gives the slower 100 rpm wheels 0.375 each. Limited Slip
		// gives that share to the faster 300 rpm wheels instead.
		Assert.Equal(new[] { 0.25f, 0.25f, 0.25f, 0.25f }, Split("AWD", "Locked"));
		Assert.Equal(new[] { 0.375f, 0.125f, 0.375f, 0.125f }, Split("AWD", "Normal"));
		Assert.Equal(new[] { 0.125f, 0.375f, 0.125f, 0.375f }, Split("AWD", "Limited Slip"));
		// With FWD only wheels 0 and 1 are checked, with RWD only wheels 2 and 3. Each pair still
		// sums to 1, split by the same rpm rule.
		Assert.Equal(new[] { 0.75f, 0.25f }, Split("FWD", "Normal").Take(2));
		Assert.Equal(new[] { 0.25f, 0.75f }, Split("RWD", "Limited Slip").Skip(2));
	}

	[Fact]
	public void Gearbox_ShiftsOnRevsWithinItsGears()
	{
		if (Play.Fresh()) return;
		Play.Start("LevelHills");
		VehicleEngine engine = Vehicles.CurrentVehicleEngine;
		// At speed 40 the box climbs to gear 4, and at speed 1 it falls back to gear 1.
		Play.Do("wait 0.5", "press GoButton", "speed 40", "wait 1");
		Assert.Equal(4, engine.gearIndex);
		Play.Do("speed 1", "wait 1");
		Assert.Equal(1, engine.gearIndex);
		VehicleAutoTransmission auto = Vehicles.CurrentVehicleGO.GetComponent<VehicleAutoTransmission>();
		// Setting reverse moves the gear to -1, and clearing it returns the box to gear 1, not to
		// neutral.
		auto.reverse = true;
		Play.Do("wait 0.1");
		Assert.Equal(-1, engine.gearIndex);
		auto.reverse = false;
		Play.Do("wait 0.1");
		Assert.Equal(1, engine.gearIndex);
	}

	[Fact]
	public void Crash_NeedsAHardStopAndBreaksWheelsByHowHard()
	{
		if (Play.Fresh()) return;
		Play.Start("LevelHills");
		VehicleChassis chassis = Vehicles.CurrentVehicleChassis;
		// Slowing in steps (20, 15, 17, 0) breaks no wheel, so none of the wheel transforms is
		// null.
		Play.Do("wait 0.5", "speed 20", "wait 0.5", "speed 15", "wait 0.5", "speed 17", "wait 0.5", "speed 0", "wait 0.5");
		Assert.All(chassis.wheelTransforms, w => Assert.NotNull(w));
		Play.Do("speed 13", "wait 0.5", "air");
		// Zeroing the velocity at once from 13 in the air breaks wheels 0 to 2 but not wheel 3,
		// and unparents Wheel0.
		chassis.rigidbody.velocity = Vector3.zero;
		Play.Do("wait 0.02");
		Assert.Equal(new[] { true, true, true, false }, chassis.wheelTransforms.Select(w => w == null));
		Assert.Null(Play.Find("Wheel0").transform.parent);

		Play.Restart("LevelHills");
		// A hard stop after the end trigger still counts as a crash, prints crashcollision and
		// shows the failed heading.
		Play.Do("wait 0.5", "enter EndTrigger", "speed 20", "wait 0.5", "speed 0", "wait 3.5");
		Assert.Contains("crashcollision", Play.Said());
		Assert.Equal(4.17f, Play.Y("GameFailedHeading"), 2);

		Play.Restart("LevelHills");
		// A 0.005 physics step spreads the 20 to 15 drop over more, shorter steps, and then no
		// crash is printed.
		Time.fixedDeltaTime = 0.005f;
		Play.Do("wait 0.5", "speed 20", "wait 0.5", "speed 15", "wait 0.5");
		Assert.DoesNotContain("crashcollision", Play.Said());
	}

	[Fact]
	public void Finishing_StarsNeedEveryCoinAndTheTime_TheLastLevelEndsTheGame()
	{
		if (Play.Fresh()) return;
		Play.Start("LevelHills");
		// Finishing after 61 seconds shows one star and saves only star 1.
		Play.Do("wait 61", "enter EndTrigger", "wait 1");
		Assert.Equal(1, Play.Find("StarsBackground").transform.childCount);
		Assert.Equal(new[] { 1, 0, 0 }, new[] { 1, 2, 3 }.Select(s => PlayerPrefs.GetInt("LevelHillsStar" + s)));

		Play.Restart("LevelHills");
		// Glacier is the last level, so finishing it has no active next level, plays
		// AllLevelsCompleted and moves that label and NextButton.
		Levels.SetCurrentLevel("Glacier");
		Play.Do("enter EndTrigger", "wait 2.5");
		Assert.False(Levels.NextLevelIsActive());
		Assert.Contains("[sound] AllLevelsCompleted", Play.Said());
		Assert.Equal(8.7f, Play.Y("LevelControl/AllLevelsCompleted"), 2);
		Assert.Equal(3.6f, Play.Y("NextButton"), 2);
	}

	[Fact]
	public void Dust_OnlyWhenOnAndOnDirt_AndItsSoundStops()
	{
		if (Play.Fresh()) return;
		Play.Start("LevelHills");
		// At speed 12 off dirt there is no dust sound. Entering StartDust starts it at volume 1
		// and pitch 0.65, and the Dust clone emits particles.
		Play.Do("wait 0.5", "speed 12", "wait 1");
		Assert.DoesNotContain("dustroadsound", Play.Said());
		Play.Do("enter StartDust", "wait 1");
		Assert.Contains("[sound] dustroadsound volume 1 pitch 0.65", Play.Said());
		Assert.True(Vehicles.CurrentVehicleGO.transform.Find("Dust(Clone)").GetComponent<ParticleEmitter>().particleCount > 0);
		GameEngine.StopSound("dustroadsound");
		Assert.False(GameEngine.SoundIsPlaying("dustroadsound"));
	}

	[Fact]
	public void Wheels_SitOnTheirContactPointWhateverTheirRadius()
	{
		if (Play.Fresh()) return;
		Play.Start("Menu");
		// Buys rear wheel radius Item2 in the menu, then starts Hills, so the chassis in the level
		// reads the bought radius.
		Play.Do("wait 4", "tap UpgradeButton", "tap RearWheelRadiusUpgradeItem", "wait 0.5", "tap UpgradeMenuGeneric/Item2/Background", "wait 3.1",
			"tap UpgradeHomeButton", "tap StartButton", "wait 4.6", "tap Hills", "wait 1.5", "speed 5", "wait 0.1");
		VehicleChassis chassis = Vehicles.CurrentVehicleChassis;
		Assert.Equal(0.5f, chassis.rearWheelRadius, 3);
		WheelCollider[] colliders = chassis.GetComponentsInChildren<WheelCollider>();
		// Each visible wheel's height must match its collider's height to four places for the
		// bought 0.5 radius.
		for (int i = 0; i < 4; i++)
			Assert.Equal(colliders[i].transform.localPosition.y, chassis.wheelTransforms[i].localPosition.y, 4);
	}

	[Fact]
	public void Units_SpeedAndGearInUSAndMetric()
	{
		if (Play.Fresh()) return;
		// Units is set and reset without any scene. The same input 10 gives "40" in Metric and
		// "25" in US, a factor of 4 against 2.5.
		Units.GameUnits = "Metric";
		Units.ResetValues();
		Assert.Equal("Km/h", Units.SpeedUnit);
		Assert.Equal("40", Units.Speed(10));
		Units.GameUnits = "US";
		Units.ResetValues();
		Assert.Equal("mph", Units.SpeedUnit);
		Assert.Equal("25", Units.Speed(10));
		Assert.Equal("Neutral", Units.DisplayGear(0));
		Assert.Equal("2", Units.DisplayGear(2));
		// With ReverseGear set, gear 1 is shown as Reverse, while gear 0 is shown as Neutral in
		// either case.
		VehicleControl.ReverseGear = true;
		Assert.Equal("Reverse", Units.DisplayGear(1));
	}

	[Fact]
	public void DrawAnimationCurve_PlotsTheCurveAndReportsItsPeak()
	{
		if (Play.Fresh()) return;
		// The 60 by 40 texture spans 0 to 6000 rpm and 0 to 800 in value, so the peak 500 at 2000
		// rpm falls on pixel x 20 (20/60 × 6000) and y 25 (25/40 × 800).
		Texture2D empty = new Texture2D(60, 40), target = new Texture2D(60, 40);
		empty.SetPixel(0, 0, Color.white);
		AnimationCurve curve = new AnimationCurve(new Keyframe(0, 100), new Keyframe(2000, 500), new Keyframe(6000, 200));
		Assert.Equal("500 at 2000RPM", DrawAnimationCurve.Draw(curve, empty, target, 0, 6000, 0, 800));
		Assert.Equal(Color.green, target.GetPixel(20, 25));
		// The white pixel from the empty texture survives in the target, so the curve is drawn
		// over a copy of it.
		Assert.Equal(Color.white, target.GetPixel(0, 0));
		// A curve that stays negative reports "0 at 0RPM".
		Assert.Equal("0 at 0RPM", DrawAnimationCurve.Draw(new AnimationCurve(new Keyframe(0, -5), new Keyframe(6000, -1)), empty, target, 0, 6000, 0, 800));
	}

	[Fact]
	public void EngineAudio_CrossfadesTheTwoClipsAroundTheMix()
	{
		if (Play.Fresh()) return;
		Play.Start("VehicleTest");
		GameObject go = new GameObject("Engine sound");
		EngineAudio audio = go.AddComponent<EngineAudio>();
		audio.clips = new[] { new AudioClip("Low", 1), new AudioClip("Mid", 1), new AudioClip("High", 1) };
		// After 20 seconds at mix 0.9, a mix of 0.25 crossfades two sources at 0.5 each with
		// pitches 1.2 and 0.8, and leaves the third source stopped.
		audio.mix = 0.9f;
		Play.Do("wait 20");
		audio.mix = 0.25f;
		Play.Do("wait 0.02");
		AudioSource[] sources = go.GetComponentsInChildren<AudioSource>();
		Assert.Equal(new[] { 0.5f, 0.5f }, sources.Take(2).Select(s => s.volume));
		Assert.Equal(new[] { true, true, false }, sources.Select(s => s.isPlaying));
		Assert.Equal(1.2f, sources[0].pitch, 3);
		Assert.Equal(0.8f, sources[1].pitch, 3);

		// A single clip runs without printing an exception and plays at full volume.
		audio = new GameObject("One clip").AddComponent<EngineAudio>();
		audio.clips = new[] { new AudioClip("Only", 1) };
		Play.Said();
		Play.Do("wait 0.1");
		Assert.DoesNotContain("Exception", Play.Said());
		Assert.Equal(1f, audio.GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void Store_BackInTheMenuAPaidPurchasePaysOnce()
	{
		if (Play.Fresh()) return;
		Play.Start("Menu");
		// Goes from the level back to the menu through pause and quit, then opens the store with
		// purchases answered as paid.
		Play.Do("tap StartButton", "wait 4.6", "tap Hills", "wait 2.5", "tap PauseButton", "tap QuitButton", "wait 1.5");
		GoogleIAB.AnswerPaid = true;
		Play.Do("tap GetMoreButton", "wait 1");
		Assert.Equal(2, Object.FindObjectsOfType(typeof(ProductToDisplay)).Length);
		// Buying coins500 moves the coins from 500 to 1000, so the purchase pays exactly once.
		Play.Do("tap coins500", "wait 1.2");
		Assert.Equal(1000, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void FPSCounter_ShowsOnlyWhenDebugIsEnabled()
	{
		if (Play.Fresh()) return;
		// Turning Debug Enabled on in settings makes the FPS label show "60 fps" after one second.
		Play.Start("VehicleTest", s => s.Replace("#Debug Enabled Start#\nno", "#Debug Enabled Start#\nyes"));
		Play.Do("wait 1");
		Assert.Equal("60 fps", Play.Get<GUIText>("FPS").text);
	}
}
