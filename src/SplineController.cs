using UnityEngine;
using System.Collections;

/// <summary>
/// Carries this object through the child nodes of SplineRoot, in order, along a smooth curve, over
/// Duration seconds. It faces by OrientationMode (NODE: the nodes' rotations; TANGENT: along the
/// path) and goes once or loops by WrapMode.
/// </summary>
public class SplineController : MonoBehaviour {
	public GameObject SplineRoot;
	public float Duration = 10;
	public eOrientationMode OrientationMode = eOrientationMode.NODE;
	public eWrapMode WrapMode = eWrapMode.ONCE;
	
	public void StartSpline() {
		Transform[] Nodes = new Transform[SplineRoot.transform.childCount];
		for (int i = 0; i < Nodes.Length; i++) {
			Nodes[i] = SplineRoot.transform.GetChild(i);
		}
		StartCoroutine(FollowSpline(Nodes));
	}
	
	IEnumerator FollowSpline(Transform[] Nodes) {
		float Elapsed = 0;
		while (true) {
			Elapsed += Time.deltaTime;
			if (Elapsed >= Duration && WrapMode == eWrapMode.ONCE) {
				Place(Nodes, 1);
				yield break;
			}
			Place(Nodes, Mathf.Repeat(Elapsed, Duration) / Duration);
			yield return null;
		}
	}
	
	void Place(Transform[] Nodes, float Progress) {
		int Segments = Nodes.Length - 1;
		int Segment = Mathf.Min(Mathf.FloorToInt(Progress * Segments), Segments - 1);
		float T = Progress * Segments - Segment;
		
		Vector3 P0 = Nodes[Mathf.Clamp(Segment - 1, 0, Segments)].position;
		Vector3 P1 = Nodes[Segment].position;
		Vector3 P2 = Nodes[Segment + 1].position;
		Vector3 P3 = Nodes[Mathf.Clamp(Segment + 2, 0, Segments)].position;
		
		// Catmull-Rom: passes through every node.
		transform.position = 0.5f * (2 * P1 + (P2 - P0) * T + (2 * P0 - 5 * P1 + 4 * P2 - P3) * T * T + (3 * P1 - P0 - 3 * P2 + P3) * T * T * T);
		
		if (OrientationMode == eOrientationMode.NODE) {
			transform.rotation = Quaternion.Slerp(Nodes[Segment].rotation, Nodes[Segment + 1].rotation, T);
		} else {
			Vector3 Tangent = 0.5f * ((P2 - P0) + 2 * (2 * P0 - 5 * P1 + 4 * P2 - P3) * T + 3 * (3 * P1 - P0 - 3 * P2 + P3) * T * T);
			transform.rotation = Quaternion.LookRotation(Tangent);
		}
	}
}
