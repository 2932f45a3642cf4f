/*
 * Planet encounter on level 30 that plays the cave ambience event rather than a lava one.
 */
using UnityEngine;
using Photon;
using System.Xml.Serialization;

public class PLLavaPlanetEncounter : PLPersistantPlanetEncounterInstance
{

	public PLLavaPlanetEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		this.LevelID = 30;
		this.m_PlanetAmbienceSFXEvent = "sx_planet_cave_ambience";
	}
}
