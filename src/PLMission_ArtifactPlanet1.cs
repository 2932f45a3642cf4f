/// <summary>
/// Desert planet encounter that passes 11 to its base and then switches to level 24.
/// </summary>
public class PLMission_ArtifactPlanet1 : PLDesertPlanet01Encounter
{
	public PLMission_ArtifactPlanet1(PLEncounter inEncounter,int inScenarioID) : base(inEncounter, inScenarioID, 11)
	{
		this.LevelID = 24;
	}
}
