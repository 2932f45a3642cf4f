/*
 * Stores a mission ID and otherwise keeps the base objective behaviour.
 */
using UnityEngine;

public class PLMissionObjective_CompleteMission : PLMissionObjective
{
	private int MissionID;

	public PLMissionObjective_CompleteMission(int inMissionID)
	{
		this.MissionID = inMissionID;
	}
}
