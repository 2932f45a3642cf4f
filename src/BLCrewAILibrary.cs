using Behave.Runtime;
using Step = BLPriorityTree.Step;
using Tree = Behave.Runtime.Tree;

/// <summary>
/// Behave library of the crew AI. Its tree picks a duty through the agent's SelectTopPriority
/// (PLBot maps the displayed AI priorities onto PriorityType) and runs that duty's actions.
/// </summary>
public class BLCrewAILibrary
{
	public enum TreeType
	{
		CREW = 0
	}

	/// <summary>
	/// The priority ids SelectTopPriority returns; PLBanditBot selects 26, FIGHT_INVADERS, directly.
	/// STATUE is standing still.
	/// </summary>
	public enum PriorityType
	{
		STATUE = 0,
		JETPACK_TO = 16,
		FIND_AND_CAPTURE_SCREENS = 17,
		GO_NEAR_CAPTAIN = 18,
		LOWER_SHIELDS_FOR_REPAIR = 19,
		GO_TO_FIRE = 20,
		GO_TO_ATRIUM = 21,
		OPTIMIZE_STATION = 22,
		MAN_TURRET = 23,
		REPAIR_SYSTEM = 24,
		STARTUP_SHIP = 25,
		FIGHT_INVADERS = 26
	}

	/// <summary>
	/// CREW is the library's only tree. STATUE comes first, so an agent that takes the first
	/// priority offered stands still. FIGHT_INVADERS finds an invader, then fights it.
	/// </summary>
	public static Tree InstantiateTree(TreeType inType, BACrewAILibrary_CrewBlueprint agent)
	{
		BLPriorityTree tree = new BLPriorityTree(agent.SelectTopPriority);
		tree.Add((int)PriorityType.STATUE);
		tree.Add((int)PriorityType.JETPACK_TO, new Step(agent.TickGoToEnemyShipAction, agent.InitGoToEnemyShipAction));
		tree.Add((int)PriorityType.FIND_AND_CAPTURE_SCREENS, new Step(agent.TickFindAndCaptureScreensAction));
		tree.Add((int)PriorityType.GO_NEAR_CAPTAIN, new Step(agent.TickGoCloseToCaptainAction));
		tree.Add((int)PriorityType.LOWER_SHIELDS_FOR_REPAIR, new Step(agent.TickLowerShieldsForRepairAction));
		tree.Add((int)PriorityType.GO_TO_FIRE, new Step(agent.TickGoToFireAction, agent.InitGoToFireAction));
		tree.Add((int)PriorityType.GO_TO_ATRIUM, new Step(agent.TickFindAtriumAction, agent.InitFindAtriumAction));
		tree.Add((int)PriorityType.OPTIMIZE_STATION, new Step(agent.TickOptimizeStationAction));
		tree.Add((int)PriorityType.MAN_TURRET, new Step(agent.TickManTurretAction, agent.InitManTurretAction));
		tree.Add((int)PriorityType.REPAIR_SYSTEM, new Step(agent.TickRepairNearbySystemAction, agent.InitRepairNearbySystemAction, agent.ResetRepairNearbySystemAction));
		tree.Add((int)PriorityType.STARTUP_SHIP, new Step(agent.TickStartupShipAction));
		tree.Add((int)PriorityType.FIGHT_INVADERS, new Step(agent.TickFindInvaderAction, agent.InitFindInvaderAction), new Step(agent.TickFightEnemyAction, agent.InitFightInvaderAction));
		return tree.Build();
	}
}
