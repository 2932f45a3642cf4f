/// <summary>
/// Default computer program. Priority 2: when the computer is overloaded each pass cuts it by
/// only 6 percent, so it keeps its share longest.
/// </summary>
public class PLLifeSupportProgram : PLProgram
{
	public PLLifeSupportProgram(float inUsage) : base("LifeSupport", "Life Support", "Regulates the ship's life support.", inUsage, 2)
	{
	}
}
