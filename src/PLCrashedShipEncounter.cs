/// <summary>
/// Planet with a crashed ship (the galaxy gives its sector a planet), on level 26.
/// </summary>
public class PLCrashedShipEncounter : PLPersistantPlanetEncounterInstance
{
	public PLCrashedShipEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 26;
	}
}
