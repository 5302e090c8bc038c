/*
 * Runs a menu scene with four panels: home, settings, credits and level select, plus an upgrade
 * view. Start wires slider and scroll-list callbacks, fills the credits list from a text asset and
 * the level list from Levels.LevelList, opens either the upgrade view or the home buttons, spawns
 * the chosen vehicle and starts LockVehicleAfterDelay to turn it into a still display model.
 * Panels are slid with iTween tweens, and MenuMode records which one is showing. TimeOfLastInput
 * is shared between the input handlers and the swipe handler. The static Instance, Hide, Show,
 * RefreshSpecs and GetMore helpers depend on Start having stored the menu's GameObject.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour {

	public GameObject MainMenu;
	
	//Main Menu Buttons
	public GameObject Home;
	public GameObject Settings;
	public GameObject Credits;
	
	public GameObject StartButton;
	public GameObject StartButtonLock;
	public GameObject ActualStartButton;
	public GameObject SettingsButton;
	public GameObject CreditsButton;
	public GameObject BuyButton;
	public SpriteText BuyButtonPrice;
	public GameObject UpgradeButton;
	
	public GameObject UpgradeButtons;
	public GameObject UpgradeMenu;
	public GameObject UpgradeMenuEngine;
	public GameObject UpgradeMenuTransmission;
	public GameObject UpgradeMenuGeneric;
	
	//Coins
	
	public GameObject GetMoreButton;
	
	public GameObject LevelSelectScrollBoxGo;

	public Transform VehicleLaunchPos;
	
	public int CurrentVehicle;
	
	public UIScrollList CreditsScrollBox;
	public UIScrollList VehicleSpecsScrollBox;
	
	public TextAsset AboutTextDoc;
	
	public GameObject playerItemPrefabWhite;
	public GameObject playerItemPrefabBlack;
	public GameObject playerItemPrefab;
	
	public GameObject Music;
	
	public UISlider MusicSlider;
	public UISlider EffectsSlider;
	
	/// <summary>
	/// Time.time of the last slider or scroll-list input; FingerGestures_OnFingerSwipe ignores
	/// swipes that come within 0.9 s of it, so dragging a control is not also read as a panel
	/// swipe.
	/// </summary>
	float TimeOfLastInput;
	
	public UIScrollList LevelSelectScrollBox;
	
	public GameObject LevelSelectListItemPrefab;
	public GameObject LevelSelectListItemDisabledPrefab;
	
	public GameObject StarPrefab;
	public GameObject BonusRoundPrefab;
	
	public Camera MainCam;
	public GameObject RotatingWheel;
	public GameObject RotatingWheelBase;
	
	//Specs
	public GameObject EngineCurve;
	public GameObject GearRatioCurve;
	public Texture2D TorqueCurveTexture;
	public Texture2D TorqueCurveTexture1;
	public Texture2D TorqueCurveTexture2;
	public Texture2D TorqueCurveTexture3;
	public Texture2D TransmissionCurveTexture1;
	public Texture2D TransmissionCurveTexture2;
	public Texture2D TransmissionCurveTexture3;
	public Texture2D EmptyTorqueCurveTexture;
	public Texture2D GearRatioCurveTexture;
	public Texture2D EmptyGearRatioCurveTexture;
	
    /// <summary>
    /// Assigned only in Start, and Instance reads it, so Instance and the static helpers must not
    /// be called before this component's Start has run.
    /// </summary>
    private static GameObject ThisGameObject;
    private static Menu instance;
    /// <summary>
    /// Takes the values "Home", "Credits", "Settings" and "LevelSelect"; SavedMenuMode keeps the
    /// mode held before level select so that leaving level select can restore it.
    /// </summary>
    private string MenuMode = "Home";
	private string SavedMenuMode = "Home";
	
	/// <summary>
	/// Normalized scroll position of the specs list, from 0 (top) to below 1, advanced in Update
	/// while ShouldScrollSpecs is true; touching the list clears the flag, and SpinStartButton sets
	/// it again and resets the position to 0.
	/// </summary>
	private float VehicleSpecsScrollBoxPosistion;
	private bool ShouldScrollSpecs = true;

    /// <summary>
    /// Lazily fetches and caches the Menu component from the stored GameObject on first access.
    /// </summary>
    public static Menu Instance {
        get
        {
            if(instance == null)
                instance = ThisGameObject.GetComponent<Menu>();

            return instance;
        }
    }
	
    void Start() {
		ThisGameObject = this.gameObject;
		MusicSlider.AddValueChangedDelegate(new EZValueChangedDelegate(MusicSliderValueChanged));
		EffectsSlider.AddValueChangedDelegate(new EZValueChangedDelegate(EffectsSliderValueChanged));
        
        LevelSelectScrollBox.AddValueChangedDelegate(new EZValueChangedDelegate(LevelSelectScrollBoxValueChanged));
		
		CreditsScrollBox.AddInputDelegate(new EZInputDelegate(CreditsScrollBoxInput));
		VehicleSpecsScrollBox.AddInputDelegate(new EZInputDelegate(VehicleSpecsScrollBoxInput));
		
		//Handle Sliders
		float PlayerVol = PlayerPrefs.GetFloat("MusicVolume");
		Music.audio.volume = PlayerVol;
		MusicSlider.Value = PlayerVol;
		
		float PlayerFXVol = PlayerPrefs.GetFloat("FXVolume");
		EffectsSlider.Value = PlayerFXVol;
		
		//Credits
        string[] AboutString = AboutTextDoc.text.Split('\r');
		foreach (string Line in AboutString) {
			CreditsScrollBox.CreateItem(playerItemPrefab, Line);
		}
		
	 	// Each level gets exactly one list item, in list order. Active levels use the full prefab
	 	// with name, description, optional bonus badge and stars. Inactive levels use the disabled
	 	// prefab with only the description and badge. LevelSelectScrollBoxValueChanged later reads
	 	// the LevelNameText written here to decide which scene to load.
	 	foreach (Level TheLevel in Levels.LevelList) {
			if (TheLevel.Active) {
				var NewItem = LevelSelectScrollBox.CreateItem(LevelSelectListItemPrefab);
				
				Transform LevelNameText = NewItem.transform.Find("LevelNameText");
                SpriteText LevelNameSprite = LevelNameText.gameObject.GetComponent<SpriteText>();
				LevelNameSprite.Text = TheLevel.LevelName;
				
				Transform LevelDescriptionText = NewItem.transform.Find("LevelDescriptionText");
                SpriteText LevelDescriptionSprite = LevelDescriptionText.gameObject.GetComponent<SpriteText>();
				LevelDescriptionSprite.Text = TheLevel.LevelDescription;

				if (TheLevel.LevelType == "Bonus") {
					GameObject BonusRound = (GameObject)Instantiate(BonusRoundPrefab);
					BonusRound.transform.parent = NewItem.transform;
					BonusRound.transform.localPosition = new Vector3(0.5f,0.25f,-1.0f);
				}
				
				// The three stars are tested independently and have fixed local offsets, so any
				// combination can appear, for example Star2 without Star1.
				if (TheLevel.Star1) {
					GameObject Star1 = (GameObject)Instantiate(StarPrefab);
					Star1.transform.parent = NewItem.transform;
					Star1.transform.localPosition = new Vector3(-0.49f,0.25f,-1.0f);
				}
				
				if (TheLevel.Star2) {
					GameObject Star2 = (GameObject)Instantiate(StarPrefab);
					Star2.transform.parent = NewItem.transform;
					Star2.transform.localPosition = new Vector3(-0.04f,0.26f,-1.0f);
				}
				
				if (TheLevel.Star3) {
					GameObject Star3 = (GameObject)Instantiate(StarPrefab);
					Star3.transform.parent = NewItem.transform;
					Star3.transform.localPosition = new Vector3(0.38f,0.18f,-1.0f);
				} 
				
			} else {
				var NewItem = LevelSelectScrollBox.CreateItem(LevelSelectListItemDisabledPrefab);
				
				Transform LevelDescriptionText = NewItem.transform.Find("LevelDescriptionText");
                SpriteText LevelDescriptionSprite = LevelDescriptionText.gameObject.GetComponent<SpriteText>();
				LevelDescriptionSprite.Text = TheLevel.LevelDescription;
				
				if (TheLevel.LevelType == "Bonus") {
					GameObject BonusRound = (GameObject)Instantiate(BonusRoundPrefab);
					BonusRound.transform.parent = NewItem.transform;
					BonusRound.transform.localPosition = new Vector3(1.6f,0.96f,-1.0f);
				}
			}
		}
		
	// The flag is cleared before it is acted on, so it affects only this one menu load; when it is
	// set, the upgrade view opens instead of the home buttons.
	if (PlayerPrefs.GetInt("SkipToUpgrade") == 1) {
		PlayerPrefs.SetInt("SkipToUpgrade", 0);
		UpgradeButtonPressed();
	} else {
		BringInButtons();
	}
	
	// The launch transform must be set before InstantiateVehicle. SpinStartButton then reads the
	// new vehicle's Active flag for the lock icon, and LockVehicleAfterDelay strips its driving
	// components.
	Vehicles.VehicleTransform = VehicleLaunchPos;
	Vehicles.InstantiateVehicle();
	
	SpinStartButton();
	
	StartCoroutine(LockVehicleAfterDelay(Vehicles.CurrentVehicleGO));
	
    }
	
	
	//From Upgrade Screen to Home
	private void HomeButtonPressedFromUpgrade() {
		// Hides whichever upgrade submenu is up before the home buttons return, and BringInButtons
		// also moves the upgrade bar and menu away.
		RemovePreviousUpgradeMenu();
		BringInButtons();
	}
	
	
	/// <summary>
	/// Mirrors TakeOutButtons: every object moved here has a matching local-y target there. The
	/// home buttons arrive with 1 s, 1.5 s and 2 s delays, so they appear one after another. A new
	/// element on either screen needs an entry in both methods.
	/// </summary>
	private void BringInButtons() {
        iTween.MoveTo(StartButton, iTween.Hash("y", 2.9f, "time", 2.5f, "easetype", "easeOutSine", "islocal", true));
        iTween.MoveTo(SettingsButton, iTween.Hash("y", 1.12f, "time", 1f, "easetype", "easeOutSine", "islocal", true, "delay", 1f));
        iTween.MoveTo(CreditsButton, iTween.Hash("y", 0.88f, "time", 1f, "easetype", "easeOutSine", "islocal", true, "delay", 1.5f));
		iTween.MoveTo(VehicleSpecsScrollBox.gameObject, iTween.Hash("y", 3.1f, "time", 1f, "easetype", "easeOutSine", "islocal", true, "delay", 2f));
		iTween.MoveTo(UpgradeButtons, iTween.Hash("y", 20f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(UpgradeMenu, iTween.Hash("y", 10f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
	}
	
	/// <summary>
	/// The upgrade menu tween waits 1.5 s, so it rises only after the upgrade bar has started to
	/// appear.
	/// </summary>
	private void TakeOutButtons() {
        iTween.MoveTo(StartButton, iTween.Hash("y", 5.3f, "time", 2.5f, "easetype", "easeOutSine", "islocal", true));
        iTween.MoveTo(SettingsButton, iTween.Hash("y", -3.5f, "time", 1f, "easetype", "easeOutSine", "islocal", true));
        iTween.MoveTo(CreditsButton, iTween.Hash("y", -3.4f, "time", 1f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(VehicleSpecsScrollBox.gameObject, iTween.Hash("y", 7f, "time", 1f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(UpgradeButtons, iTween.Hash("y", 0f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(UpgradeMenu, iTween.Hash("y", 1f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 1.5f));
	}

    /// <summary>
    /// Only a selected item whose GameObject name contains "LevelSelectListItem" starts a load. The
    /// level name is read back from that item's LevelNameText, passed to Levels.SetCurrentLevel and
    /// prefixed to form the scene name, so a name of "3" loads scene "Level3".
    /// </summary>
    void LevelSelectScrollBoxValueChanged(IUIObject obj)
    {
		//Get level name here
		
		var TheSelectedItem = LevelSelectScrollBox.SelectedItem;
		
		if (TheSelectedItem.gameObject.name.Contains("LevelSelectListItem")) {
			Transform LevelNameTextTransform = TheSelectedItem.transform.Find("LevelNameText");
            SpriteText LevelName = LevelNameTextTransform.gameObject.GetComponent<SpriteText>();
			string LevelToLoad = LevelName.Text;
			
			Levels.SetCurrentLevel(LevelToLoad);
			LoadLevel("Level" + LevelToLoad);
		}
    }

    /// <summary>
    /// Hands the scene name, two 1-second timings and black as the fade colour to
    /// AutoFade.LoadLevel.
    /// </summary>
    public static void LoadLevel(string Level)
    {	
		AutoFade.LoadLevel(Level, 1f, 1f, Color.black);
    }
	
	/// <summary>
	/// Stamps input time so the drag is not taken as a swipe, then applies the value to the music
	/// source and GameEngine.MusicVolume and saves it under the key Start reads.
	/// </summary>
	private void MusicSliderValueChanged(IUIObject obj) {
		IgnoreFingerGestures();
		Music.audio.volume = MusicSlider.Value;
		GameEngine.MusicVolume = MusicSlider.Value;
		PlayerPrefs.SetFloat("MusicVolume", MusicSlider.Value);
	}
	
	void CreditsScrollBoxInput(ref POINTER_INFO ptr) {
		IgnoreFingerGestures();
	}
	
	/// <summary>
	/// Touching the specs list stops its auto-scroll until SpinStartButton next runs, which happens
	/// when the vehicle changes or is bought.
	/// </summary>
	void VehicleSpecsScrollBoxInput(ref POINTER_INFO ptr) {
		ShouldScrollSpecs = false;
		IgnoreFingerGestures();
	}
	
	
	/// <summary>
	/// Plays ButtonSound after changing the level, so each adjustment gives an audible sample of
	/// the new effects volume.
	/// </summary>
	private void EffectsSliderValueChanged(IUIObject obj) {
		IgnoreFingerGestures();
		GameEngine.AdjustFXVolume(EffectsSlider.Value);
		GameEngine.PlaySound("ButtonSound");
	}
	
    /// <summary>
    /// Subscribes in OnEnable and unsubscribes in OnDisable, so a disabled menu stops receiving
    /// swipes.
    /// </summary>
    void OnEnable()
    {
        FingerGestures.OnFingerSwipe += FingerGestures_OnFingerSwipe;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerSwipe -= FingerGestures_OnFingerSwipe;
    }
	
	void IgnoreFingerGestures() {
		TimeOfLastInput = Time.time;
	}
	
    void FingerGestures_OnFingerSwipe( int fingerIndex,  Vector2 startPos,  FingerGestures.SwipeDirection direction,  float velocity)
    {
		// Swipes shortly after control input are dropped. For example, a slider moved at t = 10.0
		// blocks a swipe at 10.5 but allows one at 11.0. Only a right swipe while in "Credits"
		// does anything.
		if (Time.time - TimeOfLastInput > 0.9f) {
			
			//Right from Credits to Home
			if (direction == FingerGestures.SwipeDirection.Right && MenuMode == "Credits") {
				HomeButtonPressedFromCredits();
			}
		}
    }

	void CreditsButtonPressed() {
		// Credits slides Home to x = -10 and brings Credits to 0, while Settings moves Home the
		// other way to +10; each Home-from method reverses its own pair.
		iTween.MoveTo(Home, iTween.Hash("x", -10f, "time", 1f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(Credits, iTween.Hash("x", 0f, "time", 1f, "easetype", "easeOutSine", "islocal", true));
		MenuMode = "Credits";
		GameEngine.PlaySoundPitch("ButtonSound");
		StartCoroutine(SwitchMainCam(false));
	}
	
	void SettingsButtonPressed() {
		iTween.MoveTo(Home, iTween.Hash("x", 10f, "time", 1f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(Settings, iTween.Hash("x", 0f, "time", 1f, "easetype", "easeOutSine", "islocal", true));
		MenuMode = "Settings";
		GameEngine.PlaySoundPitch("ButtonSound");
		StartCoroutine(SwitchMainCam(false));
	}
	
	void HomeButtonPressedFromSettings() {
		iTween.MoveTo(Home, iTween.Hash("x", 0f, "time", 1f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(Settings, iTween.Hash("x", -10f, "time", 1f, "easetype", "easeOutSine", "islocal", true));
		MenuMode = "Home";
		GameEngine.PlaySoundPitch("ButtonSound");
		StartCoroutine(SwitchMainCam(true));
	}
	

	
	void HomeButtonPressedFromCredits() {
		iTween.MoveTo(Home, iTween.Hash("x", 0f, "time", 1f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(Credits, iTween.Hash("x", 10f, "time", 1f, "easetype", "easeOutSine", "islocal", true));
		MenuMode = "Home";
		GameEngine.PlaySoundPitch("ButtonSound");
		StartCoroutine(SwitchMainCam(true));
	}
	
	
	void StartButtonPressed() {
		// A locked vehicle only sounds the car alarm. Otherwise the main menu rises, the current
		// mode is saved, and the level list slides in after a 3 s delay.
		if (Vehicles.CurrentVehicle.Active) {
			iTween.MoveTo(MainMenu, iTween.Hash("y", 6f, "time", 1f, "easetype", "easeOutSine", "islocal", true));
			iTween.MoveTo(LevelSelectScrollBoxGo, iTween.Hash("x", -0.4f, "time", 1.5f, "easetype", "easeOutSine", "islocal", true, "delay", 3f));
			SavedMenuMode = MenuMode;
			MenuMode = "LevelSelect";
			GameEngine.PlaySoundPitch("ButtonSound");
			StartCoroutine(SwitchMainCam(false));
		} else {
			GameEngine.PlaySound("CarAlarm");
		}
	}
	
	void HomeButtonPressedFromLevelSelect() {
		iTween.MoveTo(MainMenu, iTween.Hash("y", 1f, "time", 1f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(LevelSelectScrollBoxGo, iTween.Hash("x", 9f, "time", 1.5f, "easetype", "easeOutSine", "islocal", true));
		MenuMode = SavedMenuMode;
		GameEngine.PlaySoundPitch("ButtonSound");
		StartCoroutine(SwitchMainCam(true));
	}
	
	/// <summary>
	/// The order depends on the direction. Switching off hides the wheel renderers at once and
	/// disables the camera 0.5 s later. Switching on enables the camera at once and shows the wheel
	/// after 0.5 s. Each call runs its own timer, so quick back-and-forth presses can finish in
	/// either order.
	/// </summary>
	IEnumerator SwitchMainCam(bool OnOff) {
		if (OnOff == false) {
			RotatingWheel.renderer.enabled = OnOff;
			RotatingWheelBase.renderer.enabled = OnOff;
		} else {
			MainCam.enabled = OnOff;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		MainCam.enabled = OnOff;
		RotatingWheel.renderer.enabled = OnOff;
		RotatingWheelBase.renderer.enabled = OnOff;
	}
	
	
	void LeftArrowPressed() {
		StartCoroutine(GetPreviousVehicle());
	}
	
	IEnumerator GetPreviousVehicle() {
		GameEngine.DisplayClientMessage(string.Empty, "Loading..", false);
		// Yielding lets the "Loading.." message be drawn for at least one frame before the vehicle
		// swap runs; the message is cancelled once the new vehicle is locked and the start button
		// updated.
		yield return new WaitForSeconds(0.01f);
		Vehicles.GetPreviousVehicle(VehicleLaunchPos);
		StartCoroutine(LockVehicleAfterDelay(Vehicles.CurrentVehicleGO));
		
		SpinStartButton();
		
		GameEngine.CancelClientMessage();
	}
	
	void RightArrowPressed() {
		StartCoroutine(GetNextVehicle());
	}

	IEnumerator GetNextVehicle() {
		GameEngine.DisplayClientMessage(string.Empty, "Loading..", false);
		yield return new WaitForSeconds(0.01f);
		Vehicles.GetNextVehicle(VehicleLaunchPos);
		StartCoroutine(LockVehicleAfterDelay(Vehicles.CurrentVehicleGO));
		
		SpinStartButton();
		
		GameEngine.CancelClientMessage();
	}
	
	/// <summary>
	/// Sets world y to 2.3 at once, with no tween, while ShowGetMoreButton tweens the local y to
	/// 5.2.
	/// </summary>
	public static void HideGetMoreButton() {
		Vector3 Temp = Instance.GetMoreButton.transform.position;
		Temp.y = 2.3f;
		Instance.GetMoreButton.transform.position = Temp;
	}
	
	/// <summary>
	/// Before the wait, this refreshes the specs, stops the upgrade buttons' mesh colliders from
	/// hitting the vehicle's box collider, and leaves the vehicle free only along Y. It then strips
	/// the engine, audio, transmission, control scripts and crash colliders, and hides the buy and
	/// upgrade buttons. Every call here passes Vehicles.CurrentVehicleGO, so the object locked and
	/// the one whose colliders are set are the same.
	/// </summary>
	public IEnumerator LockVehicleAfterDelay(GameObject VehicleToLock) {
		DisplayVehicleSpecs();
		
		MeshCollider[] UpgradeColliders = UpgradeButtons.GetComponentsInChildren<MeshCollider>();
		
		BoxCollider VehicleBoxCollider = Vehicles.CurrentVehicleGO.GetComponent<BoxCollider>();
		
		foreach(MeshCollider UpgradeCollider in UpgradeColliders) {
			Physics.IgnoreCollision(UpgradeCollider, VehicleBoxCollider);
		}
		
		Vehicles.CurrentVehicleGO.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
		
		Destroy(VehicleToLock.GetComponent<VehicleEngine>());
		Destroy(VehicleToLock.GetComponent<EngineAudio>());
		Destroy(VehicleToLock.GetComponent<VehicleAutoTransmission>());
		
		Destroy(VehicleToLock.GetComponent<VehicleControl>());
		Destroy(VehicleToLock.transform.Find("crashcolliders").gameObject);
		
		HideGetMoreButton();
		// Parks the upgrade button at local y 20 during the wait; it comes back to 0 only if the
		// vehicle current after the wait is owned.
		Vector3 Temp = UpgradeButton.transform.localPosition;
		Temp.y = 20;
		
		UpgradeButton.transform.localPosition = Temp;
		
		BuyButtonPrice.gameObject.renderer.enabled = false;
		BuyButton.renderer.enabled = false;
		
		yield return new WaitForSeconds(3.5f);
		
		// Reads Vehicles.CurrentVehicle after the 3.5 s wait, which may already be another vehicle
		// if the arrows were used during the delay.
		if (!Vehicles.CurrentVehicle.Active) {
			BuyButton.renderer.enabled = true;
			BuyButtonPrice.gameObject.renderer.enabled = true;
			// The price is turned into text by concatenating it with an empty string.
			BuyButtonPrice.Text = string.Empty + Vehicles.CurrentVehicle.Price;
		} else {
			Temp = UpgradeButton.transform.localPosition;
			Temp.y = 0;
			UpgradeButton.transform.localPosition = Temp;
		}
		
		//Prefab issue fix here
		if (VehicleToLock) {
			VehicleChassis ChassisScript = VehicleToLock.GetComponent<VehicleChassis>();
			Destroy(ChassisScript);
				
			WheelCollider[] WheelColliders = VehicleToLock.GetComponentsInChildren<WheelCollider>();
			
			foreach(WheelCollider TheWheelCollider in WheelColliders) {
				Destroy(TheWheelCollider.gameObject);
			}
			
			// Making the body kinematic after the wait lets the vehicle settle under physics for
			// 3.5 s before it is held still.
			VehicleToLock.rigidbody.isKinematic = true;
		}
	}

	/// <summary>
	/// The lock icon shows exactly when the current vehicle is not Active. The start button gets
	/// three full turns (1080 degrees) over 1 s, and the specs list returns to the top and resumes
	/// auto-scrolling.
	/// </summary>
	private void SpinStartButton() {
		
		if (Vehicles.CurrentVehicle.Active) {
			StartButtonLock.renderer.enabled = false;
		} else {
			StartButtonLock.renderer.enabled = true;
		}
		
		iTween.RotateAdd(ActualStartButton, iTween.Hash("x", 1080f, "time", 1.0f, "easetype", "easeOutSine", "islocal", true));	
		ShouldScrollSpecs = true;
		VehicleSpecsScrollBoxPosistion = 0;
	}
	private void UpgradeButtonPressed() {
		TakeOutButtons();
	}
	
	/// <summary>
	/// Does nothing for an owned vehicle. If Coins.Purchase succeeds, the vehicle is activated,
	/// respawned at the launch point and locked again, which also redraws its specs. If it fails,
	/// the alarm sounds, the coins shake and the get-more button is shown.
	/// </summary>
	void BuyButtonPressed() {
		if (!Vehicles.CurrentVehicle.Active) {
			if (Coins.Purchase(Vehicles.CurrentVehicle.Price)) {
				Vehicles.ActivateVehicle();
				Vehicles.VehicleTransform = VehicleLaunchPos;
				Vehicles.InstantiateVehicle();
				StartCoroutine(LockVehicleAfterDelay(Vehicles.CurrentVehicleGO));
				SpinStartButton();		
			} else {
				GameEngine.PlaySound("CarAlarm");
				Coins.ShakeCoins();
				ShowGetMoreButton();
			} 
		}
	}
	
	public static void ShowGetMoreButton() {
		iTween.MoveTo(Instance.GetMoreButton, iTween.Hash("y", 5.2f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
	}
	
	//Refresh specs. For upgrades.
	public static void RefreshSpecs() {
		Instance.DisplayVehicleSpecs();
	}
	
	/// <summary>
	/// Rebuilds the whole list on every call with ClearList(true). Labels use the black prefab and
	/// values the white one. The dash rows pad the top and bottom, and "[Locked]" appears only for
	/// vehicles that are not Active.
	/// </summary>
	void DisplayVehicleSpecs() {
			VehicleSpecsScrollBox.ClearList(true);
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "----------------------");
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "----------------------           ");
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "Vehicle: ");
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabWhite, Vehicles.CurrentVehicle.VehicleName);
			
			if (!Vehicles.CurrentVehicle.Active) {
				VehicleSpecsScrollBox.CreateItem(playerItemPrefabWhite, "[Locked]");
			}
			
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "Torque:");
			// Draws the torque curve into TorqueCurveTexture over an x range of 0 to 6000 and a y
			// range of 0 to 800; the returned string becomes a list row and the EngineCurve object
			// follows it.
			string TorqueString = DrawAnimationCurve.Draw(Vehicles.CurrentVehicleEngine.torqueCurve, EmptyTorqueCurveTexture, TorqueCurveTexture, 0, 6000, 0, 800);
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabWhite, TorqueString);
			VehicleSpecsScrollBox.CreateItem(EngineCurve);
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, " ");
			
			
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "Drive Type:");
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabWhite, string.Empty + Vehicles.CurrentVehicleChassis.driveType);
			
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "Diff Type:");
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabWhite, string.Empty + Vehicles.CurrentVehicleChassis.diffType);
			
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "Mass:");
			// Mass is divided by 1000, so a rigidbody mass of 1500 shows as "1.5 Ton".
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabWhite, string.Empty + Vehicles.CurrentVehicleGO.rigidbody.mass / 1000 + " Ton");
			
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "Suspension Distance:        ");
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabWhite, string.Empty + Vehicles.CurrentVehicleChassis.frontSuspensionDistance);
			
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "Front Spring:        ");
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabWhite, string.Empty + Vehicles.CurrentVehicleChassis.frontSpring);
			
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "Front Damper:       ");
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabWhite, string.Empty + Vehicles.CurrentVehicleChassis.frontDamper);
			
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "Rear Spring:    ");
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabWhite, string.Empty + Vehicles.CurrentVehicleChassis.rearSpring);
			
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "Rear Damper:    ");
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabWhite, string.Empty + Vehicles.CurrentVehicleChassis.rearDamper);
			
			
			
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "Front Wheel Radius:     ");
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabWhite, string.Empty + Vehicles.CurrentVehicleChassis.frontWheelRadius);
			
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "Rear Wheel Radius:     ");
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabWhite, string.Empty + Vehicles.CurrentVehicleChassis.rearWheelRadius);

			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "Gears:");
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabWhite, string.Empty + Vehicles.CurrentVehicleEngine.numberOfGears);
			
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "Gear Ratios:     ");
			// Draws the gear ratios into GearRatioCurveTexture over x 0 to 6 and y 0 to 7; unlike
			// the torque call, the returned string is not used.
			DrawAnimationCurve.Draw(Vehicles.CurrentVehicleEngine.gearRatios, EmptyGearRatioCurveTexture, GearRatioCurveTexture, 0, 6, 0, 7);
			VehicleSpecsScrollBox.CreateItem(GearRatioCurve);
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, " ");
			
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "Final Drive Ratio:     ");
			// "F1" keeps one decimal place, so 3.42 shows as "3.4".
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabWhite, string.Empty + Vehicles.CurrentVehicleEngine.finalDriveRatio.ToString("F1"));
			
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "----------------------");
			VehicleSpecsScrollBox.CreateItem(playerItemPrefabBlack, "----------------------");
	}
	
	
	void Update() {
		if (ShouldScrollSpecs) {
			// Advances 1/60 of the list per second, so one full pass takes about 60 s before
			// jumping back to the top; at 60 fps each frame adds about 0.00028.
			VehicleSpecsScrollBoxPosistion += Time.deltaTime / 60;
			if (VehicleSpecsScrollBoxPosistion >= 1) {
				VehicleSpecsScrollBoxPosistion = 0;
			}
			VehicleSpecsScrollBox.ScrollListTo(VehicleSpecsScrollBoxPosistion);
		}
	}
	
	private void RemovePreviousUpgradeMenu() {
		GameEngine.PlaySoundPitch("ButtonSound");
		
		// Each child of UpgradeMenu whose world y is not exactly 2.3 is tweened to local y 2.3
		// over 0.2 s; children already at 2.3 are left alone.
		foreach (Transform FoundObject in UpgradeMenu.transform)
		{
			Vector3 Position = FoundObject.position;
			if (Position.y != 2.3f) {
				iTween.MoveTo(FoundObject.gameObject, iTween.Hash("y", 2.3f, "time", 0.2f, "easetype", "easeOutSine", "islocal", true));
			}
		}
	}
	
	
	/// <summary>
	/// Instantiates the resource at "VehiclePrefabs/Engines/" plus the vehicle name plus the
	/// number, so "Car" and 2 give "VehiclePrefabs/Engines/Car2". It reads the SpareEngine torque
	/// curve, draws it on the same axes as the specs list into texture 1 to 3, destroys the
	/// instance and returns the drawn string. Numbers other than 1 to 3 leave LineTexture null.
	/// </summary>
	private string DrawTorqueCurve(int EngineNumber) {
		Texture2D LineTexture = null;
		if (EngineNumber == 1) { LineTexture = TorqueCurveTexture1; }
		if (EngineNumber == 2) { LineTexture = TorqueCurveTexture2; }
		if (EngineNumber == 3) { LineTexture = TorqueCurveTexture3; }
		GameObject SpareEngine = (GameObject)Instantiate(Resources.Load("VehiclePrefabs/Engines/" + Vehicles.CurrentVehicle.VehicleName + EngineNumber));
		AnimationCurve TorqueCurveAsset = SpareEngine.GetComponent<SpareEngine>().torqueCurve;
		string TorqueString = DrawAnimationCurve.Draw(TorqueCurveAsset, EmptyTorqueCurveTexture, LineTexture, 0, 6000, 0, 800);
		Destroy(SpareEngine);
		return TorqueString;
	}
	
	/// <summary>
	/// Follows the DrawTorqueCurve pattern under "VehiclePrefabs/GearBoxes/" with the SpareGearbox
	/// ratios and the gear-ratio axes, but returns nothing and discards the drawn string.
	/// </summary>
	private void DrawTransmissionCurve(int TransmissionNumber) {
		Texture2D LineTexture = null;
		if (TransmissionNumber == 1) { LineTexture = TransmissionCurveTexture1; }
		if (TransmissionNumber == 2) { LineTexture = TransmissionCurveTexture2; }
		if (TransmissionNumber == 3) { LineTexture = TransmissionCurveTexture3; }
		GameObject SpareTransmission = (GameObject)Instantiate(Resources.Load("VehiclePrefabs/GearBoxes/" + Vehicles.CurrentVehicle.VehicleName + TransmissionNumber));
		AnimationCurve TransmissionCurveAsset = SpareTransmission.GetComponent<SpareGearbox>().gearRatios;
		
		DrawAnimationCurve.Draw(TransmissionCurveAsset, EmptyGearRatioCurveTexture, LineTexture, 0, 6, 0, 7);
		Destroy(SpareTransmission);
	}
	
	/// <summary>
	/// Opens the engine submenu first, then passes each option's torque string to Products.SetValue
	/// for slots 1 to 3 under "Description".
	/// </summary>
	private void EngineUpgradeItemClicked() {
		DisplayUpgradeMenu("Engine", UpgradeMenuEngine);
		Products.SetValue(1, DrawTorqueCurve(1), "Description");
		Products.SetValue(2, DrawTorqueCurve(2), "Description");
		Products.SetValue(3, DrawTorqueCurve(3), "Description");
	}
	
	private void TransmissionUpgradeItemClicked() {
		DisplayUpgradeMenu("Transmission", UpgradeMenuTransmission);
		
		// The three curves are drawn into their textures, but the descriptions set below are fixed
		// labels, not the drawn strings.
		DrawTransmissionCurve(1);
		DrawTransmissionCurve(2);
		DrawTransmissionCurve(3);
		
		Products.SetValue(1, "Transmission 1", "Description");
		Products.SetValue(2, "Transmission 2", "Description");
		Products.SetValue(3, "Transmission 3", "Description");
	}
	
	private void SuspensionUpgradeItemClicked() {
		DisplayUpgradeMenu("Suspension", UpgradeMenuGeneric);
	}
	
	/// <summary>
	/// Sets the submenu heading, records the item and menu on Products, and tweens every open
	/// submenu down. The chosen one then rises to local y 0.41 after a 0.2 s delay, equal to the
	/// 0.2 s hide tween, before Products.SetCurrentProducts runs.
	/// </summary>
	void DisplayUpgradeMenu(string TheMenuItem, GameObject UpgradeMenuGo) {
		Transform DescriptionText = UpgradeMenuGo.transform.Find("DescriptionText");
        SpriteText DescriptionSprite = DescriptionText.gameObject.GetComponent<SpriteText>();
		DescriptionSprite.Text = TheMenuItem;
		
		Products.CurrentProductMenuItem = TheMenuItem;
		Products.CurrentProductMenu = UpgradeMenuGo;
		
		RemovePreviousUpgradeMenu();
		
		iTween.MoveTo(UpgradeMenuGo, iTween.Hash("y", 0.41f, "time", 0.2f, "easetype", "easeOutSine", "islocal", true, "delay", 0.2f));
		Products.SetCurrentProducts();
	}
	
	
	/// <summary>
	/// The suspension and wheel items all share UpgradeMenuGeneric and differ only in the label
	/// passed to Products.CurrentProductMenuItem.
	/// </summary>
	private void FrontDamperUpgradeItemClicked() {
		DisplayUpgradeMenu("Front Damper", UpgradeMenuGeneric);
	}
	
	private void FrontSpringUpgradeItemClicked() {
		DisplayUpgradeMenu("Front Spring", UpgradeMenuGeneric);
	}
	
	private void FrontWheelRadiusUpgradeItemClicked() {
		DisplayUpgradeMenu("Front Wheel Radius", UpgradeMenuGeneric);
	}
	
	private void RearWheelRadiusUpgradeItemClicked() {
		DisplayUpgradeMenu("Rear Wheel Radius", UpgradeMenuGeneric);
	}
	
	private void RearDamperUpgradeItemClicked() {
		DisplayUpgradeMenu("Rear Damper", UpgradeMenuGeneric);
	}
	
	private void RearSpringUpgradeItemClicked() {
		DisplayUpgradeMenu("Rear Spring", UpgradeMenuGeneric);
	}
	
	
	/// <summary>
	/// These wrappers map the three option slots to Products.SelectItem numbers 1, 2 and 3.
	/// </summary>
	private void UpgradeItem1Selected () {
		UpgradeItemSelected(1);
	}
	private void UpgradeItem2Selected () {
		UpgradeItemSelected(2);
	}
	private void UpgradeItem3Selected () {
		UpgradeItemSelected(3);
	}
	
	private void UpgradeItemSelected (int Item) {
		Products.SelectItem(Item);
	}
	
	/// <summary>
	/// Hide and Show move the whole menu object to world y 100 and back to 1, keeping its x and z.
	/// </summary>
	public static void Hide() {
		Vector3 Temp = Instance.transform.position;
		Temp.y = 100f;
		Instance.transform.position = Temp;
	}
	
	public static void Show() {
		Vector3 Temp = Instance.transform.position;
		Temp.y = 1;
		Instance.transform.position = Temp;
	}
}
