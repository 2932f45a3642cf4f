/*
 * Sets only the level ID and the ambience sound event; everything else comes from
 * PLPersistantPlanetEncounterInstance.
 */
using UnityEngine;

public class PLToxicCratersEncounter : PLPersistantPlanetEncounterInstance
{
	public PLToxicCratersEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		this.LevelID = 83;
		this.m_PlanetAmbienceSFXEvent = "sx_planet_toxiccrater_ambience";
	}
}
