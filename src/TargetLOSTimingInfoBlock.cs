/*
 * Records whether line of sight to OtherTarget held, and when it last succeeded.
 */
using UnityEngine;

public class TargetLOSTimingInfoBlock
{
	public float LastSuccessfulLOSTime = -float.MaxValue;

	public bool Successful;

	public PLCombatTarget OtherTarget;
}
