/*
 * Runs a networked player-character component on Unity and Photon. It syncs identity and state
 * flags through the Photon stream, and sends unreliable position and rotation updates that are
 * throttled by movement and random keepalives. Each frame, Update applies environment hazards
 * (radiation, oxygen, temperature, acid, lava), status effects, health and armor, animation
 * parameters, jetpack visuals and camera smoothing. Damage arrives through the PunRPC Take*Damage
 * methods, which feed the screen-effect values that Update then eases back toward rest. Health
 * reaching zero leads to OnDeath, then NetworkDestroy on every client, then destruction of the
 * object by its owner.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Photon;
using RootMotion.FinalIK;
using UnityEngine.Rendering;
using UnityEngine.XR;

public class PLPawn : PLPawnBase
{
	/// <summary>
	/// Applies VR hand and head poses only when their server timestamp is strictly newer than the
	/// last one applied, so reordered or duplicate packets are dropped. The stored timestamp starts
	/// at 0, so updates stamped 0 or below are never applied.
	/// </summary>
	public void VRNetUpdate(Vector3 left, Vector3 right, Vector3 head, Quaternion leftRot, Quaternion rightRot, Quaternion headRot, int serverMs)
	{
		if (this.LastestVRUpdateServerMs < serverMs)
		{
			this.LastestVRUpdateServerMs = serverMs;
			this.NetVRLeftHandPos = left;
			this.NetVRRightHandPos = right;
			this.NetVRHeadPos = head;
			this.NetVRHeadRot = headRot;
			this.NetVRLeftHandRot = leftRot;
			this.NetVRRightHandRot = rightRot;
			this.LastVRNetUpdateTime = Time.time;
		}
	}

	public float GetTimeOffGround()
	{
		return this.TimeOffGround;
	}

	public bool GetExosuitIsActive()
	{
		return this.ExosuitIsActive;
	}

	public bool IsSprinting
	{
		get
		{
			return this.m_IsSprinting;
		}
		set
		{
			this.m_IsSprinting = value;
		}
	}

	/// <summary>
	/// Sets up the pawn once: it registers the pawn globally, keeps it across scene loads, makes
	/// all child rigidbodies kinematic so the ragdoll stays inert, and snapshots the head
	/// materials, emissive colours and animator that later code restores or compares against.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		// Saturation at 1 and exposure boost at 2 are the starting points that Update eases toward
		// 1 and 0.
		this.LerpedSaturationAmount = 1f;
		this.LerpedExposureBoost = 2f;
		// A time of -10 makes "time since the last VR update" start large, as if no VR data had
		// arrived yet.
		this.LastVRNetUpdateTime = -10f;
		PLGameStatic.Instance.AllPawns.Add(this);
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		// Resets LastFramePosition, so the first LateUpdate does not see a jump from the origin as
		// movement.
		this.OnTeleport();
		this.OriginalCameraLocalPosition = this.PawnCamera.transform.localPosition;
		this.LocalCameraOffsetForAnimation = Vector3.forward * 0.2f;
		this.InvisibleShadowCasterMat = Resources.Load("InvisibleShadowCaster") as Material;
		this.RagdollRigidbodies = base.GetComponentsInChildren<Rigidbody>(true);
		foreach (Rigidbody ragdollBody in this.RagdollRigidbodies)
		{
			ragdollBody.isKinematic = true;
		}
		// The head emissive colours are stored in one flat array, in renderer order and then
		// material order. With two renderers holding 2 and 3 materials, the array has 5 entries,
		// and the second renderer's first material sits at index 2.
		this.OriginalHeadMats = new Material[this.HeadRenderers.Length];
		int headMaterialCount = 0;
		foreach (Renderer headRenderer in this.HeadRenderers)
		{
			headMaterialCount += headRenderer.materials.Length;
		}
		if (this.MyAnim != null)
		{
			this.DefaultAnimatorController = this.MyAnim.runtimeAnimatorController;
			this.currentAnimatorController = this.DefaultAnimatorController;
		}
		this.HeadMaterialEmissiveColorsOriginal = new Color[headMaterialCount];
		int colorIndex = 0;
		foreach (Renderer headRenderer in this.HeadRenderers)
		{
			foreach (Material headMaterial in headRenderer.materials)
			{
				// Materials without an emission property get black, so every index stays filled
				// and the flat indexing stays aligned.
				if (headMaterial.HasProperty("_EmissionColor"))
				{
					this.HeadMaterialEmissiveColorsOriginal[colorIndex] = headMaterial.GetColor("_EmissionColor");
				}
				else
				{
					this.HeadMaterialEmissiveColorsOriginal[colorIndex] = Color.black;
				}
				colorIndex++;
			}
		}
		for (int i = 0; i < this.HeadRenderers.Length; i++)
		{
			this.OriginalHeadMats[i] = this.HeadRenderers[i].material;
		}
		if (this.PawnLightMeshRenderer != null)
		{
			base.AddCustomLightingMaterial(this.PawnLightMeshRenderer);
		}
		this.SetupAnimator();
		this.PawnLightLensFlare_Light = this.PawnLightLensFlare.GetComponent<Light>();
	}

	protected virtual void SetupAnimator()
	{
	}

	/// <summary>
	/// Returns the sub-hub of the player's current location, or -1 when there is no player or no
	/// location. Update uses this to limit teammate effects to pawns in the same sub-hub.
	/// </summary>
	public int GetSubHub()
	{
		if (this.MyPlayer != null && this.MyPlayer.MyCurrentTLI != null)
		{
			return this.MyPlayer.MyCurrentTLI.SubHubID;
		}
		return -1;
	}

	/// <summary>
	/// Measures the target against the pawn's vertical axis through a point below the transform.
	/// That point sits half the controller height plus its radius down along the pawn's up vector.
	/// With height 2 and radius 0.5 it is 1.5 units below. Without a controller, both outputs are
	/// zero.
	/// </summary>
	public void GetDistAndDirToTargetPos(Vector3 inTargetPos, out Vector3 outDir, out float outDist)
	{
		if (this.MyCharacterController != null)
		{
			Vector3 basePos = base.transform.position - (this.MyCharacterController.height * 0.5f + this.MyCharacterController.radius) * base.transform.up;
			outDir = PLGlobal.GetDirPointToLine(basePos, base.transform.up, inTargetPos);
			outDist = PLGlobal.GetDistPointToLine(basePos, base.transform.up, inTargetPos);
			return;
		}
		outDir = Vector3.zero;
		outDist = 0f;
		UnityEngine.Debug.Log("error: MyCharacterController is null!");
	}

	/// <summary>
	/// Whenever the ID matches the local player's, this pawn becomes the manager's local pawn. This
	/// includes IDs that arrive from the network stream.
	/// </summary>
	public void SetPlayerID(int inID)
	{
		this.PlayerID = inID;
		if (this.PlayerID == PLNetworkManager.Instance.LocalPlayerID)
		{
			PLNetworkManager.Instance.MyLocalPawn = this;
		}
	}

	private void OnPhotonInitialize()
	{
		this.SetupAnimator();
	}

	/// <summary>
	/// Writes and reads must keep the same six values in the same order: player ID, sprinting,
	/// jetpack visuals, exosuit, dead, and can-be-revived. The writer always sends a sixth value,
	/// false when there is no player, so the reader never falls out of step.
	/// </summary>
	protected override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
		try
		{
			if (stream.isWriting)
			{
				stream.SendNext(this.PlayerID);
				stream.SendNext(this.m_IsSprinting);
				stream.SendNext(this.ShowJetpackVisuals);
				stream.SendNext(this.ExosuitIsActive);
				stream.SendNext(this.IsDead);
				if (base.GetPlayer() != null)
				{
					stream.SendNext(base.GetPlayer().CanBeRevived);
				}
				else
				{
					stream.SendNext(false);
				}
			}
			else
			{
				this.SetPlayerID((int)stream.ReceiveNext());
				this.m_IsSprinting = (bool)stream.ReceiveNext();
				this.ShowJetpackVisuals = (bool)stream.ReceiveNext();
				this.ExosuitIsActive = (bool)stream.ReceiveNext();
				this.IsDead = (bool)stream.ReceiveNext();
				bool canBeRevived = (bool)stream.ReceiveNext();
				if (base.GetPlayer() != null)
				{
					// The received revive flag is dropped when this client has no player object
					// for the pawn yet.
					base.GetPlayer().CanBeRevived = canBeRevived;
				}
			}
			// Only reached when every value was read. A cast failure skips this line, leaving
			// RecievedUpdate unchanged.
			this.RecievedUpdate = true;
		}
		catch (InvalidCastException)
		{
		}
	}

	public int GetTeamID()
	{
		return this.TeamID;
	}

	public override string GetName()
	{
		if (this.MyPlayer != null)
		{
			return this.MyPlayer.GetPlayerName(false);
		}
		return string.Empty;
	}

	/// <summary>
	/// The exterior view counts as active when the pawn is dead or the camera mode is exactly
	/// PLCameraMode_Scripted. Subclasses of that mode do not match this exact type test.
	/// </summary>
	public bool ExteriorViewActive()
	{
		return base.IsDead || (PLCameraSystem.Instance.CurrentCameraMode != null && PLCameraSystem.Instance.CurrentCameraMode.GetType() == typeof(PLCameraMode_Scripted));
	}

	/// <summary>
	/// For the viewed pawn in first person, head renderers cast shadows only, so the head does not
	/// block the camera but still casts a shadow. In every other case the head renders normally.
	/// </summary>
	private void UpdateClothingMaterial()
	{
		if (this == PLNetworkManager.Instance.ViewedPawn && PLNetworkManager.Instance != null && !this.ExteriorViewActive())
		{
			foreach (Renderer headRenderer in this.HeadRenderers)
			{
				headRenderer.shadowCastingMode = ShadowCastingMode.ShadowsOnly;
			}
		}
		else
		{
			foreach (Renderer headRenderer in this.HeadRenderers)
			{
				headRenderer.shadowCastingMode = ShadowCastingMode.On;
			}
		}
		foreach (Renderer headRenderer in this.HeadRenderers)
		{
			headRenderer.gameObject.layer = base.gameObject.layer;
		}
	}

	/// <summary>
	/// Frame-to-frame movement is sampled in LateUpdate, after movement has run. SendNetUpdate and
	/// the accuracy rating in Update read PositionDelta.
	/// </summary>
	protected override void LateUpdate()
	{
		this.PositionDelta = base.transform.position - this.LastFramePosition;
		this.LastFramePosition = base.transform.position;
		if (this.HorizontalMouseLook != null)
		{
			this.ForwardDelta = this.HorizontalMouseLook.transform.forward - this.LastFrameForward;
			this.LastFrameForward = this.HorizontalMouseLook.transform.forward;
		}
	}

	/// <summary>
	/// Lifesteal heals 10% of the damage dealt per unit of strength, and each lifesteal effect adds
	/// its share. For example, 50 damage with strength 2 heals 10, capped at MaxHealth.
	/// </summary>
	public override void OnSuccessfulDamageToEnemy(PLCombatTarget enemy, float amt)
	{
		base.OnSuccessfulDamageToEnemy(enemy, amt);
		foreach (PawnStatusEffect pawnStatusEffect in this.MyStatusEffects)
		{
			if (pawnStatusEffect != null)
			{
				EPawnStatusEffectType type = pawnStatusEffect.Type;
				if (type == EPawnStatusEffectType.LIFESTEAL)
				{
					base.Health += amt * 0.1f * pawnStatusEffect.Strength;
					base.Health = Mathf.Clamp(base.Health, 0f, base.MaxHealth);
				}
			}
		}
	}

	/// <summary>
	/// A revive only works while the pawn is dead and the player's revive flag is set. The flag is
	/// cleared here, so each death allows one revive. The pawn returns with a quarter of MaxHealth,
	/// so 25 of 100.
	/// </summary>
	[PunRPC]
	public void Revive(int playerIDThatRevivedYou)
	{
		if (PLServer.Instance != null && base.GetPlayer() != null)
		{
			PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(playerIDThatRevivedYou);
			if (base.IsDead && base.GetPlayer().CanBeRevived)
			{
				base.GetPlayer().CanBeRevived = false;
				this.IsDead = false;
				base.Health = base.MaxHealth * 0.25f;
				this.MyPlayer.SetPawn(this);
				if (base.GetPlayer() == PLNetworkManager.Instance.LocalPlayer)
				{
					PLNetworkManager.Instance.MyLocalPawn = this;
					PLNetworkManager.Instance.MainMenu.CloseAllActiveMenus();
					if (playerFromPlayerID != null)
					{
						string formattedResultFromInputString = PLReadableStringManager.Instance.GetFormattedResultFromInputString(playerFromPlayerID.GetPlayerName(false));
						PLServer.Instance.AddCrewWarning(formattedResultFromInputString + " revived you!", Color.green, 0, "CRW");
					}
				}
			}
		}
	}

	[PunRPC]
	public override void TakeDamage(float inDmg, bool combat, int attackerCombatTargetID)
	{
		if (base.GetPlayer() != null && base.GetPlayer().IsGodModeActive)
		{
			return;
		}
		if (this.IsDead)
		{
			return;
		}
		// Pain sounds need a hit above 5 and a pawn the local listener should hear. Pawn types
		// other than the three listed stay silent.
		if (inDmg > 5f && this.ShouldPlaySound)
		{
			switch (this.PawnType)
			{
			case EPawnType.E_CREWMAN:
				if (this.CurrentGender_IsMale)
				{
					PLMusic.PostEvent("play_sx_player_emote_takedamage", base.gameObject);
				}
				else
				{
					PLMusic.PostEvent("play_sx_player_emote_takedamage_f", base.gameObject);
				}
				break;
			case EPawnType.E_METAL_BANDIT:
			case EPawnType.E_HEAVY_METAL_BANDIT:
				PLMusic.PostEvent("play_sx_npc_metalbandit_takedamage", base.gameObject);
				break;
			}
		}
		// Class 3 takes 10% less damage per point of talent 25. For example, 3 points turn 20
		// damage into 14 before the base class applies it.
		if (base.GetPlayer() != null && base.GetPlayer().GetClassID() == 3)
		{
			inDmg *= 1f - base.GetPlayer().Talents[25] * 0.1f;
		}
		base.TakeDamage(inDmg, combat, attackerCombatTargetID);
		// The vignette grows by a fifth of the reduced damage and is capped at 5. A 14-damage hit
		// adds 2.8.
		this.LerpedVignetteAmount += inDmg * 0.2f;
		this.LerpedVignetteAmount = Mathf.Clamp(this.LerpedVignetteAmount, 0f, 5f);
		this.LerpedVignetteSize = 1f;
		this.LerpedVignetteColor = new Color(0.75f, 0f, 0f, 0.75f);
	}

	[PunRPC]
	public override void TakeOxygenDamage(float inDmg)
	{
		if (base.GetPlayer() != null && base.GetPlayer().IsGodModeActive)
		{
			return;
		}
		if (this.IsDead)
		{
			return;
		}
		base.Health -= inDmg;
		base.Health = Mathf.Clamp(base.Health, 0f, base.MaxHealth);
		base.LastDamageTakenTime = Time.time;
		base.LastHit_PlayerID = -1;
		base.LastHit_CombatTargetID = -1;
		base.LastHit_String = "No Oxygen";
		// Fully desaturates the view. Update eases saturation back toward 1 at 0.1 per second.
		this.LerpedSaturationAmount = 0f;
		this.LerpedVignetteAmount += inDmg * 0.1f;
		this.LerpedVignetteAmount = Mathf.Clamp(this.LerpedVignetteAmount, 0f, 5f);
		this.LerpedVignetteSize = 1f;
		this.LerpedVignetteColor = new Color(0.75f, 0f, 0f, 0.75f);
		if (base.Health <= 0f)
		{
			this.OnDeath();
		}
	}

	[PunRPC]
	public override void TakeFireDamage(float inDmg)
	{
		if (base.GetPlayer() != null && base.GetPlayer().IsGodModeActive)
		{
			return;
		}
		if (this.IsDead)
		{
			return;
		}
		// Race 1 takes triple fire damage. Each EMERGENCY effect then subtracts 10 per unit of
		// strength. For example, 5 raw damage becomes 15, and strength 1 brings it down to 5.
		if (base.GetPlayer() != null && base.GetPlayer().RaceID == 1)
		{
			inDmg *= 3f;
		}
		foreach (PawnStatusEffect pawnStatusEffect in this.MyStatusEffects)
		{
			if (pawnStatusEffect != null)
			{
				EPawnStatusEffectType type = pawnStatusEffect.Type;
				if (type == EPawnStatusEffectType.EMERGENCY)
				{
					inDmg -= 10f * pawnStatusEffect.Strength;
				}
			}
		}
		// Fully absorbed fire leaves health and screen effects untouched. The hit is still
		// recorded as "Fire", and the death check still runs.
		if (inDmg > 0f)
		{
			base.Health -= inDmg;
			base.Health = Mathf.Clamp(base.Health, 0f, base.MaxHealth);
			base.LastDamageTakenTime = Time.time;
			// Unlike the other damage types, fire adds its full damage to the vignette, so 5 or
			// more saturates it at once.
			this.LerpedVignetteAmount += inDmg;
			this.LerpedVignetteAmount = Mathf.Clamp(this.LerpedVignetteAmount, 0f, 5f);
			this.LerpedVignetteSize = 1f;
			this.LerpedVignetteColor = new Color(0.75f, 0f, 0f, 0.75f);
		}
		base.LastHit_PlayerID = -1;
		base.LastHit_CombatTargetID = -1;
		base.LastHit_String = "Fire";
		if (base.Health <= 0f)
		{
			this.OnDeath();
		}
	}

	[PunRPC]
	public override void TakeRadiationDamage(float inDmg)
	{
		if (base.GetPlayer() != null && base.GetPlayer().IsGodModeActive)
		{
			return;
		}
		if (this.IsDead)
		{
			return;
		}
		// Each point of talent 40 cuts radiation damage by 8%. With 5 points the factor is 0.6.
		// Saturation and vignette use the unreduced value.
		float talentFactor = 1f;
		if (base.GetPlayer() != null)
		{
			talentFactor = 1f - base.GetPlayer().Talents[40] * 0.08f;
		}
		base.Health -= inDmg * talentFactor;
		base.Health = Mathf.Clamp(base.Health, 0f, base.MaxHealth);
		base.LastDamageTakenTime = Time.time;
		this.LerpedSaturationAmount -= 0.05f * inDmg;
		this.LerpedSaturationAmount = Mathf.Clamp01(this.LerpedSaturationAmount);
		this.LerpedVignetteAmount += inDmg * 0.1f;
		this.LerpedVignetteAmount = Mathf.Clamp(this.LerpedVignetteAmount, 0f, 5f);
		this.LerpedVignetteSize = 1f;
		this.LerpedVignetteColor = new Color(0.75f, 0f, 0f, 0.75f);
		base.LastHit_PlayerID = -1;
		base.LastHit_CombatTargetID = -1;
		base.LastHit_String = "Radiation";
		if (base.Health <= 0f)
		{
			this.OnDeath();
		}
	}

	[PunRPC]
	public override void TakeBoltDamage(float inDmg, int inBoltID, int pawnBaseID, bool isHeadshot)
	{
		if (base.GetPlayer() != null && base.GetPlayer().IsGodModeActive)
		{
			return;
		}
		base.TakeBoltDamage(inDmg, inBoltID, pawnBaseID, isHeadshot);
	}

	/// <summary>
	/// Only the local pawn draws its active item's GUI, so remote pawns never draw over the local
	/// screen.
	/// </summary>
	private void OnGUI()
	{
		if (PLNetworkManager.Instance != null && this == PLNetworkManager.Instance.MyLocalPawn && this.MyPlayer != null && this.MyPlayer.MyInventory != null && this.MyPlayer.MyInventory.ActiveItem != null)
		{
			this.MyPlayer.MyInventory.ActiveItem.DrawGUI();
		}
	}

	/// <summary>
	/// Takes the controller's centre in world space and drops half its height along world Y, not
	/// along the pawn's up axis.
	/// </summary>
	public Vector3 GetFloorPos()
	{
		return base.transform.TransformPoint(this.MyCharacterController.center) - new Vector3(0f, this.MyCharacterController.height * 0.5f, 0f);
	}

	/// <summary>
	/// Returns one of two fixed layer masks, chosen by whether the player is on a planet.
	/// </summary>
	public int GetCurrentRaycastCollisionMask()
	{
		if (base.GetPlayer() != null && base.GetPlayer().OnPlanet)
		{
			return -2147482624;
		}
		return 2048;
	}

	/// <summary>
	/// Sends this pawn's pose to other clients. Sends are skipped when nothing has changed much,
	/// except for random keepalives.
	/// </summary>
	protected override void SendNetUpdate()
	{
		// The default rotation is built from the mouse-look angles: negated vertical angle as
		// pitch, horizontal angle as yaw.
		Quaternion netRot = Quaternion.Euler(-this.VerticalMouseLook.RotationY, this.HorizontalMouseLook.RotationX, 0f);
		if (base.GetPlayer() != null)
		{
			if (XRSettings.enabled && base.GetPlayer() == PLNetworkManager.Instance.LocalPlayer)
			{
				// The local VR player's pitch and yaw are read from the actual transforms, because
				// the headset drives them rather than the mouse-look angles.
				netRot = Quaternion.Euler(new Vector3(this.VerticalMouseLook.transform.eulerAngles.x, this.HorizontalMouseLook.transform.eulerAngles.y, 0f));
			}
			else if (base.GetPlayer().IsBot)
			{
				// Bots send mouse-look pitch with transform yaw. NetworkUpdate decodes this on the
				// receiving side.
				netRot = Quaternion.Euler(new Vector3(-this.VerticalMouseLook.RotationY, this.HorizontalMouseLook.transform.eulerAngles.y, 0f));
			}
		}
		// Extrapolates 0.1 s ahead from this frame's velocity. Moving 0.05 units in a 0.0167 s
		// frame is 3 units/s, so 0.3 units is added.
		Vector3 netPos = base.transform.position + 0.1f * this.PositionDelta / Time.deltaTime;
		if (XRSettings.enabled && base.GetPlayer() == PLNetworkManager.Instance.LocalPlayer && !PLStarmap.Instance.IsActive)
		{
			float sqrMagnitude = (PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0].transform.position - base.transform.position).sqrMagnitude;
			// When the headset camera is within 5 units (squared 25), its horizontal position is
			// sent with the pawn's height, so room-scale walking shows to others.
			if (sqrMagnitude < 25f)
			{
				netPos = PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0].transform.position;
				netPos = new Vector3(netPos.x, base.transform.position.y, netPos.z);
			}
		}
		// Sends if smoothed movement is fast, rotation turned more than 2°, the pose drifted more
		// than about 0.71 units (squared 0.5) from the last send, or on a 2-in-16 (12.5%) random
		// chance per call as a keepalive.
		if (PLServer.Instance != null && (this.DeltaPositionSmoothFast.sqrMagnitude > 0.1f || Quaternion.Angle(this.LastSentNetRot, netRot) > 2f || UnityEngine.Random.Range(0, 16) < 2 || Vector3.SqrMagnitude(this.LastSentNetPos - netPos) > 0.5f))
		{
			this.LastSentNetPos = netPos;
			this.LastSentNetRot = netRot;
			PLServer.Instance.SendUnreliablePawnBasePositionUpdateToOthers(base.CombatTargetID, this.LastSentNetPos, this.LastSentNetRot);
		}
	}

	public override void NetworkUpdate(Vector3 inPos, Quaternion inRot)
	{
		base.NetworkUpdate(inPos, inRot);
		// Reverses the bot encoding from SendNetUpdate, storing negated pitch and yaw on the
		// controller so remote bots keep their aim.
		if (base.GetPlayer() != null && base.GetPlayer().IsBot && this.MyController != null)
		{
			this.MyController.StoredYRot = -inRot.eulerAngles.x;
			this.MyController.StoredXRot = inRot.eulerAngles.y;
		}
	}

	protected override void SetupTargetRot()
	{
	}

	/// <summary>
	/// Returns the shortest angle from b to a in degrees, with a sign. For a=10 and b=350, the
	/// difference is -340, which wraps to 20 with sign +1, giving +20. For a=350 and b=10, it gives
	/// -20. Euler angles are in 0–360, so a-b stays inside the ±360 ranges tested.
	/// </summary>
	private float SignedAngleDiff(float a, float b)
	{
		float wrappedDiff = Mathf.Abs(a - b) % 360f;
		float angle = (wrappedDiff > 180f) ? (360f - wrappedDiff) : wrappedDiff;
		int sign = ((a - b >= 0f) && (a - b <= 180f)) || ((a - b <= -180f) && (a - b >= -360f)) ? 1 : -1;
		angle *= sign;
		return angle;
	}

	/// <summary>
	/// Keeps the visual body matched to the player. It swaps the custom pawn on a gender change,
	/// picks the skinned mesh from exosuit, gender and faction, and picks the gendered default
	/// animator.
	/// </summary>
	private void UpdateCustomPawn()
	{
		// Also runs when no custom pawn has been chosen yet. The previous one is disabled before
		// switching so only one stays active.
		if (this.CurrentGender_IsMale != this.MyPlayer.Gender_IsMale || this.CustomPawn == null)
		{
			this.CurrentGender_IsMale = this.MyPlayer.Gender_IsMale;
			if (this.CustomPawn != null)
			{
				this.CustomPawn.DisableCustomPawn();
			}
			if (this.CurrentGender_IsMale)
			{
				this.CustomPawn = this.CustomPawnMale;
			}
			else
			{
				this.CustomPawn = this.CustomPawnFemale;
			}
		}
		if (this.HumanMale_Anims != null)
		{
			bool isMale = false;
			if (base.GetPlayer() != null && base.GetPlayer().Gender_IsMale)
			{
				isMale = true;
			}
			// The exosuit mesh overrides everything else. Otherwise faction 2, 1 and 3 each select
			// their own mesh, and every other faction falls back to the CU mesh.
			if (this.GetExosuitIsActive())
			{
				if (this.MySkinnedMeshRenderer.sharedMesh != this.Exosuit_SkinnedMesh)
				{
					this.MySkinnedMeshRenderer.sharedMesh = this.Exosuit_SkinnedMesh;
				}
			}
			else if (isMale)
			{
				if (base.GetPlayer().FactionID == 2)
				{
					if (this.MySkinnedMeshRenderer.sharedMesh != this.HumanMaleWD_SkinnedMesh)
					{
						this.MySkinnedMeshRenderer.sharedMesh = this.HumanMaleWD_SkinnedMesh;
					}
				}
				else if (base.GetPlayer().FactionID == 1 && this.HumanMaleCivilian_SkinnedMesh.Length != 0)
				{
					if (this.MySkinnedMeshRenderer.sharedMesh != this.HumanMaleCivilian_SkinnedMesh[0])
					{
						this.MySkinnedMeshRenderer.sharedMesh = this.HumanMaleCivilian_SkinnedMesh[0];
					}
				}
				else if (base.GetPlayer().FactionID == 3)
				{
					if (this.MySkinnedMeshRenderer.sharedMesh != this.HumanMaleFB_SkinnedMesh)
					{
						this.MySkinnedMeshRenderer.sharedMesh = this.HumanMaleFB_SkinnedMesh;
					}
				}
				else if (this.MySkinnedMeshRenderer.sharedMesh != this.HumanMaleCU_SkinnedMesh)
				{
					this.MySkinnedMeshRenderer.sharedMesh = this.HumanMaleCU_SkinnedMesh;
				}
			}
			else if (base.GetPlayer().FactionID == 2)
			{
				if (this.MySkinnedMeshRenderer.sharedMesh != this.HumanFemaleWD_SkinnedMesh)
				{
					this.MySkinnedMeshRenderer.sharedMesh = this.HumanFemaleWD_SkinnedMesh;
				}
			}
			else if (base.GetPlayer().FactionID == 1 && this.HumanFemaleCivilian_SkinnedMesh.Length != 0)
			{
				if (this.MySkinnedMeshRenderer.sharedMesh != this.HumanFemaleCivilian_SkinnedMesh[0])
				{
					this.MySkinnedMeshRenderer.sharedMesh = this.HumanFemaleCivilian_SkinnedMesh[0];
				}
			}
			else if (base.GetPlayer().FactionID == 3)
			{
				if (this.MySkinnedMeshRenderer.sharedMesh != this.HumanFemaleFB_SkinnedMesh)
				{
					this.MySkinnedMeshRenderer.sharedMesh = this.HumanFemaleFB_SkinnedMesh;
				}
			}
			else if (this.MySkinnedMeshRenderer.sharedMesh != this.HumanFemaleCU_SkinnedMesh)
			{
				this.MySkinnedMeshRenderer.sharedMesh = this.HumanFemaleCU_SkinnedMesh;
			}
			// Update installs a changed default controller on its next pass. That pass runs before
			// this method in the frame, so the new controller shows a frame later.
			if (isMale)
			{
				if (this.DefaultAnimatorController != this.HumanMale_Anims)
				{
					this.DefaultAnimatorController = this.HumanMale_Anims;
				}
			}
			else if (this.DefaultAnimatorController != this.HumanFemale_Anims)
			{
				this.DefaultAnimatorController = this.HumanFemale_Anims;
			}
		}
		if (this.CustomPawn != null && this.MyPlayer.GetCurrentCustomPawnData() != null)
		{
			this.CustomPawn.MyPawn = this;
			this.CustomPawn.MyCustomPawnData = this.MyPlayer.GetCurrentCustomPawnData();
		}
	}

	public void SetExosuitIsActive(bool inExosuit)
	{
		this.ExosuitIsActive = inExosuit;
	}

	public void VRLastMinuteUpdate()
	{
		if (this.CustomPawn != null)
		{
			this.CustomPawn.VRLastMinuteUpdate();
		}
	}

	/// <summary>
	/// Linear search by effect type. When none is found, it outputs a new, unregistered display
	/// object for the caller to fill in and add to the list.
	/// </summary>
	private bool GetDisplayFromPawnStatusType(EPawnStatusEffectType type, out PLPawn.PawnStatusTypeDisplay display)
	{
		foreach (PLPawn.PawnStatusTypeDisplay candidate in this.statusTypeDisplays)
		{
			if (candidate.Type == type)
			{
				display = candidate;
				return true;
			}
		}
		display = new PLPawn.PawnStatusTypeDisplay();
		return false;
	}

	/// <summary>
	/// Keeps exactly one spawned visual per active effect type, covering both own and teammate
	/// effects. It creates visuals on first sight, re-layers them on layer changes, and destroys
	/// any whose type was not seen this frame.
	/// </summary>
	private void UpdatePawnEffects()
	{
		List<PawnStatusEffect> allEffects = new List<PawnStatusEffect>();
		foreach (PawnStatusEffect effect in this.MyStatusEffects)
		{
			allEffects.Add(effect);
		}
		foreach (PawnStatusEffect effect in this.MyStatusEffects_FromTeammates)
		{
			allEffects.Add(effect);
		}
		// Layer 10 is used by default, and 11 while the player is in a location with ship info.
		int layer = 10;
		if (base.GetPlayer() != null && base.GetPlayer().MyCurrentTLI != null && base.GetPlayer().MyCurrentTLI.MyShipInfo != null)
		{
			layer = 11;
		}
		foreach (PawnStatusEffect pawnStatusEffect in allEffects)
		{
			// Effects with an empty prefab name get no visual.
			if (pawnStatusEffect != null && pawnStatusEffect.PawnEffectPrefabName != string.Empty)
			{
				PLPawn.PawnStatusTypeDisplay pawnStatusTypeDisplay;
				if (!this.GetDisplayFromPawnStatusType(pawnStatusEffect.Type, out pawnStatusTypeDisplay))
				{
					pawnStatusTypeDisplay.Type = pawnStatusEffect.Type;
					pawnStatusTypeDisplay.Visual = UnityEngine.Object.Instantiate<GameObject>(Resources.Load(pawnStatusEffect.PawnEffectPrefabName) as GameObject, base.transform);
					pawnStatusTypeDisplay.Visual.transform.localPosition = pawnStatusEffect.PawnEffectPrefab_Offset;
					pawnStatusTypeDisplay.Visual.transform.localRotation = Quaternion.identity;
					pawnStatusTypeDisplay.CurrentGameobjectLayer = -1;
					this.statusTypeDisplays.Add(pawnStatusTypeDisplay);
				}
				// The display is a class instance, so stamping the frame here updates the entry
				// stored in the list.
				pawnStatusTypeDisplay.LastActivationFrame = Time.frameCount;
				if (pawnStatusTypeDisplay.Visual != null && layer != pawnStatusTypeDisplay.CurrentGameobjectLayer)
				{
					pawnStatusTypeDisplay.CurrentGameobjectLayer = layer;
					pawnStatusTypeDisplay.Visual.layer = pawnStatusTypeDisplay.CurrentGameobjectLayer;
					// Only direct children are re-layered. Deeper descendants keep their layer.
					foreach (Transform child in pawnStatusTypeDisplay.Visual.transform)
					{
						child.gameObject.layer = pawnStatusTypeDisplay.CurrentGameobjectLayer;
					}
				}
			}
		}
		foreach (PLPawn.PawnStatusTypeDisplay display in this.statusTypeDisplays)
		{
			if (Time.frameCount != display.LastActivationFrame)
			{
				UnityEngine.Object.Destroy(display.Visual);
			}
		}
		// Unity only treats destroyed objects as null after end-of-frame destruction, so entries
		// destroyed above are pruned on a later call.
		this.statusTypeDisplays.RemoveAll((PLPawn.PawnStatusTypeDisplay item) => item.Visual == null);
	}

	/// <summary>
	/// Turns the horizontal offset to a target into animator speed and direction in the rotation
	/// root's local space. Speed is forward distance clamped to [-1,2], and direction is twice the
	/// sideways distance clamped to [-1,1]. For a local offset of (0.3,0,1.5), speed is 1.5 and
	/// direction 0.6. Both ease toward these values with factor deltaTime×lerpSpeed, which is 0.14
	/// at 7 and 0.02 s.
	/// </summary>
	public static void CalculateRootMotion_AnimParameters(ref RootMotionTarget target, Vector3 targetPosition, Vector3 currentPosition, Transform rotationRootTransform, float lerpSpeed)
	{
		Vector3 offset = targetPosition - currentPosition;
		offset.y = 0f;
		Vector3 localOffset = rotationRootTransform.InverseTransformVector(offset);
		float speed = Mathf.Clamp(localOffset.z, -1f, 2f);
		float direction = Mathf.Clamp(localOffset.x * 2f, -1f, 1f);
		target.AnimSpeed = Mathf.Lerp(target.AnimSpeed, speed, Mathf.Clamp01(Time.deltaTime * lerpSpeed));
		target.AnimDir = Mathf.Lerp(target.AnimDir, direction, Mathf.Clamp01(Time.deltaTime * lerpSpeed));
	}

	protected override void HandleMoveForOtherPlayerNetworkedMovement()
	{
		if (this.MyController != null)
		{
			// Root-motion steering is only used while the default animator is playing. Any other
			// controller, such as the captain's chair, zeroes the parameters and falls back to the
			// base movement.
			if (this.MyAnim != null && this.MyAnim.runtimeAnimatorController == this.DefaultAnimatorController)
			{
				PLPawn.CalculateRootMotion_AnimParameters(ref this.MyController.RootMotionTargetData, this.TargetPos, base.transform.position, this.HorizontalMouseLook.transform, 7f);
				if (base.CombatTargetID != -1 && this.TargetPos != Vector3.zero && this.MyCharacterController != null && this.MyCharacterController.enabled)
				{
					Vector3 a = this.TargetPos - base.transform.position;
					a.y = 0f;
					float b = Mathf.Abs((base.transform.position - this.TargetPos).y);
					// Snaps to the target when the horizontal gap exceeds 3 units (squared 9).
					if (a.sqrMagnitude > 9f)
					{
						base.transform.position = this.TargetPos;
					}
					// Corrects height with speed equal to the gap × 14 × min(gap-0.01, 3). A 0.5
					// gap moves at 0.5×14×0.49 ≈ 3.43 units/s. Gaps under 0.01 get no correction.
					this.MyCharacterController.Move(Vector3.up * (this.TargetPos - base.transform.position).y * 14f * Mathf.Clamp(Mathf.Clamp(b - 0.01f, 0f, float.MaxValue), 0f, 3f) * Time.deltaTime);
				}
				this.SetupTargetRot();
				return;
			}
			this.MyController.GetRootMotionTarget().AnimSpeed = 0f;
			this.MyController.GetRootMotionTarget().AnimDir = 0f;
			base.HandleMoveForOtherPlayerNetworkedMovement();
		}
	}

	public void AttemptToCloak()
	{
		if (this.MyController != null)
		{
			this.MyController.LastCloakedActivatedTime = Time.time;
		}
		this.Cloaked = true;
		// The cloak lasts 15000 ms (15 s) of estimated server time.
		this.CloakEndTime = PLServer.Instance.GetEstimatedServerMs() + 15000;
	}

	protected override void Update()
	{
		// Does nothing until the network, input, camera and global singletons all exist.
		if (PLNetworkManager.Instance == null || PLInput.Instance == null || PLCameraSystem.Instance == null || PLGlobal.Instance == null)
		{
			return;
		}
		// Each frame has a 2-in-1000 chance to pick a new idle blend target. Of those picks, 80%
		// (400 of 500) return to 0 and the rest pick a random value. The blend then drifts there
		// slowly at rate 0.1.
		if (UnityEngine.Random.Range(0, 1000) < 2)
		{
			if (UnityEngine.Random.Range(0, 500) < 400)
			{
				this.Idle_Anim_Type_Alpha_Target = 0f;
			}
			else
			{
				this.Idle_Anim_Type_Alpha_Target = UnityEngine.Random.Range(0f, 1f);
			}
		}
		this.Idle_Anim_Type_Alpha = Mathf.Lerp(this.Idle_Anim_Type_Alpha, this.Idle_Anim_Type_Alpha_Target, Mathf.Clamp01(Time.deltaTime * 0.1f));
		if (this.RepairPS != null)
		{
			// Repair particles stay visible for 0.5 s after the last repair stamp.
			PLGlobal.SafeGameObjectSetActive(this.RepairPS, Time.time - this.LastRepairActiveTime < 0.5f);
			if (this.RepairPS.activeSelf && this.MySkinnedMeshRenderer != null)
			{
				this.RepairPS.layer = this.MySkinnedMeshRenderer.gameObject.layer;
			}
		}
		if (this.BiscuitMadnessAmt > 0f)
		{
			// Biscuit madness fades at 0.01 per second, so a full 1 takes 100 s.
			this.BiscuitMadnessAmt -= Time.deltaTime * 0.01f;
			this.BiscuitMadnessAmt = Mathf.Clamp01(this.BiscuitMadnessAmt);
		}
		// The owner removes a pawn that has been dead for more than 16 s across the network. The
		// early return skips the rest of the frame.
		if (this.timeDead > 16f && base.photonView.isMine)
		{
			PhotonNetwork.Destroy(base.gameObject);
			return;
		}
		this.UpdatePawnEffects();
		// The teammate effect list is rebuilt on a random one-in-ten chance per frame, and stays
		// the same between rebuilds. A source must be a different, living pawn on the same team,
		// sub-hub and interior, less than 2 units above or below, and within the effect's range.
		// Only SPICY_TEAM and HEAL_TEAM effects are shared.
		if (UnityEngine.Random.Range(0, 10) == 0)
		{
			this.MyStatusEffects_FromTeammates.Clear();
			foreach (PLPawn plpawn in PLGameStatic.Instance.AllPawns)
			{
				if (plpawn != null && plpawn != this && plpawn.TeamID == this.TeamID && !plpawn.IsDead && plpawn.GetSubHub() == this.GetSubHub() && plpawn.MyInterior == base.MyInterior)
				{
					float sqrMagnitude = (plpawn.transform.position - base.transform.position).sqrMagnitude;
					float heightDiff = Mathf.Abs(plpawn.transform.position.y - base.transform.position.y);
					if (heightDiff < 2f)
					{
						foreach (PawnStatusEffect pawnStatusEffect in plpawn.MyStatusEffects)
						{
							if (pawnStatusEffect != null && sqrMagnitude < pawnStatusEffect.Range * pawnStatusEffect.Range)
							{
								EPawnStatusEffectType type = pawnStatusEffect.Type;
								if (type == EPawnStatusEffectType.SPICY_TEAM || type == EPawnStatusEffectType.HEAL_TEAM)
								{
									this.MyStatusEffects_FromTeammates.Add(pawnStatusEffect);
								}
							}
						}
					}
				}
			}
		}
		if (PLNetworkManager.Instance.LocalPlayer != null && base.MyCurrentTLI != null)
		{
			// This pawn is audible when exactly one is true: the local player is on a planet, or
			// this pawn's location has ship info. It must also share the local player's ship info
			// when the local player has a location. Without a local player or a location for this
			// pawn, it stays silent.
			this.ShouldPlaySound = (PLNetworkManager.Instance.LocalPlayer.OnPlanet ^ (base.MyCurrentTLI.MyShipInfo != null));
			if (PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI != null)
			{
				this.ShouldPlaySound &= (base.MyCurrentTLI.MyShipInfo == PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI.MyShipInfo);
			}
		}
		else
		{
			this.ShouldPlaySound = false;
		}
		base.Update();
		// The atmosphere is refreshed at most every 0.5 s. Later reads in the frame use this
		// cached copy.
		if (Time.time - this.LastAtmoUpdateTime > 0.5f)
		{
			this.LastAtmoUpdateTime = Time.time;
			this.GetAtmoSettings(true);
		}
		// Radiation decays at 0.2 per second, or 0.4 with an exosuit or race 2, multiplied by 1 +
		// 0.08 per point of talent 40. The clamp also keeps radiation within 0..1.
		if (this.Radiation > 0f)
		{
			float radiationRecovery = 1f;
			if (base.GetPlayer() != null)
			{
				radiationRecovery = 1f + base.GetPlayer().Talents[40] * 0.08f;
			}
			if (this.ExosuitIsActive || (base.GetPlayer() != null && base.GetPlayer().RaceID == 2))
			{
				this.Radiation -= Time.deltaTime * 0.4f * radiationRecovery;
			}
			else
			{
				this.Radiation -= Time.deltaTime * 0.2f * radiationRecovery;
			}
		}
		this.Radiation = Mathf.Clamp01(this.Radiation);
		if (base.GetPlayer() != null)
		{
			if (base.GetPlayer().IsSittingInCaptainsChair() && this.CaptainsChairSittingAnimatorController != null)
			{
				// The current controller is tracked so the Animator's controller is only assigned
				// on an actual change, not every frame.
				if (this.currentAnimatorController != this.CaptainsChairSittingAnimatorController)
				{
					this.currentAnimatorController = this.CaptainsChairSittingAnimatorController;
					this.MyAnim.runtimeAnimatorController = this.CaptainsChairSittingAnimatorController;
				}
			}
			else if (this.currentAnimatorController != this.DefaultAnimatorController)
			{
				this.currentAnimatorController = this.DefaultAnimatorController;
				this.MyAnim.runtimeAnimatorController = this.DefaultAnimatorController;
			}
		}
		if (this.PawnLightMeshRenderer != null)
		{
			// The pawn light mesh is hidden only for the local pawn in VR.
			this.PawnLightMeshRenderer.enabled = (this != PLNetworkManager.Instance.MyLocalPawn || !XRSettings.enabled);
		}
		// Picks, among the ship's room areas that contain the pawn, the one whose nearest bounding
		// box is closest. The result is null off-ship or outside all rooms.
		this.MyRoomArea = null;
		if (this.CurrentShip != null)
		{
			float closestRoomDist = float.MaxValue;
			for (int i = 0; i < this.CurrentShip.AllRoomAreas.Length; i++)
			{
				PLRoomArea roomArea = this.CurrentShip.AllRoomAreas[i];
				if (roomArea.Contains(this._transform.position))
				{
					float roomDist = (roomArea.GetClosestAABB(this._transform.position).transform.position - this._transform.position).sqrMagnitude;
					if (roomDist < closestRoomDist)
					{
						closestRoomDist = roomDist;
						this.MyRoomArea = roomArea;
					}
				}
			}
		}
		if (this.VerticalMouseLook != null)
		{
			// The exosuit narrows pitch to -60..40 degrees. Otherwise the range is -80..60.
			if (this.GetExosuitIsActive())
			{
				this.VerticalMouseLook.maximumY = 40f;
				this.VerticalMouseLook.minimumY = -60f;
			}
			else
			{
				this.VerticalMouseLook.maximumY = 60f;
				this.VerticalMouseLook.minimumY = -80f;
			}
		}
		if (this.MyPlayer != null)
		{
			this.TeamID = this.MyPlayer.TeamID;
			base.MyInterior = this.MyPlayer.CurrentInterior;
			this.UpdateCustomPawn();
		}
		// Turn rate per axis is the signed per-frame angle change divided by the frame time. The
		// frame time is floored at 0.001 s to avoid dividing by zero, and the result is smoothed
		// at rate 8. Pitch comes from the vertical look transform and yaw and roll from the
		// horizontal one, matching how LastEulerAngle is stored.
		if (this.HorizontalMouseLook != null && this.VerticalMouseLook != null)
		{
			this.DeltaEulerAngle.x = this.SignedAngleDiff(this.VerticalMouseLook.transform.rotation.eulerAngles.x, this.LastEulerAngle.x);
			this.DeltaEulerAngle.y = this.SignedAngleDiff(this.HorizontalMouseLook.transform.rotation.eulerAngles.y, this.LastEulerAngle.y);
			this.DeltaEulerAngle.z = this.SignedAngleDiff(this.HorizontalMouseLook.transform.rotation.eulerAngles.z, this.LastEulerAngle.z);
			float clampedDeltaTime = Mathf.Clamp(Time.deltaTime, 0.001f, float.MaxValue);
			this.DeltaEulerAngleSmooth = Vector3.Lerp(this.DeltaEulerAngleSmooth, this.DeltaEulerAngle / clampedDeltaTime, Mathf.Clamp01(Time.deltaTime * 8f));
			this.LastEulerAngle = this.HorizontalMouseLook.transform.rotation.eulerAngles;
			this.LastEulerAngle.x = this.VerticalMouseLook.transform.rotation.eulerAngles.x;
		}
		// The jetpack is spawned once, lazily, when a socket exists. Its particles and lights are
		// cached for the toggles below.
		if (this.JetpackObj == null && PLGlobal.Instance != null && this.JetpackSocket != null)
		{
			this.JetpackObj = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.JetpackPrefab);
			this.JetpackObj.transform.parent = this.JetpackSocket;
			this.JetpackObj.transform.localPosition = Vector3.zero;
			this.JetpackObj.transform.localRotation = Quaternion.identity;
			this.JetpackPSs = this.JetpackObj.GetComponentsInChildren<ParticleSystem>(true);
			this.JetpackLights = this.JetpackObj.GetComponentsInChildren<Light>(true);
			base.AddCustomLightingMaterial(this.JetpackObj.GetComponent<Renderer>());
		}
		// PlayingJetpackSFX pairs each start event with one stop event, so neither is posted
		// twice.
		if (this.ShowJetpackVisuals && this.ShouldPlaySound)
		{
			if (!this.PlayingJetpackSFX)
			{
				this.PlayingJetpackSFX = true;
				PLMusic.PostEvent("play_sx_player_jetpack", base.gameObject);
			}
		}
		else
		{
			this.AttemptToStopJetpackSFX();
		}
		// The particle array guards both loops because the lights are cached in the same step.
		// Both follow the synced jetpack flag and the pawn's layer.
		if (this.JetpackPSs != null)
		{
			foreach (Light light in this.JetpackLights)
			{
				if (light != null)
				{
					light.enabled = this.ShowJetpackVisuals;
					light.gameObject.layer = base.gameObject.layer;
				}
			}
			foreach (ParticleSystem particleSystem in this.JetpackPSs)
			{
				if (particleSystem != null)
				{
					particleSystem.enableEmission = this.ShowJetpackVisuals;
					particleSystem.gameObject.layer = base.gameObject.layer;
				}
			}
		}
		if (this.JetpackObj != null)
		{
			this.JetpackObj.layer = base.gameObject.layer;
			PLGlobal.SafeGameObjectSetActive(this.JetpackObj, this != PLNetworkManager.Instance.MyLocalPawn || !XRSettings.enabled);
		}
		if (this.MyCharacterController != null)
		{
			// Human players get slope 48 and step 0.3. Bots and pawns without a player get slope
			// 56 and step 0.42. Values are written only when they differ.
			if (this.MyPlayer != null && !this.MyPlayer.IsBot)
			{
				if (this.MyCharacterController.slopeLimit != 48f)
				{
					this.MyCharacterController.slopeLimit = 48f;
				}
				if (this.MyCharacterController.stepOffset != 0.3f)
				{
					this.MyCharacterController.stepOffset = 0.3f;
				}
			}
			else
			{
				if (this.MyCharacterController.slopeLimit != 56f)
				{
					this.MyCharacterController.slopeLimit = 56f;
				}
				if (this.MyCharacterController.stepOffset != 0.42f)
				{
					this.MyCharacterController.stepOffset = 0.42f;
				}
			}
		}
		this.UpdateClothingMaterial();
		if (this.CameraRotationPoint != null)
		{
			this.CameraRotationPoint.transform.localRotation = Quaternion.Euler(-1f * this.CameraRotationScale * this.VerticalMouseLook.RotationY, 0f, 0f);
		}
		this.CurrentItemRootTransform = this.ItemRootTransforms[0];
		// Gives the master client a one-time default loadout per player. It runs after the pawn is
		// 2 s old, for team 0 with an assigned inventory and class. The flag is set first, so this
		// is never retried even if the locker turns out empty.
		if (this.Lifetime > 2f && PhotonNetwork.isMasterClient && PLServer.Instance != null && this.MyPlayer != null && this.MyPlayer.MyInventory != null && !this.MyPlayer.AttemptedToMoveDefaultItemsFromLocker && this.MyPlayer.MyInventory.InventoryID != -1 && this.MyPlayer.TeamID == 0 && this.MyPlayer.GetClassID() != -1)
		{
			this.MyPlayer.AttemptedToMoveDefaultItemsFromLocker = true;
			// Runs only without save data or with at most one item already held, so a loaded
			// inventory is not overwritten.
			if (PLServer.Instance.LatestSaveGameData == null || this.MyPlayer.MyInventory.AllItems.Count <= 1)
			{
				PLPawnInventoryBase classLockerInventory = PLServer.Instance.ClassInfos[this.MyPlayer.GetClassID()].ClassLockerInventory;
				if (classLockerInventory != null && classLockerInventory.InventoryID != -1)
				{
					// The most expensive pistol moves from the class locker to the player and is
					// equipped to slot 1. The tool, fire gun and scanner follow into slots 2, 3
					// and 4.
					PLPawnItem_PhasePistol pistol = classLockerInventory.GetPawnItemOfType_MostExpensive<PLPawnItem_PhasePistol>();
					if (pistol != null)
					{
						PLTabMenu.Instance.ShouldRecreateLocalInventory = true;
						classLockerInventory.photonView.RPC("ServerItemSwap", PhotonTargets.All, new object[]
						{
							this.MyPlayer.MyInventory.InventoryID,
							pistol.NetID
						});
						this.MyPlayer.MyInventory.photonView.RPC("ServerEquip", PhotonTargets.All, new object[]
						{
							pistol.NetID,
							1
						});
					}
					// The sell tool is looked for first, and the repair gun is used only when the
					// locker has no sell tool.
					PLPawnItem_RepairGun repairTool = classLockerInventory.GetPawnItemOfType_MostExpensive<PLPawnItem_FBSellTool>();
					if (repairTool == null)
					{
						repairTool = classLockerInventory.GetPawnItemOfType_MostExpensive<PLPawnItem_RepairGun>();
					}
					if (repairTool != null)
					{
						PLTabMenu.Instance.ShouldRecreateLocalInventory = true;
						classLockerInventory.photonView.RPC("ServerItemSwap", PhotonTargets.All, new object[]
						{
							this.MyPlayer.MyInventory.InventoryID,
							repairTool.NetID
						});
						this.MyPlayer.MyInventory.photonView.RPC("ServerEquip", PhotonTargets.All, new object[]
						{
							repairTool.NetID,
							2
						});
					}
					PLPawnItem_FireGun fireGun = classLockerInventory.GetPawnItemOfType_MostExpensive<PLPawnItem_FireGun>();
					if (fireGun != null)
					{
						PLTabMenu.Instance.ShouldRecreateLocalInventory = true;
						classLockerInventory.photonView.RPC("ServerItemSwap", PhotonTargets.All, new object[]
						{
							this.MyPlayer.MyInventory.InventoryID,
							fireGun.NetID
						});
						this.MyPlayer.MyInventory.photonView.RPC("ServerEquip", PhotonTargets.All, new object[]
						{
							fireGun.NetID,
							3
						});
					}
					PLPawnItem_Scanner scanner = classLockerInventory.GetPawnItemOfType_MostExpensive<PLPawnItem_Scanner>();
					if (scanner != null)
					{
						PLTabMenu.Instance.ShouldRecreateLocalInventory = true;
						classLockerInventory.photonView.RPC("ServerItemSwap", PhotonTargets.All, new object[]
						{
							this.MyPlayer.MyInventory.InventoryID,
							scanner.NetID
						});
						this.MyPlayer.MyInventory.photonView.RPC("ServerEquip", PhotonTargets.All, new object[]
						{
							scanner.NetID,
							4
						});
					}
				}
			}
		}
		if (this.FootstepSurfaceType == EFootstepSurfaceType.LAVA && base.photonView.isMine)
		{
			// Lava deals 20 damage per second through TakeDamage, so god mode, the class reduction
			// and the vignette all apply.
			this.TakeDamage(Time.deltaTime * 20f, false, -1);
		}
		if (base.GetPlayer() != null)
		{
			base.MyCurrentTLI = base.GetPlayer().MyCurrentTLI;
		}
		// Environmental hazards are computed only by the owning client of a crewman with a player.
		// That client then spreads damage through RPC or the base damage path.
		if (base.photonView != null && base.photonView.isMine && base.GetPlayer() != null && this.PawnType == EPawnType.E_CREWMAN)
		{
			AtmoSettings currentAtmoSettings = this.GetAtmoSettings(false);
			if (currentAtmoSettings != null)
			{
				if (PLServer.GetCurrentSector() != null && (this.CurrentShip == null || !this.CurrentShip.InWarp) && PLServer.GetCurrentSector().VisualIndication == ESectorVisualIndication.STRANGE_OBJECT_RAD)
				{
					// A strange-object sector adds radiation at 0.35/s when not in warp. This is
					// reduced by 0.03% of the ship's distance from the origin, capped at 80%. At
					// 1000 units it is 0.35×0.7 = 0.245/s.
					this.Radiation += Time.deltaTime * 0.35f * (1f - ((this.CurrentShip != null) ? Mathf.Clamp(this.CurrentShip.Exterior.transform.position.magnitude * 0.0003f, 0f, 0.8f) : 0f));
				}
				if (currentAtmoSettings.Radiation > 0f && base.photonView.isMine)
				{
					this.Radiation += currentAtmoSettings.Radiation * Time.deltaTime * 0.35f;
				}
				// Atmosphere damage is checked every 2 s. Acid adds 20, no oxygen adds 20, cold
				// adds 25 per degree below 0 and heat adds 40 per degree above 2. Race 1 ignores
				// oxygen and cold, and race 2 and the exosuit ignore all of it. For example, T =
				// -0.5 gives 12.5, and totals of 5 or less are skipped.
				if (Time.time - this.LastAtmoDmgTime > 2f)
				{
					this.LastAtmoDmgTime = Time.time;
					float atmoDamage = 0f;
					if (!this.GetExosuitIsActive() && PLLoader.Instance.IsLoaded)
					{
						bool isAcidic = currentAtmoSettings.Acidic;
						if (base.GetPlayer() != null && base.GetPlayer().RaceID != 2)
						{
							if (isAcidic)
							{
								atmoDamage += 20f;
							}
							if (!currentAtmoSettings.Oxygen && base.GetPlayer().RaceID != 1)
							{
								atmoDamage += 20f;
							}
							float temperature = currentAtmoSettings.Temperature;
							if (temperature < 0f && base.GetPlayer().RaceID != 1)
							{
								atmoDamage += -temperature * 25f;
							}
							if (temperature > 2f)
							{
								atmoDamage += (temperature - 2f) * 40f;
							}
						}
					}
					if (atmoDamage > 5f)
					{
						this.TakeDamage(atmoDamage, false, -1);
					}
				}
			}
		}
		// Smoothed velocity is rotated into the look yaw frame and scaled by 0.24 to give forward
		// and side animation inputs.
		Vector3 localVelocity = Quaternion.Inverse(this.HorizontalMouseLook.transform.rotation) * this.DeltaPositionSmooth;
		float forwardSpeed = localVelocity.z * 0.24f;
		if (this.MyAnim != null)
		{
			float sideSpeed = localVelocity.x * 0.24f;
			if (this.MyPlayer == null || !this.MyPlayer.IsSittingInCaptainsChair())
			{
				if (this.MyAnim.runtimeAnimatorController == this.DefaultAnimatorController && this.DefaultAnimatorController != null && this.MyController != null)
				{
					// With root motion, speed and direction come from the controller's root-motion
					// target. An airborne jetpack forces a plain falling pose. Otherwise the
					// values ease toward local velocity at rate 4.
					if (this.MyAnim.applyRootMotion)
					{
						// Falling is the downward speed scaled by 0.2 + LastHeight, clamped to
						// 0..5.
						this.MyAnim.SetFloat("Falling", -this.DeltaPositionSmoothFast.y * Mathf.Clamp(0.2f + this.LastHeight, 0f, 5f));
						this.MyAnim.SetFloat("Direction", this.MyController.GetRootMotionTarget().AnimDir);
						this.MyAnim.SetFloat("Speed", this.MyController.GetRootMotionTarget().AnimSpeed);
					}
					else if (this.ShowJetpackVisuals)
					{
						this.MyAnim.SetFloat("Falling", 1f);
						this.MyAnim.SetFloat("Direction", 0f);
						this.MyAnim.SetFloat("Speed", 0f);
					}
					else
					{
						this.MyAnim.SetFloat("Falling", -this.DeltaPositionSmoothFast.y * Mathf.Clamp(0.2f + this.LastHeight, 0f, 5f));
						this.MyAnim.SetFloat("Direction", Mathf.Lerp(this.MyAnim.GetFloat("Direction"), sideSpeed, Mathf.Clamp01(Time.deltaTime * 4f)));
						this.MyAnim.SetFloat("Speed", Mathf.Lerp(this.MyAnim.GetFloat("Speed"), forwardSpeed, Mathf.Clamp01(Time.deltaTime * 4f)));
					}
					this.MyAnim.SetBool("JetpackActive", this.ShowJetpackVisuals);
					this.MyAnim.SetFloat("AngularVel", this.DeltaEulerAngleSmooth.y * 0.01f);
					this.MyAnim.SetBool("ExosuitActive", this.ExosuitIsActive);
					this.MyAnim.SetBool("IsDead", base.IsDead);
					this.MyAnim.SetFloat("IdleAnimType", this.Idle_Anim_Type_Alpha);
					// An item animation is only requested while the slow hand IK target is above
					// 0.5. Otherwise -1 clears it.
					if (base.GetPlayer() != null && base.GetPlayer().MyInventory != null && base.GetPlayer().MyInventory.ActiveItem != null && this.MyIK.TargetSlowHandIKWeight > 0.5f)
					{
						this.MyAnim.SetInteger("ItemAnimID", base.GetPlayer().MyInventory.ActiveItem.AnimID);
					}
					else
					{
						this.MyAnim.SetInteger("ItemAnimID", -1);
					}
				}
			}
		}
		if (this.MyPlayer != null && this.MyPlayer.MyInventory != null)
		{
			// Armor is rebuilt from zero each frame. A crewman has a base of 12, plus 2 per chaos
			// level off team 0 (chaos 3 gives 18), plus every armor item in the inventory.
			this.m_Armor = 0f;
			if (this.PawnType == EPawnType.E_CREWMAN)
			{
				if (this.MyPlayer.TeamID == 0)
				{
					this.m_Armor = 12f;
				}
				else
				{
					this.m_Armor = 12f + ((PLServer.Instance != null) ? (PLServer.Instance.ChaosLevel * 2f) : 0f);
				}
			}
			for (int j = 0; j < this.MyPlayer.MyInventory.AllItems.Count; j++)
			{
				PLPawnItem inventoryItem = this.MyPlayer.MyInventory.AllItems[j];
				if (inventoryItem != null && inventoryItem.PawnItemType == EPawnItemType.E_ARMOR)
				{
					PLPawnItem_Armor armorItem = inventoryItem as PLPawnItem_Armor;
					if (armorItem != null)
					{
						this.m_Armor += armorItem.CalcArmor();
					}
				}
			}
		}
		if (this.MyCharacterController != null)
		{
			if (!this.MyCharacterController.isGrounded)
			{
				this.TimeOffGround += Time.deltaTime;
			}
			else
			{
				// On landing, the time just spent airborne is kept in LastJumpTime before the
				// counter resets. Airtime is capped at 10 s.
				this.LastJumpTime = this.TimeOffGround;
				this.TimeOffGround = 0f;
				if (this.MyPlayer != null && this.MyAnim.runtimeAnimatorController == this.defaultAnimatorController)
				{
					this.MyAnim.SetFloat("Falling", 0f);
				}
			}
			if (this.TimeOffGround == 0f)
			{
				if (!this.TimeOff_IsGroundCached)
				{
					this.TimeOff_IsGroundCached = true;
				}
			}
			else
			{
				this.TimeOff_IsGroundCached = false;
			}
			this.TimeOffGround = Mathf.Clamp(this.TimeOffGround, 0f, 10f);
		}
		if (this.MyPlayer != null && !this.MyPlayer.OnPlanet && this.CurrentShip != null)
		{
			// Every pawn aboard a ship off-planet drains ship oxygen by 0.002 per second, so drain
			// grows with crew count.
			this.CurrentShip.MyStats.OxygenLevel -= Time.deltaTime * 0.002f;
		}
		// The vignette eases toward ((1 − health fraction) × 2, clamped to 0..1) raised to 1.75.
		// At 75% health the target is about 0.30, and at 50% or below it is 1. Easing slows as the
		// vignette grows, down to half speed at 5.
		this.LerpedVignetteAmount = Mathf.Lerp(this.LerpedVignetteAmount, Mathf.Pow(Mathf.Clamp01((1f - base.Health / base.MaxHealth) * 2f), 1.75f), Time.deltaTime * 2f * (1f - Mathf.Clamp(this.LerpedVignetteAmount * 0.1f, 0f, 0.5f)));
		this.LerpedVignetteSize = Mathf.Lerp(this.LerpedVignetteSize, 1.3f, Time.deltaTime * 0.75f);
		this.LerpedVignetteColor = Color.Lerp(this.LerpedVignetteColor, Color.black, Time.deltaTime * (1f - Mathf.Clamp(this.LerpedVignetteAmount * 0.1f, 0f, 0.5f)));
		// Saturation recovers to 1 and exposure boost falls to 0 over time, undoing what the
		// damage handlers set.
		this.LerpedSaturationAmount = Mathf.Lerp(this.LerpedSaturationAmount, 1f, Time.deltaTime * 0.1f);
		this.LerpedExposureBoost = Mathf.Lerp(this.LerpedExposureBoost, 0f, Time.deltaTime * 2f);
		if (this.MyController != null && base.GetPlayer() != null)
		{
			// Accuracy worsens with movement per second, clamped to 0..4. Each ACCURACY effect
			// cuts the movement to a fifth, and blood alcohol adds twice its value on top after
			// smoothing.
			float moveAmount = this.PositionDelta.magnitude;
			foreach (PawnStatusEffect pawnStatusEffect in this.MyStatusEffects)
			{
				if (pawnStatusEffect != null && pawnStatusEffect.Type == EPawnStatusEffectType.ACCURACY)
				{
					moveAmount *= 0.2f;
				}
			}
			this.CurrentAccuracyRating = Mathf.Lerp(this.CurrentAccuracyRating, Mathf.Clamp(moveAmount / Time.smoothDeltaTime, 0f, 4f), Mathf.Clamp01(7f * Time.deltaTime)) + base.GetPlayer().BAC * 2f;
		}
		Vector3 shakeOffset = UnityEngine.Random.insideUnitSphere;
		if (this.MyPlayer != null && !this.MyPlayer.OnPlanet && this.PawnType == EPawnType.E_CREWMAN && this.MyPlayer.RaceID == 0 && this.CurrentShip != null && PhotonNetwork.isMasterClient)
		{
			// The no-oxygen damage interval is 5 s × (1 + 0.2 per talent 1 point), plus 8 s per
			// unit of OXYGEN effect strength. Two talent points give 7 s. Only the master client
			// times this, for race 0 crewmen aboard a ship.
			float oxygenDamageInterval = 5f * (1f + this.MyPlayer.Talents[1] * 0.2f);
			foreach (PawnStatusEffect pawnStatusEffect in this.MyStatusEffects)
			{
				if (pawnStatusEffect != null && pawnStatusEffect.Type == EPawnStatusEffectType.OXYGEN)
				{
					oxygenDamageInterval += 8f * pawnStatusEffect.Strength;
				}
			}
			if (this.CurrentShip.MyStats.OxygenLevel <= 0f && Time.time - this.OxygenTakeDamageTime > oxygenDamageInterval && !this.ExosuitIsActive)
			{
				this.OxygenTakeDamageTime = Time.time;
				base.photonView.RPC("TakeOxygenDamage", PhotonTargets.All, new object[]
				{
					8f
				});
			}
		}
		// While radiation is above 0.1, the owner sends radiation damage every 3 s, equal to
		// radiation × 30. At 0.5 that is 15, before the talent reduction.
		if (this.MyPlayer != null && this.PawnType == EPawnType.E_CREWMAN && base.photonView != null && base.photonView.isMine && this.Radiation > 0.1f && Time.time - this.RadTakeDamageTime > 3f)
		{
			this.RadTakeDamageTime = Time.time;
			base.photonView.RPC("TakeRadiationDamage", PhotonTargets.All, new object[]
			{
				this.Radiation * 30f
			});
		}
		// The master client removes an owned pawn that has had no player for more than 1 s.
		if (PhotonNetwork.isMasterClient)
		{
			if (base.GetPlayer() == null)
			{
				this.ServerTimeWithoutPlayer += Time.deltaTime;
				if (this.ServerTimeWithoutPlayer > 1f && base.photonView != null && base.photonView.isMine)
				{
					PhotonNetwork.Destroy(base.gameObject);
				}
			}
			else
			{
				this.ServerTimeWithoutPlayer = 0f;
			}
		}
		if (forwardSpeed > 0.8f)
		{
			// When running, the local camera leans 0.2 forward. A remote pawn's camera gets 0.4
			// forward with its pitch and roll counter-rotated, so the lean stays level.
			if (this == PLNetworkManager.Instance.MyLocalPawn)
			{
				this.LocalCameraOffsetForAnimation = new Vector3(0f, 0f, 0.2f);
			}
			else
			{
				Vector3 eulerAngles = this.PawnCamera.rotation.eulerAngles;
				this.LocalCameraOffsetForAnimation = Quaternion.Inverse(Quaternion.Euler(eulerAngles.x, 0f, eulerAngles.z)) * new Vector3(0f, 0f, 0.4f);
			}
		}
		else
		{
			this.LocalCameraOffsetForAnimation = Vector3.zero;
		}
		// The camera eases to its rest position plus lean and random shake. Shake amplitude is
		// 0.03 per unit of shake, capped at 0.05. Shake also speeds the easing, and it decays at
		// 0.8 per second within 0..1.
		this.PawnCamera.transform.localPosition = Vector3.Lerp(this.PawnCamera.transform.localPosition, this.LocalCameraOffsetForAnimation + this.OriginalCameraLocalPosition + shakeOffset * Mathf.Clamp(this.CameraShake * 0.03f, 0f, 0.05f), Mathf.Clamp01(Time.deltaTime * (12f + this.CameraShake)));
		this.CameraShake -= Time.deltaTime * 0.8f;
		this.CameraShake = Mathf.Clamp01(this.CameraShake);
		if (base.GetPlayer() != null && base.GetPlayer().TeamID == 0)
		{
			// Team 0 max health is 100, or 60 for race 2, plus 20 per talent 0 point and 20 per
			// HEALTH_REGEN effect. Health is rescaled to keep its fraction, so 50 of 100 becomes
			// 60 of 120.
			float baseMaxHealth = 100f;
			if (base.GetPlayer().RaceID == 2)
			{
				baseMaxHealth = 60f;
			}
			float targetMaxHealth = baseMaxHealth + base.GetPlayer().Talents[0] * 20f;
			foreach (PawnStatusEffect pawnStatusEffect in this.MyStatusEffects)
			{
				if (pawnStatusEffect != null && pawnStatusEffect.Type == EPawnStatusEffectType.HEALTH_REGEN)
				{
					targetMaxHealth += 20f;
				}
			}
			if (base.MaxHealth != targetMaxHealth)
			{
				base.Health = base.Health / base.MaxHealth * targetMaxHealth;
				base.MaxHealth = targetMaxHealth;
			}
		}
		if (base.Health <= 0f)
		{
			this.OnDeath();
		}
		// For the local player's pawn, when the ship is intact and no free camera, tab menu or
		// dialogue is active, the body is shown outside VR or in exterior view. Mouse look is
		// enabled only in first person on a non-preview pawn. In every other case, look input is
		// disabled.
		if (this.MySkinnedMeshRenderer != null && this.PlayerID == PLNetworkManager.Instance.LocalPlayerID && !PLServer.Instance.PlayerShipIsDestroyed && !this.FreeCameraEnabled && !PLTabMenu.Instance.TabMenuActive && PLTabMenu.Instance.DialogueMenu.CurrentActorInstance == null)
		{
			this.MySkinnedMeshRenderer.enabled = (this.ExteriorViewActive() || !XRSettings.enabled);
			foreach (PLMouseLook mouseLook in this.MyMouseLooks)
			{
				if (mouseLook != null)
				{
					mouseLook.LocalInputEnabled = (!this.PreviewPawn && !this.ExteriorViewActive());
				}
			}
		}
		else
		{
			foreach (PLMouseLook mouseLook in this.MyMouseLooks)
			{
				if (mouseLook != null)
				{
					mouseLook.LocalInputEnabled = false;
				}
			}
		}
		if (!base.IsDead)
		{
			foreach (PawnStatusEffect pawnStatusEffect in this.MyStatusEffects)
			{
				if (pawnStatusEffect != null)
				{
					switch (pawnStatusEffect.Type)
					{
					// Regen and team healing add strength × deltaTime health per second. HEARTY
					// and SUPER_FULL add 5 and 10 armor per unit of strength.
					case EPawnStatusEffectType.HEALTH_REGEN:
					case EPawnStatusEffectType.HEAL_TEAM:
						base.Health += Time.deltaTime * pawnStatusEffect.Strength;
						base.Health = Mathf.Clamp(base.Health, 0f, base.MaxHealth);
						break;
					case EPawnStatusEffectType.HEARTY:
						base.Armor += 5f * pawnStatusEffect.Strength;
						break;
					case EPawnStatusEffectType.SUPER_FULL:
						base.Armor += 10f * pawnStatusEffect.Strength;
						break;
					}
				}
			}
			foreach (PawnStatusEffect pawnStatusEffect in this.MyStatusEffects_FromTeammates)
			{
				if (pawnStatusEffect != null)
				{
					EPawnStatusEffectType type = pawnStatusEffect.Type;
					if (type == EPawnStatusEffectType.HEAL_TEAM)
					{
						base.Health += Time.deltaTime * pawnStatusEffect.Strength;
						base.Health = Mathf.Clamp(base.Health, 0f, base.MaxHealth);
					}
				}
			}
		}
		// Effects are removed once their end time passes the estimated server time. Null entries
		// are removed as well.
		this.MyStatusEffects.RemoveAll((PawnStatusEffect pse) => pse == null || pse.EndTime < PLServer.Instance.GetEstimatedServerMs());
	}

	public override void FootstepInternal()
	{
		// Footsteps are only played for pawns the local listener should hear.
		if (this.ShouldPlaySound)
		{
			base.FootstepInternal();
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Looping sounds are stopped unless the whole network manager is shutting down.
		if (PLNetworkManager.Instance != null && !PLNetworkManager.Instance.IsShuttingDown)
		{
			PLMusic.PostEvent("stop_player_item_fireextinguisher", base.gameObject);
			PLMusic.PostEvent("stop_sx_player_emote_run_f", base.gameObject);
			PLMusic.PostEvent("stop_sx_player_emote_run", base.gameObject);
		}
	}

	private void AttemptToStopJetpackSFX()
	{
		if (this.PlayingJetpackSFX)
		{
			this.PlayingJetpackSFX = false;
			PLMusic.PostEvent("stop_sx_player_jetpack", base.gameObject);
		}
	}

	/// <summary>
	/// An EMERGENCY effect saves the pawn once: it is consumed and heals 50 × strength. If health
	/// is still at or below zero, the next frame's death check runs this again without the effect.
	/// For example, -60 health with strength 1 gives -10, then death.
	/// </summary>
	protected override void OnDeath()
	{
		if (!this.IsDead)
		{
			PawnStatusEffect emergencyEffect = null;
			foreach (PawnStatusEffect pawnStatusEffect in this.MyStatusEffects)
			{
				if (pawnStatusEffect != null && pawnStatusEffect.Type == EPawnStatusEffectType.EMERGENCY)
				{
					emergencyEffect = pawnStatusEffect;
					break;
				}
			}
			if (emergencyEffect != null)
			{
				base.Health += 50f * emergencyEffect.Strength;
				this.MyStatusEffects.Remove(emergencyEffect);
				return;
			}
		}
		PLMusic.PostEvent("stop_player_item_fireextinguisher", base.gameObject);
		if (!this.IsDead)
		{
			// Only the owning client announces the death. It notifies the cached class-0 teammate
			// unless that teammate is the one who died, records local progress, and broadcasts
			// NetworkDestroy.
			if (base.photonView != null && base.photonView.isMine)
			{
				if (PLServer.Instance != null)
				{
					PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
					if (this.MyPlayer != null && this.MyPlayer.TeamID == 0 && cachedFriendlyPlayerOfClass != null && this.MyPlayer != cachedFriendlyPlayerOfClass)
					{
						PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
						{
							"[PL] has died",
							this.MyPlayer.GetPlayerID(),
							PLServer.Instance.GetEstimatedServerMs() + 6000,
							true
						});
					}
					if (PLNetworkManager.Instance.LocalPlayer == base.GetPlayer())
					{
						PLGameProgressManager.Instance.OnPawnDeath();
					}
				}
				base.photonView.RPC("NetworkDestroy", PhotonTargets.All, new object[0]);
			}
			if (base.GetPlayer() != null)
			{
				// Clearing the interior detaches the dead player from the room they were in.
				base.GetPlayer().CurrentInterior = null;
			}
		}
	}

	/// <summary>
	/// Runs on every client. It marks the pawn dead and reports the kill to the kill-enemy
	/// objective.
	/// </summary>
	[PunRPC]
	public override void NetworkDestroy()
	{
		this.IsDead = true;
		PLMissionObjective_KillEnemyOfType.OnPawnDeath(this);
		PLMusic.PostEvent("stop_player_item_fireextinguisher", base.gameObject);
		// The master client frees any turret seat and the pilot seat this player held, by
		// broadcasting controller ID -1.
		if (PhotonNetwork.isMasterClient && PLServer.Instance != null && base.GetPlayer() != null && base.GetPlayer().GetPlayerID() != -1 && base.CurrentShip != null)
		{
			for (int i = 0; i < base.CurrentShip.GetCurrentTurretControllerMaxTurretIndex(); i++)
			{
				if (base.CurrentShip.GetCurrentTurretControllerPlayerID(i) == base.GetPlayer().GetPlayerID())
				{
					base.CurrentShip.photonView.RPC("NewTurretController", PhotonTargets.All, new object[]
					{
						i,
						-1
					});
				}
			}
			if (base.CurrentShip.GetCurrentShipControllerPlayerID() == base.GetPlayer().GetPlayerID())
			{
				base.CurrentShip.photonView.RPC("NewShipController", PhotonTargets.All, new object[]
				{
					-1
				});
			}
		}
		if (base.photonView.isMine)
		{
			if (this.PlayerID == PLNetworkManager.Instance.LocalPlayerID)
			{
				PLCameraSystem.Instance.ChangeCameraMode(new PLCameraMode_LocalPawn());
			}
			// Without a death animation the owner destroys the pawn at once. Otherwise it stays
			// until Update removes it after 16 s dead.
			if (this.DeathAnimatorController == null)
			{
				PhotonNetwork.Destroy(base.gameObject);
			}
		}
	}

	/// <summary>
	/// Resets controller state and the last-frame position, so the jump does not count as movement
	/// in PositionDelta or network extrapolation.
	/// </summary>
	public void OnTeleport()
	{
		if (this.MyController != null)
		{
			this.MyController.OnTeleport();
		}
		this.LastTeleportTime = Time.time;
		this.LastFramePosition = base.transform.position;
		PLMusic.PostEvent("play_sx_player_teleport", base.gameObject);
	}

	public float TimeSinceLastTeleport()
	{
		return Time.time - this.LastTeleportTime;
	}

	public bool RecievedUpdate
	{
		get
		{
			return this.m_RecievedUpdate;
		}
		set
		{
			this.m_RecievedUpdate = value;
		}
	}

	public RuntimeAnimatorController DefaultAnimatorController
	{
		get
		{
			return this.defaultAnimatorController;
		}
		set
		{
			this.defaultAnimatorController = value;
		}
	}

	/// <summary>
	/// Hand animations play only when the pawn is nearly still (smoothed squared speed below 2) and
	/// the hand IK target is above 0.97. Setting the IK target to 0 hands the arm over to the
	/// animation.
	/// </summary>
	[PunRPC]
	public void Anim_PullLever()
	{
		if (this.DeltaPositionSmooth.sqrMagnitude < 2f && this.MyIK.TargetSlowHandIKWeight > 0.97f)
		{
			this.MyAnim.SetTrigger("PullLever");
			this.MyIK.TargetSlowHandIKWeight = 0f;
		}
	}

	[PunRPC]
	public void Anim_Pickup()
	{
		if (this.DeltaPositionSmooth.sqrMagnitude < 2f && this.MyIK.TargetSlowHandIKWeight > 0.97f)
		{
			this.MyAnim.SetTrigger("Pickup");
			this.MyIK.TargetSlowHandIKWeight = 0f;
		}
	}

	[PunRPC]
	public void Anim_DropItem()
	{
		if (this.DeltaPositionSmooth.sqrMagnitude < 2f && this.MyIK.TargetSlowHandIKWeight > 0.97f)
		{
			this.MyAnim.SetTrigger("DropItem");
			this.MyIK.TargetSlowHandIKWeight = 0f;
		}
	}

	[PunRPC]
	public void Anim_PushButton()
	{
		if (this.DeltaPositionSmooth.sqrMagnitude < 2f && this.MyIK.TargetSlowHandIKWeight > 0.97f)
		{
			// Picks one of two button-press animations with equal odds.
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				this.MyAnim.SetTrigger("PushButton");
			}
			else
			{
				this.MyAnim.SetTrigger("PushButton2");
			}
			this.MyIK.TargetSlowHandIKWeight = 0f;
		}
	}

	/// <summary>
	/// With update false, this returns the cached settings. With update true, it copies from the
	/// player's interior if there is one, otherwise from the current location. It then recomputes
	/// temperature at the pawn's position, adds 1 degree near a star outside warp, and marks the
	/// air acidic when the ship's acid boost is above 1.
	/// </summary>
	public AtmoSettings GetAtmoSettings(bool update)
	{
		if (update)
		{
			if (base.GetPlayer() != null && PLLoader.Instance.IsLoaded)
			{
				if (base.GetPlayer().CurrentInterior != null)
				{
					this.AtmoSettings.CopyFrom(base.GetPlayer().CurrentInterior.AtmoSettings);
				}
				else if (base.GetPlayer().MyCurrentTLI != null)
				{
					this.AtmoSettings.CopyFrom(base.GetPlayer().MyCurrentTLI.AtmoSettings);
				}
			}
			else
			{
				this.AtmoSettings.Temperature = 1f;
			}
			this.AtmoSettings.Temperature = this.AtmoSettings.CalculateTempAtPosition(base.transform.position, base.GetPlayer());
			if (this.CurrentShip != null && !this.CurrentShip.InWarp && PLServer.GetCurrentSector() != null)
			{
				if (PLServer.GetCurrentSector().VisualIndication == ESectorVisualIndication.TOO_CLOSE_TO_STAR)
				{
					this.AtmoSettings.Temperature += 1f;
				}
				if (this.CurrentShip.AcidicAtmoBoostAlpha > 1f)
				{
					this.AtmoSettings.Acidic = true;
				}
			}
		}
		return this.AtmoSettings;
	}

	public Transform PawnCamera;

	public Transform PawnCustomAppearanceCamera;

	public AudioSource HealingBeamAudioSource;

	public int PlayerID;

	public float CameraShake;

	public Vector3 OriginalCameraLocalPosition;

	public Vector3 LocalCameraOffsetForAnimation;

	public PLUIScreen MyActiveScreen;

	/// <summary>
	/// Synced through the Photon stream. Gates radiation decay, hazard damage, oxygen damage and
	/// look limits.
	/// </summary>
	private bool ExosuitIsActive;

	/// <summary>
	/// Cached atmosphere, refreshed at most twice per second by Update.
	/// </summary>
	private AtmoSettings AtmoSettings = new AtmoSettings();

	[HideInInspector]
	public float LastRepairActiveTime;

	public GameObject RepairPS;

	private float Idle_Anim_Type_Alpha;

	private float Idle_Anim_Type_Alpha_Target;

	[HideInInspector]
	public List<PawnStatusEffect> MyStatusEffects = new List<PawnStatusEffect>();

	/// <summary>
	/// Rebuilt on a random 1-in-10 frame from nearby teammates. It holds shared effects only, and
	/// those are never expired here.
	/// </summary>
	[HideInInspector]
	public List<PawnStatusEffect> MyStatusEffects_FromTeammates = new List<PawnStatusEffect>();

	public PLRoomArea MyRoomArea;

	/// <summary>
	/// Kept within 0..1 by Update. It rises from sector and atmosphere sources and decays over
	/// time.
	/// </summary>
	public float Radiation;

	public AudioClip[] Footsteps;

	public float LastGunFireTime;

	public Renderer[] HeadRenderers;

	public Light Flashlight;

	private Material InvisibleShadowCasterMat;

	private Material[] OriginalHeadMats;

	public PLController MyController;

	public PLMouseLook[] MyMouseLooks;

	public PLMouseLook VerticalMouseLook;

	public PLMouseLook HorizontalMouseLook;

	public Transform AltBase;

	public Transform RiftCamera;

	private bool bInit;

	public int TeamID;

	public bool TEMP_UseGravity;

	/// <summary>
	/// Starts true. The serialize handler sets it again after each complete read.
	/// </summary>
	private bool m_RecievedUpdate = true;

	public float TEMP_Dist;

	public Vector3 TEMP_Dir;

	public Vector3 TEMP_Origin;

	public Vector3 TEMP_HitPoint;

	public float TEMP_BCPDiff;

	private float LastAtmoUpdateTime = -10f;

	public PLCustomPawn CustomPawn;

	public PLCustomPawn_Male CustomPawnMale;

	public PLCustomPawn_Female CustomPawnFemale;

	public AimIK LeftAimIK;

	public AimIK RightAimIK;

	public GameObject AimAtTarget;

	public ParticleSystem FireExtinguisherPS;

	public bool FreeCameraEnabled;

	public MeshRenderer PawnLightMeshRenderer;

	public LensFlare PawnLightLensFlare;

	public Light PawnLightLensFlare_Light;

	private float FlashlightLensFlareBrightness;

	private Material PawnLightGlowMaterial;

	public float BiscuitMadnessAmt;

	public PLPawnIK MyIK;

	public Transform[] ItemRootTransforms;

	public Transform CurrentItemRootTransform;

	public bool IsAimingGun;

	public float CurrentAccuracyRating;

	private float OxygenTakeDamageTime;

	private float RadTakeDamageTime;

	public float LerpedExposureBoost;

	public float LerpedSaturationAmount;

	public float LerpedVignetteAmount;

	public float LerpedVignetteSize;

	public Color LerpedVignetteColor;

	public float LastAnimRPCTime;

	public bool SpawnedInArena;

	public Transform CameraRotationPoint;

	public float CameraRotationScale;

	private float ServerTimeWithoutPlayer;

	private float LastJumpTime;

	/// <summary>
	/// Seconds airborne, capped at 10, and zero while grounded.
	/// </summary>
	private float TimeOffGround;

	private bool TimeOff_IsGroundCached = true;

	private Color[] HeadMaterialEmissiveColorsOriginal;

	public float HeadMinY;

	public float HeadMaxY;

	public float HeadSize;

	private Rigidbody[] RagdollRigidbodies;

	public float FactionID;

	private bool m_IsSprinting;

	public Transform JetpackSocket;

	public bool ShowJetpackVisuals;

	private GameObject JetpackObj;

	private ParticleSystem[] JetpackPSs;

	private Light[] JetpackLights;

	[HideInInspector]
	public float LastTeleportTime;

	private float LastCheckIfStuckTime;

	private bool PlayingJetpackSFX;

	private Vector3 LastEulerAngle = Vector3.zero;

	public Vector3 DeltaEulerAngle = Vector3.zero;

	public Vector3 DeltaEulerAngleSmooth = Vector3.zero;

	private bool CurrentGender_IsMale = true;

	private float LastAtmoDmgTime;

	private RuntimeAnimatorController defaultAnimatorController;

	private RuntimeAnimatorController currentAnimatorController;

	public RuntimeAnimatorController CaptainsChairSittingAnimatorController;

	public RuntimeAnimatorController DeathAnimatorController;

	private bool ShouldPlaySound;

	public Vector3 NetVRLeftHandPos;

	public Vector3 NetVRRightHandPos;

	public Vector3 NetVRHeadPos;

	public Quaternion NetVRHeadRot;

	public Quaternion NetVRLeftHandRot;

	public Quaternion NetVRRightHandRot;

	public float LastVRNetUpdateTime;

	/// <summary>
	/// Server time in ms of the last VR pose applied. Older or equal updates are ignored.
	/// </summary>
	private int LastestVRUpdateServerMs;

	/// <summary>
	/// One entry per effect type currently shown. Update creates and prunes these through
	/// UpdatePawnEffects.
	/// </summary>
	private List<PLPawn.PawnStatusTypeDisplay> statusTypeDisplays = new List<PLPawn.PawnStatusTypeDisplay>();

	/// <summary>
	/// Links an effect type to its spawned visual, the frame it was last needed, and the layer last
	/// applied. A layer of -1 forces the first layer assignment.
	/// </summary>
	private class PawnStatusTypeDisplay
	{
		public EPawnStatusEffectType Type;

		public GameObject Visual;

		public int LastActivationFrame;

		public int CurrentGameobjectLayer = -1;
	}
}
