/*
 * Snow planet encounter with LevelID 15 that plays the snow ambience sound event.
 */
using UnityEngine;

public class PLSnowyMountainEncounter : PLPersistantPlanetEncounterInstance
{
	public PLSnowyMountainEncounter (PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 15;
		m_PlanetAmbienceSFXEvent = "sx_planet_snow_ambience";
	}
}
