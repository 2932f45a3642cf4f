/*
 * Runs the nuke bay's two-switch arming panel for the ship in MyShipInfo, keyed off
 * NuclearLaunchStage. Each Update caches the room area holding the panel, shows the panel mesh
 * only when the stage is nonzero and that room is visible, and pulses a red light and plays
 * looping sounds while the stage is 2. Clicking a switch collider opens the matching switch
 * locally and sends an RPC to the other clients. Switches close after 5 s below stage 2, are
 * forced open at stage 2 or above, and close at stage 0. Both switches held open at stage 1 for
 * more than 0.5 s raise the stage to 2 and report it to the master client.
 */
using System;
using Pathfinding;
using UnityEngine;
using UnityEngine.XR;

public class PLNukeActivator : MonoBehaviour
{
	public PLShipInfo MyShipInfo;

	/// <summary>
	/// Matched by position with SwitchColliders: a click on collider i plays SwitchAnimations[i]
	/// and sets SwitchStatus[i].
	/// </summary>
	public Animation[] SwitchAnimations;

	public Collider[] SwitchColliders;

	public MeshRenderer MainMesh;

	public string AnimationName;

	/// <summary>
	/// Open state per switch, sized 2 in Start, so at most two switches are tracked.
	/// </summary>
	private bool[] SwitchStatus;

	public int MaterialIndex = 3;

	public Material MeshLightMaterial;

	/// <summary>
	/// Time.time of each switch's last opening, used for the 5 s auto-close and the 0.5 s arming
	/// delay.
	/// </summary>
	public float[] LastSwitchActivationTime;

	/// <summary>
	/// Makes the load and flashing sounds start once per entry into stage 2 and the flashing stop
	/// once on leaving it.
	/// </summary>
	private bool playedNukeLoadSFX;

	/// <summary>
	/// Cached on the first Update that finds a containing room; while it stays null the search
	/// repeats every frame.
	/// </summary>
	private PLRoomArea MyRoomArea;

	private void Start()
	{
		// Reading Renderer.materials gives this renderer its own material instances, so the colour
		// set in Update tints only this mesh.
		this.MeshLightMaterial = this.MainMesh.materials[this.MaterialIndex];
		this.MainMesh.materials[this.MaterialIndex] = this.MeshLightMaterial;
		this.SwitchStatus = new bool[2];
		this.SwitchStatus[0] = false;
		this.SwitchStatus[1] = false;
		this.LastSwitchActivationTime = new float[2];
		this.LastSwitchActivationTime[0] = 0f;
		this.LastSwitchActivationTime[1] = 0f;
		// Adds the ambience component only if it is missing, then sets its event.
		NGUITools.AddMissingComponent<PLAmbientSFXControl>(base.gameObject).Event = "ship_generic_internal_ambience_weapons_nukebay";
	}

	public void OpenSwitch(int index)
	{
		// Playing forward from time 0 with speed 1 opens the switch; CloseSwitch plays the same
		// clip backwards.
		this.SwitchAnimations[index][this.AnimationName].speed = 1f;
		this.SwitchAnimations[index][this.AnimationName].time = 0f;
		this.SwitchAnimations[index].Play(this.AnimationName);
		this.SwitchStatus[index] = true;
		this.LastSwitchActivationTime[index] = Time.time;
	}

	private void CloseSwitch(int index)
	{
		this.SwitchAnimations[index][this.AnimationName].speed = -1f;
		// Starting at the clip's length with speed -1 plays the opening animation in reverse.
		this.SwitchAnimations[index][this.AnimationName].time = this.SwitchAnimations[index][this.AnimationName].length;
		this.SwitchAnimations[index].Play(this.AnimationName);
		this.SwitchStatus[index] = false;
	}

	private void Update()
	{
		// Nothing runs until a local pawn and a ship exist.
		if (PLNetworkManager.Instance.MyLocalPawn == null || this.MyShipInfo == null)
		{
			return;
		}
		if (this.MyRoomArea == null)
		{
			PLRoomArea plroomArea = null;
			float num = float.MaxValue;
			foreach (PLRoomArea plroomArea2 in this.MyShipInfo.AllRoomAreas)
			{
				if (plroomArea2.Contains(base.transform.position))
				{
					// Among room areas that contain the panel, picks the one whose closest AABB
					// transform is nearest, by squared distance.
					float sqrMagnitude = (plroomArea2.GetClosestAABB(base.transform.position).transform.position - base.transform.position).sqrMagnitude;
					if (sqrMagnitude < num)
					{
						plroomArea = plroomArea2;
						num = sqrMagnitude;
					}
				}
			}
			this.MyRoomArea = plroomArea;
		}
		// Hidden at stage 0, when no room area was found, or when that room is not visible.
		this.MainMesh.enabled = (this.MyShipInfo.NuclearLaunchStage != 0 && this.MyRoomArea != null && this.MyRoomArea.IsVisible());
		if (this.MyShipInfo.NuclearLaunchStage == 2)
		{
			if (!this.playedNukeLoadSFX)
			{
				this.playedNukeLoadSFX = true;
				PLMusic.PostEvent("play_ship_generic_internal_weapon_nuke_load", base.gameObject);
				PLMusic.PostEvent("play_ship_generic_internal_weapon_nuke_flashing", base.gameObject);
			}
		}
		else if (this.playedNukeLoadSFX)
		{
			PLMusic.PostEvent("stop_ship_generic_internal_weapon_nuke_flashing", base.gameObject);
			this.playedNukeLoadSFX = false;
		}
		if (this.MeshLightMaterial != null)
		{
			if (this.MyShipInfo.NuclearLaunchStage == 2)
			{
				// Red scaled by |sin(2t)|, which repeats every π/2 ≈ 1.57 s; at t = 0.785 s the
				// factor is 1 (full red), and at t = 1.57 s it is 0. The scale also applies to
				// alpha.
				this.MeshLightMaterial.SetColor("_Color", Color.red * Mathf.Abs(Mathf.Sin(Time.time * 2f)));
			}
			else
			{
				this.MeshLightMaterial.SetColor("_Color", Color.black);
			}
		}
		// Collider index. It is incremented even for null colliders so it stays aligned with
		// SwitchAnimations and SwitchStatus.
		int num2 = 0;
		if (this.SwitchColliders != null && this.SwitchAnimations != null)
		{
			foreach (Collider collider in this.SwitchColliders)
			{
				if (collider != null)
				{
					float num3 = Vector3.Distance(PLNetworkManager.Instance.MyLocalPawn.transform.position, collider.transform.position);
					// Interaction needs the local pawn within 5 units, with neither the tab menu
					// nor the starmap open.
					if (num3 < 5f && !PLTabMenu.Instance.TabMenuActive && !PLStarmap.Instance.IsActive)
					{
						RaycastHit raycastHit = new RaycastHit();
						Ray ray;
						// In XR the ray comes from the VR input module's pointer; otherwise it is
						// cast from a camera through the mouse position.
						if (XRSettings.enabled)
						{
							ray = new Ray(PLTabMenu.Instance.vrInputModule.rayTransform.position, PLTabMenu.Instance.vrInputModule.rayTransform.forward);
						}
						else
						{
							ray = PLCameraSystem.GetACamera().ScreenPointToRay(Input.mousePosition);
						}
						// Tests only this switch's collider, up to 8 units along the ray.
						if (collider.Raycast(ray, out raycastHit, 8f))
						{
							OVRGazePointer.instance.SetPosition(raycastHit.point, raycastHit.normal);
							OVRGazePointer.instance.RequestShow();
							// Acts on release of the click button, so one press opens the switch
							// once.
							if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.click))
							{
								this.OpenSwitch(num2);
								// Others apply the same opening; the local open above is not
								// echoed back.
								PLServer.Instance.photonView.RPC("NuclearStage_SwitchOpen", PhotonTargets.Others, new object[]
								{
									this.MyShipInfo.ShipID,
									num2
								});
							}
						}
					}
				}
				num2++;
			}
			num2 = 0;
			foreach (Animation animation in this.SwitchAnimations)
			{
				// An open switch whose animation has finished closes once more than 5 s have
				// passed since it opened and the stage is still below 2. For example, a switch
				// opened at t = 10 closes on the first frame after t = 15.
				if (!animation.isPlaying && this.SwitchStatus[num2])
				{
					if (Time.time - this.LastSwitchActivationTime[num2] > 5f && this.MyShipInfo.NuclearLaunchStage < 2)
					{
						this.CloseSwitch(num2);
					}
				}
				else if (this.MyShipInfo.NuclearLaunchStage >= 2 && !this.SwitchStatus[num2])
				{
					this.OpenSwitch(num2);
				}
				num2++;
			}
		}
		// Stage 0 closes both switches regardless of timing.
		if (this.MyShipInfo.NuclearLaunchStage == 0)
		{
			if (this.SwitchStatus[0])
			{
				this.CloseSwitch(0);
			}
			if (this.SwitchStatus[1])
			{
				this.CloseSwitch(1);
			}
		}
		// Arming needs both switches open, stage 1, and each opened more than 0.5 s ago. For
		// example, openings at t = 3.0 and t = 3.2 arm on the first frame after t = 3.7.
		if (this.SwitchStatus[0] && this.SwitchStatus[1] && this.MyShipInfo.NuclearLaunchStage == 1 && Time.time - this.LastSwitchActivationTime[0] > 0.5f && Time.time - this.LastSwitchActivationTime[1] > 0.5f)
		{
			this.MyShipInfo.NuclearLaunchStage = 2;
			// The stage is set locally first, then sent to the master client with the ship ID.
			PLServer.Instance.photonView.RPC("NuclearStage_Change", PhotonTargets.MasterClient, new object[]
			{
				this.MyShipInfo.ShipID,
				this.MyShipInfo.NuclearLaunchStage
			});
		}
	}
}
