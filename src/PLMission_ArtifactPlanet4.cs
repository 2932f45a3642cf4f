/// <summary>
/// Desert planet encounter that passes 11 to its base and then switches to level 74.
/// </summary>
public class PLMission_ArtifactPlanet4 : PLDesertPlanet01Encounter
{
	public PLMission_ArtifactPlanet4(PLEncounter inEncounter,int inScenarioID) : base(inEncounter, inScenarioID, 11)
	{
		this.LevelID = 74;
	}
}
