using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;

public class GameEngine : MonoBehaviour {
	public delegate IEnumerator DisplayClientMessageFunction(string Title, string MessageToDisplay, bool ShowButton);
	public static DisplayClientMessageFunction DisplayClientMessageFunctions;
	
	public static event Action<string> GameEngineReady;

	private static GameObject ThisGameObject;
	string GameName;
	
	public static float FXVolume;
	public static float MusicVolume; 
	public TextAsset GameSettingsText;
	AudioSource Music;
	public static string GameSettings;
	
	public static bool Loaded = false;
	
	public bool ResetGameOnStart = false;
	public bool DebugMode = false;
	
	private static GameEngine instance = null;
    public static GameEngine Instance {
        get {
            if(instance == null) {
                instance = ThisGameObject.GetComponent<GameEngine>();
            }
            return instance;
        }
    }

	public static void CancelClientMessage() {
		#if UNITY_ANDROID
			EtceteraAndroid.hideProgressDialog();		
		#elif UNITY_IPHONE
			EtceteraBinding.hideProgressDialog();
		#endif
	}
	
	// Displays a message to user (via message or progress dialog)
	public static void DisplayClientMessage(string Title, string MessageToDisplay, bool CloseButton) {
		CancelClientMessage();
		
		Debug.Log(Title + " - " + MessageToDisplay);
		
		if (DisplayClientMessageFunctions != null) {
			Instance.StartCoroutine(DisplayClientMessageFunctions(Title, MessageToDisplay, CloseButton));
		} else {
			#if UNITY_ANDROID
			if (CloseButton == false) 
				EtceteraAndroid.showProgressDialog(MessageToDisplay, "Please Wait.."); 
			else
				EtceteraAndroid.showAlert(Title, MessageToDisplay, "OK"); 
			#elif UNITY_IPHONE
			if (CloseButton == false)
				EtceteraBinding.showProgressDialog(MessageToDisplay); 
			else
				EtceteraBinding.showAlert(Title, MessageToDisplay, "OK");
			#endif
		}
	}

	
	public static string GetSettingBlock(string BlockName) {
		int StartPosition;
		int EndPosition;
		int StartPositionLength;
		string Start = "#" + BlockName + " Start#\n";
		string End = "#" + BlockName + " End#";
		StartPosition = GameSettings.IndexOf(Start);
		EndPosition = GameSettings.IndexOf(End) - 1;
		StartPositionLength = StartPosition + Start.Length;
		return GameSettings.Substring(StartPositionLength, (EndPosition-StartPositionLength));
	}
	
	public static string GetSettingField(string Setting, string Name, string Field) {
		int Index = 0;
		string[] Row;
		
		string Fields = GetSettingBlock(Setting + " Fields");
		string[] Headers = Regex.Split(Fields, ",");
		
		
		for(int i = 0; i <= Headers.Length -1; ++i) {
			if (Headers[i] == Field) Index = i;
		}
		
		string Settings = GetSettingBlock(Setting);
		string[] Lines = Regex.Split(Settings, "\n");
		
		for (int LineIndex = 0; LineIndex < Lines.Length; ++LineIndex) {
			Row = Regex.Split(Lines[LineIndex], ",");
			if (Name == Row[0]) return Row[Index];
		}
		
		return "Not Found";
	}
	
	void Awake() {
		ThisGameObject = gameObject;
		
		GameSettings = GameSettingsText.text;
		
		string GameVersion = GetSettingBlock("Game Version");
		
		if (GameVersion != PlayerPrefs.GetString("Game Version")) {
			Debug.Log("Game version changed from " + PlayerPrefs.GetString("Game Version") + " to " + GameVersion + " - Resseting game variables.");
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString("Game Version", GameVersion);
		}
			
		if (ResetGameOnStart) {
			ResetGame();
			PlayerPrefs.SetString("Game Version", GameVersion);
			return;
		}
		
		Loaded = true;
		Application.targetFrameRate = 60;
		
		GameName = GetSettingBlock("App Name");
		
		DontDestroyOnLoad (this);
			
		if (PlayerPrefs.GetInt("MusicVolumeAjusted") == 0) {
			PlayerPrefs.SetFloat("FXVolume", 1);
			PlayerPrefs.SetFloat("MusicVolume", 1);
			PlayerPrefs.SetInt("MusicVolumeAjusted", 1);
		}
		
		FXVolume = PlayerPrefs.GetFloat("FXVolume");
		MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
		
		RateThisApp();
		
		// Notify GameEngine is ready for use
		if (GameEngineReady != null)
			GameEngineReady("Done");
		
		// If levels are used, Start levels 
		if (gameObject.GetComponent<Levels>() != null)
			gameObject.GetComponent<Levels>().StartAfterGameEngine(string.Empty);
			
		// If vehicles are used, Start vehicles 
		if (gameObject.GetComponent<Vehicles>() != null)
			gameObject.GetComponent<Vehicles>().StartAfterGameEngine(string.Empty);
	}
	
	void RateThisApp() {
		int TimesPlayed = PlayerPrefs.GetInt("GameOpenedNumberOfTimes");
		PlayerPrefs.SetInt("GameOpenedNumberOfTimes", TimesPlayed+1);
		
		EtceteraAndroid.askForReview(10, 48, 48, "Rate  " + GameName, "If you enjoy using " + GameName + ", would you mind taking a moment to rate it? It won't take more than a minute. Thanks for your support!", false);
	}

	void OnApplicationPause(bool pause) {
	}
	
	public static void AdjustMusicVolume(float Volume) {
		GameObject MusicObject = GameObject.Find("Sounds/Music");
		AudioSource Sound = MusicObject.GetComponent<AudioSource>();
		Debug.Log(Volume);
		Sound.volume = Volume;
		MusicVolume = Volume;	
		PlayerPrefs.SetFloat("MusicVolume", MusicVolume);
	}
	
	public static void AdjustFXVolume(float Volume) {
		FXVolume = Volume;
		PlayerPrefs.SetFloat("FXVolume", FXVolume);	
	}
	
	public static void PlaySoundPitch(string SoundToPlay) {
		PlaySoundPitch(SoundToPlay, 1);
	}

	public static void PlaySoundPitch(string SoundToPlay, float Volume) {
		if (SoundToPlay.Contains("-")) {
			string[] SplitString = SoundToPlay.Split("-"[0]);
			GameObject MainCamera = Camera.main.gameObject;
			Transform SoundObject = MainCamera.transform.Find("Sounds/" + SplitString[0]);
			if (SoundObject) {
				AudioSource Sound = SoundObject.GetComponent<AudioSource>();
				Sound.pitch = float.Parse(SplitString[1], CultureInfo.InvariantCulture);
				Sound.volume = FXVolume * Volume;
				Sound.Play();
			}
		} else {
			PlaySound(SoundToPlay, true, Volume);
		}
	}
	
	public static void PlaySound(string SoundToPlay, float Volume) {
		PlaySound(SoundToPlay, false, Volume);
	}
	
	public static void PlaySound(string SoundToPlay) {
		PlaySound(SoundToPlay, false, 1);
	}
	
	void ResetGame() {
		PlayerPrefs.DeleteAll();
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	public static void PlaySound(string SoundToPlay, bool RandomPitch, float Volume) {
		PlaySound(SoundToPlay, RandomPitch, false, 1, Volume);
	}
	
	public static bool SoundIsPlaying(string SoundToPlay) {
		Transform SoundObject = Camera.main.gameObject.transform.Find("Sounds/" + SoundToPlay);
		if (SoundObject) {
			AudioSource Sound = SoundObject.GetComponent<AudioSource>();
			if (Sound) {
				return Sound.isPlaying;
			}
		}
		return false;
	}
	
	public static void PlaySound(string SoundToPlay, bool RandomPitch, bool FixedPitch, float pitch, float Volume = 1) {
		GameObject MainCamera = Camera.main.gameObject;
		Transform SoundObject = MainCamera.transform.Find("Sounds/" + SoundToPlay);
		if (SoundObject) {
			AudioSource Sound = SoundObject.GetComponent<AudioSource>();
			if (FixedPitch)
				Sound.pitch = pitch;
			else if(RandomPitch)
				Sound.pitch = UnityEngine.Random.Range(0.8f,1.2f);
			else
				Sound.pitch = 1f;
			Sound.volume = FXVolume * Volume;
			Sound.Play();
		} else {
			Debug.Log("Couldn't find sound: " + SoundToPlay);
		}
	}
	
	public static void SetActiveRecursively(Transform Parent, bool State) {
		foreach (Transform Child in Parent) {
			Child.gameObject.SetActive(State);
			SetActiveRecursively(Child, State);
		}
 
		Parent.gameObject.SetActive(State);
	}
	
	public static void SetRendererRecursively(Transform Parent, bool State) {
		foreach (Transform Child in Parent) {
			Child.gameObject.renderer.enabled = State;
			SetRendererRecursively(Child, State);
		}
	}
	
	public static void StopSound(string SoundToStop) {
		GameObject TheSound = GameObject.Find("Sounds/" + SoundToStop);
		TheSound.GetComponent<AudioSource>().Stop();
	}
	
	void Update() {
		
	}
}
