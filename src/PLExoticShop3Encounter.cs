/// <summary>
/// Persistent encounter at LevelID 6 with empty asteroid and planet creation overrides.
/// </summary>
public class PLExoticShop3Encounter : PLPersistantEncounterInstance
{
	public PLExoticShop3Encounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 6;
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	protected override void CreatePlanet()
	{
	}
}
