/*
 * Heal grenade that heals pawns on its owner's side within HealRadius, with a small heal every
 * frame while it exists and a larger one-off heal when it explodes on the master client. Both
 * heals use the same falloff and are capped at MaxHealth. The grenade sticks to the first surface
 * it hits outside layers 13 and 14, and its light pulses between intensity 4 and 7.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLHealGrenadeInstance : PLGrenadeInstance
{
	[PunRPC]
	public override void Explode()
	{
		// Only the master client plays the explosion sound and applies the burst heal;
		// base.Explode runs on every caller.
		if (PhotonNetwork.isMasterClient)
		{
			PLMusic.PostEvent("play_sx_player_item_healgrenade_explode", base.gameObject);
			PLPlayer owner = PLServer.GetPlayerForPhotonPlayer(base.photonView.owner);
			if (owner != null)
			{
				using (List<PLPawnBase>.Enumerator enumerator = PLGameStatic.Instance.AllPawnBases.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						PLPawnBase pawn = enumerator.Current;
						if (pawn != null && !pawn.IsDead)
						{
							bool isFriendly = pawn.GetIsFriendly();
							// A pawn is healed when its friendliness matches whether the owner is
							// on team 0, so team-0 owners heal friendly pawns and other owners
							// heal unfriendly ones.
							bool ownerIsFriendly = owner.TeamID == 0;
							if (isFriendly == ownerIsFriendly)
							{
								float distanceSqr = Vector3.SqrMagnitude(pawn.transform.position - base.transform.position);
								if (distanceSqr < this.HealRadius * this.HealRadius)
								{
									float distance = Mathf.Sqrt(distanceSqr);
									// With HealRadius 10: a pawn 2 away gives factor 0.8, so it
									// gets the full HealRate. At 5 away the factor is 0.5, giving
									// half the rate. At 8 away the factor is 0.2, so there is no
									// heal.
									float healFactor = 1f - Mathf.Clamp01(distance / this.HealRadius);
									if (healFactor > 0.75f)
									{
										pawn.Health += this.HealRate;
									}
									else if (healFactor > 0.25f)
									{
										pawn.Health += healFactor * this.HealRate;
									}
									// The cap is applied after adding, so a pawn already at full
									// health stays at MaxHealth.
									pawn.Health = Mathf.Min(pawn.Health, pawn.MaxHealth);
								}
							}
						}
					}
				}
			}
		}
		base.Explode();
	}

	protected override void Start()
	{
		base.Start();
		// Set after base.Start so Update's lifeRatio divides by 15.
		this.MaxLifetime = 15f;
		PLMusic.PostEvent("play_sx_player_item_healgrenade_ambient", base.gameObject);
	}

	protected override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
		// Sticks only once and only on the client that owns the photon view; hits on layers 13 and
		// 14 never stick it.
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
		// lifeRatio scales the pulse speed, reaching 12 alpha units per second at a ratio of 1.
		float lifeRatio = Mathf.Clamp01(this.Lifetime / this.MaxLifetime);
		// Direction flips at the bounds, but alpha can overshoot past 0 or 1 by one step, which is
		// why the intensity clamps it.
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
			this.LightAlpha += Time.deltaTime * 12f * Mathf.Clamp01(lifeRatio);
		}
		else
		{
			this.LightAlpha -= Time.deltaTime * 12f * Mathf.Clamp01(lifeRatio);
		}
		this.MainLight.intensity = 4f + Mathf.Clamp01(this.LightAlpha) * 3f;
		PLPlayer owner = PLServer.GetPlayerForPhotonPlayer(base.photonView.owner);
		if (owner != null)
		{
			using (List<PLPawnBase>.Enumerator enumerator = PLGameStatic.Instance.AllPawnBases.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PLPawnBase pawn = enumerator.Current;
					if (pawn != null && !pawn.IsDead)
					{
						bool isFriendly = pawn.GetIsFriendly();
						bool ownerIsFriendly = owner.TeamID == 0;
						if (isFriendly == ownerIsFriendly)
						{
							float distanceSqr = Vector3.SqrMagnitude(pawn.transform.position - base.transform.position);
							if (distanceSqr < this.HealRadius * this.HealRadius)
							{
								float distance = Mathf.Sqrt(distanceSqr);
								float healFactor = 1f - Mathf.Clamp01(distance / this.HealRadius);
								if (healFactor > 0.75f)
								{
									// The continuous heal is a tenth of HealRate per second. For
									// example, HealRate 50 gives 5 health per second in the inner
									// zone.
									pawn.Health += this.HealRate * Time.deltaTime * 0.1f;
								}
								else if (healFactor > 0.25f)
								{
									pawn.Health += healFactor * this.HealRate * Time.deltaTime * 0.1f;
								}
								pawn.Health = Mathf.Min(pawn.Health, pawn.MaxHealth);
							}
						}
					}
				}
			}
		}
	}

	public Light MainLight;

	private float LightAlpha;

	private bool LightGoingUp;

	public float HealRadius;

	public float HealRate;
}
