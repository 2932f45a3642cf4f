/*
 * A crew bot's AI runs on a Behave behaviour tree: Awake builds the tree, and Start launches one
 * coroutine that ticks it on the master client and another that searches for jetpack arcs. On each
 * tree tick, SelectTopPriority scores every priority with UpdateRequestPercents and
 * UpdateResultImportances, lowers each score by how many other same-team bots already chose it,
 * and returns the winner. The Tick*Action methods for the winning branch then write a target
 * position, TLI, interior and item-use request into the public AI_* fields and into the pawn's
 * PLBotController. Update runs every frame, apart from the tree. It holds or releases turret, ship
 * and sensor-dish control, shifts control of nearby screens, and on the master client tries
 * biscuit sales.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Behave.Runtime;
using Pathfinding;
using Tree = Behave.Runtime.Tree;

/// <summary>
/// Crew AI component for one bot player. Most methods go through PlayerOwner's pawn and the
/// PLBotController found on it, and only write targets for that controller to act on.
/// </summary>
public class PLBot : BACrewAILibrary_CrewBlueprint
{
	/// <summary>
	/// Crew tree created in Awake. Only the master client ticks it, in BeginTreeUpdates.
	/// </summary>
	protected Tree m_Tree;

	/// <summary>
	/// Player this bot acts for. Update reads ActiveMainPriority from it without a guard, so it is
	/// expected to be set before the component's first Update.
	/// </summary>
	public PLPlayer PlayerOwner;

	/// <summary>
	/// Fetched lazily in Update from the owner's pawn, and null until a pawn exists. Most tick
	/// methods check it before writing the AI_Item fields.
	/// </summary>
	private PLBotController MyBotController;

	public float LastExecutedProgramTime = float.MinValue;

	public float LastStartedReactorTempCooloffTime = float.MinValue;

	public float LastSetCoolantTime = float.MinValue;

	public float LastSetCrewControlStatusTime = float.MinValue;

	private float LastNetworkPawnUpdateTime = float.MinValue;

	/// <summary>
	/// Whether the controller should path to AI_TargetPos. Actions clear it once the bot is close
	/// enough to act in place: within 1 unit of an enemy, 6 units of a fire, or about 2.45 units of
	/// the cloaking panel.
	/// </summary>
	public bool EnablePathing = true;

	/// <summary>
	/// Destination handed to the controller. TickGoCloseToCaptainAction and TickFindInvaderAction
	/// may move it up to a few units off the raw point so the bot does not stand on its goal.
	/// </summary>
	public Vector3 AI_TargetPos;

	/// <summary>
	/// Destination before any random offset. Every action that sets AI_TargetPos also sets this,
	/// usually to the same value.
	/// </summary>
	public Vector3 AI_TargetPos_Raw;

	/// <summary>
	/// Location the bot should be in. Several actions reset it to the starting ship's TLI and clear
	/// AI_TargetInterior.
	/// </summary>
	public PLTeleportationLocationInstance AI_TargetTLI;

	public PLInterior AI_TargetInterior;

	/// <summary>
	/// Turret this bot is claiming or holds. TickManTurretAction sets it when the bot is within 4
	/// units. Update requests or releases control for it and clears it once control is no longer
	/// held.
	/// </summary>
	private PLTurret MannedTurret;

	/// <summary>
	/// Ship whose helm this bot claims. Update requests control while flag2 is set and drops the
	/// reference when control is released or lost.
	/// </summary>
	public PLShipInfo MannedShip;

	/// <summary>
	/// Written by other code. Update treats the bot as wanting the sensor dish for 1 second after
	/// this time.
	/// </summary>
	public float LastInRangeForSensorDishTime;

	/// <summary>
	/// Raw demand per displayed priority id, filled by UpdateRequestPercents. Loops over 65 ids
	/// stop at this array's 32 entries, so only ids 0 to 31 ever get a score.
	/// </summary>
	private float[] PriorityRequestPercents = new float[32];

	/// <summary>
	/// Request × custom level × timing modifier per id, filled by UpdateResultImportances and read
	/// by GetPriorityValue.
	/// </summary>
	private float[] PriorityResultImportances = new float[32];

	/// <summary>
	/// Starts at 0 and eases toward 1 in Update, so an importance builds up over time. At a steady
	/// frame rate it follows about 1 − e^(−0.2t): about 0.63 after 5 seconds and 0.86 after 10.
	/// </summary>
	private float[] PriorityTimingModifiers = new float[32];

	/// <summary>
	/// Throttles the screen-capture pass in Update to one pass per 0.25 seconds.
	/// </summary>
	private float LastScreenCaptureTime = float.MinValue;

	/// <summary>
	/// Throttles master-side biscuit sale attempts to one per second.
	/// </summary>
	private float LastAttemptBiscuitSellTime = float.MinValue;

	/// <summary>
	/// Repair depots found among the current ship's sensor objects. Update rebuilds it at most
	/// every 5 seconds, and only while aboard a player ship.
	/// </summary>
	private List<PLRepairDepot> cachedRepairDepotList = new List<PLRepairDepot>();

	private float LastRepairDepotListTime;

	private BLCrewAILibrary.PriorityType LastPriorityType;

	private BLCrewAILibrary.PriorityType CurrentPriorityType;

	private EAIPriorityListDisplayed CurrentPriorityTypeDisplayed;

	/// <summary>
	/// Time of the last Init* action. The fire, invader and atrium ticks use it to stay Running for
	/// a short window after a branch starts.
	/// </summary>
	private float LastInitTime;

	/// <summary>
	/// Count, per displayed id, of other same-team bots currently showing that priority. It is
	/// rebuilt on each SelectTopPriority and is null before the first call, which makes
	/// GetPriorityValue return 0.
	/// </summary>
	private int[] restOfCrewPriorities;

	/// <summary>
	/// Ticks the tree at random intervals while the application plays. On clients that are not the
	/// master it only waits.
	/// </summary>
	private IEnumerator BeginTreeUpdates()
	{
		while (Application.isPlaying)
		{
			// Any finished result, success or failure, resets the tree so the next tick starts
			// again from the root.
			if (PhotonNetwork.isMasterClient && m_Tree != null && m_Tree.Tick() != BehaveResult.Running)
			{
				m_Tree.Reset();
			}
			// A random 0.35 to 1 second wait spreads bots' ticks apart instead of running them all
			// in the same frame.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.35f, 1f));
		}
	}

	private void Awake()
	{
		m_Tree = BLCrewAILibrary.InstantiateTree(BLCrewAILibrary.TreeType.CREW, this);

	}

	public BLCrewAILibrary.PriorityType GetCurrentPriority()
	{
		return CurrentPriorityType;
	}

	public EAIPriorityListDisplayed GetCurrentPriorityDisplayed()
	{
		return CurrentPriorityTypeDisplayed;
	}

	/// <summary>
	/// Forgets the turret reference only. It sends no release request, so turret control on the
	/// ship is left as it is.
	/// </summary>
	public void ResetOnGameOver()
	{

		MannedTurret = null;
	}

	/// <summary>
	/// Returns the cached depot whose position is nearest, by squared distance, to the ship's
	/// exterior. Returns null when the cache is empty or every entry is destroyed. The cache can be
	/// up to 5 seconds old.
	/// </summary>
	private PLRepairDepot GetClosestRepairDepot(PLShipInfoBase inShip)
	{
		PLRepairDepot result = null;
		float num = float.MaxValue;
		foreach (PLRepairDepot item in cachedRepairDepotList)
		{
			if (item != null)
			{
				float sqrMagnitude = (inShip.Exterior.transform.position - item.transform.position).sqrMagnitude;
				if (sqrMagnitude < num)
				{
					result = item;
					num = sqrMagnitude;
				}
			}
		}
		return result;
	}

	private void RequestExitAllTurrets()
	{

	}

	/// <summary>
	/// Set by SolveForJetpackAction once a clear arc is found. Start, End and Midpoint are the
	/// arc's control points. StartTime marks acceptance, and TargetTime holds the arc length.
	/// </summary>
	public bool JetpackAction_IsActive;

	public Vector3 JetpackAction_Start;

	public Vector3 JetpackAction_End;

	public Vector3 JetpackAction_Midpoint;

	public float JetpackAction_StartTime;

	public float JetpackAction_TargetTime;
	
	/// <summary>
	/// Update refreshes this every frame while a jetpack action is active.
	/// </summary>
	public float JetpackAction_LastActiveTime;
	
	/// <summary>
	/// Working copies of the arc being tested. They are promoted to the JetpackAction_* fields only
	/// if the whole arc passes.
	/// </summary>
	private Vector3 jetpackStart;

	private Vector3 jetpackEnd;

	private Vector3 jetpackMidpoint;

	/// <summary>
	/// Largest curve parameter whose segment has been checked clear. The arc is accepted only once
	/// it reaches 1.
	/// </summary>
	private float tValid;

	private float LastTimeJetpackActionBeginCurveTest;

	public bool Debug_JetpackCurve = true;

	public int Debug_JetpackCurve_DrawLevelMax = 10;

	/// <summary>
	/// Per-frame upkeep, separate from the tree. It refreshes caches, eases timing modifiers, and
	/// reconciles turret, ship and dish control with the owner's active priority. It also nudges
	/// nearby screen control and, on the master client, tries a biscuit sale.
	/// </summary>
	private void Update()
	{
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && MyBotController == null)
		{
			MyBotController = PlayerOwner.GetPawn().GetComponent<PLBotController>();
		}
		bool flag = false;
		bool flag2 = false;
		if (JetpackAction_IsActive)
		{
			JetpackAction_LastActiveTime = Time.time;
		}
		// Rebuilds the repair-depot cache every 5 seconds by searching each sensor object's
		// children for a PLRepairDepot.
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null && Time.time - LastRepairDepotListTime > 5f && PlayerOwner.GetPawn().CurrentShip.GetIsPlayerShip())
		{
			LastRepairDepotListTime = Time.time;
			cachedRepairDepotList.Clear();
			List<PLSensorObject> allSensorObjects = PlayerOwner.GetPawn().CurrentShip.GetAllSensorObjects();
			foreach (PLSensorObject pLSensorObject in allSensorObjects)
			{
				if (pLSensorObject != null)
				{
					PLRepairDepot componentInChildren = pLSensorObject.GetComponentInChildren<PLRepairDepot>();
					if (componentInChildren != null)
					{
						cachedRepairDepotList.Add(componentInChildren);
					}
				}
			}
		}
		// Moves each timing modifier a fraction Time.deltaTime × 0.2 of the way to 1.
		for (int j = 0; j < 32; j++)
		{
			PriorityTimingModifiers[j] = Mathf.Lerp(PriorityTimingModifiers[j], 1f, Time.deltaTime * 0.2f);
		}
		// flag allows the bot to hold a turret. It is set for main priority E_CLASS_HIGH_BAND or
		// E_CLASS_MAIN when TypeData is 4.
		if (PlayerOwner.ActiveMainPriority != null && ((PlayerOwner.ActiveMainPriority.Type == AIPriorityType.E_CLASS_HIGH_BAND && PlayerOwner.ActiveMainPriority.TypeData == 4) || (PlayerOwner.ActiveMainPriority.Type == AIPriorityType.E_CLASS_MAIN && PlayerOwner.ActiveMainPriority.TypeData == 4)))
		{
			flag = true;
		}
		// flag2 allows the bot to hold ship control. It is set for main priority E_CLASS_MAIN with
		// TypeData 32.
		if (PlayerOwner.ActiveMainPriority != null && PlayerOwner.ActiveMainPriority.Type == AIPriorityType.E_CLASS_MAIN && PlayerOwner.ActiveMainPriority.TypeData == 32)
		{
			flag2 = true;
		}
		// Turret reconciliation, in order. If the bot wants the turret but doesn't hold it, it
		// first releases any of turret ids 0 to 4 that it holds, then requests this one. If it
		// holds the turret but flag is off, it releases it. Finally, if control is still not this
		// player's, the reference is dropped, including right after a request that has not yet
		// taken effect. TickManTurretAction claims it again later.
		if (MannedTurret != null)
		{
			if (MannedTurret.ShipStats.Ship.GetCurrentTurretControllerPlayerID(MannedTurret.TurretID) != PlayerOwner.GetPlayerID() && flag)
			{
				// A player id of -1 would match free turrets, so the release sweep is skipped for
				// it.
				if (PlayerOwner.GetPlayerID() != -1)
				{
					for (int k = 0; k < 5; k++)
					{
						if (MannedTurret.ShipStats.Ship.GetCurrentTurretControllerPlayerID(k) == PlayerOwner.GetPlayerID())
						{
							MannedTurret.ShipStats.Ship.RequestTurretControl(k, -1);
						}
					}
				}
				MannedTurret.ShipStats.Ship.RequestTurretControl(MannedTurret.TurretID, PlayerOwner.GetPlayerID());
			}
			if (MannedTurret.ShipStats.Ship.GetCurrentTurretControllerPlayerID(MannedTurret.TurretID) == PlayerOwner.GetPlayerID() && !flag)
			{
				MannedTurret.ShipStats.Ship.RequestTurretControl(MannedTurret.TurretID, -1);
				MannedTurret = null;
			}
			if (MannedTurret != null && MannedTurret.ShipStats.Ship.GetCurrentTurretControllerPlayerID(MannedTurret.TurretID) != PlayerOwner.GetPlayerID())
			{
				MannedTurret = null;
			}
		}
		// Same hold, release and forget pattern as the turret, applied to ship control with flag2.
		if (MannedShip != null)
		{
			if (MannedShip.GetCurrentShipControllerPlayerID() != PlayerOwner.GetPlayerID() && flag2)
			{
				MannedShip.RequestShipControl(PlayerOwner.GetPlayerID());
			}
			if (MannedShip.GetCurrentShipControllerPlayerID() == PlayerOwner.GetPlayerID() && !flag2)
			{
				MannedShip.RequestShipControl(-1);
				MannedShip = null;
			}
			if (MannedShip != null && MannedShip.GetCurrentShipControllerPlayerID() != PlayerOwner.GetPlayerID())
			{
				MannedShip = null;
			}
		}
		// Claims the sensor dish only when it is free (-1) and releases it only when this player
		// holds it. The local id is set at once and the master client is asked by RPC to confirm.
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null && PlayerOwner.GetPawn().CurrentShip.MyScreenBase != null && !PlayerOwner.GetPawn().IsDead)
		{
			bool flag3 = Time.time - LastInRangeForSensorDishTime < 1f;
			bool flag4 = flag3;
			bool flag5 = PlayerOwner.GetPawn().CurrentShip.SensorDishControllerPlayerID == PlayerOwner.GetPlayerID();
			if (flag4 != flag5)
			{
				if (flag4)
				{
					if (PlayerOwner.GetPawn().CurrentShip.SensorDishControllerPlayerID == -1)
					{
						PlayerOwner.GetPawn().CurrentShip.SensorDishControllerPlayerID = PlayerOwner.GetPlayerID();
						PlayerOwner.GetPawn().CurrentShip.photonView.RPC("RequestSensorDishController", PhotonTargets.MasterClient, PlayerOwner.GetPlayerID());
					}
				}
				else if (PlayerOwner.GetPawn().CurrentShip.SensorDishControllerPlayerID == PlayerOwner.GetPlayerID())
				{
					PlayerOwner.GetPawn().CurrentShip.SensorDishControllerPlayerID = -1;
					PlayerOwner.GetPawn().CurrentShip.photonView.RPC("RequestSensorDishController", PhotonTargets.MasterClient, -1);
				}
			}
		}
		// Every 0.25 seconds, screens within 4 units (squared 16) shift control. Team 0 raises
		// PlayerControlAlpha by 0.025 × (1 + Talents[48] × 0.05), for example 0.0275 at talent 2.
		// Other teams lower it by 0.025 × (1 − Talents[47] × 0.05), using the cached class-0
		// friendly player's talents, and skip the step when there is none.
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null && PlayerOwner.GetPawn().CurrentShip.MyScreenBase != null && !PlayerOwner.GetPawn().IsDead)
		{
			float num = 16f;
			if (Time.time - LastScreenCaptureTime > 0.25f)
			{
				PLPlayer pLPlayer = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
				foreach (PLUIScreen allScreen in PlayerOwner.GetPawn().CurrentShip.MyScreenBase.AllScreens)
				{
					if (!(allScreen != null))
					{
						continue;
					}
					float sqrMagnitude = (allScreen.transform.position - PlayerOwner.GetPawn().transform.position).sqrMagnitude;
					if (!(sqrMagnitude < num))
					{
						continue;
					}
					float playerControlAlpha2 = allScreen.PlayerControlAlpha;
					if (PlayerOwner.TeamID == 0)
					{
						allScreen.PlayerControlAlpha += 0.025f * (1f + PlayerOwner.Talents[48] * 0.05f);
						allScreen.LocalPlayerControlAlphaDelta += 0.025f * (1f + PlayerOwner.Talents[48] * 0.05f);
					}
					else if (pLPlayer != null)
					{
						allScreen.PlayerControlAlpha -= 0.025f * (1f - pLPlayer.Talents[47] * 0.05f);
						allScreen.LocalPlayerControlAlphaDelta -= 0.025f;
					}
					// Alpha is kept in 0 to 1. Only the master client flags a screen as changed,
					// and only for a change larger than 0.001.
					allScreen.PlayerControlAlpha = Mathf.Clamp01(allScreen.PlayerControlAlpha);
					if (PhotonNetwork.isMasterClient && Mathf.Abs(playerControlAlpha2 - allScreen.PlayerControlAlpha) > 0.001f)
					{
						allScreen.MarkAsRecentlyChangedLocally();
					}
					// The throttle time is written only after a screen in range has been
					// processed, so while none is near, the scan repeats every frame.
					LastScreenCaptureTime = Time.time;
				}
			}
		}
		// Sale attempts run only on the master client, at most once a second, while the player
		// ship is out of warp and more than 1 second past its last warp.
		if (PhotonNetwork.isMasterClient && Time.time - LastAttemptBiscuitSellTime > 1f && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp && PLEncounterManager.Instance.PlayerShip.MyShipControl != null && PLEncounterManager.Instance.PlayerShip.MyShipControl.TimeSinceWarp > 1f)
		{
			LastAttemptBiscuitSellTime = Time.time;
			// Returns from Update, which is safe here because this is the last block. Selling
			// needs sale attempts left, a live pawn, team 0 and FactionID 3.
			if (!(PlayerOwner != null) || PlayerOwner.FBSellAttemptsLeft <= 0 || !(PlayerOwner.GetPawn() != null) || PlayerOwner.GetPawn().IsDead || PlayerOwner.TeamID != 0 || PlayerOwner.FactionID != 3)
			{
				return;
			}
			// Only the first buyer within 4 units that has not yet marked this bot is tried each
			// second; every outcome breaks out of the loop.
			foreach (PLDialogueActorInstance allDialogueActorInstance in PLDialogueActorInstance.AllDialogueActorInstances)
			{
				if (allDialogueActorInstance != null && allDialogueActorInstance.WillBuyBiscuits)
				{
					Vector3 vector = allDialogueActorInstance.transform.position - PlayerOwner.GetPawn().transform.position;
					float sqrMagnitude2 = vector.sqrMagnitude;
					if (!(sqrMagnitude2 < 16f) || allDialogueActorInstance.SellHistoryToBots.Contains(this))
					{
						continue;
					}
					// The roll is Random.value × clamp01(desire × 0.05). With desire 10 it is
					// capped at 0.5, so only the 1-to-7-biscuit result or a miss can happen. A
					// crate sale needs desire above 19.5, plus crate supply.
					float value = UnityEngine.Random.value * Mathf.Clamp01(allDialogueActorInstance.BiscuitBuyerData.GetScaledBiscuitDesireCount(PlayerOwner) * 0.05f);
					if (value > 0.975f && PLEncounterManager.Instance.PlayerShip.FBCrateSupply > 0)
					{
						PLServer.Instance.photonView.RpcSecure("ClientSoldCrate", PhotonTargets.MasterClient, true, PlayerOwner.GetPlayerID(), 1);
						PLServer.Instance.photonView.RpcSecure("ClientSoldBiscuits", PhotonTargets.MasterClient, true, PlayerOwner.GetPlayerID(), 100);
						allDialogueActorInstance.SellHistoryToBots.Add(this);
						break;
					}
					if (value > 0.8f)
					{
						PLServer.Instance.photonView.RpcSecure("ClientSoldBiscuits", PhotonTargets.MasterClient, true, PlayerOwner.GetPlayerID(), 25);
						allDialogueActorInstance.SellHistoryToBots.Add(this);
						break;
					}
					if (value > 0.2f)
					{
						// Random.Range with int arguments excludes the upper bound, so this sells
						// 1 to 7 biscuits. The buyer is marked with only a 30% chance, so it can
						// be sold to again.
						PLServer.Instance.photonView.RpcSecure("ClientSoldBiscuits", PhotonTargets.MasterClient, true, PlayerOwner.GetPlayerID(), UnityEngine.Random.Range(1, 8));
						if (UnityEngine.Random.value < 0.3f)
						{
							allDialogueActorInstance.SellHistoryToBots.Add(this);
						}
						break;
					}
					// A miss uses up one sale attempt and marks the buyer so this bot skips it
					// from then on.
					PlayerOwner.FBSellAttemptsLeft--;
					allDialogueActorInstance.SellHistoryToBots.Add(this);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Maps a displayed priority id to the tree branch that runs it, and any id not listed gives
	/// STATUE. The listed ids are the ones DoesOrderHaveAITree accepts, so a new order needs both
	/// switches updated.
	/// </summary>
	private BLCrewAILibrary.PriorityType GetPriorityTypeFromID(int inID)
	{
		switch ((EAIPriorityListDisplayed)inID)
		{
		case EAIPriorityListDisplayed.BOARD_ENEMY_SHIP:
			return BLCrewAILibrary.PriorityType.JETPACK_TO;
		case EAIPriorityListDisplayed.CAPTURE_SCREENS:
			return BLCrewAILibrary.PriorityType.FIND_AND_CAPTURE_SCREENS;
		case EAIPriorityListDisplayed.CLOSE_TO_CAPTAIN:
			return BLCrewAILibrary.PriorityType.GO_NEAR_CAPTAIN;
		case EAIPriorityListDisplayed.ENG_LOWER_SHIELDS_IN_DEPOT:
			return BLCrewAILibrary.PriorityType.LOWER_SHIELDS_FOR_REPAIR;
		case EAIPriorityListDisplayed.FIRE_PATROL:
			return BLCrewAILibrary.PriorityType.GO_TO_FIRE;
		case EAIPriorityListDisplayed.HEAL_SELF:
			return BLCrewAILibrary.PriorityType.GO_TO_ATRIUM;
		case EAIPriorityListDisplayed.MAN_STATION:
			return BLCrewAILibrary.PriorityType.OPTIMIZE_STATION;
		case EAIPriorityListDisplayed.MAN_TURRET:
			return BLCrewAILibrary.PriorityType.MAN_TURRET;
		case EAIPriorityListDisplayed.REPAIR_SYSTEM:
			return BLCrewAILibrary.PriorityType.REPAIR_SYSTEM;
		case EAIPriorityListDisplayed.REPEL_INVADERS:
			return BLCrewAILibrary.PriorityType.FIGHT_INVADERS;
		case EAIPriorityListDisplayed.STARTUP_SHIP:
			return BLCrewAILibrary.PriorityType.STARTUP_SHIP;
		default:
			return BLCrewAILibrary.PriorityType.STATUE;
		}
	}

	/// <summary>
	/// Discounts an id's importance by 20% for each other same-team bot already showing it. For
	/// example, importance 2 with two others gives 2 × 0.6 = 1.2, five others give 0, and six make
	/// it negative. Ids at or above 32 and calls before the first selection give 0.
	/// </summary>
	public float GetPriorityValue(int priorityID)
	{
		if (restOfCrewPriorities != null && PriorityResultImportances.Length > priorityID)
		{
			return PriorityResultImportances[priorityID] * (1f - restOfCrewPriorities[priorityID] * 0.2f);
		}
		return 0f;
	}

	/// <summary>
	/// Called by the tree to choose a branch. It refreshes requests and importances, counts peers,
	/// then scans every id. While the chosen type is still STATUE, each id replaces it regardless
	/// of value. After that, only a strictly higher value wins, so ties go to the lower id. Returns
	/// the tree's priority type as an int, or the base choice when there is no owner.
	/// </summary>
	public override int SelectTopPriority(Tree sender, params int[] ids)
	{
		UpdateRequestPercents();
		UpdateResultImportances();
		if (PlayerOwner != null)
		{
			float num = float.MinValue;
			CurrentPriorityType = BLCrewAILibrary.PriorityType.STATUE;
			// Size 65 matches the displayed-id range the scans expect. Importances beyond 31 are
			// still read as 0.
			int num2 = 65;
			restOfCrewPriorities = new int[num2];
			foreach (PLPlayer allPlayer in PLServer.Instance.AllPlayers)
			{
				// Counts only other bots on the same team that have a PLBot, indexed by the
				// priority id each one displays.
				if (allPlayer != null && allPlayer.TeamID == PlayerOwner.TeamID && allPlayer.IsBot && allPlayer != PlayerOwner && allPlayer.MyBot != null)
				{
					restOfCrewPriorities[(int)allPlayer.MyBot.CurrentPriorityTypeDisplayed]++;
				}
			}
			for (int i = 0; i < num2; i++)
			{
				float priorityValue = GetPriorityValue(i);
				if (priorityValue > num || CurrentPriorityType == BLCrewAILibrary.PriorityType.STATUE)
				{
					CurrentPriorityTypeDisplayed = (EAIPriorityListDisplayed)i;
					CurrentPriorityType = GetPriorityTypeFromID(i);
					num = priorityValue;
				}
			}
			// Clearing the controller's path when the branch changes makes it plan again for the
			// new target instead of finishing the old route.
			if (CurrentPriorityType != LastPriorityType && MyBotController != null)
			{
				MyBotController.Path = null;
			}
			LastPriorityType = CurrentPriorityType;
			return (int)CurrentPriorityType;
		}
		return base.SelectTopPriority(sender, ids);
	}

	/// <summary>
	/// True for the 11 displayed orders that have a tree branch. UpdateRequestPercents gives every
	/// other id a request of 0.
	/// </summary>
	public static bool DoesOrderHaveAITree(EAIPriorityListDisplayed inType)
	{
		switch (inType)
		{
		case EAIPriorityListDisplayed.REPAIR_SYSTEM:
		case EAIPriorityListDisplayed.FIRE_PATROL:
		case EAIPriorityListDisplayed.REPEL_INVADERS:
		case EAIPriorityListDisplayed.MAN_STATION:
		case EAIPriorityListDisplayed.MAN_TURRET:
		case EAIPriorityListDisplayed.CLOSE_TO_CAPTAIN:
		case EAIPriorityListDisplayed.BOARD_ENEMY_SHIP:
		case EAIPriorityListDisplayed.STARTUP_SHIP:
		case EAIPriorityListDisplayed.HEAL_SELF:
		case EAIPriorityListDisplayed.CAPTURE_SCREENS:
		case EAIPriorityListDisplayed.ENG_LOWER_SHIELDS_IN_DEPOT:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Only team 0 bots answer captain's orders. The id is compared with the server's current order
	/// id, and without a server the answer is false.
	/// </summary>
	private bool ShouldRespondToCaptainsOrderID(int inID)
	{
		if (PlayerOwner != null && PlayerOwner.TeamID == 0 && PLServer.Instance != null)
		{
			return PLServer.Instance.CaptainsOrdersID == inID;
		}
		return false;
	}

	/// <summary>
	/// Sends the bot to the startup switchboard and tunes every suitable screen within about 11.2
	/// units (squared 125). It clears item use and always reports Success.
	/// </summary>
	public override BehaveResult TickLowerShieldsForRepairAction(Tree sender)
	{
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null && PlayerOwner.GetPawn().CurrentShip.StartupSwitchBoard != null)
		{
			AI_TargetPos = PlayerOwner.GetPawn().CurrentShip.StartupSwitchBoard.transform.position;
			AI_TargetPos_Raw = AI_TargetPos;
			EnablePathing = true;
		}
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null && PlayerOwner.GetPawn().CurrentShip.MyScreenBase != null)
		{
			List<PLUIScreen> allScreens = PlayerOwner.GetPawn().CurrentShip.MyScreenBase.AllScreens;
			foreach (PLUIScreen pLUIScreen in allScreens)
			{
				if (pLUIScreen != null)
				{
					float sqrMagnitude = (pLUIScreen.transform.position - PlayerOwner.GetPawn().transform.position).sqrMagnitude;
					if (sqrMagnitude < 125f && IsScreenSuitableForMe(pLUIScreen))
					{
						pLUIScreen.OptimizeForBot(this);
					}
				}
			}
		}
		if (MyBotController != null)
		{
			MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_NONE;
			MyBotController.AI_ShouldUseActiveItem = false;
			MyBotController.AI_Item_Target = null;
		}
		return BehaveResult.Success;
	}

	/// <summary>
	/// Counts consecutive calls made within 3 units of the chosen body, not seconds.
	/// </summary>
	private float timeRevivingPawn;

	/// <summary>
	/// Picks the nearest dead pawn that shares this pawn's TLI, interior and team, can be revived,
	/// has been dead over 1 second, and belongs to a RaceID 0 player. It paths to the graph node
	/// nearest that body. On the third consecutive call in range, the counter passes 2 and Revive
	/// is sent, then the counter restarts. It always returns Success.
	/// </summary>
	public BehaveResult TickReviveCrewmate()
	{
		PLPawn inPawn = null;
		float num = float.MaxValue;
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null)
		{
			List<PLPawn> allPawns = PLGameStatic.Instance.AllPawns;
			foreach (PLPawn item in allPawns)
			{
				if (item != null && item.MyCurrentTLI == PlayerOwner.GetPawn().MyCurrentTLI && item.MyInterior == PlayerOwner.GetPawn().MyInterior && item != PlayerOwner.GetPawn() && item.IsDead && item.GetPlayer() != null && item.GetPlayer().CanBeRevived && item.TimeDead > 1f && item.TeamID == PlayerOwner.GetPawn().TeamID && item.GetPlayer().RaceID == 0)
				{
					float num2 = Vector3.SqrMagnitude(item.transform.position - PlayerOwner.GetPawn().transform.position);
					if (num2 < num)
					{
						num = num2;
						inPawn = item;
					}
				}
			}
			if (inPawn != null)
			{
				PLPathfinderGraphEntity pGEforPlayer = PLPathfinder.GetInstance().GetPGEforPlayer(PlayerOwner);
				if (pGEforPlayer != null)
				{
					NNInfo nearest = pGEforPlayer.Graph.GetNearest(inPawn.transform.position);
					if (nearest.node != null)
					{
						AI_TargetPos = (Vector3)nearest.node.position;
						AI_TargetPos_Raw = AI_TargetPos;
						EnablePathing = true;
					}
					if (MyBotController != null)
					{
						MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_NONE;
						MyBotController.AI_ShouldUseActiveItem = false;
						MyBotController.AI_Item_Target = inPawn.transform;
					}
				}
				if (num < 9f)
				{
					timeRevivingPawn += 1f;
					if (timeRevivingPawn > 2f)
					{
						// A bot's revive goes to the master client. A human's goes to that
						// player's own client, and is skipped when that player's Photon player is
						// null.
						if (inPawn.GetPlayer().IsBot)
						{
							inPawn.photonView.RPC("Revive", PhotonTargets.MasterClient, PlayerOwner.GetPlayerID());
						}
						else if (inPawn.GetPlayer().GetPhotonPlayer() != null)
						{
							inPawn.photonView.RPC("Revive", inPawn.GetPlayer().GetPhotonPlayer(), PlayerOwner.GetPlayerID());
						}
						timeRevivingPawn = 0f;
					}
				}
				else
				{
					timeRevivingPawn = 0f;
				}
				return BehaveResult.Success;
			}
			timeRevivingPawn = 0f;
		}
		else
		{
			timeRevivingPawn = 0f;
		}
		if (MyBotController != null)
		{
			MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_NONE;
			MyBotController.AI_ShouldUseActiveItem = false;
			MyBotController.AI_Item_Target = null;
		}
		return BehaveResult.Success;
	}

	/// <summary>
	/// Chooses the nearest damaged pawn of the same TLI, interior and team whose player has RaceID
	/// 2, and paths to its nearest graph node. The repair item fires only with line of sight. With
	/// no patient, a repair request stays set but unused. It always returns Success.
	/// </summary>
	public BehaveResult TickRepairCrewmates()
	{
		PLPawn inPawn = null;
		float num = float.MaxValue;
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null)
		{
			List<PLPawn> allPawns = PLGameStatic.Instance.AllPawns;
			foreach (PLPawn item in allPawns)
			{
				if (item != null && item.MyCurrentTLI == PlayerOwner.GetPawn().MyCurrentTLI && item.MyInterior == PlayerOwner.GetPawn().MyInterior && item != PlayerOwner.GetPawn() && item.Health < item.MaxHealth && item.TeamID == PlayerOwner.GetPawn().TeamID && item.GetPlayer() != null && item.GetPlayer().RaceID == 2)
				{
					float num2 = Vector3.SqrMagnitude(item.transform.position - PlayerOwner.GetPawn().transform.position);
					if (num2 < num)
					{
						num = num2;
						inPawn = item;
					}
				}
			}
			if (inPawn != null)
			{
				PLPathfinderGraphEntity pGEforPlayer = PLPathfinder.GetInstance().GetPGEforPlayer(PlayerOwner);
				if (pGEforPlayer != null)
				{
					NNInfo nearest = pGEforPlayer.Graph.GetNearest(inPawn.transform.position);
					if (nearest.node != null)
					{
						AI_TargetPos = (Vector3)nearest.node.position;
						AI_TargetPos_Raw = AI_TargetPos;
						EnablePathing = true;
					}
					if (MyBotController != null)
					{
						MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_REPAIR;
						MyBotController.AI_ShouldUseActiveItem = PLGlobal.LineOfSight(inPawn.transform.position, MyBotController.transform.position, PlayerOwner.OnPlanet);
						MyBotController.AI_Item_Target = inPawn.transform;
					}
				}
				return BehaveResult.Success;
			}
		}
		if (MyBotController != null)
		{
			MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_REPAIR;
			MyBotController.AI_ShouldUseActiveItem = false;
			MyBotController.AI_Item_Target = null;
		}
		return BehaveResult.Success;
	}

	private float lastUsedCloakingSwitchTime;

	/// <summary>
	/// Walks to the cloaking panel while cloaking is off. Within 3 units it pulls a switch at most
	/// every 5 seconds: switch one when priming has not started, switch two once priming reaches
	/// 0.994. The lever animation RPC is throttled to once per 5 seconds per pawn.
	/// </summary>
	public void TickManageCloakingSys()
	{
		if (MyBotController != null)
		{
			MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_NONE;
			MyBotController.AI_ShouldUseActiveItem = false;
			MyBotController.AI_Item_Target = null;
		}
		if (!(PlayerOwner.GetPawn() == null) && !(PlayerOwner.GetPawn().CurrentShip == null) && !PlayerOwner.GetPawn().CurrentShip.GetIsCloakingSystemActive() && !(PlayerOwner.GetPawn().CurrentShip.CloakingPanel == null))
		{
			AI_TargetPos = PlayerOwner.GetPawn().CurrentShip.CloakingPanel.transform.position;
			AI_TargetPos_Raw = AI_TargetPos;
			float sqrMagnitude = (PlayerOwner.GetPawn().CurrentShip.CloakingPanel.transform.position - PlayerOwner.GetPawn().transform.position).sqrMagnitude;
			if (sqrMagnitude < 9f)
			{
				MyBotController.AI_Item_Target = PlayerOwner.GetPawn().CurrentShip.CloakingPanel.transform;
				if (Time.time - lastUsedCloakingSwitchTime > 5f)
				{
					if (!PlayerOwner.GetPawn().CurrentShip.GetIsCloakingSystemBeingPrimed())
					{
						lastUsedCloakingSwitchTime = Time.time;
						PlayerOwner.GetPawn().CurrentShip.CloakingPanel.PullSwitchOne(PlayerOwner.GetPlayerID());
						if (PlayerOwner.GetPawn() != null && Time.time - PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
						{
							PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
							PlayerOwner.GetPawn().photonView.RPC("Anim_PullLever", PhotonTargets.All);
						}
					}
					if (PlayerOwner.GetPawn().CurrentShip.GetIsCloakingSystemBeingPrimed() && PlayerOwner.GetPawn().CurrentShip.CloakingSystemPrimeAmt >= 0.994f)
					{
						lastUsedCloakingSwitchTime = Time.time;
						PlayerOwner.GetPawn().CurrentShip.CloakingPanel.PullSwitchTwo(PlayerOwner.GetPlayerID());
						if (PlayerOwner.GetPawn() != null && Time.time - PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
						{
							PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
							PlayerOwner.GetPawn().photonView.RPC("Anim_PullLever", PhotonTargets.All);
						}
					}
				}
			}
			// Pathing stops within about 2.45 units (squared 6), a little inside the 3-unit reach
			// used for the switches.
			EnablePathing = (sqrMagnitude > 6f);
		}
	}

	/// <summary>
	/// Sends the bot to the startup switchboard and tunes suitable screens within 8 units (squared
	/// 64). It always returns Success.
	/// </summary>
	public override BehaveResult TickStartupShipAction(Tree sender)
	{
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null && PlayerOwner.GetPawn().CurrentShip.StartupSwitchBoard != null)
		{
			AI_TargetPos = PlayerOwner.GetPawn().CurrentShip.StartupSwitchBoard.transform.position;
			AI_TargetPos_Raw = AI_TargetPos;
			EnablePathing = true;
		}
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null && PlayerOwner.GetPawn().CurrentShip.MyScreenBase != null)
		{
			List<PLUIScreen> allScreens = PlayerOwner.GetPawn().CurrentShip.MyScreenBase.AllScreens;
			foreach (PLUIScreen pLUIScreen in allScreens)
			{
				if (pLUIScreen != null)
				{
					float sqrMagnitude = (pLUIScreen.transform.position - PlayerOwner.GetPawn().transform.position).sqrMagnitude;
					if (sqrMagnitude < 64f && IsScreenSuitableForMe(pLUIScreen))
					{
						pLUIScreen.OptimizeForBot(this);
					}
				}
			}
		}
		if (MyBotController != null)
		{
			MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_NONE;
			MyBotController.AI_ShouldUseActiveItem = false;
			MyBotController.AI_Item_Target = null;
		}
		return BehaveResult.Success;
	}

	public override BehaveResult InitFindAtriumAction(Tree sender)
	{
		return base.InitFindAtriumAction(sender);
	}

	/// <summary>
	/// Walks to the ship's atrium. It returns Running while health is below 99% and less than 5
	/// seconds have passed since LastInitTime; otherwise it returns Success. No Init here sets
	/// LastInitTime, so the window counts from whichever Init ran last. With no ship the bot counts
	/// as healthy.
	/// </summary>
	public override BehaveResult TickFindAtriumAction(Tree sender)
	{
		bool flag = true;
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null)
		{
			float num = PlayerOwner.GetPawn().Health / PlayerOwner.GetPawn().MaxHealth;
			if (num < 0.99f)
			{
				flag = false;
			}
			AI_TargetPos = PlayerOwner.GetPawn().CurrentShip.MyAtrium.transform.position;
			AI_TargetPos_Raw = AI_TargetPos;
			EnablePathing = true;
		}
		if (MyBotController != null)
		{
			MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_NONE;
			MyBotController.AI_ShouldUseActiveItem = false;
			MyBotController.AI_Item_Target = null;
		}
		if (Time.time - LastInitTime < 5f && !flag)
		{
			return BehaveResult.Running;
		}
		return BehaveResult.Success;
	}

	/// <summary>
	/// Fills PriorityRequestPercents for ids 0 to 31. num is 1 only when the pawn's ship is on the
	/// pawn's team, so station, turret, fire and repair demand fall to 0 aboard a foreign ship.
	/// </summary>
	private void UpdateRequestPercents()
	{
		float num = 0f;
		float num2 = 1f;
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null)
		{
			num2 = Mathf.Clamp01(PlayerOwner.GetPawn().CurrentShip.MyStats.HullCurrent / PlayerOwner.GetPawn().CurrentShip.MyStats.HullMax);
			if (PlayerOwner.GetPawn().CurrentShip.TeamID == PlayerOwner.GetPawn().TeamID)
			{
				num = 1f;
			}
		}
		PLPlayer pLPlayer = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
		if (PlayerOwner != null)
		{
			int num3 = 65;
			for (int i = 0; i < num3 && i < PriorityRequestPercents.Length; i++)
			{
				EAIPriorityListDisplayed eAIPriorityListDisplayed = (EAIPriorityListDisplayed)i;
				// Ids without a tree branch get no demand, so they can only win through the STATUE
				// fallback in SelectTopPriority.
				if (!DoesOrderHaveAITree(eAIPriorityListDisplayed))
				{
					PriorityRequestPercents[i] = 0f;
					continue;
				}
				switch (eAIPriorityListDisplayed)
				{
				case EAIPriorityListDisplayed.BOARD_ENEMY_SHIP:
					PriorityRequestPercents[i] = 0f;
					break;
				// Demand rises as health falls, for example 0.3 × (1 − 0.4) = 0.18 at 40% health.
				// It is 0 without an atrium.
				case EAIPriorityListDisplayed.HEAL_SELF:
					if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null && PlayerOwner.GetPawn().CurrentShip.MyAtrium != null)
					{
						float healthRatio = PlayerOwner.GetPawn().Health / PlayerOwner.GetPawn().MaxHealth;
						PriorityRequestPercents[i] = 0.3f * (1f - healthRatio);
					}
					else
					{
						PriorityRequestPercents[i] = 0f;
					}
					break;
				// Averages control alpha over screens that are neither cloned nor auto-capture.
				// For teams other than 0 the average is inverted, and demand is 5 × (1 − average).
				// Team 0 at an average of 0.8 gives 1.0.
				case EAIPriorityListDisplayed.CAPTURE_SCREENS:
				{
					if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null)
					{
						float num5 = 0f;
						int num6 = 0;
						List<PLUIScreen> allScreens2 = PlayerOwner.GetPawn().CurrentShip.MyScreenBase.AllScreens;
						foreach (PLUIScreen pLUIScreen in allScreens2)
						{
							if (pLUIScreen != null && !pLUIScreen.IsClonedScreen && !pLUIScreen.AutoPlayerCaptureScreen)
							{
								num5 += pLUIScreen.PlayerControlAlpha;
								num6++;
							}
						}
						num5 /= num6;
						if (PlayerOwner.TeamID != 0)
						{
							num5 = 1f - num5;
						}
						PriorityRequestPercents[i] = 5f * (1f - num5);
					}
					else
					{
						PriorityRequestPercents[i] = 0f;
					}
					break;
				}
				// Demand is 0.2 when this pawn is off any ship, or, for team 0, when the cached
				// class-0 friendly player's pawn is. Captain's order 4 adds 0.3.
				case EAIPriorityListDisplayed.CLOSE_TO_CAPTAIN:
					PriorityRequestPercents[i] = 0f;
					if (PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip == null)
					{
						PriorityRequestPercents[i] = 0.2f;
					}
					else if (PlayerOwner.TeamID == 0 && pLPlayer != null && pLPlayer.GetPawn() != null && pLPlayer.GetPawn().CurrentShip == null)
					{
						PriorityRequestPercents[i] = 0.2f;
					}
					else
					{
						PriorityRequestPercents[i] = 0f;
					}
					if (ShouldRespondToCaptainsOrderID(4))
					{
						PriorityRequestPercents[i] += 0.3f;
					}
					break;
				// Each fire adds intensity × weight × 0.3, where weight is 1 − clamp(0.001 ×
				// squared distance, 0, 0.8). That is 1 at the bot and 0.2 beyond about 28 units.
				// Each fire also adds 0.2. For example, one fire of intensity 1 at 10 units gives
				// 0.27 + 0.2 = 0.47, which becomes 9.4 after class 4's ×20.
				case EAIPriorityListDisplayed.FIRE_PATROL:
				{
					if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null)
					{
						float num8 = 0f;
						Dictionary<int, PLFire>.ValueCollection values4 = PlayerOwner.GetPawn().CurrentShip.AllFires.Values;
						foreach (PLFire item4 in values4)
						{
							if (item4 != null)
							{
								float num9 = 1f - Mathf.Clamp(0.001f * (PlayerOwner.GetPawn().transform.position - item4.transform.position).sqrMagnitude, 0f, 0.8f);
								num8 += item4.Intensity * num9 * 0.3f;
							}
						}
						num8 += PlayerOwner.GetPawn().CurrentShip.AllFires.Count * 0.2f;
						PriorityRequestPercents[i] = Mathf.Clamp01(num8) * num;
						if (PlayerOwner != null)
						{
							if (PlayerOwner.GetClassID() == 0)
							{
								PriorityRequestPercents[i] *= 10f;
							}
							else if (PlayerOwner.GetClassID() == 2)
							{
								PriorityRequestPercents[i] *= 10f;
							}
							else if (PlayerOwner.GetClassID() == 4)
							{
								PriorityRequestPercents[i] *= 20f;
							}
						}
					}
					else
					{
						PriorityRequestPercents[i] = 0f;
					}
					break;
				}
				// Base 0.0125 on the bot's own ship. Class 1 gets 0.5, or 0 when another player
				// already controls the ship. Classes 2 and 4 get 0.05.
				case EAIPriorityListDisplayed.MAN_STATION:
					PriorityRequestPercents[i] = 0.0125f * num;
					if (PlayerOwner != null)
					{
						if (PlayerOwner.GetClassID() == 1)
						{
							PriorityRequestPercents[i] *= 40f;
							if (PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null && PlayerOwner.GetPawn().CurrentShip.GetCurrentShipControllerPlayerID() != -1 && PlayerOwner.GetPawn().CurrentShip.GetCurrentShipControllerPlayerID() != PlayerOwner.GetPlayerID())
							{
								PriorityRequestPercents[i] *= 0f;
							}
						}
						else if (PlayerOwner.GetClassID() == 2)
						{
							PriorityRequestPercents[i] *= 4f;
						}
						else if (PlayerOwner.GetClassID() == 4)
						{
							PriorityRequestPercents[i] *= 4f;
						}
					}
					break;
				// Base 0.0075, raised to 0.1875 for class 3.
				case EAIPriorityListDisplayed.MAN_TURRET:
					PriorityRequestPercents[i] = 0.0075f * num;
					if (PlayerOwner != null && PlayerOwner.GetClassID() == 3)
					{
						PriorityRequestPercents[i] *= 25f;
					}
					break;
				// Scales the worst weighted system damage from GetRepairSystemImportance by 0.3.
				// Classes 0 and 4 then multiply it by 5, class 2 by 2.
				case EAIPriorityListDisplayed.REPAIR_SYSTEM:
					if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null)
					{
						PriorityRequestPercents[i] = Mathf.Clamp01(GetRepairSystemImportance()) * 0.3f * num;
						if (PlayerOwner != null)
						{
							if (PlayerOwner.GetClassID() == 0)
							{
								PriorityRequestPercents[i] *= 5f;
							}
							else if (PlayerOwner.GetClassID() == 2)
							{
								PriorityRequestPercents[i] *= 2f;
							}
							else if (PlayerOwner.GetClassID() == 4)
							{
								PriorityRequestPercents[i] *= 5f;
							}
						}
					}
					else
					{
						PriorityRequestPercents[i] = 0f;
					}
					break;
				// A live enemy gives 60 and a ship system gives 2. Damage within 10 seconds
				// multiplies it by 4, and orders 6 or 9 by another 4, so a recently hit bot under
				// order 6 reaches 960. Under order 4, a target more than 6 units away caps demand
				// at 0.5. With no target, an own-team ship gives 0.2 per invader aboard.
				case EAIPriorityListDisplayed.REPEL_INVADERS:
				{
					PLCombatTarget outTarget = null;
					Transform nearestEnemyTargetTransform = GetNearestEnemyTargetTransform(ref outTarget);
					if (nearestEnemyTargetTransform != null)
					{
						if (outTarget != null)
						{
							PriorityRequestPercents[i] = 60f;
						}
						else
						{
							PriorityRequestPercents[i] = 2f;
						}
						if (MyBotController != null && MyBotController.MyPawn != null && Mathf.Abs(Time.time - MyBotController.MyPawn.LastDamageTakenTime) < 10f)
						{
							PriorityRequestPercents[i] *= 4f;
						}
						if (ShouldRespondToCaptainsOrderID(6) || ShouldRespondToCaptainsOrderID(9))
						{
							PriorityRequestPercents[i] *= 4f;
						}
						if (MyBotController.MyPawn == null || (ShouldRespondToCaptainsOrderID(4) && Vector3.SqrMagnitude(nearestEnemyTargetTransform.position - MyBotController.MyPawn.transform.position) > 36f))
						{
							PriorityRequestPercents[i] = 0.5f;
						}
					}
					else if (MyBotController != null && MyBotController.MyPawn != null && MyBotController.MyPawn.CurrentShip != null && MyBotController.MyPawn.CurrentShip.TeamID == PlayerOwner.TeamID)
					{
						PriorityRequestPercents[i] = MyBotController.MyPawn.CurrentShip.InvadersOnboard * 0.2f;
					}
					else
					{
						PriorityRequestPercents[i] = 0f;
					}
					break;
				}
				// Demand steps down as later startup stages report done: 1.5, then 1, then 0.5.
				// The last step applies only while AlertLevel is above 1.
				case EAIPriorityListDisplayed.STARTUP_SHIP:
					if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null && PlayerOwner.GetPawn().CurrentShip.TeamID == PlayerOwner.TeamID)
					{
						if (PlayerOwner.GetPawn().CurrentShip.StartupSwitchBoard != null)
						{
							if (!PlayerOwner.GetPawn().CurrentShip.StartupSwitchBoard.GetLateStatus(0))
							{
								PriorityRequestPercents[i] = 1.5f;
							}
							else if (!PlayerOwner.GetPawn().CurrentShip.StartupSwitchBoard.GetLateStatus(1))
							{
								PriorityRequestPercents[i] = 1f;
							}
							else if (!PlayerOwner.GetPawn().CurrentShip.StartupSwitchBoard.GetLateStatus(2) && PlayerOwner.GetPawn().CurrentShip.AlertLevel > 1)
							{
								PriorityRequestPercents[i] = 0.5f;
							}
							else
							{
								PriorityRequestPercents[i] = 0f;
							}
						}
						else
						{
							PriorityRequestPercents[i] = 0f;
						}
					}
					else
					{
						PriorityRequestPercents[i] = 0f;
					}
					break;
				// Demand is 1 only for a class 4 bot at alert level 0 with hull below maximum,
				// when the nearest cached depot targets this ship and startup stage 2 reports
				// done.
				case EAIPriorityListDisplayed.ENG_LOWER_SHIELDS_IN_DEPOT:
					if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null && PlayerOwner.GetClassID() == 4 && PlayerOwner.GetPawn().CurrentShip.AlertLevel == 0)
					{
						PLRepairDepot closestRepairDepot = GetClosestRepairDepot(PlayerOwner.GetPawn().CurrentShip);
						if (closestRepairDepot != null && PlayerOwner.GetPawn().CurrentShip.MyStats != null && PlayerOwner.GetPawn().CurrentShip.MyStats.HullCurrent < PlayerOwner.GetPawn().CurrentShip.MyStats.HullMax)
						{
							if (closestRepairDepot.TargetShip == PlayerOwner.GetPawn().CurrentShip && PlayerOwner.GetPawn().CurrentShip.StartupSwitchBoard != null && PlayerOwner.GetPawn().CurrentShip.StartupSwitchBoard.GetLateStatus(2))
							{
								PriorityRequestPercents[i] = 1f;
							}
							else
							{
								PriorityRequestPercents[i] = 0f;
							}
						}
						else
						{
							PriorityRequestPercents[i] = 0f;
						}
					}
					else
					{
						PriorityRequestPercents[i] = 0f;
					}
					break;
				}
			}
			// When entry 31 asks for more than 0.5, entry 10 is zeroed so the two don't both
			// compete.
			if (PriorityRequestPercents[31] > 0.5f)
			{
				PriorityRequestPercents[10] = 0f;
			}
		}
	}

	/// <summary>
	/// Returns the current ship's target as a PLShipInfo. It returns null when the target has
	/// quantum shields up, is a ship-info base, is in warp, or is not a PLShipInfo.
	/// </summary>
	public PLShipInfo GetShipToBoard()
	{
		PLShipInfoBase pLShipInfoBase = null;
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null)
		{
			pLShipInfoBase = PlayerOwner.GetPawn().CurrentShip.TargetShip;
		}
		if (pLShipInfoBase != null)
		{
			if (pLShipInfoBase.IsQuantumShieldActive || pLShipInfoBase.IsShipInfoBase || pLShipInfoBase.InWarp)
			{
				pLShipInfoBase = null;
			}
		}
		if (pLShipInfoBase != null)
		{
			return pLShipInfoBase as PLShipInfo;
		}
		return null;
	}

	/// <summary>
	/// For system ids 0 to 3, damage (1 − health ratio) is scaled by 1 + clamp01(metadata × 0.01),
	/// at most doubling it. The result is the largest scaled damage, capped at 1. For example, a
	/// system at 60% health with metadata 50 gives 0.4 × 1.5 = 0.6. With no systems or no ship it
	/// returns 0.
	/// </summary>
	public float GetRepairSystemImportance()
	{
		int num = 0;
		float num2 = 1f;
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null)
		{
			for (int i = 0; i < 4; i++)
			{
				PLMainSystem systemFromID = PlayerOwner.GetPawn().CurrentShip.GetSystemFromID(i);
				if (!(systemFromID != null))
				{
					continue;
				}
				float num3 = 1f - systemFromID.GetHealthRatio();
				PLPriorityMetadata_FloatRange priorityMetadata = PlayerOwner.GetPriorityMetadata<PLPriorityMetadata_FloatRange>(EAIPriorityListDisplayed.REPAIR_SYSTEM, i);
				if (priorityMetadata != null)
				{
					num3 *= 1f + Mathf.Clamp01(priorityMetadata.Data * 0.01f);
				}
				float num4 = Mathf.Clamp01(1f - num3);
				num2 = Mathf.Min(num2, num4);
				num++;
			}
		}
		return 1f - Mathf.Clamp01(num2);
	}

	/// <summary>
	/// Multiplies request, owner priority level and timing modifier per id. Without an owner the
	/// previous importances are kept.
	/// </summary>
	private void UpdateResultImportances()
	{
		if (PlayerOwner == null)
		{
			return;
		}
		int num = 65;
		for (int i = 0; i < num && i < PriorityResultImportances.Length; i++)
		{
			PriorityResultImportances[i] = PriorityRequestPercents[i] * GetCustomPriorityLevel(i) * PriorityTimingModifiers[i];
		}
	}

	public float GetCustomPriorityLevel(int type)
	{
		float priorityLevel = PlayerOwner.GetPriorityLevel(type);
		return priorityLevel;
	}

	/// <summary>
	/// The Init overrides below only stamp LastInitTime. That lets their tick counterparts run for
	/// a grace window before returning Success.
	/// </summary>
	public override BehaveResult InitManTurretAction(Tree sender)
	{
		LastInitTime = Time.time;
		return base.InitManTurretAction(sender);
	}

	public override BehaveResult InitGoToFireAction(Tree sender)
	{
		LastInitTime = Time.time;
		return BehaveResult.Success;
	}

	public override BehaveResult InitRepairNearbySystemAction(Tree sender)
	{
		LastInitTime = Time.time;
		return BehaveResult.Success;
	}

	public override void ResetRepairNearbySystemAction(Tree sender)
	{
		base.ResetRepairNearbySystemAction(sender);
	}

	/// <summary>
	/// Targets the nearest damaged system instance on an own-team ship, with squared distance
	/// multiplied by 1 − clamp01((data + 50) × 0.01). Data −50 leaves it unchanged, 0 halves it,
	/// and 50 or more zeroes it, so the first such system always wins. The bot paths to the
	/// system's nearest node and repairs when in sight. It always returns Success.
	/// </summary>
	public override BehaveResult TickRepairNearbySystemAction(Tree sender)
	{
		PLSystemInstance pLSystemInstance = null;
		if (PlayerOwner != null && PlayerOwner.StartingShip != null)
		{
			AI_TargetInterior = null;
			AI_TargetTLI = PlayerOwner.StartingShip.MyTLI;
		}
		float num = float.MaxValue;
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null)
		{
			PLPriorityMetadata_FloatRange[] array = new PLPriorityMetadata_FloatRange[4];
			array[0] = PlayerOwner.GetPriorityMetadata<PLPriorityMetadata_FloatRange>(EAIPriorityListDisplayed.REPAIR_SYSTEM, 0);
			array[1] = PlayerOwner.GetPriorityMetadata<PLPriorityMetadata_FloatRange>(EAIPriorityListDisplayed.REPAIR_SYSTEM, 1);
			array[2] = PlayerOwner.GetPriorityMetadata<PLPriorityMetadata_FloatRange>(EAIPriorityListDisplayed.REPAIR_SYSTEM, 2);
			array[3] = PlayerOwner.GetPriorityMetadata<PLPriorityMetadata_FloatRange>(EAIPriorityListDisplayed.REPAIR_SYSTEM, 3);
			if (PlayerOwner.GetPawn().CurrentShip != null && PlayerOwner.GetPawn().CurrentShip.TeamID == PlayerOwner.TeamID)
			{
				PLSystemInstance[] repairableSystemInstances = PlayerOwner.GetPawn().CurrentShip.RepairableSystemInstances;
				foreach (PLSystemInstance pLSystemInstance2 in repairableSystemInstances)
				{
					if (!(pLSystemInstance2 != null) || !(pLSystemInstance2.MySystem != null) || !(pLSystemInstance2.MySystem.GetHealthRatio() < 1f))
					{
						continue;
					}
					float sqrMagnitude = (pLSystemInstance2.transform.position - PlayerOwner.GetPawn().transform.position).sqrMagnitude;
					if (pLSystemInstance2.MySystem.SystemID != -1 && array.Length > pLSystemInstance2.MySystem.SystemID && array[pLSystemInstance2.MySystem.SystemID] != null)
					{
						sqrMagnitude *= 1f - Mathf.Clamp01((array[pLSystemInstance2.MySystem.SystemID].Data + 50f) * 0.01f);
					}
					if (sqrMagnitude < num)
					{
						num = sqrMagnitude;
						pLSystemInstance = pLSystemInstance2;
					}
				}
			}
			if (pLSystemInstance != null)
			{
				PLPathfinderGraphEntity pGEforPlayer = PLPathfinder.GetInstance().GetPGEforPlayer(PlayerOwner);
				if (pGEforPlayer != null)
				{
					NNInfo nearest = pGEforPlayer.Graph.GetNearest(pLSystemInstance.transform.position);
					if (nearest.node != null)
					{
						AI_TargetPos = (Vector3)nearest.node.position;
						AI_TargetPos_Raw = AI_TargetPos;
						EnablePathing = true;
					}
					if (MyBotController != null)
					{
						MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_REPAIR;
						MyBotController.AI_ShouldUseActiveItem = PLGlobal.LineOfSight(pLSystemInstance.transform.position, MyBotController.transform.position, PlayerOwner.OnPlanet);
						MyBotController.AI_Item_Target = pLSystemInstance.transform;
					}
				}
				return BehaveResult.Success;
			}
		}
		if (MyBotController != null)
		{
			MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_REPAIR;
			MyBotController.AI_ShouldUseActiveItem = false;
			MyBotController.AI_Item_Target = null;
		}
		return BehaveResult.Success;
	}

	/// <summary>
	/// Retries every second, or after 0.5 seconds when an arc was blocked. It skips while a jetpack
	/// action is active, there is no pawn, or the controller had a no-movement request in the last
	/// 3 seconds. Arc endpoints are graph points near the bot and near its assigned target, and
	/// Vector3.zero marks a failed lookup.
	/// </summary>
	private IEnumerator SolveForJetpackAction()
	{
		float timeToWaitUntilNextCurve = 1f;
		int curveResolution = 7;
		while (Application.isPlaying)
		{
			yield return new WaitForSeconds(timeToWaitUntilNextCurve);
			timeToWaitUntilNextCurve = 1f;
			if (!(MyBotController != null) || JetpackAction_IsActive || PlayerOwner.GetPawn() == null || !(Time.time - MyBotController.GetLastNoMovementRequestTime() > 3f))
			{
				continue;
			}
			GraphNode startNode;
			jetpackStart = GetPositionOnGraphWithinRange(MyBotController.transform.position, 1.5f, out startNode);
			GraphNode endNode;
			jetpackEnd = GetPositionOnGraphWithinRange(MyBotController.GetAssignedAITargetPos(), 1f, out endNode);
			if (!(jetpackStart != Vector3.zero) || !(jetpackEnd != Vector3.zero) || startNode == null || endNode == null)
			{
				continue;
			}
			float distLinear = Vector3.Magnitude(MyBotController.transform.position - MyBotController.GetAssignedAITargetPos());
			// An arc is tried whenever the endpoints lie in different graph areas. Otherwise the
			// chance is 1 in (30 − clamp(distance, 0, 28)): 1 in 30 at distance 0, rising to 1 in
			// 2 at 28 units or more.
			if (startNode.Area != endNode.Area || UnityEngine.Random.Range(0f, 30f - Mathf.Clamp(distLinear, 0f, 28f)) < 1f)
			{
				// Control-point height is 4 to 15, plus the rise up to 10, plus a tenth of the
				// distance up to 10, all scaled by 0.4 to 1.2. Every point is then lifted 0.2
				// above the graph surface.
				float num = UnityEngine.Random.Range(4f, 15f) + Mathf.Clamp((jetpackEnd - jetpackStart).y, 0f, 10f) + Mathf.Clamp(distLinear * 0.1f, 0f, 10f);
				jetpackMidpoint = (jetpackStart + jetpackEnd) * 0.5f + Vector3.up * num * UnityEngine.Random.Range(0.4f, 1.2f);
				tValid = 0f;
				jetpackStart += Vector3.up * 0.2f;
				jetpackEnd += Vector3.up * 0.2f;
				jetpackMidpoint += Vector3.up * 0.2f;
				float totalLen = 0f;
				Vector3 a = jetpackStart;
				Vector3 b = jetpackStart;
				// Samples the curve at t = 0/7 … 7/7 and sphere-casts each segment, testing one
				// segment per frame, so a full test spans eight frames.
				for (int i = 0; i <= curveResolution; i++)
				{
					float t = i / (float)curveResolution;
					b = CalculatePositionOnQuadraticCurve(jetpackStart, jetpackEnd, jetpackMidpoint, t);
					float dist2 = (b - a).magnitude;
					totalLen += dist2;
					// Cast radius is 0.05 at the ends, growing to 0.55 at t = 0.5, so the middle
					// of the arc needs more clearance than the takeoff and landing.
					float radius2 = 0.05f + (0.5f - Mathf.Abs(0.5f - t));
					if (!Physics.SphereCast(new Ray(a, (b - a).normalized), radius2, dist2, PlayerOwner.GetPawn().GetCurrentRaycastCollisionMask()))
					{
						tValid = t;
					}
					else
					{
						timeToWaitUntilNextCurve = 0.5f;
						break;
					}
					a = b;
					LastTimeJetpackActionBeginCurveTest = Time.time;
					yield return new WaitForEndOfFrame();
				}
				// The arc is accepted only if every segment was clear, its length is between 4 and
				// 50 units, and no stop request arrived during the multi-frame test. TargetTime
				// takes the length value, so a 20-unit arc gives 20.
				if (tValid >= 1f && totalLen > 4f && totalLen < 50f && Time.time - MyBotController.GetLastNoMovementRequestTime() > 3f)
				{
					JetpackAction_IsActive = true;
					JetpackAction_Start = jetpackStart;
					JetpackAction_End = jetpackEnd;
					JetpackAction_Midpoint = jetpackMidpoint;
					JetpackAction_StartTime = Time.time;
					JetpackAction_TargetTime = totalLen;
				}
			}
		}
	}

	/// <summary>
	/// Draws a box stretched from a to b through the Gizmos API, wireframe or solid. It resets
	/// Gizmos.matrix and color afterwards so later gizmo calls are unaffected.
	/// </summary>
	private void DrawCubeLine(Vector3 a, Vector3 b, Color color, float width = 0.2f, bool wire = true)
	{
		Gizmos.color = color;
		Gizmos.matrix = Matrix4x4.TRS((b + a) * 0.5f, Quaternion.LookRotation((b - a).normalized), Vector3.one);
		if (wire)
		{
			Gizmos.DrawWireCube(Vector3.zero, new Vector3(width, width, (b - a).magnitude));
		}
		else
		{
			Gizmos.DrawCube(Vector3.zero, new Vector3(width, width, (b - a).magnitude));
		}
		Gizmos.matrix = Matrix4x4.identity;
		Gizmos.color = Color.white;
	}

	/// <summary>
	/// Both coroutines loop for as long as the application is playing.
	/// </summary>
	private void Start()
	{
		StartCoroutine(SolveForJetpackAction());
		StartCoroutine(BeginTreeUpdates());
	}

	/// <summary>
	/// Quadratic Bézier curve. midpoint is a control point, not a point on the curve: at t = 0.5
	/// the curve sits halfway between the chord's middle and midpoint.
	/// </summary>
	public static Vector3 CalculatePositionOnQuadraticCurve(Vector3 start, Vector3 end, Vector3 midpoint, float t)
	{
		return Mathf.Pow(1f - t, 2f) * start + 2f * (1f - t) * t * midpoint + Mathf.Pow(t, 2f) * end;
	}

	/// <summary>
	/// One constraint object reused by every graph query on this bot; GetContraintForPGE overwrites
	/// its graph mask each time.
	/// </summary>
	public NNConstraint myPGEConstraint = new NNConstraint();

	/// <summary>
	/// Restricts the constraint to the player's graph alone: graph index 3 gives mask 8. Returns
	/// the same object it was passed.
	/// </summary>
	public static NNConstraint GetContraintForPGE(ref NNConstraint inMyPGEConstraint, PLPathfinderGraphEntity pge)
	{
		inMyPGEConstraint.graphMask = 1 << pge.GetGraphIndex();
		return inMyPGEConstraint;
	}

	/// <summary>
	/// Up to 8 tries at a random horizontal offset of at most 0.7 × range from the target. Each try
	/// snaps to the player's graph and is accepted if the snapped point lies within about 1.22 ×
	/// range of the target. On failure it returns Vector3.zero with a null node.
	/// </summary>
	public Vector3 GetPositionOnGraphWithinRange(Vector3 target, float range, out GraphNode node)
	{
		PLPathfinderGraphEntity pGEforPlayer = PLPathfinder.GetInstance().GetPGEforPlayer(PlayerOwner);
		if (pGEforPlayer != null)
		{
			for (int i = 0; i < 8; i++)
			{
				Vector3 vector = target + Vector3.ProjectOnPlane(UnityEngine.Random.onUnitSphere * range * UnityEngine.Random.Range(0.2f, 0.7f), Vector3.up);
				if (pGEforPlayer.Graph != null)
				{
					NNInfo nearest = pGEforPlayer.Graph.GetNearest(vector, GetContraintForPGE(ref myPGEConstraint, pGEforPlayer));
					Vector3 clampedPosition = nearest.clampedPosition;
					if (Vector3.SqrMagnitude(clampedPosition - target) < range * range * 1.5f)
					{
						node = nearest.node;
						return clampedPosition;
					}
				}
			}
		}
		node = null;
		return Vector3.zero;
	}

	/// <summary>
	/// Follows the first class-0 player on the bot's team, which is the bot's own player if it is
	/// class 0. In the same TLI, it moves only when farther away than the metadata distance.
	/// Without metadata it stays put with pathing off. In another TLI, only the TLI and interior
	/// are set. It always returns Success.
	/// </summary>
	public override BehaveResult TickGoCloseToCaptainAction(Tree sender)
	{
		PLPlayer pLPlayer = null;
		PLPriorityMetadata_Float priorityMetadata = PlayerOwner.GetPriorityMetadata<PLPriorityMetadata_Float>(EAIPriorityListDisplayed.CLOSE_TO_CAPTAIN, 0);
		foreach (PLPlayer allPlayer in PLServer.Instance.AllPlayers)
		{
			if (allPlayer != null && allPlayer.GetClassID() == 0 && allPlayer.TeamID == PlayerOwner.TeamID)
			{
				pLPlayer = allPlayer;
				break;
			}
		}
		if (pLPlayer != null && pLPlayer.GetPawn() != null && pLPlayer.MyCurrentTLI != null && MyBotController != null && PlayerOwner.GetPawn() != null)
		{
			AI_TargetTLI = pLPlayer.MyCurrentTLI;
			AI_TargetInterior = pLPlayer.CurrentInterior;
			if (pLPlayer.MyCurrentTLI == PlayerOwner.MyCurrentTLI)
			{
				float num = (pLPlayer.GetPawn().transform.position - MyBotController.transform.position).magnitude;
				if (priorityMetadata != null && num > priorityMetadata.Data)
				{
					AI_TargetPos = pLPlayer.GetPawn().transform.position;
					EnablePathing = true;
				}
				else
				{
					AI_TargetPos = MyBotController.transform.position;
					EnablePathing = false;
				}
				AI_TargetPos_Raw = AI_TargetPos;
				if (EnablePathing)
				{
					PLPathfinderGraphEntity pGEforPlayer = PLPathfinder.GetInstance().GetPGEforPlayer(PlayerOwner);
					if (pGEforPlayer != null)
					{
						// Up to 8 tries to stand 2 to 4 units off the leader, on the navmesh and
						// with a clear graph linecast back to it. If all tries fail, the bot paths
						// to the leader's own position.
						for (int i = 0; i < 8; i++)
						{
							Vector3 vector = AI_TargetPos + Vector3.ProjectOnPlane(UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(2f, 4f), Vector3.up);
							GraphNode graphNode = pGEforPlayer.Graph.PointOnNavmesh(vector, GetContraintForPGE(ref myPGEConstraint, pGEforPlayer));
							if (graphNode != null && !pGEforPlayer.Graph.Linecast(AI_TargetPos, vector))
							{
								AI_TargetPos = vector;
								break;
							}
						}
					}
				}
				if (MyBotController != null)
				{
					MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_NONE;
					MyBotController.AI_ShouldUseActiveItem = false;
					MyBotController.AI_Item_Target = pLPlayer.GetPawn().transform;
				}
			}
			else
			{
				EnablePathing = true;
			}
			return BehaveResult.Success;
		}
		if (MyBotController != null)
		{
			MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_NONE;
			MyBotController.AI_ShouldUseActiveItem = false;
			MyBotController.AI_Item_Target = null;
		}
		return BehaveResult.Success;
	}

	/// <summary>
	/// Targets the nearest fire. Once the controller has gone more than 10 seconds without
	/// finishing a path, each fire also has a 1 in 5 chance to be taken regardless of distance, so
	/// a stuck bot picks another fire. It returns Running for 2 seconds after init, then Success,
	/// and Failure when there is no fire.
	/// </summary>
	public override BehaveResult TickGoToFireAction(Tree sender)
	{
		PLFire pLFire = null;
		float num = float.MaxValue;
		if (PlayerOwner != null && PlayerOwner.StartingShip != null)
		{
			AI_TargetInterior = null;
			AI_TargetTLI = PlayerOwner.StartingShip.MyTLI;
		}
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null && MyBotController != null)
		{
			Dictionary<int, PLFire> values = PlayerOwner.GetPawn().CurrentShip.AllFires;
			foreach (PLFire value in values.Values)
			{
				if (!(value != null))
				{
					continue;
				}
				float sqrMagnitude = (value.transform.position - PlayerOwner.GetPawn().transform.position).sqrMagnitude;
				if (sqrMagnitude < num || (Time.time - MyBotController.LastPathCompleteTime > 10f && UnityEngine.Random.Range(0, 5) == 0))
				{
					num = sqrMagnitude;
					pLFire = value;
				}
			}
		}
		if (pLFire != null)
		{
			if (pLFire != null)
			{
				AI_TargetPos = pLFire.transform.position;
				AI_TargetPos_Raw = AI_TargetPos;
				EnablePathing = true;
			}
			if (MyBotController != null)
			{
				if (pLFire != null)
				{
					Vector3 lhs = Vector3.ProjectOnPlane(pLFire.transform.position - MyBotController.transform.position, Vector3.up).normalized;
					// Within 6 units the bot stops and sprays only when its look direction is
					// within about 45° of the fire (dot above 0.7).
					if (Vector3.SqrMagnitude(pLFire.transform.position - MyBotController.transform.position) < 36f)
					{
						float value = Vector3.Dot(MyBotController.MyPawn.HorizontalMouseLook.transform.forward, lhs);
						MyBotController.AI_ShouldUseActiveItem = (value > 0.7f);
						EnablePathing = false;
					}
					else
					{
						MyBotController.AI_ShouldUseActiveItem = false;
					}
					MyBotController.AI_Item_Target = pLFire.transform;
				}
				else
				{
					MyBotController.AI_Item_Target = null;
					MyBotController.AI_ShouldUseActiveItem = false;
				}
				MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_ANTIFIRE;
			}
			if (Time.time - LastInitTime > 2f || pLFire == null)
			{
				return BehaveResult.Success;
			}
			return BehaveResult.Running;
		}
		if (MyBotController != null)
		{
			MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_ANTIFIRE;
			MyBotController.AI_ShouldUseActiveItem = false;
			MyBotController.AI_Item_Target = null;
		}
		return BehaveResult.Failure;
	}

	public void TickFormHuntingParty()
	{

	}

	/// <summary>
	/// With a live enemy in reach, it fights through TickFindInvaderAction. Otherwise, including
	/// when only a ship system was found, it explores the graph area under the pawn.
	/// </summary>
	public void TickHuntEnemies()
	{
		PLCombatTarget outTarget = null;
		Transform nearestEnemyTargetTransform = GetNearestEnemyTargetTransform(ref outTarget);
		if (outTarget != null)
		{
			TickFindInvaderAction(null);
			return;
		}
		PLPathfinderGraphEntity pGEforPlayer = PLPathfinder.GetInstance().GetPGEforPlayer(PlayerOwner);
		if (pGEforPlayer != null && PlayerOwner.GetPawn() != null)
		{
			AI_TargetTLI = pGEforPlayer.TLI;
			NNInfo nearest = pGEforPlayer.Graph.GetNearest(PlayerOwner.GetPawn().transform.position);
			if (nearest.node != null)
			{
				TickFastExplore((int)nearest.node.Area);
			}
		}
	}

	/// <summary>
	/// Roaming node shared by TickFastExplore and TickFindCustomers, so switching between them can
	/// keep the other's node.
	/// </summary>
	private GraphNode ExploreDest;

	/// <summary>
	/// Keeps one roaming node and drops it when the graph or area changes. A new one is picked when
	/// there is none, within 5 units of it, or on a 1-in-1600 chance per call: a random point in
	/// the graph's bounds, snapped to that area. constrainArea is restored afterwards, but the area
	/// value is left set on the shared constraint.
	/// </summary>
	public void TickFastExplore(int areaID)
	{
		if (PlayerOwner.GetPawn() != null)
		{
			PLPathfinderGraphEntity pGEforPlayer = PLPathfinder.GetInstance().GetPGEforPlayer(PlayerOwner);
			if (pGEforPlayer == null)
			{
				ExploreDest = null;
			}
			else if (ExploreDest != null && ExploreDest.GraphIndex != pGEforPlayer.Graph.graphIndex)
			{
				ExploreDest = null;
			}
			else if (ExploreDest != null && ExploreDest.Area != areaID)
			{
				ExploreDest = null;
			}
			float num = float.MaxValue;
			if (ExploreDest != null)
			{
				num = Vector3.SqrMagnitude(PlayerOwner.GetPawn().transform.position - (Vector3)ExploreDest.position);
			}
			if (ExploreDest == null || UnityEngine.Random.Range(0, 1600) == 0 || num < 25f)
			{
				if (pGEforPlayer != null)
				{
					Vector3 target = new Vector3(UnityEngine.Random.Range(pGEforPlayer.Graph.forcedBounds.min.x, pGEforPlayer.Graph.forcedBounds.max.x), UnityEngine.Random.Range(pGEforPlayer.Graph.forcedBounds.min.y, pGEforPlayer.Graph.forcedBounds.max.y), UnityEngine.Random.Range(pGEforPlayer.Graph.forcedBounds.min.z, pGEforPlayer.Graph.forcedBounds.max.z));
					myPGEConstraint.area = areaID;
					bool constrainArea = myPGEConstraint.constrainArea;
					myPGEConstraint.constrainArea = true;
					NNInfo nearest = pGEforPlayer.Graph.GetNearest(target, GetContraintForPGE(ref myPGEConstraint, pGEforPlayer));
					myPGEConstraint.constrainArea = constrainArea;
					ExploreDest = nearest.node;
				}
			}
			if (ExploreDest != null)
			{
				AI_TargetPos = (Vector3)ExploreDest.position;
				AI_TargetPos_Raw = (Vector3)ExploreDest.position;
				EnablePathing = true;
				if (MyBotController != null)
				{
					MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_NONE;
					MyBotController.AI_ShouldUseActiveItem = false;
					MyBotController.AI_Item_Target = null;
				}
			}
		}
	}

	public void TickHuntShipSystems()
	{

	}

	/// <summary>
	/// Nearest refill in the bot's current TLI that has supply left, searched only within 16 units
	/// (squared 256). Returns null without a controller.
	/// </summary>
	public PLAmmoRefill GetNearestAmmoWithSupply()
	{
		float num = 256f;
		PLAmmoRefill result = null;
		if (MyBotController != null)
		{
			foreach (PLAmmoRefill mAmmoRefill in PLGameStatic.Instance.m_AmmoRefills)
			{
				if (mAmmoRefill != null && mAmmoRefill.GetSupplyAmount() > 0f && mAmmoRefill.MyTLI == PlayerOwner.MyCurrentTLI)
				{
					float sqrMagnitude = (MyBotController.transform.position - mAmmoRefill.transform.position).sqrMagnitude;
					if (sqrMagnitude < num)
					{
						num = sqrMagnitude;
						result = mAmmoRefill;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Uses the current game object's own TLI if it has one. Otherwise it picks the boardable
	/// object whose TLI has the most buyers not yet sold to by this bot, needing at least 3, with
	/// ties going to the earlier entry. Customers are sought only once the pawn is in that TLI,
	/// which also holds when both are null.
	/// </summary>
	public void TickSellBiscuits()
	{
		if (PlayerOwner.GetPawn() != null && PLNetworkManager.Instance.CurrentGame != null)
		{
			PLTeleportationLocationInstance component = PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>();
			if (component == null)
			{
				PLTeleportationLocationInstance pLTeleportationLocationInstance = null;
				int num = 2;
				PLBoardableSpaceObject[] manualBoardableSpaceObjects = PLNetworkManager.Instance.CurrentGame.ManualBoardableSpaceObjects;
				foreach (PLBoardableSpaceObject item in manualBoardableSpaceObjects)
				{
					if (item != null && item.MyTLI != null)
					{
						int num2 = 0;
						foreach (PLDialogueActorInstance allDialogueActorInstance in PLDialogueActorInstance.AllDialogueActorInstances)
						{
							if (allDialogueActorInstance != null && allDialogueActorInstance.TLIInParent == item.MyTLI && allDialogueActorInstance.WillBuyBiscuits && !allDialogueActorInstance.SellHistoryToBots.Contains(this))
							{
								num2++;
							}
						}
						if (num2 > num)
						{
							num = num2;
							pLTeleportationLocationInstance = item.MyTLI;
						}
					}
				}
				component = pLTeleportationLocationInstance;
			}
			AI_TargetTLI = component;
			if (PlayerOwner.GetPawn().MyCurrentTLI == component)
			{
				TickFindCustomers();
			}
		}
	}

	/// <summary>
	/// Reselects the roaming node as TickFastExplore does, minus the area check. Each buyer is
	/// skipped with a 40% chance, and distance to a buyer in another interior counts double. The
	/// search stops at the first buyer that passes, so the choice is random rather than the
	/// nearest.
	/// </summary>
	public void TickFindCustomers()
	{
		if (MyBotController == null)
		{
			return;
		}
		PLPathfinderGraphEntity pGEforPlayer = PLPathfinder.GetInstance().GetPGEforPlayer(PlayerOwner);
		if (pGEforPlayer == null)
		{
			ExploreDest = null;
		}
		else if (ExploreDest != null && ExploreDest.GraphIndex != pGEforPlayer.Graph.graphIndex)
		{
			ExploreDest = null;
		}
		float num = float.MaxValue;
		if (ExploreDest != null)
		{
			num = Vector3.SqrMagnitude(PlayerOwner.GetPawn().transform.position - (Vector3)ExploreDest.position);
		}
		if (ExploreDest == null || UnityEngine.Random.Range(0, 1600) == 0 || num < 25f)
		{
			if (pGEforPlayer != null)
			{
				PLDialogueActorInstance pLDialogueActorInstance = null;
				float num2 = float.MaxValue;
				foreach (PLDialogueActorInstance allDialogueActorInstance in PLDialogueActorInstance.AllDialogueActorInstances)
				{
					if (UnityEngine.Random.Range(0, 5) < 2)
					{
						continue;
					}
					if (allDialogueActorInstance != null && allDialogueActorInstance.WillBuyBiscuits)
					{
						float num3 = Vector3.SqrMagnitude(allDialogueActorInstance.transform.position - PlayerOwner.GetPawn().transform.position);
						if (allDialogueActorInstance.MyInterior != PlayerOwner.GetPawn().MyInterior)
						{
							num3 *= 2f;
						}
						if (num3 < num2 && !allDialogueActorInstance.SellHistoryToBots.Contains(this))
						{
							pLDialogueActorInstance = allDialogueActorInstance;
							num2 = num3;
							break;
						}
					}
				}
				if (pLDialogueActorInstance != null)
				{
					NNInfo nearest = pGEforPlayer.Graph.GetNearest(pLDialogueActorInstance.transform.position, GetContraintForPGE(ref myPGEConstraint, pGEforPlayer));
					ExploreDest = nearest.node;
					MyBotController.AI_Item_Target = pLDialogueActorInstance.transform;
					AI_TargetInterior = pLDialogueActorInstance.MyInterior;
				}
			}
		}
		if (ExploreDest != null)
		{
			AI_TargetPos = (Vector3)ExploreDest.position;
			AI_TargetPos_Raw = (Vector3)ExploreDest.position;
			EnablePathing = true;
			if (MyBotController != null)
			{
				MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_SELLING;
				MyBotController.AI_ShouldUseActiveItem = false;
				MyBotController.AI_Item_Target = null;
			}
		}
	}

	/// <summary>
	/// Clears item use, and paths to the nearest refill when one exists. Otherwise the previous
	/// target is left unchanged.
	/// </summary>
	public void TickGoToNearestAmmoSupply()
	{
		PLAmmoRefill nearestAmmoWithSupply = GetNearestAmmoWithSupply();
		if (MyBotController != null)
		{
			MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_NONE;
			MyBotController.AI_ShouldUseActiveItem = false;
			MyBotController.AI_Item_Target = null;
		}
		if (nearestAmmoWithSupply != null)
		{
			AI_TargetPos = nearestAmmoWithSupply.transform.position;
			AI_TargetPos_Raw = AI_TargetPos;
			EnablePathing = true;
		}
	}

	/// <summary>
	/// Sends the bot to its ship's spawner for its class id and tunes suitable screens within 5
	/// units. Returns Failure only when the ship has no screen base.
	/// </summary>
	public override BehaveResult TickOptimizeStationAction(Tree sender)
	{
		if (PlayerOwner != null && PlayerOwner.StartingShip != null)
		{
			AI_TargetInterior = null;
			AI_TargetTLI = PlayerOwner.StartingShip.MyTLI;
		}
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null && PlayerOwner.GetClassID() >= 0 && PlayerOwner.GetClassID() < PlayerOwner.GetPawn().CurrentShip.Spawners.Length)
		{
			GameObject gameObject = PlayerOwner.GetPawn().CurrentShip.Spawners[PlayerOwner.GetClassID()] as GameObject;
			if (gameObject != null)
			{
				AI_TargetPos = gameObject.transform.position;
				AI_TargetPos_Raw = AI_TargetPos;
				EnablePathing = true;
				if (MyBotController != null)
				{
					MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_NONE;
					MyBotController.AI_ShouldUseActiveItem = false;
					MyBotController.AI_Item_Target = null;
				}
			}
		}
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null && PlayerOwner.GetPawn().CurrentShip.MyScreenBase != null)
		{
			float num = 5f;
			num *= num;
			List<PLUIScreen> allScreens = PlayerOwner.GetPawn().CurrentShip.MyScreenBase.AllScreens;
			foreach (PLUIScreen pLUIScreen in allScreens)
			{
				if (pLUIScreen != null)
				{
					float sqrMagnitude = (pLUIScreen.transform.position - PlayerOwner.GetPawn().transform.position).sqrMagnitude;
					if (sqrMagnitude < num && IsScreenSuitableForMe(pLUIScreen))
					{
						pLUIScreen.OptimizeForBot(this);
					}
				}
			}
			return BehaveResult.Success;
		}
		if (MyBotController != null)
		{
			MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_NONE;
			MyBotController.AI_ShouldUseActiveItem = false;
			MyBotController.AI_Item_Target = null;
		}
		return BehaveResult.Failure;
	}

	/// <summary>
	/// A class id of −1 never matches a screen.
	/// </summary>
	private bool IsScreenSuitableForMe(PLUIScreen inScreen)
	{
		if (PlayerOwner.GetClassID() != -1)
		{
			return inScreen.SuitableForClass(PlayerOwner.GetClassID());
		}
		return false;
	}

	private float lastRandomSysTime;

	private float lastTargetSetTime;

	/// <summary>
	/// Picks a free or self-held turret seat: the main turret first, if the station exists and
	/// Talents[4] is above 0, else the nearest regular one. With no free seat it returns to the
	/// turret it already holds. Within 4 units the turret is claimed. A first claim sends no
	/// request, since Update does that while flag is set; a switch releases the old turret and
	/// requests the new one.
	/// </summary>
	public override BehaveResult TickManTurretAction(Tree sender)
	{
		if (MyBotController == null)
		{
			return BehaveResult.Success;
		}
		if (PlayerOwner != null && PlayerOwner.StartingShip != null)
		{
			AI_TargetInterior = null;
			AI_TargetTLI = PlayerOwner.StartingShip.MyTLI;
		}
		if (MyBotController != null)
		{
			MyBotController.AI_ShouldUseActiveItem = false;
		}
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null)
		{
			PLTurret closestTurret = null;
			Transform mannedTurretTransform = null;
			Transform closestTurretTransform = null;
			float closestTurretSqDist = float.MaxValue;
			if (PlayerOwner.GetPawn().CurrentShip.WeaponsSystem.MainTurretStationTransform != null && PlayerOwner.Talents[4] > 0)
			{
				PLTurret mainTurret = PlayerOwner.GetPawn().CurrentShip.MyStats.GetMainTurret();
				if (mainTurret != null)
				{
					CheckTurretTransform(PlayerOwner.GetPawn().CurrentShip.WeaponsSystem.MainTurretStationTransform, mainTurret, ref closestTurret, ref closestTurretSqDist, ref closestTurretTransform, ref mannedTurretTransform);
				}
			}
			if (closestTurret == null)
			{
				int num = 0;
				Transform[] regularTurretStationTransforms = PlayerOwner.GetPawn().CurrentShip.WeaponsSystem.RegularTurretStationTransforms;
				// Seat transforms and turrets are paired by index, so
				// RegularTurretStationTransforms[i] must correspond to GetRegularTurretAtIndex(i).
				foreach (Transform tap in regularTurretStationTransforms)
				{
					PLTurret pLTurret = null;
					pLTurret = PlayerOwner.GetPawn().CurrentShip.MyStats.GetRegularTurretAtIndex(num);
					CheckTurretTransform(tap, pLTurret, ref closestTurret, ref closestTurretSqDist, ref closestTurretTransform, ref mannedTurretTransform);
					num++;
				}
			}
			if (closestTurretTransform != null)
			{
				AI_TargetPos = closestTurretTransform.position;
				AI_TargetPos_Raw = AI_TargetPos;
				EnablePathing = true;
				MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_NONE;
				MyBotController.AI_ShouldUseActiveItem = false;
			}
			else if (mannedTurretTransform != null)
			{
				AI_TargetPos = mannedTurretTransform.position;
				AI_TargetPos_Raw = AI_TargetPos;
				EnablePathing = true;
				MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_NONE;
				MyBotController.AI_ShouldUseActiveItem = false;
			}
			if (closestTurretSqDist < 16f)
			{
				if (MannedTurret == null)
				{
					MannedTurret = closestTurret;
					mannedTurretTransform = closestTurretTransform;
				}
				if (MannedTurret != null && MannedTurret != closestTurret)
				{
					MannedTurret.ShipStats.Ship.RequestTurretControl(MannedTurret.TurretID, -1);
					MannedTurret.ShipStats.Ship.RequestTurretControl(closestTurret.TurretID, PlayerOwner.GetPlayerID());
					MannedTurret = closestTurret;
					mannedTurretTransform = closestTurretTransform;
				}
				if (MyBotController != null && closestTurretSqDist > 1f)
				{
					MyBotController.TargetRot = PLGlobal.SafeLookRotation(Vector3.ProjectOnPlane((AI_TargetPos - MyBotController.transform.position).normalized, Vector3.up), Vector3.up);
					// Moves this component's object, not the pawn, to one unit behind the seat.
					base.transform.position = mannedTurretTransform.position - mannedTurretTransform.forward;
				}
			}
			// Class 3 bots with a tracking-missile turret set the missile target from the
			// sub-priority: engineering 0, weapons 1, life support 2, science 3. The random option
			// picks 0 to 3 every 16 seconds, rerolling 2 up to five times against drones, and
			// otherwise gives −1, meaning no change. Any other sub-priority leaves 0.
			if (PlayerOwner.GetClassID() == 3 && MannedTurret != null && MannedTurret.GetHasTrackingMissileCapability())
			{
				int num2 = 0;
				if (PlayerOwner.ActiveSubPriority != null)
				{
					switch ((EAIPriorityListDisplayed)PlayerOwner.ActiveSubPriority.TypeData)
					{
					case EAIPriorityListDisplayed.WEAP_TARGET_ENG:
						num2 = 0;
						break;
					case EAIPriorityListDisplayed.WEAP_TARGET_LIFESUPPORT:
						num2 = 2;
						break;
					case EAIPriorityListDisplayed.WEAP_TARGET_RANDOM_SYS:
						if (Time.time - lastRandomSysTime > 16f && MannedTurret != null)
						{
							lastRandomSysTime = Time.time;
							if (PlayerOwner.GetPawn().CurrentShip != null && PlayerOwner.GetPawn().CurrentShip.TargetShip != null)
							{
								num2 = UnityEngine.Random.Range(0, 4);
								for (int j = 0; j < 5; j++)
								{
									if (PlayerOwner.GetPawn().CurrentShip.TargetShip.IsDrone && num2 == 2)
									{
										num2 = UnityEngine.Random.Range(0, 4);
										continue;
									}
									break;
								}
							}
							else
							{
								num2 = UnityEngine.Random.Range(0, 4);
							}
						}
						else
						{
							num2 = -1;
						}
						break;
					case EAIPriorityListDisplayed.WEAP_TARGET_SCIENCE:
						num2 = 3;
						break;
					case EAIPriorityListDisplayed.WEAP_TARGET_WEAPONS:
						num2 = 1;
						break;
					}
					// A change is sent at most every 2 seconds, and only when it differs from the
					// launcher's current target. The RPC goes to the other clients, since the
					// value is already set locally.
					if (num2 != -1 && PlayerOwner.GetPawn().CurrentShip.SelectedMissileLauncher != null && MannedTurret != null && Time.time - lastTargetSetTime > 2f)
					{
						lastTargetSetTime = Time.time;
						if (PlayerOwner.GetPawn().CurrentShip.SelectedMissileLauncher.TargetedSystemID != num2)
						{
							PlayerOwner.GetPawn().CurrentShip.SelectedMissileLauncher.TargetedSystemID = num2;
							PLServer.Instance.photonView.RPC("SetShipMissileLauncherTarget", PhotonTargets.Others, PlayerOwner.GetPawn().CurrentShip.ShipID, PlayerOwner.GetPawn().CurrentShip.SelectedMissileLauncher.NetID, num2);
						}
					}
				}
			}
		}
		return BehaveResult.Success;
	}

	/// <summary>
	/// Records the seat of the turret this bot holds. It updates the closest candidate only when
	/// the turret is free (−1) or already held by this player, so seats held by others are never
	/// picked.
	/// </summary>
	private void CheckTurretTransform(Transform tap, PLTurret inTurret, ref PLTurret ActivateableTurret, ref float ClosestTurretSqDist, ref Transform ClosestTurretTransform, ref Transform MannedTurretTransform)
	{
		if (inTurret != null && PlayerOwner != null && PlayerOwner.GetPawn() != null)
		{
			if (inTurret == MannedTurret)
			{
				MannedTurretTransform = tap;
			}
			float num = Vector3.SqrMagnitude(PlayerOwner.GetPawn().transform.position - tap.position);
			if (num < ClosestTurretSqDist && (inTurret.ShipStats.Ship.GetCurrentTurretControllerPlayerID(inTurret.TurretID) == -1 || inTurret.ShipStats.Ship.GetCurrentTurretControllerPlayerID(inTurret.TurretID) == PlayerOwner.GetPlayerID()))
			{
				ClosestTurretSqDist = num;
				ActivateableTurret = inTurret;
				ClosestTurretTransform = tap;
			}
		}
	}

	/// <summary>
	/// Nearest teleport target on the TLI of the ship the bot's current location belongs to, within
	/// 600 units (squared 360000).
	/// </summary>
	public PLTeleportationTargetInstance GetNearestTTIOnCurrentShip()
	{
		float num = 360000f;
		PLTeleportationTargetInstance result = null;
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.MyCurrentTLI != null && PlayerOwner.MyCurrentTLI.MyShipInfo != null)
		{
			PLTeleportationTargetInstance[] allTTIs = PlayerOwner.MyCurrentTLI.MyShipInfo.MyTLI.AllTTIs;
			foreach (PLTeleportationTargetInstance item in allTTIs)
			{
				if (item != null)
				{
					float sqrMagnitude = (item.transform.position - PlayerOwner.GetPawn().transform.position).sqrMagnitude;
					if (sqrMagnitude < num)
					{
						num = sqrMagnitude;
						result = item;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Same search over the bot's current TLI's own targets.
	/// </summary>
	private PLTeleportationTargetInstance GetNearestTTI()
	{
		float num = 360000f;
		PLTeleportationTargetInstance result = null;
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.MyCurrentTLI != null)
		{
			PLTeleportationTargetInstance[] allTTIs = PlayerOwner.MyCurrentTLI.AllTTIs;
			foreach (PLTeleportationTargetInstance item in allTTIs)
			{
				if (item != null)
				{
					float sqrMagnitude = (item.transform.position - PlayerOwner.GetPawn().transform.position).sqrMagnitude;
					if (sqrMagnitude < num)
					{
						num = sqrMagnitude;
						result = item;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Nearest live pawn within 60 units with a different team and the same SubHubID. It must be in
	/// line of sight, unless the bot was hit in the last 10 seconds.
	/// </summary>
	private PLPawn GetNearestInvader()
	{
		float num = 3600f;
		PLPawn result = null;
		List<PLPawn> allPawns = PLGameStatic.Instance.AllPawns;
		foreach (PLPawn item in allPawns)
		{
			if (!(item != null) || !(PlayerOwner != null) || !(PlayerOwner.GetPawn() != null) || item.IsDead || !(item.GetPlayer() != null) || !(item.GetPlayer() != PlayerOwner) || item.GetPlayer().TeamID == PlayerOwner.TeamID || item.GetPlayer().SubHubID != PlayerOwner.SubHubID || (!(Mathf.Abs(Time.time - PlayerOwner.GetPawn().LastDamageTakenTime) < 10f) && !PLGlobal.LineOfSight(item.transform.position, PlayerOwner.GetPawn().transform.position, PlayerOwner.OnPlanet)))
			{
				continue;
			}
			float sqrMagnitude = (item.transform.position - PlayerOwner.GetPawn().transform.position).sqrMagnitude;
			if (sqrMagnitude < num)
			{
				num = sqrMagnitude;
				result = item;
			}
		}
		return result;
	}

	/// <summary>
	/// Moves toward the nearest screen not fully held by the bot's side. Team 0 wants alpha below
	/// 1, others above 0. Each candidate is passed over with a 15% chance, which spreads bots
	/// across screens. Cloned screens use their target screen's alpha. The tick always returns
	/// Running.
	/// </summary>
	public override BehaveResult TickFindAndCaptureScreensAction(Tree sender)
	{
		if (PlayerOwner != null && PlayerOwner.GetPawn() != null && PlayerOwner.GetPawn().CurrentShip != null && PlayerOwner.GetPawn().CurrentShip.MyScreenBase != null)
		{
			PLUIScreen pLUIScreen = null;
			float num = float.MaxValue;
			float num2 = 0f;
			int num3 = 0;
			List<PLUIScreen> allScreens = PlayerOwner.GetPawn().CurrentShip.MyScreenBase.AllScreens;
			foreach (PLUIScreen pLUIScreen2 in allScreens)
			{
				if (!(pLUIScreen2 != null) || pLUIScreen2.AutoPlayerCaptureScreen)
				{
					continue;
				}
				float sqrMagnitude = (pLUIScreen2.transform.position - PlayerOwner.GetPawn().transform.position).sqrMagnitude;
				float num4 = pLUIScreen2.PlayerControlAlpha;
				if (pLUIScreen2.IsClonedScreen)
				{
					PLClonedScreen pLClonedScreen = pLUIScreen2 as PLClonedScreen;
					if (pLClonedScreen != null)
					{
						if (pLClonedScreen.MyTargetScreen == null)
						{
							continue;
						}
						num4 = pLClonedScreen.MyTargetScreen.PlayerControlAlpha;
					}
				}
				if (sqrMagnitude < num && UnityEngine.Random.Range(0, 100) < 85)
				{
					if (PlayerOwner.TeamID == 0 && num4 < 1f)
					{
						pLUIScreen = pLUIScreen2;
						num = sqrMagnitude;
					}
					else if (PlayerOwner.TeamID != 0 && num4 > 0f)
					{
						pLUIScreen = pLUIScreen2;
						num = sqrMagnitude;
					}
				}
				if (!pLUIScreen2.IsClonedScreen)
				{
					num2 += num4;
					num3++;
				}
			}
			if (pLUIScreen != null)
			{
				PLPathfinderGraphEntity pGEforPlayer = PLPathfinder.GetInstance().GetPGEforPlayer(PlayerOwner);
				if (pGEforPlayer != null)
				{
					NNInfo nearest = pGEforPlayer.Graph.GetNearest(pLUIScreen.transform.position, GetContraintForPGE(ref myPGEConstraint, pGEforPlayer));
					if (nearest.node != null)
					{
						AI_TargetPos = (Vector3)nearest.node.position;
						AI_TargetPos_Raw = AI_TargetPos;
						EnablePathing = true;
					}
				}
			}
			num2 /= num3;
			// A team 1 bot on another team's ship may claim it when the average alpha is below
			// 0.4, and, unless the bot is class 0, below 0.15. The chance is 25% per tick, and the
			// claim carries the bot's starting ship id, or −1.
			if (PlayerOwner.TeamID != PlayerOwner.GetPawn().CurrentShip.TeamID && PlayerOwner.TeamID == 1 && num2 < 0.4f && (PlayerOwner.GetClassID() == 0 || num2 < 0.15f) && UnityEngine.Random.Range(0, 100) < 25)
			{
				PLServer.Instance.photonView.RPC("EnemyClaimShip", PhotonTargets.MasterClient, PlayerOwner.GetPawn().CurrentShip.ShipID, (PlayerOwner.StartingShip != null) ? PlayerOwner.StartingShip.ShipID : (-1));
			}
		}
		if (MyBotController != null)
		{
			MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_NONE;
			MyBotController.AI_ShouldUseActiveItem = false;
			MyBotController.AI_Item_Target = null;
		}
		return BehaveResult.Running;
	}

	/// <summary>
	/// Nearest target within 90 units and beyond 1 unit, with recent line of sight. A pawn
	/// qualifies if it is alive, shown in the HUD, not a preview and not cloaked, and either has no
	/// player and shares this ship and interior (when the bot's class is not −1) or belongs to
	/// another team in the same SubHubID. Team 0 also checks ground turrets and vents. outTarget is
	/// written only on a hit, so callers pass it in as null.
	/// </summary>
	public Transform GetNearestEnemyTargetTransform(ref PLCombatTarget outTarget)
	{
		float num = 8100f;
		Transform result = null;
		foreach (PLPawnBase allPawnBase in PLGameStatic.Instance.AllPawnBases)
		{
			if (!(allPawnBase != null) || !(PlayerOwner != null) || !(PlayerOwner.GetPawn() != null) || allPawnBase.IsDead || !allPawnBase.ShouldShowInHUD() || allPawnBase.PreviewPawn || allPawnBase.Cloaked || (!(allPawnBase.GetPlayer() == null) || !(allPawnBase.CurrentShip == PlayerOwner.GetPawn().CurrentShip) || !(allPawnBase.MyInterior == PlayerOwner.GetPawn().MyInterior) || PlayerOwner.GetClassID() == -1) && (!(allPawnBase.GetPlayer() != null) || !(allPawnBase.GetPlayer() != PlayerOwner) || allPawnBase.GetPlayer().TeamID == PlayerOwner.TeamID || allPawnBase.GetPlayer().SubHubID != PlayerOwner.SubHubID))
			{
				continue;
			}
			float sqrMagnitude = (allPawnBase.transform.position - PlayerOwner.GetPawn().transform.position).sqrMagnitude;
			if (sqrMagnitude < num && (double)sqrMagnitude > 1.0 && PlayerOwner.GetPawn().HadRecentLOSSuccessToTarget(allPawnBase))
			{
				num = sqrMagnitude;
				result = allPawnBase.transform;
				outTarget = allPawnBase;
			}
		}
		if (PlayerOwner.TeamID == 0)
		{
			foreach (PLGroundTurret allGroundTurret in PLGameStatic.Instance.AllGroundTurrets)
			{
				if (allGroundTurret != null && PlayerOwner != null && PlayerOwner.GetPawn() != null && !allGroundTurret.IsDead && allGroundTurret.ShouldShowInHUD() && !allGroundTurret.CanHitFriendlyTargets && allGroundTurret.Target != null && allGroundTurret.Target.GetIsFriendly() && (allGroundTurret.GetPlayer() == null && allGroundTurret.CurrentShip == PlayerOwner.GetPawn().CurrentShip && allGroundTurret.MyInterior == PlayerOwner.GetPawn().MyInterior || allGroundTurret.GetPlayer() != null && allGroundTurret.GetPlayer() != PlayerOwner && allGroundTurret.GetPlayer().TeamID != PlayerOwner.TeamID && allGroundTurret.GetPlayer().SubHubID == PlayerOwner.SubHubID))
				{
					float sqrMagnitude2 = (allGroundTurret.transform.position - PlayerOwner.GetPawn().transform.position).sqrMagnitude;
					if (sqrMagnitude2 < num && (double)sqrMagnitude2 > 1.0 && PlayerOwner.GetPawn().HadRecentLOSSuccessToTarget(allGroundTurret))
					{
						num = sqrMagnitude2;
						result = allGroundTurret.transform;
						outTarget = allGroundTurret;
					}
				}
			}
			foreach (PLFBVent allFBVent in PLGameStatic.Instance.AllFBVents)
			{
				if (allFBVent != null && PlayerOwner != null && PlayerOwner.GetPawn() != null && !allFBVent.IsDead && allFBVent.ShouldTakeDamage() && (allFBVent.GetPlayer() == null && allFBVent.CurrentShip == PlayerOwner.GetPawn().CurrentShip && allFBVent.MyInterior == PlayerOwner.GetPawn().MyInterior || allFBVent.GetPlayer() != null && allFBVent.GetPlayer() != PlayerOwner && allFBVent.GetPlayer().TeamID != PlayerOwner.TeamID && allFBVent.GetPlayer().SubHubID == PlayerOwner.SubHubID))
				{
					float sqrMagnitude3 = (allFBVent.transform.position - PlayerOwner.GetPawn().transform.position).sqrMagnitude;
					if (sqrMagnitude3 < num && (double)sqrMagnitude3 > 1.0 && PlayerOwner.GetPawn().HadRecentLOSSuccessToTarget(allFBVent))
					{
						num = sqrMagnitude3;
						result = allFBVent.transform;
						outTarget = allFBVent;
					}
				}
			}
		}
		// With no live target aboard a foreign ship, the nearest system instance within 90 units
		// becomes the target, with outTarget null. This fallback needs no line of sight and has no
		// minimum distance.
		if (result == null && MyBotController != null && MyBotController.MyPawn != null && PlayerOwner != null && MyBotController.MyPawn.CurrentShip != null && MyBotController.MyPawn.CurrentShip.TeamID != PlayerOwner.TeamID)
		{
			PLSystemInstance[] repairableSystemInstances = MyBotController.MyPawn.CurrentShip.RepairableSystemInstances;
			foreach (PLSystemInstance pLSystemInstance in repairableSystemInstances)
			{
				if (pLSystemInstance != null)
				{
					float sqrMagnitude = (pLSystemInstance.transform.position - MyBotController.MyPawn.transform.position).sqrMagnitude;
					if (sqrMagnitude < num)
					{
						num = sqrMagnitude;
						result = pLSystemInstance.transform;
						outTarget = null;
					}
				}
			}
		}
		return result;
	}

	public override BehaveResult InitFindInvaderAction(Tree sender)
	{
		LastInitTime = Time.time;
		return BehaveResult.Success;
	}

	public float AttackRange = 50f;

	/// <summary>
	/// Class −1 bots ignore a target beyond AttackRange × 0.4 to 1 unless hit in the last 10
	/// seconds. Otherwise the bot moves to a navmesh point 1 to 5 units from the target that has a
	/// clear linecast to it, and decides whether to fire. It returns Running for 2 seconds after
	/// init, Success after that, and Failure with no target.
	/// </summary>
	public override BehaveResult TickFindInvaderAction(Tree sender)
	{
		if (MyBotController == null || PlayerOwner == null || PlayerOwner.GetPawn() == null)
		{
			return BehaveResult.Success;
		}
		PLCombatTarget outTarget = null;
		Transform nearestEnemyTargetTransform = GetNearestEnemyTargetTransform(ref outTarget);
		if (nearestEnemyTargetTransform != null && MyBotController != null)
		{
			if (PlayerOwner.GetClassID() == -1)
			{
				float num2 = AttackRange * UnityEngine.Random.Range(0.4f, 1f);
				if (Time.time - MyBotController.MyPawn.LastDamageTakenTime > 10f && Vector3.SqrMagnitude(nearestEnemyTargetTransform.position - MyBotController.transform.position) > num2 * num2)
				{
					return BehaveResult.Success;
				}
			}
			PLPathfinderGraphEntity pGEforPlayer = PLPathfinder.GetInstance().GetPGEforPlayer(PlayerOwner);
			if (pGEforPlayer != null)
			{
				for (int i = 0; i < 8; i++)
				{
					Vector3 vector = nearestEnemyTargetTransform.position + Vector3.ProjectOnPlane(UnityEngine.Random.onUnitSphere, Vector3.up).normalized * UnityEngine.Random.Range(1f, 5f);
					GraphNode graphNode = pGEforPlayer.Graph.PointOnNavmesh(vector, GetContraintForPGE(ref myPGEConstraint, pGEforPlayer));
					if (graphNode != null && !pGEforPlayer.Graph.Linecast(nearestEnemyTargetTransform.position, vector))
					{
						AI_TargetPos = vector;
						AI_TargetPos_Raw = AI_TargetPos;
						EnablePathing = true;
						break;
					}
				}
			}
			// A RaceID 1 bot cloaks when below half health and hit within 2 seconds, at most once
			// per 120 seconds.
			if (outTarget != null && PlayerOwner != null && PlayerOwner.RaceID == 1 && PlayerOwner.GetPawn() != null && !PlayerOwner.GetPawn().Cloaked && Time.time - MyBotController.LastCloakedActivatedTime > 120f)
			{
				float num3 = PlayerOwner.GetPawn().Health / PlayerOwner.GetPawn().MaxHealth;
				if (num3 < 0.5f && Time.time - PlayerOwner.GetPawn().LastCombatDamageTakenTime < 2f)
				{
					PlayerOwner.GetPawn().AttemptToCloak();
				}
			}
			if (outTarget != null)
			{
				AI_TargetTLI = outTarget.MyCurrentTLI;
			}
			PLPriorityMetadata_FloatRange priorityMetadata = PlayerOwner.GetPriorityMetadata<PLPriorityMetadata_FloatRange>(EAIPriorityListDisplayed.REPEL_INVADERS, 0);
			// A live target is aimed at one of its collision spheres, or at itself when it has none;
			// a ship system (outTarget null) at itself.
			int num4 = (outTarget != null) ? UnityEngine.Random.Range(0, outTarget.MyCollisionSpheres.Length) : 0;
			if (MyBotController != null && MyBotController.MyPawn != null)
			{
				if (nearestEnemyTargetTransform != null)
				{
					Vector3 vector3;
					if (outTarget != null && outTarget.MyCollisionSpheres.Length > 0)
					{
						vector3 = (outTarget.MyCollisionSpheres[num4].transform.position - MyBotController.MyPawn.PawnCamera.position).normalized;
					}
					else
					{
						vector3 = (nearestEnemyTargetTransform.position - MyBotController.MyPawn.PawnCamera.position).normalized;
					}
					if (Vector3.SqrMagnitude(nearestEnemyTargetTransform.position - MyBotController.transform.position) < 1f)
					{
						EnablePathing = false;
					}
					if (outTarget != null && PlayerOwner.GetPawn().HadRecentLOSSuccessToTarget(outTarget))
					{
						float value = Vector3.Dot(MyBotController.MyPawn.HorizontalMouseLook.transform.forward, vector3);
						// Squared distance is raised by up to ×2 through metadata × 0.02, so
						// higher values demand tighter aim. Below 2 the aim threshold is a dot of
						// 0.2, below 25 it is 0.6, and beyond that 0.8.
						float num5 = Vector3.SqrMagnitude(nearestEnemyTargetTransform.position - MyBotController.transform.position);
						if (priorityMetadata != null)
						{
							num5 *= 1f + Mathf.Clamp01(priorityMetadata.Data * 0.02f);
						}
						if (num5 < 2f)
						{
							MyBotController.AI_ShouldUseActiveItem = (value > 0.2f);
						}
						else if (num5 < 25f)
						{
							MyBotController.AI_ShouldUseActiveItem = (value > 0.6f);
						}
						else
						{
							MyBotController.AI_ShouldUseActiveItem = (value > 0.8f);
						}
					}
					else if (outTarget == null && Vector3.SqrMagnitude(nearestEnemyTargetTransform.position - MyBotController.transform.position) < 125f)
					{
						float value = Vector3.Dot(MyBotController.MyPawn.HorizontalMouseLook.transform.forward, vector3);
						if (priorityMetadata != null)
						{
							// A ship system within about 11.2 units is fired at when the aim dot
							// exceeds 0.4 + data × 0.01, capped at 0.995 (data 30 gives 0.7).
							// Without metadata the bot never fires at systems.
							MyBotController.AI_ShouldUseActiveItem = (value > Mathf.Clamp(0.4f + (float)priorityMetadata.Data * 0.01f, 0f, 0.995f));
						}
						else
						{
							MyBotController.AI_ShouldUseActiveItem = false;
						}
					}
					else
					{
						MyBotController.AI_ShouldUseActiveItem = false;
					}
					if (PlayerOwner.GetPawn().Cloaked)
					{
						// While cloaked, firing is allowed only 10 seconds after cloaking, and
						// then on 10% of ticks.
						MyBotController.AI_ShouldUseActiveItem &= (Time.time - MyBotController.LastCloakedActivatedTime > 10f && UnityEngine.Random.value < 0.1f);
					}
					MyBotController.AI_Item_Target = (outTarget != null && outTarget.MyCollisionSpheres.Length > 0) ? outTarget.MyCollisionSpheres[num4].transform : nearestEnemyTargetTransform;
				}
				else
				{
					EnablePathing = false;
					MyBotController.AI_ShouldUseActiveItem = false;
					MyBotController.AI_Item_Target = null;
					AI_TargetTLI = null;
				}
				MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_DAMAGE;
			}
			if (Time.time - LastInitTime > 2f || nearestEnemyTargetTransform == null)
			{
				return BehaveResult.Success;
			}
			return BehaveResult.Running;
		}
		if (MyBotController != null)
		{
			MyBotController.AI_ItemUtilityRequest = EItemUtilityType.E_DAMAGE;
			MyBotController.AI_ShouldUseActiveItem = false;
			MyBotController.AI_Item_Target = null;
			AI_TargetTLI = null;
		}
		return BehaveResult.Failure;
	}

	public override BehaveResult InitFightInvaderAction(Tree sender)
	{
		LastInitTime = Time.time;
		return BehaveResult.Success;
	}

	public override BehaveResult TickFightEnemyAction(Tree sender)
	{
		return TickFindInvaderAction(sender);
	}

	public override BehaveResult InitGoToEnemyShipAction(Tree sender)
	{
		LastInitTime = Time.time;
		return BehaveResult.Success;
	}

	/// <summary>
	/// Drops the current path and hands AI_TargetPos to the controller as its new target.
	/// </summary>
	public void ResetTLI()
	{
		if (MyBotController != null)
		{
			MyBotController.Path = null;
			MyBotController.TargetPos = AI_TargetPos;
		}
	}

	/// <summary>
	/// Only sets the enemy ship's TLI as the destination; with no boardable ship the previous TLI
	/// stays. It always returns Success.
	/// </summary>
	public override BehaveResult TickGoToEnemyShipAction(Tree sender)
	{
		PLShipInfo shipToBoard = GetShipToBoard();
		if (shipToBoard != null)
		{
			AI_TargetTLI = shipToBoard.MyTLI;
			AI_TargetInterior = null;
		}
		return BehaveResult.Success;
	}
}
