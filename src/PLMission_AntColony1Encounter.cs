/// <summary>
/// Desert planet encounter that passes 11 to its base and then switches to level 25.
/// </summary>
public class PLMission_AntColony1Encounter : PLDesertPlanet01Encounter
{
	public PLMission_AntColony1Encounter(PLEncounter inEncounter,int inScenarioID) : base(inEncounter, inScenarioID, 11)
	{
		this.LevelID = 25;
	}
}
