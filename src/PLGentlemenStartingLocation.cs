/// <summary>
/// Starting location with no asteroids or planet.
/// </summary>
public class PLGentlemenStartingLocation : PLPersistantEncounterInstance
{
	protected override void CreateAsteroids(int inHubID)
	{
	}

	protected override void CreatePlanet()
	{
	}
}
