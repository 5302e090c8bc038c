/*
 * Runs the in-level HUD, sliding control buttons and a level-control panel in and out with iTween
 * and handling button presses. Start stores the GameObject behind the static Instance, brings in
 * the buttons with the hint and hides the panel. ShowLevelControls swaps the buttons for the panel
 * in a mode tested as "Pause", "Failed" or "LevelCompleted"; on completion it also awards stars,
 * and it always brakes the static Car. Resume reverses the swap and restarts TimeCounter, and the
 * other buttons leave the scene through AutoFade. Objects are deactivated only in iTween
 * onComplete callbacks aimed at ThisGameObject, after their slide-out ends.
 */
using System;
using UnityEngine;

public class Hud : MonoBehaviour {
	
	public GameObject GoButton;
	public GameObject StopButton;
	public GameObject LeanLeftButton;
	public GameObject LeanRightButton;
	public GameObject Hint;
	public GameObject PauseButton;
	public GameObject ResumeButton;
	public GameObject UpgradeButton;

	public GameObject GamePausedHeading;
	public GameObject GameFailedHeading;
	public GameObject LevelCompletedHeading;
	
	public GameObject StarsBackground;
	public GameObject LevelControlBackground;
	public GameObject StarPrefab;
	
	public GameObject QuitButton;
	public GameObject RetryButton;
	public GameObject NextButton;
	public GameObject NotNowButton;
	public GameObject YesButton;
	
	public GameObject AllLevelsCompleted;
	
	/// <summary>
	/// Must be set before ShowLevelControls, which reads its VehicleChassis; LevelGameEngine.Start
	/// sets it after spawning the vehicle.
	/// </summary>
	public static GameObject Car = null;
	
	/// <summary>
	/// Lazily caches the Hud component of ThisGameObject, which Start assigns; before any Start has
	/// run, ThisGameObject is null and the getter throws. The == null test uses Unity's overloaded
	/// equality, so a Hud destroyed by a scene load is fetched again from the newer ThisGameObject.
	/// </summary>
	public static Hud Instance
    {
        get
        {
            if(instance == null)
            {
                instance = ThisGameObject.GetComponent<Hud>();
            }
            return instance;
        }
    }
	
	static GameObject ThisGameObject;
	static Boolean ShowingLevelControls = false;
	static Hud instance;
	
	// Use this for initialization
	void Start () {
		ThisGameObject = this.gameObject;
		BringInButtons(true);	
		DisableLevelControl();
	}
	
	/// <summary>
	/// Stops any tween on Hint first so this slide-down does not compete with a slide-in;
	/// DisableHint deactivates Hint once the move ends.
	/// </summary>
	public static void HideHint () {
		iTween.Stop(Instance.Hint);
		iTween.MoveTo(Instance.Hint, iTween.Hash("y", -150f, "time", 0.3f, "easetype", "easeOutSine", "islocal", true, "onComplete", "DisableHint",  "onCompleteTarget", ThisGameObject));
	}
	
	void DisableHint () {
		Instance.Hint.SetActive(false);
	}
	
	/// <summary>
	/// Staggered delays bring the buttons in: Go at once, Stop after 0.3 s, both lean buttons after
	/// 1 s (lasting 1.5 s), Pause at 2 s, and the Hint, if shown, from 1.5 s to 3.5 s.
	/// </summary>
	void BringInButtons (Boolean ShowHint) {
		
		GoButton.SetActive(true);
		iTween.MoveTo(GoButton, iTween.Hash("y", -156.4f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		
		StopButton.SetActive(true);
		iTween.MoveTo(StopButton, iTween.Hash("y", -157f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 0.3f));
		
		LeanLeftButton.SetActive(true);
		iTween.MoveTo(LeanLeftButton, iTween.Hash("y", -157f, "time", 1.5f, "easetype", "easeOutSine", "islocal", true, "delay", 1f));
		
		LeanRightButton.SetActive(true);
		iTween.MoveTo(LeanRightButton, iTween.Hash("y", -157f, "time", 1.5f, "easetype", "easeOutSine", "islocal", true, "delay", 1f));
		
		if (ShowHint) {
			Hint.SetActive(true);
			iTween.MoveTo(Hint, iTween.Hash("y", -154.7f, "time", 2f, "easetype", "easeOutSine", "islocal", true, "delay", 1.5f));
		}
		
		PauseButton.SetActive(true);
		iTween.MoveTo(PauseButton, iTween.Hash("y", -152f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 2f));
		
	}
	
	void TakeOutButtons () {
		
		// Stops the tweens still bringing the buttons in, so that a pause soon after the start
		// does not bring them back.
		iTween.Stop(GoButton);
		iTween.Stop(StopButton);
		iTween.Stop(LeanLeftButton);
		iTween.Stop(LeanRightButton);
		iTween.Stop(Hint);
		iTween.Stop(PauseButton);
		iTween.MoveTo(GoButton, iTween.Hash("y", -151f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(StopButton, iTween.Hash("y", -151f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(LeanLeftButton, iTween.Hash("y", -151f, "time", 1.5f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(LeanRightButton, iTween.Hash("y", -151f, "time", 1.5f, "easetype", "easeOutSine", "islocal", true));
		// Only the Hint tween carries the callback; it is the longest at 2 seconds, so
		// DisableButtons runs after every button has left. A hidden Hint is made active again, or
		// its tween would never run.
		Hint.SetActive(true);
		iTween.MoveTo(Hint, iTween.Hash("y", -150f, "time", 2f, "easetype", "easeOutSine", "islocal", true, "onComplete", "DisableButtons",  "onCompleteTarget", ThisGameObject));
		iTween.MoveTo(PauseButton, iTween.Hash("y", -151f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		
	}
	
	/// <summary>
	/// Reached through the Hint tween's onComplete in TakeOutButtons.
	/// </summary>
	void DisableButtons () {
		GoButton.SetActive(false);
		StopButton.SetActive(false);
		LeanLeftButton.SetActive(false);
		LeanRightButton.SetActive(false);
		Hint.SetActive(false);
		PauseButton.SetActive(false);
	}

	/// <summary>
	/// Activates the whole panel hierarchy (the parent of LevelControlBackground), then slides in
	/// the mode-specific pieces, followed by the pieces common to all modes. An unrecognised Mode
	/// still shows the background, the stars strip, Quit, Retry and Upgrade.
	/// </summary>
	void BringInLevelControl (String Mode) {
		GameEngine.SetActiveRecursively(LevelControlBackground.transform.parent , true);
		iTween.MoveTo(LevelControlBackground, iTween.Hash("y", 7.45f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		
		if (Mode == "LevelCompleted") {
			iTween.MoveTo(LevelCompletedHeading, iTween.Hash("y", 9.74f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 0.3f));
			
			// ActivateNextLevel is called before NextLevelIsActive is tested, and that result
			// picks between the Next button with applause and the all-levels banner with its own
			// sound.
			Levels.ActivateNextLevel ();
			
			if (Levels.NextLevelIsActive()) {
				iTween.MoveTo(NextButton, iTween.Hash("y", 5.43f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 1.5f));	
				GameEngine.PlaySound("Applause");
			}
			else {
				iTween.MoveTo(AllLevelsCompleted, iTween.Hash("y", 8.7f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 1.5f));
				GameEngine.PlaySound("AllLevelsCompleted");
			}
			
			// Star 1 is given on any completion. Star 2 is given only when no active GameObject
			// tagged Coin is left. Star 3 is given only when the level time is strictly below the
			// required time, so an equal time earns nothing. Each star is a StarPrefab instance
			// parented to StarsBackground at a fixed local slot.
			Levels.SetStar1 ();
			
			// Star 1
			GameObject Star1 = Instantiate(StarPrefab) as GameObject;
			Star1.transform.parent = StarsBackground.transform;
			Star1.transform.localPosition = new Vector3(-1.359191f, -0.1899414f, -0.1f);
			
			// Star 2
			GameObject[] Coins = GameObject.FindGameObjectsWithTag("Coin");
			if (Coins.Length == 0) {
				
				Levels.SetStar2 ();
				
				GameObject Star2 = Instantiate(StarPrefab) as GameObject;
				Star2.transform.parent = StarsBackground.transform;
				Star2.transform.localPosition = new Vector3(-0.1076255f, -0.114563f, -0.1f);
			}
			
			if (Levels.CurrentLevel.TimeToCompleteThisLevel < Levels.CurrentLevel.RequiredTimeToComplete) {
				
				Levels.SetStar3 ();
			
				GameObject Star3 = Instantiate(StarPrefab) as GameObject;
				Star3.transform.parent = StarsBackground.transform;
				Star3.transform.localPosition = new Vector3(1.219335f, -0.114563f, -0.1f);
			}
		}

		if (Mode == "Pause") {
			iTween.MoveTo(GamePausedHeading, iTween.Hash("y", 9.76f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 0.3f));
			if (Levels.NextLevelIsActive()) {
				NextButton.SetActive(true);
				iTween.MoveTo(NextButton, iTween.Hash("y", 5.43f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 1.5f));	
			}
		}
		
		if (Mode == "Failed") {
			iTween.MoveTo(GameFailedHeading, iTween.Hash("y", 9.76f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 0.3f));
			
			// In Failed mode the NotNow and Yes buttons are placed at y = -10 at once, without a
			// tween.
			Vector3 NotNowPosition = NotNowButton.transform.localPosition;
			NotNowPosition.y = -10;
			NotNowButton.transform.localPosition = NotNowPosition;
			
			Vector3 YesPosition = YesButton.transform.localPosition;
			YesPosition.y = -10;
			YesButton.transform.localPosition = YesPosition;
			
			if (Levels.NextLevelIsActive()) {
				iTween.MoveTo(NextButton, iTween.Hash("y", 5.43f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 1.5f));
			}
		}
		
		iTween.MoveTo(StarsBackground, iTween.Hash("y", 7.88f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 0.3f));
		iTween.MoveTo(QuitButton, iTween.Hash("y", 5.45f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 1f));
		iTween.MoveTo(RetryButton, iTween.Hash("y", 5.42f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 1.25f));
		// Resume appears only in Pause mode, at the same y = -152 that BringInButtons gives the
		// Pause button.
		if (Mode == "Pause") iTween.MoveTo(ResumeButton, iTween.Hash("y", -152f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 2f));
		// This is the only piece here moved on both x and y.
		iTween.MoveTo(UpgradeButton, iTween.Hash("y", -154.5155f, "x", 3.122618f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "delay", 2f));
		
	}
	
	/// <summary>
	/// Every tween here lasts 0.5 s with no delay, so the ResumeButton tween's onComplete fires as
	/// the others finish, and DisableLevelControl then deactivates the panel hierarchy.
	/// </summary>
	void TakeOutLevelControl () {
		iTween.MoveTo(LevelControlBackground, iTween.Hash("y", 1.56f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(LevelCompletedHeading , iTween.Hash("y", 4.18f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(GamePausedHeading     , iTween.Hash("y", 4.17f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(GameFailedHeading     , iTween.Hash("y", 4.17f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(StarsBackground       , iTween.Hash("y", 2.55f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(QuitButton            , iTween.Hash("y", 3.28f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(RetryButton           , iTween.Hash("y", 3.56f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(NextButton            , iTween.Hash("y", 3.6f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true));
		iTween.MoveTo(ResumeButton          , iTween.Hash("y", -151f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "onComplete", "DisableLevelControl",  "onCompleteTarget", ThisGameObject));
	}
	
	void DisableLevelControl () {
		GameEngine.SetActiveRecursively(LevelControlBackground.transform.parent, false);
	}
	
	/// <summary>
	/// Opens the panel in Pause mode and stops the level timer; ResumeButtonPressed undoes both.
	/// </summary>
	void PauseButtonPressed () {
		PromptForUpgrade ();
		
		TimeCounter.PauseCounter ();
	}
	
	void PromptForUpgrade () {
		ShowLevelControls ("Pause");
	}
	
	void YesButtonPressed () {
		Upgrade ();
	}
	
	/// <summary>
	/// Slides UpgradeButton down and deactivates its hierarchy once the move ends, then shows the
	/// pause panel again through ShowLevelControls.
	/// </summary>
	void NotNowButtonPressed () {
		iTween.MoveTo(UpgradeButton, iTween.Hash("y", -158.9782f, "time", 0.5f, "easetype", "easeOutSine", "islocal", true, "onComplete", "DisableNotNowButton",  "onCompleteTarget", ThisGameObject));
		
		ShowLevelControls ("Pause");
	}
	
	void DisableNotNowButton () {
		GameEngine.SetActiveRecursively( UpgradeButton.transform, false);
	}
	
	/// <summary>
	/// Requires Car to be set and to carry a VehicleChassis, or the brake line throws.
	/// </summary>
	public void ShowLevelControls (String Mode) {
		ShowingLevelControls = true;
		TakeOutButtons();
		BringInLevelControl( Mode);

		VehicleChassis Chassis = Car.GetComponent<VehicleChassis > ();
		Chassis.brake = 1;
	}

	/// <summary>
	/// BringInButtons(false) returns the buttons without the Hint.
	/// </summary>
	void ResumeButtonPressed () {
		TakeOutLevelControl();
		BringInButtons( false);
	
		TimeCounter.StartCounter();
		ShowingLevelControls = false;
	}
	
	void QuitButtonPressed () {
		AutoFade.LoadLevel("Menu",1,1,Color.black);
	}
	
	void RetryButtonPressed () {
		AutoFade.LoadLevel (Application.loadedLevelName, 1, 1, Color.black);
		
		ShowingLevelControls = false;
	}
	
	void UpgradeButtonPressed () {
		Upgrade ();
	}
	
	/// <summary>
	/// The flag is written to PlayerPrefs, which persist, so it survives the scene change to Menu.
	/// </summary>
	void Upgrade () {
		PlayerPrefs.SetInt("SkipToUpgrade", 1);
		AutoFade.LoadLevel ("Menu", 1, 1, Color.black);
	}
	
	/// <summary>
	/// Marks the next level as current before loading it; the scene name is "Level" plus that name,
	/// so a name "3" loads "Level3".
	/// </summary>
	void NextButtonPressed () {
		String NextLevel = Levels.NextLevelName ();
		
		Levels.SetCurrentLevel (NextLevel);
		
		AutoFade.LoadLevel ("Level" + NextLevel, 1, 1, Color.black);
	}
	
	public static void DisplayCoins () {

	}
}
