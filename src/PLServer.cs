/*
 * Holds the shared session state for a multiplayer game and the Photon RPC handlers that move that
 * state between the master client and the other clients. Dialogue actors are looked up or created
 * on demand. A client asks for the list of lines an actor has already shown, and the host answers
 * only that player. Sector data reaches clients as packed integers that become new galaxy entries,
 * and later RPCs patch single fields by sector ID. Talent locks and active chaos events are kept
 * as 64-bit masks; Start resets both, loads the NPC name list and launches the background
 * coroutines. Ship log entries are queued on the master client or written locally, newest first,
 * trimmed to 250 lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

public partial class PLServer : PLServerBase
{
	/// <summary>
	/// Static handle to the server object, read by the static helpers below; each of them returns
	/// false, null or empty text when it is null.
	/// </summary>
	public static PLServer Instance;

	public List<QueuedRPCCall> m_QueuedRPCCalls = new List<QueuedRPCCall>();

	public List<int> m_ShipCourseGoals;

	public List<NotificationInfo> m_Notifications = new List<NotificationInfo>();

	/// <summary>
	/// Built in Start with fixed arguments, so it is null until Start has run.
	/// </summary>
	private PLPersistantShipInfo psPSI;

	private List<PLPersistantShipInfo> fbShips = new List<PLPersistantShipInfo>();

	public List<string> NPCNames
	{
		get
		{
			// Backed by m_NPCNames, which Start fills from a text resource; assigning a new list
			// replaces that content.
			return this.m_NPCNames;
		}
		set
		{
			this.m_NPCNames = value;
		}
	}

	public PLMarkovStringGenerator CUShipNameGenerator
	{
		get
		{
			return this.m_CUShipNameGenerator;
		}
		set
		{
			this.m_CUShipNameGenerator = value;
		}
	}

	public PLMarkovStringGenerator WDShipNameGenerator
	{
		get
		{
			return this.m_WDShipNameGenerator;
		}
		set
		{
			this.m_WDShipNameGenerator = value;
		}
	}

	public PLMarkovStringGenerator AOGShipNameGenerator
	{
		get
		{
			return this.m_AOGShipNameGenerator;
		}
		set
		{
			this.m_AOGShipNameGenerator = value;
		}
	}

	/// <summary>
	/// Find-or-create lookup: a match needs the same actor ID, the NPC subtype and the same NPC
	/// name. A new actor takes its hostility from the campaign's actor type data when that data
	/// exists, and it is added to AllPDAs so the next call with the same pair returns the same
	/// object. Non-NPC actors that share the ID are skipped, so they never block creating an NPC
	/// entry.
	/// </summary>
	public PLPersistantDialogueActorNPC GetPDAForNPC(string ActorID, string NPCName)
	{
		foreach (PLPersistantDialogueActor plpersistantDialogueActor in this.AllPDAs)
		{
			if (plpersistantDialogueActor != null && plpersistantDialogueActor.DialogueActorID == ActorID)
			{
				PLPersistantDialogueActorNPC plpersistantDialogueActorNPC = plpersistantDialogueActor as PLPersistantDialogueActorNPC;
				if (plpersistantDialogueActorNPC != null && plpersistantDialogueActorNPC.NPCName == NPCName)
				{
					return plpersistantDialogueActorNPC;
				}
			}
		}
		PLPersistantDialogueActorNPC plpersistantDialogueActorNPC2 = new PLPersistantDialogueActorNPC();
		plpersistantDialogueActorNPC2.DialogueActorID = ActorID;
		plpersistantDialogueActorNPC2.NPCName = NPCName;
		ActorTypeData actorTypeData = PLCampaignIO.Instance.GetActorTypeData(ActorID);
		if (actorTypeData != null)
		{
			plpersistantDialogueActorNPC2.Hostile = actorTypeData.HostileByDefault;
		}
		this.AllPDAs.Add(plpersistantDialogueActorNPC2);
		return plpersistantDialogueActorNPC2;
	}

	/// <summary>
	/// Searches every player's inventory first, then every class locker, and returns on the first
	/// hit. An item matches when either its display name from GetItemName or its Name field equals
	/// the input, so one string can be tested against both forms.
	/// </summary>
	public static bool AnyPlayerHasItemOfName(string inItemName)
	{
		if (PLServer.Instance == null)
		{
			return false;
		}
		foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
		{
			if (plplayer != null && plplayer.MyInventory != null)
			{
				foreach (List<PLPawnItem> list in plplayer.MyInventory.GetAllItems(false))
				{
					foreach (PLPawnItem plpawnItem in list)
					{
						if (plpawnItem != null && (plpawnItem.GetItemName() == inItemName || plpawnItem.Name == inItemName))
						{
							return true;
						}
					}
				}
			}
		}
		foreach (PLServerClassInfo plserverClassInfo in PLServer.Instance.ClassInfos)
		{
			if (plserverClassInfo != null)
			{
				foreach (List<PLPawnItem> list2 in plserverClassInfo.ClassLockerInventory.GetAllItems(false))
				{
					foreach (PLPawnItem plpawnItem2 in list2)
					{
						if (plpawnItem2 != null && (plpawnItem2.GetItemName() == inItemName || plpawnItem2.Name == inItemName))
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Host side of the NPC setup handshake: the work runs in a coroutine so that the answer goes
	/// to the player recorded in the message info.
	/// </summary>
	[PunRPC]
	private void ClientAskForPDAInitialSetup_NPC(string inActorName, string inDisplayName, PhotonMessageInfo pmi)
	{
		base.StartCoroutine(this.Safe_ClientAskForPDAInitialSetup_NPC(inActorName, inDisplayName, pmi.sender));
	}

	private IEnumerator Safe_ClientAskForPDAInitialSetup_NPC(string inActorName, string inDisplayName, PhotonPlayer inSender)
	{
		PLPersistantDialogueActorNPC pdaNPC = null;
		// GetPDAForNPC creates the actor when none exists, so this loop finishes after one lookup
		// plus a 0.2 second wait before the reply is sent.
		while (pdaNPC == null)
		{
			pdaNPC = this.GetPDAForNPC(inActorName, inDisplayName);
			yield return new WaitForSeconds(0.2f);
		}
		// Sent only to the asking player, who handles it in GetPDAInitialSetup_NPC.
		base.photonView.RPC("GetPDAInitialSetup_NPC", inSender, new object[]
		{
			inActorName,
			inDisplayName,
			pdaNPC.LinesAleradyDisplayed.ToArray()
		});
		yield break;
	}

	/// <summary>
	/// Returns text only for an index inside the array, which Start sizes at four empty slots. A
	/// negative or too-large index gives an empty string instead of an exception.
	/// </summary>
	public static string CustomCaptainsOrderText(int index)
	{
		if (PLServer.Instance != null && index >= 0 && PLServer.Instance.CustomCaptainOrders.Length > index)
		{
			return PLServer.Instance.CustomCaptainOrders[index];
		}
		return string.Empty;
	}

	/// <summary>
	/// Ship counterpart of the NPC handshake above; the host finds or creates the ship actor and
	/// replies to the sender with its displayed lines.
	/// </summary>
	[PunRPC]
	private void ClientAskForPDAInitialSetup_Ship(string inActorName, string inShipName, PhotonMessageInfo pmi)
	{
		base.StartCoroutine(this.Safe_ClientAskForPDAInitialSetup_Ship(inActorName, inShipName, pmi.sender));
	}

	private IEnumerator Safe_ClientAskForPDAInitialSetup_Ship(string inActorName, string inShipName, PhotonPlayer inSender)
	{
		PLPersistantDialogueActorShip pdaShip = null;
		while (pdaShip == null)
		{
			pdaShip = this.GetPDAForShip(inActorName, inShipName);
			yield return new WaitForSeconds(0.2f);
		}
		base.photonView.RPC("GetPDAInitialSetup_Ship", inSender, new object[]
		{
			inActorName,
			inShipName,
			pdaShip.LinesAleradyDisplayed.ToArray()
		});
		yield break;
	}

	/// <summary>
	/// Client side of the handshake: the local actor, created on demand if needed, takes the host's
	/// list wholesale. Clearing first stops the host's entries from being appended onto a stale
	/// local list, and InitialSetupComplete is set only after the copy.
	/// </summary>
	[PunRPC]
	public void GetPDAInitialSetup_NPC(string inActorName, string inDisplayName, int[] linesAlreadyDisplayed)
	{
		PLPersistantDialogueActorNPC pdaforNPC = this.GetPDAForNPC(inActorName, inDisplayName);
		if (pdaforNPC != null)
		{
			pdaforNPC.LinesAleradyDisplayed.Clear();
			pdaforNPC.LinesAleradyDisplayed.AddRange(linesAlreadyDisplayed);
			pdaforNPC.InitialSetupComplete = true;
		}
	}

	[PunRPC]
	public void GetPDAInitialSetup_Ship(string inActorName, string inShipName, int[] linesAlreadyDisplayed)
	{
		PLPersistantDialogueActorShip pdaforShip = this.GetPDAForShip(inActorName, inShipName);
		if (pdaforShip != null)
		{
			pdaforShip.LinesAleradyDisplayed.Clear();
			pdaforShip.LinesAleradyDisplayed.AddRange(linesAlreadyDisplayed);
			pdaforShip.InitialSetupComplete = true;
		}
	}

	/// <summary>
	/// Same find-or-create rule as GetPDAForNPC, but it matches the ship subtype on ShipName.
	/// </summary>
	public PLPersistantDialogueActorShip GetPDAForShip(string ActorID, string ShipName)
	{
		foreach (PLPersistantDialogueActor plpersistantDialogueActor in this.AllPDAs)
		{
			if (plpersistantDialogueActor != null && plpersistantDialogueActor.DialogueActorID == ActorID)
			{
				PLPersistantDialogueActorShip plpersistantDialogueActorShip = plpersistantDialogueActor as PLPersistantDialogueActorShip;
				if (plpersistantDialogueActorShip != null && plpersistantDialogueActorShip.ShipName == ShipName)
				{
					return plpersistantDialogueActorShip;
				}
			}
		}
		PLPersistantDialogueActorShip plpersistantDialogueActorShip2 = new PLPersistantDialogueActorShip();
		plpersistantDialogueActorShip2.DialogueActorID = ActorID;
		plpersistantDialogueActorShip2.ShipName = ShipName;
		ActorTypeData actorTypeData = PLCampaignIO.Instance.GetActorTypeData(ActorID);
		if (actorTypeData != null)
		{
			plpersistantDialogueActorShip2.Hostile = actorTypeData.HostileByDefault;
		}
		this.AllPDAs.Add(plpersistantDialogueActorShip2);
		return plpersistantDialogueActorShip2;
	}

	/// <summary>
	/// Non-local entries are queued only on the master client, for ShipLogQueue to send out later;
	/// on any other client a non-local call does nothing. A local call writes the entry straight
	/// away and skips the queue and the optional source, target, turret and damage data.
	/// </summary>
	public void AddToShipLog(string type, string msg, Color color, bool addOnlyLocally = false, PLShipInfoBase source = null, PLShipInfoBase dest = null, int turretID = -1, int dmg = 0)
	{
		if (!addOnlyLocally)
		{
			if (PhotonNetwork.isMasterClient)
			{
				this.ShipLogQueue.Add(new PLServer.ShipLogQueueMsg
				{
					Type = type,
					Msg = msg,
					Color = color,
					Optional_Source = source,
					Optional_Dest = dest,
					Optional_TurretID = turretID,
					Optional_Damage = dmg
				});
				return;
			}
		}
		else
		{
			this.ClientAddToShipLog(type, msg, color);
		}
	}

	/// <summary>
	/// The type tag goes into ShipLog and the message goes into ShipLogRight, one colored line
	/// each, added at the front so the newest entry comes first.
	/// </summary>
	[PunRPC]
	public virtual void ClientAddToShipLog(string type, string msg, Color color)
	{
		string text = string.Empty;
		text = string.Concat(new string[]
		{
			"<color='#",
			PLPlayer.ColorToHex(color),
			"'>[",
			type,
			"]</color>\n"
		});
		string text2 = string.Empty;
		string text3 = text2;
		text2 = string.Concat(new string[]
		{
			text3,
			"<color='#",
			PLPlayer.ColorToHex(color),
			"'>",
			msg,
			" </color>\n"
		});
		this.ShipLog = text + this.ShipLog;
		this.ShipLogRight = text2 + this.ShipLogRight;
		string[] array = this.ShipLog.Split(new char[]
		{
			'\n'
		});
		// Each entry adds one line to ShipLog, so more than 250 split parts means the cap is
		// exceeded. Both logs are rebuilt from their first 250 lines, which are the newest ones,
		// and older lines are dropped.
		if (array.Length > 250)
		{
			string[] array2 = this.ShipLogRight.Split(new char[]
			{
				'\n'
			});
			this.ShipLog = string.Empty;
			this.ShipLogRight = string.Empty;
			for (int i = 0; i < 250; i++)
			{
				this.ShipLog = this.ShipLog + array[i] + "\n";
				this.ShipLogRight = this.ShipLogRight + array2[i] + "\n";
			}
		}
		// Entries tagged "REP" are also put at the top of the network manager's console text.
		if (type == "REP")
		{
			PLNetworkManager.Instance.ConsoleText.Insert(0, msg);
		}
	}

	public void SetProcessedChaosLevel(float inChaosLevel)
	{
		this.ProcessedChaosLevel = inChaosLevel;
	}

	/// <summary>
	/// Returns one more than the highest SubHubID held by any other ship that has a MyTLI. For
	/// example, if the other ships hold 2 and 5, the result is 6. With no qualifying ship it
	/// returns int.MinValue + 1, and it returns -1 when there is no encounter manager.
	/// </summary>
	public int GetLowestAvailableSubhubIDForShip(PLShipInfo inShip)
	{
		if (PLEncounterManager.Instance != null)
		{
			int num = int.MinValue;
			foreach (PLShipInfoBase plshipInfoBase in PLEncounterManager.Instance.AllShips.Values)
			{
				PLShipInfo plshipInfo = plshipInfoBase as PLShipInfo;
				if (plshipInfo != null && plshipInfo.MyTLI != null && plshipInfo != inShip && plshipInfo.MyTLI.SubHubID > num)
				{
					num = plshipInfo.MyTLI.SubHubID;
				}
			}
			return num + 1;
		}
		return -1;
	}

	/// <summary>
	/// Linear search for the first crew with the given ID; it returns null when nothing matches or
	/// there is no server instance.
	/// </summary>
	public static PLCrew GetCrewWithID(int inID)
	{
		if (PLServer.Instance != null)
		{
			foreach (PLCrew plcrew in PLServer.Instance.AllCrews)
			{
				if (plcrew != null && plcrew.CrewID == inID)
				{
					return plcrew;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// An ID of -1 always gives null before any search is made.
	/// </summary>
	public static PLPawnBase GetPawnBaseWithID(int inID)
	{
		if (inID != -1 && PLNetworkManager.Instance != null && PLNetworkManager.Instance.CurrentGame != null && PLGameStatic.Instance.AllPawnBases != null)
		{
			foreach (PLPawnBase plpawnBase in PLGameStatic.Instance.AllPawnBases)
			{
				if (plpawnBase != null && plpawnBase.CombatTargetID == inID)
				{
					return plpawnBase;
				}
			}
		}
		return null;
	}

	public static PLCombatTarget GetCombatTargetWithID(int inID)
	{
		if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.CurrentGame != null && PLGameStatic.Instance.AllPawnBases != null)
		{
			foreach (PLCombatTarget plcombatTarget in PLGameStatic.Instance.AllCombatTargets)
			{
				if (plcombatTarget != null && plcombatTarget.CombatTargetID == inID)
				{
					return plcombatTarget;
				}
			}
		}
		return null;
	}

	public static PLSectorInfo GetSectorWithID(int inID)
	{
		// Uses the dictionary indexer, so an unknown ID throws KeyNotFoundException;
		// GetCurrentSector checks with ContainsKey instead.
		return PLGlobal.Instance.Galaxy.AllSectorInfos[inID];
	}

	private void OnPhotonInitialize()
	{
		base.Awake();
	}

	/// <summary>
	/// Rebuilds the talent mask from nothing: each bit index in the case list is set, which marks
	/// that talent as locked, and every other index from 0 to 63 is cleared, which marks it as
	/// unlocked. The research target and jump count are reset at the same time.
	/// </summary>
	private void ResetTalentLockedStatus()
	{
		this.TalentToResearch = ETalents.MAX;
		this.JumpsNeededToResearchTalent = 0;
		this.TalentLockedStatus = 0L;
		for (int i = 0; i < 64; i++)
		{
			switch (i)
			{
			case 22:
			case 23:
			case 24:
			case 25:
			case 27:
			case 28:
			case 29:
			case 30:
			case 31:
			case 32:
			case 33:
			case 34:
			case 35:
			case 36:
			case 37:
			case 38:
			case 39:
			case 40:
			case 41:
			case 45:
			case 46:
			case 47:
			case 48:
			case 49:
			case 50:
			case 52:
			case 53:
			case 10:
			{
				long num = 1L << i;
				this.TalentLockedStatus |= num;
				break;
			}
			default:
			{
				long num2 = 1L << i;
				this.TalentLockedStatus &= ~num2;
				break;
			}
			}
		}
	}

	protected override void Start()
	{
		base.Start();
		// Sends incoming Photon events to OnPhotonEvent.
		PhotonNetwork.OnEventCall = this.OnPhotonEvent;
		this.psPSI = new PLPersistantShipInfo(EShipType.E_NONE, 3, null, 0, false, false, false);
		for (int i = 0; i < this.CustomCaptainOrders.Length; i++)
		{
			this.CustomCaptainOrders[i] = string.Empty;
		}
		this.ResearchLockerInventory = base.gameObject.AddComponent<PLPawnInventoryBase>();
		// If the asset's text comes back empty, its raw bytes are decoded with the platform
		// default encoding. The text is split on newline characters and every piece is appended to
		// NPCNames.
		TextAsset textAsset = (TextAsset)Resources.Load("approved_npc_names");
		string text = textAsset.text;
		if (text == string.Empty)
		{
			text = Encoding.Default.GetString(textAsset.bytes);
		}
		string[] array = text.Split(new char[]
		{
			'\n'
		});
		foreach (string item in array)
		{
			this.NPCNames.Add(item);
		}
		base.StartCoroutine(this.ChaosUpdate());
		base.StartCoroutine(this.GalaxyPathingBuilder());
		base.StartCoroutine(this.UpdateSectorInfoFromPEI());
		base.StartCoroutine(this.UpdateNewPlayerTalentsAndInventoryFromSaveData());
		// Zeroes all six research material counts, then resets talent locks and clears every chaos
		// event bit, so a fresh server starts with the default locks and no events.
		for (int j = 0; j < 6; j++)
		{
			this.ResearchMaterials[j] = 0;
		}
		this.ResetTalentLockedStatus();
		this.ActiveChaosEvents = 0L;
	}

	/// <summary>
	/// Each chaos event enum value is a bit index into ActiveChaosEvents. For example, value 3
	/// tests mask 8. The shift uses a long, so values 0 to 63 map to distinct bits.
	/// </summary>
	public bool IsChaosEventActive(EChaosEvent inChaosEvent)
	{
		long num = (int)inChaosEvent;
		long num2 = 1L << (int)num;
		return (this.ActiveChaosEvents & num2) != 0L;
	}

	public void SetChaosEventAsActive(int inChaosEvent)
	{
		long num = inChaosEvent;
		long num2 = 1L << (int)num;
		this.ActiveChaosEvents |= num2;
	}

	/// <summary>
	/// A clear bit means the talent is unlocked, which is the reverse of the chaos event mask.
	/// </summary>
	public bool IsTalentUnlocked(ETalents inTalent)
	{
		long num = (int)inTalent;
		long num2 = 1L << (int)num;
		return (this.TalentLockedStatus & num2) == 0L;
	}

	/// <summary>
	/// Only ever clears the bit; it never locks a talent again. Use ResetTalentLockedStatus to
	/// restore the locks.
	/// </summary>
	public void SetTalentAsUnlocked(int inTalentID)
	{
		long num = inTalentID;
		long num2 = 1L << (int)num;
		this.TalentLockedStatus &= ~num2;
	}

	/// <summary>
	/// True only when no mission with this ID exists at all, whatever state it is in.
	/// </summary>
	public bool HasYetToStartMissionWithID(int inID)
	{
		return !this.HasMissionWithID(inID);
	}

	/// <summary>
	/// Completed means the mission is Ended; failed, in the method below, means Abandoned; and
	/// active, further down, means neither flag is set.
	/// </summary>
	public bool HasCompletedMissionWithID(int inID)
	{
		foreach (PLMissionBase plmissionBase in this.AllMissions)
		{
			if (plmissionBase != null && plmissionBase.MyMissionData != null && plmissionBase.MyMissionData.MissionID == inID && plmissionBase.Ended)
			{
				return true;
			}
		}
		return false;
	}

	public bool HasFailedMissionWithID(int inID)
	{
		foreach (PLMissionBase plmissionBase in this.AllMissions)
		{
			if (plmissionBase != null && plmissionBase.MyMissionData != null && plmissionBase.MyMissionData.MissionID == inID && plmissionBase.Abandoned)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True once the objectives are done, even if the mission has not yet been marked Ended.
	/// </summary>
	public bool IsMissionWithIDReadyToTurnIn(int inID)
	{
		foreach (PLMissionBase plmissionBase in this.AllMissions)
		{
			if (plmissionBase != null && plmissionBase.MyMissionData != null && plmissionBase.MyMissionData.MissionID == inID && plmissionBase.m_ObjectivesAreCompleted)
			{
				return true;
			}
		}
		return false;
	}

	public bool HasActiveMissionWithID(int inID)
	{
		foreach (PLMissionBase plmissionBase in this.AllMissions)
		{
			if (plmissionBase != null && plmissionBase.MyMissionData != null && plmissionBase.MyMissionData.MissionID == inID && !plmissionBase.Ended && !plmissionBase.Abandoned)
			{
				return true;
			}
		}
		return false;
	}

	public bool HasMissionWithID(int inID)
	{
		foreach (PLMissionBase plmissionBase in this.AllMissions)
		{
			if (plmissionBase != null && plmissionBase.MyMissionData != null && plmissionBase.MyMissionData.MissionID == inID)
			{
				return true;
			}
		}
		return false;
	}

	[PunRPC]
	public void RequestRandomCompInfo(PhotonMessageInfo pmi)
	{
		base.StartCoroutine(this.SafeSendClientAllRandomCompInfo(pmi.sender));
	}

	/// <summary>
	/// First waits until the pickup list exists and is not empty. It then polls every 0.1 seconds
	/// until at least one pickup has a real ID and a set-up random component. After that it sends
	/// one RPC per set-up pickup, spaced by 0.1 seconds plus the network manager's Instability
	/// value, to spread the load. Every wait loop stops when the application stops playing.
	/// </summary>
	private IEnumerator SafeSendClientAllRandomCompInfo(PhotonPlayer inPlayer)
	{
		while (Application.isPlaying && (PLGameStatic.Instance == null || PLGameStatic.Instance.m_AllPickupRandomComponents == null || PLGameStatic.Instance.m_AllPickupRandomComponents.Count == 0))
		{
			yield return new WaitForSeconds(0.1f);
		}
		bool randomCompsHaveHashes = false;
		while (Application.isPlaying && !randomCompsHaveHashes)
		{
			yield return new WaitForSeconds(0.1f);
			foreach (PLPickupRandomComponent plpickupRandomComponent in PLGameStatic.Instance.m_AllPickupRandomComponents)
			{
				if (plpickupRandomComponent != null && plpickupRandomComponent.PickupID != -1 && plpickupRandomComponent.RandCompSetup)
				{
					randomCompsHaveHashes = true;
				}
			}
		}
		foreach (PLPickupRandomComponent pickupRandomComp in PLGameStatic.Instance.m_AllPickupRandomComponents)
		{
			if (pickupRandomComp != null && pickupRandomComp.RandCompSetup)
			{
				base.photonView.RPC("UpdateRandomComp", inPlayer, new object[]
				{
					pickupRandomComp.PickupID,
					pickupRandomComp.RandComp
				});
				yield return new WaitForSeconds(0.1f + PLNetworkManager.Instance.Instability);
			}
		}
		yield break;
	}

	[PunRPC]
	public void ServerSendClientWarpDestination(PhotonMessageInfo pmi)
	{
		// A ship in warp with a target reports the warp destination, so a joining client loads
		// where the ship is heading rather than the sector it is leaving.
		if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp && PLEncounterManager.Instance.PlayerShip.WarpTargetID != -1)
		{
			base.photonView.RPC("ClientLoadHubID", pmi.sender, new object[]
			{
				PLEncounterManager.Instance.PlayerShip.WarpTargetID
			});
			return;
		}
		base.photonView.RPC("ClientLoadHubID", pmi.sender, new object[]
		{
			PLServer.Instance.GetCurrentHubID()
		});
	}

	[PunRPC]
	public void ClientLoadHubID(int inHubID)
	{
		PLEncounterManager.Instance.OnNewSector(inHubID);
	}

	[PunRPC]
	public void UpdateRandomComp(int inID, int inCompHash)
	{
		base.StartCoroutine(this.SafeUpdateRandomComp(inID, inCompHash));
	}

	/// <summary>
	/// Waits for the pickup list just as the sender does, because the RPC can arrive before the
	/// pickups exist. It then marks every pickup with the matching ID as set up.
	/// </summary>
	private IEnumerator SafeUpdateRandomComp(int inID, int inCompHash)
	{
		while (Application.isPlaying && (PLGameStatic.Instance == null || PLGameStatic.Instance.m_AllPickupRandomComponents == null || PLGameStatic.Instance.m_AllPickupRandomComponents.Count == 0))
		{
			yield return new WaitForSeconds(0.1f);
		}
		foreach (PLPickupRandomComponent plpickupRandomComponent in PLGameStatic.Instance.m_AllPickupRandomComponents)
		{
			if (plpickupRandomComponent != null && plpickupRandomComponent.PickupID == inID)
			{
				plpickupRandomComponent.RandComp = inCompHash;
				plpickupRandomComponent.RandCompSetup = true;
			}
		}
		yield break;
	}

	public static PLSectorInfo GetCurrentSector()
	{
		// Safe lookup: it returns null when the galaxy, the server or a valid hub ID is missing,
		// or when the hub ID is not a known sector.
		if (PLGlobal.Instance != null && PLGlobal.Instance.Galaxy != null && PLServer.Instance != null && PLServer.Instance.CurrentHubID != -1 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLServer.Instance.CurrentHubID))
		{
			return PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.CurrentHubID];
		}
		return null;
	}

	[PunRPC]
	private void SetClientAsStarmapReady()
	{
		this.ClientHasStarmap = true;
	}

	[PunRPC]
	private void SetClientAsFullStarmapReady()
	{
		this.ClientHasStarmap = true;
		this.ClientHasFullStarmap = true;
	}

	/// <summary>
	/// Batches four sectors into one RPC to cut the number of messages; each one is handled exactly
	/// like a single ClientInitialGetSectorData call.
	/// </summary>
	[PunRPC]
	private void ClientInitialGetSectorDataQuad(int inSectorData, Vector3 inPosition, int inSectorData2, Vector3 inPosition2, int inSectorData3, Vector3 inPosition3, int inSectorData4, Vector3 inPosition4)
	{
		this.ClientInitialGetSectorData(inSectorData, inPosition);
		this.ClientInitialGetSectorData(inSectorData2, inPosition2);
		this.ClientInitialGetSectorData(inSectorData3, inPosition3);
		this.ClientInitialGetSectorData(inSectorData4, inPosition4);
	}

	[PunRPC]
	private void ClientInitialGetSectorData(int inSectorData, Vector3 inPosition)
	{
		// Packed layout: bits 0 to 11 hold the sector ID, bits 12 to 18 the visual indication, bit
		// 19 the warp network flag, bit 20 visited and bits 21 to 25 the faction. For example, 5 +
		// (3 << 12) + (1 << 20) = 1060869 unpacks to ID 5, visual 3, visited, not in the network,
		// faction 0.
		uint sectorID = (uint)(inSectorData & 4095);
		// Sectors that are already known are left untouched, so a repeated message never
		// overwrites local data or causes a duplicate-key Add.
		if (!PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey((int)sectorID))
		{
			uint visualIndication = ((uint)inSectorData >> 12) & 127u;
			uint partOfWarpNetwork = ((uint)inSectorData >> 19) & 1u;
			uint visited = ((uint)inSectorData >> 20) & 1u;
			uint faction = ((uint)inSectorData >> 21) & 31u;
			PLSectorInfo sectorInfo = new PLSectorInfo();
			sectorInfo.ID = (int)sectorID;
			sectorInfo.Position = inPosition;
			sectorInfo.Visited = visited == 1u;
			sectorInfo.VisualIndication = (ESectorVisualIndication)visualIndication;
			sectorInfo.IsPartOfLongRangeWarpNetwork = partOfWarpNetwork == 1u;
			PLGlobal.Instance.Galaxy.AllSectorInfos.Add((int)sectorID, sectorInfo);
			// The procedural info is created after the sector is added to the galaxy dictionary.
			// Faction is set afterwards, so the transmitted value replaces whatever Create put
			// there.
			sectorInfo.MySPI = SectorProceduralInfo.Create(PLGlobal.Instance.Galaxy, ref sectorInfo, sectorInfo.ID);
			sectorInfo.MySPI.Faction = (int)faction;
		}
	}

	[PunRPC]
	private void ClientUpdateMiscInfo(int ID, bool hasPlanet)
	{
		// This and the following update RPCs scan the sector values for a matching ID and change
		// one field; an unknown ID is silently ignored.
		foreach (PLSectorInfo sectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			if (sectorInfo.ID == ID)
			{
				sectorInfo.MySPI.HasPlanet = hasPlanet;
				break;
			}
		}
	}

	[PunRPC]
	private void ClientUpdateSectorName(int ID, string inSectorName)
	{
		foreach (PLSectorInfo sectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			if (sectorInfo.ID == ID)
			{
				sectorInfo.Name = inSectorName;
				break;
			}
		}
	}

	[PunRPC]
	private void ClientUpdateSectorBiscuitSoldCount(int ID, int numSold)
	{
		foreach (PLSectorInfo sectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			if (sectorInfo.ID == ID)
			{
				sectorInfo.BiscuitsSoldCounter = numSold;
				break;
			}
		}
	}

	[PunRPC]
	private void ClientUpdateSectorDistressSignal(int ID, bool inDistressSignal)
	{
		foreach (PLSectorInfo sectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			if (sectorInfo.ID == ID)
			{
				sectorInfo.DistressSignalActive = inDistressSignal;
				break;
			}
		}
	}

	[PunRPC]
	private void ClientUpdateMissionID(int ID, int inMissionID)
	{
		foreach (PLSectorInfo sectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			if (sectorInfo.ID == ID)
			{
				sectorInfo.MissionSpecificID = inMissionID;
				break;
			}
		}
	}

	public float ChaosLevel;

	public int OldChaosLevel;

	private float ProcessedChaosLevel;

	public int[] RepLevels;

	public float[] FactionStrengthLevels;

	public int CaptainsOrdersID;

	public float LastCaptainOrderLocalSetTime;

	public float LastCaptainOrderNetworkSetTime;

	private List<int> ProcessedProjIDs = new List<int>();

	private int playerIDCounter;

	private int droppedPlayerItemIDCounter;

	private int botPlayerIDCounter;

	public int ServerFireIDCounter;

	public int ServerProjIDCounter;

	public int PawnInvItemIDCounter;

	public int TraderIDCounter;

	public int PawnBaseIDCounter;

	public static int ServerSpaceTargetIDCounter;

	public List<PLServerClassInfo> ClassInfos;

	public PLPawnInventoryBase ResearchLockerInventory;

	public int CrewIDCounter;

	private PLMarkovStringGenerator m_CUShipNameGenerator;

	private PLMarkovStringGenerator m_WDShipNameGenerator;

	private PLMarkovStringGenerator m_AOGShipNameGenerator;

	private List<PLPersistantShipInfo> m_AllPSIs = new List<PLPersistantShipInfo>();

	private List<string> m_NPCNames = new List<string>();

	private int m_ServerMs;

	private float TimeLastFactionUpdate;

	public bool IronmanModeIsActive;

	public float LocalCachedPlayerByClass_LastChangedTime;

	private bool ShowDebugInfo;

	public List<PLCrew> AllCrews = new List<PLCrew>();

	public bool ClientHasStarmap;

	public bool ClientHasFullStarmap;

	private List<PLPlayer> LocalCachedPlayerByClass = new List<PLPlayer>();

	public Dictionary<int, int> LastShipUpdateRecieveTime = new Dictionary<int, int>();

	public Dictionary<int, int> LastSwarmCommanderUpdateRecieveTime = new Dictionary<int, int>();

	public Dictionary<int, int> LastShipHeartbeatPartOneRecieveTime = new Dictionary<int, int>();

	public Dictionary<int, int> LastShipHeartbeatPartTwoRecieveTime = new Dictionary<int, int>();

	public Dictionary<int, int> LastPawnUpdateRecieveTime = new Dictionary<int, int>();

	public Dictionary<int, int> LastSpaceTurretUpdateRecieveTime = new Dictionary<int, int>();

	public Dictionary<int, Dictionary<int, int>> LastTurretUpdateRecieveTime = new Dictionary<int, Dictionary<int, int>>();

	public Dictionary<int, Dictionary<int, int>> LastAutoTurretUpdateRecieveTime = new Dictionary<int, Dictionary<int, int>>();

	private Dictionary<int, float> m_PlayerIDToAmmoTakenSinceWarpMap = new Dictionary<int, float>();

	private bool m_PlayerIDToAmmoTakenSinceWarpMap_NotificationSent;

	public List<PLPersistantShipInfo_FBRival> Client_VirtualPSIList = new List<PLPersistantShipInfo_FBRival>();

	public Dictionary<int, int> PlayersToBiscuitsSoldSinceWarp = new Dictionary<int, int>();

	public List<PLProjectile> m_ActiveProjectiles = new List<PLProjectile>();

	private Dictionary<int, float> LastShipComponentServerUpdateTimes = new Dictionary<int, float>();

	public int ServerTagIDCounter;

	public int PlayerCrew_BiscuitsSold;

	public int PlayerCrew_BiscuitsSold_WhenContestEnded;

	public bool PlayerCrew_WonFBContest;

	public const int FBCampaign_ContestTargetBiscuitCount = 5000;

	public int TotalSectorCount;

	public int GalaxySeed;

	public PLRand GalaxyRandomGen;

	public int CrewFactionID;

	public bool IsCrewRepRevealed;

	public bool LongRangeCommsDisabled;

	public bool BiscuitBombAvailable;

	public bool BiscuitContestIsOver;

	public int[] Client_SectorsWithKeepers;

	public List<int> AlreadyAttemptedToStartPickupMissionID = new List<int>();

	private float TimeLastHeartbeat;

	private const float HeartbeatTimer = 0.33f;

	public float LobbyPropertiesUpdateLastTime;

	private const float LobbyPropertiesUpdateTimer = 1f;

	private float LastQueueRPCUpdateTime;

	public List<PLPlayer> AllPlayers = new List<PLPlayer>();

	public List<PLMissionBase> AllMissions = new List<PLMissionBase>();

	public float lifetime;

	public SaveGameData LatestSaveGameData;

	/// <summary>
	/// Four slots, blanked in Start and read by CustomCaptainsOrderText.
	/// </summary>
	private string[] CustomCaptainOrders = new string[4];

	private bool[] CustomCaptainOrders_NetDirty = new bool[4];

	/// <summary>
	/// One bit per talent index; a set bit means locked. Rebuilt by ResetTalentLockedStatus.
	/// </summary>
	public long TalentLockedStatus;

	/// <summary>
	/// Six entries, zeroed in Start.
	/// </summary>
	public int[] ResearchMaterials = new int[6];

	public ETalents TalentToResearch;

	public int JumpsNeededToResearchTalent;

	public List<int>[] PreviouslySetupAIPriorities = new List<int>[8];

	/// <summary>
	/// One bit per chaos event; cleared in Start and only ever set by SetChaosEventAsActive.
	/// </summary>
	public long ActiveChaosEvents;

	/// <summary>
	/// Newest entry first, at most 250 lines, kept in step line for line with ShipLogRight.
	/// </summary>
	public string ShipLog;

	public string ShipLogRight;

	/// <summary>
	/// Every dialogue actor created by GetPDAForNPC and GetPDAForShip; both methods search this
	/// list before creating a new one.
	/// </summary>
	public List<PLPersistantDialogueActor> AllPDAs = new List<PLPersistantDialogueActor>();

	private float lastSendShipLogMsg;

	/// <summary>
	/// Filled only on the master client by AddToShipLog when the entry is not local.
	/// </summary>
	private List<PLServer.ShipLogQueueMsg> ShipLogQueue = new List<PLServer.ShipLogQueueMsg>();

	private bool localCaptainHasBeenSetup;

	private float LastNetworkStatDeltaUpdateTime;

	private float LastNetworkSendWarpDestTime;

	private bool SentVerificationMessage;

	[HideInInspector]
	public bool DrawNetworkStats;

	public Dictionary<string, int> RPCCallCount = new Dictionary<string, int>();

	public Dictionary<string, int> RPCCallCount_Delta5s;

	public Dictionary<string, int> SerializeCallSize = new Dictionary<string, int>();

	public Dictionary<string, int> SerializeCallSize_Delta5s;

	private PhotonPlayer m_AIPriorityInfo_RequestingPlayer;

	private int m_AIPriorityInfo_TargetPlayerID;

	private float m_AIPriorityInfo_TimeRequested;
}
