/*
 * Removes the GUIText on this object at start and records the object so the static Instance can
 * find the component.
 */
using UnityEngine;
using System.Collections.Generic;

public class MemoryManager : MonoBehaviour {
	private bool DisplayMW = true;
	
	private static GameObject ThisGameObject;
	private static int WarningCount = 0;
	
	public static List<GameObject> ObjectsToDestroy = new List<GameObject>();
	
	private static MemoryManager instance = null;
    /// <summary>
    /// Instance depends on Start having stored ThisGameObject, so read it only after Start.
    /// </summary>
    public static MemoryManager Instance {
        get {
            if(instance == null) {
                instance = ThisGameObject.GetComponent<MemoryManager>();
            }
            return instance;
        }
    }
	
	void Start () {
		Destroy(this.guiText);
		DisplayMW = false;
		ThisGameObject = gameObject;
	}	
		
	void StartAfterGameEngine(string Status) {
		if (GameEngine.GetSettingBlock("Debug Enabled") != "yes") {
		}
	}
	
	public void ReceivedMemoryWarning(string message) {
	}
}
