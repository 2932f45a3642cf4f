/*
 * Ship inertia thruster component. Each Tick turns the absolute inertia throttle, scaled by
 * engineering system health, into a power request. A request under 1% shuts it off with zero
 * output; otherwise output is max output times received power times a level multiplier. AddStats
 * reports both the current output and the level-scaled maximum. The current output is boosted by a
 * talent of the cached friendly class-1 player when on the player ship.
 */
using UnityEngine;

public partial class PLInertiaThruster : PLPoweredShipComponent
{
	/// <summary>
	/// Per type: rotational thrust (shown ×100; the ship turns at 10000 × total), base power and
	/// price. Unnamed subtypes get the standard inertia thruster's stats.
	/// </summary>
	public PLInertiaThruster(EInertiaThrusterType inType, int inLevel = 0)
	{
		base.ActualSlotType = ESlotType.E_COMP_INERTIA_THRUSTER;
		base.SubType = (int)inType;
		base.Level = inLevel;
		this.SysInstConduit = 6;
		switch (inType)
		{
		case EInertiaThrusterType.E_INFECTED:
			this.Name = "Infected Inertia Thruster";
			this.Desc = "An organic thruster that turns the ship a little faster.";
			this.m_MaxOutput = 0.6f;
			this.m_BaseMaxPower = 2200f;
			this.m_MarketPrice = 3000;
			break;
		case EInertiaThrusterType.E_SUPER:
			this.Name = "Super Inertia Thruster";
			this.Desc = "Turns the ship much faster for more power.";
			this.m_MaxOutput = 0.8f;
			this.m_BaseMaxPower = 3000f;
			this.m_MarketPrice = 5000;
			break;
		case EInertiaThrusterType.E_MINI:
			this.Name = "Mini Inertia Thruster";
			this.Desc = "A small inertia thruster with a low power draw.";
			this.m_MaxOutput = 0.3f;
			this.m_BaseMaxPower = 1200f;
			this.m_MarketPrice = 1000;
			break;
		case EInertiaThrusterType.E_GIMBAL:
			this.Name = "Gimbal Inertia Thruster";
			this.Desc = "A gimballed thruster that turns the ship faster.";
			this.m_MaxOutput = 0.65f;
			this.m_BaseMaxPower = 2400f;
			this.m_MarketPrice = 4000;
			break;
		default:
			this.Name = "Inertia Thruster";
			this.Desc = "Turns the ship.";
			this.m_MaxOutput = 0.5f;
			this.m_BaseMaxPower = 2000f;
			this.m_MarketPrice = 2000;
			break;
		}
		this.UpdateMaxPowerWatts();
	}

	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand rand = new PLRand(inSeed);
		// Level is the rounded value of random^rarity × 2.7, so 0 to 3. For example, 0.5 with
		// rarity 2 gives 0.675, which rounds to level 1.
		return new PLInertiaThruster((EInertiaThrusterType)(rand.Next() % 1), Mathf.RoundToInt(Mathf.Pow((float)rand.NextDouble(), inRarity) * 2.7f));
	}

	private void UpdateMaxPowerWatts()
	{
		// Recomputed each Tick so the power draw follows the current level.
		this.m_MaxPowerUsage_Watts = this.m_BaseMaxPower * base.LevelMultiplier(0.5f, 1f);
	}

	public override void Tick()
	{
		base.Tick();
		// Preview stats skip all power and output updates.
		if (base.ShipStats.isPreview)
		{
			return;
		}
		this.UpdateMaxPowerWatts();
		if (base.ShipStats.Ship.MyShipControl != null)
		{
			// For example, throttle -0.6 with engineering health 0.5 requests 30% power.
			this.m_RequestPowerUsage_Percent = Mathf.Clamp01(Mathf.Abs(base.ShipStats.Ship.MyShipControl.InertiaThrottle)) * base.ShipStats.Ship.EngineeringSystem.GetHealthRatio();
		}
		else
		{
			this.m_RequestPowerUsage_Percent = 0f;
		}
		if (this.m_RequestPowerUsage_Percent < 0.01f)
		{
			this.IsPowerActive = false;
			this.m_CurrentOutput = 0f;
		}
		else
		{
			this.IsPowerActive = true;
			this.m_CurrentOutput = this.m_MaxOutput * this.GetPowerPercentInput() * base.LevelMultiplier(0.18f, 1f);
		}
	}

	public override void AddStats(PLShipStats inStats)
	{
		inStats.InertiaThrustOutputCurrent += this.GetBoostedThrustOutput();
		inStats.InertiaThrustOutputMax += this.m_MaxOutput * base.LevelMultiplier(0.18f, 1f);
	}

	public override string GetStatLineLeft()
	{
		return "Inertia\n";
	}

	public override string GetStatLineRight()
	{
		return (this.m_MaxOutput * base.LevelMultiplier(0.18f, 1f) * 100f).ToString("0") + "\n";
	}

	private float GetBoostedThrustOutput()
	{
		if (PLServer.Instance != null && base.ShipStats.Ship != null && base.ShipStats.Ship.GetIsPlayerShip())
		{
			PLPlayer player = PLServer.Instance.GetCachedFriendlyPlayerOfClass(1);
			if (player != null)
			{
				// Each point of talent 8 adds 10%, so 3 points give 1.3× output.
				return this.m_CurrentOutput * (1f + player.Talents[8] * 0.1f);
			}
		}
		return this.m_CurrentOutput;
	}

	public static PLShipComponent CreateInertiaThrusterFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		// Subtypes 0 and 1, and any value not listed, build a normal thruster; only 2 builds an
		// infected one.
		switch (inSubType)
		{
		case 0:
			return new PLInertiaThruster(EInertiaThrusterType.E_NORMAL, inLevel);
		case 1:
		default:
			return new PLInertiaThruster(EInertiaThrusterType.E_NORMAL, inLevel);
		case 2:
			return new PLInertiaThruster(EInertiaThrusterType.E_INFECTED, inLevel);
		}
	}

	private float m_CurrentOutput;

	private float m_MaxOutput;

	private float m_BaseMaxPower;
}
