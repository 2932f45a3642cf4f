/// <summary>
/// Planet encounter that only sets its LevelID to 99.
/// </summary>
public class PLFluffyFactoryEncounter_01 : PLPersistantPlanetEncounterInstance
{
	public PLFluffyFactoryEncounter_01(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 99;
	}
}
