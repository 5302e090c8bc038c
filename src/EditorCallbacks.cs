/// <summary>
/// Declares a void callback type that takes no arguments, and three small enums of named options.
/// </summary>
public delegate void OnEndCallback();

public enum eEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT
}

public enum eOrientationMode
{
	NODE,
	TANGENT
}

public enum eWrapMode
{
	ONCE,
	LOOP
}
