/*
 * Persistent encounter at level 10 whose planet and asteroid creation are overridden with empty
 * methods, so the base versions don't run here.
 */
using UnityEngine;

public class PLWDStartingLocation : PLPersistantEncounterInstance
{
	public PLWDStartingLocation(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		this.LevelID = 10;
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	protected override void CreatePlanet()
	{
	}
}
