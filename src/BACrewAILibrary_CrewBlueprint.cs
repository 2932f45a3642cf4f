/*
 * Default hooks that a Behave crew tree calls on its agent: one selector hook that picks among
 * priority IDs, and Init, Tick and Reset hooks for the actions. Because the class is a
 * MonoBehaviour, it or a subclass is added as a component, and each virtual method can be
 * replaced. An Init or Tick hook that is not replaced reports Success on its first call, so the
 * tree never sees that action as running or failed. Only some actions have an Init hook, and only
 * the repair action has a Reset hook.
 */
using Behave.Runtime;
using UnityEngine;
using Tree = Behave.Runtime.Tree;

/// <summary>
/// Agent blueprint of BLCrewAILibrary: the priority selector and the actions its crew tree calls.
/// PLBot overrides them; by default the first priority offered is taken, Init and Tick succeed at
/// once and Reset does nothing.
/// </summary>
public class BACrewAILibrary_CrewBlueprint : MonoBehaviour
{
	/// <summary>
	/// ids is a params array, so a call with no IDs passes an empty array and ids[0] throws
	/// IndexOutOfRangeException. With IDs { 3, 1, 2 } the result is 3: the first in the order
	/// given, not the largest.
	/// </summary>
	public virtual int SelectTopPriority(Tree sender, params int[] ids)
	{
		return ids[0];
	}

	public virtual BehaveResult TickGoCloseToCaptainAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickOptimizeStationAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult InitManTurretAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickManTurretAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult InitRepairNearbySystemAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickRepairNearbySystemAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	/// <summary>
	/// The empty body is enough because none of these defaults keeps state between Init and Tick,
	/// so a reset of the repair action has nothing to clear.
	/// </summary>
	public virtual void ResetRepairNearbySystemAction(Tree sender)
	{
	}

	public virtual BehaveResult InitGoToFireAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickGoToFireAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult InitFindAtriumAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickFindAtriumAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickStartupShipAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickLowerShieldsForRepairAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickFindAndCaptureScreensAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult InitFindInvaderAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickFindInvaderAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult InitFightInvaderAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickFightEnemyAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult InitGoToEnemyShipAction(Tree sender)
	{
		return BehaveResult.Success;
	}

	public virtual BehaveResult TickGoToEnemyShipAction(Tree sender)
	{
		return BehaveResult.Success;
	}
}
