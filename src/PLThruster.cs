using UnityEngine;

public class PLThruster : PLPoweredShipComponent
{
	private float m_CurrentOutput;

	private float m_MaxOutput;

	private float m_BaseMaxPower;

	/// <summary>
	/// The power cap is refreshed every Tick, so level changes take effect on the next tick.
	/// </summary>
	private void UpdateMaxPowerWatts()
	{
		m_MaxPowerUsage_Watts = m_BaseMaxPower * LevelMultiplier(0.3f);
	}

	public override void AddStats(PLShipStats inStats)
	{
		inStats.ThrustOutputCurrent += GetBoostedThrustOutput();
		inStats.ThrustOutputMax += m_MaxOutput * LevelMultiplier(0.18f);
	}

	private float GetBoostedThrustOutput()
	{
		// Only on player ships, each point of the pilot's talent 8 adds 10% thrust. Two points
		// give 1.2 times the output.
		if (PLServer.Instance != null && ShipStats.Ship != null && ShipStats.Ship.GetIsPlayerShip())
		{
			PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(EPlayerClass.E_PILOT);
			if (cachedFriendlyPlayerOfClass != null)
			{
				return m_CurrentOutput * (1f + (float)cachedFriendlyPlayerOfClass.Talents[8] * 0.1f);
			}
		}
		return m_CurrentOutput;
	}

	public override void Tick()
	{
		base.Tick();
		if (ShipStats.isPreview)
		{
			return;
		}
		UpdateMaxPowerWatts();
		if (ShipStats.Ship.MyShipControl != null)
		{
			// Reverse throttle draws the same power as forward because of Abs. Engineering damage
			// lowers the request in proportion.
			m_RequestPowerUsage_Percent = Mathf.Clamp01(Mathf.Abs(ShipStats.Ship.MyShipControl.Throttle)) * ShipStats.Ship.EngineeringSystem.GetHealthRatio();
		}
		else
		{
			m_RequestPowerUsage_Percent = 0f;
		}
		// Below a 1% request the thruster turns off and gives no thrust.
		if (m_RequestPowerUsage_Percent < 0.01f)
		{
			IsPowerActive = false;
			m_CurrentOutput = 0f;
		}
		else
		{
			IsPowerActive = true;
			m_CurrentOutput = m_MaxOutput * GetPowerPercentInput() * LevelMultiplier(0.18f);
		}
	}

	public static PLShipComponent CreateThrusterFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		return new PLThruster((EThrusterType)inSubType, inLevel);
	}

	public override string GetStatLineLeft()
	{
		return "Thrust\n";
	}

	public override string GetStatLineRight()
	{
		return (m_MaxOutput * LevelMultiplier(0.18f) * 100f).ToString("0") + "\n";
	}

	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand pLRand = new PLRand(inSeed);
		// Type is the draw mod 5. Level is round(x^inRarity * 2.7).
		return new PLThruster((EThrusterType)(pLRand.Next() % 5), UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Pow((float)pLRand.NextDouble(), inRarity) * 2.7f));
	}
}
