/// <summary>
/// Shop location with no asteroids or planet.
/// </summary>
public class PLExoticShop1Encounter : PLPersistantEncounterInstance
{
	protected override void CreateAsteroids(int inHubID)
	{
	}

	protected override void CreatePlanet()
	{
	}
}
