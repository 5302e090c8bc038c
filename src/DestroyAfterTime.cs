/*
 * Destroys its game object DestroyTime seconds after Start, using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class DestroyAfterTime : MonoBehaviour 
{
	public float DestroyTime = 1.0f;
	
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(DestroyAfterSomeTime());
	}
	
	private IEnumerator DestroyAfterSomeTime()
	{
		yield return new WaitForSeconds(DestroyTime);
		Destroy(gameObject);
	}
}
