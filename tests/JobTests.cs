using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	/// <summary>
	/// The first start must give default volumes of 1, an open count of 1, three levels and three
	/// vehicles in settings order, 81 products, and only the first level and first vehicle
	/// unlocked. The Pickup's mass of 1500 must also be copied into PlayerPrefs. Going through
	/// StartButton and Hills must then leave exactly one GameEngine, and a restart must raise the
	/// open count from 1 to 2.
	/// </summary>
	[Fact]
	public void StartUp_BuildsTheGameFromTheSettingsOnce()
	{
		if (Play.Fresh()) return;
		Play.Start("Menu");
		Assert.Equal(1f, GameEngine.FXVolume);
		Assert.Equal(1f, GameEngine.MusicVolume);
		Assert.Equal(1, PlayerPrefs.GetInt("GameOpenedNumberOfTimes"));
		Assert.Contains("rating prompt asked for", Play.Said());
		Assert.Equal(new[] { "Hills", "Quarry", "Glacier" }, Levels.LevelList.Select(l => l.LevelName));
		Assert.Equal(new[] { "Pickup", "Monster", "Rig" }, Vehicles.VehicleList.Select(v => v.VehicleName));
		Assert.Equal(81, Products.ProductList.Count);
		Assert.Equal(1500f, PlayerPrefs.GetFloat("VehiclePickupMass"));
		Assert.True(Levels.LevelList[0].Active && !Levels.LevelList[1].Active);
		Assert.True(Vehicles.VehicleList[0].Active && !Vehicles.VehicleList[1].Active);

		Play.Do("tap StartButton", "wait 4", "tap Hills", "wait 2");
		Assert.Equal("LevelHills", Application.loadedLevelName);
		Assert.Single(Object.FindObjectsOfType(typeof(GameEngine)));

		Play.Restart("Menu");
		Assert.Equal(2, PlayerPrefs.GetInt("GameOpenedNumberOfTimes"));

		// The current culture is switched to comma decimals and dot grouping before the settings
		// are read again. The edited "60.5" time and the added Trailer row can then only come out
		// as 60.5, 0.3, 0.45 and 1 if settings parsing does not follow the current culture.
		CultureInfo.CurrentCulture = new CultureInfo("") { NumberFormat = { NumberDecimalSeparator = ",", NumberGroupSeparator = "." } };
		Play.Restart("Menu", s => s.Replace(",60,Grass", ",60.5,Grass").Replace("#Vehicles End#", "Trailer,0,0,RWD,Slip,1200,2500,200,2500,200,0.45,0.45,4,4,1,1,0.3,100\n#Vehicles End#"));
		Assert.Equal(60.5f, Levels.LevelList[0].RequiredTimeToComplete);
		Assert.Equal(0.3f, Products.ProductList.Single(p => p.Name == "SuspensionPickup1").Value);
		Assert.Equal(0.45f, PlayerPrefs.GetFloat("VehicleTrailerFront Wheel Radius"));
		Assert.Equal(1, PlayerPrefs.GetInt("VehicleTrailerEngine"));
	}

	/// <summary>
	/// Checks splash timing in order. The music is named by 2.5 s. Logo heights are fixed at 3.5 s
	/// and a spark has moved. Bolt0 turns on between 3.5 s and 4.95 s, and Bolt2 only after a
	/// further 0.3 s. The level is still Loading at 7.25 s and becomes Menu by 8.75 s.
	/// </summary>
	[Fact]
	public void Splash_AnimatesThenFadesToTheMenuWhenTheMusicEnds()
	{
		if (Play.Fresh()) return;
		Play.Start("Loading");
		Vector3 spark = Play.Find("Spark0").transform.position;
		Play.Do("wait 2.5");
		Assert.Contains("SplashMusic", Play.Said());
		Play.Do("wait 1");
		Assert.Equal(117.57f, Play.Y("InAssociationWith"), 2);
		Assert.Equal(184.73f, Play.Y("ClientLogo"), 2);
		Assert.NotEqual(spark, Play.Find("Spark0").transform.position);
		Assert.False(Play.Get<LightningBolt>("Bolt0").enabled);
		Play.Do("wait 1.45");
		Assert.True(Play.Get<LightningBolt>("Bolt0").enabled);
		Assert.False(Play.Get<LightningBolt>("Bolt2").enabled);
		Play.Do("wait 0.3");
		Assert.True(Play.Get<LightningBolt>("Bolt2").enabled);
		Assert.Equal(10.23f, Play.Y("LightningTarget"), 2);
		Play.Do("wait 2");
		Assert.Equal("Loading", Application.loadedLevelName);
		Play.Do("wait 1.5");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	/// <summary>
	/// Settings slides to x 0 while Home moves to x 10. The menu camera and the rotating wheel are
	/// off while a panel is open and come back on with Home. The credits lines must match
	/// AboutTextDoc split on '\r'.
	/// </summary>
	[Fact]
	public void MenuPanels_SlideInAndHomeComesBack()
	{
		if (Play.Fresh()) return;
		Play.Start("Menu");
		Play.Do("tap SettingsButton", "wait 0.3");
		Assert.False(Play.Get<Renderer>("RotatingWheel").enabled);
		Play.Do("wait 1");
		Assert.Equal(0f, Play.Find("SettingsPanel").transform.localPosition.x, 3);
		Assert.Equal(10f, Play.Find("Home").transform.localPosition.x, 3);
		Assert.False(Play.Get<Camera>("MenuCamera").enabled);
		Play.Do("tap SettingsHomeButton", "wait 1.1");
		Assert.Equal(0f, Play.Find("Home").transform.localPosition.x, 3);
		Assert.True(Play.Get<Camera>("MenuCamera").enabled && Play.Get<Renderer>("RotatingWheel").enabled);

		Play.Do("tap CreditsButton", "wait 1.1");
		Assert.Equal(0f, Play.Find("CreditsPanel").transform.localPosition.x, 3);
		string[] credits = Play.Find("CreditsScrollBox").GetComponentsInChildren<SpriteText>().Select(t => t.Text).ToArray();
		Assert.Equal(CreditLines(), credits);
		// After tapping the scroll box, one right swipe leaves the credits panel at x 0. Only the
		// second swipe sends it back to x 10 and Home to x 0.
		Play.Do("tap CreditsScrollBox", "swipe right", "wait 1.1");
		Assert.Equal(0f, Play.Find("CreditsPanel").transform.localPosition.x, 3);
		Play.Do("swipe right", "wait 1.1");
		Assert.Equal(10f, Play.Find("CreditsPanel").transform.localPosition.x, 3);
		Assert.Equal(0f, Play.Find("Home").transform.localPosition.x, 3);
	}

	/// <summary>
	/// The expected credit lines come from the Menu's own text asset, so the test follows whatever
	/// that asset holds.
	/// </summary>
	static string[] CreditLines()
	{
		return Play.Get<Menu>("Menu").AboutTextDoc.text.Split('\r');
	}

	/// <summary>
	/// Slider values 0.4 and 0.6 must reach the music source, GameEngine.FXVolume and the sound log
	/// at once. The next menu loop, within 12 s, must play at 0.4. After a restart both volumes and
	/// both slider positions must come back unchanged.
	/// </summary>
	[Fact]
	public void SoundSettings_SetBothVolumesAndAreReadBackAtTheNextStart()
	{
		if (Play.Fresh()) return;
		Play.Start("Menu");
		Play.Said();
		Play.Do("slide MusicSlider 0.4", "slide EffectsSlider 0.6");
		Assert.Equal(0.4f, Play.Get<AudioSource>("Music").volume);
		Assert.Equal(0.6f, GameEngine.FXVolume);
		Assert.Contains("[sound] ButtonSound volume 0.6", Play.Said());
		Play.Do("wait 12");
		Assert.Matches(@"\[sound\] MenuLoop\d volume 0.4 ", Play.Said());

		Play.Restart("Menu");
		Assert.Equal(0.4f, GameEngine.MusicVolume);
		Assert.Equal(0.6f, GameEngine.FXVolume);
		Assert.Equal(0.4f, Play.Get<UISlider>("MusicSlider").Value);
		Assert.Equal(0.6f, Play.Get<UISlider>("EffectsSlider").Value);
	}

	/// <summary>
	/// Browsing wraps: LeftArrow from index 0 gives Rig at index 2, and two RightArrow taps give 0
	/// and then 1 (Monster), which survives a restart. Monster's specs are then traced: a mass of
	/// 2500 shows as "2.5 Ton", and the final drive ratio must equal 5 × 0.5 / 0.8 = 3.125. While
	/// Monster is locked, Chain1(Clone) is shown and the BuyButton appears only after 3.5 s, priced
	/// 300.
	/// </summary>
	[Fact]
	public void VehicleBrowsing_WrapsAndShowsTheBuiltVehicleAndItsSpecs()
	{
		if (Play.Fresh()) return;
		Play.Start("Menu");
		Play.Do("tap LeftArrow", "wait 0.1");
		Assert.Equal("Rig", Vehicles.CurrentVehicle.VehicleName);
		Assert.Equal(2, PlayerPrefs.GetInt("LastActiveVehicle"));
		Play.Do("tap RightArrow", "wait 0.1", "tap RightArrow", "wait 0.1");
		Play.Restart("Menu");
		Assert.Equal("Monster", Vehicles.CurrentVehicle.VehicleName);

		GameObject truck = Vehicles.CurrentVehicleGO;
		Assert.Equal(2500f, truck.rigidbody.mass);
		Assert.Equal(4000f, Vehicles.CurrentVehicleChassis.frontSpring);
		Assert.Equal(0.6f, Vehicles.CurrentVehicleChassis.rearSuspensionDistance);
		Assert.Equal(VehicleChassis.DriveType.AWD, Vehicles.CurrentVehicleChassis.driveType);
		Assert.Equal(1.6f, Vehicles.CurrentVehicleChassis.wheelTransforms[3].localScale.x, 3);
		Assert.Equal(5 * 0.5f / 0.8f, Vehicles.CurrentVehicleEngine.finalDriveRatio, 3);
		string[] specs = Play.Find("VehicleSpecsScrollBox").GetComponentsInChildren<SpriteText>().Select(t => t.Text).ToArray();
		Assert.Contains("[Locked]", specs);
		Assert.Contains("450 at 3000RPM", specs);
		Assert.Contains("2.5 Ton", specs);
		Assert.Contains("3.1", specs);
		Assert.NotNull(Play.Find("Chain1(Clone)"));
		Assert.NotNull(truck.transform.Find("Body/Body").GetComponent<MeshCollider>());
		Assert.False(Play.Get<Renderer>("BuyButton").enabled);
		Play.Do("wait 3.5");
		Assert.True(Play.Get<Renderer>("BuyButton").enabled);
		Assert.Equal("300", Play.Text("BuyButtonPrice"));

		// From Monster (1), two RightArrow taps pass Rig (2) and wrap to Pickup (0), which is
		// unlocked, so the upgrade button sits at y 0.
		Play.Do("tap RightArrow", "wait 0.1", "tap RightArrow", "wait 4");
		Assert.Equal("Pickup", Vehicles.CurrentVehicle.VehicleName);
		Assert.Equal(0f, Play.Y("Home/UpgradeButton"));
	}

	/// <summary>
	/// Buying Monster with the starting 500 coins leaves 500 − 300 = 200. It unlocks Monster in
	/// PlayerPrefs and removes the lock chain. Rig cannot be afforded, so tapping Buy sounds
	/// CarAlarm, keeps 200 coins and moves GetMoreButton to y 5.2.
	/// </summary>
	[Fact]
	public void BuyingAVehicle_TakesTheCoinsOrSoundsTheAlarm()
	{
		if (Play.Fresh()) return;
		Play.Start("Menu");
		Play.Do("tap RightArrow", "wait 4", "tap BuyButton", "wait 0.1");
		Assert.Equal(200, PlayerPrefs.GetInt("Coins"));
		Assert.Equal("T-Bucks: 200", Play.Text("Home/Coins"));
		Assert.True(Vehicles.CurrentVehicle.Active);
		Assert.Equal(1, PlayerPrefs.GetInt("VehicleMonsterActive"));
		Assert.Null(Play.Find("Chain1(Clone)"));

		Play.Do("tap RightArrow", "wait 4");
		Play.Said();
		Play.Do("tap BuyButton", "wait 0.6");
		Assert.Contains("CarAlarm", Play.Said());
		Assert.Equal(200, PlayerPrefs.GetInt("Coins"));
		Assert.False(Vehicles.CurrentVehicle.Active);
		Assert.Equal(5.2f, Play.Y("GetMoreButton"), 3);
	}

	/// <summary>
	/// After SetStar1 and a restart, row 0 (Hills) shows its name, its description and one
	/// Star(Clone). Row 1 (Quarry) shows its description but no name text, and row 2 carries
	/// BonusRound(Clone).
	/// </summary>
	[Fact]
	public void LevelSelect_ListsTheLevelsAndLoadsTheTappedOne()
	{
		if (Play.Fresh()) return;
		Play.Start("Menu");
		Levels.SetStar1();
		Play.Restart("Menu");
		Play.Do("tap StartButton", "wait 4.6");
		Assert.Equal(-0.4f, Play.Find("LevelSelect").transform.localPosition.x, 3);
		Transform[] rows = Play.Find("LevelSelectScrollBox").transform.Cast<Transform>().ToArray();
		Assert.Equal("Hills", rows[0].Find("LevelNameText").GetComponent<SpriteText>().Text);
		Assert.Equal("Roll over the green hills", rows[0].Find("LevelDescriptionText").GetComponent<SpriteText>().Text);
		Assert.Single(rows[0].Cast<Transform>(), t => t.name == "Star(Clone)");
		Assert.Null(rows[1].Find("LevelNameText"));
		Assert.Equal("Race through the dusty quarry", rows[1].Find("LevelDescriptionText").GetComponent<SpriteText>().Text);
		Assert.NotNull(rows[2].Find("BonusRound(Clone)"));

		// Tapping the locked Quarry row must not load it, so the level stays Menu. Home then
		// slides LevelSelect to x 9.
		Play.Do("tap Race through the dusty quarry", "wait 1.1");
		Assert.Equal("Menu", Application.loadedLevelName);
		Play.Do("tap LevelSelectHomeButton", "wait 1.6");
		Assert.Equal(9f, Play.Find("LevelSelect").transform.localPosition.x, 3);

		// With locked Rig selected, StartButton only sounds CarAlarm. Going back to Pickup lets
		// Hills load as LevelHills.
		Play.Do("tap LeftArrow", "wait 0.1");
		Play.Said();
		Play.Do("tap StartButton");
		Assert.Contains("CarAlarm", Play.Said());
		Play.Do("tap RightArrow", "wait 0.1", "tap StartButton", "wait 4.6", "tap Hills", "wait 1.1");
		Assert.Equal("Hills", Levels.CurrentLevel.LevelName);
		Assert.Equal("LevelHills", Application.loadedLevelName);
	}

	/// <summary>
	/// The Pickup's stock engine (Item1) is Current. Buying Item2 for 100 takes coins from 500 to
	/// 400, stores engine level 2 and gives 400 torque at 3500 RPM. It also swaps the Current and
	/// Available labels and updates the specs list.
	/// </summary>
	[Fact]
	public void Upgrades_ListProductsAndFitOrBuyThem()
	{
		if (Play.Fresh()) return;
		Play.Start("Menu");
		Play.Do("wait 4", "tap UpgradeButton", "wait 2");
		Assert.Equal(0f, Play.Y("UpgradeButtons"), 3);
		Play.Do("tap EngineUpgradeItem", "wait 0.5");
		Assert.Equal("Current", Play.Text("UpgradeMenuEngine/Item1/Select"));
		Assert.Equal("T-Bucks:100", Play.Text("UpgradeMenuEngine/Item2/Select"));
		Assert.Equal("400 at 3500RPM", Play.Text("UpgradeMenuEngine/Item2/Description"));
		Play.Do("tap UpgradeMenuEngine/Item2/Background");
		Assert.Equal(400, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(2, PlayerPrefs.GetInt("VehiclePickupEngine"));
		Assert.Equal(400f, Vehicles.CurrentVehicleEngine.torqueCurve.Evaluate(3500));
		Assert.Equal("Current", Play.Text("UpgradeMenuEngine/Item2/Select"));
		Assert.Equal("Available", Play.Text("UpgradeMenuEngine/Item1/Select"));
		Assert.Contains("400 at 3500RPM", Play.Find("VehicleSpecsScrollBox").GetComponentsInChildren<SpriteText>().Select(t => t.Text));

		// The front spring item must describe the change from 2500 to 3000 before buying. Buying
		// it costs 100 (400 → 300), sets the chassis spring and rewrites the description as the
		// current value.
		Play.Do("wait 3.5", "tap FrontSpringUpgradeItem", "wait 0.5");
		Assert.Equal("Adjust the vehicle's Front Spring from 2500 to 3000", Play.Text("UpgradeMenuGeneric/Item2/Description"));
		Play.Do("tap UpgradeMenuGeneric/Item2/Background", "wait 3.1");
		Assert.Equal(300, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(3000f, Vehicles.CurrentVehicleChassis.frontSpring);
		Assert.Equal("The vehicle's Front Spring is currently at a value of 3000", Play.Text("UpgradeMenuGeneric/Item2/Description"));

		// The suspension item sets the front suspension distance to 0.5. Both the saved value and
		// the chassis field must match it to three decimals.
		Play.Do("wait 3.5", "tap SuspensionUpgradeItem", "wait 0.5", "tap UpgradeMenuGeneric/Item3/Background", "wait 3.1");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("VehiclePickupSuspension Distance"), 3);
		Assert.Equal(0.5f, Vehicles.CurrentVehicleChassis.frontSuspensionDistance, 3);
	}

	/// <summary>
	/// The vehicle must be placed at Terrain/SpawnPos, and the camera must move once driving
	/// starts. Play.Find("Hint") is tested as a bool, so a destroyed Hint passes just as a missing
	/// one does.
	/// </summary>
	[Fact]
	public void Driving_GoDrivesTheSpawnedVehicleWithTheCameraFollowing()
	{
		if (Play.Fresh()) return;
		Play.Start("LevelHills");
		Play.Do("wait 1");
		GameObject truck = Vehicles.CurrentVehicleGO;
		Assert.Equal(Play.Find("Terrain/SpawnPos").transform.position, truck.transform.position);
		Assert.Equal(-156.4f, Play.Y("GoButton"), 2);
		Vector3 camera = Camera.main.transform.position;
		Play.Do("press GoButton", "speed 8", "wait 1");
		Assert.NotEqual(camera, Camera.main.transform.position);
		Assert.False(Play.Find("Hint"));
		VehicleEngine engine = Vehicles.CurrentVehicleEngine;
		VehicleChassis chassis = Vehicles.CurrentVehicleChassis;
		// The chassis torque must be the curve value at the current RPM × the gear ratio × the
		// final drive. Wheel 0 gets none and wheel 2 gets half, so two wheels share it.
		float torque = engine.torqueCurve.Evaluate(engine.motorRPM) * engine.gearRatios.Evaluate(engine.gearIndex) * engine.finalDriveRatio;
		Assert.Equal(torque, chassis.motorTorque, 1);
		WheelCollider[] wheels = truck.GetComponentsInChildren<WheelCollider>();
		Assert.Equal(0f, wheels[0].motorTorque);
		Assert.Equal(torque / 2, wheels[2].motorTorque, 1);
		Play.Do("wait 0.1");
		Assert.Matches(@"^Gear:1 \| Speed: 20 mph \| Revs: \d+$", Play.Text("Speedo").Replace("\r\n", " | "));
		Play.Said();
		Play.Do("speed 20", "wait 0.5");
		Assert.Equal(3, engine.gearIndex);

		// At speed, StopButton brakes fully. At speed 0.5 it instead gives accelerator −1 and sets
		// ReverseGear. In the air, lean-left must turn the body with negative x angular velocity
		// and set Lean to 5000.
		Play.Do("release GoButton", "press StopButton");
		Assert.Equal(1f, chassis.brake);
		Play.Do("release StopButton", "speed 0.5", "press StopButton");
		Assert.Equal(-1f, engine.accelerator);
		Assert.True(VehicleControl.ReverseGear);
		Play.Do("release StopButton", "air", "press leanleftButton", "wait 0.1");
		Assert.True(truck.rigidbody.angularVelocity.x < 0);
		Assert.Equal(5000f, chassis.Lean);
	}

	/// <summary>
	/// Entering a coin raises it above y 1, adds one to the level's count and to the saved 500
	/// coins (501), and updates the HUD. FindGameObjectsWithTag counts only objects active in the
	/// hierarchy.
	/// </summary>
	[Fact]
	public void CoinsInALevel_AddOneAndRiseAway()
	{
		if (Play.Fresh()) return;
		Play.Start("LevelHills");
		GameObject coin = Play.Find("Coin");
		Play.Do("wait 0.5", "enter Coin", "wait 0.1");
		Assert.True(coin.transform.position.y > 1);
		Assert.Equal(1, Levels.CurrentLevel.Coins);
		Assert.Equal(501, PlayerPrefs.GetInt("Coins"));
		Assert.Equal("T-Bucks: 501", Play.Text("HUD/Coins"));
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Coin").Length);
		Play.Do("wait 0.5");
		Assert.Equal(2, GameObject.FindObjectsOfType(typeof(Coin)).Length);
	}

	/// <summary>
	/// Collecting three coins and then entering EndTrigger must brake fully, sound Applause and
	/// show three stars. All three star flags are saved and Quarry is unlocked. The clock text must
	/// stop, so it is the same one second later.
	/// </summary>
	[Fact]
	public void Finishing_BrakesAndAwardsStarsAndUnlocksTheNextLevel()
	{
		if (Play.Fresh()) return;
		Play.Start("LevelHills");
		Play.Do("wait 0.5", "enter Coin", "wait 0.6", "enter Coin", "wait 0.6", "enter Coin", "wait 0.6");
		Play.Said();
		Play.Do("enter EndTrigger", "wait 2");
		Assert.Equal(1f, Vehicles.CurrentVehicleChassis.brake);
		Assert.Equal(9.74f, Play.Y("LevelCompletedHeading"), 2);
		Assert.Equal(5.43f, Play.Y("NextButton"), 2);
		Assert.Contains("Applause", Play.Said());
		Assert.Equal(3, Play.Find("StarsBackground").transform.childCount);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { 1, 2, 3 }.Select(s => PlayerPrefs.GetInt("LevelHillsStar" + s)));
		Assert.True(Levels.LevelList[1].Active);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelQuarryActive"));
		string clock = Play.Text("TimeDisplay");
		Play.Do("wait 1");
		Assert.Equal(clock, Play.Text("TimeDisplay"));
	}

	/// <summary>
	/// A drop from speed 20 to 0 is treated as a crash. It sounds crashcollision, clears every
	/// wheel transform, disables VehicleControl and brakes. The failed dialog is in place 3.5 s
	/// later.
	/// </summary>
	[Fact]
	public void Crashing_BreaksWheelsAndShowsTheFailedControls()
	{
		if (Play.Fresh()) return;
		Play.Start("LevelHills");
		Play.Do("wait 0.5", "speed 20", "wait 0.5");
		Play.Said();
		Play.Do("speed 0");
		Assert.Contains("crashcollision", Play.Said());
		VehicleChassis chassis = Vehicles.CurrentVehicleChassis;
		Assert.All(chassis.wheelTransforms, w => Assert.Null(w));
		Assert.False(chassis.GetComponent<VehicleControl>().enabled);
		Assert.Equal(1f, chassis.brake);
		Play.Do("wait 3.5");
		Assert.Equal(9.76f, Play.Y("GameFailedHeading"), 2);
		Assert.Equal(-10f, Play.Y("YesButton"));
	}

	/// <summary>
	/// Pausing hides PauseButton, freezes the clock and shows NextButton at y 3.6 while Quarry is
	/// locked. Resume removes LevelControl. Retry reloads the level, so timeSinceLevelLoad restarts
	/// below 0.2 s.
	/// </summary>
	[Fact]
	public void LevelControls_PauseResumeQuitRetryNextAndUpgrade()
	{
		if (Play.Fresh()) return;
		Play.Start("LevelHills");
		Play.Do("wait 1", "tap PauseButton");
		string clock = Play.Text("TimeDisplay");
		Play.Do("wait 2.1");
		Assert.Null(Play.Find("PauseButton"));
		Assert.Equal(clock, Play.Text("TimeDisplay"));
		Assert.Equal(9.76f, Play.Y("GamePausedHeading"), 2);
		Assert.Equal(3.6f, Play.Y("NextButton"), 2);
		Play.Do("tap ResumeButton", "wait 0.6");
		Assert.Null(Play.Find("LevelControl"));

		Play.Do("tap PauseButton", "tap RetryButton", "wait 1.1");
		Assert.Equal("LevelHills", Application.loadedLevelName);
		Assert.True(Time.timeSinceLevelLoad < 0.2f);
		Play.Do("wait 1", "tap PauseButton", "tap NotNowButton", "wait 0.6");
		Assert.Null(Play.Find("UpgradeButton"));
		Play.Do("tap QuitButton", "wait 1.1");
		Assert.Equal("Menu", Application.loadedLevelName);

		// Once ActivateNextLevel has run, the pause dialog shows NextButton at y 5.43 instead of
		// 3.6, and it loads Quarry. YesButton then returns to the menu with the upgrade buttons at
		// y 0.
		Play.Restart("LevelHills");
		Levels.ActivateNextLevel();
		Play.Do("wait 1", "tap PauseButton", "wait 2");
		Assert.Equal(5.43f, Play.Y("NextButton"), 2);
		Play.Do("tap NextButton", "wait 1.1");
		Assert.Equal("LevelQuarry", Application.loadedLevelName);
		Assert.Equal("Quarry", Levels.CurrentLevel.LevelName);
		Play.Do("wait 1", "tap PauseButton", "tap YesButton", "wait 1.1", "wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(0f, Play.Y("UpgradeButtons"), 3);
	}

	/// <summary>
	/// Hills' time to beat is 60 s, shown as "1:00:000". Two 2 s pauses must leave the counter 4 s
	/// (±0.1) behind timeSinceLevelLoad. FormatTime(75.25) gives 1 min, 15 s and 250 ms, written
	/// "1:15:250".
	/// </summary>
	[Fact]
	public void LevelClock_ShowsTheRunningTimeAndTheTimeToBeat()
	{
		if (Play.Fresh()) return;
		Play.Start("LevelHills");
		Assert.Equal("1:00:000", Play.Text("TimeToBeat"));
		Play.Do("wait 2");
		Assert.Matches(@"^Time: 0:0[12]:\d{3}$", Play.Text("TimeDisplay"));
		Play.Do("tap PauseButton", "wait 2", "tap ResumeButton", "wait 1", "tap PauseButton", "wait 2", "tap ResumeButton", "wait 1");
		Assert.Equal(4, Time.timeSinceLevelLoad - TimeCounter.GetTime(), 0.1);
		Assert.Equal("1:15:250", TimeCounter.FormatTime(75.25f));
	}

	/// <summary>
	/// Opening the store moves the Menu to y 100 and lists the products with "n/a" prices. An
	/// unpaid purchase keeps 500 coins, returns the Menu to y 1 and removes the product list.
	/// Cancel does the same without a purchase.
	/// </summary>
	[Fact]
	public void BuyingCoins_ListsTheStoreProductsAndAnUnpaidPurchaseAddsNothing()
	{
		if (Play.Fresh()) return;
		Play.Start("Menu");
		Play.Do("tap GetMoreButton", "wait 1");
		Assert.Equal(100f, Play.Find("Menu").transform.position.y);
		Assert.Equal("coins500", Play.Text("coins500/Title"));
		Assert.Equal("n/a", Play.Text("coins500/Price"));
		Assert.NotNull(Play.Find("coins1200"));
		Play.Do("tap coins500", "wait 1");
		Assert.Contains("purchase of com.example.truckgame.coins500 unpaid", Play.Said());
		Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1f, Play.Find("Menu").transform.position.y);
		Assert.Null(Play.Find("coins1200"));

		Play.Do("tap GetMoreButton", "wait 1", "tap Cancel", "wait 0.1");
		Assert.Null(Play.Find("CancelButton(Clone)"));
		Assert.Equal(1f, Play.Find("Menu").transform.position.y);

		// With AnswerPaid set, coins1200 adds 1200 to 500, giving 1700. The log must contain
		// exactly five "[sound] kaching" entries, counted as the number of split pieces minus one.
		GoogleIAB.AnswerPaid = true;
		Play.Do("tap GetMoreButton", "wait 1", "tap coins1200", "wait 1.2");
		Assert.Equal(1700, PlayerPrefs.GetInt("Coins"));
		Assert.Equal("T-Bucks: 1700", Play.Text("Home/Coins"));
		Assert.Equal(5, Play.Said().Split("[sound] kaching").Length - 1);
	}

	/// <summary>
	/// In 23 s the loops play in the order 1, 2, 1. FadeOut(1) brings the music to 0, and the next
	/// loop still starts at volume 0. FadeIn(1) restores 1, and ChangeSequence("22") makes
	/// MenuLoop2 play next.
	/// </summary>
	[Fact]
	public void Music_LoopsInSequenceOrderAndFades()
	{
		if (Play.Fresh()) return;
		Play.Start("Menu");
		Play.Do("wait 23");
		string[] played = Play.Said().Split('\n').Where(l => l.Contains("MenuLoop")).ToArray();
		Assert.Equal(new[] { "MenuLoop1", "MenuLoop2", "MenuLoop1" }, played.Select(l => l.Split(' ')[1]));
		MusicLoopPlayer.FadeOut(1);
		Play.Do("wait 1.1");
		Assert.Equal(0f, Play.Get<AudioSource>("Music").volume);
		Play.Said();
		Play.Do("wait 8");
		Assert.Contains("MenuLoop1 volume 0 ", Play.Said());
		Assert.Equal(0f, Play.Get<AudioSource>("Music").volume);
		MusicLoopPlayer.FadeIn(1);
		Play.Do("wait 1.1");
		Assert.Equal(1f, Play.Get<AudioSource>("Music").volume);
		MusicLoopPlayer.ChangeSequence("22");
		Play.Said();
		Play.Do("wait 8");
		Assert.Contains("[sound] MenuLoop2 volume 1", Play.Said());
	}

	/// <summary>
	/// Clicking FWD and Locked sets the chassis types, and the debug labels show Automatic in gear
	/// 1. A 5000 front spring must reach the first WheelCollider's suspensionSpring. In Manual, ']'
	/// twice goes from gear 1 to 3 and '[' returns to 2.
	/// </summary>
	[Fact]
	public void DebugTools_SwitchDriveGearboxAndReconfigureTheWheels()
	{
		if (Play.Fresh()) return;
		Play.Start("VehicleTest");
		Play.Do("click FWD", "click Locked", "wait 0.1");
		VehicleChassis chassis = Play.Get<VehicleChassis>("Pickup");
		VehicleEngine engine = Play.Get<VehicleEngine>("Pickup");
		Assert.Equal(VehicleChassis.DriveType.FWD, chassis.driveType);
		Assert.Equal(VehicleChassis.DiffType.Locked, chassis.diffType);
		Assert.Contains("Transmission Type: Automatic", Engine.Labels);
		Assert.Contains("Gear: 1", Engine.Labels);
		Play.Do("slide Front Spring Power: 5000");
		Assert.Equal(5000f, chassis.frontSpring);
		Assert.Equal(5000f, Play.Find("Pickup").GetComponentsInChildren<WheelCollider>()[0].suspensionSpring.spring);
		Play.Do("click Manual", "key ]", "key ]");
		Assert.Equal(3, engine.gearIndex);
		Play.Do("key [");
		Assert.Equal(2, engine.gearIndex);
		Assert.Null(Play.Get<FPSCounter>("FPS").guiText);

		// Six mouse steps must move the orbit camera and leave its distance at 18.
		Vector3 orbit = Camera.main.transform.position;
		for (int i = 0; i < 6; i++) Play.Do("mouse 10 0 -1");
		Assert.NotEqual(orbit, Camera.main.transform.position);
		Assert.Equal(18f, Play.Get<MouseOrbit>("Main Camera").distance);
	}

	/// <summary>
	/// The Dirt environment names each side-object, road and roadside material with a Dirt suffix
	/// and marks the trees static. The roadside mesh is checked at vertex 0 (above 0) and vertex 10
	/// (at or below 0). RoadTarDual1 must end with a single MeshCollider.
	/// </summary>
	[Fact]
	public void SceneTools_AssignTheTickedEnvironmentAndRandomiseTheRoads()
	{
		if (Play.Fresh()) return;
		Play.Start("VehicleTest");
		Assert.Equal("TreesDirt", Play.Get<Renderer>("RoadTar1/Side Objects/BushLeft1").material.name);
		Assert.Equal("RocksDirt", Play.Get<Renderer>("RoadDirtTrack1/Side Objects/rocks").material.name);
		Assert.Equal("DirtRoadDirt", Play.Get<Renderer>("RoadDirt1").material.name);
		Assert.Equal("RoadSideDirt", Play.Get<Renderer>("RoadBelowBridge1/Side Objects/RoadSideLeft1").material.name);
		Assert.True(Play.Find("RoadTar1/Side Objects/TreesLeft1").isStatic);
		Vector3[] road = Play.Get<MeshFilter>("RoadDirtTrack1/Side Objects/RoadSideLeft1").sharedMesh.vertices;
		Assert.True(road[0].y > 0);
		Assert.True(road[10].y <= 0);
		Assert.NotNull(Play.Get<MeshCollider>("RoadDirt1"));
		Play.Do("wait 0.1");
		Assert.Single(Play.Find("RoadTarDual1").GetComponentsInChildren<MeshCollider>());
		// Destroy only queues the object, so the test waits a frame before ticking Dessert. After
		// another frame the bush material must be TreesDessert.
		Object.Destroy(Play.Find("RoadDirtTrack1"));
		Play.Do("wait 0.1");
		Play.Get<AssignMaterials>("Environment").Dessert = true;
		Play.Do("wait 0.1");
		Assert.Equal("TreesDessert", Play.Get<Renderer>("RoadTar1/Side Objects/BushLeft1").material.name);
	}

	/// <summary>
	/// In Hills each road's Markers child is gone after 0.1 s, and seven objects are queued in
	/// MemoryManager.
	/// </summary>
	[Fact]
	public void Scenery_MarkersGoAndTriggersAct()
	{
		if (Play.Fresh()) return;
		Play.Start("LevelHills");
		Play.Do("wait 0.1");
		Assert.Null(Play.Find("RoadTar1/Markers"));
		Assert.Null(Play.Find("RoadBelowBridge1/Markers"));
		Assert.Null(Play.Find("RoadDirtTrack1/Markers"));
		Assert.Equal(7, MemoryManager.ObjectsToDestroy.Count);
		Play.Said();
		// Ring and Coin triggers must open the door to 5.3° and must not count as a crash.
		Play.Do("enter Ring", "enter Coin");
		Assert.Equal(5.3f, Play.Find("Door").transform.localEulerAngles.x, 2);
		Assert.DoesNotContain("crashcollision", Play.Said());
		GameObject spinning = Play.Find("SpinningWheel");
		// Neither a wheel collider nor a box collider on an object named CharacterJoint makes dust
		// when sent straight to SpinningWheel. The GameObject constructor registers the new object
		// in the scene. Entering it through Play does sound WheelCollideSound and make dust.
		spinning.SendMessage("OnTriggerEnter", Vehicles.CurrentVehicleGO.GetComponentsInChildren<WheelCollider>()[0]);
		spinning.SendMessage("OnTriggerEnter", new GameObject("CharacterJoint").AddComponent<BoxCollider>());
		Play.Do("wait 0.02");
		Assert.Null(Play.Find("WheelDust(Clone)"));
		Play.Do("enter SpinningWheel");
		Assert.Contains("WheelCollideSound", Play.Said());
		Assert.NotNull(Play.Find("WheelDust(Clone)"));
		Play.Do("enter Rock");
		Assert.Contains("crashcollision", Play.Said());
		Play.Do("enter StartDust");
		Assert.True(VehicleChassis.EmitDust);

		// In VehicleTest, Smoke exists at 1.85 s and is gone by 2.05 s. The signpost faces 170°
		// and the world yaw lies between 290° and 300°.
		Play.Restart("VehicleTest");
		Play.Do("wait 1.85");
		Assert.NotNull(Play.Find("Smoke"));
		Play.Do("wait 0.2");
		Assert.Null(Play.Find("Smoke"));
		Assert.Equal(170f, Play.Find("Signpost").transform.eulerAngles.y, 2);
		Assert.InRange(Play.Find("World").transform.eulerAngles.y, 290f, 300f);
		// The content path follows Application.platform. The stub's default Android gives a
		// jar:file URI, and LinuxPlayer gives dataPath + "/StreamingAssets".
		Assert.Equal("jar:file://" + Application.dataPath + "!/assets", Pathing.AppContentDataUri);
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.Equal(Application.dataPath + "/StreamingAssets", Pathing.AppContentDataUri);
	}
}
