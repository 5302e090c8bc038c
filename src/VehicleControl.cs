/*
 * Wires four HUD buttons to the car. Go holds the accelerator at 1 and releases the brake. Stop
 * brakes while the car moves faster than 1.5 and otherwise reverses with accelerator -1. The lean
 * buttons set the chassis Lean to 5000 or -5000 while held, and releasing Go or Stop drops the
 * accelerator to 0.
 */
using UnityEngine;

public class VehicleControl : MonoBehaviour
{
    public float steeringRange = 15f;

    public AnimationCurve speedDampening;

    public static bool ReverseGear = false;
    
    UIButton GoButton;
    UIButton StopButton;
    UIButton LeanLeftButton;
    UIButton LeanRightButton;


    VehicleChassis chassis;
    VehicleEngine engine;

    void Start()
    {
        // Start needs HUD objects at these exact paths, each holding a UIButton.
        GoButton = GameObject.Find("HUD/GoButton").GetComponent<UIButton>();
        StopButton = GameObject.Find("HUD/StopButton").GetComponent<UIButton>();
        LeanLeftButton = GameObject.Find("HUD/leanleftButton").GetComponent<UIButton>();
        LeanRightButton = GameObject.Find("HUD/leanrightButton").GetComponent<UIButton>(); 

        chassis = GetComponent<VehicleChassis>();
        engine = GetComponent<VehicleEngine>();

        GoButton.AddInputDelegate(GoButtonDelegate);
        StopButton.AddInputDelegate(StopButtonDelegate);
        LeanLeftButton.AddInputDelegate(LeanLeftButtonDelegate);
        LeanRightButton.AddInputDelegate(LeanRightButtonDelegate);
    }

    void Update()
    {
    }

    void LeanRightButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            // Negative Lean tips the car the opposite way from the left button, and the chassis
            // applies it only while airborne.
            chassis.Lean = -5000f;
        }

        // The lean lasts while the button is held.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            chassis.Lean = 0;
        }
    }

    void LeanLeftButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            chassis.Lean = 5000f;
        }

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            chassis.Lean = 0;
        }
    }

    void GoButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            engine.accelerator = 1;
            chassis.brake = 0;
            Hud.HideHint();
            ReverseGear = false;
        }

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            engine.accelerator = 0;
        }
    }

    bool Moving;

    void StopButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            Hud.HideHint();
            engine.accelerator = 0;

            // The speed at the moment of the press decides, so after the car has stopped, pressing
            // Stop again backs it up.
            if (rigidbody.velocity.magnitude > 1.5f)
            {
                Moving = true;
            }
            else
            {
                Moving = false;
            }
                
            if (Moving)
            {
                chassis.brake = 1;
                ReverseGear = false;
            }
            else
            {
                chassis.brake = 0;
                // ReverseGear is static and is cleared by Go, or by Stop while the car is moving.
                ReverseGear = true;
                engine.accelerator = -1;
            }
        }

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            chassis.brake = 0;
            engine.accelerator = 0;
        }
    }
}
