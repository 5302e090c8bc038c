/*
 * Shifts VehicleEngine's gear from motor RPM each frame: one gear down below changeDownRPM and one
 * up above changeUpRPM, clamped between 1 and numberOfGears, or held at -1 while reverse is set.
 * On each shift, if an exhaust emitter is assigned, it is turned on for one second.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(VehicleEngine))]
public class VehicleAutoTransmission : MonoBehaviour
{
    public bool reverse;
    public float changeDownRPM = 2100;
    public float changeUpRPM = 5500;
    public ParticleEmitter exhaust;
    VehicleEngine engine;
    
    void Start ()
    {
        engine = GetComponent<VehicleEngine>();
        engine.gearIndex = 1;
    }

    IEnumerator BlowSmoke()
    {
        exhaust.emit = true;
        yield return new WaitForSeconds(1.0f);
        exhaust.emit = false;
    }

    void Update ()
    {
        // Reverse gear
        if (reverse)
        {
            engine.gearIndex = -1;
        }
        else
        {
            int newGearIndex = engine.gearIndex;

            // Automatic gear shift
            if (engine.motorRPM < changeDownRPM && newGearIndex > 1 )
            {
                if (exhaust) StartCoroutine(BlowSmoke());
                newGearIndex--;
            }
            // Both checks can fire in the same frame only if changeDownRPM exceeds changeUpRPM,
            // and then they cancel.
            if (engine.motorRPM > changeUpRPM)
            {
                if (exhaust) StartCoroutine(BlowSmoke());
                newGearIndex++;
            }

            // Set gear index with clamped value; leaving reverse comes back to first gear
            engine.gearIndex = Mathf.Clamp(newGearIndex, 1, engine.numberOfGears);
        }
    }
}
