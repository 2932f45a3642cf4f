/*
 * Drives a bot's pawn on the master client. Each HandleMovement call updates progress statistics
 * toward the bot's target. A bot judged stuck may be teleported near that target when no human is
 * looking toward it. Otherwise the bot plays out a jetpack arc, or picks a destination (exosuit
 * spot, teleporter, door, movement order or the bot's own target) and follows a path requested
 * from a Seeker. Paths arrive asynchronously through OnPathComplete, and PathRequestInProgress
 * blocks a second request while one is pending. HandleFlashlight matches the pawn's flashlight to
 * nearby players and sends each change to other clients by RPC.
 */
using System;
using UnityEngine;
using Pathfinding;

// Token: 0x0200066F RID: 1647
public class PLBotController : PLController
{
	// Token: 0x06002741 RID: 10049 RVA: 0x0011F69D File Offset: 0x0011D89D
	protected override void Start()
	{
		// The base setup runs first, so the bot values set on the next lines replace whatever the
		// base assigned.
		base.Start();
		this.IsPlayer = false;
		this.Range = 0.3f;
		// HandleMovement sends its path requests through mySeeker, so no request can be made
		// before Start has added the Seeker.
		this.mySeeker = base.gameObject.AddComponent<Seeker>();
		this.myFunnelModifier = base.gameObject.AddComponent<FunnelModifier>();
	}

	// Token: 0x06002742 RID: 10050 RVA: 0x0011F6D0 File Offset: 0x0011D8D0
	private void GenerateNewShipRandomPath()
	{
	}

	// Token: 0x06002743 RID: 10051 RVA: 0x001006D2 File Offset: 0x000FE8D2
	public override void OnTeleport()
	{
		base.OnTeleport();
		this.GenerateNewShipRandomPath();
	}

	// Token: 0x06002744 RID: 10052 RVA: 0x00031C7F File Offset: 0x0002FE7F
	protected virtual bool ShouldFireOnPlayer(PLPlayer inPlayer)
	{
		// Only players with TeamID 0 are fire targets here; subclasses can override the rule.
		return inPlayer.TeamID == 0;
	}

	// Token: 0x06002745 RID: 10053 RVA: 0x001006E0 File Offset: 0x000FE8E0
	public bool CanFireOnTarget()
	{
		// Unity's overloaded inequality also treats a destroyed pawn as null, so a destroyed
		// target reads as one the bot cannot fire on.
		return this.TargetEnemyPawn != null;
	}

	// Token: 0x06002746 RID: 10054 RVA: 0x001006EB File Offset: 0x000FE8EB
	public bool CanFireOnEnemySystem()
	{
		return this.TargetEnemySystemInstance != null;
	}

	// Token: 0x06002749 RID: 10057 RVA: 0x001006F8 File Offset: 0x000FE8F8
	protected override void HandleFlashlight()
	{
		// The random limit is redrawn on every call, so a re-evaluation happens somewhere between
		// 8 and 120 seconds after the last one, and grows more likely the longer it has been.
		if (Time.time - this.LastConsideredFlashlightStatusTime > UnityEngine.Random.Range(8f, 120f) && this.MyPawn != null && this.MyPawn.GetPlayer() != null)
		{
			this.LastConsideredFlashlightStatusTime = Time.time;
			float num = 0f;
			int num2 = 0;
			// Counts each player with a pawn in the same TLI and interior as this bot, which can
			// include the bot's own player; a lit flashlight adds 1 for a human and 0.25 for a
			// bot.
			foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
			{
				if (plplayer != null && plplayer.GetPawn() != null && plplayer.MyCurrentTLI == this.MyPawn.GetPlayer().MyCurrentTLI && plplayer.CurrentInterior == this.MyPawn.GetPlayer().CurrentInterior)
				{
					if (plplayer.GetPawn().Flashlight.enabled)
					{
						num += ((!plplayer.IsBot) ? 1f : 0.25f);
					}
					num2++;
				}
			}
			// The guard avoids dividing by zero. Example: two lit humans and two unlit bots give
			// 2/4 = 0.5, so the light turns on; one lit human with three unlit bots gives 0.25, so
			// it turns off.
			if (num2 > 0)
			{
				num /= num2;
			}
			else
			{
				num = 0f;
			}
			bool flag = num > 0.4f;
			// The sound and the RPC fire only on a change, so repeated evaluations with the same
			// outcome cost nothing on the network.
			if (flag != this.MyPawn.Flashlight.enabled)
			{
				this.MyPawn.Flashlight.enabled = flag;
				if (flag)
				{
					PLMusic.PostEvent("play_player_item_flashlight_on", base.gameObject);
				}
				else
				{
					PLMusic.PostEvent("play_player_item_flashlight_off", base.gameObject);
				}
				// The local state is already set above, so the RPC targets only other clients.
				base.photonView.RPC("SetFlashlightStatus", PhotonTargets.Others, new object[]
				{
					this.MyPawn.Flashlight.enabled
				});
			}
		}
	}

	// Token: 0x0600274A RID: 10058 RVA: 0x001F0D94 File Offset: 0x001EEF94
	public bool CanHealFriendlySystem()
	{
		return this.TargetFriendlySystemInstance != null;
	}

	// Token: 0x0600274B RID: 10059 RVA: 0x001F0DA4 File Offset: 0x001EEFA4
	public bool ShouldPatrol()
	{
		// True only when a goal node exists and the bot is within about 1.41 units of it (squared
		// distance below 2).
		return this.PathingGoalNode != null && (base.transform.position - this.PathingGoalNode.transform.position).sqrMagnitude < 2f;
	}

	// Token: 0x0600274D RID: 10061 RVA: 0x001F0E10 File Offset: 0x001EF010
	[PunRPC]
	public override void SetFlashlightStatus(bool enabled)
	{
		// The PunRPC attribute lets the RPC sent from HandleFlashlight reach this override on
		// other clients; it only forwards to the base.
		base.SetFlashlightStatus(enabled);
	}

	// Token: 0x0600274E RID: 10062 RVA: 0x001F0E1C File Offset: 0x001EF01C
	protected override bool IsSprinting()
	{
		// Sprints only while pathing, more than 5 units from the raw target (25 is 5 squared), and
		// with no active inventory item.
		return this.MyBot != null && this.MyBot.EnablePathing && ((this.MyBot.AI_TargetPos_Raw - base.transform.position).sqrMagnitude > 25f && this.MyPawn != null && this.MyPawn.MyPlayer != null && this.MyPawn.MyPlayer.MyInventory.ActiveItem == null);
	}

	// Token: 0x0600274F RID: 10063 RVA: 0x001DA01C File Offset: 0x001D821C
	public void OnPathComplete(Path p)
	{
		// A failed path is discarded, but the flag below is still cleared, so HandleMovement can
		// request a new path after its retry delay. A good path restarts at waypoint 0 and resets
		// the stall timer that widens waypoint tolerances.
		if (!p.error)
		{
			this.Path = p;
			this.currentWaypoint = 0;
			this.timeSinceReachedWaypoint = 0f;
			this.LastPathCompleteTime = Time.time;
		}
		// Clearing this flag here is the only normal way to reopen path requests; HandleMovement
		// otherwise gives up on a pending request after 25 seconds.
		this.PathRequestInProgress = false;
	}

	// Token: 0x06002750 RID: 10064 RVA: 0x001F0F20 File Offset: 0x001EF120
	private bool GetCurrentTLISwitchPoint(PLTeleportationLocationInstance targetTLI, out Vector3 switchPoint)
	{
		// Needs MyPawn.MyPlayer to be set; returns false with a zero point when either TLI is
		// missing or both are the same.
		if (targetTLI != null && this.MyPawn.MyPlayer.MyCurrentTLI != null && this.MyPawn.MyPlayer.MyCurrentTLI != targetTLI)
		{
			// Aboard a ship, the nearest teleport target comes from MyBot, so MyBot must be set.
			if (this.MyPawn.MyPlayer.MyCurrentTLI.MyShipInfo != null)
			{
				PLTeleportationTargetInstance nearestTTIOnCurrentShip = this.MyBot.GetNearestTTIOnCurrentShip();
				if (nearestTTIOnCurrentShip != null)
				{
					switchPoint = nearestTTIOnCurrentShip.transform.position;
				}
				else
				{
					switchPoint = Vector3.zero;
					return false;
				}
				return true;
			}
			// Off a ship, the nearest non-null entry of AllTTIs wins; if every entry is null,
			// control falls through to the false return at the end.
			if (this.MyPawn.MyPlayer.MyCurrentTLI.AllTTIs.Length > 0)
			{
				PLTeleportationTargetInstance plteleportationTargetInstance = null;
				float num = float.MaxValue;
				foreach (PLTeleportationTargetInstance plteleportationTargetInstance2 in this.MyPawn.MyPlayer.MyCurrentTLI.AllTTIs)
				{
					if (plteleportationTargetInstance2 != null)
					{
						float num2 = Vector3.SqrMagnitude(plteleportationTargetInstance2.transform.position - base.transform.position);
						if (num2 < num)
						{
							num = num2;
							plteleportationTargetInstance = plteleportationTargetInstance2;
						}
					}
				}
				if (plteleportationTargetInstance != null)
				{
					switchPoint = plteleportationTargetInstance.transform.position;
					return true;
				}
			}
			else
			{
				// With no TTIs, the TLI's BSO teleport target is tried first, then a teleport
				// target component on the current game object.
				if (this.MyPawn.MyPlayer.MyCurrentTLI.MyBSO != null && this.MyPawn.MyPlayer.MyCurrentTLI.MyBSO.MyTTI != null)
				{
					switchPoint = this.MyPawn.MyPlayer.MyCurrentTLI.MyBSO.MyTTI.transform.position;
					return true;
				}
				if (PLNetworkManager.Instance.CurrentGame != null && PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationTargetInstance>() != null)
				{
					switchPoint = PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationTargetInstance>().transform.position;
					return true;
				}
			}
		}
		switchPoint = Vector3.zero;
		return false;
	}

	// Token: 0x06002751 RID: 10065 RVA: 0x001F10E4 File Offset: 0x001EF2E4
	private bool GetCurrentInteriorSwitchPoint(PLInterior targetInterior, out Vector3 switchPoint, out PLInteriorDoor switchDoor)
	{
		// Returns false when the bot is already in the target interior. A non-null target means
		// entering, so the nearest entrance door of that interior is chosen. A null target means
		// leaving, so the nearest non-entrance door of the current interior is chosen.
		if (this.MyPawn.MyPlayer.CurrentInterior != targetInterior)
		{
			if (targetInterior != null)
			{
				PLInteriorDoor plinteriorDoor = null;
				float num = float.MaxValue;
				foreach (PLInteriorDoor plinteriorDoor2 in PLInteriorDoor.AllInteriorDoors)
				{
					if (plinteriorDoor2 != null && plinteriorDoor2.MyInterior == targetInterior && plinteriorDoor2.IsEntrance)
					{
						float num2 = (plinteriorDoor2.transform.position - base.transform.position).sqrMagnitude;
						if (num2 < num)
						{
							plinteriorDoor = plinteriorDoor2;
							num = num2;
						}
					}
				}
				// If no door qualifies, both out values are reset to zero and null below and false
				// is returned.
				if (plinteriorDoor != null)
				{
					switchPoint = plinteriorDoor.transform.position;
					switchDoor = plinteriorDoor;
					return true;
				}
			}
			else
			{
				PLInteriorDoor plinteriorDoor3 = null;
				float num3 = float.MaxValue;
				foreach (PLInteriorDoor plinteriorDoor4 in PLInteriorDoor.AllInteriorDoors)
				{
					if (plinteriorDoor4 != null && !plinteriorDoor4.IsEntrance && plinteriorDoor4.MyInterior == this.MyPawn.MyPlayer.CurrentInterior)
					{
						float num4 = (plinteriorDoor4.transform.position - base.transform.position).sqrMagnitude;
						if (num4 < num3)
						{
							plinteriorDoor3 = plinteriorDoor4;
							num3 = num4;
						}
					}
				}
				if (plinteriorDoor3 != null)
				{
					switchPoint = plinteriorDoor3.transform.position;
					switchDoor = plinteriorDoor3;
					return true;
				}
			}
		}
		switchPoint = Vector3.zero;
		switchDoor = null;
		return false;
	}

	// Token: 0x06002752 RID: 10066 RVA: 0x001F12B4 File Offset: 0x001EF4B4
	private float GetMovementOrder_Time()
	{
		// Movement orders apply only to bots on team 0, and are read from the cached friendly
		// player of class 0; otherwise 0 is returned.
		if (this.MyPawn != null && this.MyPawn.GetPlayer() != null && this.MyPawn.GetPlayer().TeamID == 0)
		{
			PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
			if (cachedFriendlyPlayerOfClass != null)
			{
				return cachedFriendlyPlayerOfClass.MovementOrder_Time;
			}
		}
		return 0f;
	}

	// Token: 0x06002753 RID: 10067 RVA: 0x001F1320 File Offset: 0x001EF520
	private Vector3 GetMovementOrder_Loc()
	{
		if (this.MyPawn != null && this.MyPawn.GetPlayer() != null && this.MyPawn.GetPlayer().TeamID == 0)
		{
			PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
			if (cachedFriendlyPlayerOfClass != null)
			{
				return cachedFriendlyPlayerOfClass.MovementOrderLoc;
			}
		}
		return Vector3.zero;
	}

	// Token: 0x06002754 RID: 10068 RVA: 0x001F138C File Offset: 0x001EF58C
	private PLTeleportationLocationInstance GetMovementOrder_TLI()
	{
		if (this.MyPawn != null && this.MyPawn.GetPlayer() != null && this.MyPawn.GetPlayer().TeamID == 0)
		{
			PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
			if (cachedFriendlyPlayerOfClass != null)
			{
				return cachedFriendlyPlayerOfClass.MovementOrderTLI;
			}
		}
		return null;
	}

	// Token: 0x06002755 RID: 10069 RVA: 0x001F13F4 File Offset: 0x001EF5F4
	private PLInterior GetMovementOrder_Interior()
	{
		if (this.MyPawn != null && this.MyPawn.GetPlayer() != null && this.MyPawn.GetPlayer().TeamID == 0)
		{
			PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
			if (cachedFriendlyPlayerOfClass != null)
			{
				return cachedFriendlyPlayerOfClass.MovementOrderInterior;
			}
		}
		return null;
	}

	// Token: 0x06002756 RID: 10070 RVA: 0x001F145F File Offset: 0x001EF65F
	private bool MovementOrderActive()
	{
		// An order stays active for 20 seconds after its time: an order issued at 100 s is active
		// at 115 s and inactive at 121 s.
		return Time.time - this.GetMovementOrder_Time() < 20f;
	}

	// Token: 0x06002757 RID: 10071 RVA: 0x001F1473 File Offset: 0x001EF673
	public Vector3 GetAssignedAITargetPos()
	{
		return this.Assigned_AI_TargetPos;
	}

	// Token: 0x06002758 RID: 10072 RVA: 0x001F1480 File Offset: 0x001EF680
	protected override void HandleMovement()
	{
		// The stall timer runs only if no no-movement request came in the last second, so a held
		// bot does not widen its waypoint tolerances.
		if (Time.time - this.LastNoMovementRequestTime > 1f)
		{
			this.timeSinceReachedWaypoint += Time.deltaTime;
		}
		// MyBot is cached lazily from the player on first use; this line needs MyPawn and its
		// player to be set.
		if (this.MyBot == null)
		{
			this.MyBot = this.MyPawn.MyPlayer.MyBot;
		}
		// Only the master client moves bots; on other clients this method does nothing, not even
		// the base movement.
		if (this.MyPawn != null && this.MyPawn.MyPlayer != null && this.MyPawn.MyPlayer.MyCurrentTLI != null && PhotonNetwork.isMasterClient)
		{
			if (PhotonNetwork.isMasterClient && this.MyBot != null)
			{
				// Displacement is sampled once every 5 seconds, so DistMovedInLast5s holds a
				// straight-line distance, not the length of the route taken.
				if (Time.time - this.LastCheck_DistMovedInLast5s > 5f)
				{
					this.LastCheck_DistMovedInLast5s = Time.time;
					this.DistMovedInLast5s = Vector3.Magnitude(base.transform.position - this.lastPos_5sAgo);
					this.lastPos_5sAgo = base.transform.position;
				}
				// 2500 is 50 squared: being within 50 units of the raw target refreshes
				// LastCloseToTargetTime.
				if (Vector3.SqrMagnitude(this.MyBot.AI_TargetPos_Raw - base.transform.position) < 2500f)
				{
					this.LastCloseToTargetTime = Time.time;
				}
				// A target that jumps more than about 7.07 units (squared 50) counts as new, so
				// progress statistics and the reference distance restart.
				if (Vector3.SqrMagnitude(this.Assigned_AI_TargetPos - this.lastTargetPos) > 50f)
				{
					this.successRateSeekingTarget = 1f;
					this.successRateSeekingTarget_10s = 1f;
					this.timeSeekingTarget = 0f;
					this.lastTargetDist = Vector3.SqrMagnitude(this.Assigned_AI_TargetPos - base.transform.position);
					this.lastTargetPos = this.Assigned_AI_TargetPos;
				}
				else
				{
					float num = Vector3.SqrMagnitude(this.Assigned_AI_TargetPos - base.transform.position);
					if (num > 1f)
					{
						// lastTargetDist changes only when the target changes, so each frame
						// measures progress since then, relative to the current squared distance.
						// Example: reference 100 and now 80 gives (100 - 80) / 80 = 0.25.
						float num2 = (this.lastTargetDist - num) / num;
						if (num < this.lastTargetDist)
						{
							this.successRateSeekingTarget += num2;
						}
						else
						{
							this.successRateSeekingTarget -= Mathf.Abs(num2);
						}
						this.successRateSeekingTarget_10s += num2;
						this.timeSeekingTarget += Time.deltaTime;
					}
					else
					{
						this.successRateSeekingTarget = 1f;
						this.successRateSeekingTarget_10s = 1f;
					}
					// The 10-second rate drains 0.1 per second, so without progress it falls from
					// 1 to 0 in about 10 seconds.
					this.successRateSeekingTarget_10s -= Time.deltaTime * 0.1f;
					this.successRateSeekingTarget = Mathf.Clamp01(this.successRateSeekingTarget);
					this.successRateSeekingTarget_10s = Mathf.Clamp01(this.successRateSeekingTarget_10s);
				}
				if (Time.time - this.LastNoMovementRequestTime < 1f)
				{
					this.timeSeekingTarget = 0f;
				}
				bool flag = false;
				// Stuck case one: seeking for over 7 seconds, moving under 1 unit in the last
				// sample, and still more than about 17.3 units (squared 300) from the target.
				if (this.timeSeekingTarget > 7f && this.DistMovedInLast5s < 1f && Vector3.SqrMagnitude(base.transform.position - this.Assigned_AI_TargetPos) > 300f)
				{
					flag = true;
				}
				// Stuck case two: not within 50 units of the target for 120 seconds on a planet,
				// or 60 seconds elsewhere, after more than 6 seconds of seeking.
				if (this.MyPawn.GetPlayer().OnPlanet && Time.time - this.LastCloseToTargetTime > 120f && this.timeSeekingTarget > 6f)
				{
					flag = true;
				}
				else if (!this.MyPawn.GetPlayer().OnPlanet && Time.time - this.LastCloseToTargetTime > 60f && this.timeSeekingTarget > 6f)
				{
					flag = true;
				}
				// Recovery teleports apply only to team 0 bots outside arenas with a non-zero
				// target.
				if (flag && this.MyPawn != null && this.MyPawn.GetPlayer() != null && this.MyBot != null && this.Assigned_AI_TargetPos != Vector3.zero && !this.MyPawn.SpawnedInArena && this.MyPawn.GetTeamID() == 0)
				{
					GraphNode graphNode;
					// Picks a graph point 3 to 8 units from the target; a zero vector means none
					// was found.
					Vector3 positionOnGraphWithinRange = this.MyBot.GetPositionOnGraphWithinRange(this.Assigned_AI_TargetPos, UnityEngine.Random.Range(3f, 8f), out graphNode);
					if (positionOnGraphWithinRange != Vector3.zero)
					{
						// Stays at float.MinValue when no human shares the bot's TLI and interior,
						// so then the teleport always happens.
						float num3 = float.MinValue;
						foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
						{
							if (plplayer != null && plplayer.GetPawn() != null && !plplayer.IsBot && plplayer.MyCurrentTLI == this.MyPawn.MyCurrentTLI && plplayer.CurrentInterior == this.MyPawn.MyInterior)
							{
								float num4 = Vector3.Dot(plplayer.GetPawn().HorizontalMouseLook.transform.forward, (positionOnGraphWithinRange - plplayer.GetPawn().PawnCamera.transform.position).normalized);
								if (num4 > num3)
								{
									num3 = num4;
								}
							}
						}
						// The same dot product is taken toward the bot's current spot, so the
						// teleport is avoided if a human faces either where the bot leaves or
						// where it lands.
						foreach (PLPlayer plplayer2 in PLServer.Instance.AllPlayers)
						{
							if (plplayer2 != null && plplayer2.GetPawn() != null && !plplayer2.IsBot && plplayer2.MyCurrentTLI == this.MyPawn.MyCurrentTLI && plplayer2.CurrentInterior == this.MyPawn.MyInterior)
							{
								float num5 = Vector3.Dot(plplayer2.GetPawn().HorizontalMouseLook.transform.forward, (this.MyPawn.transform.position - plplayer2.GetPawn().PawnCamera.transform.position).normalized);
								if (num5 > num3)
								{
									num3 = num5;
								}
							}
						}
						// With every dot below 0.2 the teleport is certain; otherwise it has a 1
						// in N chance this frame, where N = best dot times 1600, clamped to
						// 20..1600. Example: a best dot of 0.5 gives 1 in 800.
						if (num3 < 0.2f || UnityEngine.Random.Range(0, (int)Mathf.Clamp(num3 * 1600f, 20f, 1600f)) == 0)
						{
							// Lifts the pawn 0.5 units and clears the path, so the next request
							// starts from the new spot; sub hub and interior are moved to the
							// target's as well.
							base.transform.position = positionOnGraphWithinRange + Vector3.up * 0.5f;
							this.MyPawn.LastTeleportTime = Time.time;
							this.Path = null;
							if (this.MyBot.AI_TargetTLI != null)
							{
								this.MyPawn.GetPlayer().SetSubHubID(this.MyBot.AI_TargetTLI.SubHubID);
							}
							this.MyPawn.GetPlayer().CurrentInterior = this.MyBot.AI_TargetInterior;
						}
					}
				}
				// A recent no-movement request or a dead pawn cancels any jetpack action.
				if (Time.time - this.LastNoMovementRequestTime < 1f || this.MyPawn.IsDead)
				{
					this.MyBot.JetpackAction_IsActive = false;
					this.MyPawn.ShowJetpackVisuals = false;
				}
				// An arc runs only 0.5 seconds after the jetpack was last disabled, for players
				// with a class or jet-bandit pawns, and when no no-movement request came in the
				// last second.
				if (this.MyBot.JetpackAction_IsActive && Time.time - this.MyPawn.LastJetpackDisabledTime > 0.5f && this.MyPawn.GetPlayer() != null && (this.MyPawn.GetPlayer().GetClassID() != -1 || this.MyPawn.PawnType == EPawnType.JET_BANDIT) && Time.time - this.LastNoMovementRequestTime > 1f)
				{
					float num6 = Time.time - this.MyBot.JetpackAction_StartTime;
					float jetpackAction_TargetTime = this.MyBot.JetpackAction_TargetTime;
					// Progress reaches 1 after a twelfth of the target time. Example: a target
					// time of 6 seconds ends the arc after 0.5 seconds. Visuals show only during
					// the first half.
					float num7 = 12f * (num6 / jetpackAction_TargetTime);
					if (num7 > 1f)
					{
						this.MyBot.JetpackAction_IsActive = false;
						this.MyPawn.ShowJetpackVisuals = false;
					}
					else
					{
						float t = num7;
						base.transform.position = PLBot.CalculatePositionOnQuadraticCurve(this.MyBot.JetpackAction_Start, this.MyBot.JetpackAction_End, this.MyBot.JetpackAction_Midpoint, t) + Vector3.up * 0.6f;
						this.MyPawn.ShowJetpackVisuals = (num7 < 0.5f);
						Vector3 flatVec = Vector3.ProjectOnPlane(this.MyBot.JetpackAction_End - base.transform.position, Vector3.up);
						// Facing is updated only while more than 2 units of horizontal distance
						// remain, so the heading does not swing around near the landing point.
						if (flatVec.magnitude > 2f)
						{
							this.TargetRot = PLGlobal.SafeLookRotation(flatVec.normalized);
						}
						// This value is passed as the maxSpeed argument of SmoothDampAngle; the
						// smoothing times are 0.4 and 0.3 seconds.
						float smoothTime = 4000f;
						if (this.AI_ItemUtilityRequest != default(EItemUtilityType) && this.AI_Item_Target != null)
						{
							this.StoredXRot = Quaternion.LookRotation(this.AI_Item_Target.position - base.transform.position).eulerAngles.y;
						}
						else
						{
							this.StoredXRot = Mathf.SmoothDampAngle(this.StoredXRot, this.TargetRot.eulerAngles.y, ref this.relXVel, 0.4f, smoothTime, Mathf.Clamp01(Time.deltaTime * 20f));
						}
						if (this.AI_ItemUtilityRequest != default(EItemUtilityType) && this.AI_Item_Target != null)
						{
							this.StoredYRot = -Quaternion.LookRotation(this.AI_Item_Target.position - base.transform.position).eulerAngles.x;
						}
						else
						{
							this.StoredYRot = Mathf.SmoothDampAngle(this.StoredYRot, 0f, ref this.relYVel, 0.3f, smoothTime, Mathf.Clamp01(Time.deltaTime * 20f));
						}
					}
					// Pins targets to the current spot and drops the path, so after the arc the
					// bot paths again from where it is; the return skips normal walking.
					this.TargetPos = base.transform.position;
					this.Path = null;
					this.Assigned_AI_TargetPos = this.TargetPos;
					return;
				}
				this.MyPawn.ShowJetpackVisuals = false;
				if (this.MyBot.EnablePathing && Time.time - this.LastNoMovementRequestTime > 1f)
				{
					Vector3 vector = this.MyBot.AI_TargetPos;
					if (!this.MyPawn.SpawnedInArena)
					{
						// When suit state and the target TLI's needs disagree aboard a player
						// ship, the bot first walks to the first exosuit asset.
						if (this.TLIRequiresExosuit(this.MyBot.AI_TargetTLI) != this.MyPawn.GetExosuitIsActive() && this.MyPawn.CurrentShip != null && this.MyPawn.CurrentShip.GetIsPlayerShip())
						{
							vector = this.MyPawn.CurrentShip.ExosuitVisualAssets[0].transform.position;
							// Within about 2.45 units (squared 6) the suit is switched and the
							// path dropped, ending this frame's movement.
							if (Vector3.SqrMagnitude(base.transform.position - vector) < 6f)
							{
								this.MyPawn.SetExosuitIsActive(this.TLIRequiresExosuit(this.MyBot.AI_TargetTLI));
								this.Path = null;
								return;
							}
						}
						else
						{
							Vector3 vector2;
							if (this.GetCurrentTLISwitchPoint(this.MyBot.AI_TargetTLI, out vector2))
							{
								// Near the switch point and not in warp, the pawn is placed at the
								// target TLI's first TTI, which assumes AllTTIs has at least one
								// entry.
								if (Vector3.SqrMagnitude(base.transform.position - vector2) < 6f && (this.MyPawn.CurrentShip == null || !this.MyPawn.CurrentShip.InWarp))
								{
									this.MyPawn.transform.position = this.MyBot.AI_TargetTLI.AllTTIs[0].transform.position;
									this.MyPawn.MyPlayer.CurrentInterior = this.MyBot.AI_TargetTLI.AllTTIs[0].MyInterior;
									this.MyPawn.MyPlayer.SetSubHubAndTTIID(this.MyBot.AI_TargetTLI.SubHubID, 0);
									this.Path = null;
									return;
								}
								vector = vector2;
							}
							else
							{
								PLInteriorDoor plinteriorDoor;
								if (this.GetCurrentInteriorSwitchPoint(this.MyBot.AI_TargetInterior, out vector2, out plinteriorDoor))
								{
									// Within about 2.45 units of the door, the bot passes through
									// to the door's TargetDoor and takes the target interior.
									if (Vector3.SqrMagnitude(base.transform.position - vector2) < 6f)
									{
										this.MyPawn.MyPlayer.CurrentInterior = this.MyBot.AI_TargetInterior;
										this.MyPawn.transform.position = plinteriorDoor.TargetDoor.transform.position;
										this.Path = null;
										return;
									}
									vector = vector2;
								}
								else if (this.MovementOrderActive() && this.GetMovementOrder_TLI() == this.MyPawn.MyPlayer.MyCurrentTLI && this.GetMovementOrder_Interior() == this.MyPawn.MyPlayer.CurrentInterior)
								{
									vector = this.GetMovementOrder_Loc();
								}
							}
						}
					}
					// Stored every frame so the progress and stuck checks above judge the
					// destination actually being walked to.
					this.Assigned_AI_TargetPos = vector;
					// A zero vector means no destination, so no path is requested and no waypoint
					// is advanced.
					if (vector != Vector3.zero)
					{
						PLPathfinderGraphEntity pgeforPlayer = PLPathfinder.GetInstance().GetPGEforPlayer(this.MyPawn.MyPlayer);
						if (pgeforPlayer != null && pgeforPlayer.Graph != null)
						{
							this.TEMP_PGEIndex = (int)pgeforPlayer.Graph.graphIndex;
							this.TEMP_PGENodes = pgeforPlayer.Graph.CountNodes();
							// A request pending over 25 seconds is treated as lost; the timestamp
							// is set 5 seconds back so the 1–3 second retry delay has already
							// passed.
							if (this.PathRequestInProgress && Time.time - this.LastAttemptPathTime > 25f)
							{
								this.PathRequestInProgress = false;
								this.LastAttemptPathTime = Time.time - 5f;
							}
							// Requests when none is pending and the path is missing or empty, by
							// random chance (about 5.6% per frame at 60 fps), or while waypoints
							// remain, which refreshes a path being followed every 1 to 3 seconds.
							if (!this.PathRequestInProgress && (this.Path == null || this.Path.path == null || this.Path.path.Count == 0 || UnityEngine.Random.Range(0f,0.3f) < Time.deltaTime || this.Path.vectorPath.Count > this.currentWaypoint) && Time.time - this.LastAttemptPathTime > UnityEngine.Random.Range(1f, 3f))
							{
								this.LastAttemptPathTime = Time.time;
								NNConstraint nnConstraint = new NNConstraint();
								nnConstraint.constrainWalkability = true;
								nnConstraint.walkable = true;
								nnConstraint.constrainDistance = false;
								// The graph mask from the bot's PGE constraint keeps the search on
								// this player's graph.
								nnConstraint.graphMask = PLBot.GetContraintForPGE(ref this.MyBot.myPGEConstraint, pgeforPlayer).graphMask;
								GraphNode node = pgeforPlayer.Graph.GetNearest(vector, nnConstraint).node;
								GraphNode node2 = pgeforPlayer.Graph.GetNearest(base.transform.position, nnConstraint).node;
								Vector3 targetPos = vector;
								Vector3 position = base.transform.position;
								// Set before StartPath because the result arrives later through
								// OnPathComplete.
								this.PathRequestInProgress = true;
								this.mySeeker.StartPath(position, targetPos, this.OnPathComplete, PLBot.GetContraintForPGE(ref this.MyBot.myPGEConstraint, pgeforPlayer).graphMask);
							}
						}
						if (this.Path != null && this.Path.vectorPath.Count > this.currentWaypoint)
						{
							// The reach radius grows while stalled: 0.3 plus up to 1 plus up to 1.
							// Example: after 2 seconds, 0.3 + 0.6 + 0.1 = 1.0.
							float num8 = this.nextWaypointDist + Mathf.Clamp01(this.timeSinceReachedWaypoint * 0.3f) + Mathf.Clamp01(this.timeSinceReachedWaypoint * 0.05f);
							Vector3 vector3 = base.transform.position - this.Path.vectorPath[this.currentWaypoint];
							// Height differences under this tolerance (1.5, or 3 in terrain mode,
							// plus up to 3 more while stalled) are ignored, so slopes and steps do
							// not block reaching a waypoint.
							float num9 = 1.5f;
							if (pgeforPlayer != null && pgeforPlayer.TerrainMode)
							{
								num9 = 3f;
							}
							if (Mathf.Abs(vector3.y) < num9 + Mathf.Clamp01(this.timeSinceReachedWaypoint * 0.66f) + Mathf.Clamp01(this.timeSinceReachedWaypoint * 0.25f) + Mathf.Clamp01(this.timeSinceReachedWaypoint * 0.125f))
							{
								vector3.y = 0f;
							}
							if (Vector3.SqrMagnitude(vector3) < num8 * num8)
							{
								this.currentWaypoint++;
								this.timeSinceReachedWaypoint = 0f;
								// If the next waypoint's nearest node has penalty 1, the path is
								// dropped and the frame ends, so a fresh path is requested.
								if (this.Path != null && this.Path.vectorPath.Count > this.currentWaypoint && this.currentWaypoint >= 0 && pgeforPlayer.Graph.GetNearest(this.Path.vectorPath[this.currentWaypoint], NNConstraint.Default).node.Penalty == 1U)
								{
									this.Path = null;
									return;
								}
							}
						}
					}
					// Steers toward the current waypoint, turning only when it is more than 0.3
					// units away horizontally.
					if (this.Path != null && this.Path.vectorPath.Count > this.currentWaypoint && this.currentWaypoint >= 0)
					{
						this.TargetPos = this.Path.vectorPath[this.currentWaypoint];
						Vector3 flatVec2 = Vector3.ProjectOnPlane(this.TargetPos - base.transform.position, Vector3.up);
						if (flatVec2.magnitude > 0.3f)
						{
							this.TargetRot = PLGlobal.SafeLookRotation(flatVec2.normalized);
						}
					}
					else
					{
						// Without a usable path the bot stands still and falls back to the bot's
						// own target for progress tracking.
						this.TargetPos = base.transform.position;
						this.Assigned_AI_TargetPos = this.MyBot.AI_TargetPos;
					}
				}
				else
				{
					this.TargetPos = base.transform.position;
					this.Assigned_AI_TargetPos = this.MyBot.AI_TargetPos;
				}
				if (this.MyPawn != null && !this.MyPawn.IsDead)
				{
					this.Bot_TargetXRot = 0f;
					this.Bot_TargetYRot = 0f;
					float num10 = 0f;
					// Squared distances are compared; num11 stays 0 without an active item, so the
					// item target is then never aimed at.
					if (this.AI_Item_Target)
					{
						num10 = Vector3.SqrMagnitude(this.AI_Item_Target.position - base.transform.position);
					}
					float num11 = 0f;
					if (this.MyPawn.GetPlayer() != null && this.MyPawn.GetPlayer().MyInventory != null && this.MyPawn.GetPlayer().MyInventory.ActiveItem != null)
					{
						num11 = this.MyPawn.GetPlayer().MyInventory.ActiveItem.AIEffectiveRange * this.MyPawn.GetPlayer().MyInventory.ActiveItem.AIEffectiveRange;
					}
					// Aims at the item target only within the item's AI range. Example: a range of
					// 10 gives 100, so a target 8 units away (64) is aimed at.
					if (this.AI_ItemUtilityRequest != default(EItemUtilityType) && this.AI_Item_Target != null && num10 < num11)
					{
						this.Bot_TargetXRot = Quaternion.LookRotation(this.AI_Item_Target.position - base.transform.position).eulerAngles.y;
					}
					else
					{
						this.Bot_TargetXRot = this.TargetRot.eulerAngles.y;
					}
					// Eases yaw and pitch toward their targets at three times the frame time per
					// frame, clamped to at most a full step.
					this.StoredXRot = Mathf.LerpAngle(this.StoredXRot, this.Bot_TargetXRot, Mathf.Clamp01(Time.deltaTime * 3f));
					if (this.AI_ItemUtilityRequest != default(EItemUtilityType) && this.AI_Item_Target != null && num10 < num11)
					{
						this.Bot_TargetYRot = -Quaternion.LookRotation(this.AI_Item_Target.position - base.transform.position).eulerAngles.x;
					}
					else
					{
						this.Bot_TargetYRot = 0f;
					}
					this.StoredYRot = Mathf.LerpAngle(this.StoredYRot, this.Bot_TargetYRot, Mathf.Clamp01(Time.deltaTime * 3f));
				}
				// Applies TargetPos and the stored rotations to actually move the pawn.
				this.WalkToTargetPos(true);
				return;
			}
			// Reached only on the master client while MyBot is still unset.
			base.HandleMovement();
		}
	}

	// Token: 0x0600275A RID: 10074 RVA: 0x001F29A0 File Offset: 0x001F0BA0
	private bool TLIRequiresExosuit(PLTeleportationLocationInstance tli)
	{
		// Without a pawn and player no exosuit is required. Atmosphere rules are checked first,
		// then ship rules; any one match returns true.
		if (this.MyPawn == null || this.MyPawn.MyPlayer == null)
		{
			return false;
		}
		if (tli != null && tli.AtmoSettings != null)
		{
			if (tli.AtmoSettings.Acidic)
			{
				return true;
			}
			if (tli.AtmoSettings.Radiation > 0.1f)
			{
				return true;
			}
			// Heat, cold and missing oxygen are waived for some RaceID values, as written in each
			// condition.
			if (tli.AtmoSettings.Temperature > 1.4f && this.MyPawn.MyPlayer.RaceID != 2)
			{
				return true;
			}
			if (tli.AtmoSettings.Temperature < -0.8f && this.MyPawn.MyPlayer.RaceID != 1 && this.MyPawn.MyPlayer.RaceID != 2)
			{
				return true;
			}
			if (!tli.AtmoSettings.Oxygen && this.MyPawn.MyPlayer.RaceID != 1 && this.MyPawn.MyPlayer.RaceID != 2)
			{
				return true;
			}
		}
		// For ship locations, strong acidic boost or oxygen below 0.1 also require the suit.
		if (tli != null && tli.MyShipInfo != null)
		{
			if (tli.MyShipInfo.AcidicAtmoBoostAlpha > 1.3f && this.MyPawn.MyPlayer.RaceID != 2)
			{
				return true;
			}
			if (tli.MyShipInfo.MyStats.OxygenLevel < 0.1f && this.MyPawn.MyPlayer.RaceID != 1 && this.MyPawn.MyPlayer.RaceID != 2)
			{
				return true;
			}
		}
		return false;
	}

	// Token: 0x04003C20 RID: 15392
	public PLBot MyBot;

	// Token: 0x04003C21 RID: 15393
	public PLPawn TargetEnemyPawn;

	// Token: 0x04003C23 RID: 15395
	public PLSystemInstance TargetEnemySystemInstance;

	// Token: 0x04003C24 RID: 15396
	public PLSystemInstance TargetFriendlySystemInstance;

	// Token: 0x04003C26 RID: 15398
	private PLPathNode PathingGoalNode;

	// Token: 0x04003C28 RID: 15400
	private PLShipInfo LastPathShip;

	// Token: 0x04003C29 RID: 15401
	public float LastHostileTime;

	// Token: 0x04003C2A RID: 15402
	public EItemUtilityType AI_ItemUtilityRequest;

	// Token: 0x04003C2B RID: 15403
	public bool AI_ShouldUseActiveItem;

	// Token: 0x04003C2D RID: 15405
	private float LastAttemptPathTime;

	// Token: 0x04003C2F RID: 15407
	private float relYVel;

	// Token: 0x04003C30 RID: 15408
	private float relXVel;

	// Token: 0x04003C31 RID: 15409
	private Seeker mySeeker;

	// Token: 0x04003C32 RID: 15410
	private FunnelModifier myFunnelModifier;

	// Token: 0x04003C33 RID: 15411
	public float successRateSeekingTarget = 1f;

	// Token: 0x04003C34 RID: 15412
	public float successRateSeekingTarget_10s = 1f;

	// Token: 0x04003C35 RID: 15413
	public float timeSeekingTarget;

	// Token: 0x04003C36 RID: 15414
	public float lastTargetDist;

	// Token: 0x04003C37 RID: 15415
	public Vector3 lastTargetPos;

	// Token: 0x04003C38 RID: 15416
	public float DistMovedInLast5s;

	// Token: 0x04003C39 RID: 15417
	public float LastCheck_DistMovedInLast5s;

	// Token: 0x04003C3A RID: 15418
	public Vector3 lastPos_5sAgo;

	// Token: 0x04003C3B RID: 15419
	private float LastConsideredFlashlightStatusTime;

	// Token: 0x04003C3E RID: 15422
	private int currentWaypoint;

	// Token: 0x04003C3F RID: 15423
	public float nextWaypointDist = 0.3f;

	// Token: 0x04003C40 RID: 15424
	private float timeSinceReachedWaypoint;

	// Token: 0x04003C41 RID: 15425
	private bool PathRequestInProgress;

	// Token: 0x04003C42 RID: 15426
	public float LastPathCompleteTime = -40f;

	// Token: 0x04003C43 RID: 15427
	private float LastCloseToTargetTime;

	// Token: 0x04003C45 RID: 15429
	private Vector3 Assigned_AI_TargetPos;

	// Token: 0x04003C46 RID: 15430
	public int TEMP_PGEIndex = -1;

	// Token: 0x04003C47 RID: 15431
	public int TEMP_PGENodes = -1;

	public bool AIPaused;
}
