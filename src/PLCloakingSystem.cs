/*
 * Implements a cloaking component that draws full power while the ship primes or holds its cloak,
 * advances priming in proportion to delivered power, and drops the cloak after a sustained
 * shortfall. lowPowerTime builds while the cloak is up with under 75% power or shields below half,
 * decays otherwise, and is clamped to 0..LowPowerTime_Max. Only the master client turns the cloak
 * off.
 */
using UnityEngine;

public partial class PLCloakingSystem : PLPoweredShipComponent
{
	/// <summary>
	/// Time power was last switched on; the cloak is not dropped within 1 s of that moment.
	/// </summary>
	private float lastPowerRequestedTime;

	/// <summary>
	/// Seconds of accumulated shortfall, kept between 0 and LowPowerTime_Max; GetLowerPowerTime
	/// exposes it.
	/// </summary>
	private float lowPowerTime;

	private bool playPowerSound;

	public static float LowPowerTime_Max = 16f;

	/// <summary>
	/// E_NORMAL is the only cloaking type; it draws power while priming or cloaked.
	/// </summary>
	public PLCloakingSystem(ECloakingSystemType inType, int inLevel = 0)
	{
		base.ActualSlotType = ESlotType.E_COMP_CLOAKING_SYS;
		base.SubType = (int)inType;
		base.Level = inLevel;
		SysInstConduit = 4;
		Name = "Cloaking System";
		Desc = "Hides the ship from sensors. Needs 75% power and shields above half to stay cloaked.";
		m_MaxPowerUsage_Watts = 6000f;
		m_MarketPrice = 8000;
	}

	public static PLShipComponent CreateCloakingSystemFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		return new PLCloakingSystem((ECloakingSystemType)inSubType, inLevel);
	}

	public float GetLowerPowerTime()
	{
		return lowPowerTime;
	}

	public override void Tick()
	{
		base.Tick();
		if (base.ShipStats.isPreview)
		{
			return;
		}
		if (m_RequestPowerUsage_Percent > 0.1f)
		{
			m_RequestPowerUsage_Percent = 1f;
			if (base.ShipStats.Ship.GetIsCloakingSystemActive())
			{
				if (Time.time - lastPowerRequestedTime > 1f && lowPowerTime >= LowPowerTime_Max && PhotonNetwork.isMasterClient)
				{
					lowPowerTime = 0f;
					base.ShipStats.Ship.SetIsCloakingSystemActive(false);
					if (base.ShipStats.Ship.CloakingPanel != null)
					{
						PLMusic.PostEvent("stop_sx_ship_stargazer_cloaking_fail", base.ShipStats.Ship.CloakingPanel.gameObject);
						PLMusic.PostEvent("play_sx_ship_stargazer_cloaking_latch", base.ShipStats.Ship.CloakingPanel.gameObject);
					}
				}
			}
			else if (base.ShipStats.Ship.GetIsCloakingSystemBeingPrimed())
			{
				// At full power priming gains 0.15 per second, so 0 to 1 takes about 6.7 s; at
				// half power, about 13.3 s.
				base.ShipStats.Ship.CloakingSystemPrimeAmt += Time.deltaTime * 0.15f * GetPowerPercentInput();
				base.ShipStats.Ship.CloakingSystemPrimeAmt = Mathf.Clamp01(base.ShipStats.Ship.CloakingSystemPrimeAmt);
			}
			else
			{
				m_RequestPowerUsage_Percent = 0f;
				lowPowerTime -= Time.deltaTime;
			}
		}
		else if (base.ShipStats.Ship.GetIsCloakingSystemActive() || base.ShipStats.Ship.GetIsCloakingSystemBeingPrimed())
		{
			// Requests power again when the cloak is in use but the request had lapsed; the branch
			// above takes over from the next tick.
			m_RequestPowerUsage_Percent = 1f;
		}
		if (base.ShipStats.Ship.GetIsCloakingSystemActive() && (GetPowerPercentInput() < 0.75f || Mathf.Clamp01(base.ShipStats.ShieldsCurrent / base.ShipStats.ShieldsMax) < 0.5f))
		{
			lowPowerTime += Time.deltaTime;
		}
		else
		{
			lowPowerTime -= Time.deltaTime;
		}
		lowPowerTime = Mathf.Clamp(lowPowerTime, 0f, LowPowerTime_Max);
		if (m_RequestPowerUsage_Percent < 0.01f)
		{
			IsPowerActive = false;
		}
		else
		{
			if (!IsPowerActive)
			{
				lastPowerRequestedTime = Time.time;
			}
			IsPowerActive = true;
		}
	}
}
