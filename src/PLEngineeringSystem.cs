/*
 * Each frame, while the ship's warp charge flag is set, raises its warp charge by 0.1 per second,
 * clamps it to 0..1 and calls EndWarpCharging at full charge; Activate takes 0.5 off current
 * shields, and a hot reactor can start a fire.
 */
using System;
using UnityEngine;

public class PLEngineeringSystem : PLMainSystem
{
	public override void Activate(PLPawn inPawn)
	{
		this.MyShipInfo.MyStats.ShieldsCurrent -= 0.5f;
	}

	protected override void Update()
	{
		base.Update();
		if (this.MyShipInfo != null)
		{
			if (this.MyShipInfo.MyStats.IsWarpCharging)
			{
				this.MyShipInfo.MyStats.WarpChargeLevel += Time.deltaTime * 0.1f;
			}
			this.MyShipInfo.MyStats.WarpChargeLevel = Mathf.Clamp01(this.MyShipInfo.MyStats.WarpChargeLevel);
			if (this.MyShipInfo.MyStats.WarpChargeLevel == 1f && this.MyShipInfo.MyStats.IsWarpCharging)
			{
				this.EndWarpCharging();
			}
		}
	}

	private void FixedUpdate()
	{
		// Random.Range excludes 120000, so each fixed step has a 1 in 120000 chance; it counts
		// only above 95 percent of max reactor temperature, on the master client, with no fire
		// present.
		if (UnityEngine.Random.Range(0, 120000) == 12 && this.MyShipInfo.MyStats.ReactorTempCurrent / this.MyShipInfo.MyStats.ReactorTempMax > 0.95f && this.MyFire == null && this.MyInstance != null && !this.OnFire && PhotonNetwork.isMasterClient)
		{
			PLServer.Instance.CreateFireAtSystem(this);
		}
	}

	public void StartWarpCharging()
	{
	}

	public void EndWarpCharging()
	{
	}
}
