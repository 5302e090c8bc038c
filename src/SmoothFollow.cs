using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public static Rigidbody Car;
    public static Transform target;
    public static bool ShouldFollow;
    public float Height = 5.0f;
    public float smooth = 5.0f;

    void Update()
    {
        if (!ShouldFollow) return;
        transform.LookAt(target); //Turn/ rotate the camera to point to the car object

        Vector3 v = transform.eulerAngles;
        v.z = 0.0f;
        // Only the roll is eased toward zero. Pitch and yaw keep the LookAt result.
        transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, v, Time.deltaTime * smooth); //roll the camera angle to 0 smoothly
        float carspeed = Car.velocity.magnitude;

        Vector3 p = transform.localPosition;
        // The camera moves further out as speed rises. At 10 units/s, x = 10.
        p.x = (5.0f + carspeed / 2.0f); //set the x position so that the faster the car goes, the more away the camera will be.
        p.z = Car.transform.position.z; // the camera follows the pos of the car
        p.y = Car.transform.position.y+Height;

        transform.position = Vector3.Lerp(transform.position, p, Time.deltaTime * smooth); //Smoothly move the camera to follow the car
    }

}
