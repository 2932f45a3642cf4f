/*
 * Lets the local player toggle a lever by clicking its box collider, or pointing at it in VR, and
 * drives the lever's animation, lights and capsule mesh from the ship's WarpCapsuleIsLoaded flag.
 * A pull that lowers the lever while a capsule is loaded sends an RPC asking the master client to
 * charge that ship, then clears the flag locally. Update compares ShouldBeUp, the requested state,
 * with IsUp, the shown state. When they differ it plays the animation forward or in reverse. One
 * second after the last pull, the lever is sent back up on its own.
 */
using UnityEngine;
using UnityEngine.XR;

public class PLWarpFuelBoostLever : MonoBehaviour
{
	public PLWarpFuelBoostLever()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		// Input is read only within 5 units of the lever (25 is the squared distance) and only
		// while the tab menu and starmap are closed.
		if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.PawnCamera != null && this.MyShipInfo != null && Vector3.SqrMagnitude(PLNetworkManager.Instance.MyLocalPawn.transform.position - base.transform.position) < 25f && !PLTabMenu.Instance.TabMenuActive && !PLStarmap.Instance.IsActive)
		{
			RaycastHit raycastHit = new RaycastHit();
			Ray ray;
			if (XRSettings.enabled)
			{
				ray = new Ray(PLTabMenu.Instance.vrInputModule.rayTransform.position, PLTabMenu.Instance.vrInputModule.rayTransform.forward);
			}
			else
			{
				ray = PLCameraSystem.GetACamera().ScreenPointToRay(Input.mousePosition);
			}
			// The ray is tested against this lever's collider alone, up to 8 units, so other
			// geometry cannot block or steal the hit.
			if (this.BoxCollider.Raycast(ray, out raycastHit, 8f))
			{
				OVRGazePointer.instance.SetPosition(raycastHit.point, raycastHit.normal);
				OVRGazePointer.instance.RequestShow();
				// A pull counts on button release, and pulls closer than 0.25 seconds apart are
				// ignored.
				if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.click) && Time.time - this.LastSwitchPulledTime > 0.25f)
				{
					this.LastSwitchPulledTime = Time.time;
					this.ShouldBeUp = !this.ShouldBeUp;
					if (PLNetworkManager.Instance.MyLocalPawn != null)
					{
						PLNetworkManager.Instance.MyLocalPawn.photonView.RPC("Anim_PullLever", PhotonTargets.Others, new object[0]);
					}
					// Only a pull that lowers the lever spends the capsule. Raising it does
					// nothing to the fuel.
					if (!this.ShouldBeUp && this.MyShipInfo.WarpCapsuleIsLoaded)
					{
						PLServer.Instance.photonView.RPC("ServerManualProgramCharge", PhotonTargets.MasterClient, new object[]
						{
							this.MyShipInfo.ShipID
						});
						this.MyShipInfo.WarpCapsuleIsLoaded = false;
					}
				}
			}
		}
		if (this.LightModelRenderer != null && this.FuelIsLoadedLight != null)
		{
			if (this.MyShipInfo.WarpCapsuleIsLoaded)
			{
				// The load sound plays once per load, because the flag is cleared only when the
				// capsule is gone.
				if (!this.playedFuelLoadSFX)
				{
					this.playedFuelLoadSFX = true;
					PLMusic.PostEvent("play_ship_generic_internal_fuel_load", base.gameObject);
				}
				// The light pulses by |sin(4t)|, which repeats about every 0.785 seconds (π/4).
				this.LightModelRenderer.materials[1].SetColor("_Color", Color.green * Mathf.Abs(Mathf.Sin(Time.time * 4f)));
				this.FuelIsLoadedLight.color = Color.green * Mathf.Abs(Mathf.Sin(Time.time * 4f));
			}
			else
			{
				this.playedFuelLoadSFX = false;
				this.LightModelRenderer.materials[1].SetColor("_Color", Color.black);
				this.FuelIsLoadedLight.color = Color.black;
			}
		}
		// After one second without a pull, a lowered lever is requested back up, which plays the
		// reverse animation below.
		if (Time.time - this.LastSwitchPulledTime > 1f && !this.IsUp)
		{
			this.ShouldBeUp = true;
		}
		if (this.CapsuleMeshRenderer != null)
		{
			this.CapsuleMeshRenderer.enabled = this.MyShipInfo.WarpCapsuleIsLoaded;
		}
		if (this.FuelIsLoadedLight != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null)
		{
			// The fuel light is hidden while the viewed player is on a planet, even when a capsule
			// is loaded.
			this.FuelIsLoadedLight.enabled = (!PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && this.MyShipInfo.WarpCapsuleIsLoaded);
		}
		if (!this.ShouldBeUp)
		{
			if (this.IsUp)
			{
				PLMusic.PostEvent("play_ship_generic_internal_lever_pull", base.gameObject);
				PLMusic.PostEvent("play_ship_generic_internal_fuel_use", base.gameObject);
				this.IsUp = false;
				// Lowering plays the clip forward from its start.
				base.GetComponent<Animation>()[this.AnimationName].speed = 1f;
				base.GetComponent<Animation>()[this.AnimationName].time = 0f;
				this.MyAnimation.Play(this.AnimationName);
				return;
			}
		}
		else if (!this.IsUp)
		{
			PLMusic.PostEvent("play_ship_generic_internal_lever_pull", base.gameObject);
			this.IsUp = true;
			// Raising plays the same clip backwards, starting from its end.
			base.GetComponent<Animation>()[this.AnimationName].speed = -1f;
			base.GetComponent<Animation>()[this.AnimationName].time = base.GetComponent<Animation>()[this.AnimationName].length;
			base.GetComponent<Animation>().Play(this.AnimationName);
		}
	}

	public PLShipInfo MyShipInfo;

	/// <summary>
	/// Requested lever position, set by pulls and by the one-second auto-return.
	/// </summary>
	private bool ShouldBeUp = true;

	/// <summary>
	/// Position the animation last moved to. It is compared with ShouldBeUp so that each change
	/// plays only once.
	/// </summary>
	private bool IsUp = true;

	public Animation MyAnimation;

	public BoxCollider BoxCollider;

	public MeshRenderer LightModelRenderer;

	public Light FuelIsLoadedLight;

	public MeshRenderer CapsuleMeshRenderer;

	private float LastSwitchPulledTime;

	public string AnimationName;

	private bool playedFuelLoadSFX;
}
