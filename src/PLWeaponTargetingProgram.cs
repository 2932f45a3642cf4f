/// <summary>
/// Default computer program. Priority 1: when the computer is overloaded each pass cuts it by
/// 28 percent, where priority-0 programs lose half.
/// </summary>
public class PLWeaponTargetingProgram : PLProgram
{
	public PLWeaponTargetingProgram(float inUsage) : base("WeaponTargeting", "Weapon Targeting", "Computes firing solutions for the ship's weapons.", inUsage, 1)
	{
	}
}
