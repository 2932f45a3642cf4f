/*
 * Drives a bomb that rides on a PLFluffyShipInfo owner's BiscuitAttachPoint until released. Once
 * released it falls free, opens, throws off its cover after four seconds and only then runs the
 * base PLNuke behaviour. On detonation it zeroes subsystem health on every other ship in the
 * encounter. ShouldBeAttached is the networked intent, synced through OnPhotonSerializeView, while
 * IsActuallyAttached records whether the transform is really parented, and Update reconciles the
 * two each frame.
 */
using UnityEngine;

public class PLBiscuitBomb : PLNuke
{
	protected override void Start()
	{
		base.Start();
		// Cached so Update can copy the first smoke system's enabled state onto the second once
		// the cover is off.
		this.SmokeSys2_Emm = this.SmokeSys2.emission;
		// Collected once here, and Update then switches every one of these renderers on or off
		// each frame.
		this.MyRenderers = base.GetComponentsInChildren<Renderer>();
	}

	public override void Update()
	{
		PLFluffyShipInfo fluffyShip = this.OwnerShip as PLFluffyShipInfo;
		// The bomb is hidden when the owner is not a PLFluffyShipInfo. It is also hidden for the
		// local player who controls that ship's sensor dish while the camera is in SensorDish
		// mode.
		bool rendersVisible = fluffyShip != null && (fluffyShip.SensorDishControllerPlayerID != PLNetworkManager.Instance.LocalPlayerID || PLCameraSystem.Instance.GetModeString() != "SensorDish");
		foreach (Renderer renderer in this.MyRenderers)
		{
			renderer.enabled = rendersVisible;
		}
		// While attached the bomb is kinematic with its smoke off, and the early return keeps the
		// timer and base nuke logic from running.
		if (this.ShouldBeAttached)
		{
			if (!this.IsActuallyAttached)
			{
				// Parenting happens once, on the first frame a fluffy ship owner is found; until
				// then it is retried every frame.
				this.UpdateOwnerAndTargetShips();
				if (fluffyShip != null)
				{
					fluffyShip.MyVisibleBomb = this;
					base.transform.SetParent(fluffyShip.BiscuitAttachPoint);
					base.transform.localPosition = Vector3.zero;
					base.transform.localRotation = Quaternion.identity;
					base.transform.localScale = Vector3.one;
					this.IsActuallyAttached = true;
				}
			}
			// Re-zeroed every frame so the bomb stays pinned to the attach point after parenting.
			base.transform.localPosition = Vector3.zero;
			base.transform.localRotation = Quaternion.identity;
			base.transform.localScale = Vector3.one;
			this.SmokeSys_Emm.enabled = false;
			this.MyRigidbody.isKinematic = true;
			return;
		}
		// Counts seconds since release; the cover and base.Update both wait until this passes 4.
		this.TimeUnattached += Time.deltaTime;
		this.MyRigidbody.isKinematic = false;
		// Runs only on the first unattached frame because IsActuallyAttached is cleared inside. It
		// unparents keeping world pose, snaps to the attach point and inherits the ship's velocity
		// plus 3 units/s upward.
		if (this.IsActuallyAttached && fluffyShip != null)
		{
			base.transform.SetParent(null, true);
			base.transform.position = fluffyShip.BiscuitAttachPoint.position;
			base.transform.rotation = fluffyShip.BiscuitAttachPoint.rotation;
			this.MyRigidbody.velocity = fluffyShip.ExteriorRigidbody.velocity + Vector3.up * 3f;
			this.IsActuallyAttached = false;
			this.ShouldLerpSpeed = true;
			this.SetLerpedHeading(fluffyShip.BiscuitAttachPoint.forward);
			this.SetLerpedSpeed(0f);
			base.GetComponent<Animator>().SetTrigger("Open");
		}
		// Example: released at t=0, the cover comes off on the first frame after t=4, and
		// base.Update runs from then on.
		if (this.TimeUnattached > 4f)
		{
			// The cover is launched only once, at the bomb's velocity plus 3 units/s along world
			// -Z.
			if (!this.HandledCoverDisconnect)
			{
				this.CoverCollider.enabled = true;
				this.CoverRigidbody.isKinematic = false;
				this.CoverRigidbody.velocity = this.MyRigidbody.velocity + Vector3.forward * -3f;
				this.HandledCoverDisconnect = true;
			}
			this.SmokeSys2_Emm.enabled = this.SmokeSys_Emm.enabled;
			base.Update();
		}
	}

	public override bool ShouldExplodeOnContact(Collision collision)
	{
		// A bomb still on its ship never detonates from contact, whatever the base rule says.
		return !this.ShouldBeAttached && base.ShouldExplodeOnContact(collision);
	}

	protected override void DamageFunction(Vector3 pos)
	{
		// Applies to every ship in AllShips except the owner, whatever its distance. PLShipInfo
		// ships also have startup switch 0 turned off.
		foreach (PLShipInfoBase ship in PLEncounterManager.Instance.AllShips.Values)
		{
			if (ship != null && ship != this.OwnerShip)
			{
				if (ship.EngineeringSystem != null)
				{
					ship.EngineeringSystem.Health = 0f;
				}
				if (ship.WeaponsSystem != null)
				{
					ship.WeaponsSystem.Health = 0f;
				}
				if (ship.ComputerSystem != null)
				{
					ship.ComputerSystem.Health = 0f;
				}
				if (ship.LifeSupportSystem != null)
				{
					ship.LifeSupportSystem.Health = 0f;
				}
				PLShipInfo shipInfo = ship as PLShipInfo;
				if (shipInfo != null)
				{
					PLServer.Instance.SetStartupSwitchStatus(shipInfo.ShipID, 0, false, null);
				}
			}
		}
	}

	protected override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// Base fields go first in both directions, so this bool must stay after them to keep write
		// and read order matched.
		base.OnPhotonSerializeView(stream, info);
		if (stream.isWriting)
		{
			stream.SendNext(this.ShouldBeAttached);
			return;
		}
		this.ShouldBeAttached = (bool)stream.ReceiveNext();
	}

	/// <summary>
	/// Networked release flag; the first frame it reads false, Update detaches and launches the
	/// bomb.
	/// </summary>
	public bool ShouldBeAttached;

	public Rigidbody CoverRigidbody;

	public Collider CoverCollider;

	public ParticleSystem SmokeSys2;

	private ParticleSystem.EmissionModule SmokeSys2_Emm;

	private bool HandledCoverDisconnect;

	/// <summary>
	/// True once the transform is parented to the attach point; cleared on the release frame.
	/// </summary>
	private bool IsActuallyAttached;

	private float TimeUnattached;

	private Renderer[] MyRenderers;
}
