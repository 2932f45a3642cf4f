/// <summary>
/// Desert planet subclass whose LevelID of 18 replaces the 11 it passes to the base.
/// </summary>
public class PLCanyonPlanetEncounter : PLDesertPlanet01Encounter
{
	public PLCanyonPlanetEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID, 11)
	{
		LevelID = 18;
	}
}
