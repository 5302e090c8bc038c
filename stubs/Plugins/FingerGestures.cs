// Stand-in for FingerGestures' swipe event. The host reports a finger's move from one point to
// another over a time; the direction (dominant axis) and velocity are worked out here.
using UnityEngine;

public class FingerGestures
{
	public enum SwipeDirection { Right, Left, Up, Down }
	public delegate void SwipeEventHandler(int fingerIndex, Vector2 startPos, SwipeDirection direction, float velocity);
	public static event SwipeEventHandler OnFingerSwipe;

	public static void Swipe(int fingerIndex, Vector2 from, Vector2 to, float seconds)
	{
		Vector2 move = to - from;
		SwipeDirection direction = Mathf.Abs(move.x) >= Mathf.Abs(move.y)
			? (move.x >= 0 ? SwipeDirection.Right : SwipeDirection.Left)
			: (move.y >= 0 ? SwipeDirection.Up : SwipeDirection.Down);
		if (OnFingerSwipe != null) OnFingerSwipe(fingerIndex, from, direction, move.magnitude / seconds);
	}
}
