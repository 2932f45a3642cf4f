/// <summary>
/// Default computer program. Priority 1: when the computer is overloaded each pass cuts it by
/// 28 percent, where priority-0 programs lose half.
/// </summary>
public class PLFirewallProgram : PLProgram
{
	public PLFirewallProgram(float inUsage) : base("Firewall", "Firewall", "Guards the ship's computer against intrusion.", inUsage, 1)
	{
	}
}
