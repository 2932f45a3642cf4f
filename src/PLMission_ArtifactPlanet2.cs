/// <summary>
/// Desert planet encounter that passes 11 to its base and then switches to level 35.
/// </summary>
public class PLMission_ArtifactPlanet2 : PLDesertPlanet01Encounter
{
	public PLMission_ArtifactPlanet2(PLEncounter inEncounter,int inScenarioID) : base(inEncounter, inScenarioID, 11)
	{
		this.LevelID = 35;
	}
}
