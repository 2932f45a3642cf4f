/*
 * Drives the first-person camera for the viewed pawn. Each update picks the viewed pawn: the local
 * pawn, none under XR, or else a fallback pawn of the local player. It then hands control to an
 * encounter override, copies the pawn's camera pose, orbits a dead pawn with UpdateDeathCamera, or
 * falls back to the player ship's bridge camera. Near offsets are world poses; far offsets are
 * relative to the ship or TLI interior the pawn is in. Tick lets the equals and minus keys step
 * through living team-0 pawns.
 */
using System;
using UnityEngine;
using UnityEngine.XR;

public class PLCameraMode_LocalPawn : PLCameraMode_GameBase
{
	public PLCameraMode_LocalPawn()
	{
		this.SunShaftsEnabledInThisMode = false;
	}

	public override string GetModeString()
	{
		return "LocalPawn";
	}

	public override void BeginMode(PLCameraSystem inSys)
	{
		base.BeginMode(inSys);
	}

	/// <summary>
	/// Fixed 60-degree field of view while the viewed pawn's exterior view is active, otherwise the
	/// base value.
	/// </summary>
	public override float GetFOV(bool isMainCamera)
	{
		if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.ExteriorViewActive())
		{
			return 60f;
		}
		return base.GetFOV(isMainCamera);
	}

	public override void Tick(PLCameraSystem inSys)
	{
		base.Tick(inSys);
		if (Input.GetKeyUp(KeyCode.Equals))
		{
			this.NextViewPawn();
		}
		if (Input.GetKeyUp(KeyCode.Minus))
		{
			this.PrevViewPawn();
		}
	}

	/// <summary>
	/// Fallback when there is no local pawn: the first living pawn of the local player in AllPawns
	/// order, else the first dead one, else null.
	/// </summary>
	private PLPawn GetAvailableViewPawn()
	{
		foreach (PLPawn pawn in PLGameStatic.Instance.AllPawns)
		{
			if (pawn != null && !pawn.IsDead && pawn.GetPlayer() == PLNetworkManager.Instance.LocalPlayer)
			{
				return pawn;
			}
		}
		foreach (PLPawn deadPawn in PLGameStatic.Instance.AllPawns)
		{
			if (deadPawn != null && deadPawn.IsDead && deadPawn.GetPlayer() == PLNetworkManager.Instance.LocalPlayer)
			{
				return deadPawn;
			}
		}
		return null;
	}

	private void NextViewPawn()
	{
		this.AdvancePawnID(true);
	}

	private void PrevViewPawn()
	{
		this.AdvancePawnID(false);
	}

	/// <summary>
	/// Walks AllPawns from the stored index, wrapping around and trying each other index once, and
	/// stops at the first living pawn whose player has TeamID 0. The current index is never retried
	/// because i starts at 1. If nothing matches, ViewPawnID is kept and CurrentViewPawn stays
	/// null. With zero or one pawns the loop does not run.
	/// </summary>
	private void AdvancePawnID(bool inForward)
	{
		int count = PLGameStatic.Instance.AllPawns.Count;
		int viewPawnID = this.ViewPawnID;
		int candidateID = 0;
		this.CurrentViewPawn = null;
		for (int i = 1; i < count; i++)
		{
			if (inForward)
			{
				candidateID = (viewPawnID + i) % count;
			}
			else
			{
				// C# remainder keeps the dividend's sign: with 5 pawns and ViewPawnID 0, i = 1
				// gives -1, which the check below turns into 4.
				candidateID = (viewPawnID - i) % count;
			}
			if (candidateID < 0)
			{
				candidateID += count;
			}
			PLPawn pawn = PLGameStatic.Instance.AllPawns[candidateID];
			if (pawn != null && !pawn.IsDead && pawn.GetPlayer() != null && pawn.GetPlayer().TeamID == 0)
			{
				this.ViewPawnID = candidateID;
				this.CurrentViewPawn = pawn;
				break;
			}
		}
	}

	public override bool ShouldShowInterior()
	{
		return true;
	}

	/// <summary>
	/// Orbit camera around a dead pawn, called each frame from UpdateCameraSystem. Input turns the
	/// orbit, the scroll wheel sets the distance, and a throttled raycast pulls the camera in front
	/// of obstacles. The result goes to the near offsets, and far offsets are matched to the pawn's
	/// interior.
	/// </summary>
	private void UpdateDeathCamera(PLCameraSystem inSys, PLPawn inPawn)
	{
		this.TimeSinceTargetChange += Time.deltaTime;
		// A new target resets the orbit to zero angles and distance 2, and restarts the ease-out
		// timer.
		if (this.DeathCamera_LastTarget != inPawn)
		{
			this.DeathCamera_LastTarget = inPawn;
			this.DeathCamera_Rotation = new Vector3(0f, 0f, 0f);
			this.DeathCamera_Dist = 2f;
			this.TimeSinceTargetChange = 0f;
		}
		// The foot sensitivity option is mapped onto 0.1..5 and scaled by 0.4: an option of 0.5
		// gives 0.4 * 2.55 = 1.02 per unit of mouse axis. The joystick uses its own sensitivity
		// instead.
		float sensitivity = 0.4f * Mathf.Lerp(0.1f, 5f, PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("MouseSensitivity_Foot"));
		float yawDelta = PLInput.Instance.GetAxis(PLInput.EInputActionName.view_x) * sensitivity + PLInput.Instance.GetAxis(PLInput.EInputActionName.joystick_view_x) * PLInput.Instance.JoystickSensitivity();
		float pitchDelta = PLInput.Instance.GetAxis(PLInput.EInputActionName.view_y) * sensitivity + PLInput.Instance.GetAxis(PLInput.EInputActionName.joystick_view_y) * PLInput.Instance.JoystickSensitivity();
		this.DeathCamera_Rotation += new Vector3(pitchDelta, yawDelta, 0f);
		// Pitch is held between -85 and -5 degrees, so the orbit direction always tilts upward
		// from the pawn; yaw is unbounded.
		this.DeathCamera_Rotation = new Vector3(Mathf.Clamp(this.DeathCamera_Rotation.x, -85f, -5f), this.DeathCamera_Rotation.y, this.DeathCamera_Rotation.z);
		this.DeathCamera_Dist -= PLInput.Instance.GetAxis(PLInput.EInputActionName.mouse_scrollwheel);
		this.DeathCamera_Dist = Mathf.Clamp(this.DeathCamera_Dist, 1f, 5f);
		Vector3 normalized = (Quaternion.Euler(this.DeathCamera_Rotation) * new Vector3(0f, 0f, 1f)).normalized;
		// Raycasts at most every 0.05 s. A hit shortens the stored distance, and the shorter value
		// stays until scrolling lengthens it.
		if (Time.time - this.LastDeathCameraRaycastTime > 0.05f)
		{
			this.LastDeathCameraRaycastTime = Time.time;
			Ray ray = new Ray(inPawn.transform.position, normalized.normalized);
			RaycastHit raycastHit;
			bool hitSomething = Physics.Raycast(ray, out raycastHit, this.DeathCamera_Dist, inPawn.GetCurrentRaycastCollisionMask());
			if (hitSomething)
			{
				this.DeathCamera_Dist = Vector3.Distance(inPawn.transform.position, raycastHit.point);
			}
		}
		// The distance is capped by the seconds since the target changed, up to 5, so the camera
		// eases outward. For example, 1.5 s after a change with distance 3, it sits 1.5 units out.
		inSys.CurrentTransformPositionOffsetNear = inPawn.transform.position + normalized * Mathf.Clamp(this.DeathCamera_Dist, 0.5f, Mathf.Clamp(this.TimeSinceTargetChange, 0f, 5f));
		inSys.CurrentTransformRotationOffsetNear = Quaternion.LookRotation((inPawn.transform.position - inSys.CurrentTransformPositionOffsetNear).normalized);
		// The far position is the pawn's position in the ship interior's local space; the far
		// rotation reuses the near one.
		if (PLNetworkManager.Instance.ViewedPawn.CurrentShip != null)
		{
			Vector3 currentTransformPositionOffsetFar = PLNetworkManager.Instance.ViewedPawn.CurrentShip.InteriorDynamic.transform.InverseTransformPoint(PLNetworkManager.Instance.ViewedPawn.transform.position);
			inSys.CurrentTransformPositionOffsetFar = currentTransformPositionOffsetFar;
			inSys.CurrentTransformRotationOffsetFar = inSys.CurrentTransformRotationOffsetNear;
			return;
		}
		if (PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI != null && PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.MyBSO != null)
		{
			Vector3 interiorOffsetFar = PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.MyBSO.InteriorParent.transform.InverseTransformPoint(PLNetworkManager.Instance.ViewedPawn.transform.position);
			inSys.CurrentTransformPositionOffsetFar = interiorOffsetFar;
			inSys.CurrentTransformRotationOffsetFar = inSys.CurrentTransformRotationOffsetNear;
			// For an interior attached to its exterior, the object's rotation is removed from the
			// far rotation.
			if (PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.MyBSO.InteriorIsAttachedToExterior)
			{
				inSys.CurrentTransformRotationOffsetFar = Quaternion.Inverse(PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.MyBSO.transform.rotation) * inSys.CurrentTransformRotationOffsetNear;
				return;
			}
		}
		else
		{
			inSys.CurrentTransformPositionOffsetFar = inSys.CurrentTransformPositionOffsetNear;
			inSys.CurrentTransformRotationOffsetFar = inSys.CurrentTransformRotationOffsetNear;
		}
	}

	/// <summary>
	/// Rewrites the network manager's ViewedPawn on every call, even when an encounter then takes
	/// over the camera.
	/// </summary>
	public override void UpdateCameraSystem(PLCameraSystem inSys)
	{
		if (PLNetworkManager.Instance.MyLocalPawn != null)
		{
			PLNetworkManager.Instance.ViewedPawn = PLNetworkManager.Instance.MyLocalPawn;
		}
		else if (XRSettings.enabled)
		{
			PLNetworkManager.Instance.ViewedPawn = null;
		}
		else
		{
			PLNetworkManager.Instance.ViewedPawn = this.GetAvailableViewPawn();
		}
		// Pose source for the camera; it stays null only when no pawn is viewed, which only the
		// bridge-camera branch handles.
		Transform transform = null;
		if (PLNetworkManager.Instance.ViewedPawn != null)
		{
			transform = PLNetworkManager.Instance.ViewedPawn.PawnCamera;
		}
		// In exterior view the appearance camera is used: the last targeted player's pawn if it
		// exists, else the local pawn's.
		if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.ExteriorViewActive())
		{
			if (PLCustomPawnMenu.LastTargetedPlayer != null && PLCustomPawnMenu.LastTargetedPlayer.GetPawn() != null)
			{
				transform = PLCustomPawnMenu.LastTargetedPlayer.GetPawn().PawnCustomAppearanceCamera;
			}
			else
			{
				transform = PLNetworkManager.Instance.MyLocalPawn.PawnCustomAppearanceCamera;
			}
		}
		// An encounter override replaces all placement below, including the shadow distance.
		if (PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().ShouldOverrideUpdateCameraSystem())
		{
			PLEncounterManager.Instance.GetCPEI().UpdateCameraSystemOverride(inSys);
			return;
		}
		if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && !PLNetworkManager.Instance.ViewedPawn.IsDead)
		{
			QualitySettings.shadowDistance = 200f;
			if (PLNetworkManager.Instance.ViewedPawn != null)
			{
				// Vertical mouse look becomes negated, scaled pitch on the rotation point before
				// the camera transform's pose is copied.
				PLNetworkManager.Instance.ViewedPawn.CameraRotationPoint.transform.localRotation = Quaternion.Euler(-1f * PLNetworkManager.Instance.ViewedPawn.CameraRotationScale * PLNetworkManager.Instance.ViewedPawn.VerticalMouseLook.RotationY, 0f, 0f);
				inSys.SetCurrentTransformBoth(null);
				inSys.SetCurrentTransformPositionOffsetBoth(transform.position);
				inSys.SetCurrentTransformRotationOffsetBoth(transform.rotation);
				return;
			}
		}
		else
		{
			// Off-planet or dead. Clearing the near transform makes the near offsets world poses.
			// The far transform follows the ship exterior or the TLI object, and otherwise keeps
			// its previous value.
			QualitySettings.shadowDistance = 800f;
			if (PLNetworkManager.Instance.ViewedPawn != null)
			{
				inSys.CurrentTransformNear = null;
				if (PLNetworkManager.Instance.ViewedPawn.CurrentShip != null)
				{
					inSys.CurrentTransformFar = PLNetworkManager.Instance.ViewedPawn.CurrentShip.Exterior.transform;
				}
				else if (PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI != null && PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.MyBSO != null)
				{
					inSys.CurrentTransformFar = PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.MyBSO.transform;
				}
				// Runs before the camera transform is read below, so the copied pose includes this
				// update.
				if (PLNetworkManager.Instance.ViewedPawn.MyController != null)
				{
					PLNetworkManager.Instance.ViewedPawn.MyController.LateCameraChildTransformUpdate();
				}
				if (!PLNetworkManager.Instance.ViewedPawn.IsDead)
				{
					if (PLNetworkManager.Instance.ViewedPawn.CameraRotationPoint != null)
					{
						PLNetworkManager.Instance.ViewedPawn.CameraRotationPoint.transform.localRotation = Quaternion.Euler(-1f * PLNetworkManager.Instance.ViewedPawn.CameraRotationScale * PLNetworkManager.Instance.ViewedPawn.VerticalMouseLook.RotationY, 0f, 0f);
						inSys.CurrentTransformPositionOffsetNear = transform.position;
						inSys.CurrentTransformRotationOffsetNear = transform.rotation;
						// The far position is the pawn's, not the camera's, in interior space,
						// while the far rotation keeps the camera's world rotation.
						if (PLNetworkManager.Instance.ViewedPawn.CurrentShip != null)
						{
							Vector3 currentTransformPositionOffsetFar = PLNetworkManager.Instance.ViewedPawn.CurrentShip.InteriorDynamic.transform.InverseTransformPoint(PLNetworkManager.Instance.ViewedPawn.transform.position);
							inSys.CurrentTransformPositionOffsetFar = currentTransformPositionOffsetFar;
							inSys.CurrentTransformRotationOffsetFar = transform.rotation;
						}
						else if (PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI != null && PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.MyBSO != null)
						{
							Vector3 interiorOffsetFar = PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.MyBSO.InteriorParent.transform.InverseTransformPoint(PLNetworkManager.Instance.ViewedPawn.transform.position);
							inSys.CurrentTransformPositionOffsetFar = interiorOffsetFar;
							inSys.CurrentTransformRotationOffsetFar = transform.rotation;
							if (PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.MyBSO.InteriorIsAttachedToExterior)
							{
								inSys.CurrentTransformRotationOffsetFar = Quaternion.Inverse(PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.MyBSO.transform.rotation) * transform.rotation;
								return;
							}
						}
						else
						{
							// Without a ship or TLI object, the far offsets are reset to zero and
							// identity.
							inSys.CurrentTransformPositionOffsetFar = Vector3.zero;
							inSys.CurrentTransformRotationOffsetFar = Quaternion.identity;
							return;
						}
					}
				}
				else
				{
					this.UpdateDeathCamera(inSys, PLNetworkManager.Instance.ViewedPawn);
					return;
				}
			}
			else if (PLEncounterManager.Instance.PlayerShip != null)
			{
				// No viewed pawn but a player ship exists. The near camera rides the bridge camera
				// transform with zero offsets. The far camera follows the ship exterior, with the
				// bridge pose converted into interior space.
				inSys.CurrentTransformNear = PLEncounterManager.Instance.PlayerShip.BridgeCameraTransform;
				inSys.CurrentTransformPositionOffsetNear = Vector3.zero;
				inSys.CurrentTransformRotationOffsetNear = Quaternion.identity;
				inSys.CurrentTransformFar = PLEncounterManager.Instance.PlayerShip.Exterior.transform;
				if (PLEncounterManager.Instance.PlayerShip.InteriorDynamic != null)
				{
					Vector3 bridgeOffsetFar = PLEncounterManager.Instance.PlayerShip.InteriorDynamic.transform.InverseTransformPoint(PLEncounterManager.Instance.PlayerShip.BridgeCameraTransform.position);
					Vector3 inDir = PLEncounterManager.Instance.PlayerShip.InteriorDynamic.transform.InverseTransformDirection(PLEncounterManager.Instance.PlayerShip.BridgeCameraTransform.forward);
					inSys.CurrentTransformPositionOffsetFar = bridgeOffsetFar;
					inSys.CurrentTransformRotationOffsetFar = PLGlobal.SafeLookRotation(inDir);
				}
				// Moves the local player to the ship's sub hub, with TTIID 0, whenever its current
				// TLI differs from the ship's.
				if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI != PLEncounterManager.Instance.PlayerShip.MyTLI)
				{
					PLNetworkManager.Instance.LocalPlayer.SetSubHubAndTTIID(PLEncounterManager.Instance.PlayerShip.MyTLI.SubHubID, 0);
				}
			}
		}
	}

	/// <summary>
	/// Index into AllPawns last chosen by AdvancePawnID; it starts at 0.
	/// </summary>
	private int ViewPawnID;

	private PLPawn CurrentViewPawn;

	private bool shownInitialShip;

	private float LastDeathCameraRaycastTime;

	/// <summary>
	/// Orbit Euler angles: x is pitch clamped to -85..-5, y is free yaw, and z stays 0.
	/// </summary>
	private Vector3 DeathCamera_Rotation;

	/// <summary>
	/// The first UpdateDeathCamera call resets this to 2, because DeathCamera_LastTarget starts
	/// null.
	/// </summary>
	private float DeathCamera_Dist = 1f;

	private PLPawn DeathCamera_LastTarget;

	private float TimeSinceTargetChange;
}
