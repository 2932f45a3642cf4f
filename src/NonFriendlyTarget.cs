/// <summary>
/// Holds an integer key paired with a float value, both assigned by the constructor.
/// </summary>
public class NonFriendlyTarget
{
	public float iValue;

	public int iKey;

	public NonFriendlyTarget(int key, float v)
	{
		iKey = key;
		iValue = v;
	}
}
