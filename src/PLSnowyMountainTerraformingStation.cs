/*
 * Snow planet terraforming station encounter that sets LevelID 16 and uses the snow ambience sound
 * event.
 */
using UnityEngine;

public class PLSnowyMountainTerraformingStation : PLPersistantPlanetEncounterInstance{

	public PLSnowyMountainTerraformingStation (PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 16;
		m_PlanetAmbienceSFXEvent = "sx_planet_snow_ambience";
	}
}
