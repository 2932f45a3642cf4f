/*
 * Planet encounter that only sets its LevelID to 31.
 */
using UnityEngine;

public class PLBarrenPlanetEncounter : PLPersistantPlanetEncounterInstance
{
	public PLBarrenPlanetEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 31;
	}
}
