/// <summary>
/// Planet encounter that only sets its LevelID to 101.
/// </summary>
public class PLFluffyFactoryEncounter_03 : PLPersistantPlanetEncounterInstance
{
	public PLFluffyFactoryEncounter_03(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 101;
	}
}
