/*
 * Drives a snow train level's two-part camera. The near view follows the viewed pawn's camera, and
 * the far view is anchored at TrainStart. The far view is shifted along x by a time offset that
 * wraps every 610 seconds. That offset is resynced from estimated server time on the first update
 * and at random about twice per thousand frames, and otherwise advances by frame time. Culling
 * layers and clip ranges are overridden whenever the local-pawn culling override applies.
 */
using UnityEngine;

public class PLSnowTrainEncounter : PLPersistantPlanetEncounterInstance
{
	private GameObject TrainStart;
	private GameObject TrainRoot;
	/// <summary>
	/// Seconds into the 610-second cycle; secondaryOffset is subtracted from it, and F10 on
	/// internal builds copies the current value there so the shift restarts from zero.
	/// </summary>
	private float secondsOffset;
	private float secondaryOffset = 0;
	private bool firstSync = true;

	public PLSnowTrainEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID )
	{
		LevelID = 82;
		firstSync = true;
	}

	public override void InitGame(int inHubID)
	{
		base.InitGame (inHubID);
		TrainStart = GameObject.Find ("TrainStart");
		TrainRoot = GameObject.Find ("TrainRoot");
	}

	public override int LocalPawnCameraCullingLayerOverride()
	{
		return 16794880;
	}

	public override int MainCameraCullingLayerOverride()
	{
		return -2147483648;
	}

	public override bool ShouldOverrideUpdateCameraSystem()
	{
		// The custom camera update runs under the same condition as the culling override.
		return ShouldOverrideLocalPawnCameraCullingLayer ();
	}

	public override bool ShouldSortPlanetLayers()
	{
		return false;
	}

	public override void GetLocalPawnLayerClipRanges(out float outNearPlane, out float outFarPlane)
	{
		if (ShouldOverrideLocalPawnCameraCullingLayer())
		{
			outNearPlane = 0.03f;
			outFarPlane = 1000f;
		}
		else
		{
			base.GetLocalPawnLayerClipRanges(out outNearPlane , out outFarPlane);
		}
	}

	public override void GetMainCameraLayerClipRanges(out float outNearPlane, out float outFarPlane)
	{
		if (ShouldOverrideLocalPawnCameraCullingLayer())
		{
			outNearPlane = 0.05f;
			outFarPlane = 2500f;
		}
		else
		{
			base.GetMainCameraLayerClipRanges(out outNearPlane , out outFarPlane);
		}
	}

	public override void Update ()
	{
		base.Update ();

		if (PlayerInEncounter) { //only run the sync while you are in the encounter.
			if (PLNetworkManager.Instance.IsInternalBuild && Input.GetKeyDown (KeyCode.F10)) {
				secondaryOffset = secondsOffset;
			}
			// Integer Random.Range excludes its maximum, giving 0 to 999, so the resync chance is
			// 2 in 1000 per frame.
			if (Random.Range (0, 1000) < 2 || firstSync) {
				firstSync = false;
				// Masking keeps the low 31 bits so the value is non-negative; e.g. 1,234,567 ms
				// becomes 1234.567 s, which wraps below to 14.567.
				secondsOffset = (float)((PLServer.Instance.GetEstimatedServerMs () & int.MaxValue) / 1000.0);
			} else {
				secondsOffset += Time.deltaTime;
			}
			secondsOffset %= 610;
		}
	}

	public override void UpdateCameraSystemOverride(PLCameraSystem inSys)
	{
		Transform camTransform = null;
		if (PLNetworkManager.Instance.ViewedPawn != null)
		{
			camTransform = PLNetworkManager.Instance.ViewedPawn.PawnCamera;
		}
		
		if (camTransform == null || PLServer.Instance == null)
		{
			return;
		}
		
		bool isPreviewing = false;
		
		// While the custom pawn menu is open, the previewed player's pawn becomes the viewed pawn.
		if (PLNetworkManager.Instance.MainMenu.ContainsActiveMenuOfType(typeof(PLCustomPawnMenu)))
		{
			PLCustomPawnMenu cpm = PLNetworkManager.Instance.MainMenu.GetTopActiveMenu() as PLCustomPawnMenu;
			if (cpm != null && cpm.MyPlayer != null && cpm.MyPlayer.GetPawn() != null)
			{
				PLNetworkManager.Instance.ViewedPawn = cpm.MyPlayer.GetPawn();
				isPreviewing = true;
			}
		}

		// Exterior view switches the source to an appearance camera, the last targeted player's if
		// available, else the local pawn's.
		if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.ExteriorViewActive())
		{
			if (PLCustomPawnMenu.LastTargetedPlayer != null && PLCustomPawnMenu.LastTargetedPlayer.GetPawn() != null)
			{
				camTransform = PLCustomPawnMenu.LastTargetedPlayer.GetPawn().PawnCustomAppearanceCamera;
			}
			else
			{
				camTransform = PLNetworkManager.Instance.MyLocalPawn.PawnCustomAppearanceCamera;
			}
		}

		QualitySettings.shadowDistance = 800;

		if (PLNetworkManager.Instance.ViewedPawn != null)
		{
			inSys.CurrentTransformNear = null;
			if (TrainStart != null)
			{
				inSys.CurrentTransformFar = TrainStart.transform;
			}
			
			if (PLNetworkManager.Instance.ViewedPawn.MyController != null)
			{
				PLNetworkManager.Instance.ViewedPawn.MyController.LateCameraChildTransformUpdate();
			}

			if (PLNetworkManager.Instance.ViewedPawn.CameraRotationPoint != null)
			{
				PLNetworkManager.Instance.ViewedPawn.CameraRotationPoint.transform.localRotation = Quaternion.Euler(-1f * PLNetworkManager.Instance.ViewedPawn.CameraRotationScale * PLNetworkManager.Instance.ViewedPawn.VerticalMouseLook.RotationY, 0f, 0f);
				
				inSys.CurrentTransformPositionOffsetNear = camTransform.position;
				inSys.CurrentTransformRotationOffsetNear = camTransform.rotation;
			}

			// The pawn's position in TrainRoot space is scaled by 0.025, so the far view moves 1
			// unit per 40 the pawn moves.
			Vector3 zoomInLocalPos = TrainRoot.transform.InverseTransformPoint (PLNetworkManager.Instance.ViewedPawn.transform.position) * 0.025f;
			float offset = secondsOffset - secondaryOffset;

			// Each second of offset shifts the far view 5 units along x; e.g. 10 s gives 50 units.
			inSys.CurrentTransformPositionOffsetFar = zoomInLocalPos + new Vector3 (offset * 5, 0f, 0f);
			inSys.CurrentTransformRotationOffsetFar = camTransform.rotation;
		}
	}
}
