/*
 * Space cave variant with LevelID 37 that keeps the cave's InitGame and an empty Setup.
 */
using UnityEngine;

public class PLSpaceCave2Encounter : PLSpaceCaveEncounter
{
	public PLSpaceCave2Encounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 37;
	}
	
	public override void Setup (int inHubID)
	{
	}
}
