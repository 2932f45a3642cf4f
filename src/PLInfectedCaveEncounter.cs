/// <summary>
/// Persistent encounter that only sets its LevelID to 39.
/// </summary>
public class PLInfectedCaveEncounter : PLPersistantEncounterInstance
{
	public PLInfectedCaveEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 39;
	}
}
