using UnityEngine;

public class MouseOrbit : MonoBehaviour
{
    public Transform target;
    public float distance = 0.0f;
    public float cameraSpeed = 3.0f;
    public float minHeight = -10.0f;
    public float maxHeight = 10.0f;

    public float zoomSpeed = 3.0f;
    public float transformSpeed = 4.0f; //Speed the camera pans and zooms. Set this to a lower value if the movements are too jerky, or set to something like 10 or 200 to make it movements appear instant.

    public bool enableOrbit = true;

    private float height = 0.0f;
    private float xAngle = 0.0f;
    private float heading = 0f;
    private float delta ;

    public float DeltaHeading {
        get {
            return delta;
        }
    }

    public float Heading {
        get {
            return heading;
        }
    }

    /// <summary>
    /// Runs once a frame, so each frame's mouse and scroll deltas are applied once.
    /// </summary>
    void Update()
    {
        if (enableOrbit)
        {
            xAngle += Input.GetAxis("Mouse X") * 2;
            // Height is clamped to [minHeight, maxHeight] and added above the orbit point.
            height = Mathf.Clamp(height - Input.GetAxis("Mouse Y"), minHeight, maxHeight);
        }

        distance -= Input.GetAxis("Mouse ScrollWheel") * zoomSpeed;

        Quaternion rotation = Quaternion.Euler(0, xAngle, 0);
        Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

        transform.position = Vector3.Lerp(transform.position, position + Vector3.up * height, Time.smoothDeltaTime * transformSpeed);
        Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);
        // Rotation eases twice as fast as position.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.smoothDeltaTime * transformSpeed * 2);
    
        heading = transform.rotation.eulerAngles.y;
        // Signed angle in (-180, 180] from the target's yaw to the camera's heading. For a target
        // at 350 and a heading of 10, this gives 20.
        delta = Mathf.DeltaAngle(target.eulerAngles.y, heading);
    }
}
