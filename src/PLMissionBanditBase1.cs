/// <summary>
/// Desert planet encounter that passes 11 to its base and then switches to level 23.
/// </summary>
public class PLMissionBanditBase1 : PLDesertPlanet01Encounter
{
	public PLMissionBanditBase1(PLEncounter inEncounter,int inScenarioID) : base(inEncounter, inScenarioID, 11)
	{
		this.LevelID = 23;
	}
}
