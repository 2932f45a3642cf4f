/// <summary>
/// Persistent encounter at LevelID 5 with empty asteroid and planet creation overrides.
/// </summary>
public class PLExoticShop2Encounter : PLPersistantEncounterInstance
{
	public PLExoticShop2Encounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 5;
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	protected override void CreatePlanet()
	{
	}
}
