/*
 * Desert terraforming station encounter that passes 11 to its base, sets LevelID 12 and uses the
 * desert ambience sound.
 */
using UnityEngine;

public class PLTerraformingStationEncounter : PLDesertPlanet01Encounter
{
	public PLTerraformingStationEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID, 11  )
	{
		LevelID = 12;
		m_PlanetAmbienceSFXEvent = "planet_desert_ambience";
	}
}
