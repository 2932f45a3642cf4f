/// <summary>
/// Adds nothing over its base camera subsystem.
/// </summary>
public class PLRiftCameraSubSystem : PLCameraSubSystem
{
	public PLRiftCameraSubSystem()
	{
	}
}
