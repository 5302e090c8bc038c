using UnityEngine;

/// <summary>
/// 锁定旋转
/// </summary>
public class LockRotation : MonoBehaviour {
    /// <summary>
    /// 角度
    /// </summary>
	public float Angle = 170;
    void Update()
    {
        Vector3 euler = transform.eulerAngles;
        euler.y = Angle;
        // Euler angles are copied out, so the change only applies once reassigned.
        transform.eulerAngles = euler;
    }
}
