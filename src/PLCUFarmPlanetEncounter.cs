/// <summary>
/// Planet encounter that sets LevelID to 45 and the planet_waste_ambience sound event.
/// </summary>
public class PLCUFarmPlanetEncounter : PLPersistantPlanetEncounterInstance
{
	public PLCUFarmPlanetEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 45;
		m_PlanetAmbienceSFXEvent = "planet_waste_ambience";
	}
}
