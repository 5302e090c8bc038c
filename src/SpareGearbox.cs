/*
 * Exposes a gear-ratio AnimationCurve as an Inspector-editable field on a GameObject.
 */
using UnityEngine;

public class SpareGearbox : MonoBehaviour {
    public AnimationCurve gearRatios;
}
