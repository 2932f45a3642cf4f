/// <summary>
/// Alien plains planet; the level comes from the caller (EEncounters.ALIEN_PLAINS).
/// </summary>
public class PLAlienPlainsEncounter : PLPersistantPlanetEncounterInstance
{
	public PLAlienPlainsEncounter(PLEncounter inEncounter, int inScenarioID, int inLevelID) : base(inEncounter, inScenarioID)
	{
		LevelID = inLevelID;
	}
}
