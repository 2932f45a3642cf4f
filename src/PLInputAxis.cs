using System.Collections.Generic;

/// <summary>
/// Per-axis tuning plus the keys that drive it; SubAxisName names a secondary axis.
/// </summary>
public class PLInputAxis : PLInputKey
{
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
