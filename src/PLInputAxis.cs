using System.Collections.Generic;

/// <summary>
/// Per-axis tuning plus the keys that drive it; SubAxisName names a secondary axis.
/// </summary>
public class PLInputAxis : PLInputKey
{
	// Axis types in the bindings file's "type" attribute, besides the VR ones of PLInputKey.
	public const string cType_Joystick = "joystick";

	public const string cType_Button = "button";

	public const string cType_Mouse = "mouse";

	public float Sensitivity;

	public float Gravity;

	public float Deadzone;

	public float Multiplier;

	public bool ClampResult;

	public bool Invert;

	public int JoystickID;

	public float Offset;

	public List<PLAxisKey> AxisKeys;

	public string SubAxisName;
}
