/// <summary>
/// Open-space encounter with no asteroids and no planet created.
/// </summary>
public class PLBlackHoleEncounter : PLPersistantEncounterInstance
{
	protected override void CreateAsteroids(int inHubID)
	{
	}

	protected override void CreatePlanet()
	{
	}
}
