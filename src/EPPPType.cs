/// <summary>
/// Four kinds numbered 0 to 3; P_NONE is 0 and also the default.
/// </summary>
public enum EPPPType
{
	P_NONE = 0,
	P_INT = 1,
	P_FLOAT = 2,
	P_COLOR = 3,
}
