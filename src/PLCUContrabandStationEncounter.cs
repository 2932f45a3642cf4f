/*
 * Runs an encounter with no asteroids or planet where the master client spawns a networked
 * investigator drone at the player ship. The drone appears once the player has spent more than
 * five seconds in the encounter and the ship is not in warp. On each Update, for the first five
 * seconds and while any PLCUInvestigatorDrone exists in the scene, the player ship's
 * LastFrameDragLockedTime is stamped with the current frame count.
 */
using System;
using UnityEngine;

public class PLCUContrabandStationEncounter : PLPersistantEncounterInstance
{
	public PLCUContrabandStationEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	protected override void CreatePlanet()
	{
	}

	public override void Update()
	{
		base.Update();
		if (this.PlayerInEncounter && PLEncounterManager.Instance.PlayerShip != null && (UnityEngine.Object.FindObjectOfType<PLCUInvestigatorDrone>() != null || this.TimePlayerInEncounter < 5f))
		{
			PLEncounterManager.Instance.PlayerShip.LastFrameDragLockedTime = Time.frameCount;
		}
		if (PhotonNetwork.isMasterClient)
		{
			// spawnedInvestigator latches true, so only one drone is instantiated per instance. It
			// takes the position and rotation of the first AllTTIs entry.
			if (!this.spawnedInvestigator)
			{
				if (this.TimePlayerInEncounter > 5f && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp)
				{
					this.spawnedInvestigator = true;
					GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/Investigator", PLEncounterManager.Instance.PlayerShip.MyTLI.AllTTIs[0].transform.position, PLEncounterManager.Instance.PlayerShip.MyTLI.AllTTIs[0].transform.rotation, 0);
					PLCUInvestigatorDrone component = gameObject.GetComponent<PLCUInvestigatorDrone>();
					if (component != null)
					{
						component.MyCurrentTLI = PLEncounterManager.Instance.PlayerShip.MyTLI;
						component.CurrentShip = PLEncounterManager.Instance.PlayerShip;
					}
				}
			}
			else if (UnityEngine.Random.Range(0, 30) == 0 && UnityEngine.Object.FindObjectOfType<PLCUInvestigatorDrone>() == null)
			{
				this.investigatorExists = false;
			}
		}
	}

	private bool spawnedInvestigator;

	private bool investigatorExists;
}
