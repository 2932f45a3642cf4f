/// <summary>
/// A planet encounter that only sets LevelID to 48 when constructed.
/// </summary>
public class PLAsteroidRefineryEncounter : PLPersistantPlanetEncounterInstance
{
	public PLAsteroidRefineryEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		this.LevelID = 48;
	}
}
