/*
 * Turns the settings block "Level List" into Level records and keeps the player's level progress
 * in PlayerPrefs. GameEngine.Awake calls StartAfterGameEngine once settings are loaded. That
 * method appends one Level per line to the static LevelList, seeds default progress keys on the
 * first run, then reads back stars and unlock flags stored under keys such as "Level" + name +
 * "Star1". The remaining static methods work on CurrentLevel and CurrentLevelIndex, which must
 * stay in step, and write each change straight back to PlayerPrefs so it survives restarts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;

public class Level {
	public string LevelName;
	public string LevelDescription;
	public string LevelType;
	public bool Star1;
	public bool Star2;
	public bool Star3;
	public int Coins = 0;
	public float RequiredTimeToComplete;
	public float TimeToCompleteThisLevel;
	public bool Active;
	public bool EmitDust;
	public string Environment;
	
	public static Level CreateLevel()
	{
		return new Level();
	}
}

public class Levels : MonoBehaviour {
	public static List<Level> LevelList = new List<Level>();
	public static Level CurrentLevel;
	
	private static int CurrentLevelIndex;

	public static string LastLevelPlayed = string.Empty;

	
	/// <summary>
	/// Each line holds seven comma-separated columns: name, forced-active flag, description, type,
	/// dust flag, required time and environment. For example, "Hills,1,Intro,race,1,45.5,day" gives
	/// EmitDust true and RequiredTimeToComplete 45.5, parsed with the invariant culture so "." is
	/// always the decimal mark.
	/// </summary>
	public void StartAfterGameEngine(string Status) {
		string LevelList = GameEngine.GetSettingBlock("Level List");
		string[] Lines = Regex.Split(LevelList, "\n");
		
		bool First = true;
		
		foreach (string str in Lines) {
			Level TheLevelToCreate = Level.CreateLevel();
			
			string[] LevelItem = Regex.Split(str, ",");
			
			TheLevelToCreate.LevelName = LevelItem[0];
			TheLevelToCreate.LevelDescription = LevelItem[2];
			TheLevelToCreate.LevelType = LevelItem[3];
			if (LevelItem[4] == "1")
				TheLevelToCreate.EmitDust = true;
			
			TheLevelToCreate.RequiredTimeToComplete = float.Parse(LevelItem[5], CultureInfo.InvariantCulture);
			TheLevelToCreate.Environment = LevelItem[6];
			
			Levels.LevelList.Add(TheLevelToCreate);
			
			// Runs only before LevelsSetUp is set: stars reset to 0, the first line is unlocked
			// and every later one is locked.
			if (PlayerPrefs.GetInt("LevelsSetUp") != 1) {
				PlayerPrefs.SetInt("Level" + TheLevelToCreate.LevelName + "Stars", 0);
				if (First) {
					PlayerPrefs.SetInt("Level" + TheLevelToCreate.LevelName + "Active", 1);
					First = false;
				} else {
					PlayerPrefs.SetInt("Level" + TheLevelToCreate.LevelName + "Active", 0);
				}
			}
			
			if (PlayerPrefs.GetInt("Level" + TheLevelToCreate.LevelName + "Star1") == 1)
				TheLevelToCreate.Star1 = true;
			if (PlayerPrefs.GetInt("Level" + TheLevelToCreate.LevelName + "Star2") == 1)
				TheLevelToCreate.Star2 = true;
			if (PlayerPrefs.GetInt("Level" + TheLevelToCreate.LevelName + "Star3") == 1)
				TheLevelToCreate.Star3 = true;

			if (PlayerPrefs.GetInt("Level" + TheLevelToCreate.LevelName + "Active") == 1)
				TheLevelToCreate.Active = true;
			else
				TheLevelToCreate.Active = false;
	
			// When this block reads "yes", column 1 decides the unlock state, overriding the saved
			// flag for this run without writing it back.
			if (GameEngine.GetSettingBlock("Force Active Levels") == "yes") {
				if (LevelItem[1] == "1")
					TheLevelToCreate.Active = true;
				else
					TheLevelToCreate.Active = false;
			}

			// Runs on first setup only, so a saved index is kept.
			if (PlayerPrefs.GetInt("LevelsSetUp") != 1) {
				CurrentLevelIndex = 0;
				PlayerPrefs.SetInt("CurrentLevelIndex", CurrentLevelIndex);
			}
		}
		
		// Start-up selects the saved level, the first one on first setup.
		CurrentLevelIndex = PlayerPrefs.GetInt("CurrentLevelIndex");
		// The saved index must be below the number of lines in the list.
		CurrentLevel = Levels.LevelList[CurrentLevelIndex];
		
		if (PlayerPrefs.GetInt("LevelsSetUp") != 1)
			PlayerPrefs.SetInt("LevelsSetUp", 1);
	}
	
	public static bool NextLevelIsActive() {
		if ((CurrentLevelIndex + 1) < LevelList.Count)
			return LevelList[CurrentLevelIndex + 1].Active;
		else {
			Debug.Log("No More Levels");
			return false;
		}
	}
	
	/// <summary>
	/// Unlocks the following level in memory and in PlayerPrefs; at the last level nothing changes.
	/// </summary>
	public static void ActivateNextLevel() {
		if ((CurrentLevelIndex + 1) < LevelList.Count) {
			LevelList[CurrentLevelIndex + 1].Active = true;
			PlayerPrefs.SetInt("Level" + LevelList[CurrentLevelIndex + 1].LevelName + "Active", 1);
		}
	}
	
	/// <summary>
	/// Scans the whole list, so with duplicate names the last match wins; an unknown name leaves
	/// the current level unchanged but still saves its index.
	/// </summary>
	public static void SetCurrentLevel(string LevelName) {
		bool Found = false;
		for (int i = 0; i <= LevelList.Count -1; ++i) {
			if (LevelList[i].LevelName == LevelName) {
				CurrentLevel = LevelList[i];
				CurrentLevelIndex = i;
				Found = true;
			}
		}
		
		if (!Found)
			Debug.Log("Couldn't find level: " + LevelName);
		
		PlayerPrefs.SetInt("CurrentLevelIndex", CurrentLevelIndex);
	}
	
	public static string NextLevelName() {
		return LevelList[CurrentLevelIndex + 1].LevelName;
	}
	
	public static void SetStar1() {
		CurrentLevel.Star1 = true;
		PlayerPrefs.SetInt("Level" + CurrentLevel.LevelName + "Star1", 1);
	}
	
	public static void SetStar2() {
		CurrentLevel.Star2 = true;
		PlayerPrefs.SetInt("Level" + CurrentLevel.LevelName + "Star2", 1);
	}
	
	public static void SetStar3() {
		CurrentLevel.Star3 = true;
		PlayerPrefs.SetInt("Level" + CurrentLevel.LevelName + "Star3", 1);
	}
}
