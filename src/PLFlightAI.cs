/*
 * Chooses a flight behaviour for an AI ship and steers the ship to carry it out. SelectTopPriority
 * clears a table of scoring ratios and raises some of them. The inputs are drone status, the
 * active sub-priority of the ship's pilot bot, the deathseeker ship type, an active race and a
 * distant target object. It then picks the highest-scoring priority and, for drones, sets system
 * power. Each Tick*Action method then writes target velocity, rotation, throttle and manoeuvre
 * velocity through the base setters and returns Success. Update refreshes, every five seconds, the
 * cached repair depot and scrap lists that the repair and scrap actions search.
 */
using System;
using System.Collections.Generic;
using Behave.Runtime;
using UnityEngine;
using PriorityType = BLPilotAI.PriorityType;

public class PLFlightAI : PLFlightAI_Assist
{
	public override int SelectTopPriority(Tree sender, params int[] IDs)
	{
		// Every ratio is zeroed first, so a priority can only win this decision if it is raised
		// below. The keys written here are also the candidates that the selection loop walks.
		this.m_Ratios[PriorityType.AvoidBlackHole] = 0f;
		this.m_Ratios[PriorityType.CollectScrap] = 0f;
		this.m_Ratios[PriorityType.RepairShip] = 0f;
		this.m_Ratios[PriorityType.Retreat] = 0f;
		this.m_Ratios[PriorityType.LineUp] = 0f;
		this.m_Ratios[PriorityType.Attack] = 0f;
		this.m_Ratios[PriorityType.Defensive] = 0f;
		this.m_Ratios[PriorityType.AvoidDetection] = 0f;
		this.m_Ratios[PriorityType.Assist] = 0f;
		this.m_Ratios[PriorityType.Idle] = 0f;
		this.m_Ratios[PriorityType.Retreat] = 0f;
		this.m_Ratios[PriorityType.Race] = 0f;
		this.m_Ratios[PriorityType.GoToTargetObject] = 0f;
		// Drones get baseline values: Attack from the base attack ratio, Idle 0.1 and Retreat
		// scaled down to 0.2 of the retreat ratio. Later steps may overwrite these.
		if (base.MyShipInfo.IsDrone)
		{
			this.m_Ratios[PriorityType.Attack] = base.GetShouldAttackRatio();
			this.m_Ratios[PriorityType.Idle] = 0.1f;
			this.m_Ratios[PriorityType.Retreat] = 0.2f * base.GetShouldRetreatRatio();
		}
		PLPlayer pilotBot = null;
		// Takes the first bot with a pawn, on this ship, with class ID 1. Its active sub-priority
		// then drives the choice.
		foreach (PLPlayer player in PLServer.Instance.AllPlayers)
		{
			if (player != null && player.GetPawn() != null && player.StartingShip == this.MyShipInfo && player.IsBot && player.GetClassID() == 1)
			{
				pilotBot = player;
				break;
			}
		}
		if (pilotBot != null)
		{
			if (pilotBot.ActiveSubPriority != null)
			{
				// The mapped priority gets 5, which beats the fixed Idle 0.1 baseline.
				// Sub-priority types not listed leave the ratios as they are. Note that evading
				// enemy ships maps onto Retreat.
				switch ((EAIPriorityListDisplayed)pilotBot.ActiveSubPriority.TypeData)
				{
				case EAIPriorityListDisplayed.PIL_AVOID_BLACK_HOLE:
					this.m_Ratios[PriorityType.AvoidBlackHole] = 5f;
					break;
				case EAIPriorityListDisplayed.PIL_COLLECT_SCRAP:
					this.m_Ratios[PriorityType.CollectScrap] = 5f;
					break;
				case EAIPriorityListDisplayed.PIL_REPAIR_HULL:
					this.m_Ratios[PriorityType.RepairShip] = 5f;
					break;
				case EAIPriorityListDisplayed.PIL_AVOID_DETECTION:
					this.m_Ratios[PriorityType.AvoidDetection] = 5f;
					break;
				case EAIPriorityListDisplayed.PIL_EVADE_ENEMY_SHIPS:
					this.m_Ratios[PriorityType.Retreat] = 5f;
					break;
				case EAIPriorityListDisplayed.PIL_LINE_UP:
					this.m_Ratios[PriorityType.LineUp] = 5f;
					break;
				case EAIPriorityListDisplayed.PIL_DEFENSIVE:
					this.m_Ratios[PriorityType.Defensive] = 5f;
					break;
				case EAIPriorityListDisplayed.PIL_AGGRESSIVE_ATTACK:
					this.m_Ratios[PriorityType.Attack] = 5f;
					break;
				}
			}
		}
		else
		{
			// With no matching pilot bot, Attack becomes 1 and overwrites any drone attack ratio.
			this.m_Ratios[PriorityType.Attack] = 1f;
		}
		if (base.MyShipInfo.ShipTypeID == EShipType.E_DEATHSEEKER_DRONE)
		{
			// At 900, Attack beats every other value this method sets, including Race at 20.
			this.m_Ratios[PriorityType.Attack] = 900f;
		}
		if (base.MyShipInfo.CurrentRace != null)
		{
			// Race at 20 beats the fixed values 5, 2 and 1 set here, so an active race usually
			// wins.
			this.m_Ratios[PriorityType.Race] = 20f;
		}
		if (this.TargetObjectToFlyTo != null)
		{
			float sqrDistance = Vector3.SqrMagnitude(this.TargetObjectToFlyTo.transform.position - base.MyShipInfo.Exterior.transform.position);
			// The distance is compared squared, so 100000 is about 316 units. Nearer targets leave
			// GoToTargetObject at 0.
			if (sqrDistance > 100000f)
			{
				this.m_Ratios[PriorityType.GoToTargetObject] = 2f;
			}
		}
		// Starting from None makes the loop take the first key whatever its value. After that, the
		// strict comparison keeps the earlier-enumerated key on a tie. For example, Attack 5
		// against Race 20 picks Race.
		base.CurrentPriorityType = PriorityType.None;
		float bestRatio = float.MinValue;
		foreach (PriorityType priorityType in this.m_Ratios.Keys)
		{
			float ratio = this.m_Ratios[priorityType];
			if (ratio > bestRatio || this.CurrentPriorityType == PriorityType.None)
			{
				this.CurrentPriorityType = priorityType;
				bestRatio = ratio;
			}
		}
		// Power levels depend on CurrentPriorityType, so this call must follow the selection.
		this.SetupPowerConsumption();
		return (int)this.CurrentPriorityType;
	}

	/// <summary>
	/// Returns the first sector on the starmap path that is not the current hub. That is path[0],
	/// or path[1] when path[0] is the hub. It returns null when a prerequisite is missing or the
	/// path holds only the current hub.
	/// </summary>
	private PLSectorInfo GetNextWaypoint()
	{
		PLSectorInfo result = null;
		if (PLGlobal.Instance.Galaxy != null && PLServer.Instance != null && PLServer.Instance.GetCurrentHubID() != -1 && PLStarmap.Instance != null && PLStarmap.Instance.CurrentShipPath != null && PLStarmap.Instance.CurrentShipPath.Count > 0)
		{
			if (PLStarmap.Instance.CurrentShipPath[0].ID != PLServer.Instance.GetCurrentHubID())
			{
				result = PLStarmap.Instance.CurrentShipPath[0];
			}
			else if (PLStarmap.Instance.CurrentShipPath.Count > 1)
			{
				result = PLStarmap.Instance.CurrentShipPath[1];
			}
		}
		return result;
	}

	/// <summary>
	/// Scales an integer priority amount at 0.2 per step, so 5 gives 1.0.
	/// </summary>
	private float AIPriorityMultiplier(int inPriorityAmt)
	{
		return inPriorityAmt * 0.2f;
	}

	/// <summary>
	/// Flees from the ship's target at a throttle of 0.33. With no target, it flees from the
	/// nearest other ship whose sensor object IsDetectedBy this ship.
	/// </summary>
	public override BehaveResult TickAvoidDetectionAction(Tree sender)
	{
		PLShipInfoBase threatShip = base.MyShipInfo.TargetShip;
		if (threatShip == null && base.MyShipInfo != null)
		{
			float closestSqrDistance = float.MaxValue;
			foreach (PLShipInfoBase otherShip in PLEncounterManager.Instance.AllShips.Values)
			{
				if (otherShip != null && otherShip != base.MyShipInfo && otherShip.MySensorObjectShip.IsDetectedBy(base.MyShipInfo))
				{
					float sqrDistance = Vector3.SqrMagnitude(otherShip.Exterior.transform.position - base.MyShipInfo.Exterior.transform.position);
					if (sqrDistance < closestSqrDistance)
					{
						closestSqrDistance = sqrDistance;
						threatShip = otherShip;
					}
				}
			}
		}
		// When no threat is found, nothing is set this tick.
		if (base.MyShipInfo != null && threatShip != null)
		{
			Vector3 toThreat = (threatShip.Exterior.transform.position - base.MyShipInfo.Exterior.transform.position).normalized;
			Vector3 awayFromThreat = -toThreat;
			base.SetTargetVel(awayFromThreat);
			base.SetTargetRot(PLGlobal.SafeLookRotation(awayFromThreat));
			base.SetTargetThrottle(0.33f);
			base.SetTargetManueverVel(Vector3.zero);
		}
		return BehaveResult.Success;
	}

	/// <summary>
	/// Flies straight at the target object at full throttle and faces it, with world up as the up
	/// vector.
	/// </summary>
	public override BehaveResult TickGoToTargetObjectAction(Tree sender)
	{
		if (this.TargetObjectToFlyTo != null)
		{
			Vector3 direction = (this.TargetObjectToFlyTo.transform.position - base.MyShipInfo.Exterior.transform.position).normalized;
			base.SetTargetVel(direction);
			base.SetTargetRot(Quaternion.LookRotation((this.TargetObjectToFlyTo.transform.position - base.MyShipInfo.Exterior.transform.position).normalized, Vector3.up));
			base.SetTargetThrottle(1f);
			base.SetTargetManueverVel(Vector3.zero);
		}
		return BehaveResult.Success;
	}

	public override BehaveResult TickRaceAction(Tree sender)
	{
		// Raises an exception path if CurrentRace is null, since it is read without a check; the
		// selection only gives Race a ratio when CurrentRace is set.
		if (base.MyShipInfo.CurrentRace.InProgress)
		{
			this.NearestPosOnLineToShip = Vector3.zero;
			float closestSqrDistance = float.MaxValue;
			int closestFromIndex = -1;
			int closestToIndex = -1;
			int fromIndex = 0;
			int toIndex = 1;
			// Walks consecutive pairs of race locations and keeps the segment closest to the ship.
			// toIndex wraps to 0, so the last pair runs from the last location back to the first.
			for (int i = 0; i < base.MyShipInfo.CurrentRace.Locations.Count; i++)
			{
				// With three locations, the pairs tried are (0,1), (1,2) and (2,0). Any pair with
				// an index out of range is skipped.
				if (fromIndex < base.MyShipInfo.CurrentRace.Locations.Count && toIndex < base.MyShipInfo.CurrentRace.Locations.Count)
				{
					Vector3 fromLocation = base.MyShipInfo.CurrentRace.GetLocation(fromIndex);
					Vector3 toLocation = base.MyShipInfo.CurrentRace.GetLocation(toIndex);
					Vector3 pointOnLine = PLGlobal.ClosestPointOnLine(fromLocation, toLocation, base.MyShipInfo.Exterior.transform.position);
					float sqrMagnitude = (pointOnLine - base.MyShipInfo.Exterior.transform.position).sqrMagnitude;
					if (sqrMagnitude < closestSqrDistance)
					{
						closestSqrDistance = sqrMagnitude;
						this.NearestPosOnLineToShip = pointOnLine;
						closestFromIndex = fromIndex;
						closestToIndex = toIndex;
					}
				}
				fromIndex++;
				toIndex++;
				if (toIndex >= base.MyShipInfo.CurrentRace.Locations.Count)
				{
					toIndex = 0;
				}
				if (fromIndex > base.MyShipInfo.CurrentRace.Locations.Count)
				{
					fromIndex = 0;
				}
			}
			// closestToIndex stays -1 when no pair was tried, as with zero or one location. Then
			// only throttle and manoeuvre velocity are set.
			if (closestToIndex != -1)
			{
				// Aims halfway between the nearest point on the segment and the segment's end, so
				// the ship closes onto the course while moving ahead. It faces the end location
				// itself.
				Vector3 aimPoint = Vector3.Lerp(this.NearestPosOnLineToShip, base.MyShipInfo.CurrentRace.GetLocation(closestToIndex), 0.5f);
				Vector3 direction = (aimPoint - base.MyShipInfo.Exterior.transform.position).normalized;
				base.SetTargetVel(direction);
				base.SetTargetRot(Quaternion.LookRotation((base.MyShipInfo.CurrentRace.GetLocation(closestToIndex) - base.MyShipInfo.Exterior.transform.position).normalized, Vector3.up));
				base.SetTargetThrottle(1f);
				base.SetTargetManueverVel(direction);
			}
			else
			{
				base.SetTargetThrottle(0.3f);
				base.SetTargetManueverVel(Vector3.zero);
			}
		}
		else
		{
			// Outside a running race, the ship holds still with identity rotation.
			base.SetTargetVel(Vector3.zero);
			base.SetTargetRot(Quaternion.identity);
			base.SetTargetThrottle(0f);
			base.SetTargetManueverVel(Vector3.zero);
		}
		return BehaveResult.Success;
	}

	public override BehaveResult TickAvoidBlackHoleAction(Tree sender)
	{
		// Searches the scene on every tick and uses the first black hole found.
		PLBlackHole blackHole = UnityEngine.Object.FindObjectOfType(typeof(PLBlackHole)) as PLBlackHole;
		if (blackHole != null)
		{
			Vector3 awayFromBlackHole = (base.MyShipInfo.Exterior.transform.position - blackHole.transform.position).normalized;
			base.SetTargetRot(PLGlobal.SafeLookRotation(awayFromBlackHole));
			base.SetTargetVel(awayFromBlackHole);
			// Throttle is the dot of the escape direction with the ship's forward. It is 1 when
			// already facing away, 0 when side-on and negative when facing the hole.
			base.SetTargetThrottle(Vector3.Dot(awayFromBlackHole, base.MyShipInfo.Exterior.transform.forward));
			base.SetTargetManueverVel(Vector3.zero);
		}
		else
		{
			base.SetTargetVel(Vector3.zero);
			base.SetTargetManueverVel(Vector3.zero);
			base.SetTargetThrottle(0f);
		}
		return BehaveResult.Success;
	}

	/// <summary>
	/// Turns the ship toward the next waypoint's galaxy direction and stops it moving.
	/// </summary>
	public override BehaveResult TickLineUpAction(Tree sender)
	{
		PLSectorInfo nextWaypoint = this.GetNextWaypoint();
		if (PLGlobal.Instance.Galaxy != null && PLServer.Instance != null && PLServer.Instance.GetCurrentHubID() != -1 && nextWaypoint != null)
		{
			PLSectorInfo currentSector = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.GetCurrentHubID()];
			if (currentSector != null && nextWaypoint != null)
			{
				Vector3 vector = nextWaypoint.Position - currentSector.Position;
				// Remaps the offset (x, y, z) to (x, -z, y). For example, (1, 2, 3) becomes (1,
				// -3, 2).
				vector = new Vector3(vector.x, -vector.z, vector.y);
				Quaternion targetRot = PLGlobal.SafeLookRotation(vector.normalized);
				base.SetTargetRot(targetRot);
			}
			// Velocity and throttle are zeroed even when no rotation could be set.
			base.SetTargetVel(Vector3.zero);
			base.SetTargetThrottle(0f);
			base.SetTargetManueverVel(Vector3.zero);
		}
		return BehaveResult.Success;
	}

	public override BehaveResult TickDefensiveAction(Tree sender)
	{
		if (base.MyShipInfo != null && base.MyShipInfo.TargetShip != null && base.MyShipInfo.TargetShip.MySensorObjectShip != null)
		{
			PLSensorObjectCacheData cacheData = base.MyShipInfo.TargetShip.MySensorObjectShip.IsDetectedBy_CachedInfo(base.MyShipInfo, false);
			// Only a detection under 30 seconds old is used, and it steers by the last detected
			// position rather than the live one.
			if (cacheData != null && Time.time - cacheData.LastDetectedTime < 30f)
			{
				float distance = (cacheData.LastDetectedPosition - base.MyShipInfo.Exterior.transform.position).magnitude;
				Vector3 toTarget = (cacheData.LastDetectedPosition - base.MyShipInfo.Exterior.transform.position).normalized;
				// sideDirection is perpendicular to both the line to the target and the ship's
				// right axis.
				Vector3 sideDirection = Vector3.Cross(-toTarget, base.MyShipInfo.Exterior.transform.right).normalized;
				// The range is the EM signature times 800, clamped to 1400..2800. For example, a
				// signature of 2 gives 1600.
				float detectionRange = Mathf.Clamp(base.MyShipInfo.TargetShip.MyStats.EMSignature * 800f, 1400f, 2800f);
				// The approach ratio is distance over range, capped at 0.85. At 800 of 1600 it is
				// 0.5, so the heading is blended evenly between circling sideways and closing in.
				// A deathseeker uses 1 and heads straight in.
				float approachRatio = Mathf.Clamp((detectionRange != 0f) ? (distance / detectionRange) : 0f, 0f, 0.85f);
				if (base.MyShipInfo.ShipTypeID == EShipType.E_DEATHSEEKER_DRONE)
				{
					approachRatio = 1f;
				}
				base.SetTargetVel(Vector3.Lerp(sideDirection, toTarget, approachRatio));
				base.SetTargetRot(PLGlobal.SafeLookRotation(Vector3.Lerp(sideDirection, toTarget, approachRatio)));
				base.SetTargetManueverVel(Vector3.zero);
				// Compares the wanted heading with a blend of the ship's up and forward axes.
				// Deathseekers need above 0.85 for full throttle; other ships only need above
				// -0.2.
				float alignment = Vector3.Dot(Vector3.Lerp(sideDirection, toTarget, approachRatio), Vector3.Lerp(base.MyShipInfo.Exterior.transform.up, base.MyShipInfo.Exterior.transform.forward, approachRatio));
				if (base.MyShipInfo.ShipTypeID == EShipType.E_DEATHSEEKER_DRONE)
				{
					if (alignment > 0.85f)
					{
						base.SetTargetThrottle(1f);
					}
					else if (alignment > 0.7f)
					{
						base.SetTargetThrottle(0.5f);
					}
					else
					{
						base.SetTargetThrottle(0f);
					}
				}
				else if (alignment > -0.2f)
				{
					base.SetTargetThrottle(1f);
				}
				else if (alignment > -0.4f)
				{
					base.SetTargetThrottle(0.5f);
				}
				else
				{
					base.SetTargetThrottle(0f);
				}
			}
			else
			{
				// With a missing or stale detection, the ship stops.
				base.SetTargetVel(Vector3.zero);
				base.SetTargetThrottle(0f);
			}
		}
		else
		{
			base.SetTargetVel(Vector3.zero);
			base.SetTargetThrottle(0f);
		}
		return BehaveResult.Success;
	}

	/// <summary>
	/// Heads for the nearest uncollected scrap in the cached list. Throttle follows how closely the
	/// ship already faces it.
	/// </summary>
	public override BehaveResult TickCollectScrapAction(Tree sender)
	{
		PLSpaceScrap closestScrap = null;
		float closestSqrDistance = float.MaxValue;
		foreach (PLSpaceScrap scrap in this.cachedSpaceScrapList)
		{
			if (!(scrap == null))
			{
				if (!scrap.Collected)
				{
					float sqrMagnitude = (base.MyShipInfo.Exterior.transform.position - scrap.transform.position).sqrMagnitude;
					if (sqrMagnitude < closestSqrDistance)
					{
						closestScrap = scrap;
						closestSqrDistance = sqrMagnitude;
					}
				}
			}
		}
		if (closestScrap != null)
		{
			Vector3 direction = (closestScrap.transform.position - base.MyShipInfo.Exterior.transform.position).normalized;
			base.SetTargetRot(PLGlobal.SafeLookRotation(direction));
			base.SetTargetVel(direction);
			base.SetTargetThrottle(Vector3.Dot(direction, base.MyShipInfo.Exterior.transform.forward));
			base.SetTargetManueverVel(Vector3.zero);
		}
		// The base action runs, and its result is returned, whether or not scrap was found.
		return base.TickCollectScrapAction(sender);
	}

	/// <summary>
	/// Returns the nearest non-null cached depot, or null when the list is empty.
	/// </summary>
	private PLRepairDepot GetClosestRepairDepot()
	{
		PLRepairDepot closestDepot = null;
		float closestSqrDistance = float.MaxValue;
		foreach (PLRepairDepot depot in this.cachedRepairDepotList)
		{
			if (!(depot == null))
			{
				float sqrMagnitude = (base.MyShipInfo.Exterior.transform.position - depot.transform.position).sqrMagnitude;
				if (sqrMagnitude < closestSqrDistance)
				{
					closestDepot = depot;
					closestSqrDistance = sqrMagnitude;
				}
			}
		}
		return closestDepot;
	}

	public override BehaveResult TickRepairShipAction(Tree sender)
	{
		PLRepairDepot closestRepairDepot = this.GetClosestRepairDepot();
		if (closestRepairDepot != null)
		{
			// Once the depot already targets this ship, throttle is cut.
			if (closestRepairDepot.TargetShip == base.MyShipInfo)
			{
				base.SetTargetThrottle(0f);
			}
			else if (!Physics.SphereCast(new Ray(base.MyShipInfo.Exterior.transform.position, (closestRepairDepot.transform.position - base.MyShipInfo.Exterior.transform.position).normalized), 6f, (closestRepairDepot.transform.position - base.MyShipInfo.Exterior.transform.position).magnitude, 1))
			{
				// Reached when a radius-6 sphere cast on mask 1 toward the depot hits nothing.
				// Cubing keeps the sign and Sign flips negatives back, so throttle is |alignment|³
				// × 0.5 and never negative. For example, ±0.8 gives 0.256.
				Vector3 direction = (closestRepairDepot.transform.position - base.MyShipInfo.Exterior.transform.position).normalized;
				base.SetTargetRot(PLGlobal.SafeLookRotation(direction));
				base.SetTargetVel(direction);
				float alignment = Vector3.Dot(direction, base.MyShipInfo.Exterior.transform.forward);
				base.SetTargetThrottle(Mathf.Pow(alignment, 3f) * Mathf.Sign(alignment) * 0.5f);
				base.SetTargetManueverVel(Vector3.zero);
			}
			else
			{
				// With the direct path blocked, entrances are tried in order, and the first clear
				// radius-2 cast is used at full |alignment|³ throttle. If none is clear, nothing
				// is set.
				Transform[] repairDepot_Entrances = closestRepairDepot.RepairDepot_Entrances;
				for (int i = 0; i < repairDepot_Entrances.Length; i++)
				{
					Transform entrance = repairDepot_Entrances[i];
					if (!Physics.SphereCast(new Ray(base.MyShipInfo.Exterior.transform.position, (entrance.position - base.MyShipInfo.Exterior.transform.position).normalized), 2f, (entrance.position - base.MyShipInfo.Exterior.transform.position).magnitude, 1))
					{
						Vector3 entranceDirection = (entrance.position - base.MyShipInfo.Exterior.transform.position).normalized;
						base.SetTargetRot(PLGlobal.SafeLookRotation(entranceDirection));
						base.SetTargetVel(entranceDirection);
						float entranceAlignment = Vector3.Dot(entranceDirection, base.MyShipInfo.Exterior.transform.forward);
						base.SetTargetThrottle(Mathf.Pow(entranceAlignment, 3f) * Mathf.Sign(entranceAlignment));
						base.SetTargetManueverVel(Vector3.zero);
						break;
					}
				}
			}
		}
		return base.TickRepairShipAction(sender);
	}

	/// <summary>
	/// Applies only to drones with stats. It picks four power levels for the current priority,
	/// scales them down as the reactor heats and writes them to SystemPowerLevels.
	/// </summary>
	public void SetupPowerConsumption()
	{
		if (base.MyShipInfo.MyStats != null && base.MyShipInfo.IsDrone)
		{
			float[] powerLevels = new float[4];
			switch (base.CurrentPriorityType)
			{
			// LineUp and any priority without its own case share these levels.
			case PriorityType.LineUp:
			default:
				powerLevels[0] = 1f;
				powerLevels[1] = 0.65f;
				powerLevels[2] = 0.2f;
				powerLevels[3] = 1f;
				break;

			case PriorityType.AvoidDetection:
				powerLevels[0] = 0.2f;
				powerLevels[1] = 0f;
				powerLevels[2] = 0f;
				powerLevels[3] = 0f;
				break;

			case PriorityType.Idle:
				if (base.MyShipInfo.AlertLevel >= 1)
				{
					powerLevels[0] = 1f;
					powerLevels[1] = 0.5f;
					powerLevels[2] = 0.2f;
					powerLevels[3] = 1f;
				}
				else
				{
					powerLevels[0] = 0.5f;
					powerLevels[1] = 0.2f;
					powerLevels[2] = 0.2f;
					powerLevels[3] = 0.2f;
				}
				// The integer Range excludes 80, so this is a 1-in-80 chance per call.
				if (UnityEngine.Random.Range(0, 80) == 2)
				{
					base.MyShipInfo.InertiaGeneratorState = 1;
				}
				break;

			case PriorityType.Attack:
				powerLevels[0] = 0.9f;
				powerLevels[1] = 1f;
				powerLevels[2] = 0.5f;
				powerLevels[3] = 1f;
				if (UnityEngine.Random.Range(0, 80) == 2)
				{
					base.MyShipInfo.InertiaGeneratorState = 2;
				}
				break;

			case PriorityType.Retreat:
				powerLevels[0] = 1f;
				powerLevels[1] = 0.5f;
				powerLevels[2] = 1f;
				powerLevels[3] = 0f;
				if (UnityEngine.Random.Range(0, 80) == 2)
				{
					base.MyShipInfo.InertiaGeneratorState = 0;
				}
				break;
			}
			if (base.MyShipInfo.IsInfected)
			{
				// Infection zeroes slot 2 after the case has been chosen.
				powerLevels[2] = 0f;
			}
			// The scale is 1 - ratio^0.4. A cold reactor gives 1 and one at its maximum gives 0.
			// At half the maximum, 0.5^0.4 ≈ 0.758, so levels are scaled by about 0.242.
			float reactorTempRatio = base.MyShipInfo.MyStats.ReactorTempCurrent / base.MyShipInfo.MyStats.ReactorTempMax;
			float powerScale = 1f - Mathf.Pow(reactorTempRatio, 0.4f);
			for (int i = 0; i < 4; i++)
			{
				powerLevels[i] *= powerScale;
				base.MyShipInfo.SystemPowerLevels[i] = powerLevels[i];
			}
		}
	}

	/// <summary>
	/// Runs two independent refreshes, each at most every 5 seconds. Depots are gathered only for
	/// player ships, while scrap is gathered for every ship.
	/// </summary>
	protected virtual void Update()
	{
		if (Time.time - this.LastRepairDepotListTime > 5f && base.MyShipInfo.GetIsPlayerShip())
		{
			this.LastRepairDepotListTime = Time.time;
			this.cachedRepairDepotList.Clear();
			foreach (PLSensorObject sensorObject in base.MyShipInfo.GetAllSensorObjects())
			{
				if (sensorObject != null)
				{
					// Looks for a depot on the children first, then on the parents, then on the
					// object itself.
					PLRepairDepot repairDepot = sensorObject.GetComponentInChildren<PLRepairDepot>();
					if (repairDepot == null)
					{
						repairDepot = sensorObject.GetComponentInParent<PLRepairDepot>();
					}
					if (repairDepot == null)
					{
						repairDepot = sensorObject.GetComponent<PLRepairDepot>();
					}
					if (repairDepot != null)
					{
						this.cachedRepairDepotList.Add(repairDepot);
					}
				}
			}
		}
		if (Time.time - this.LastSpaceScrapListTime > 5f)
		{
			this.LastSpaceScrapListTime = Time.time;
			this.cachedSpaceScrapList.Clear();
			// Without a current encounter from GetCPEI, the scrap list stays empty after the
			// clear.
			if (PLEncounterManager.Instance.GetCPEI() != null)
			{
				int countOfSpecialNetObjects = PLSpecialEncounterNetObject.GetCountOfSpecialNetObjects();
				for (int i = 0; i < countOfSpecialNetObjects; i++)
				{
					PLSpecialEncounterNetObject netObject = PLSpecialEncounterNetObject.GetObjectAtID(i);
					if (netObject != null)
					{
						PLSpaceScrap spaceScrap = netObject as PLSpaceScrap;
						if (spaceScrap != null && !spaceScrap.Collected)
						{
							float magnitude = (spaceScrap.transform.position - base.MyShipInfo.Exterior.transform.position).magnitude;
							// Scrap within 15 units is always kept. Otherwise a radius-6 cast on
							// mask 1 over the distance minus 15 must be clear, so obstacles in the
							// last 15 units are ignored. For example, scrap 100 away gets an
							// 85-unit cast.
							if (spaceScrap != null && (magnitude < 15f || !Physics.SphereCast(new Ray(base.MyShipInfo.Exterior.transform.position, (spaceScrap.transform.position - base.MyShipInfo.Exterior.transform.position).normalized), 6f, magnitude - 15f, 1)))
							{
								this.cachedSpaceScrapList.Add(spaceScrap);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Holds the score for each priority, rebuilt on every SelectTopPriority call.
	/// </summary>
	private Dictionary<PriorityType, float> m_Ratios = new Dictionary<PriorityType, float>();

	/// <summary>
	/// Holds reachable uncollected scrap, rebuilt by Update and searched by TickCollectScrapAction.
	/// </summary>
	public List<PLSpaceScrap> cachedSpaceScrapList;

	private float LastSpaceScrapListTime;

	/// <summary>
	/// Holds the depots found through sensor objects, rebuilt by Update and searched by
	/// GetClosestRepairDepot.
	/// </summary>
	public List<PLRepairDepot> cachedRepairDepotList;

	private float LastRepairDepotListTime;

	/// <summary>
	/// When set and more than about 316 units away, this gives GoToTargetObject a ratio of 2.
	/// </summary>
	public GameObject TargetObjectToFlyTo;

	/// <summary>
	/// Written by TickRaceAction, which resets it to zero on each in-progress tick.
	/// </summary>
	public Vector3 NearestPosOnLineToShip;
}
