/*
 * Planet encounter on level 40 with the lava ambience event; everything else comes from its base.
 */
using UnityEngine;
using Photon;
using System.Xml.Serialization;

public class PLLavaPlanet2Encounter : PLPersistantPlanetEncounterInstance
{

	public PLLavaPlanet2Encounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		this.LevelID = 40;
		this.m_PlanetAmbienceSFXEvent = "sx_planet_lava_ambience";
	}
}
