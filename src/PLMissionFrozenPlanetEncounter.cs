/*
 * Snow-planet encounter on level 28. Its distress signal starts on, and each Update stays on only
 * until mission 582 is completed, whenever a server exists.
 */
using UnityEngine;
using Photon;
using System.Xml.Serialization;

public class PLMissionFrozenPlanetEncounter : PLPersistantPlanetEncounterInstance
{

	public PLMissionFrozenPlanetEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		this.LevelID = 28;
		this.DistressSignalActive = true;
		this.m_PlanetAmbienceSFXEvent = "sx_planet_snow_ambience";
	}
	
	public override void Update()
	{
		base.Update();
		if (PLServer.Instance != null)
		{
			this.DistressSignalActive = !PLServer.Instance.HasCompletedMissionWithID(582);
		}
	}
}
