/*
 * Heals ship systems and some pawns near a thrown grenade. While alive, Update pulses its light
 * and slowly repairs the repairable systems of its ship that lie within 5 units. Explode adds a
 * one-off burst to those systems and heals qualifying pawns before the base explosion runs.
 * OnCollisionEnter pins the grenade to the first valid surface it hits, and it does so only on the
 * owning client.
 */
using UnityEngine;

public class PLRepairGrenadeInstance : PLGrenadeInstance
{
	protected override void Start()
	{
		base.Start();
		PLMusic.PostEvent("play_sx_player_item_repairgrenade_ambient", base.gameObject);
		// This also sets the light pulse in Update, which reaches full speed only once Lifetime
		// reaches 10.
		this.MaxLifetime = 10f;
	}

	[PunRPC]
	public override void Explode()
	{
		if (this.MyTLI != null && this.MyTLI.MyShipInfo != null)
		{
			foreach (PLSystemInstance plsystemInstance in this.MyTLI.MyShipInfo.RepairableSystemInstances)
			{
				if (plsystemInstance != null && plsystemInstance.MySystem != null)
				{
					float num = Vector3.SqrMagnitude(plsystemInstance.transform.position - base.transform.position);
					// A squared distance under 25 means within 5 units, and each system in range
					// gains 5 health, clamped to MaxHealth.
					if (num < 25f)
					{
						plsystemInstance.MySystem.Health += 5f;
						plsystemInstance.MySystem.Health = Mathf.Min(plsystemInstance.MySystem.Health, plsystemInstance.MySystem.MaxHealth);
						plsystemInstance.LastRepairActiveTime = Time.time;
					}
				}
			}
		}
		foreach (PLPawn plpawn in PLGameStatic.Instance.AllPawns)
		{
			// A pawn qualifies only if it shares the grenade's MyCurrentTLI, is alive, is not a
			// preview, has a player with RaceID 2 and is below full health.
			if (plpawn != null && plpawn.MyCurrentTLI == this.MyTLI && !plpawn.IsDead && !plpawn.PreviewPawn && plpawn.GetPlayer() != null && plpawn.GetPlayer().RaceID == 2 && plpawn.Health < plpawn.MaxHealth)
			{
				float sqrMagnitude = (plpawn._transform.position - base.transform.position).sqrMagnitude;
				if (sqrMagnitude < 25f)
				{
					plpawn.Health += 25f;
					// A pawn at 90 of 100 goes to 115, then clamps back to 100.
					plpawn.Health = Mathf.Clamp(plpawn.Health, 0f, plpawn.MaxHealth);
					plpawn.LastRepairActiveTime = Time.time;
				}
			}
		}
		base.Explode();
		PLMusic.PostEvent("play_sx_player_item_repairgrenade_explode", base.gameObject);
	}

	protected override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
		// Layers 13 and 14 never stop the grenade, and sticking happens once, only on the client
		// whose PhotonView isMine.
		if (collision.collider.gameObject.layer != 13 && collision.collider.gameObject.layer != 14 && !this.m_IsStuck && this._photonView != null && this._photonView.isMine)
		{
			this.m_IsStuck = true;
			this._rigidbody.isKinematic = true;
			this._rigidbody.velocity = Vector3.zero;
			this._rigidbody.rotation = Quaternion.LookRotation(collision.contacts[0].normal);
		}
	}

	protected override void Update()
	{
		base.Update();
		// At Lifetime 5 of 10 this is 0.5, so LightAlpha moves 6 per second between 0 and 1, which
		// gives an intensity of 4 to 6.
		float num = Mathf.Clamp01(this.Lifetime / this.MaxLifetime);
		if (this.LightAlpha >= 1f)
		{
			this.LightGoingUp = false;
		}
		else if (this.LightAlpha <= 0f)
		{
			this.LightGoingUp = true;
		}
		if (this.LightGoingUp)
		{
			this.LightAlpha += Time.deltaTime * 12f * Mathf.Clamp01(num);
		}
		else
		{
			this.LightAlpha -= Time.deltaTime * 12f * Mathf.Clamp01(num);
		}
		this.MainLight.intensity = 4f + Mathf.Clamp01(this.LightAlpha) * 2f;
		if (this.MyTLI != null && this.MyTLI.MyShipInfo != null)
		{
			foreach (PLSystemInstance plsystemInstance in this.MyTLI.MyShipInfo.RepairableSystemInstances)
			{
				if (plsystemInstance != null && plsystemInstance.MySystem != null)
				{
					float num2 = Vector3.SqrMagnitude(plsystemInstance.transform.position - base.transform.position);
					if (num2 < 25f)
					{
						plsystemInstance.MySystem.Health += Time.deltaTime;
						plsystemInstance.MySystem.Health = Mathf.Min(plsystemInstance.MySystem.Health, plsystemInstance.MySystem.MaxHealth);
					}
				}
			}
		}
	}

	public Light MainLight;

	private float LightAlpha;

	private bool LightGoingUp = true;

	public float DamageRadius = 7f;

	public float DamageMax = 40f;
}
