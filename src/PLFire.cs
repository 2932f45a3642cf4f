/*
 * Simulates one ship fire. While flames are active, Update grows intensity on oxygen, drains the
 * ship's oxygen, and on the master client spreads the fire and damages nearby pawns; at zero
 * intensity it leaves the ship's fire table, tells other clients and is destroyed after 3 seconds.
 * Effects scale with intensity and go dark when its room is not visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLFire : PLMonoBehaviour
{
	// Token: 0x06002BD7 RID: 11223 RVA: 0x00190080 File Offset: 0x0018E280
	protected override void Update()
	{
		if (this.MyShip != null && this.MyRoomArea == null)
		{
			// Among room areas containing the fire, picks the one whose closest box is nearest;
			// the search repeats each frame until an area is found.
			PLRoomArea plroomArea = null;
			float num = float.MaxValue;
			foreach (PLRoomArea plroomArea2 in this.MyShip.AllRoomAreas)
			{
				if (plroomArea2.Contains(this._transform.position))
				{
					float num2 = Vector3.SqrMagnitude(plroomArea2.GetClosestAABB(this._transform.position).transform.position - base.transform.position);
					if (num2 < num)
					{
						plroomArea = plroomArea2;
						num = num2;
					}
				}
			}
			this.MyRoomArea = plroomArea;
		}
		if (this.FlamesActive)
		{
			// Spreading is master-only, with a per-frame chance of 0.006 times intensity (4.2
			// percent at 7), only while HasSpread is unset and the ship has under 20 fires.
			if (this.MyShip != null && PhotonNetwork.isMasterClient && UnityEngine.Random.value < 0.006f * this.Intensity && !this.HasSpread && this.MyShip.CountNonNullFires() < 20)
			{
				this.Spread();
			}
			float num3 = 1f;
			if (PLServer.Instance != null && this.MyShip != null && this.MyShip.GetIsPlayerShip())
			{
				PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(4);
				if (cachedFriendlyPlayerOfClass != null)
				{
					// Each talent point cuts growth by 10 percent, so 3 points give a 0.7
					// multiplier.
					num3 -= cachedFriendlyPlayerOfClass.Talents[19] * 0.1f;
				}
			}
			// Growth needs oxygen of at least 0.03; between 0.02 and 0.03 the fire neither grows
			// nor starves.
			if (this.MyShip.MyStats.OxygenLevel >= 0.03f)
			{
				this.Intensity += Time.deltaTime * 0.07f * num3;
			}
			this.Intensity = Mathf.Clamp(this.Intensity, 0f, 7f);
			if (this.MyShip != null)
			{
				// Oxygen drains at 0.0005 times intensity per second, so a fire at 7 takes 0.0035
				// per second; at or below 0.02 oxygen, intensity drops 0.1 per second.
				this.MyShip.MyStats.OxygenLevel -= Time.deltaTime * 0.0005f * this.Intensity;
				if (this.MyShip.MyStats.OxygenLevel <= 0.02f)
				{
					this.Intensity -= Time.deltaTime * 0.1f;
				}
			}
			// Once a second the master hits pawns closer than the square root of 3, about 1.73
			// units, for 15 through an RPC to all clients.
			if (PhotonNetwork.isMasterClient && Time.time - this.LastDoneDamageTime > 1f && PLNetworkManager.Instance.CurrentGame != null)
			{
				this.LastDoneDamageTime = Time.time;
				foreach (PLPawn plpawn in PLGameStatic.Instance.AllPawns)
				{
					if (plpawn != null && plpawn.ShouldTakeDamage())
					{
						float sqrMagnitude = (plpawn.transform.position - base.transform.position).sqrMagnitude;
						if (sqrMagnitude < 3f)
						{
							plpawn.photonView.RPC("TakeFireDamage", PhotonTargets.All, new object[]
							{
								15f
							});
						}
					}
				}
			}
			// The clamp runs before the starvation decrease, so intensity can dip just below 0
			// here and end the fire.
			if (this.Intensity <= 0f)
			{
				if (this.FireID != -1)
				{
					this.MyShip.AllFires.Remove(this.FireID);
				}
				PLServer.Instance.photonView.RPC("RemoveFireWithID", PhotonTargets.Others, new object[]
				{
					this.MyShip.ShipID,
					this.FireID
				});
				this.FlamesActive = false;
				base.StartCoroutine(this.DestroyInTime(3f));
			}
		}
		else
		{
			this.Intensity = 0f;
		}
		if (this.FirePS != null)
		{
			// At intensity 5 the fire particles live 1.2 seconds at speed 3.5 and emit 25 per
			// second, floor emission hits its cap of 20 and the light reaches 10.
			this.FirePS.startLifetime = 0.7f + 0.1f * this.Intensity;
			this.FirePS.startSpeed = 1f + 0.5f * this.Intensity;
			if (this.MyRoomArea != null && this.MyRoomArea.IsVisible())
			{
				this.FirePS.emissionRate = 5f * this.Intensity;
			}
			else
			{
				this.FirePS.emissionRate = 0f;
			}
		}
		if (this.FloorPS != null)
		{
			if (this.MyRoomArea != null && this.MyRoomArea.IsVisible())
			{
				this.FloorPS.emissionRate = Mathf.Clamp(8f * this.Intensity, 0f, 20f);
			}
			else
			{
				this.FloorPS.emissionRate = 0f;
			}
		}
		if (this.EmbersPS != null)
		{
			this.EmbersPS.startLifetime = 2.5f + 0.1f * this.Intensity;
			if (this.MyRoomArea != null && this.MyRoomArea.IsVisible())
			{
				this.EmbersPS.emissionRate = Mathf.Clamp(3f * this.Intensity, 0f, 20f);
			}
			else
			{
				this.EmbersPS.emissionRate = 0f;
			}
		}
		if (this.MyLight != null)
		{
			if (this.MyRoomArea != null && this.MyRoomArea.IsVisible())
			{
				this.MyLight.intensity = this.Intensity * 2f;
			}
			else
			{
				this.MyLight.intensity = 0f;
			}
		}
	}

	// Token: 0x06002BD8 RID: 11224 RVA: 0x00190545 File Offset: 0x0018E745
	private IEnumerator DestroyInTime(float inSec)
	{
		yield return new WaitForSeconds(inSec);
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	// Token: 0x06002BD9 RID: 11225 RVA: 0x0019055B File Offset: 0x0018E75B
	private void OnDestroy()
	{
		if (PLNetworkManager.Instance != null && !PLNetworkManager.Instance.IsShuttingDown)
		{
			PLMusic.PostEvent("stop_ship_generic_internal_fire_burning", base.gameObject);
		}
	}

	// Token: 0x06002BDA RID: 11226 RVA: 0x00190583 File Offset: 0x0018E783
	public void InitFire(PLShipInfo inShip, int inFireID)
	{
		this.MyShip = inShip;
		this.FireID = inFireID;
		// Registers under the fire ID, replacing any fire already stored for it.
		this.MyShip.AllFires[this.FireID] = this;
	}

	// Token: 0x06002BDB RID: 11227 RVA: 0x001905AC File Offset: 0x0018E7AC
	private void Spread()
	{
		Vector3 inOffset = UnityEngine.Random.onUnitSphere * 2f;
		// Zeroing y keeps the new fire level, leaving a horizontal offset of up to 2 units.
		inOffset.y = 0f;
		if (PLServer.Instance != null)
		{
			PLServer.Instance.CreateFireAtOffset(this, inOffset);
		}
	}

	// Token: 0x04002E92 RID: 11922
	public int FireID = -1;

	// Token: 0x04002E93 RID: 11923
	public float Intensity;

	// Token: 0x04002E94 RID: 11924
	public PLShipInfo MyShip;

	// Token: 0x04002E95 RID: 11925
	public ParticleSystem FirePS;

	// Token: 0x04002E96 RID: 11926
	public ParticleSystem FloorPS;

	// Token: 0x04002E97 RID: 11927
	public ParticleSystem EmbersPS;

	// Token: 0x04002E98 RID: 11928
	public ParticleSystem SmokePS;

	// Token: 0x04002E99 RID: 11929
	private PLRoomArea MyRoomArea;

	// Token: 0x04002E9A RID: 11930
	public bool HasSpread;

	// Token: 0x04002E9B RID: 11931
	public Light MyLight;

	// Token: 0x04002E9C RID: 11932
	private float LastDoneDamageTime = float.MinValue;

	// Token: 0x04002E9D RID: 11933
	private bool FlamesActive = true;
}
