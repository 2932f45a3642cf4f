/*
 * Defines maneuvering thrusters, which request power in proportion to the maneuver throttle and
 * turn the power they receive into thrust. Tick refreshes the power ceiling and sets the request
 * from throttle and engineering health. It then computes current output from the fraction of power
 * received. AddStats reports that output, boosted by a crew talent on player ships, along with the
 * level-scaled maximum.
 */
using UnityEngine;

public partial class PLManeuverThruster : PLPoweredShipComponent
{
	/// <summary>
	/// Per type: maneuvering thrust (shown ×100), base power and price. Unnamed subtypes get the
	/// standard maneuvering thruster's stats.
	/// </summary>
	public PLManeuverThruster(EManeuverThrusterType inType = EManeuverThrusterType.E_NORMAL, int inLevel = 0)
	{
		base.ActualSlotType = ESlotType.E_COMP_MANEUVER_THRUSTER;
		base.SubType = (int)inType;
		base.Level = inLevel;
		// Puts the thruster on power bar 7.
		this.SysInstConduit = 7;
		switch (inType)
		{
		case EManeuverThrusterType.E_HEAVY:
			this.Name = "Heavy Maneuvering Thruster";
			this.Desc = "Strong sideways and vertical thrust for more power.";
			this.m_MaxOutput = 0.7f;
			this.m_BaseMaxPower = 3000f;
			this.m_MarketPrice = 3500;
			break;
		case EManeuverThrusterType.E_RACING:
			this.Name = "Racing Maneuvering Thruster";
			this.Desc = "A light, efficient maneuvering thruster.";
			this.m_MaxOutput = 0.6f;
			this.m_BaseMaxPower = 1800f;
			this.m_MarketPrice = 4000;
			break;
		default:
			this.Name = "Maneuvering Thruster";
			this.Desc = "Moves the ship sideways, up and down.";
			this.m_MaxOutput = 0.5f;
			this.m_BaseMaxPower = 2000f;
			this.m_MarketPrice = 2000;
			break;
		}
		this.UpdateMaxPowerWatts();
	}

	private void UpdateMaxPowerWatts()
	{
		this.m_MaxPowerUsage_Watts = this.m_BaseMaxPower * base.LevelMultiplier(0.5f, 1f);
	}

	public override void Tick()
	{
		base.Tick();
		if (base.ShipStats.isPreview)
		{
			return;
		}
		// Recomputed every tick so a level change reaches the power ceiling.
		this.UpdateMaxPowerWatts();
		if (base.ShipStats.Ship.MyShipControl != null)
		{
			// The request is throttle magnitude times engineering health: throttle -0.8 with
			// health 0.5 gives 0.4.
			this.m_RequestPowerUsage_Percent = Mathf.Clamp01(Mathf.Abs(base.ShipStats.Ship.MyShipControl.ManeuverThrottle)) * base.ShipStats.Ship.EngineeringSystem.GetHealthRatio();
		}
		else
		{
			this.m_RequestPowerUsage_Percent = 0f;
		}
		// Requests under 1% switch the thruster off and zero its output rather than draw a
		// trickle.
		if (this.m_RequestPowerUsage_Percent < 0.01f)
		{
			this.IsPowerActive = false;
			this.m_CurrentOutput = 0f;
			return;
		}
		this.IsPowerActive = true;
		// GetPowerPercentInput divides received watts by the ceiling, and returns 1 when the
		// ceiling is 0 or in preview.
		this.m_CurrentOutput = this.m_MaxOutput * base.GetPowerPercentInput() * base.LevelMultiplier(0.18f, 1f);
	}

	private float GetBoostedThrustOutput()
	{
		if (PLServer.Instance != null && base.ShipStats.Ship != null && base.ShipStats.Ship.GetIsPlayerShip())
		{
			PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(1);
			if (cachedFriendlyPlayerOfClass != null)
			{
				// A cached friendly player of class 1 scales output by 1 + 0.1 per point of talent
				// 8: 3 points give ×1.3.
				return this.m_CurrentOutput * (1f + cachedFriendlyPlayerOfClass.Talents[8] * 0.1f);
			}
		}
		return this.m_CurrentOutput;
	}

	public override void AddStats(PLShipStats inStats)
	{
		inStats.ManeuverThrustOutputCurrent += this.GetBoostedThrustOutput();
		// The maximum carries no talent boost, so boosted current output can exceed it.
		inStats.ManeuverThrustOutputMax += this.m_MaxOutput * base.LevelMultiplier(0.18f, 1f);
	}

	public override string GetStatLineLeft()
	{
		return "Maneuver Thrust\n";
	}

	public override string GetStatLineRight()
	{
		// Shown ×100: the standard 0.5 displays as 50 before the level multiplier.
		return (this.m_MaxOutput * base.LevelMultiplier(0.18f, 1f) * 100f).ToString("0") + "\n";
	}

	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand plrand = new PLRand(inSeed);
		// Rolls a subtype from 0 to 2 and a level from 0 to 3.
		return new PLManeuverThruster((EManeuverThrusterType)(plrand.Next() % 3), Mathf.RoundToInt(Mathf.Pow((float)plrand.NextDouble(), inRarity) * 2.7f));
	}

	public static PLShipComponent CreateManeuverThrusterFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		return new PLManeuverThruster((EManeuverThrusterType)inSubType, inLevel);
	}

	private float m_CurrentOutput;

	private float m_MaxOutput;

	private float m_BaseMaxPower;
}
