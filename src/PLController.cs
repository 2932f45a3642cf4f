/*
 * Moves a pawn each frame. Update applies gravity to yVel and picks walking or sprinting speed,
 * scaled by exosuit, encumbrance and status effects. It then calls HandleFlashlight and
 * HandleMovement, and eases look angles for pawns other than the local one. LateUpdate, on the
 * owning client, detects landing and deals fall damage from the vertical speed stored the frame
 * before, then clamps yVel. WalkToTargetPos steers non-player pawns toward TargetPos, snapping
 * there when they drift too far, and writes RootMotionTargetData for the animator.
 */
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class PLController : Photon.MonoBehaviour
{
	public bool IsControllingShip;

	public bool IsControllingTurret;

	public Vector3 TargetPos;

	public Quaternion TargetRot;

	/// <summary>
	/// Smoothed copies of MyAnimSpeed and MyAnimDir, eased toward them at Time.deltaTime * 4 each
	/// frame at the end of WalkToTargetPos.
	/// </summary>
	protected float LerpedSpeed;

	protected float LerpedDir;

	/// <summary>
	/// Heading eased toward the direction to TargetPos while the pawn is farther than half of
	/// Range.
	/// </summary>
	protected Vector3 LerpedVel;

	/// <summary>
	/// Recomputed every Update. Sprinting in an exosuit gives 7 * 0.66 = 4.62. Encumbered walking
	/// gives 4 * 0.5 = 2, since encumbrance also blocks sprinting.
	/// </summary>
	public float PawnSpeed;

	// Walking and sprinting speeds (units a second): the controller is added at run time (AddComponent), so it
	// gets no serialized values.
	public float DefaultPawnSpeed = 4f;

	public float SprintPawnSpeed = 7f;

	/// <summary>
	/// Read through Range: WalkToTargetPos only moves the pawn while it is farther than half this
	/// value.
	/// </summary>
	private float m_Range;

	[HideInInspector]
	public float Bot_TargetXRot;

	[HideInInspector]
	public float Bot_TargetYRot;

	protected float PawnSpeed_LerpSpeed;

	protected float LerpedPawnSpeed;

	/// <summary>
	/// Set in Update to 0.9, plus 0.1 per point of Talents[5] of the cached class-0 friendly player
	/// for team-0 pawns; for example 3 points give 1.2.
	/// </summary>
	protected float PawnSpeedModifier;

	[HideInInspector]
	public float LastCloakedActivatedTime;

	public Transform AI_Item_Target;

	public PLPawn MyPawn;

	/// <summary>
	/// Vertical speed. Gravity lowers it in Update, a grounded controller resets it to -0.1, and
	/// LateUpdate clamps it to [-70, 12].
	/// </summary>
	protected float yVel;

	protected float LastFootstepPlayTime;

	protected float FootstepAudioDelay;

	public float MyAnimSpeed;

	public float MyAnimDir;

	public float StoredYRot;

	public float StoredXRot;

	public PLGame MyGame;

	protected List<PLCommand> MyPrimaryCommands = new List<PLCommand>();

	protected List<PLCommand> MySecondaryCommands = new List<PLCommand>();

	protected List<PLCommand> CommandQueue = new List<PLCommand>();

	public int CurrentGoalNodeID;

	protected PLPathNode TargetNode;

	protected PLPathNode GoalNode;

	public Path Path;

	public Vector3 TargetRelativeLocation;

	public bool IsPlayer;

	protected float LastNetworkPawnUpdateTime;

	private Vector3 ActualTargetPos;

	/// <summary>
	/// Cleared by ResetRecentlyVisitedNodes no more often than once every 2 seconds.
	/// </summary>
	private List<PLPathNode> m_RecentlyVisitedNodes = new List<PLPathNode>();

	/// <summary>
	/// Grows while the pawn is more than 1 unit from TargetPos; past 1.0 a non-master client snaps
	/// the pawn to TargetPos.
	/// </summary>
	private float TimeOutOfGoodRange;

	private float GoodNodeTimer;

	private float LastResetVisitedNodesTime;

	protected float m_JetpackFuel;

	private float stamina;

	public float LastSprintTime;

	[HideInInspector]
	public RootMotionTarget RootMotionTargetData = new RootMotionTarget();

	[HideInInspector]
	public bool IsLocalController;

	protected bool m_JetpackActive;

	protected bool JetpackEnabled;

	protected float JetpackEnabledTime;

	private Vector3 PawnPositionDelta;

	private Vector3 LastFramePawnPosition;

	/// <summary>
	/// Within 1 second of this time WalkToTargetPos holds the pawn still, and within 2 seconds
	/// LateUpdate deals no fall damage.
	/// </summary>
	protected float LastNoMovementRequestTime;

	private bool onGroundCached_LateUpdate;

	/// <summary>
	/// Copy of yVel from the previous LateUpdate, so the landing check sees the fall speed from
	/// before the controller reset it on touching ground.
	/// </summary>
	private float yVel_LateUpdate;

	/// <summary>
	/// Only gates the hard snap when the pawn is more than 5.5 or 9 units away; the slower snap
	/// from TimeOutOfGoodRange ignores it.
	/// </summary>
	public bool TEMP_EnablePositionChange;

	public float JetpackFuel
	{
		get
		{
			return m_JetpackFuel;
		}
		set
		{
			m_JetpackFuel = value;
		}
	}

	public bool JetpackActive
	{
		get
		{
			return m_JetpackActive;
		}
		set
		{
			m_JetpackActive = value;
		}
	}

	public void FlagNoMovementForShortTime()
	{
		LastNoMovementRequestTime = Time.time;
	}

	public float GetLastNoMovementRequestTime()
	{
		return LastNoMovementRequestTime;
	}

	/// <summary>
	/// Networked call. The on or off sound plays only when the state actually changes, but the
	/// flashlight is assigned either way.
	/// </summary>
	[PunRPC]
	public virtual void SetFlashlightStatus(bool enabled)
	{
		if (MyPawn != null && enabled != MyPawn.Flashlight.enabled)
		{
			if (enabled)
			{
				PLMusic.PostEvent("play_player_item_flashlight_on", base.gameObject);
			}
			else
			{
				PLMusic.PostEvent("play_player_item_flashlight_off", base.gameObject);
			}
		}
		if (MyPawn != null)
		{
			MyPawn.Flashlight.enabled = enabled;
		}
	}

	public virtual RootMotionTarget GetRootMotionTarget()
	{
		return RootMotionTargetData;
	}

	public void AddCommand(PLCommand command)
	{
		// Queues the result of Clone, not the caller's instance.
		CommandQueue.Add(command.Clone());
	}

	public List<PLCommand> GetPrimaryCommands()
	{
		return MyPrimaryCommands;
	}

	public List<PLCommand> GetSecondaryCommands()
	{
		return MySecondaryCommands;
	}

	protected virtual void Start()
	{
		TargetRot = Quaternion.identity;
		// No real frame count equals int.MinValue, so the root-motion data counts as never set
		// until WalkToTargetPos stamps Time.frameCount.
		RootMotionTargetData.LastFrameSetTime = int.MinValue;
	}

	/// <summary>
	/// True only when carried weight is strictly above WeightCapacity; false with no player or
	/// inventory. MyPawn must not be null.
	/// </summary>
	public bool IsEncumbered()
	{
		bool result = false;
		if (MyPawn.GetPlayer() != null && MyPawn.GetPlayer().MyInventory != null && MyPawn.GetPlayer().MyInventory.GetCurrentWeight() > MyPawn.GetPlayer().MyInventory.WeightCapacity)
		{
			result = true;
		}
		return result;
	}

	protected virtual void LateUpdate()
	{
		if (MyPawn != null && MyPawn.photonView.isMine)
		{
			PawnPositionDelta = MyPawn.transform.position - LastFramePawnPosition;
			LastFramePawnPosition = MyPawn.transform.position;
			// Being off the ground for less than 0.1 s counts as grounded, so brief bumps don't
			// register as a fall.
			bool flag = MyPawn.GetTimeOffGround() < 0.1f;
			if (onGroundCached_LateUpdate != flag)
			{
				// Damage only on the step from airborne to grounded, for players not just
				// teleported, spawned or held still, and falling faster than 32. A bot whose
				// jetpack was active in the last 0.5 s takes none. Falling at -40 deals 80.
				if (flag && IsPlayer && (double)MyPawn.TimeSinceLastTeleport() > 0.5 && (double)(Time.time - LastNoMovementRequestTime) > 2.0 && MyPawn.Lifetime > 0.5 && yVel_LateUpdate < -32.0 && (MyPawn.GetPlayer() == null || MyPawn.MyPlayer.MyBot == null || (double)(Time.time - MyPawn.MyPlayer.MyBot.JetpackAction_LastActiveTime) > 0.5))
				{
					MyPawn.TakeDamage(Mathf.Abs(yVel_LateUpdate * 2f), false, -1);
				}
				onGroundCached_LateUpdate = flag;
			}
		}
		// Clamping here also caps the fall speed that the next landing check can read, so damage
		// never exceeds 140.
		yVel = Mathf.Clamp(yVel, -70f, 12f);
		yVel_LateUpdate = yVel;
	}

	protected virtual void Update()
	{
		if (MyPawn != null)
		{
			if ((double)MyPawn.TimeSinceLastTeleport() > 0.5)
			{
				// Non-player pawns get gravity only when low (LastHeight under 3) or after 2
				// seconds alive.
				if (IsPlayer || MyPawn.LastHeight < 3.0 || MyPawn.Lifetime > 2.0)
				{
					// Gravity is 24 units/s², with the frame step capped at 0.05 s. It ramps in
					// over 2 s after spawn or teleport: at Lifetime 1 the factor is 0.5, giving 12
					// units/s².
					yVel -= 24f * Mathf.Clamp(Time.deltaTime, 0f, 0.05f) * Mathf.Clamp01(Mathf.Min(MyPawn.TimeSinceLastTeleport(), MyPawn.Lifetime) * 0.5f);
				}
			}
			else
			{
				// For 0.5 s after a teleport the pawn gets no vertical speed.
				yVel = 0f;
			}
		}
		if (IsSprinting())
		{
			LastSprintTime = Time.time;
		}
		IsLocalController = (MyPawn != null && MyPawn == PLNetworkManager.Instance.MyLocalPawn);
		if (MyPawn != null)
		{
			// Root motion is left to the animator only for pawns that this client doesn't drive.
			MyPawn.MyAnim.applyRootMotion = !IsLocalController;
			if (MyPawn.MyCharacterController != null && MyPawn.MyCharacterController.isGrounded)
			{
				yVel = -0.1f;
			}
			MyPawn.IsSprinting = IsSprinting();
			if (PLServer.Instance != null)
			{
				PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
				if (MyPawn.GetPlayer() != null && MyPawn.GetPlayer().TeamID == 0 && cachedFriendlyPlayerOfClass != null)
				{
					PawnSpeedModifier = 0.9f + cachedFriendlyPlayerOfClass.Talents[5] * 0.1f;
				}
				else
				{
					PawnSpeedModifier = 0.9f;
				}
			}
			else
			{
				PawnSpeedModifier = 0.9f;
			}
			if (!IsSprinting())
			{
				PawnSpeed = DefaultPawnSpeed;
			}
			else
			{
				PawnSpeed = SprintPawnSpeed;
			}
			if (MyPawn.GetExosuitIsActive())
			{
				PawnSpeed *= 0.66f;
			}
			if (IsEncumbered())
			{
				PawnSpeed *= 0.5f;
			}
			foreach (PawnStatusEffect myStatusEffect in MyPawn.MyStatusEffects)
			{
				if (myStatusEffect != null && myStatusEffect.Type == EPawnStatusEffectType.SUPER_FULL)
				{
					// Each SUPER_FULL effect multiplies again, so two of them give 0.66 * 0.66 ≈
					// 0.44.
					PawnSpeed *= 0.66f;
				}
			}
			HandleFlashlight();
			HandleMovement();
			if (MyPawn != PLNetworkManager.Instance.MyLocalPawn)
			{
				if (!IsPlayer)
				{
					// Bots copy the stored angles as they are; players below ease toward the
					// networked TargetRot at rate 5, with pitch negated.
					MyPawn.VerticalMouseLook.RotationY = StoredYRot;
					MyPawn.HorizontalMouseLook.RotationX = StoredXRot;
				}
				else
				{
					MyPawn.VerticalMouseLook.RotationY = Mathf.LerpAngle(MyPawn.VerticalMouseLook.RotationY, 0f - MyPawn.TargetRot.eulerAngles.x, Mathf.Clamp01(Time.deltaTime * 5f));
					MyPawn.HorizontalMouseLook.RotationX = Mathf.LerpAngle(MyPawn.HorizontalMouseLook.RotationX, MyPawn.TargetRot.eulerAngles.y, Mathf.Clamp01(Time.deltaTime * 5f));
				}
				// A VR update in the last 2 seconds forces pitch to 0.
				if (Time.time - MyPawn.LastVRNetUpdateTime < 2f)
				{
					MyPawn.VerticalMouseLook.RotationY = 0f;
				}
			}
		}
	}

	public virtual bool SpacebarShouldActivateJetpack()
	{
		// True only for the pawn whose player ID matches the local player.
		if (MyPawn != null && MyPawn.GetPlayer() != null && MyPawn.GetPlayer().GetPlayerID() == PLNetworkManager.Instance.LocalPlayerID)
		{
			return true;
		}
		return false;
	}

	protected virtual void HandleFlashlight()
	{
	}

	protected virtual bool IsSprinting()
	{
		if (MyPawn != null)
		{
			// Encumbrance cancels sprinting even when the pawn requests it.
			return MyPawn.IsSprinting && !IsEncumbered();
		}
		return false;
	}

	public void ResetMovement()
	{
		GoalNode = null;
		// Needs a Rigidbody on this GameObject and a non-null MyPawn.
		GetComponent<Rigidbody>().isKinematic = true;
		MyPawn.MyAnim.SetFloat("Speed", 0f);
		MyPawn.MyAnim.SetFloat("Direction", 0f);
	}

	public void ResetRecentlyVisitedNodes()
	{
		if ((double)(Time.time - LastResetVisitedNodesTime) > 2.0)
		{
			LastResetVisitedNodesTime = Time.time;
			m_RecentlyVisitedNodes.Clear();
		}
	}

	public virtual void OnTeleport()
	{
		Path = null;
		yVel = 0f;
		// Zeroing the cached speed stops the next LateUpdate from treating the pre-teleport fall
		// as a landing.
		yVel_LateUpdate = 0f;
		// Restarting the position delta here keeps the teleport jump out of PawnPositionDelta.
		LastFramePawnPosition = base.transform.position;
	}

	protected virtual void HandleMovement()
	{
		// Movement runs only for pawns whose player has a current TLI.
		if (MyPawn != null && MyPawn.MyPlayer != null && MyPawn.MyPlayer.MyCurrentTLI != null)
		{
			WalkToTargetPos();
		}
	}

	protected void WalkToTargetPos(bool autoRotation = true)
	{
		// Only non-player pawns in hub-initialized games are steered, so IsPlayer is false for the
		// rest of this block.
		if (PLEncounterManager.Instance != null && PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().IsGameInitWithHubID() && !IsPlayer)
		{
			Vector3 relDirToPos = Vector3.zero;
			float relCenterDist = 0f;
			float outerDist = 0f;
			outerDist = Vector3.Distance(TargetPos, MyPawn.transform.position);
			MyPawn.GetDistAndDirToTargetPos(TargetPos, out relDirToPos, out relCenterDist);
			// Shaves 0.05 off the distance so a pawn sitting just on a threshold counts as inside
			// it.
			relCenterDist -= 0.05f;
			float num = 0f;
			// A zero TargetPos counts as unset. The distances above were already measured from it,
			// so the replacement takes effect next frame.
			if (TargetPos == Vector3.zero)
			{
				TargetPos = base.transform.position;
			}
			if ((double)relCenterDist > 1.0)
			{
				if ((double)relCenterDist > 3.5)
				{
					// Far pawns fill the timer faster. At 4 units away it grows 4 per second, so a
					// snap follows after 0.25 s; between 1 and 3.5 units it takes 2 s.
					TimeOutOfGoodRange += Time.deltaTime * relCenterDist;
				}
				else
				{
					TimeOutOfGoodRange += Time.deltaTime * 0.5f;
				}
				if (TimeOutOfGoodRange > 1.0)
				{
					// With IsPlayer false, only non-master clients snap.
					if (IsPlayer || !PhotonNetwork.isMasterClient)
					{
						base.transform.position = TargetPos;
						TimeOutOfGoodRange = 0f;
					}
				}
			}
			else
			{
				TimeOutOfGoodRange = 0f;
			}
			// On the master client, or when TEMP_EnablePositionChange is off, this branch does
			// nothing, so a far pawn doesn't fall through to steering.
			if (((double)relCenterDist > 5.5 || (double)outerDist > 9.0) && (IsPlayer || !PhotonNetwork.isMasterClient))
			{
				if (TEMP_EnablePositionChange)
				{
					base.transform.position = TargetPos;
				}
			}
			else if ((double)relCenterDist > (double)Range * 0.5)
			{
				// The turn rate is full at 2 or more units away and bottoms out at 0.3 of it under
				// 0.6 units.
				LerpedVel = Vector3.Slerp(LerpedVel, relDirToPos, Time.deltaTime * 8f * Mathf.Clamp(relCenterDist * 0.5f, 0.3f, 1f));
				num = PawnSpeed;
				// Capping speed at 15 × distance slows the approach: at 0.1 units the speed is at
				// most 1.5.
				num = Mathf.Clamp(num, 0f, relCenterDist * 15f);
			}
			LerpedPawnSpeed = Mathf.Lerp(LerpedPawnSpeed, num, Mathf.Clamp01(Time.deltaTime * PawnSpeed_LerpSpeed));
			if ((double)relCenterDist > (double)Range * 0.5)
			{
				// Animation speed tapers under 0.67 units, and the direction value is the sideways
				// part of the heading.
				MyAnimSpeed = Mathf.Min(1f, relCenterDist * 1.5f) * LerpedPawnSpeed;
				MyAnimDir = Vector3.Dot(relDirToPos, base.transform.right) * LerpedPawnSpeed;
			}
			else
			{
				MyAnimSpeed = 0f;
				MyAnimDir = 0f;
			}
			// The pawn stays frozen briefly after FlagNoMovementForShortTime, and while it is
			// under 15 s old and more than 5 units up.
			if (Time.time - LastNoMovementRequestTime < 1f || (MyPawn.Lifetime < 15.0 && MyPawn.LastHeight > 5.0))
			{
				RootMotionTargetData.AnimDir = 0f;
				RootMotionTargetData.AnimSpeed = 0f;
				RootMotionTargetData.LastFrameSetTime = Time.frameCount;
				if (MyPawn.MyCharacterController.enabled)
				{
					MyPawn.MyCharacterController.Move(Vector3.zero);
				}
				MyAnimSpeed = 0f;
				MyAnimDir = 0f;
			}
			else
			{
				if (MyPawn.MyCharacterController.enabled)
				{
					// The controller moves only vertically here; horizontal motion comes from the
					// root-motion parameters computed next.
					MyPawn.MyCharacterController.Move(new Vector3(0f, yVel, 0f) * Time.deltaTime);
				}
				PLPawn.CalculateRootMotion_AnimParameters(ref RootMotionTargetData, TargetPos, base.transform.position, MyPawn.HorizontalMouseLook.transform, 6f);
				RootMotionTargetData.LastFrameSetTime = Time.frameCount;
			}
			LerpedSpeed = Mathf.Lerp(LerpedSpeed, MyAnimSpeed, Time.deltaTime * 4f);
			LerpedDir = Mathf.Lerp(LerpedDir, MyAnimDir, Time.deltaTime * 4f);
		}
	}

	public static float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
	{
		// Maps the ±180 result into [0, 360), so -90 becomes 270.
		return (SignedAngleBetween180(a, b, n) + 360f) % 360f;
	}

	public static float SignedAngleBetween180(Vector3 a, Vector3 b, Vector3 n)
	{
		// The sign comes from which side of normal n the cross product lies; for parallel vectors
		// Mathf.Sign(0) returns 1.
		float f = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));
		float num = Vector3.Angle(a, b) * f;
		return num;
	}

	public void GetRelativeLocationAndRotationFromLoc(Vector3 inPos, out float relDist, out float relInitAngle, out float ourRelRotX, out float ourRelRotY, float inSpeed)
	{
		float num = 0.15f;
		if (MyPawn != null)
		{
			// Measures from a point 0.15 × inSpeed ahead of the pawn, so faster requests aim from
			// farther forward.
			Vector3 vector = MyPawn._transform.position + MyPawn._transform.forward * num * inSpeed;
			Vector3 up = Vector3.up;
			Vector3 a = Vector3.Exclude(up, vector - inPos);
			Vector3 a2 = Vector3.Exclude(up, MyPawn._transform.forward);
			relDist = Vector3.Exclude(up, vector - inPos).magnitude;
			relInitAngle = SignedAngleBetween(a, Vector3.forward, -up);
			ourRelRotX = SignedAngleBetween(a2, Vector3.forward, -up);
			// 57.29578 converts radians to degrees.
			ourRelRotY = MyPawn.VerticalMouseLook.RotationY * 57.29578f;
		}
		else
		{
			relDist = 0f;
			relInitAngle = 0f;
			ourRelRotY = 0f;
			ourRelRotX = 0f;
		}
	}

	public void GetRelativeLocationAndRotationToTargetLoc(Vector3 inPos, Vector3 inTargetLoc, out float relDist, out float relInitAngle, out float ourRelRotX, out float ourRelRotY)
	{
		if (MyPawn != null)
		{
			Vector3 up = Vector3.up;
			if (base.transform.parent != null)
			{
				// When parented, angles are flattened against the parent's up instead of world up.
				up = base.transform.parent.up;
			}
			Vector3 a = Vector3.Exclude(up, inTargetLoc - inPos);
			Vector3 a2 = Vector3.Exclude(up, MyPawn._transform.forward);
			relDist = Vector3.Exclude(up, inTargetLoc - inPos).magnitude;
			relInitAngle = SignedAngleBetween(a, Vector3.forward, -up);
			ourRelRotX = SignedAngleBetween(a2, Vector3.forward, -up);
			ourRelRotY = MyPawn.VerticalMouseLook.RotationY * 57.29578f;
		}
		else
		{
			relDist = 0f;
			relInitAngle = 0f;
			ourRelRotX = 0f;
			ourRelRotY = 0f;
		}
	}

	public virtual void LateCameraChildTransformUpdate()
	{
	}

	public float Range
	{
		get
		{
			return m_Range;
		}
		set
		{
			m_Range = value;
		}
	}

	public float Stamina
	{
		get
		{
			return stamina;
		}
		set
		{
			stamina = value;
		}
	}
}
