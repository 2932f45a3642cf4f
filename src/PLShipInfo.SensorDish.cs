/*
 * Runs the ship's sensor dish each frame. It checks who controls the dish, places the outside
 * effect, and turns the dish toward any locked ship. It then picks the nearest detected ship, or
 * else scrap, inside a cone around the tractor beam heading. After that, one of three branches
 * runs: bot AI on the master client, input from the local controller, or clearing the lock when
 * nobody controls the dish. Lock changes go to all clients by the SetSensorDishTargetShipID RPC.
 * Rotation goes out through SendSensorDishNetUpdateIfNecessary, and scrap pickups are asked of the
 * master through RequestScrapCollectFromSensorDish.
 */
using UnityEngine;

public partial class PLShipInfo : PLShipInfoBase
{
	protected override void UpdateSensorDish()
	{
		// Preview ships and ships without an exterior return before the base update runs.
		if (PLServer.Instance == null || Exterior == null || MyStats.isPreview)
		{
			return;
		}
		base.UpdateSensorDish();
		PLPlayer controllerPlayer = PLServer.Instance.GetPlayerFromPlayerID(SensorDishControllerPlayerID);
		// If the controller is missing, no longer listed, or has no pawn, the ID is reset to -1.
		// Every later branch then treats the dish as having no controller.
		if (SensorDishControllerPlayerID == -1 || controllerPlayer == null || !PLServer.Instance.AllPlayers.Contains(controllerPlayer) || controllerPlayer.GetPawn() == null)
		{
			controllerPlayer = null;
			SensorDishControllerPlayerID = -1;
		}
		if (SensorDishEffectExterior == null)
		{
			// The effect is made once, as a child of the exterior, and reused on later frames.
			SensorDishEffectExterior = UnityEngine.Object.Instantiate(PLGlobal.Instance.SensorDishEffectExteriorPrefab, Exterior.transform);
			SensorDishEffectExterior.transform.localScale = new Vector3(12f, 12f, 6f);
		}
		// The effect shows only while the outside-world UI is visible and someone other than the
		// local player drives the dish or holds a lock. A controller never sees the effect on
		// their own dish.
		PLGlobal.SafeGameObjectSetActive(SensorDishEffectExterior, PLUIOutsideWorldUI.Instance.Visuals.activeSelf && SensorDishControllerPlayerID != PLNetworkManager.Instance.LocalPlayerID && (SensorDishControllerPlayerID != -1 || !(SensorDishTargetShipID == -1)));
		if (SensorDishEffectExterior.activeSelf)
		{
			SensorDishEffectExterior.transform.rotation = SensorDishRotation;
			// Sets the effect ahead of the hull along the dish heading, at 0.16 of the orbit
			// camera's minimum distance.
			SensorDishEffectExterior.transform.position = Exterior.transform.position + (SensorDishRotation * Vector3.forward).normalized * OrbitCameraMinDistance * 0.16f;
		}
		if (SensorDishTargetShipID != -1)
		{
			PLShipInfoBase lockedShip = PLEncounterManager.Instance.GetShipFromID(SensorDishTargetShipID);
			if (lockedShip != null && lockedShip != this && lockedShip.MySensorObjectShip.IsDetectedBy(this) && lockedShip.Exterior != null)
			{
				// Blends toward the locked ship by deltaTime×1.7, capped at 1. At 60 fps that is
				// about 0.028 per frame, so the dish turns smoothly.
				SensorDishRotation = Quaternion.Lerp(SensorDishRotation, Quaternion.LookRotation(Vector3.Normalize(lockedShip.Exterior.transform.position - Exterior.transform.position)), Mathf.Clamp01(Time.deltaTime * 1.7f));
			}
			else
			{
				// The lock is dropped once the ship is gone, is this ship, is no longer detected,
				// or has no exterior.
				SensorDishTargetShipID = -1;
			}
		}
		// The cone comes from TractorBeamRotation, not SensorDishRotation.
		Vector3 dishForward = (TractorBeamRotation * Vector3.forward).normalized;
		float minDot = 0.92f;
		if (SensorDishCurrentTarget != null)
		{
			// A dot of 0.92 is about 23° off axis. Once a target is held, the cone widens to 0.82,
			// about 35°, so the target is not lost as soon as it drifts.
			minDot = 0.82f;
		}
		// Only the machine that owns control picks targets: the local controller, or the master
		// client for bots. Other clients keep whatever values they last had.
		if (controllerPlayer != null && (SensorDishControllerPlayerID == PLNetworkManager.Instance.LocalPlayerID || (controllerPlayer.IsBot && PhotonNetwork.isMasterClient)))
		{
			float closestSqrDist = float.MaxValue;
			SensorDishCurrentTarget = null;
			foreach (PLShipInfoBase ship in PLEncounterManager.Instance.AllShips.Values)
			{
				if (!(ship != null) || !(ship != this) || !(ship.MySensorObjectShip != null) || !ship.MySensorObjectShip.IsDetectedBy(this))
				{
					continue;
				}
				Vector3 toShip = Vector3.Normalize(ship.Exterior.transform.position - Exterior.transform.position);
				float dot = Vector3.Dot(toShip, dishForward);
				if (!(dot > minDot))
				{
					continue;
				}
				// Among ships inside the cone, the one with the smallest squared distance wins.
				float sqrDist = Vector3.SqrMagnitude(ship.Exterior.transform.position - Exterior.transform.position);
				if (sqrDist < closestSqrDist)
				{
					closestSqrDist = sqrDist;
					SensorDishCurrentTarget = ship;
				}
			}
			SensorDishCurrentSecondaryTarget_Scrap = null;
			if (SensorDishCurrentTarget == null)
			{
				// Starting at range squared means a candidate must beat that score. The range
				// check below still limits true distance.
				float bestScrapScore = SensorDishCollectingScrapRange * SensorDishCollectingScrapRange;
				foreach (PLSpaceScrap scrap in MyFlightAI.cachedSpaceScrapList)
				{
					if (!(scrap != null) || scrap.Collected)
					{
						continue;
					}
					Vector3 toScrap = Vector3.Normalize(scrap.transform.position - Exterior.transform.position);
					float scrapDot = Vector3.Dot(toScrap, dishForward);
					if (scrapDot > minDot)
					{
						float scrapSqrDist = Vector3.SqrMagnitude(scrap.transform.position - Exterior.transform.position);
						// The score favours scrap near the beam axis. At 100 units with dot 0.99
						// it is 10000×0.01=100. At 50 units with dot 0.93 it is 2500×0.07=175, so
						// the farther piece wins.
						float scrapScore = scrapSqrDist * (1f - Mathf.Clamp01(scrapDot));
						if (scrapScore < bestScrapScore && scrapSqrDist < SensorDishCollectingScrapRange * SensorDishCollectingScrapRange)
						{
							bestScrapScore = scrapScore;
							SensorDishCurrentSecondaryTarget_Scrap = scrap;
						}
					}
				}
			}
		}
		if (controllerPlayer != null || SensorDishControllerPlayerID == -1)
		{
			if (controllerPlayer != null && controllerPlayer.IsBot && PhotonNetwork.isMasterClient)
			{
				if (SensorDishTargetShipID == -1)
				{
					if (TargetShip != null && TargetShip.MySensorObjectShip != null && TargetShip.MySensorObjectShip.IsDetectedBy(this))
					{
						// Lock progress grows by 0.33 per second while the bot's TargetShip is
						// detected, so it passes 1 in about 3 s.
						SensorLockProgress += Time.deltaTime * 0.33f;
					}
					if (SensorLockProgress > 1f)
					{
						SensorLockProgress = 0f;
						SensorDishCapacitorCharge -= 0.2f;
						// The lock costs 0.2 charge. If TargetShip is null, the ID stays -1, so
						// nothing is sent.
						int newTargetID = (TargetShip != null) ? TargetShip.ShipID : (-1);
						if (newTargetID != SensorDishTargetShipID)
						{
							SensorDishTargetShipID = newTargetID;
							photonView.RPC("SetSensorDishTargetShipID", PhotonTargets.All, SensorDishTargetShipID);
						}
					}
				}
				else
				{
					// While a lock is held, progress stays at zero.
					SensorLockProgress = 0f;
				}
				if (SensorDishCapacitorCharge <= 0.01f)
				{
					lastDisableAITractorBeamTime = Time.time;
				}
				if (TargetShip != null && TargetShip.MySensorObjectShip != null && TargetShip.MySensorObjectShip.IsDetectedBy(this))
				{
					// If the target is visible, the beam follows the dish, which is already
					// turning toward the locked ship.
					TractorBeamRotation = SensorDishRotation;
				}
				else
				{
					Vector3 aimPosition = Vector3.zero;
					float bestDetectionAge = 180f;
					foreach (PLShipInfoBase enemyShip in PLEncounterManager.Instance.AllShips.Values)
					{
						if (!(enemyShip != null) || !(enemyShip != this) || enemyShip.TeamID == TeamID || !(enemyShip.MySensorObjectShip != null))
						{
							continue;
						}
						PLSensorObjectCacheData cacheData = enemyShip.MySensorObjectShip.IsDetectedBy_CachedInfo(this, false);
						if (cacheData != null)
						{
							// The bot aims at the freshest cached sighting of an enemy that is
							// older than 2.5 s and younger than 180 s. Otherwise, if a ship is
							// within 600 units (360000 = 600²), it aims at that ship's real
							// position and sets the age to 20.
							float detectionAge = Time.time - cacheData.LastDetectedTime;
							if (detectionAge > 2.5f && detectionAge < bestDetectionAge)
							{
								bestDetectionAge = detectionAge;
								aimPosition = cacheData.LastDetectedPosition;
							}
							else if (cacheData.Ship != null && Vector3.SqrMagnitude(cacheData.Ship.Exterior.transform.position - Exterior.transform.position) < 360000f)
							{
								bestDetectionAge = 20f;
								aimPosition = cacheData.Ship.Exterior.transform.position;
							}
						}
					}
					float aiProbeCooldown = GetProbeCooldown(controllerPlayer.GetPlayerID());
					float probeEnergyCost = GetProbeEnergyCost(controllerPlayer.GetPlayerID());
					bool isSweeping = false;
					// A zero aim position means nothing was found. The bot then sweeps 6° per
					// second on x and 4° per second on y, wrapping at 360, and aims 50000 units
					// out.
					if (aimPosition == Vector3.zero)
					{
						sensorDishEuler_AIInternal += new Vector3(Time.deltaTime * 6f, Time.deltaTime * 4f, 0f);
						sensorDishEuler_AIInternal.x %= 360f;
						sensorDishEuler_AIInternal.y %= 360f;
						sensorDishEuler_AIInternal.z %= 360f;
						aimPosition = Exterior.transform.position + (Quaternion.Euler(sensorDishEuler_AIInternal) * Vector3.forward).normalized * 50000f;
						isSweeping = true;
					}
					if (aimPosition != Vector3.zero)
					{
						Vector3 aimDirection = (aimPosition - Exterior.transform.position).normalized;
						// Wobble grows by 0.03 per second of age, capped at 1.8. An age of 20
						// gives 0.6. A sweep with no sighting keeps the age at 180, so wobble hits
						// the cap.
						float wobble = Mathf.Clamp(bestDetectionAge * 0.03f, 0f, 1.8f);
						aimDirection.x += Mathf.Sin(Time.time * 1.3f) * 0.2f * wobble;
						aimDirection.y += Mathf.Cos(Time.time) * 0.3f * wobble;
						aimDirection.z += Mathf.Sin(Time.time * 1.8f) * 0.2f * wobble;
						if (isSweeping)
						{
							// A sweep turns slowly at 0.33×deltaTime. Aiming at a sighting snaps
							// the beam straight to it.
							TractorBeamRotation = Quaternion.Lerp(TractorBeamRotation, Quaternion.LookRotation(aimDirection.normalized), Mathf.Clamp01(Time.deltaTime * 0.33f));
						}
						else
						{
							TractorBeamRotation = Quaternion.LookRotation(aimDirection.normalized);
						}
						SensorDishRotation = TractorBeamRotation;
						bool isInvestigating = controllerPlayer != null && controllerPlayer.ActiveSubPriority != null && controllerPlayer.ActiveSubPriority.TypeData == (int)EAIPriorityListDisplayed.SCI_SEARCH_FOR_SHIPS;
						// The bot fires probes at sightings, or while sweeping if its active
						// sub-priority is searching for ships. It needs to be uncloaked and
						// uninfected, with charge above the probe cost. Sweeps wait ten times the
						// usual cooldown.
						if ((!isSweeping || isInvestigating) && !GetIsCloakingSystemActive() && SensorDishCapacitorCharge > probeEnergyCost && !IsInfected)
						{
							if (isSweeping)
							{
								aiProbeCooldown *= 10f;
							}
							// Even after the cooldown, a random check passes with odds of 1 in
							// 250×(3−AlertLevel) each frame. At AlertLevel 0 that is 1 in 750; at
							// 2 it is 1 in 250.
							if (Time.time - LastFireProbeTime > aiProbeCooldown && UnityEngine.Random.Range(0, 250 * (3 - AlertLevel)) == 0)
							{
								SendFireProbeMsg(controllerPlayer.GetPlayerID(), Exterior.transform.position, TractorBeamRotation);
							}
						}
					}
				}
				SendSensorDishNetUpdateIfNecessary();
			}
			else if (controllerPlayer != null && SensorDishControllerPlayerID == PLNetworkManager.Instance.LocalPlayerID)
			{
				if (PLInput.Instance.GetButton(PLInput.EInputActionName.right_click))
				{
					// The lock target is captured when a lock starts, or again if the old one
					// became null.
					if (!SensorLockInProgress || SensorLockInProgressTarget == null)
					{
						SensorLockInProgressTarget = SensorDishCurrentTarget;
					}
					// A lock can only build 4 s after the last disable and with charge above 0.01.
					// At 0.33 per second it fills in about 3 s and drains about 0.18 charge at
					// 0.06 per second.
					if (SensorLockInProgressTarget != null && Time.time - LastSensorLockDisableTime > 4f && SensorDishCapacitorCharge > 0.01f)
					{
						SensorLockInProgress = true;
						SensorLockProgress += Time.deltaTime * 0.33f;
						SensorDishCapacitorCharge -= Time.deltaTime * 0.06f;
						SensorLockProgress = Mathf.Clamp01(SensorLockProgress);
						Vector3 toLockTarget = Vector3.Normalize(SensorLockInProgressTarget.Exterior.transform.position - Exterior.transform.position);
						// The lock is abandoned if the target drifts past a dot of 0.9 from the
						// beam heading.
						if (Vector3.Dot(dishForward, toLockTarget) < 0.9f)
						{
							SensorLockInProgress = false;
							SensorLockProgress = 0f;
						}
						if (SensorDishCapacitorCharge <= 0f)
						{
							SensorLockInProgress = false;
							SensorLockProgress = 0f;
							// Running out of charge starts the same 4 s wait before a new lock.
							LastSensorLockDisableTime = Time.time;
						}
					}
					else
					{
						SensorLockInProgress = false;
						SensorLockProgress = 0f;
					}
					if (SensorDishCurrentTarget != null && SensorDishTargetShipID != SensorDishCurrentTarget.ShipID)
					{
						// The ship locked is the captured lock target, which may differ from the
						// current target. Stamping the disable time blocks a new lock, or an
						// unlock, for 4 s.
						if (SensorLockProgress >= 1f && SensorLockInProgressTarget != null)
						{
							SensorLockProgress = 0f;
							LastSensorLockDisableTime = Time.time;
							SensorDishTargetShipID = SensorLockInProgressTarget.ShipID;
							photonView.RPC("SetSensorDishTargetShipID", PhotonTargets.All, SensorDishTargetShipID);
							SensorLockInProgressTarget = null;
							PLMusic.PostEvent("play_sx_ship_generic_sensordish_locked", base.gameObject);
						}
					}
					else if (SensorDishTargetShipID != -1 && Time.time - LastSensorLockDisableTime > 4f)
					{
						SensorDishTargetShipID = -1;
						photonView.RPC("SetSensorDishTargetShipID", PhotonTargets.All, SensorDishTargetShipID);
					}
				}
				else
				{
					// Letting go of right-click drops all lock progress.
					SensorLockInProgressTarget = null;
					SensorLockInProgress = false;
					SensorLockProgress = 0f;
				}
				float playerProbeEnergyCost = GetProbeEnergyCost(controllerPlayer.GetPlayerID());
				float probeCooldown = GetProbeCooldown(controllerPlayer.GetPlayerID());
				// A probe fires when the click is released, only if no menu, tab menu or starmap
				// is open and the mouse isn't unlocked. The charge must exceed the cost and the
				// cooldown must have passed.
				if (!PLInput.Instance.GetButton(PLInput.EInputActionName.unlock_mouse) && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive && !PLStarmap.Instance.IsActive && SensorDishCapacitorCharge > playerProbeEnergyCost && PLInput.Instance.GetButtonUp(PLInput.EInputActionName.click) && Time.time - LastFireProbeTime > probeCooldown)
				{
					SendFireProbeMsg(PLNetworkManager.Instance.LocalPlayerID, Exterior.transform.position, TractorBeamRotation);
				}
				SendSensorDishNetUpdateIfNecessary();
			}
			else if (SensorDishControllerPlayerID == -1 && PhotonNetwork.isMasterClient)
			{
				int noTargetID = -1;
				// With no controller, the master clears the lock, broadcasting only when it
				// changes. Rotation is sent about once per 1000 frames.
				if (noTargetID != SensorDishTargetShipID)
				{
					SensorDishTargetShipID = noTargetID;
					photonView.RPC("SetSensorDishTargetShipID", PhotonTargets.All, SensorDishTargetShipID);
				}
				if (UnityEngine.Random.Range(0, 1000) == 0)
				{
					SendSensorDishNetUpdateIfNecessary();
				}
			}
		}
		if (SensorDishCapacitorCharge <= 0.001f)
		{
			// This is stamped on every frame the charge is near empty, not just the first one.
			LastSensorDishChargeEmptyTime = Time.time;
		}
		bool shouldPlayLockingSfx = SensorLockInProgress && SensorDishControllerPlayerID == PLNetworkManager.Instance.LocalPlayerID;
		// The locking sound is started or stopped only when the state changes, so each event posts
		// once per change.
		if (shouldPlayLockingSfx != isPlayingLockingOn_SensorDishSFX)
		{
			isPlayingLockingOn_SensorDishSFX = shouldPlayLockingSfx;
			if (isPlayingLockingOn_SensorDishSFX)
			{
				PLMusic.PostEvent("play_sx_ship_generic_sensordish_locking", base.gameObject);
			}
			else
			{
				PLMusic.PostEvent("stop_sx_ship_generic_sensordish_locking", base.gameObject);
			}
		}
		if (SensorDishCurrentTarget == null && SensorDishCurrentSecondaryTarget_Scrap != null)
		{
			// Picking a different piece of scrap restarts the collection timer.
			if (cachedTractorBeamCurrentSecondaryTarget_Scrap != SensorDishCurrentSecondaryTarget_Scrap)
			{
				cachedTractorBeamCurrentSecondaryTarget_Scrap = SensorDishCurrentSecondaryTarget_Scrap;
				CollectingScrapTimer = 0f;
			}
			if (SensorDishControllerPlayerID == PLNetworkManager.Instance.LocalPlayerID)
			{
				if (PLInput.Instance.GetButton(PLInput.EInputActionName.right_click))
				{
					CollectingScrapTimer += Time.deltaTime;
				}
				else
				{
					CollectingScrapTimer = 0f;
				}
				// Holding right-click past CollectingScrapTimerMax asks the master to collect, by
				// network ID, and then starts the timer again.
				if (CollectingScrapTimer > CollectingScrapTimerMax)
				{
					photonView.RPC("RequestScrapCollectFromSensorDish", PhotonTargets.MasterClient, SensorDishCurrentSecondaryTarget_Scrap.EncounterNetID);
					CollectingScrapTimer = 0f;
				}
			}
		}
	}

	/// <summary>
	/// Called on the master client. If the ID does not resolve to a PLSpaceScrap, the cast gives
	/// null and the request is ignored.
	/// </summary>
	[PunRPC]
	public void RequestScrapCollectFromSensorDish(int inEncounterNetID)
	{
		PLSpaceScrap scrap = PLSpecialEncounterNetObject.GetObjectAtID(inEncounterNetID) as PLSpaceScrap;
		if (scrap != null)
		{
			scrap.OnCollect();
		}
	}

	private void SendSensorDishNetUpdateIfNecessary()
	{
		// Limits rotation updates to one per 0.1 s, about 10 per second. The send is unreliable,
		// so a lost update is simply replaced by the next one.
		if (Time.time - lastSendNetUpdateTime > 0.1f)
		{
			lastSendNetUpdateTime = Time.time;
			PLServer.Instance.SendUnreliableSensorDishUpdateToOthers(ShipID, SensorDishRotation);
		}
	}
}
