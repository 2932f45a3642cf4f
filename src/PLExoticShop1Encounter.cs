/// <summary>
/// Persistent encounter with empty asteroid and planet creation overrides; everything else comes
/// from the base.
/// </summary>
public class PLExoticShop1Encounter : PLPersistantEncounterInstance
{
	public PLExoticShop1Encounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	protected override void CreatePlanet()
	{
	}
}
