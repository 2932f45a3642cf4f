/// <summary>
/// Persistent encounter that replaces CreateAsteroids and CreatePlanet with empty overrides and
/// keeps the rest.
/// </summary>
public class PLBlackHoleEncounter : PLPersistantEncounterInstance
{
	public PLBlackHoleEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	protected override void CreatePlanet()
	{
	}
}
