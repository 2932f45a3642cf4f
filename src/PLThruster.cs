/*
 * Main thruster on conduit 5 that turns throttle into thrust. Each Tick it requests power from
 * throttle magnitude and engineering health, and its thrust follows the power it actually
 * receives. AddStats then adds current and max thrust to the ship, and on the player ship a pilot
 * talent raises current thrust.
 */
using UnityEngine;

public class PLThruster : PLPoweredShipComponent
{
	/// <summary>
	/// Thrust this tick, set by Tick; 0 while idle.
	/// </summary>
	private float m_CurrentOutput;

	private float m_MaxOutput;

	private float m_BaseMaxPower;

	/// <summary>
	/// Per type: thrust (shown ×100; the ship's top speed is 150 × total thrust), base power and
	/// price. Unnamed subtypes (CreateRandom draws up to 4) get the standard thruster's stats.
	/// </summary>
	public PLThruster(EThrusterType inType = EThrusterType.E_THRUSTER_NORMAL, int inLevel = 0)
	{
		ActualSlotType = ESlotType.E_COMP_THRUSTER;
		SubType = (int)inType;
		Level = inLevel;
		SysInstConduit = 5;
		switch (inType)
		{
		case EThrusterType.E_THRUSTER_PERF:
			Name = "Performance Thruster";
			Desc = "More thrust for more power.";
			m_MaxOutput = 0.7f;
			m_BaseMaxPower = 4500f;
			m_MarketPrice = 4000;
			break;
		case EThrusterType.E_THRUSTER_SMALL:
			Name = "Small Thruster";
			Desc = "A small thruster with a low power draw.";
			m_MaxOutput = 0.3f;
			m_BaseMaxPower = 1800f;
			m_MarketPrice = 1000;
			break;
		default:
			Name = "Standard Thruster";
			Desc = "A standard main thruster.";
			m_MaxOutput = 0.5f;
			m_BaseMaxPower = 3000f;
			m_MarketPrice = 2000;
			break;
		}
		UpdateMaxPowerWatts();
	}

	private void UpdateMaxPowerWatts()
	{
		// Max watts grow with level. Tick calls this again so a level change takes effect without
		// rebuilding the part.
		m_MaxPowerUsage_Watts = m_BaseMaxPower * LevelMultiplier(0.3f);
	}

	public override void AddStats(PLShipStats inStats)
	{
		inStats.ThrustOutputCurrent += GetBoostedThrustOutput();
		inStats.ThrustOutputMax += m_MaxOutput * LevelMultiplier(0.18f);
	}

	private float GetBoostedThrustOutput()
	{
		// Each rank of pilot talent 8 adds 10% to current thrust, only on the player ship.
		// ThrustOutputMax is not boosted.
		if (PLServer.Instance != null && ShipStats.Ship != null && ShipStats.Ship.GetIsPlayerShip())
		{
			PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass((int)EClass.Pilot);
			if (cachedFriendlyPlayerOfClass != null)
			{
				return m_CurrentOutput * (1f + cachedFriendlyPlayerOfClass.Talents[8] * 0.1f);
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
			// Reverse throttle draws power like forward: throttle -0.6 at full engineering health
			// requests 60%.
			m_RequestPowerUsage_Percent = Mathf.Clamp01(Mathf.Abs(ShipStats.Ship.MyShipControl.Throttle)) * ShipStats.Ship.EngineeringSystem.GetHealthRatio();
		}
		else
		{
			m_RequestPowerUsage_Percent = 0f;
		}
		// Below a 1% request, the thruster switches off and gives no thrust.
		if (m_RequestPowerUsage_Percent < 0.01f)
		{
			IsPowerActive = false;
			m_CurrentOutput = 0f;
		}
		else
		{
			IsPowerActive = true;
			// A standard thruster at half input with multiplier 1 gives 0.25.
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
		// Shown ×100 and level-scaled, so a standard thruster at multiplier 1 shows 50.
		return (m_MaxOutput * LevelMultiplier(0.18f) * 100f).ToString("0") + "\n";
	}

	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand pLRand = new PLRand(inSeed);
		// The level is a draw raised to inRarity, times 2.7, rounded, so higher inRarity favours
		// lower levels.
		return new PLThruster((EThrusterType)(pLRand.Next() % 5), UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Pow((float)pLRand.NextDouble(), inRarity) * 2.7f));
	}
}
