/*
 * Default hooks that a Behave pilot tree calls on its agent: a priority selector plus Init, Tick
 * and Reset entries for the flight actions, each a virtual method that a subclass may replace. An
 * Init or Tick hook that is not replaced reports Success on its first call, so the tree never sees
 * that action as running or failed. Only the fly-to-location, attack and retreat actions have Init
 * and Reset hooks; the others are Tick only.
 */
using Behave.Runtime;
using UnityEngine;
using Tree = Behave.Runtime.Tree;

/// <summary>
/// Agent blueprint of BLPilotAI: the priority selector and the actions its pilot tree calls.
/// The PLFlightAI classes override them; by default the first priority offered is taken, Init and
/// Tick succeed at once and Reset does nothing.
/// </summary>
public class BAPilotAI_PilotAI_Blueprint : MonoBehaviour
{
	/// <summary>
	/// As in the crew blueprint, the first ID wins: IDs { 5, 2 } yields 5, and an empty IDs array
	/// makes IDs[0] throw IndexOutOfRangeException.
	/// </summary>
	public virtual int SelectTopPriority(Tree sender, params int[] IDs)
	{
		return IDs[0];
	}

	public virtual BehaveResult TickNotInCombatCheckAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult InitFlyToNewLocationAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickFlyToNewLocationAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	/// <summary>
	/// There is nothing to undo here, since no default hook stores state between Init and Tick.
	/// </summary>
	public virtual void ResetFlyToNewLocationAction(Tree sender)
	{
	}

	public virtual BehaveResult InitDefaultAttackAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickDefaultAttackAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual void ResetDefaultAttackAction(Tree sender)
	{
	}

	public virtual BehaveResult InitDefaultRetreatAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickDefaultRetreatAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual void ResetDefaultRetreatAction(Tree sender)
	{
	}

	public virtual BehaveResult TickDefensiveAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickLineUpAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickAvoidDetectionAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickAvoidBlackHoleAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickCollectScrapAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickRepairShipAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickRaceAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickGoToTargetObjectAction(Tree sender)
	{
		return BehaveResult.Success;
	}
}
