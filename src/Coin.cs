/*
 * Collectible coin: it faces backwards on start, and its first trigger contact bumps the level and
 * saved counts, floats it up, then destroys it.
 */
using UnityEngine;

public class Coin : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		Vector3 newOrientation = transform.localEulerAngles;
		newOrientation.y = 180;
		transform.localEulerAngles = newOrientation;
	}
	
	/// <summary>
	/// Stops a second trigger contact, before destruction, from counting the coin twice.
	/// </summary>
	bool HasTriggered = false;
	void OnTriggerEnter(Collider other)
	{
		if(!HasTriggered)
		{
			HasTriggered = true;
			// We've got a coin!
			Levels.CurrentLevel.Coins++;
			Coins.AddCoin();
			
			iTween.MoveTo(gameObject, iTween.Hash(
				"y", transform.position.y + 5f,
				"time", 0.5f,
				"easetype", "easeOutSine",
				"islocal", true,
				"oncomplete", "DestroyMyself"
			));
			
			gameObject.tag = "Untagged";
		}
	}
	
	void DestroyMyself()
	{
		Destroy(gameObject);
	}
}
