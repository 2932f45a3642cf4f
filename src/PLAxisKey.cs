/// <summary>
/// Pairs an axis key name with its type string; both are stored exactly as passed.
/// </summary>
public class PLAxisKey
{
	public string Key;

	public string Type;

	public PLAxisKey(string inKey, string inType)
	{
		this.Key = inKey;
		this.Type = inType;
	}
}
