// Stand-in for UnityEngine's immediate-mode GUI: labels are kept for the host to show (Engine.Labels),
// a button is true in the frame after the host clicks a button with its text (Engine.Click), and a
// slider gives the value that the host set for the label before it (Engine.SetSlider), else its own.
namespace UnityEngine
{
	public sealed class GUI
	{
		public static bool changed;
	}

	public sealed class GUILayoutOption { }

	public sealed class GUILayout
	{
		static string lastLabel;

		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void Space(float pixels) { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

		public static void Label(string text, params GUILayoutOption[] options)
		{
			lastLabel = text;
			Engine.Labels.Add(text);
		}

		public static bool Button(string text)
		{
			if (!Engine.clicked.Remove(text)) return false;
			GUI.changed = true;
			return true;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue)
		{
			float set;
			if (lastLabel == null || !Engine.sliders.TryGetValue(lastLabel, out set)) return value;
			Engine.sliders.Remove(lastLabel);
			GUI.changed = true;
			return Mathf.Clamp(set, leftValue, rightValue);
		}
	}
}
