/*
 * Planet encounter whose level ID defaults to 11 and can be set by callers. Its PlayerEnter,
 * PlayerLeave and Update overrides only call the base.
 */
using UnityEngine;

public class PLDesertPlanet01Encounter : PLPersistantPlanetEncounterInstance
{
	public PLDesertPlanet01Encounter(PLEncounter inEncounter, int inScenarioID, int inLevelID = 11) : base(inEncounter, inScenarioID)
	{
		LevelID = inLevelID;
	}

	public override void PlayerEnter(int inID)
	{
		base.PlayerEnter(inID);
	}

	public override void PlayerLeave()
	{
		base.PlayerLeave();
	}

	public override void Update()
	{
		base.Update();
	}
}
