/// <summary>
/// Pairs an axis key name with its type string; both are stored exactly as passed.
/// </summary>
public class PLAxisKey
{
	// Values of Type, the "type" attribute of an axiskey element of a button axis.
	public const string Type_Positive = "positive";

	public const string Type_Negative = "negative";

	public string Key;

	public string Type;

	public PLAxisKey(string inKey, string inType)
	{
		this.Key = inKey;
		this.Type = inType;
	}
}
