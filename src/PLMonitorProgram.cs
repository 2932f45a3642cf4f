/// <summary>
/// Default computer program. Priority 0: when the computer is overloaded each pass cuts it by
/// half.
/// </summary>
public class PLMonitorProgram : PLProgram
{
	public PLMonitorProgram(float inUsage) : base("Monitor", "System Monitor", "Monitors the state of the ship's systems.", inUsage, 0)
	{
	}
}
