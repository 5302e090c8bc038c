/*
 * Each frame, turns the chassis's driven-wheel RPM into motor RPM and passes it to EngineAudio as
 * a mix. In FixedUpdate, turns motor RPM, gear and accelerator into the chassis's motorTorque.
 */
using UnityEngine;

[RequireComponent(typeof(VehicleChassis))]
[RequireComponent(typeof(EngineAudio))]
public class VehicleEngine : MonoBehaviour
{
    public AnimationCurve torqueCurve;
    public AnimationCurve gearRatios;
    public int numberOfGears = 5;
    public float finalDriveRatio = 3.5f;
    public float minRPM = 1000f;
    public float maxRPM = 6000f;
    public int gearIndex;
    public float accelerator;

    public float motorRPM;
    
    
    VehicleChassis chassis;
    EngineAudio engineAudio;

    void Start()
    {
        chassis = GetComponent<VehicleChassis>();
        engineAudio = GetComponent<EngineAudio>();
    }

    void Update()
    {
        // Workout engine rpm - average of the wheels
        float rpm = chassis.wheelRPM;
        if (rpm<0)
        {
            rpm = 0.0f;
        }
        // Example: wheel RPM 200, final drive 3.5 and a gear curve value of 2 give 1000 + 1400 =
        // 2400, a mix of 0.28 between 1000 and 6000.
        motorRPM = minRPM + (rpm * finalDriveRatio * gearRatios.Evaluate(gearIndex));
        engineAudio.mix = Mathf.InverseLerp(minRPM, maxRPM, motorRPM);
    }

    void FixedUpdate()
    {
        float torque = torqueCurve.Evaluate(motorRPM) * gearRatios.Evaluate(gearIndex) * finalDriveRatio;
        chassis.motorTorque = torque * accelerator;

        if (chassis.motorTorque < -3000)
            chassis.motorTorque = -3000;
    }
}
