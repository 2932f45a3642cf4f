/// <summary>
/// Planet encounter that sets LevelID to 50 and uses the desert ambience sound event.
/// </summary>
public class PLHarborPlanetEncounter : PLPersistantPlanetEncounterInstance
{
	public PLHarborPlanetEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 50;
		m_PlanetAmbienceSFXEvent = "planet_desert_ambience";
	}
}
