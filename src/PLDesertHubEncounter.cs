/// <summary>
/// The desert hub planet (The Burrow), on level 90.
/// </summary>
public class PLDesertHubEncounter : PLPersistantPlanetEncounterInstance
{
	public PLDesertHubEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 90;
	}
}
