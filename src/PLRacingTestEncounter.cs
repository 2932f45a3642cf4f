/*
 * Builds a ten-slot race start. InitGame finds the scene's PLRace; on the master client it gathers
 * this sector's racing ship records, tops them up to nine newly equipped ones and resets their
 * damage. It then spawns each record that lacks a ship instance on a line across the start. The
 * race direction runs from race location 0 to location 1, and every racer faces it. The player
 * takes the last grid slot and is turned to face the race direction when warp ends. Racers lists
 * the player ship first, then each opponent spawned here.
 */
using UnityEngine;
using System.Collections.Generic;

public class PLRacingTestEncounter: PLPersistantEncounterInstance
{
	private PLRace race;

	private List<PLShipInfoBase> Racers = new List<PLShipInfoBase>();
	
	private List<PLPersistantShipInfo> OpponentPSIs = new List<PLPersistantShipInfo>();

	public PLRacingTestEncounter(PLEncounter inEncounter, int inScenarioID) : base( inEncounter, inScenarioID )
	{
		LevelID = 104;
		ShouldEndWarpWithVelocity = false;
	}
	
	public override void InitGame(int inHubID)
	{
		base.InitGame (inHubID);
		
		race = (PLRace)GameObject.FindObjectOfType(typeof(PLRace));

		// Cleared so a repeated InitGame does not keep records or racers from an earlier call.
		OpponentPSIs.Clear();
		Racers.Clear();
		Racers.Add (PLEncounterManager.Instance.PlayerShip);
		PLSectorInfo thisSector = PLServer.GetSectorWithID (inHubID);
		// Nine opponents plus the player give ten grid slots, hence racerCountTotal + 1 below.
		int racerCountTotal = 9;

		if (PhotonNetwork.isMasterClient)
		{
			foreach( PLPersistantShipInfo psi in PLServer.Instance.AllPSIs)
			{
				if ( psi != null && psi.Type == EShipType.E_INTREPID_RACING && psi.MyCurrentSector.ID == GetSectorID() )
				{
					OpponentPSIs.Add (psi);
				}
			}

			
			if ( OpponentPSIs.Count < racerCountTotal )
			{
				// Creates only the shortfall: with 3 matching records found, the loop runs 6
				// times. If more than nine are found, all stay listed but only the first nine can
				// spawn below.
				for ( int i = (racerCountTotal - OpponentPSIs.Count); i > 0 ; i--)
				{
					PLPersistantShipInfo psi = new PLPersistantShipInfo (EShipType.E_INTREPID_RACING, 0, thisSector, 0, false, false, false);
					OpponentPSIs.Add (psi);
					
					// Each new record gets seven overrides: both slots of component type 25,
					// engine and modulator at level 3, and a racer-type bridge in slot 0 at level
					// 1.
					ComponentOverrideData overrideData = new ComponentOverrideData();
					overrideData.CompTypeToReplace = 25;
					overrideData.CompType = 25;
					overrideData.ReplaceExistingComp = true;
					overrideData.SlotNumberToReplace = 0;
					overrideData.CompLevel = 3;
					psi.CompOverrides.Add(overrideData);
					
					overrideData = new ComponentOverrideData();
					overrideData.CompTypeToReplace = 25;
					overrideData.CompType = 25;
					overrideData.ReplaceExistingComp = true;
					overrideData.SlotNumberToReplace = 1;
					overrideData.CompLevel = 3;
					psi.CompOverrides.Add(overrideData);
					
					overrideData = new ComponentOverrideData();
					overrideData.CompTypeToReplace = (int)EShipComponentType.E_ENGINE;
					overrideData.CompType = (int)EShipComponentType.E_ENGINE;
					overrideData.ReplaceExistingComp = true;
					overrideData.SlotNumberToReplace = 0;
					overrideData.CompLevel = 3;
					psi.CompOverrides.Add(overrideData);
					
					overrideData = new ComponentOverrideData();
					overrideData.CompTypeToReplace = (int)EShipComponentType.E_ENGINE;
					overrideData.CompType = (int)EShipComponentType.E_ENGINE;
					overrideData.ReplaceExistingComp = true;
					overrideData.SlotNumberToReplace = 1;
					overrideData.CompLevel = 3;
					psi.CompOverrides.Add(overrideData);
					
					overrideData = new ComponentOverrideData();
					overrideData.CompTypeToReplace = (int)EShipComponentType.E_MODULATOR;
					overrideData.CompType = (int)EShipComponentType.E_MODULATOR;
					overrideData.ReplaceExistingComp = true;
					overrideData.SlotNumberToReplace = 0;
					overrideData.CompLevel = 3;
					psi.CompOverrides.Add(overrideData);
					
					overrideData = new ComponentOverrideData();
					overrideData.CompTypeToReplace = (int)EShipComponentType.E_MODULATOR;
					overrideData.CompType = (int)EShipComponentType.E_MODULATOR;
					overrideData.ReplaceExistingComp = true;
					overrideData.SlotNumberToReplace = 1;
					overrideData.CompLevel = 3;
					psi.CompOverrides.Add(overrideData);
					
					overrideData = new ComponentOverrideData();
					overrideData.CompTypeToReplace = (int)EShipComponentType.E_BRIDGE;
					overrideData.CompType = (int)EShipComponentType.E_BRIDGE;
					overrideData.ReplaceExistingComp = true;
					overrideData.SlotNumberToReplace = 0;
					overrideData.CompSubType = (int)EShipBridgeType.RACER;
					overrideData.CompLevel = 1;
					psi.CompOverrides.Add(overrideData);
				}
			}

			// Applies to reused and new records alike, so every opponent starts unflagged,
			// undestroyed and at full hull and shields.
			foreach (PLPersistantShipInfo psi in OpponentPSIs)
			{
				psi.IsFlagged = false;
				psi.IsShipDestroyed = false;
				psi.HullPercent = 1f;
				psi.ShldPercent = 1f;
			}
		}

		// Only the master client filled OpponentPSIs, so on other clients this loop spawns
		// nothing; records that already have a ship instance are skipped too.
		for (int i = 0; i < racerCountTotal; i++)
		{
			if ( OpponentPSIs.Count > i && OpponentPSIs[i] != null && OpponentPSIs[i].ShipInstance == null )
			{
				OpponentPSIs[i].ShipInstance = SpawnEnemyShip (EShipType.E_INTREPID_RACING, OpponentPSIs[i]);
				// Opponent i takes grid slot i of 10, so opponents use slots 0 to 8, leaving slot
				// 9 for the player.
				OpponentPSIs[i].ShipInstance.Exterior.transform.position = GetStartingLocationForRacerNumber (i, racerCountTotal+1);
				OpponentPSIs[i].ShipInstance.Exterior.transform.rotation = Quaternion.LookRotation (GetRaceStartingDir ());
				OpponentPSIs[i].ShipInstance.CurrentRace = race;
				Racers.Add (OpponentPSIs[i].ShipInstance);
			}
		}
	}
	
	protected override void CreateAsteroids(int inHubID)
	{
	}
	
	public override void OnEndWarp()
	{
		base.OnEndWarp ();
		// Turns the arrived ship's Rigidbody to the race direction so it lines up with the
		// opponents.
		PLEncounterManager.Instance.PlayerShip.Exterior.GetComponent<Rigidbody>().MoveRotation( Quaternion.LookRotation (GetRaceStartingDir ()) );
	}

	private Vector3 GetRaceStartingDir()
	{
		return (race.GetLocation (1) - race.GetLocation (0)).normalized;
	}

	private Vector3 GetStartingLocationForRacerNumber( int num, int numTotal )
	{
		Vector3 dir = GetRaceStartingDir ();
		Vector3 right = Vector3.Cross (dir, Vector3.up);
		// With t = num/numTotal, Lerp(-right, right, t) equals (2t - 1) * right, so slot 0 of 10
		// sits 15 units along -right and slot 9 sits 12 units along right, 3 units apart; +15 is
		// never reached.
		return (race.GetLocation (0) + Vector3.Lerp (-right, right, num/((float)numTotal) ) * 15f );
	}

	public override void PlayerEnter(int inHubID)
	{
		base.PlayerEnter (inHubID);
	}

	public override void Update()
	{
		base.Update ();
	}

	public override Vector3 GetPlayerStartLoc(){
		return GetStartingLocationForRacerNumber(9,10);
	}
}
