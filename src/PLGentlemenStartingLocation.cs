/// <summary>
/// Persistent encounter with empty CreateAsteroids and CreatePlanet overrides and no other changes.
/// </summary>
public class PLGentlemenStartingLocation : PLPersistantEncounterInstance
{
	public PLGentlemenStartingLocation(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	protected override void CreatePlanet()
	{
	}
}
