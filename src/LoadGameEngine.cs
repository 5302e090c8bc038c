/*
 * Spawns the GameEngine prefab here unless an engine has already set GameEngine.Loaded, so
 * reloading a scene adds no second engine.
 */
using UnityEngine;

public class LoadGameEngine : MonoBehaviour {
	private static GameObject ThisGameObject;
	
	private static LoadGameEngine instance = null;
    public static LoadGameEngine Instance {
        get {
            if(instance == null) {
                instance = ThisGameObject.GetComponent<LoadGameEngine>();
            }
            return instance;
        }
    }
	public GameObject GameEnginePrefab;
	
	// Use this for initialization
	void Start () {
		// Instance reads this, so it must be set first.
		ThisGameObject = gameObject;
		
		if(!GameEngine.Loaded)
            Instantiate(Instance.GameEnginePrefab , Instance.transform.position, Quaternion.identity);
	}
}
