/*
 * Desert planet encounter that passes 11 to its base constructor, then sets LevelID to 19.
 */
using UnityEngine;

public class PLSandyRuinsEncounter : PLDesertPlanet01Encounter
{
	public PLSandyRuinsEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID, 11  )
	{
		LevelID = 19;
	}
}
