using Behave.Runtime;
using Step = BLPriorityTree.Step;
using Tree = Behave.Runtime.Tree;

/// <summary>
/// Behave library of the ship pilot AI. Its tree (TREE_6) picks a priority through the agent's
/// SelectTopPriority (PLFlightAI weighs them in m_Ratios) and runs that priority's actions.
/// </summary>
public class BLPilotAI
{
	public enum TreeType
	{
		TREE_6 = 6
	}

	/// <summary>
	/// The priority ids SelectTopPriority returns. None is never a tree priority, so PLFlightAI can
	/// use it as "nothing picked yet"; TYPE_30 is the value before the first selection. The last
	/// three belong to no priority of TREE_6.
	/// </summary>
	public enum PriorityType
	{
		None = 0,
		Idle = 1,
		Attack = 2,
		Retreat = 3,
		Assist = 4,
		Defensive = 5,
		LineUp = 6,
		AvoidDetection = 7,
		AvoidBlackHole = 8,
		CollectScrap = 9,
		RepairShip = 10,
		Race = 11,
		GoToTargetObject = 12,
		HOLD_HORIZONTAL_OFFSET = 27,
		PUSHOFFCOURSE = 28,
		HOMEUNITSPREFERENCE = 29,
		TYPE_30 = 30
	}

	/// <summary>
	/// TREE_6 is the library's only tree. Idle patrols while out of combat (the not-in-combat check
	/// fails the priority once the ship is alerted); Assist flies the default attack, as
	/// PLFlightAI_Assist extends PLFlightAI_Attack.
	/// </summary>
	public static Tree InstantiateTree(TreeType inType, BAPilotAI_PilotAI_Blueprint agent)
	{
		BLPriorityTree tree = new BLPriorityTree(agent.SelectTopPriority);
		tree.Add((int)PriorityType.Idle, new Step(agent.TickNotInCombatCheckAction), new Step(agent.TickFlyToNewLocationAction, agent.InitFlyToNewLocationAction, agent.ResetFlyToNewLocationAction));
		tree.Add((int)PriorityType.Attack, new Step(agent.TickDefaultAttackAction, agent.InitDefaultAttackAction, agent.ResetDefaultAttackAction));
		tree.Add((int)PriorityType.Retreat, new Step(agent.TickDefaultRetreatAction, agent.InitDefaultRetreatAction, agent.ResetDefaultRetreatAction));
		tree.Add((int)PriorityType.Assist, new Step(agent.TickDefaultAttackAction, agent.InitDefaultAttackAction, agent.ResetDefaultAttackAction));
		tree.Add((int)PriorityType.Defensive, new Step(agent.TickDefensiveAction));
		tree.Add((int)PriorityType.LineUp, new Step(agent.TickLineUpAction));
		tree.Add((int)PriorityType.AvoidDetection, new Step(agent.TickAvoidDetectionAction));
		tree.Add((int)PriorityType.AvoidBlackHole, new Step(agent.TickAvoidBlackHoleAction));
		tree.Add((int)PriorityType.CollectScrap, new Step(agent.TickCollectScrapAction));
		tree.Add((int)PriorityType.RepairShip, new Step(agent.TickRepairShipAction));
		tree.Add((int)PriorityType.Race, new Step(agent.TickRaceAction));
		tree.Add((int)PriorityType.GoToTargetObject, new Step(agent.TickGoToTargetObjectAction));
		return tree.Build();
	}
}
