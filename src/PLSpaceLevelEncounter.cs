/*
 * Generic space encounter whose level ID is whatever the caller passes in.
 */
using UnityEngine;

public class PLSpaceLevelEncounter : PLPersistantEncounterInstance
{
	public PLSpaceLevelEncounter(PLEncounter inEncounter, int inScenarioID, int inLevelID) : base(inEncounter, inScenarioID )
	{
		LevelID = inLevelID;
	}
}
