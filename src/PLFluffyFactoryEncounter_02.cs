/// <summary>
/// Planet encounter that only sets its LevelID to 100.
/// </summary>
public class PLFluffyFactoryEncounter_02 : PLPersistantPlanetEncounterInstance
{
	public PLFluffyFactoryEncounter_02(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 100;
	}
}
