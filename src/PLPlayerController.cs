/*
 * Drives the locally owned player pawn each frame: sprint and stamina, the jetpack and its fuel,
 * walking direction and speed, flashlight toggling and the captain's chair. Pawns owned by other
 * players fall through to the base controller. Values computed in one frame feed the next.
 * LerpedPawnSpeed scales the following frame's motion, and LastStaminaUnavailableTime blocks
 * sprinting in IsSprinting.
 */
using System;
using UnityEngine;
using UnityEngine.XR;

public class PLPlayerController : PLController
{
	protected override void Start()
	{
		base.Start();
		this.IsPlayer = true;
	}

	/// <summary>
	/// Runs on the other clients when the owner toggles the flashlight, so they hear the sound
	/// before the base class applies the state.
	/// </summary>
	[PunRPC]
	public override void SetFlashlightStatus(bool enabled)
	{
		if (enabled)
		{
			PLMusic.PostEvent("play_player_item_flashlight_on", base.gameObject);
		}
		else
		{
			PLMusic.PostEvent("play_player_item_flashlight_off", base.gameObject);
		}
		base.SetFlashlightStatus(enabled);
	}

	protected override bool IsSprinting()
	{
		// Only the local, non-typing pawn is judged here. Sprinting then needs the sprint button,
		// 1.5 s since stamina last hit empty, and either no encumbrance or talent 37 above zero.
		if (PLNetworkManager.Instance != null && !PLNetworkManager.Instance.IsTyping && this.MyPawn == PLNetworkManager.Instance.MyLocalPawn)
		{
			bool flag = false;
			if (this.MyPawn.GetPlayer() != null)
			{
				flag = (this.MyPawn.GetPlayer().Talents[37] > 0);
			}
			return !this.MyPawn.IsDead && PLInput.Instance.GetButton(PLInput.EInputActionName.sprint) && Time.time - this.LastStaminaUnavailableTime > 1.5f && (flag || !this.IsEncumbered());
		}
		return base.IsSprinting();
	}

	protected override void HandleFlashlight()
	{
		if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.flashlight) && this.MyPawn == PLNetworkManager.Instance.MyLocalPawn && !PLNetworkManager.Instance.IsTyping)
		{
			// The toggle and its sound happen locally first. The RPC then reaches only the other
			// clients, so the owner does not hear the sound twice.
			this.MyPawn.Flashlight.enabled = !this.MyPawn.Flashlight.enabled;
			if (this.MyPawn.Flashlight.enabled)
			{
				PLMusic.PostEvent("play_player_item_flashlight_on", base.gameObject);
			}
			else
			{
				PLMusic.PostEvent("play_player_item_flashlight_off", base.gameObject);
			}
			this.photonView.RPC("SetFlashlightStatus", PhotonTargets.Others, new object[]
			{
				this.MyPawn.Flashlight.enabled
			});
		}
	}

	private float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
	{
		// Returns the angle from a to b around n as a value from 0 to 360. A 90 degree turn whose
		// cross product points against n comes out as -90 and wraps to 270.
		float num = Vector3.Angle(a, b);
		float d = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));
		float num2 = num * d;
		float num3 = (num2 + 360f) % 360f;
		return num3;
	}

	protected override void HandleMovement()
	{
		if (this.MyPawn != null && this.MyPawn.GetPlayer() != null && this.MyPawn.GetPlayer().GetPlayerID() == PLNetworkManager.Instance.LocalPlayerID)
		{
			// Personal cloak is limited to race 1 and to 120 s since the last cloak activation.
			if (this.MyPawn.GetPlayer().RaceID == 1 && PLInput.Instance.GetButtonDown(PLInput.EInputActionName.use_personal_cloak) && !this.MyPawn.Cloaked && Time.time - this.LastCloakedActivatedTime > 120f && PLServer.Instance != null)
			{
				this.MyPawn.AttemptToCloak();
			}
			if (Time.time - this.LastSprintTime > 0.1f)
			{
				// Stamina refills at 0.22 per second, plus 0.22 times the strength of each stamina
				// effect. One effect of strength 0.5 raises this to 0.33 per second. The running
				// sound stops once, guarded by sprintSFX.
				if (!this.IsSprinting() || PLCameraSystem.Instance.GetModeString() != "LocalPawn")
				{
					this.Stamina += Time.deltaTime * 0.22f;
					foreach (PawnStatusEffect pawnStatusEffect in this.MyPawn.MyStatusEffects)
					{
						if (pawnStatusEffect != null && pawnStatusEffect.Type == EPawnStatusEffectType.STAMINA)
						{
							this.Stamina += Time.deltaTime * 0.22f * pawnStatusEffect.Strength;
						}
					}
					this.Stamina = Mathf.Clamp(this.Stamina, 0f, 1f);
					if (this.sprintSFX)
					{
						if (this.MyPawn.GetPlayer().Gender_IsMale)
						{
							PLMusic.PostEvent("stop_sx_player_emote_run", this.MyPawn.gameObject);
						}
						else
						{
							PLMusic.PostEvent("stop_sx_player_emote_run_f", this.MyPawn.gameObject);
						}
						this.sprintSFX = false;
					}
				}
			}
			// Hitting near-empty stamps the time that IsSprinting waits 1.5 s past.
			if ((double)this.Stamina <= 0.01)
			{
				this.LastStaminaUnavailableTime = Time.time;
			}
			if (!this.MyPawn.GetPlayer().IsSittingInCaptainsChair() && !PLTabMenu.Instance.Starmap.IsActive)
			{
				bool flag = false;
				Vector3 vector;
				// Input only counts in the first-person camera mode. Otherwise the pawn still
				// falls and uses its jetpack but does not walk.
				if (PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn")
				{
					vector = new Vector3(PLInput.GetVirtualAxis(PLInput.EInputActionName.move_right, PLInput.EInputActionName.move_left, PLInput.EInputActionName.joystick_move_horizontal), 0f, PLInput.GetVirtualAxis(PLInput.EInputActionName.move_forward, PLInput.EInputActionName.move_back, PLInput.EInputActionName.joystick_move_vertical));
				}
				else
				{
					vector = Vector3.zero;
				}
				float num = 0f;
				this.MyPawn.ShowJetpackVisuals = false;
				if (!this.MyPawn.IsDead && (PLInput.Instance.GetButton(PLInput.EInputActionName.use_jetpack_double) || PLInput.Instance.GetButton(PLInput.EInputActionName.use_jetpack)))
				{
					// The launch burst needs 0.5 s since the jetpack was last disabled and more
					// than 0.1 fuel. It also needs either a second press within 0.5 s or the
					// dedicated jetpack button. It costs 0.1 fuel, adds 8 to yVel and first
					// cancels any downward speed through the clamp.
					if (!this.JetpackEnabled && Time.time - this.MyPawn.LastJetpackDisabledTime > 0.5f)
					{
						if ((Time.time - this.JetpackEnabledTime < 0.5f || PLInput.Instance.GetButton(PLInput.EInputActionName.use_jetpack)) && this.JetpackFuel > 0.1f)
						{
							this.JetpackActive = true;
							this.LastJetpackActivateTime = Time.time;
							this.JetpackFuel -= 0.1f;
							this.yVel += 8f;
							this.yVel = Mathf.Clamp(this.yVel, 0f, float.MaxValue);
						}
						this.JetpackEnabledTime = Time.time;
						this.JetpackEnabled = true;
					}
					if (this.JetpackActive)
					{
						// Sustained thrust spends at most 0.6 fuel per second. At a delta of 0.02
						// s this is 0.012 fuel, giving +0.66 yVel normally. With the exosuit it
						// gives +0.42 yVel at 1.2 times the fuel cost.
						float num2 = Mathf.Min(this.JetpackFuel, Time.deltaTime * 0.6f);
						if (num2 > 0f && Time.time - this.MyPawn.LastJetpackDisabledTime > 0.5f)
						{
							if (this.MyPawn.GetExosuitIsActive())
							{
								this.yVel += num2 * 35f;
								this.JetpackFuel -= num2 * 1.2f;
								this.SmoothJetbootAlpha = 1f;
							}
							else
							{
								this.yVel += num2 * 55f;
								this.JetpackFuel -= num2;
								this.SmoothJetbootAlpha = 1f;
							}
							this.MyPawn.ShowJetpackVisuals = true;
						}
						else
						{
							this.SmoothJetbootAlpha = 0f;
						}
					}
				}
				else
				{
					this.JetpackActive = false;
					this.JetpackEnabled = false;
					this.SmoothJetbootAlpha = 0f;
				}
				if (this.MyPawn.TimeSinceLastTeleport() > 0.5f && Time.time - this.LastJetpackActivateTime > 0.5f && (this.MyPawn.LastHeight < 0.5f || this.MyPawn.MyCharacterController.isGrounded))
				{
					// Fuel refills only when the pawn is grounded or low, at least 0.5 s after a
					// teleport or a jetpack burst. The rate is 0.25 per second, scaled by talent
					// 24: a rank of 2 gives 0.375.
					this.JetpackFuel += Time.deltaTime * (0.25f * (1f + this.MyPawn.GetPlayer().Talents[24] * 0.25f));
					this.SmoothJetbootAlpha = 0f;
				}
				Quaternion quaternion = this.MyPawn.PawnCamera.rotation;
				if (XRSettings.enabled)
				{
					quaternion = PLCameraSystem.GetCenterEyeAnchor().rotation;
				}
				// Only the yaw is kept, so looking up or down never tilts movement.
				quaternion = Quaternion.Euler(0f, quaternion.eulerAngles.y, 0f);
				this.JetpackFuel = Mathf.Clamp(this.JetpackFuel, 0f, 1f);
				Vector3 zero = Vector3.zero;
				Vector3 b = Vector3.zero;
				Vector3 vector2 = vector;
				// Zero input becomes up, which projects to a zero horizontal vector, so air
				// steering only appears while there is input. SmoothJetbootAlpha also makes it
				// apply only while thrust is firing.
				if (vector2 == Vector3.zero)
				{
					vector2 = Vector3.up;
				}
				vector2.Normalize();
				b = Vector3.ProjectOnPlane((quaternion * vector2).normalized, Vector3.up) * this.LerpedPawnSpeed * this.PawnSpeedModifier;
				zero += b * this.SmoothJetbootAlpha;
				if (vector.magnitude > 0.25f && !PLNetworkManager.Instance.IsTyping && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && !PLInput.Instance.GetButton(PLInput.EInputActionName.order_menu) && !this.MyPawn.IsDead)
				{
					// Input is rescaled by its clamped magnitude squared, so a half-tilted stick
					// gives quarter speed. The BAC value adds a slow time-based wobble to the
					// direction.
					float num3 = vector.magnitude;
					vector /= num3;
					num3 = Mathf.Min(1f, num3);
					num3 *= num3;
					vector *= num3;
					num = this.PawnSpeed;
					float num4 = Time.time;
					Vector3 vector3 = this.MyPawn.GetPlayer().BAC * new Vector3(Mathf.Sin(num4 * 0.2f), 0f, Mathf.Cos(num4 * 0.04f)) * num3 * 0.25f;
					float num5 = this.LerpedPawnSpeed;
					// Moving backward uses the default speed, and strafing always does. Only
					// forward motion uses the speed carried over from the last frame.
					if (vector.z < 0f)
					{
						num5 = this.DefaultPawnSpeed;
					}
					Vector3 a = quaternion * Vector3.Scale(new Vector3(this.DefaultPawnSpeed, 0f, num5), Vector3.ClampMagnitude(vector + vector3, 1f));
					Vector3 vector4 = (vector + vector3).normalized;
					vector4.Scale(new Vector3(this.DefaultPawnSpeed, this.DefaultPawnSpeed, this.LerpedPawnSpeed));
					zero += a * this.PawnSpeedModifier;
					this.LastActiveMovementTime = Time.time;
					flag = true;
				}
				else
				{
					// With no active input, the next frame's speed drops to 0.1, which also scales
					// jetpack air steering.
					num = 0.1f;
				}
				if (flag && this.IsSprinting())
				{
					// Sprinting drains 0.125 stamina per second, reduced by 20% per rank of talent
					// 22, so a rank of 2 drains 0.075 per second.
					this.Stamina -= Time.deltaTime * 0.125f * (1f - this.MyPawn.GetPlayer().Talents[22] * 0.2f);
					this.Stamina = Mathf.Clamp(this.Stamina, 0f, 1f);
					if (!this.sprintSFX)
					{
						if (this.MyPawn.GetPlayer().Gender_IsMale)
						{
							PLMusic.PostEvent("play_sx_player_emote_run", this.MyPawn.gameObject);
						}
						else
						{
							PLMusic.PostEvent("play_sx_player_emote_run_f", this.MyPawn.gameObject);
						}
						this.sprintSFX = true;
					}
				}
				zero += new Vector3(0f, this.yVel, 0f);
				// Movement is skipped entirely for 1 s after a no-movement request, but yVel still
				// accumulates in the meantime.
				if (this.MyPawn.MyCharacterController.enabled && Time.time - this.LastNoMovementRequestTime > 1f)
				{
					this.MyPawn.MyCharacterController.Move(zero * Time.deltaTime);
				}
				this.LerpedPawnSpeed = num;
				if (!PLNetworkManager.Instance.IsTyping)
				{
					// The animation speed eases toward forward input times speed at a rate of 5
					// per second and settles to zero while typing.
					this.LerpedSpeed = Mathf.Lerp(this.LerpedSpeed, vector.z * this.LerpedPawnSpeed, Time.deltaTime * 5f);
					this.MyAnimDir = vector.x * this.LerpedPawnSpeed;
				}
				else
				{
					this.LerpedSpeed = Mathf.Lerp(this.LerpedSpeed, 0f, Time.deltaTime * 5f);
					this.MyAnimDir = 0f;
				}
				this.MyAnimSpeed = this.LerpedSpeed;
			}
		}
		else
		{
			this.Range = 0.7f;
			base.HandleMovement();
		}
		this.UpdateCaptainsChair();
	}

	/// <summary>
	/// While seated with a valid chair pivot, the pawn is pinned to the pivot and the chair turns
	/// with the mouse look. The sit sound plays once per seating because the cached flag clears
	/// whenever the pawn is not seated. The method runs after movement and again in the late camera
	/// update.
	/// </summary>
	private void UpdateCaptainsChair()
	{
		if (this.MyPawn != null && this.MyPawn.GetPlayer() != null && this.MyPawn.GetPlayer().IsSittingInCaptainsChair() && this.MyPawn.CurrentShip != null)
		{
			PLCaptainsChair shipComponent = this.MyPawn.CurrentShip.MyStats.GetShipComponent<PLCaptainsChair>(ESlotType.E_COMP_CAPTAINS_CHAIR, false);
			if (shipComponent != null && shipComponent.MyInstance != null && shipComponent.MyInstance.MalePawnPivot != null)
			{
				if (!this.cachedSittingInCaptainsChairForSFX)
				{
					this.cachedSittingInCaptainsChairForSFX = true;
					PLMusic.PostEvent("play_sx_ship_generic_internal_chair_sit", this.MyPawn.gameObject);
				}
				this.MyPawn.transform.position = shipComponent.MyInstance.MalePawnPivot.position;
				shipComponent.MyInstance.Rot.transform.rotation = this.MyPawn.HorizontalMouseLook.transform.rotation;
				return;
			}
			this.cachedSittingInCaptainsChairForSFX = false;
			return;
		}
		else
		{
			this.cachedSittingInCaptainsChairForSFX = false;
		}
	}

	public override void LateCameraChildTransformUpdate()
	{
		this.UpdateCaptainsChair();
	}

	/// <summary>
	/// Starting at the minimum float lets the pawn sprint from the first frame.
	/// </summary>
	private float LastStaminaUnavailableTime = float.MinValue;

	private float LastActiveMovementTime;

	private float SmoothJetbootAlpha;

	private float LastJetpackActivateTime;

	private bool cachedSittingInCaptainsChairForSFX;

	/// <summary>
	/// Tracks whether the running loop sound is playing, so play and stop events are posted only on
	/// a change.
	/// </summary>
	public bool sprintSFX;
}
