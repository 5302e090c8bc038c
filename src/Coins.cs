/*
 * Keeps the player's coin balance in PlayerPrefs under "Coins" and shows it on this object's
 * SpriteText. Static members reach the scene instance through ThisGameObject, which Awake sets, so
 * a Coins object must have awoken before they are called. Purchase deducts only when the balance
 * covers the amount, while AddCoins stores the new total at once and then animates the label in a
 * coroutine. Both paths shake the label, and PreviousShakeComplete blocks overlapping shakes until
 * DoneShaking runs.
 */
using UnityEngine;
using System.Collections;

public class Coins : MonoBehaviour
{
	public static string DisplayPrefix = "T-Bucks: ";
	
	private static GameObject ThisGameObject;
	/// <summary>
	/// Cleared when a shake starts and set again by DoneShaking, which iTween calls through its
	/// oncomplete callback.
	/// </summary>
	private static bool PreviousShakeComplete = true;
	private static Coins instance;
	
	public static Coins Instance
	{
	    get 
		{
	        if (instance == null)
	        {
				instance = ThisGameObject.GetComponent<Coins>();
			}
			return instance;
	    }
	}
	
	void Awake()
	{
		ThisGameObject = gameObject;
	}
	
	// Use this for initialization
	void Start () 
	{
		// First time player is playing the game
		if(PlayerPrefs.GetInt("CoinsSetUp") != 1)
		{
			// Runs only until the "CoinsSetUp" flag below is saved, so later starts keep the
			// stored balance.
			int InitialCoins = int.Parse(GameEngine.GetSettingBlock("Initial Coins"));
			PlayerPrefs.SetInt("Coins", InitialCoins);
			PlayerPrefs.SetInt("CoinsSetUp", 1);
		}
		
		gameObject.GetComponent<SpriteText>().Text = DisplayPrefix + PlayerPrefs.GetInt("Coins");
	}
	
	public static bool Purchase(int Amount)
	{
		int Coins = PlayerPrefs.GetInt("Coins");
		if(Coins >= Amount)
		{
			GameEngine.PlaySoundPitch("kaching", 0.3f);
			Coins -= Amount;
			
			PlayerPrefs.SetInt("Coins", Coins);
			ThisGameObject.GetComponent<SpriteText>().Text = DisplayPrefix + Coins; 
			ShakeCoins();
			
			return true;
		}
		return false;
	}
	
	public static void ShakeCoins()
	{
		if(PreviousShakeComplete)
		{
			PreviousShakeComplete = false;
			iTween.ShakePosition(ThisGameObject,
				iTween.Hash(
					"amount", new Vector3(0.3f, 0.1f, 0f),
					"time", 0.1f,
					"islocal", true,
					"oncomplete", "DoneShaking"
				)
			);
		}
	}
	
	public static void AddCoin()
	{
		AddCoins(1);
	}
	
	public static void AddCoins(int NumberOfCoins)
	{
		Instance.StartCoroutine(AddCoinsIncrementally(NumberOfCoins));
	}
	
	static IEnumerator AddCoinsIncrementally(int NumberOfCoins)
	{
		int StartCoins = PlayerPrefs.GetInt("Coins");
		int TotalCoins = StartCoins + NumberOfCoins;
		
		// Set our coins straight away
		PlayerPrefs.SetInt("Coins", TotalCoins);
		
		SpriteText TextObject = ThisGameObject.GetComponent<SpriteText>();
		
		if(NumberOfCoins > 5) // Work out incremental or not
		{
			for(int i = 1; i <= 5; i++)
			{
				GameEngine.PlaySound("kaching", false, true, 0.5f + (i * 0.2f));
				// Integer division, e.g. NumberOfCoins 12 gives 12/5 = 2, so the label counts
				// start+2 up to start+10, and the line after the loop shows the full +12.
				int CurrentCoins = StartCoins + (i * (NumberOfCoins / 5));
				TextObject.Text = DisplayPrefix + CurrentCoins;
				yield return new WaitForSeconds(0.2f);
			}
		}
		else // Display straight off
		{
			GameEngine.PlaySoundPitch("kaching", 0.3f);
		}
		// The stored count, which a later AddCoins may already have raised.
		TextObject.Text = DisplayPrefix + PlayerPrefs.GetInt("Coins");
		
		if(PreviousShakeComplete)
		{
			PreviousShakeComplete = false;
			iTween.ShakePosition(ThisGameObject,
				iTween.Hash(
					"amount", new Vector3(0.3f, 0.1f, 0f),
					"time", 0.1f,
					"islocal", true,
					"oncomplete", "DoneShaking"
				)
			);
		}
	}
	
	void DoneShaking()
	{
		PreviousShakeComplete = true;
	}
}
