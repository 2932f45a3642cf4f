/*
 * Planet encounter whose level ID defaults to 70 unless the caller passes another.
 */
using UnityEngine;

public class PLRockyPlainsEncounter : PLPersistantPlanetEncounterInstance
{
	public PLRockyPlainsEncounter (PLEncounter inEncounter, int inScenarioID, int inLevel = 70) : base(inEncounter, inScenarioID)
	{
		LevelID = inLevel;
	}
}
