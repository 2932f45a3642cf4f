/// <summary>
/// Cave planet encounter that passes 13 to its base and then switches to level 21.
/// </summary>
public class PLMission_BanditMission1Encounter : PLCavePlanetEncounter
{
	public PLMission_BanditMission1Encounter(PLEncounter inEncounter,int inScenarioID) : base(inEncounter, inScenarioID, 13)
	{
		this.LevelID = 21;
	}
}
