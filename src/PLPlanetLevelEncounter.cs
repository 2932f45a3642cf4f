/// <summary>
/// Planet encounter whose level and ambience event come from the caller, with an empty string as
/// the default.
/// </summary>
public class PLPlanetLevelEncounter : PLPersistantPlanetEncounterInstance
{

	public PLPlanetLevelEncounter(PLEncounter inEncounter, int inScenarioID,  int inLevelID, string inAmbientSFX = "") : base(inEncounter, inScenarioID)
	{
		this.LevelID = inLevelID;
		this.m_PlanetAmbienceSFXEvent = inAmbientSFX;
	}
}
