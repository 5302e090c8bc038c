/*
 * Exposes a torque AnimationCurve as an Inspector-editable field on a GameObject.
 */
using UnityEngine;

public class SpareEngine : MonoBehaviour {
    public AnimationCurve torqueCurve;
}
