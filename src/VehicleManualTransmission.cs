/*
 * Steps VehicleEngine's gear with the bracket keys, ] up and [ down, clamped each frame between
 * -1, the reverse gear, and numberOfGears.
 */
using UnityEngine;

[RequireComponent(typeof(VehicleEngine))]
public class VehicleManualTransmission : MonoBehaviour
{
    VehicleEngine engine;

    void Start ()
    {
        engine = GetComponent<VehicleEngine>();
    }
	
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.RightBracket))
            engine.gearIndex++;

        if (Input.GetKeyDown(KeyCode.LeftBracket))
            engine.gearIndex--;

        engine.gearIndex = Mathf.Clamp(engine.gearIndex, -1, engine.numberOfGears);
    }
}
