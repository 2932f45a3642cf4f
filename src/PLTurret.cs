/*
 * Runs one ship turret: it takes a turret or auto-turret slot, spawns a prefab instance on the
 * ship's mount point, and each Tick charges from power, sets an aim rotation and decides whether
 * to fire. The aim comes from one of three sources: the local operator's mouse, joystick or XR
 * pointer; auto-aim on the master client for bots, drones, auto turrets and unmanned turrets; or
 * the base's rest pose. Shots are decided on the master client. CheckFire sends fire RPCs carrying
 * a shared projectile counter, and Fire spawns the projectile from a given ID and direction. Aim
 * rotations go to other clients over unreliable updates. Turrets with tracking-missile capability
 * also build a missile lock or make random bot and drone launches, and ServerFireMissile spawns
 * the missile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Photon;
using UnityEngine;

public class PLTurret : PLPoweredShipComponent
{
	/// <summary>
	/// Shared turret set-up: a regular turret slot, free yaw and a pitch of ±90 degrees, auto-aim
	/// on (so unmanned and AI turrets fire) at full power request, firing within about 11 degrees
	/// (dot 0.98), one shot per charge and no fire sound. Subclasses set name, damage, charge
	/// time, range, power and price.
	/// </summary>
	public PLTurret()
	{
		base.ActualSlotType = ESlotType.E_COMP_TURRET;
		this.minimumX = -180f;
		this.maximumX = 180f;
		this.minimumY = -90f;
		this.maximumY = 90f;
		this.AutoAimEnabled = true;
		this.AutoAimPowerUsageRequest = 1f;
		this.m_AutoAimMinDotPrd = 0.98f;
		this.m_BurstShotCount = 1;
		this.FireTurretSoundSFX = string.Empty;
	}

	/// <summary>
	/// Nothing in this class sets the flag, so it stays false unless a subclass sets it. When it is
	/// false, the whole lock-on and missile block in Tick is skipped.
	/// </summary>
	public bool GetHasTrackingMissileCapability()
	{
		return this.HasTrackingMissileCapability;
	}

	/// <summary>
	/// Supplies the third line of GetStatLineRight, which sits beside the "Dmg Type" label from
	/// GetStatLineLeft.
	/// </summary>
	protected virtual string GetDamageTypeString()
	{
		return "PHYSICAL";
	}

	/// <summary>
	/// Called once, right after Tick instantiates the prefab. The lights gathered here are the ones
	/// Tick switches on and off every tick, so an override that skips base leaves TurretLights
	/// unset.
	/// </summary>
	protected virtual void OnTurretInstanceCreated()
	{
		this.TurretInstance.TurretLights = this.TurretInstance.gameObject.GetComponentsInChildren<Light>();
	}

	/// <summary>
	/// Keeps a smoothed estimate of how fast the aim joint is turning, and keeps the power conduit
	/// index in step with the slot.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if (this.TurretInstance != null)
		{
			// The rotation from this frame's joint pose back to last frame's is turned into Euler
			// degrees per second. It is then blended into RotDiffAvg at a rate of 8 per second, so
			// at 60 fps each frame moves the average about 13% toward the newest sample.
			Quaternion quaternion = this.lastRot * Quaternion.Inverse(this.TurretInstance.RefJoint.rotation);
			this.RotDiffAvg = Quaternion.Slerp(this.RotDiffAvg, Quaternion.Euler(quaternion.eulerAngles / Time.deltaTime), Time.deltaTime * 8f);
			this.lastRot = this.TurretInstance.RefJoint.rotation;
		}
		if (base.SlotType == ESlotType.E_COMP_TURRET)
		{
			if (base.IsEquipped && this.TurretID != -1)
			{
				// Regular turrets use conduit 10 plus their slot ID, so turret 2 uses 12. Subtype
				// 7 always uses 10, which is also the value a main turret with ID 0 gets.
				this.SysInstConduit = 10 + this.TurretID;
				if (base.SubType == 7)
				{
					this.SysInstConduit = 10;
				}
			}
		}
	}

	/// <summary>
	/// Brings a local Euler rotation inside the turret's limits. Any angle above 180 is shifted
	/// down by 359.99, so a yaw of 350 becomes -9.99 and a pitch of 300 becomes -59.99. Pitch (x)
	/// is then clamped by minimumY/maximumY, yaw (y) by minimumX/maximumX, and roll is set to zero.
	/// Both auto-aim branches of Tick use this before they build their target rotation.
	/// </summary>
	private Vector3 ClampTurretLocalRotEulerAngles(Vector3 localRotEuler)
	{
		if (localRotEuler.y < -180f)
		{
			localRotEuler.y += 360f - 0.01f;
		}
		if (localRotEuler.x < -180f)
		{
			localRotEuler.x += 360f - 0.01f;
		}
		if (localRotEuler.y > 180f)
		{
			localRotEuler.y -= 360f - 0.01f;
		}
		if (localRotEuler.x > 180f)
		{
			localRotEuler.x -= 360f - 0.01f;
		}
		localRotEuler.x = Mathf.Clamp(localRotEuler.x, this.minimumY, this.maximumY);
		localRotEuler.y = Mathf.Clamp(localRotEuler.y, this.minimumX, this.maximumX);
		localRotEuler.z = 0f;
		return localRotEuler;
	}

	/// <summary>
	/// Falls back to identity until the ship and its exterior exist, so LateUpdate can always
	/// compute a delta.
	/// </summary>
	private Quaternion GetShipRot()
	{
		if (base.ShipStats.Ship != null && base.ShipStats.Ship.Exterior != null)
		{
			return base.ShipStats.Ship.Exterior.transform.rotation;
		}
		return Quaternion.identity;
	}

	/// <summary>
	/// Returns the rotation of the aim joint's parent, which is the turret base that moves with the
	/// hull. It returns identity while no instance exists.
	/// </summary>
	private Quaternion GetTurretRot()
	{
		if (this.TurretInstance != null)
		{
			return this.TurretInstance.RefJoint.parent.rotation;
		}
		return Quaternion.identity;
	}

	/// <summary>
	/// Each delta is inverse(current) times previous, the rotation from this frame's pose back to
	/// last frame's. The delta must be computed before the Last* field is overwritten, which is why
	/// each pair of lines runs in this order.
	/// </summary>
	public override void LateUpdate()
	{
		this.RotShipDeltaLocal = Quaternion.Inverse(this.GetShipRot()) * this.LastShipRotLocal;
		this.LastShipRotLocal = this.GetShipRot();
		this.RotTurretDeltaLocal = Quaternion.Inverse(this.GetTurretRot()) * this.LastTurretRotLocal;
		this.LastTurretRotLocal = this.GetTurretRot();
		base.LateUpdate();
	}

	/// <summary>
	/// Per-tick driver, in this order: movement sound, lazy instance creation, ownership of
	/// control, charging, power request, missile logic, aiming and firing decision, joint rotation
	/// and CheckFire.
	/// </summary>
	public override void Tick()
	{
		// Both singletons are used without checks further down, so Tick does nothing, not even the
		// base tick, until they exist.
		if (PLEncounterManager.Instance == null || PLInput.Instance == null)
		{
			return;
		}
		base.Tick();
		bool flag = false;
		// Preview stats stop right after the base tick, so a previewed turret never spawns an
		// instance, charges or aims.
		if (base.ShipStats.isPreview)
		{
			return;
		}
		if (this.TurretInstance != null)
		{
			// The movement sound starts once when the combined look input rises above 0.05, and
			// stops once when the input falls back or control ends. The flag keeps either event
			// from posting on every tick.
			if (this.ControlEnabled && (Mathf.Abs(this.viewXLerp) + Mathf.Abs(this.viewYLerp) > 0.05f))
			{
				if (!this.TurretMovementSFXIsPlaying)
				{
					PLMusic.PostEvent("play_sx_ui_turret_move", this.TurretInstance.gameObject);
				}
				this.TurretMovementSFXIsPlaying = true;
			}
			else
			{
				if (this.TurretMovementSFXIsPlaying)
				{
					PLMusic.PostEvent("play_sx_ui_turret_stop", this.TurretInstance.gameObject);
				}
				this.TurretMovementSFXIsPlaying = false;
			}
		}
		// The instance is created lazily. It needs a slot whose visual type matches the actual
		// type and an assigned ID. On clients the ID arrives through the master after Equip asks
		// for it, so this check simply repeats each tick until both conditions hold.
		if (this.TurretInstance == null && base.ActualSlotType == base.VisualSlotType && (this.TurretID != -1 || this.AutoTurretID != -1))
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load(this.GetTurretPrefabPath(), typeof(GameObject)));
			this.TurretInstance = gameObject.GetComponent<PLTurretInstance>();
			// Auto-turret IDs start at 1, so auto turret 1 mounts on AutoTurretPoints[0].
			if (base.SlotType == ESlotType.E_COMP_AUTO_TURRET && this.AutoTurretID != -1)
			{
				this.TurretInstance.transform.parent = base.ShipStats.Ship.AutoTurretPoints[this.AutoTurretID - 1].transform;
				this.TurretInstance.transform.localPosition = Vector3.zero;
				this.TurretInstance.transform.localRotation = Quaternion.identity;
				this.TurretInstance.MyTurret = this;
			}
			else if (!this.IsMainTurret && this.TurretID != -1)
			{
				// Regular IDs also start at 1. If the ship has too few mount points for this ID,
				// the instance is still created but gets no parent and no MyTurret link.
				if (base.ShipStats.Ship.RegularTurretPoints.Length > this.TurretID - 1)
				{
					this.TurretInstance.transform.parent = base.ShipStats.Ship.RegularTurretPoints[this.TurretID - 1].transform;
					this.TurretInstance.transform.localPosition = Vector3.zero;
					this.TurretInstance.transform.localRotation = Quaternion.identity;
					this.TurretInstance.MyTurret = this;
				}
			}
			else if (this.TurretID != -1)
			{
				// Main turrets get ID 0 in Equip and always mount on the single MainTurretPoint.
				this.TurretInstance.transform.parent = base.ShipStats.Ship.MainTurretPoint.transform;
				this.TurretInstance.transform.localPosition = Vector3.zero;
				this.TurretInstance.transform.localRotation = Quaternion.identity;
				this.TurretInstance.MyTurret = this;
			}
			this.OnTurretInstanceCreated();
		}
		if (PLNetworkManager.Instance == null || PLNetworkManager.Instance.MyLocalPawn == null)
		{
			this.ControlEnabled = false;
		}
		// The local player has control exactly when the ship names them as this turret's
		// controller. Auto turrets never get player control.
		if (base.SlotType != ESlotType.E_COMP_AUTO_TURRET && base.ShipStats.Ship.GetCurrentTurretControllerPlayerID(this.TurretID) == PLNetworkManager.Instance.LocalPlayerID)
		{
			this.ControlEnabled = true;
		}
		else
		{
			this.ControlEnabled = false;
		}
		if (this.ControlEnabled)
		{
			// Shows the charge as a whole percent, so a ChargeAmount of 0.456 shows as "46%",
			// followed by any subclass info text.
			PLGlobal.Instance.SetBottomInfo(this.Name, Mathf.RoundToInt(this.ChargeAmount * 100f).ToString() + "%" + this.GetInfoString());
		}
		// Shake decays toward 0 at a rate of 4 per second, and each Fire adds 1. The jitter speed
		// is three times the shake, clamped to 2..8: a shake of 1 gives 3, and no shake gives the
		// floor of 2.
		this.CurrentCameraShake = Mathf.Lerp(this.CurrentCameraShake, 0f, Time.deltaTime * 4f);
		float num = Mathf.Clamp(this.CurrentCameraShake * 3f, 2f, 8f);
		this.fastLerpCameraShakeRot = Vector3.Lerp(this.fastLerpCameraShakeRot, UnityEngine.Random.onUnitSphere, Time.deltaTime * num);
		this.fastLerpCameraShake = Mathf.Lerp(this.fastLerpCameraShake, UnityEngine.Random.Range(-0.2f, 0.2f) * this.CurrentCameraShake, Time.deltaTime * num);
		PLPlayer plplayer = null;
		// Starts from the ship's charge factor and adds 0.05 per point of the operator's
		// Talents[15]. For example, a factor of 1 with 2 points gives 1.1. Auto turrets get no
		// operator bonus.
		float num2 = base.ShipStats.TurretChargeFactor;
		if (base.SlotType != ESlotType.E_COMP_AUTO_TURRET)
		{
			if (base.ShipStats.Ship != null && PLServer.Instance != null)
			{
				plplayer = PLServer.Instance.GetPlayerFromPlayerID(base.ShipStats.Ship.GetCurrentTurretControllerPlayerID(this.TurretID));
			}
			if (plplayer != null)
			{
				num2 += plplayer.Talents[15] * 0.05f;
			}
		}
		// Charge per second is power fraction / FireDelay × factor × 1.3. At full power with
		// FireDelay 4 and factor 1 that is 0.325 per second, so a full charge takes about 3.1 s.
		// The clamp keeps the value between 0 and 1, Fire resets it to 0, and CheckFire needs more
		// than 0.99.
		this.ChargeAmount += this.GetPowerPercentInput() * (1f / this.FireDelay) * Time.deltaTime * num2 * 1.3f;
		this.ChargeAmount = Mathf.Clamp01(this.ChargeAmount);
		// flag2 marks a bot operator. It enables bot missile launches, lets auto-aim run on manned
		// turrets, and triples the tracking speed.
		bool flag2 = false;
		if (base.SlotType != ESlotType.E_COMP_AUTO_TURRET && plplayer != null)
		{
			flag2 = plplayer.IsBot;
		}
		// Runs after charging, so a turret that reaches full charge on this tick stops requesting
		// power on the same tick.
		this.UpdatePowerUsage(plplayer);
		if (this.HasTrackingMissileCapability)
		{
			// Automatic launches are tried at most every 0.5 s, and only on the player ship while
			// it is not cloaked.
			if (Time.time - this.LastAttemptFireMissileTime > 0.5f && !base.ShipStats.Ship.GetIsCloakingSystemActive() && base.ShipStats.Ship.GetIsPlayerShip())
			{
				this.LastAttemptFireMissileTime = Time.time;
				// Only the master launches, and only for a bot operator or a drone, once the
				// reload time has passed since the last missile and a launcher is selected.
				if (Time.time - this.LastFireMissileTime > this.TrackerMissileReloadTime && PhotonNetwork.isMasterClient && (flag2 || base.ShipStats.Ship.IsDrone) && base.ShipStats.Ship.SelectedMissileLauncher != null)
				{
					// num3 sets the odds below, because Random.Range(0, num3) must return exactly
					// 2. A drone gets 15, a 1 in 15 chance per attempt. A bot's value replaces the
					// drone value: priority level 2 gives 54 - 20 = 34, a 1 in 34 chance. Level 0
					// gives 0, and Range(0, 0) returns 0, so that bot never launches.
					int num3 = 0;
					if (base.ShipStats.Ship.IsDrone)
					{
						num3 = 15;
					}
					if (flag2)
					{
						if (plplayer.GetPriorityLevel(9) == 0)
						{
							num3 = 0;
						}
						else
						{
							num3 = 54 - plplayer.GetPriorityLevel(9) * 10;
						}
					}
					if (this.TargetShip != null && this.TurretInstance != null)
					{
						// A launch needs the target within about 20 degrees of the barrel (dot
						// above 0.94) and farther than 300 units (squared distance 90000). The
						// launcher must still hold ammo, and a layer-1 linecast between points 50
						// units in from each end must be clear.
						Vector3 vector = this.TargetShip.GetCurrentSensorPosition() - this.TurretInstance.FiringLoc.transform.position;
						Vector3 forward = this.TurretInstance.FiringLoc.forward;
						if (Vector3.Dot(vector.normalized, forward) > 0.94f && vector.sqrMagnitude > 90000f && UnityEngine.Random.Range(0, num3) == 2 && base.ShipStats.Ship.SelectedMissileLauncher.SubTypeData > 0 && !Physics.Linecast(base.ShipStats.Ship.Exterior.transform.position + forward * 50f, this.TargetShip.GetCurrentSensorPosition() - forward * 50f, 1))
						{
							PLServer.Instance.photonView.RPC("MegaTurret_MissileLaunch", PhotonTargets.MasterClient, new object[]
							{
								base.ShipStats.Ship.ShipID,
								base.NetID,
								base.ShipStats.Ship.SelectedMissileLauncher.NetID,
								this.TargetShip.ShipID
							});
							// Recording the time here restarts the reload wait on this client as
							// soon as the request is sent.
							this.LastFireMissileTime = Time.time;
						}
					}
				}
			}
			// Finds the lock candidate: a detected ship within TurretRange, other than our own,
			// that scores highest. The score is dot with the barrel minus 0.1 × clamp01(distance /
			// 100000). Starting at 0.97 admits only ships within about 14 degrees. At 5000 units
			// the penalty is 0.005, so nearer ships win close ties.
			PLShipInfoBase plshipInfoBase = null;
			if (this.TurretInstance != null)
			{
				float num4 = 0.97f;
				foreach (PLShipInfoBase plshipInfoBase2 in PLEncounterManager.Instance.AllShips.Values)
				{
					if (plshipInfoBase2 != null && plshipInfoBase2.MySensorObjectShip != null && plshipInfoBase2.MySensorObjectShip.IsDetectedBy(base.ShipStats.Ship))
					{
						Vector3 vector2 = plshipInfoBase2.GetCurrentSensorPosition() - this.TurretInstance.FiringLoc.transform.position;
						if (vector2.sqrMagnitude < this.TurretRange * this.TurretRange && plshipInfoBase2 != base.ShipStats.Ship)
						{
							float num5 = Vector3.Dot(vector2.normalized, this.TurretInstance.FiringLoc.transform.forward) - Mathf.Clamp01(1E-05f * vector2.magnitude) * 0.1f;
							if (num5 > num4)
							{
								num4 = num5;
								plshipInfoBase = plshipInfoBase2;
							}
						}
					}
				}
			}
			// A lock is dropped as soon as our sensors stop detecting its target.
			if (this.TargetedMissileLockShip != null && this.TargetedMissileLockShip.MySensorObjectShip != null && !this.TargetedMissileLockShip.MySensorObjectShip.IsDetectedBy(base.ShipStats.Ship))
			{
				this.TargetedMissileLockShip = null;
			}
			if (this.TargetedMissileLockShip == null)
			{
				this.LockedOnAmount = 0f;
				this.TargetedMissileLockShipMissle = null;
			}
			else
			{
				// The lock grows at 0.04 per second (25 s to pass 1), or 0.2 per second (5 s)
				// while aux system 7 is active. Each point of Talents[17] adds 25%, and a target
				// with missile defense cuts the rate to a fifth. For example, 2 points with aux
				// active gives 0.2 × 1.5 = 0.3 per second, about 3.3 s.
				float num6 = 1f;
				float num7 = 1f;
				if (plplayer != null)
				{
					num6 += 0.25f * plplayer.Talents[17];
				}
				if (this.TargetedMissileLockShip.HasModifier(EShipModifierType.MISSILE_DEFENSE_SYSTEM))
				{
					num7 = 0.2f;
				}
				if (base.ShipStats.Ship.IsAuxSystemActive(7))
				{
					this.LockedOnAmount += Time.deltaTime * 0.2f * num6 * num7;
				}
				else
				{
					this.LockedOnAmount += Time.deltaTime * 0.04f * num6 * num7;
				}
			}
			// Holding right-click as the local operator starts or keeps a lock. In every other
			// case the else branch clears the lock, and plays the failed sound if a lock was
			// building.
			if (this.HasTrackingMissileCapability && PLInput.Instance.GetButton(PLInput.EInputActionName.right_click) && PLInGameUI.Instance != null && plplayer == PLNetworkManager.Instance.LocalPlayer)
			{
				if (base.ShipStats.Ship.SelectedMissileLauncher != null)
				{
					// A new lock starts only when there is a candidate, no current lock and the
					// reload has finished. The launcher is captured now, and the launch request
					// below names that captured launcher.
					if (plshipInfoBase != null && this.TargetedMissileLockShip == null && Time.time - this.LastFireMissileTime > this.TrackerMissileReloadTime)
					{
						this.TargetedMissileLockShip = plshipInfoBase;
						this.TargetedMissileLockShipMissle = base.ShipStats.Ship.SelectedMissileLauncher;
						this.LockedOnAmount = 0f;
						PLInGameUI.Instance.MissileLockUI.gameObject.SetActive(false);
					}
					// Launches once the lock passes 1, then clears the lock so the next one has to
					// start over after the reload.
					if (this.LockedOnAmount > 1f && this.TargetedMissileLockShipMissle != null)
					{
						PLServer.Instance.photonView.RPC("MegaTurret_MissileLaunch", PhotonTargets.MasterClient, new object[]
						{
							base.ShipStats.Ship.ShipID,
							base.NetID,
							this.TargetedMissileLockShipMissle.NetID,
							this.TargetedMissileLockShip.ShipID
						});
						this.LastFireMissileTime = Time.time;
						this.LockedOnAmount = 0f;
						this.TargetedMissileLockShip = null;
						this.TargetedMissileLockShipMissle = null;
						PLMusic.PostEvent("play_sx_ship_generic_external_weapon_rocket_shoot", this.TurretInstance.gameObject);
					}
				}
			}
			else
			{
				if (this.TargetedMissileLockShip != null)
				{
					PLMusic.PostEvent("play_sx_ship_generic_external_weapon_rocket_failed", this.TurretInstance.gameObject);
				}
				this.LockedOnAmount = 0f;
				this.TargetedMissileLockShip = null;
				this.TargetedMissileLockShipMissle = null;
			}
		}
		if (this.TurretInstance != null)
		{
			// Turret sensitivity is lerped from 0.025 to 0.8, so an option value of 0.5 gives
			// 0.4125. At full zoom in the turret camera the speed is multiplied by 0.35.
			this.ViewSpeed = Mathf.Lerp(0.025f, 0.8f, PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("MouseSensitivity_Turret"));
			PLCameraMode_Turret plcameraMode_Turret = PLCameraSystem.Instance.CurrentCameraMode as PLCameraMode_Turret;
			if (plcameraMode_Turret != null)
			{
				this.ViewSpeed *= 1f - 0.65f * plcameraMode_Turret.ZoomLevel;
			}
			if (this.TurretInstance.TurretLights != null)
			{
				// The lights are on only when the viewed player is not on a planet, aux system 3
				// is active, and the shadow quality option is above 1. Their culling mask is
				// reassigned on every tick.
				bool flag3 = false;
				if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet)
				{
					flag3 = true;
				}
				foreach (Light light in this.TurretInstance.TurretLights)
				{
					light.enabled = (!flag3 && base.ShipStats.Ship.IsAuxSystemActive(3) && PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ShadowQuality") > 1);
					light.cullingMask = -4237313;
				}
			}
			// Renderers go on layer 24 for the local operator outside XR, on 25 when the ship
			// shows exterior components, and on 26 otherwise. The layer is recomputed every tick.
			foreach (Renderer renderer in this.TurretInstance.MyMainRenderers)
			{
				if (this.ControlEnabled && !UnityEngine.XR.XRSettings.enabled)
				{
					renderer.gameObject.layer = 24;
				}
				else if (base.ShipStats.Ship.ShouldShowExteriorComponents())
				{
					renderer.gameObject.layer = 25;
				}
				else
				{
					renderer.gameObject.layer = 26;
				}
			}
			Quaternion rhs = Quaternion.identity;
			// flag4 selects the smoothing path, which adds each input step onto the stored world
			// target. The other path keeps accumulated yaw and pitch angles.
			bool flag4 = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("TurretCameraSmoothing") == 1;
			if (this.ControlEnabled)
			{
				// Aim input is read only while the mouse is locked and no main menu, tab menu or
				// starmap is open. The firing check further down runs either way.
				if (!PLInput.Instance.GetButton(PLInput.EInputActionName.unlock_mouse) && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive && !PLStarmap.Instance.IsActive)
				{
					if (!UnityEngine.XR.XRSettings.enabled)
					{
						float num8 = 360f * Time.deltaTime;
						// Joystick axes are weighted ×10 against the mouse axes. These values also
						// drive the movement-sound check at the top of Tick.
						this.viewXLerp = PLInput.Instance.GetAxis(PLInput.EInputActionName.view_x) + PLInput.Instance.GetAxis(PLInput.EInputActionName.joystick_view_x) * 10f;
						this.viewYLerp = PLInput.Instance.GetAxis(PLInput.EInputActionName.view_y) + PLInput.Instance.GetAxis(PLInput.EInputActionName.joystick_view_y) * 10f;
						float num9 = 0f;
						float num10 = 0f;
						// Inversion accepts either bool.TrueString or lowercase "true". Without
						// inversion the y input is negated, since a negative Euler x pitches
						// upward in Unity.
						if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Turret") == bool.TrueString || PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InvertMouseY_Turret") == "true")
						{
							num9 = this.viewYLerp * this.ViewSpeed;
						}
						else
						{
							num9 = this.viewYLerp * -this.ViewSpeed;
						}
						num10 = this.viewXLerp * this.ViewSpeed;
						// Yaw steps are scaled by 1 - d², clamped to 0.05..1, where d is the dot
						// of the aim direction with the base's up axis. Aiming level gives full
						// speed, aiming 60 degrees above the base plane gives 0.25, and straight
						// up gives 0.05, which slows yaw near the pole.
						if (flag4)
						{
							Vector3 zero = Vector3.zero;
							float value = Vector3.Dot((this.targetWorldRot * Vector3.forward).normalized, this.TurretInstance.RefJoint.parent.transform.up);
							Quaternion quaternion = Quaternion.Inverse(this.TurretInstance.RefJoint.parent.transform.rotation) * this.targetWorldRot;
							Vector3 eulerAngles = quaternion.eulerAngles;
							num10 *= Mathf.Clamp(1f - Mathf.Pow(value, 2f), 0.05f, 1f);
							float b = this.maximumY - eulerAngles.x;
							// b2 is the largest downward pitch step still allowed before minimumY.
							// Take a minimum of -90 and a current x of 275 (that is, -85):
							// DeltaAngle gives 5 and b2 is -5, so a step of -10 is cut to -5.
							float b2 = Mathf.Min(0f, -Mathf.DeltaAngle(this.minimumY, eulerAngles.x));
							zero.x += Mathf.Max(b2, num9);
							zero.y += num10;
							Quaternion quaternion2 = Quaternion.Euler(zero);
							Quaternion quaternion3 = Quaternion.Inverse(this.TurretInstance.RefJoint.parent.transform.rotation) * this.targetWorldRot;
							quaternion3 *= quaternion2;
							// The combined local angles are wrapped into -180..180, so 350 becomes
							// -10, and then clamped to the limits. The result is stored as a world
							// rotation by composing it with the current base rotation.
							Vector3 eulerAngles2 = quaternion3.eulerAngles;
							if (eulerAngles2.y < -180f)
							{
								eulerAngles2.y += 360f;
							}
							if (eulerAngles2.x < -180f)
							{
								eulerAngles2.x += 360f;
							}
							if (eulerAngles2.y > 180f)
							{
								eulerAngles2.y -= 360f;
							}
							if (eulerAngles2.x > 180f)
							{
								eulerAngles2.x -= 360f;
							}
							eulerAngles2.x = Mathf.Clamp(eulerAngles2.x, this.minimumY, this.maximumY);
							eulerAngles2.y = Mathf.Clamp(eulerAngles2.y, this.minimumX, this.maximumX);
							eulerAngles2.z = 0f;
							quaternion3 = Quaternion.Euler(eulerAngles2);
							this.targetWorldRot = this.TurretInstance.RefJoint.parent.transform.rotation * quaternion3;
						}
						else
						{
							// rotationLocalX holds yaw and rotationLocalY holds pitch. Both are
							// wrapped and clamped, then rebuilt each tick as Euler(pitch, yaw, 0)
							// on the current base rotation, so the aim stays fixed relative to the
							// turret base as the hull turns.
							this.rotationLocalY += num9;
							this.rotationLocalX += num10;
							if (this.rotationLocalY < -180f)
							{
								this.rotationLocalY += 360f;
							}
							if (this.rotationLocalX < -180f)
							{
								this.rotationLocalX += 360f;
							}
							if (this.rotationLocalY > 180f)
							{
								this.rotationLocalY -= 360f;
							}
							if (this.rotationLocalX > 180f)
							{
								this.rotationLocalX -= 360f;
							}
							this.rotationLocalX = Mathf.Clamp(this.rotationLocalX, this.minimumX, this.maximumX);
							this.rotationLocalY = Mathf.Clamp(this.rotationLocalY, this.minimumY, this.maximumY);
							Quaternion quaternion4 = Quaternion.Euler(new Vector3(this.rotationLocalY, this.rotationLocalX, 0f));
							this.targetWorldRot = this.TurretInstance.RefJoint.parent.rotation * quaternion4;
						}
					}
					else
					{
						// In XR the aim looks from the firing point toward a point 20000 units
						// along the controller ray. It then gets the same wrap and clamp as the
						// mouse path.
						Vector3 position = PLInput.Instance.OVRInputModule.rayTransform.position + PLInput.Instance.OVRInputModule.rayTransform.forward * 20000f;
						this.targetWorldRot = Quaternion.LookRotation((position - this.TurretInstance.FiringLoc.position).normalized);
						Quaternion quaternion5 = Quaternion.Inverse(this.TurretInstance.RefJoint.parent.transform.rotation) * this.targetWorldRot;
						Vector3 eulerAngles3 = quaternion5.eulerAngles;
						if (eulerAngles3.y < -180f)
						{
							eulerAngles3.y += 360f;
						}
						if (eulerAngles3.x < -180f)
						{
							eulerAngles3.x += 360f;
						}
						if (eulerAngles3.y > 180f)
						{
							eulerAngles3.y -= 360f;
						}
						if (eulerAngles3.x > 180f)
						{
							eulerAngles3.x -= 360f;
						}
						eulerAngles3.x = Mathf.Clamp(eulerAngles3.x, this.minimumY, this.maximumY);
						eulerAngles3.y = Mathf.Clamp(eulerAngles3.y, this.minimumX, this.maximumX);
						eulerAngles3.z = 0f;
						quaternion5 = Quaternion.Euler(eulerAngles3);
						this.targetWorldRot = this.TurretInstance.RefJoint.parent.transform.rotation * quaternion5;
					}
				}
				// Firing needs the fire button held, the mouse locked, the starmap, tab menu and
				// main menus closed, and the subclass hook IsCurrentlyAbleToFire to agree.
				bool flag5 = !PLInput.Instance.GetButton(PLInput.EInputActionName.unlock_mouse) && PLInput.Instance.GetButton(PLInput.EInputActionName.fire);
				flag5 &= !PLStarmap.Instance.IsActive;
				flag5 &= !PLTabMenu.Instance.TabMenuActive;
				flag5 &= (PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0);
				flag5 &= this.IsCurrentlyAbleToFire();
				// Only changes of state are announced, so UpdatedFiringStatus sends one RPC per
				// press or release rather than one per tick.
				if (this.IsFiring != flag5)
				{
					this.IsFiring = flag5;
					this.UpdatedFiringStatus();
					// Firing on the player ship at alert level 0, by a local non-bot player on
					// team 0, notifies the cached friendly player of class 0 unless that player is
					// the shooter. The shooter's timestamp limits this to once every 1.5 s. The
					// notification carries a time 6000 ms past the estimated server time.
					if (this.IsFiring && base.ShipStats.Ship.AlertLevel == 0 && base.ShipStats.Ship.GetIsPlayerShip())
					{
						PLPlayer localPlayer = PLNetworkManager.Instance.LocalPlayer;
						if (localPlayer != null && localPlayer.TeamID == 0 && !localPlayer.IsBot)
						{
							PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
							if (cachedFriendlyPlayerOfClass != null && localPlayer != cachedFriendlyPlayerOfClass && Time.time - localPlayer.lastServerOnSysInstValueChanged_NotificationSentTime > 1.5f)
							{
								localPlayer.lastServerOnSysInstValueChanged_NotificationSentTime = Time.time;
								PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
								{
									"[PL] has fired a turret in green alert",
									localPlayer.GetPlayerID(),
									PLServer.Instance.GetEstimatedServerMs() + 6000,
									true
								});
							}
						}
					}
				}
				// The operator streams its aim every 0.1 s over an unreliable channel. Auto-aim
				// sends every 0.2 s.
				if (Time.time - this.LastTransformUpdateTime > 0.1f)
				{
					PLServer.Instance.SendUnreliableTurretUpdateToOthers(base.ShipStats.Ship.ShipID, this.TurretID, rhs * this.targetWorldRot);
					this.LastTransformUpdateTime = Time.time;
				}
				// flag is set on this and the auto-aim path but is not read later in this method.
				flag = true;
			}
			else if (this.AutoAimEnabled)
			{
				// Auto-aim runs only on the master, and only for a bot operator, a drone, an auto
				// turret, or a regular turret with no controller (-1). On other clients the target
				// is cleared, and the rest pose is forced only on the master when there is no
				// operator.
				if (PhotonNetwork.isMasterClient && (flag2 || base.ShipStats.Ship.IsDrone || base.SlotType == ESlotType.E_COMP_AUTO_TURRET || (base.SlotType != ESlotType.E_COMP_AUTO_TURRET && base.ShipStats.Ship.GetCurrentTurretControllerPlayerID(this.TurretID) == -1)))
				{
					flag = true;
					this.TargetShip = base.ShipStats.Ship.TargetShip;
					// The ship's current target is kept only while distance × 5 stays within
					// TurretRange, so a range of 5000 allows 1000. It must also be detected and
					// not blocked by layer-1 geometry from our hull. Targets on team -1 or
					// abandoned targets are dropped next.
					if (this.TargetShip != null && this.TargetShip.MySensorObjectShip != null && (Vector3.Distance(this.TargetShip.GetCurrentSensorPosition(), base.ShipStats.Ship.Exterior.transform.position) * 5f > this.TurretRange || !this.TargetShip.MySensorObjectShip.IsDetectedBy(base.ShipStats.Ship) || Physics.Linecast(base.ShipStats.Ship.Exterior.transform.position, this.TargetShip.GetCurrentSensorPosition(), 1)))
					{
						this.TargetShip = null;
					}
					if (this.TargetShip != null && (this.TargetShip.TeamID == -1 || this.TargetShip.IsAbandoned()))
					{
						this.TargetShip = null;
					}
					if (this.TargetShip != null && this.TargetShip != base.ShipStats.Ship)
					{
						if (this.AutoAimTrackingIsEnabled())
						{
							// Tracking adds jitter of 0.0025 to the lead direction. The turn rate
							// is 60 - min(speed × 0.2, 55): a target at 100 gives 40, one at 275
							// or faster gives the floor of 5, and a bot operator triples it. At 60
							// fps a rate of 40 gives a lerp factor of about 0.67 per tick. With no
							// target rigidbody the rate stays 0 and the aim does not move.
							Vector3 vector3 = this.GetToTargetNormalized();
							vector3 += UnityEngine.Random.onUnitSphere * 0.0025f;
							float num11 = 0f;
							if (this.TargetShip.ExteriorRigidbody != null)
							{
								num11 = 60f - Mathf.Clamp(this.TargetShip.ExteriorRigidbody.velocity.magnitude * 0.2f, 0f, 55f);
							}
							if (flag2)
							{
								num11 *= 3f;
							}
							Quaternion quaternion6 = Quaternion.Inverse(this.TurretInstance.RefJoint.parent.transform.rotation) * PLGlobal.SafeLookRotation(vector3, Vector3.up);
							Vector3 localRotEuler = this.ClampTurretLocalRotEulerAngles(quaternion6.eulerAngles);
							this.targetWorldRot = Quaternion.Lerp(this.targetWorldRot, this.TurretInstance.RefJoint.parent.transform.rotation * Quaternion.Euler(localRotEuler), Mathf.Clamp01(Time.deltaTime * num11));
						}
					}
					// Without a ship target, an alert player ship out of warp aims at the first
					// listed unexploded proximity mine whose linecast to the barrel is clear,
					// turning at a rate of 3 per second. Otherwise the aim returns to the base's
					// rest rotation.
					PLProximityMine plproximityMine = null;
					if (this.TargetShip == null)
					{
						if (base.ShipStats.Ship.MyShipControl != null && base.ShipStats.Ship.MyShipControl.ProximityMines.Count > 0 && !base.ShipStats.Ship.InWarp && base.ShipStats.Ship.GetIsPlayerShip() && base.ShipStats.Ship.AlertLevel > 0)
						{
							foreach (PLProximityMine plproximityMine2 in base.ShipStats.Ship.MyShipControl.ProximityMines)
							{
								if (plproximityMine2 != null && !plproximityMine2.Exploded && !Physics.Linecast(plproximityMine2.transform.position, this.TurretInstance.FiringLoc.transform.position, 0))
								{
									plproximityMine = plproximityMine2;
									break;
								}
							}
							if (plproximityMine != null)
							{
								Vector3 vector4 = (plproximityMine.transform.position - this.TurretInstance.FiringLoc.transform.position).normalized;
								Quaternion quaternion7 = PLGlobal.SafeLookRotation(this.TurretInstance.RefJoint.parent.transform.InverseTransformDirection(vector4), Vector3.up);
								Vector3 localRotEuler2 = this.ClampTurretLocalRotEulerAngles(quaternion7.eulerAngles);
								this.targetWorldRot = Quaternion.Lerp(this.targetWorldRot, this.TurretInstance.RefJoint.parent.transform.rotation * Quaternion.Euler(localRotEuler2), Time.deltaTime * 3f);
							}
							else
							{
								this.targetWorldRot = this.TurretInstance.RefJoint.parent.transform.rotation;
							}
						}
						else
						{
							this.targetWorldRot = this.TurretInstance.RefJoint.parent.transform.rotation;
						}
					}
					// Regular turrets and auto turrets use separate update calls, each keyed by
					// its own ID.
					if (Time.time - this.LastTransformUpdateTime > 0.2f)
					{
						if (base.SlotType != ESlotType.E_COMP_AUTO_TURRET)
						{
							PLServer.Instance.SendUnreliableTurretUpdateToOthers(base.ShipStats.Ship.ShipID, this.TurretID, rhs * this.targetWorldRot);
						}
						else
						{
							PLServer.Instance.SendUnreliableAutoTurretUpdateToOthers(base.ShipStats.Ship.ShipID, this.AutoTurretID, rhs * this.targetWorldRot);
						}
						this.LastTransformUpdateTime = Time.time;
					}
					// The fire decision runs at most every 0.2 s. A mine is fired on once it is
					// within the aim tolerance. A ship must be on the upper side of the base
					// plane, reachable by a clear layer-1 line, and accepted by
					// AutoAimShouldFireUpon. Subclass hooks, and cloaking on player ships, can
					// veto either case.
					if (Time.time - this.TurretFixedUpdateLastTime > 0.2f)
					{
						this.TurretFixedUpdateLastTime = Time.time;
						bool flag6 = false;
						if (plproximityMine != null)
						{
							Vector3 from = (plproximityMine.transform.position - this.TurretInstance.FiringLoc.transform.position).normalized;
							Vector3 forward2 = this.TurretInstance.FiringLoc.forward;
							flag6 = (Vector3.Dot(from, forward2) > this.m_AutoAimMinDotPrd);
						}
						else if (this.TargetShip != null)
						{
							// Pulling both ends of the linecast 1% inward shortens the segment, so
							// hits right at either end point are not counted.
							Vector3 position2 = Vector3.Lerp(this.TurretInstance.transform.position, this.TargetShip.GetCurrentSensorPosition(), 0.01f);
							Vector3 position3 = Vector3.Lerp(this.TargetShip.GetCurrentSensorPosition(), this.TurretInstance.transform.position, 0.01f);
							Vector3 normalized = (this.TargetShip.GetCurrentSensorPosition() - this.TurretInstance.transform.position).normalized;
							bool flag7 = !Physics.Linecast(position2, position3, 1);
							Vector3 lhs = base.ShipStats.Ship.Exterior.transform.InverseTransformDirection(this.TurretInstance.transform.forward);
							if (Vector3.Dot(this.TurretInstance.RefJoint.parent.transform.up, normalized) < 0f)
							{
								flag6 = false;
							}
							else if (flag7 && this.AutoAimShouldFireUpon(this.TargetShip))
							{
								flag6 = true;
							}
						}
						flag6 &= this.IsCurrentlyAbleToFire();
						flag6 &= this.ShouldAIFire();
						if (base.ShipStats.Ship.GetIsPlayerShip())
						{
							flag6 &= !base.ShipStats.Ship.GetIsCloakingSystemActive();
						}
						if (flag6 != this.IsFiring)
						{
							this.IsFiring = flag6;
							this.UpdatedFiringStatus();
						}
					}
				}
				else
				{
					this.TargetShip = null;
					if (plplayer == null && PhotonNetwork.isMasterClient)
					{
						this.targetWorldRot = this.TurretInstance.RefJoint.parent.transform.rotation;
					}
				}
			}
			else
			{
				this.TargetShip = null;
				if (plplayer == null)
				{
					this.targetWorldRot = this.TurretInstance.RefJoint.parent.transform.rotation;
				}
			}
			// Each distinct target ID is recorded once. Nothing in this class removes entries.
			if (this.TargetShip != null && this.TargetShip.ShipID != -1 && !this.ShipsIDsTargeted.Contains(this.TargetShip.ShipID))
			{
				this.ShipsIDsTargeted.Add(this.TargetShip.ShipID);
			}
			// The local operator snaps straight to the target. Everyone else slerps toward it at
			// TurretRotationLerpSpeed per second; the default of 2 is about 3% per tick at 60 fps.
			if (this.ControlEnabled)
			{
				this.TurretInstance.RefJoint.rotation = this.targetWorldRot;
			}
			else
			{
				this.TurretInstance.RefJoint.rotation = Quaternion.Slerp(this.TurretInstance.RefJoint.rotation, this.targetWorldRot, Mathf.Clamp01(Time.deltaTime * this.TurretRotationLerpSpeed));
			}
			// Called on every client, but CheckFire acts only on the master.
			this.CheckFire();
		}
	}

	/// <summary>
	/// Returns true only when the ship names a controller that resolves to a non-bot player. It
	/// returns false when there is no ship, no server, or no controller.
	/// </summary>
	public bool IsCurrentlyControlledByHuman()
	{
		PLPlayer plplayer = null;
		if (base.ShipStats.Ship != null && PLServer.Instance != null)
		{
			plplayer = PLServer.Instance.GetPlayerFromPlayerID(base.ShipStats.Ship.GetCurrentTurretControllerPlayerID(this.TurretID));
		}
		return plplayer != null && !plplayer.IsBot;
	}

	/// <summary>
	/// Expects TargetShip and TurretInstance to be set. It returns either the lead direction or the
	/// straight direction to the target's sensor position, depending on the subclass hook.
	/// </summary>
	private Vector3 GetToTargetNormalized()
	{
		Vector3 result = Vector3.zero;
		if (this.ApplyLeadingToAutoAimShot())
		{
			result = this.CalculateLeadingHeading(this.TargetShip);
		}
		else
		{
			result = (this.TargetShip.GetCurrentSensorPosition() - this.TurretInstance.FiringLoc.transform.position).normalized;
		}
		return result;
	}

	/// <summary>
	/// Gives the direction from the barrel to the predicted target position, using the target's
	/// velocity relative to our ship.
	/// </summary>
	public virtual Vector3 CalculateLeadingHeading(PLShipInfoBase targetShip)
	{
		float d;
		float d2;
		Vector3 a = this.CalculateTargetPredictionPosition(targetShip, out d, out d2, true);
		Vector3 rhs = Vector3.zero;
		return (a - (this.TurretInstance.FiringLoc.transform.position + rhs)).normalized;
	}

	/// <summary>
	/// Predicts in a single linear step: time = distance / m_ProjSpeed, and predicted position =
	/// position + velocity × time. At 2000 units and speed 400 the time is 5 s, so a target
	/// drifting sideways at 50 relative is led by 250 units. Relative velocity is used only when
	/// our ship has a rigidbody. Without a target, instance or firing point, the method returns
	/// zero and both outputs are 0.
	/// </summary>
	public virtual Vector3 CalculateTargetPredictionPosition(PLShipInfoBase targetShip, out float distToTarget, out float timeToTarget, bool useRelativeVel)
	{
		if (targetShip != null && this.TurretInstance != null && this.TurretInstance.FiringLoc != null)
		{
			distToTarget = (targetShip.GetCurrentSensorPosition() - this.TurretInstance.FiringLoc.transform.position).magnitude;
			timeToTarget = distToTarget / this.m_ProjSpeed;
			Vector3 velocity;
			if (useRelativeVel && base.ShipStats.Ship.ExteriorRigidbody != null)
			{
				velocity = targetShip.ExteriorRigidbody.velocity - base.ShipStats.Ship.ExteriorRigidbody.velocity;
			}
			else
			{
				velocity = targetShip.ExteriorRigidbody.velocity;
			}
			return targetShip.GetCurrentSensorPosition() + velocity * timeToTarget;
		}
		timeToTarget = 0f;
		distToTarget = 0f;
		return Vector3.zero;
	}

	/// <summary>
	/// Ships on team -1 do not track. The same check decides whether unmanned auto-aim turrets
	/// request power in UpdatePowerUsage.
	/// </summary>
	protected virtual bool AutoAimTrackingIsEnabled()
	{
		return base.ShipStats.Ship != null && base.ShipStats.Ship.TeamID != -1;
	}

	protected virtual string GetInfoString()
	{
		return string.Empty;
	}

	/// <summary>
	/// The default accepts a target within the m_AutoAimMinDotPrd cone of the barrel. Overrides can
	/// tighten or widen this.
	/// </summary>
	protected virtual bool AutoAimShouldFireUpon(PLShipInfoBase ship)
	{
		Vector3 from = (ship.GetCurrentSensorPosition() - this.TurretInstance.FiringLoc.transform.position).normalized;
		Vector3 forward = this.TurretInstance.FiringLoc.forward;
		return Vector3.Dot(from, forward) > this.m_AutoAimMinDotPrd;
	}

	/// <summary>
	/// Fires only on the master, only after more than MinFireDelay since the last shot, only while
	/// IsFiring, and only when the charge is above 0.99.
	/// </summary>
	protected virtual void CheckFire()
	{
		if (PhotonNetwork.isMasterClient && Time.time - this.LastFireTime > this.MinFireDelay && this.IsFiring && this.ChargeAmount > 0.99f)
		{
			this.InnerCheckFire();
		}
	}

	/// <summary>
	/// Outside the editor, shots from non-player ships get a random direction offset of length up
	/// to 0.005.
	/// </summary>
	protected virtual void InnerCheckFire()
	{
		Vector3 randomOffset = Vector3.zero;
		if (!base.ShipStats.Ship.GetIsPlayerShip() && !Application.isEditor)
		{
			randomOffset = UnityEngine.Random.onUnitSphere * 0.005f * UnityEngine.Random.Range(0f, 1f);
		}
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(base.ShipStats.Ship.GetCurrentTurretControllerPlayerID(this.TurretID));
		if (playerFromPlayerID != null && playerFromPlayerID.IsBot && playerFromPlayerID.GetAIData() != null && PhotonNetwork.isMasterClient && this.TargetShip != null)
		{
			PLPriorityMetadata_FloatRange priorityMetadata = playerFromPlayerID.GetPriorityMetadata<PLPriorityMetadata_FloatRange>(EAIPriorityListDisplayed.MAN_TURRET, 0);
			Vector3 toTargetNormalized = this.GetToTargetNormalized();
			float num = Vector3.Dot(this.TurretInstance.FiringLoc.forward, toTargetNormalized);
			// A bot fires only when its barrel lines up with the target by more than 0.4 + Data ×
			// 0.01, capped at 0.995. Data 30 gives 0.7, and with no metadata the threshold is 0.9.
			bool flag = num > Mathf.Clamp(0.4f + ((priorityMetadata != null) ? (priorityMetadata.Data * 0.01f) : 0.5f), 0f, 0.995f);
			if (!flag)
			{
				return;
			}
		}
		if (base.SlotType != ESlotType.E_COMP_AUTO_TURRET)
		{
			PLServer.Instance.photonView.RPC("TurretFire", PhotonTargets.All, new object[]
			{
				base.ShipStats.Ship.ShipID,
				this.TurretID,
				PLServer.Instance.ServerProjIDCounter,
				randomOffset
			});
		}
		else
		{
			PLServer.Instance.photonView.RPC("AutoTurretFire", PhotonTargets.All, new object[]
			{
				base.ShipStats.Ship.ShipID,
				this.AutoTurretID,
				PLServer.Instance.ServerProjIDCounter,
				randomOffset
			});
		}
		// The shot carries the current counter value, and the counter is then incremented, so the
		// next shot gets the next ID.
		PLServer instance = PLServer.Instance;
		int serverProjIDCounter = instance.ServerProjIDCounter;
		instance.ServerProjIDCounter = serverProjIDCounter + 1;
		// Each extra burst shot runs as a coroutine on PLServer and takes its own projectile ID
		// when it fires. With a count of 3 and timing 0.15, shots follow at 0.15 s and 0.3 s.
		for (int i = 1; i < this.m_BurstShotCount; i++)
		{
			PLServer.Instance.StartCoroutine(this.LateFire(i * this.m_BurstShotTiming));
		}
	}

	/// <summary>
	/// Repeats the RPC and counter step after the delay. It does not check charge, firing state or
	/// target again.
	/// </summary>
	private IEnumerator LateFire(float inSecondsDelay)
	{
		yield return new WaitForSeconds(inSecondsDelay);
		Vector3 randomOffset = Vector3.zero;
		if (base.ShipStats.Ship != null && !base.ShipStats.Ship.GetIsPlayerShip() && !Application.isEditor)
		{
			randomOffset = UnityEngine.Random.onUnitSphere * 0.005f * UnityEngine.Random.Range(0f, 1f);
		}
		if (base.SlotType != ESlotType.E_COMP_AUTO_TURRET)
		{
			PLServer.Instance.photonView.RPC("TurretFire", PhotonTargets.All, new object[]
			{
				base.ShipStats.Ship.ShipID,
				this.TurretID,
				PLServer.Instance.ServerProjIDCounter,
				randomOffset
			});
		}
		else
		{
			PLServer.Instance.photonView.RPC("AutoTurretFire", PhotonTargets.All, new object[]
			{
				base.ShipStats.Ship.ShipID,
				this.AutoTurretID,
				PLServer.Instance.ServerProjIDCounter,
				randomOffset
			});
		}
		PLServer.Instance.ServerProjIDCounter++;
	}

	/// <summary>
	/// Sends the new IsFiring value to the other clients only. The local value is already set by
	/// the caller.
	/// </summary>
	protected virtual void UpdatedFiringStatus()
	{
		if (base.SlotType != ESlotType.E_COMP_AUTO_TURRET)
		{
			PLServer.Instance.photonView.RPC("UpdateTurretStatus", PhotonTargets.Others, new object[]
			{
				base.ShipStats.Ship.ShipID,
				this.TurretID,
				this.IsFiring
			});
		}
		else
		{
			PLServer.Instance.photonView.RPC("UpdateAutoTurretStatus", PhotonTargets.Others, new object[]
			{
				base.ShipStats.Ship.ShipID,
				this.AutoTurretID,
				this.IsFiring
			});
		}
	}

	/// <summary>
	/// Resets the charge and the shot time, then spawns the projectile with the ship's velocity
	/// plus dir × m_ProjSpeed. Firing forward at 400 from a ship moving at 100 gives 500. Damage is
	/// m_Damage × LevelMultiplier(0.15, 1) × TurretDamageFactor, and collision with our own hull is
	/// ignored.
	/// </summary>
	public virtual void Fire(int inProjID, Vector3 dir)
	{
		this.ChargeAmount = 0f;
		this.LastFireTime = Time.time;
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.TurretInstance.Proj, this.TurretInstance.FiringLoc.transform.position, this.TurretInstance.FiringLoc.transform.rotation);
		gameObject.GetComponent<Rigidbody>().velocity = base.ShipStats.Ship.Exterior.GetComponent<Rigidbody>().velocity + dir * this.m_ProjSpeed;
		gameObject.GetComponent<PLProjectile>().ProjID = inProjID;
		gameObject.GetComponent<PLProjectile>().OwnerShipID = base.ShipStats.Ship.ShipID;
		gameObject.GetComponent<PLProjectile>().TurretID = this.TurretID;
		gameObject.GetComponent<PLProjectile>().Damage = this.m_Damage * base.LevelMultiplier(0.15f, 1f) * base.ShipStats.TurretDamageFactor;
		gameObject.GetComponent<PLProjectile>().MyDamageType = EDamageType.E_PHYSICAL;
		Physics.IgnoreCollision(base.ShipStats.Ship.Exterior.GetComponent<Collider>(), gameObject.GetComponent<Collider>());
		this.CurrentCameraShake += 1f;
		if (this.FireTurretSoundSFX != string.Empty)
		{
			PLMusic.PostEvent(this.FireTurretSoundSFX, this.TurretInstance.gameObject);
		}
		// Firing ends cloaking unless the cloak was activated within the last 2 s.
		if (Time.time - base.ShipStats.Ship.LastCloakingSystemActivatedTime > 2f)
		{
			base.ShipStats.Ship.SetIsCloakingSystemActive(false);
		}
		PLServer.Instance.m_ActiveProjectiles.Add(gameObject.GetComponent<PLProjectile>());
		if (this.TurretInstance != null && this.TurretInstance.GetComponent<Animation>() != null)
		{
			this.TurretInstance.GetComponent<Animation>().Play(this.TurretInstance.FireAnimationName);
		}
	}

	/// <summary>
	/// Switches the local pawn into turret control, with a turret camera for this ID. It does
	/// nothing unless the local pawn is on a ship.
	/// </summary>
	public virtual void Activate()
	{
		PLPawn myLocalPawn = PLNetworkManager.Instance.MyLocalPawn;
		PLShipInfoBase currentShip = (myLocalPawn != null) ? myLocalPawn.CurrentShip : null;
		if (currentShip != null && myLocalPawn != null)
		{
			myLocalPawn.MyController.IsControllingTurret = true;
			if (PLCameraSystem.Instance)
			{
				PLCameraSystem.Instance.ChangeCameraMode(new PLCameraMode_Turret(this.TurretID, base.ShipStats.Ship));
			}
			if (this.TurretInstance.Targeting != null)
			{
				this.TurretInstance.Targeting.SetActive(true);
			}
			PLMusic.PostEvent("play_player_action_weapon_enter", PLNetworkManager.Instance.MyLocalPawn.gameObject);
		}
	}

	/// <summary>
	/// Hides the targeting object if there is one and clears control. If a local pawn exists, it
	/// also returns the camera to the pawn.
	/// </summary>
	public virtual void DeActivate()
	{
		if (this.TurretInstance != null && this.TurretInstance.Targeting != null)
		{
			this.TurretInstance.Targeting.SetActive(false);
		}
		this.ControlEnabled = false;
		if (PLNetworkManager.Instance.MyLocalPawn != null)
		{
			PLNetworkManager.Instance.MyLocalPawn.MyController.IsControllingTurret = false;
			if (PLCameraSystem.Instance)
			{
				PLCameraSystem.Instance.ChangeCameraMode(new PLCameraMode_LocalPawn());
			}
			PLMusic.PostEvent("play_player_action_weapon_exit", PLNetworkManager.Instance.MyLocalPawn.gameObject);
		}
	}

	/// <summary>
	/// The master assigns IDs directly; main turrets always get 0. Clients ask the master for an ID
	/// by RPC and wait for Tick to see it arrive. Preview stats skip ID assignment.
	/// </summary>
	public override void Equip()
	{
		base.Equip();
		if (base.ShipStats.isPreview)
		{
			return;
		}
		if (PhotonNetwork.isMasterClient)
		{
			if (base.SlotType == ESlotType.E_COMP_AUTO_TURRET)
			{
				this.AutoTurretID = this.GetLowestAvailableAutoTurretID();
			}
			else if (this.IsMainTurret)
			{
				this.TurretID = 0;
			}
			else
			{
				this.TurretID = this.GetLowestAvailableRegularTurretID();
			}
		}
		else if (base.SlotType != ESlotType.E_COMP_AUTO_TURRET)
		{
			PLServer.Instance.photonView.RPC("ServerSendTurretID", PhotonTargets.MasterClient, new object[]
			{
				base.ShipStats.Ship.ShipID,
				base.NetID
			});
		}
		else
		{
			PLServer.Instance.photonView.RPC("ServerSendAutoTurretID", PhotonTargets.MasterClient, new object[]
			{
				base.ShipStats.Ship.ShipID,
				base.NetID
			});
		}
	}

	/// <summary>
	/// Scans IDs 1 through 23 and returns the first one no auto turret in the stats is using.
	/// Returns -1 when all 23 are taken.
	/// </summary>
	private int GetLowestAvailableAutoTurretID()
	{
		List<PLShipComponent> componentsOfType = base.ShipStats.GetComponentsOfType(ESlotType.E_COMP_AUTO_TURRET, false);
		for (int i = 1; i < 24; i++)
		{
			bool flag = false;
			foreach (PLShipComponent plshipComponent in componentsOfType)
			{
				PLTurret plturret = plshipComponent as PLTurret;
				if (plturret != null && plturret.AutoTurretID == i)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				return i;
			}
		}
		return -1;
	}

	private int GetLowestAvailableRegularTurretID()
	{
		// Same scan as for auto turrets, over regular turret slots.
		List<PLShipComponent> componentsOfType = base.ShipStats.GetComponentsOfType(ESlotType.E_COMP_TURRET, false);
		for (int i = 1; i < 24; i++)
		{
			bool flag = false;
			foreach (PLShipComponent plshipComponent2 in componentsOfType)
			{
				PLTurret plturret = (PLTurret)plshipComponent2;
				if (plturret != null && plturret.TurretID == i)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// If the local player is operating this turret, control is released by requesting controller
	/// -1, through the master when on a client, and the view leaves turret mode. The IDs are
	/// cleared only when an instance exists, so the next Equip assigns fresh ones.
	/// </summary>
	public override void Unequip()
	{
		base.Unequip();
		if (base.SlotType != ESlotType.E_COMP_AUTO_TURRET && PLServer.Instance != null && PLNetworkManager.Instance.LocalPlayerID != -1 && base.ShipStats.Ship.GetCurrentTurretControllerPlayerID(this.TurretID) == PLNetworkManager.Instance.LocalPlayerID)
		{
			if (!PhotonNetwork.isMasterClient)
			{
				base.ShipStats.Ship.photonView.RPC("RequestTurretControl", PhotonTargets.MasterClient, new object[]
				{
					this.TurretID,
					-1
				});
			}
			else
			{
				base.ShipStats.Ship.RequestTurretControl(this.TurretID, -1);
			}
			this.DeActivate();
		}
		if (this.TurretInstance != null)
		{
			this.TurretID = -1;
			this.AutoTurretID = -1;
			UnityEngine.Object.Destroy(this.TurretInstance.gameObject);
			this.TurretInstance = null;
		}
	}

	/// <summary>
	/// Maps a saved subtype to its turret class and passes level and subtype data through. Any
	/// unlisted value, such as 2, 5 or 12, gives a basic turret.
	/// </summary>
	public static PLShipComponent CreateTurretFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		switch (inSubType)
		{
		default:
			return new PLBasicTurret(inLevel, inSubTypeData);
		case 0:
			return new PLRailgunTurret(inLevel, inSubTypeData);
		case 1:
			return new PLLaserTurret(inLevel, inSubTypeData);
		case 3:
			return new PLSpreadshotTurret(inLevel, inSubTypeData);
		case 4:
			return new PLFocusLaserTurret(inLevel, inSubTypeData);
		case 6:
			return new PLBurstTurret(inLevel, inSubTypeData);
		case 7:
			return new PLCorruptedLaserTurret(inLevel, inSubTypeData);
		case 8:
			return new PLSporeTurret(inLevel, inSubTypeData);
		case 9:
			return new PLLightningTurret(inLevel, inSubTypeData);
		case 10:
			return new PLMissileTurret(inLevel, inSubTypeData);
		case 11:
			return new PLPhaseTurret(inLevel, inSubTypeData);
		case 13:
			return new PLDefenderTurret(inLevel, inSubTypeData);
		case 14:
			return new PLFlamelanceTurret(inLevel, inSubTypeData);
		case 15:
			return new PLBioHazardTurret(inLevel, inSubTypeData);
		}
	}

	public override string GetExtraLineRight()
	{
		// The range is shown rounded to whole units, so 4999.6 becomes "5000 M".
		return base.GetExtraLineRight() + this.TurretRange.ToString("0") + " M";
	}

	public override string GetExtraLineLeft()
	{
		return base.GetExtraLineLeft() + "Range\n";
	}

	/// <summary>
	/// The three labels line up with the three values returned by GetStatLineRight.
	/// </summary>
	public override string GetStatLineLeft()
	{
		return "Damage\nCharge Time\nDmg Type";
	}

	public override string GetStatLineRight()
	{
		float num = this.m_Damage * base.LevelMultiplier(0.15f, 1f) * ((base.ShipStats != null) ? base.ShipStats.TurretDamageFactor : 1f);
		// The charge time shown is FireDelay / TurretChargeFactor, so 4 / 1.25 shows "3.2". With
		// no ShipStats both factors are 1.
		float num2 = this.FireDelay / ((base.ShipStats != null) ? base.ShipStats.TurretChargeFactor : 1f);
		return num.ToString("0") + "\n" + num2.ToString("0.0") + "\n" + this.GetDamageTypeString();
	}

	/// <summary>
	/// Damage divided by the displayed charge time: 100 damage over 3.2 s gives 31.25.
	/// </summary>
	protected virtual float GetDPS()
	{
		float num = this.m_Damage * base.LevelMultiplier(0.15f, 1f) * ((base.ShipStats != null) ? base.ShipStats.TurretDamageFactor : 1f);
		float num2 = this.FireDelay / ((base.ShipStats != null) ? base.ShipStats.TurretChargeFactor : 1f);
		return num / num2;
	}

	/// <summary>
	/// Tells GetToTargetNormalized whether auto-aim and bot checks use the lead direction (true) or
	/// the straight direction.
	/// </summary>
	public virtual bool ApplyLeadingToAutoAimShot()
	{
		return true;
	}

	/// <summary>
	/// Resources path of the prefab that Tick instantiates. Subclasses supply it.
	/// </summary>
	protected virtual string GetTurretPrefabPath()
	{
		return string.Empty;
	}

	/// <summary>
	/// Picks a type from the seed: 0 to 4 to start, then a chain of rare overrides, each using a
	/// fresh roll out of 1361 (for example, 3 in 1361 for type 14). Type 12 becomes a basic turret.
	/// The level is round(r^rarity × 2.51): rarity 2 with r = 0.5 gives 0.63, so level 1.
	/// </summary>
	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand plrand = new PLRand(inSeed);
		int num = plrand.Next() % 5;
		int inLevel = Mathf.RoundToInt(Mathf.Pow((float)plrand.NextDouble(), inRarity) * 2.51f);
		if (plrand.Next() % 1361 < 3)
		{
			num = 14;
		}
		else if (plrand.Next() % 1361 < 7)
		{
			num = 9;
		}
		else if (plrand.Next() % 1361 < 3)
		{
			num = 11;
		}
		else if (plrand.Next() % 1361 < 30)
		{
			num = 12;
		}
		else if (plrand.Next() % 1361 < 30)
		{
			num = 10;
		}
		else if (plrand.Next() % 1361 < 9)
		{
			num = 6;
		}
		switch (num)
		{
		case 0:
			return new PLRailgunTurret(inLevel, 0);
		case 1:
			return new PLLaserTurret(inLevel, 0);
		case 2:
		case 12:
			return new PLBasicTurret(inLevel, 0);
		case 3:
			return new PLSpreadshotTurret(inLevel, 0);
		case 4:
			return new PLFocusLaserTurret(inLevel, 0);
		case 6:
			return new PLBurstTurret(inLevel, 0);
		case 9:
			return new PLLightningTurret(inLevel, 0);
		case 10:
			return new PLMissileTurret(inLevel, 0);
		case 11:
			return new PLPhaseTurret(inLevel, 0);
		case 14:
			return new PLFlamelanceTurret(inLevel, 0);
		default:
			return null;
		}
	}

	/// <summary>
	/// Does nothing without an instance or ammo. Otherwise it spawns the missile at the secondary
	/// firing point and uses one round. With missile damage 100: max damage 100, starting damage
	/// 50, radius 60, lock-on range 12. It resets the lock and reload state just as a manual launch
	/// does.
	/// </summary>
	public void ServerFireMissile(PLTrackerMissile inMissile, int inTargetShipID)
	{
		if (this.TurretInstance != null && inMissile.SubTypeData > 0)
		{
			GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/SpecialObjects/Missiles/" + PLGlobal.Instance.TrackerMissilePrefabNames[inMissile.PrefabID], this.TurretInstance.OptionalSecondaryFiringLoc.transform.position, this.TurretInstance.OptionalSecondaryFiringLoc.transform.rotation, 0);
			gameObject.GetComponent<Rigidbody>().velocity = gameObject.transform.forward * 2f * inMissile.Speed;
			gameObject.GetComponent<PLMissle>().Speed = 40f * inMissile.Speed;
			PLMissle component = gameObject.GetComponent<PLMissle>();
			PLServer instance = PLServer.Instance;
			int serverProjIDCounter = instance.ServerProjIDCounter;
			instance.ServerProjIDCounter = serverProjIDCounter + 1;
			component.ProjID = serverProjIDCounter;
			inMissile.SubTypeData--;
			gameObject.GetComponent<PLMissle>().MaxDamage = inMissile.Damage;
			gameObject.GetComponent<PLMissle>().Damage = inMissile.Damage * 0.5f;
			gameObject.GetComponent<PLMissle>().TargetShipID = inTargetShipID;
			gameObject.GetComponent<PLMissle>().OwnerShipID = base.ShipStats.Ship.ShipID;
			gameObject.GetComponent<PLMissle>().TurretID = this.TurretID;
			gameObject.GetComponent<PLMissle>().TargetShipSystemID = inMissile.TargetedSystemID;
			gameObject.GetComponent<PLMissle>().DmgRadius = inMissile.Damage * 0.6f;
			gameObject.GetComponent<PLMissle>().LockOnRange = gameObject.GetComponent<PLMissle>().DmgRadius * 0.2f;
			gameObject.GetComponent<PLMissle>().TrackingDelay = 0.75f;
			if (Time.time - base.ShipStats.Ship.LastCloakingSystemActivatedTime > 2f)
			{
				base.ShipStats.Ship.SetIsCloakingSystemActive(false);
			}
			this.LastFireMissileTime = Time.time;
			this.LockedOnAmount = 0f;
			this.TargetedMissileLockShip = null;
			this.TargetedMissileLockShipMissle = null;
		}
	}

	/// <summary>
	/// With 3 of 6 rounds left, the first fill is 0.5. Six seconds after a launch with a 12 s
	/// reload, the second fill is 0.5.
	/// </summary>
	public virtual void GetRightUIInfo(out bool shouldShow, out float fillValue, out float fillValue2, out string labelText)
	{
		shouldShow = this.HasTrackingMissileCapability;
		if (shouldShow && base.ShipStats.Ship.SelectedMissileLauncher != null)
		{
			fillValue = Mathf.Clamp01(base.ShipStats.Ship.SelectedMissileLauncher.SubTypeData / (float)base.ShipStats.Ship.SelectedMissileLauncher.AmmoCapacity);
			fillValue2 = Mathf.Clamp01((Time.time - this.LastFireMissileTime) / this.TrackerMissileReloadTime);
			labelText = base.ShipStats.Ship.SelectedMissileLauncher.Name.ToUpper();
			return;
		}
		fillValue = 0f;
		fillValue2 = 0f;
		labelText = string.Empty;
	}

	/// <summary>
	/// Checks in order: a full charge requests nothing; an operator requests the weapons system's
	/// health ratio; tracking auto-aim requests AutoAimPowerUsageRequest times that ratio; anything
	/// else requests nothing.
	/// </summary>
	protected virtual void UpdatePowerUsage(PLPlayer currentOperator)
	{
		if (this.ChargeAmount >= 1f)
		{
			this.m_RequestPowerUsage_Percent = 0f;
			this.IsPowerActive = false;
			return;
		}
		if (currentOperator != null)
		{
			this.m_RequestPowerUsage_Percent = base.ShipStats.Ship.WeaponsSystem.GetHealthRatio();
			this.IsPowerActive = true;
			return;
		}
		if (this.AutoAimEnabled && this.AutoAimTrackingIsEnabled())
		{
			this.m_RequestPowerUsage_Percent = this.AutoAimPowerUsageRequest * base.ShipStats.Ship.WeaponsSystem.GetHealthRatio();
			this.IsPowerActive = true;
			return;
		}
		this.m_RequestPowerUsage_Percent = 0f;
		this.IsPowerActive = false;
	}

	/// <summary>
	/// Veto hook checked by both the manual fire path and the auto-aim fire path.
	/// </summary>
	protected virtual bool IsCurrentlyAbleToFire()
	{
		return true;
	}

	/// <summary>
	/// Extra veto used only by auto-aim.
	/// </summary>
	protected virtual bool ShouldAIFire()
	{
		return true;
	}

	/// <summary>
	/// True only on the client whose local player is operating this regular turret. It is
	/// recomputed each tick.
	/// </summary>
	public bool ControlEnabled;

	public bool IsFiring;

	/// <summary>
	/// Base seconds for a full charge, before the power fraction, the charge factor and the 1.3
	/// multiplier in Tick.
	/// </summary>
	protected float FireDelay;

	protected float LastFireTime;

	/// <summary>
	/// The rotation the aim joint moves toward. It is sent to other clients and snapped to or
	/// slerped to each tick.
	/// </summary>
	public Quaternion targetWorldRot;

	public Vector3 targetLocalRotEuler;

	private float LastTransformUpdateTime;

	/// <summary>
	/// Yaw limits, applied to Euler y.
	/// </summary>
	public float minimumX;

	public float maximumX;

	/// <summary>
	/// Pitch limits, applied to Euler x.
	/// </summary>
	public float minimumY;

	public float maximumY;

	/// <summary>
	/// Accumulated local yaw (X) and pitch (Y) for the non-smoothed mouse path.
	/// </summary>
	private float rotationLocalX;

	private float rotationLocalY;

	/// <summary>
	/// Multiplier on the weapons health ratio for unmanned auto-aim power requests.
	/// </summary>
	protected float AutoAimPowerUsageRequest;

	public float ViewSpeed;

	private Quaternion lastRot;

	public float m_Damage;

	public PLTurretInstance TurretInstance;

	/// <summary>
	/// -1 means no ID, 0 means the main turret, and 1 to 23 are regular mount slots.
	/// </summary>
	public int TurretID = -1;

	/// <summary>
	/// -1 means no ID. Valid values run from 1 to 23 and index AutoTurretPoints at ID minus 1.
	/// </summary>
	public int AutoTurretID = -1;

	/// <summary>
	/// Last time the auto-aim fire decision ran, used for its 0.2 s spacing.
	/// </summary>
	private float TurretFixedUpdateLastTime;

	protected bool AutoAimEnabled;

	/// <summary>
	/// This tick's raw look input, with joystick axes weighted ×10.
	/// </summary>
	public float viewXLerp;

	public float viewYLerp;

	protected float CurrentCameraShake;

	/// <summary>
	/// Smoothed random shake amount and direction, driven by CurrentCameraShake.
	/// </summary>
	public float fastLerpCameraShake;

	public Vector3 fastLerpCameraShakeRot;

	/// <summary>
	/// Charge fraction from 0 to 1. It fills in Tick and empties in Fire.
	/// </summary>
	public float ChargeAmount;

	/// <summary>
	/// Projectile speed. It is used for projectile velocity and for the lead-time prediction.
	/// </summary>
	protected float m_ProjSpeed;

	private Quaternion lastWorldRot;

	/// <summary>
	/// Least number of seconds between shots in CheckFire, whatever the charge.
	/// </summary>
	protected float MinFireDelay = 0.1f;

	/// <summary>
	/// Makes Equip assign ID 0 and makes Tick mount the instance on MainTurretPoint.
	/// </summary>
	protected bool IsMainTurret;

	/// <summary>
	/// Seconds between missile launches, for both manual locks and bot or drone launches.
	/// </summary>
	public float TrackerMissileReloadTime = 12f;

	/// <summary>
	/// Per-second slerp rate used when this client is not the operator.
	/// </summary>
	protected float TurretRotationLerpSpeed = 2f;

	/// <summary>
	/// Range limit for lock candidates. Auto-aim uses a fifth of this as its target distance limit.
	/// </summary>
	protected float TurretRange;

	/// <summary>
	/// Dot-product threshold for auto-aim firing, against both ships and mines.
	/// </summary>
	protected float m_AutoAimMinDotPrd;

	/// <summary>
	/// Current auto-aim target. It is used by tracking, the fire decision, lead calculation and bot
	/// launches.
	/// </summary>
	protected PLShipInfoBase TargetShip;

	/// <summary>
	/// Shots per fire decision. Values above 1 schedule delayed extra shots.
	/// </summary>
	protected int m_BurstShotCount;

	/// <summary>
	/// Seconds between burst shots.
	/// </summary>
	protected float m_BurstShotTiming;

	public Quaternion RotDiffAvg;

	/// <summary>
	/// Sound event posted on each Fire. An empty string means no sound.
	/// </summary>
	protected string FireTurretSoundSFX;

	private bool TurretMovementSFXIsPlaying;

	private Quaternion LastShipRotLocal;

	/// <summary>
	/// Per-frame rotation deltas of the hull and the turret base, updated in LateUpdate.
	/// </summary>
	public Quaternion RotShipDeltaLocal;

	private Quaternion LastTurretRotLocal;

	public Quaternion RotTurretDeltaLocal;

	/// <summary>
	/// Ship being locked for a manual missile launch, or null when no lock is building.
	/// </summary>
	public PLShipInfoBase TargetedMissileLockShip;

	public PLTrackerMissile TargetedMissileLockShipMissle;

	/// <summary>
	/// Lock progress. A manual launch happens once this passes 1.
	/// </summary>
	public float LockedOnAmount;

	/// <summary>
	/// Time of the last missile launch, which starts the reload wait.
	/// </summary>
	public float LastFireMissileTime;

	/// <summary>
	/// Time of the last automatic launch attempt, used for its 0.5 s spacing.
	/// </summary>
	public float LastAttemptFireMissileTime;

	protected bool HasTrackingMissileCapability;

	/// <summary>
	/// IDs of every ship this turret has auto-targeted, each recorded once.
	/// </summary>
	public List<int> ShipsIDsTargeted = new List<int>();
}
