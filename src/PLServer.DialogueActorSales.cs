/*
 * Photon RPC handlers on the server object. They keep the ship's list of course-goal sectors, pass
 * bolt damage and flamelance overheat events on to their targets, post or refresh player
 * notifications, and settle sales made through dialogue. Both sales RPCs need two things: the
 * persistent record for the named NPC, and a live dialogue actor instance with the same actor and
 * display names. They then record the line ID in that NPC's record, so a repeated call for the
 * same line pays out nothing more.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PulsarServerEssentials;

public partial class PLServer : PLServerBase
{
	private static int BotClassCounter = 1;

	public static float CampaignEditorDistanceToGalaxyDistance = 0.0256f;

	[PunRPC]
	private void AddCourseGoal(int inSectorID)
	{
		// The guard keeps sector IDs unique, so adding the same sector twice still leaves only one
		// entry.
		if (!m_ShipCourseGoals.Contains(inSectorID))
		{
			m_ShipCourseGoals.Add(inSectorID);
		}
	}

	[PunRPC]
	private void RemoveCourseGoal(int inSectorID)
	{
		if (m_ShipCourseGoals.Contains(inSectorID))
		{
			m_ShipCourseGoals.Remove(inSectorID);
		}
	}

	[PunRPC]
	private void ClearCourseGoals()
	{
		m_ShipCourseGoals.Clear();
	}

	[PunRPC]
	public void CombatTargetGeneric_TakeBoltDamage(int damageTakerID, float inDmg, int inBoltID, int pawnBaseID, bool isHeadshot)
	{
		PLCombatTarget combatTargetWithID = GetCombatTargetWithID(damageTakerID);
		// Damage for an unknown target or one already dead is dropped, so bolts that land after
		// death are not applied again.
		if (combatTargetWithID != null && !combatTargetWithID.IsDead)
		{
			combatTargetWithID.TakeBoltDamage(inDmg, inBoltID, pawnBaseID, isHeadshot);
		}
	}

	public List<PLPersistantShipInfo> AllPSIs
	{
		get
		{
			return m_AllPSIs;
		}
		set
		{
			m_AllPSIs = value;
		}
	}

	[PunRPC]
	public void FlameturretOverheated(int inShipID, int inTurretID)
	{
		PLShipInfoBase otherShip = null;
		otherShip = PLEncounterManager.Instance.GetShipFromID(inShipID);
		if (otherShip != null)
		{
			// The `as` cast gives null when the turret at that ID is not a flamelance turret, and
			// the event is then ignored.
			PLFlamelanceTurret plftObj = otherShip.GetTurretAtID(inTurretID) as PLFlamelanceTurret;
			if (plftObj != null)
				plftObj.NetOnOverheated();
		}
	}

	[PunRPC]
	public void AttemptSellCrateFromDialogueActor(string actorName, string displayName,int numCratesToSell, int lineID)
	{
		PLPersistantDialogueActorNPC dialogueActorInfo = GetPDAForNPC (actorName, displayName);
		if (dialogueActorInfo != null) {
			// The instance is only checked for presence; the break below stops the loop at the
			// first matching instance whether or not a sale took place.
			foreach (PLDialogueActorInstance dai in PLDialogueActorInstance.AllDialogueActorInstances) {
				if(dai != null && dai.ActorName == actorName && dai.DisplayName == displayName){
					// The line ID is added before the sale is checked, so a line whose sale
					// conditions fail is still marked and can never pay out later.
					if(!dialogueActorInfo.LinesAleradyDisplayed.Contains(lineID)){
						dialogueActorInfo.LinesAleradyDisplayed.Add(lineID);

						// A sale needs a positive count, a player ship in faction 3 and at least
						// that many crates aboard; e.g. selling 2 of 5 crates leaves 3 and adds
						// 200 to both biscuits sold and crew credits.
						if(numCratesToSell > 0 && PLEncounterManager.Instance.PlayerShip !=null && PLEncounterManager.Instance.PlayerShip.FBCrateSupply >= numCratesToSell && PLEncounterManager.Instance.PlayerShip.FactionID == 3)
						{
							PLEncounterManager.Instance.PlayerShip.FBCrateSupply -= numCratesToSell;

							// Each crate counts as 100 biscuits and is paid at 100 credits, and
							// the same total is reported as credits earned.
							Instance.PlayerCrew_BiscuitsSold += (100 * numCratesToSell);
							Instance.CurrentCrewCredits += (100 * numCratesToSell);
							PLGameProgressManager.Instance.OnCreditsEarned(100 * numCratesToSell);
						}
					}
					break;
				}
			}
		}
	}

	[PunRPC]
	public void AddNotification(string notText, int playerId, int endTime, bool addToShipLog)
	{
		NotificationInfo info = null;
		// A notification with the same text for the same player is refreshed in place, not
		// duplicated: its end time is replaced and its local refresh time reset.
		foreach(NotificationInfo ni in this.m_Notifications)
		{
			if(ni != null && ni.Text == notText && ni.Player.GetPlayerID() == playerId)
			{
				info = ni;
				break;
			}
		}
		if(info != null)
		{
			info.EndTimeMs = endTime;
			info.LastLocalRefreshOrCreationTime = Time.time;
			PLMusic.PostEvent ("play_ingamemenu_ui_click", gameObject);
		}
		else 
		{
			NotificationInfo newInfo = new NotificationInfo(){
				Text = notText,
				Player = GetPlayerAtID(playerId), 
				EndTimeMs = endTime
			};
			newInfo.LastLocalRefreshOrCreationTime = Time.time;
			this.m_Notifications.Add(newInfo);

			// Only a newly created notification can reach the ship log, so refreshing an existing
			// one adds no log line.
			if(addToShipLog)
				AddToShipLog("CNF", newInfo.GetFormattedText(1), Color.white, true, null, null, -1, 0);
			
			PLMusic.PostEvent ("play_ingamemenu_ui_click", gameObject);
		}
	}

	[PunRPC]
	public void AttemptSellBiscuitsFromDialogueActor(string actorName, string displayName, int numBiscuitsToSell, int lineID)
	{
		PLPersistantDialogueActorNPC dialogueActorInfo = GetPDAForNPC (actorName, displayName);
		if (dialogueActorInfo != null) {
			foreach (PLDialogueActorInstance dai in PLDialogueActorInstance.AllDialogueActorInstances) {
				if(dai != null && dai.ActorName == actorName && dai.DisplayName == displayName){
					if(!dialogueActorInfo.LinesAleradyDisplayed.Contains(lineID)){
						dialogueActorInfo.LinesAleradyDisplayed.Add(lineID);

						// Unlike the crate sale, nothing is taken from any supply and no credits
						// are paid; only the sold-biscuit count rises.
						if(numBiscuitsToSell > 0 && PLEncounterManager.Instance.PlayerShip !=null && PLEncounterManager.Instance.PlayerShip.FactionID == 3)
						{
							Instance.PlayerCrew_BiscuitsSold += numBiscuitsToSell;
						}
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// One pending ship-log entry: type tag, text and color, with optional source ship, target
	/// ship, turret and damage; FlagForDeletion marks it for removal.
	/// </summary>
	private class ShipLogQueueMsg
	{
		public string Type;
		public string Msg;
		public Color Color;
		public PLShipInfoBase Optional_Source;
		public PLShipInfoBase Optional_Dest;
		public int Optional_TurretID;
		public int Optional_Damage;
		public bool FlagForDeletion;
	}
}
