/*
 * Planet encounter whose level comes from inLevel, which defaults to 13, and which uses the cave
 * ambience sound event.
 */
using UnityEngine;

public class PLCavePlanetEncounter : PLPersistantPlanetEncounterInstance
{
	public PLCavePlanetEncounter(PLEncounter inEncounter, int inScenarioID, int inLevel = 13) : base(inEncounter, inScenarioID)
	{
		LevelID = inLevel;
		m_PlanetAmbienceSFXEvent = "sx_planet_cave_ambience";
	}
}
