/*
 * Simulates a four-wheeled car on its Rigidbody, with indices 0 and 1 as front wheels and 2 and 3
 * as rear. Start builds one WheelCollider beside each wheel transform. Each Update splits
 * motorTorque over the driven wheels by drive and differential type, applies torque, brake and
 * steering to the colliders, places and spins the wheel meshes, and averages driven-wheel RPM into
 * wheelRPM for VehicleEngine. A crash check at the end of the frame can end the game once: brakes
 * on, controls off, wheels torn off, and a failure panel after the car stops.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
public class VehicleChassis : MonoBehaviour
{
    public enum DriveType {FWD /* front wheel drive */ , RWD /* rear wheel drive */ , AWD /* all wheel drive */ };
    /// <summary>
    /// Picked in SplitTorqueToDriveWheels: Locked halves an axle's torque, Slip gives more to the
    /// slower wheel and LimitedSlip gives more to the faster one.
    /// </summary>
    public enum DiffType {Slip, LimitedSlip, Locked };

    public DriveType driveType = DriveType.RWD;
    /// <summary>
    /// Fraction of torque sent to the front axle under AWD, with the rest going to the rear; 0.5
    /// splits evenly.
    /// </summary>
    public float frontBalanceForAWD = 0.5f;
    public float frontSuspensionDistance = 0.5f;
    public float frontSpring = 1900.0f;
    public float frontDamper = 100.0f;
    public float frontWheelMass = 10.0f;
    public float frontWheelRadius = 0.3f;
    public float frontWheelWidth = 0.3f;
    public float rearSuspensionDistance = 0.5f;
    public float rearSpring = 1900.0f;
    public float rearDamper = 100.0f;
    public float rearWheelMass = 10.0f;
    public float rearWheelRadius = 0.3f;
    public float rearWheelWidth = 0.3f;
    public float maxBrakePower = 2000;
    public Vector3 cog = Vector3.zero;
    /// <summary>
    /// Needs at least four entries. A wheel torn off in GameOver has its entry set to null.
    /// </summary>
    public Transform[] wheelTransforms;
    public DiffType diffType;
    public float motorTorque;
    /// <summary>
    /// Rebuilt from zero each Update as the mean RPM of the driven wheels. VehicleEngine turns it
    /// into motor RPM.
    /// </summary>
    public float wheelRPM;
    public float steerAngle;
    public float brake;
    /// <summary>
    /// Rigidbody speed times 3.6, set at the end of Update, so the dust roll reads the previous
    /// frame's value.
    /// </summary>
    public float wheelSpeed;

    // Gets assigned in the start method
    WheelCollider[] wheelColliders;
    float[] wheelSpeeds;
    float[] forwardSlip;
    float[] sidewaysSlip;
    /// <summary>
    /// Written only for driven wheels by the diff methods, so undriven wheels keep the 0 from Start
    /// unless driveType changes.
    /// </summary>
    float[] wheelTorque;
    
    // Time of last wheel touch to a surface
    float LastWheelTouch = 0;

    public static bool RestrictToX = true;


    // This is used in startup
    public void Start()
    {
        // Input
        wheelColliders = new WheelCollider[4];
        wheelSpeeds = new float[4];
        // Output
        forwardSlip = new float[4];
        sidewaysSlip = new float[4];
        wheelTorque = new float[4];

        // Instantiate & position the wheel colliders
        for (int i=0;i<4;i++)
        {
            // Create the object
            GameObject wc = new GameObject("Wheel Collider " + i.ToString());
            // Work out the local position of the wheel
            Vector3 locPos;
            if (i == 0 || i == 1)
            {
                // Each collider sits a full wheel width along local x from its wheel transform:
                // toward -x for even indices and +x for odd. A width of 0.3 puts wheel 0's
                // collider 0.3 toward -x.
                locPos = new Vector3(i%2==0 ? -frontWheelWidth:frontWheelWidth, 0.0f ,0.0f );
            }
            else
            {
                locPos = new Vector3(i%2==0 ? -rearWheelWidth : rearWheelWidth, 0.0f, 0.0f);
            }
            // Manage position and rotation
            wc.transform.position = wheelTransforms[i].position+transform.TransformDirection(locPos);
            wc.transform.rotation = wheelTransforms[i].rotation;
            // Parent
            wc.transform.parent=this.transform;
            // Set wheel collider
            WheelCollider wheelCollider = wheelColliders[i] = wc.AddComponent<WheelCollider>();

            // Add a sphere collider 0.1 radius
            SphereCollider sc = wc.AddComponent<SphereCollider>();
            sc.radius = 0.1f;

            // Set suspension characteristics
            JointSpring js = new JointSpring();

            if (i == 0 || i == 1)
            {
                wheelCollider.suspensionDistance = frontSuspensionDistance;
                js.spring = frontSpring;
                js.damper = frontDamper;
                wheelCollider.mass = frontWheelMass;
                wheelCollider.radius = frontWheelRadius;
            }
            else
            {
                wheelCollider.suspensionDistance = rearSuspensionDistance;
                js.spring = rearSpring;
                js.damper = rearDamper;
                wheelCollider.mass = rearWheelMass;
                wheelCollider.radius = rearWheelRadius;
            }

            wheelCollider.suspensionSpring = js;
        }

        // Set COG
        rigidbody.centerOfMass = cog;
    }

    float acceleration;
    int AmmountOfWheelsTouching;
    /// <summary>
    /// Torque about the world left axis, applied only while all four wheels are off the ground. It
    /// is set by VehicleControl's lean buttons.
    /// </summary>
    public float Lean;

    void CheckForCrash()
    {
        // Change in speed over the last frame, per fixed step or per frame, whichever is longer,
        // divided by 15. Example: dropping from 20 to 13 in a 0.02 s step gives -350 / 15 = -23.3,
        // which is below -20 and counts as a crash.
        acceleration = (rigidbody.velocity.magnitude - PreviousSpeed) / Mathf.Max(Time.deltaTime, Time.fixedDeltaTime);
        acceleration /= 15;

        PreviousSpeed = rigidbody.velocity.magnitude;

        bool Crash = false;

        float LastWheelTouchModifier = 0;
        // LastWheelTouch holds the Time.time of the last dust roll and is never reset. Once a roll
        // has happened after the first half second, each grounded wheel adds 10 of tolerance, so
        // with two wheels down the value must fall below -40.
        if (LastWheelTouch > 0.5f)
        {
            LastWheelTouchModifier = 10 * AmmountOfWheelsTouching;
        }

        if (acceleration + LastWheelTouchModifier < -20){ //-20 is 15f gravity and a crash tollerance px
            Crash = true;
        }

        // GameIsOver makes GameOver run at most once.
        if (Crash && !GameIsOver)
        {
            GameOver();
        }
    }

    float PreviousSpeed = 0;
    bool GameIsOver = false;


    // This sub is called if the style of wheel, tire, or suspension changes in the Start method
    public void UpdateConfiguration()
    {
        // Needs Start to have built the colliders. Reading the current spring keeps its fields
        // other than spring and damper.
        for (int i = 0; i < 4; i++)
        {
            // Set suspension characteristics
            WheelCollider wheelCollider = wheelColliders[i];
            JointSpring js = wheelCollider.suspensionSpring;

            if (i == 0 || i == 1)
            {
                wheelCollider.suspensionDistance = frontSuspensionDistance;
                js.spring = frontSpring;
                js.damper = frontDamper;
                wheelCollider.mass = frontWheelMass;
                wheelCollider.radius = frontWheelRadius;
            }
            else
            {
                wheelCollider.suspensionDistance = rearSuspensionDistance;
                js.spring = rearSpring;
                js.damper = rearDamper;
                wheelCollider.mass = rearWheelMass;
                wheelCollider.radius = rearWheelRadius;
            }

            wheelCollider.suspensionSpring = js;
        }
    }

    public void SetForwardFriction(int wheel, float stiffness)
    {
        // WheelFrictionCurve is a struct, so it is copied out, changed and assigned back for the
        // change to reach the collider.
        WheelFrictionCurve wfc = wheelColliders[wheel].forwardFriction;
        wfc.stiffness = stiffness;
        wheelColliders[wheel].forwardFriction = wfc;
    }

    public void SetSidewaysFriction(int wheel, float stiffness)
    {
        WheelFrictionCurve wfc = wheelColliders[wheel].sidewaysFriction;
        wfc.stiffness = stiffness;
        wheelColliders[wheel].sidewaysFriction = wfc;
    }


    IEnumerator ShowLevelControls()
    {
        // Polls every half second until speed is at most 1, then waits 2 more seconds before
        // deciding.
        while (rigidbody.velocity.magnitude > 1)
        {
            yield return new WaitForSeconds(0.5f);
        }
        
        yield return new WaitForSeconds(2f);
        if (!EndCollider.LevelCompleted)
        {
            GameObject.Find("HUD").GetComponent<Hud>().ShowLevelControls("Failed");
        }
    }

    void GameOver()
    {
        GameIsOver = true;
		// The crash sound's pitch is the current vehicle's speed over 10, so a speed of 15 gives
		// 1.5.
		GameEngine.PlaySoundPitch ("crashcollision", Vehicles.CurrentVehicleGO.rigidbody.velocity.magnitude / 10);

        rigidbody.constraints = RigidbodyConstraints.FreezePositionX;

        // VehicleEngine recomputes motorRPM from wheelRPM in its Update, so this zero holds only
        // until then.
        Vehicles.CurrentVehicleEngine.motorRPM = 0f;

        // Example: an acceleration of -23.3 gives (23.3 - 10) / 10 = 1.33, truncated to 1 wheel;
        // -50 or beyond reaches the cap of 4.
        int WheelsToBreak = (int)((Mathf.Abs(acceleration) - 10) / 10);
        if(WheelsToBreak > 4) {
            WheelsToBreak = 4;
        }

        brake = 1;

        VehicleControl vehicleControl = (VehicleControl)GetComponent(typeof(VehicleControl));
        vehicleControl.enabled = false;



        // Front wheels break first: one breaks wheel 0, two break both fronts and four break all.
        for (int i = 0; i <= WheelsToBreak - 1; i++)
        {
            GameObject wheelTransformGO = wheelTransforms[i].gameObject;
            // With the entry null, Update stops placing this mesh and leaves its RPM out of
            // wheelRPM, while its collider stays on the car.
            wheelTransforms[i] = null;

            // Child 0 gets a convex mesh collider so it can collide while driven by its own
            // Rigidbody.
            MeshCollider WheelColl = (MeshCollider)wheelTransformGO.transform.GetChild(0).gameObject.AddComponent("MeshCollider");
            WheelColl.convex = true;
            Rigidbody wheelBody = (Rigidbody)wheelTransformGO.AddComponent("Rigidbody");
            wheelBody.constraints = RigidbodyConstraints.FreezePositionX;
            wheelBody.mass = 10;
            // The upward push equals the last measured speed.
            wheelBody.AddForce(Vector3.up * PreviousSpeed);

            wheelTransformGO.transform.parent = null;
        }

        

        StartCoroutine(ShowLevelControls());
    }

    void Update()
    {

        if (WindSound)
        {
            WindSound.pitch = rigidbody.velocity.magnitude / 20;
        }


        wheelRPM = 0;

        // Fills wheelTorque before the loop hands it to the colliders.
        SplitTorqueToDriveWheels(motorTorque);

        // This count is checked at the last wheel, so lean and the tire-sound pause act only when
        // no wheel is grounded. A grounded wheel also clears Lean, so leaning needs a new press
        // after touchdown.
        AmmountOfWheelsTouching = 0;

        for (int i = 0; i < 4; i++)
        {
            Transform trans = wheelTransforms[i];
            WheelCollider collider = wheelColliders[i];

            WheelHit hit;
            // Default for a wheel in the air, so its mesh hangs at full suspension reach. On
            // contact it is replaced by the measured travel.
            float travel = i < 2 ? frontSuspensionDistance : rearSuspensionDistance;
            float width = i < 2 ? frontWheelWidth : rearWheelWidth;
            // Half a wheel width on the side the collider was offset to. Subtracting it sets the
            // mesh that far back from the collider.
            Vector3 wheelWidth = new Vector3(i%2==0? - width/2:width/2,0.0f,0.0f);
            Vector3 position = collider.transform.localPosition -wheelWidth;
            
            if (collider.GetGroundHit(out hit))
            {
                AmmountOfWheelsTouching ++;
                Lean = 0;

                // A float roll that passes with chance wheelSpeed/100 for each grounded wheel each
                // frame. At 20 the range is 0 to 5, so one roll in five passes; above 100 every
                // roll passes.
                if (wheelSpeed > 5 && Random.Range(0, 100 / wheelSpeed) < 1) /*Wheelspeed > 5, to kill of dust from dirbags and legodudes. adjust if neccesary depending on suspension.*/
                {
                    LastWheelTouch = Time.time;

                    if (EmitDust)
                    {
                        // The dust emitter is created once, on first need, and parented to the
                        // car.
                        if (!Dust)
                        {
                            GameObject dustcloud = Instantiate(DustPrefab, transform.position, Quaternion.identity) as GameObject;
                            dustcloud.transform.parent = transform;
                            Dust = dustcloud.GetComponent<ParticleEmitter>();
                        }

                        // Particles appear only on surfaces whose object name contains RoadDirt,
                        // though the sound below plays on any surface.
                        if (Dust && hit.collider.gameObject.name.Contains("RoadDirt"))
                        {
                            Dust.Emit(1);
                        }

                        if (!GameEngine.SoundIsPlaying("dustroadsound"))
                        {
						    // Pitch is 0.5 plus speed over 80, so a speed of 20 gives 0.75.
						    float pitchSound = 0.5f + (rigidbody.velocity.magnitude / 20) / 4;
						    GameEngine.PlaySound("dustroadsound",false,true,pitchSound);
                        }
                    }
                }


                // Distance from the collider centre to the contact point along the car's up axis,
                // minus that wheel's radius.
                travel = Vector3.Dot(collider.transform.position - hit.point, transform.up) - (i < 2 ? frontWheelRadius : rearWheelRadius);

                forwardSlip[i] = hit.forwardSlip;
                sidewaysSlip[i] = hit.sidewaysSlip;
            }



            // Checked at the last wheel, once every wheel has been counted.
            if (i == 3 && AmmountOfWheelsTouching == 0)
            {
                // A Lean of 5000 or -5000 from the buttons tips the airborne car about the world
                // left axis.
                rigidbody.AddTorque(Vector3.left * (Lean));
                if (rigidbody.velocity.magnitude > 10 || rigidbody.velocity.magnitude < 1)
                {
                    if (DirtRoadTireSound)
                    {
                        DirtRoadTireSound.Pause();
                    }
                }
            }

            position.y -= travel;

            if (trans)
            {
                trans.localPosition = position;
            }

            float rev_per_sec = collider.rpm / 60f;
            float deg_per_sec = rev_per_sec * 360;
            // Adds this frame's turn: 600 RPM is 10 rev/s or 3600 degrees/s, so a 0.02 s frame
            // adds 72 degrees, wrapped into 0 to 360.
            wheelSpeeds[i] = Mathf.Repeat(wheelSpeeds[i] + deg_per_sec * Time.deltaTime, 360);
            collider.motorTorque = wheelTorque[i];
            collider.brakeTorque = brake * maxBrakePower;
            
            if (trans)
            {
                if (i==0 || i==1 )
                {
                    trans.localRotation = Quaternion.Euler(wheelSpeeds[i],steerAngle, 0.0f);
                    collider.steerAngle = steerAngle;

                    // Each driven wheel adds its share of the mean: a quarter under AWD, or half
                    // of one axle otherwise.
                    if (driveType == DriveType.AWD) wheelRPM += collider.rpm/4;
                    if (driveType == DriveType.FWD) wheelRPM += collider.rpm/2 ;
                }
                else
                {
                    if (driveType == DriveType.AWD) wheelRPM += collider.rpm/4 ;
                    if (driveType == DriveType.RWD) wheelRPM += collider.rpm/2 ;  

                    trans.localRotation = Quaternion.Euler(wheelSpeeds[i], 0, 0.0f);
                }               
            }
        }
        // Speed times 60*60/1000 = 3.6, so 10 gives 36.
        wheelSpeed = rigidbody.velocity.magnitude / 1000 * 60 * 60;
        CheckForCrash();
    }
    
    public static bool EmitDust;
    public GameObject DustPrefab;
    ParticleEmitter Dust;
    public AudioSource DirtRoadTireSound;
    public AudioSource WindSound;
    

    void LockDiff(int a, int b, float torque)
    {
        // Locked: each wheel gets half, so 1000 becomes 500 and 500.
        wheelTorque[a] = torque / 2;
        wheelTorque[b] = torque / 2;
    }

    void SlipDiff(int a, int b, float torque)
    {
        float rpma = wheelColliders[a].rpm;
        float rpmb = wheelColliders[b].rpm;
        float rpm = rpma + rpmb;

        if (Mathf.Approximately(rpma, rpmb))  // RPM's are too similar, lock the diff
            LockDiff(a, b, torque);
        else
        {
            // Each wheel gets the other's share of the RPM total, so the slower one gets more
            // torque: 300 and 100 RPM give a 0.25 and b 0.75.
            wheelTorque[b] = torque * (rpma / rpm);
            wheelTorque[a] = torque * (rpmb / rpm);
        }
    }

    void LimitSlipDiff(int a, int b, float torque)
    {
        float rpma = wheelColliders[a].rpm;
        float rpmb = wheelColliders[b].rpm;
        float rpm = rpma + rpmb;

        if (Mathf.Approximately(rpma, rpmb))  // RPM's are too similar, lock the diff
            LockDiff(a, b, torque);
        else
        {
            // The faster wheel gets the larger share: 300 and 100 RPM give a 0.75 and b 0.25.
            wheelTorque[a] = torque * (rpma / rpm);
            wheelTorque[b] = torque * (rpmb / rpm);
        }
    }

    void SplitTorqueToDriveWheels(float torque)
    {
        // Note done by speed as per real diffs, but by RPM as that's all we have available
        switch (driveType)
        {
            case (DriveType.AWD):
                // AWD splits by axle first: 1000 with balance 0.5 sends 500 to the front and 500
                // to the rear, and each axle's torque is then split across its pair.
                if (diffType == DiffType.Locked)
                {
                    LockDiff(0, 1, torque * frontBalanceForAWD);
                    LockDiff(2, 3, torque * (1.0f - frontBalanceForAWD));
                }
                else if (diffType == DiffType.Slip)
                {
                    SlipDiff(0, 1, torque * frontBalanceForAWD);
                    SlipDiff(2, 3, torque * (1.0f - frontBalanceForAWD));
                }
                else if (diffType == DiffType.LimitedSlip)
                {
                    LimitSlipDiff(0, 1, torque * frontBalanceForAWD);
                    LimitSlipDiff(2, 3, torque * (1.0f - frontBalanceForAWD));
                }
                break;

            case (DriveType.FWD):
                if (diffType == DiffType.Locked)
                {
                    LockDiff(0, 1, torque);
                }
                else if (diffType == DiffType.Slip)
                {
                    SlipDiff(0, 1, torque);
                }
                else if (diffType == DiffType.LimitedSlip)
                {
                    LimitSlipDiff(0, 1, torque);
                }
                break;

            case (DriveType.RWD):
                if (diffType == DiffType.Locked)
                {
                    LockDiff(2, 3, torque);
                }
                else if (diffType == DiffType.Slip)
                {
                    SlipDiff(2, 3, torque);
                }
                else if (diffType == DiffType.LimitedSlip)
                {
                    LimitSlipDiff(2, 3, torque);
                }
                break;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
		GameEngine.PlaySoundPitch("wheelcollisionlight-" + (0.5f + collision.relativeVelocity.magnitude / 30));
		// Both sounds are keyed to the impact speed; the loud one's second value is -0.5 +
		// speed/30, so a speed of 30 gives 0.5.
		GameEngine.PlaySoundPitch("wheelcollisionloud-" + (0.5f + collision.relativeVelocity.magnitude / 30), -0.5f + collision.relativeVelocity.magnitude / 30);
    }
}
