/*
 * Planet encounter on level 41 that keeps its base's ambience and other settings unchanged.
 */
using UnityEngine;
using Photon;
using System.Xml.Serialization;

public class PLMoltenAsteroidEncounter : PLPersistantPlanetEncounterInstance
{

	public PLMoltenAsteroidEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		this.LevelID = 41;
	}
}
