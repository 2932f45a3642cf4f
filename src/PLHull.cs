/*
 * Defines the hull component. The constructor sets integrity, armor and price for each subtype.
 * Init fills Current to the level-scaled maximum, and AddStats adds the hull's values into the
 * ship's stat totals on each pass. Tick regenerates some subtypes and applies sector damage on the
 * master client. It then clamps Current to the scaled maximum, so every gain made earlier in the
 * tick is capped. OnWarpToSector heals subtype 3 on arrival in an unvisited sector.
 */
using System.Linq;
using UnityEngine;

public partial class PLHull : PLShipComponent
{
	/// <summary>
	/// Per type: integrity (Max), armor (each point stops 150 damage per hit) and price. The
	/// layered hull (9) works its armor out from damage in AddStats, so it starts at 0. Init
	/// fills Current. Unnamed subtypes get the light hull's stats.
	/// </summary>
	public PLHull(EHullType inType, int inLevel = 0)
	{
		this.ActualSlotType = ESlotType.E_COMP_HULL;
		this.SubType = (int)inType;
		this.Level = inLevel;
		switch (inType)
		{
		case EHullType.E_CCG_HULL:
			this.Name = "CCG Hull";
			this.Desc = "A standard hull.";
			this.m_Max = 1100f;
			this.m_Armor = 0.25f;
			this.m_MarketPrice = 3000;
			break;
		case EHullType.E_CCG_MILITARYGRADE:
			this.Name = "CCG Military Grade Hull";
			this.Desc = "A heavily armored military hull.";
			this.m_Max = 1500f;
			this.m_Armor = 0.5f;
			this.m_MarketPrice = 6000;
			break;
		case EHullType.E_NANO_ACTIVE_HULL:
			this.Name = "Nano Active Hull";
			this.Desc = "Repairs itself by a fifth of the missing integrity on arrival in an unvisited sector.";
			this.m_Max = 1000f;
			this.m_Armor = 0.3f;
			this.m_MarketPrice = 7000;
			break;
		case EHullType.E_CORRUPTED_DRONE_HULL:
			this.Name = "Corrupted Drone Hull";
			this.Desc = "A drone hull that raises the EM signature while on alert.";
			this.m_Max = 900f;
			this.m_Armor = 0.35f;
			this.m_MarketPrice = 3000;
			break;
		case EHullType.E_INFECTED_CARRIER_HULL:
			this.Name = "Infected Carrier Hull";
			this.Desc = "A living hull that regenerates quickly.";
			this.m_Max = 1400f;
			this.m_Armor = 0.4f;
			this.m_MarketPrice = 5000;
			break;
		case EHullType.E_DESTROYER_HULL:
			this.Name = "Destroyer Hull";
			this.Desc = "A massive, heavily armored hull.";
			this.m_Max = 2000f;
			this.m_Armor = 0.6f;
			this.m_MarketPrice = 8000;
			break;
		case EHullType.E_PHASEDRONE_HULL:
			this.Name = "Phase Drone Hull";
			this.Desc = "A light drone hull.";
			this.m_Max = 600f;
			this.m_Armor = 0.2f;
			this.m_MarketPrice = 2500;
			break;
		case EHullType.E_LAYERED_HULL:
			this.Name = "Layered Hull";
			this.Desc = "Its armor grows as its integrity falls, up to 2 at zero integrity.";
			this.m_Max = 1300f;
			this.m_Armor = 0f;
			this.m_MarketPrice = 8000;
			break;
		case EHullType.E_NANO_MACHINES:
			this.Name = "Nano Machine Hull";
			this.Desc = "A hull woven from nano machines.";
			this.m_Max = 1200f;
			this.m_Armor = 0.3f;
			this.m_MarketPrice = 9000;
			break;
		default:
			this.Name = "CCG Light Hull";
			this.Desc = "A light hull.";
			this.m_Max = 800f;
			this.m_Armor = 0.15f;
			this.m_MarketPrice = 1500;
			break;
		}
	}

	public float Current
	{
		get
		{
			return this.m_Current;
		}
		set
		{
			this.m_Current = value;
		}
	}

	public float Max
	{
		get
		{
			return this.m_Max;
		}
		set
		{
			this.m_Max = value;
		}
	}

	public float Armor
	{
		get
		{
			return this.m_Armor;
		}
		set
		{
			this.m_Armor = value;
		}
	}

	public float Defense
	{
		get
		{
			return this.m_Defense;
		}
		set
		{
			this.m_Defense = value;
		}
	}

	public override string GetStatLineLeft()
	{
		return "Integrity\nArmor";
	}

	public override string GetStatLineRight()
	{
		string str = "\n";
		// Integrity is shown as Max times its level multiplier, and armor as armor × 250 times its
		// own multiplier; e.g. 0.25 armor becomes 62.5 before the multiplier, then rounds with
		// format "0".
		float armor = this.Armor;
		return (this.Max * base.LevelMultiplier(0.2f, 1f)).ToString("0") + str + (armor * 250f * base.LevelMultiplier(0.15f, 1f)).ToString("0");
	}

	public override void Init(PLInventory inInventory, int inNetID)
	{
		base.Init(inInventory, inNetID);
		// Starts at full integrity, using the same level-scaled maximum that AddStats reports and
		// Tick clamps to.
		this.Current = this.Max * base.LevelMultiplier(0.2f, 1f);
	}

    private float GetArmorForLayeredHull()
    {
        // The ratio uses the unscaled Max, while Current may reach Max times the level multiplier;
        // Clamp01 caps the ratio at 1, so armor never drops below 0. Example: Current 650 with Max
        // 1300 gives 0.5, so armor is 1.0; Current 0 gives 2. A Max of 0 returns 0 instead of
        // dividing.
        if (this.Max != 0f)
        {
            return (1f - Mathf.Clamp01(this.Current / this.Max)) * 2f;
        }
        return 0f;
    }

	public override void AddStats(PLShipStats inStats)
	{
		inStats.HullMax += this.Max * base.LevelMultiplier(0.2f, 1f);
		inStats.HullCurrent += this.Current;
		if (this.SubType == 9)
		{
			// The computed value overwrites the Armor field, so Armor read between passes holds
			// the value from the last AddStats.
			this.Armor = this.GetArmorForLayeredHull();
		}
		inStats.HullArmor += this.Armor * base.LevelMultiplier(0.15f, 1f);
		inStats.HullDefense += this.Defense * base.LevelMultiplier(0.5f, 1f);
		// Subtype 5 adds 5 EM signature while the ship's alert level is above zero.
		if (this.SubType == 5 && this.ShipStats.Ship.AlertLevel > 0)
		{
			inStats.EMSignature += 5f;
		}
	}

	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand plrand = new PLRand(inSeed);
		// Only subtypes 0 to 3 can roll. The level is the random value raised to inRarity, times
		// 2.7, rounded: 0.8 with rarity 2 gives 0.64 × 2.7 = 1.728, so level 2. A larger rarity
		// pushes levels toward 0.
		return new PLHull((EHullType)(plrand.Next() % 4), Mathf.RoundToInt(Mathf.Pow((float)plrand.NextDouble(), inRarity) * 2.7f));
	}

	public static PLShipComponent CreateHullFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		return new PLHull((EHullType)inSubType, inLevel);
	}

	public override void OnWarpToSector(PLSectorInfo sectorInfo)
	{
		base.OnWarpToSector(sectorInfo);
		if (this.SubType == 3 && !sectorInfo.Visited)
		{
			// Moves a fifth of the gap toward the ship's total HullMax: Current 500 with HullMax
			// 1000 gives 600.
			this.Current = Mathf.Lerp(this.Current, this.ShipStats.HullMax, 0.2f);
		}
	}

	public override void Tick()
	{
		base.Tick();
		// Subtype 6 regenerates 65 integrity per second while equipped on a ship not yet
		// destroyed.
		if (this.ShipStats.Ship != null && this.SubType == 6 && !this.ShipStats.Ship.HasBeenDestroyed && this.IsEquipped)
		{
			this.Current += 65f * Time.deltaTime;
		}
		// Any hull on the alien tentacle eye ship type gains a further 4 per second, on top of any
		// subtype regeneration.
		if (this.ShipStats.Ship != null && this.ShipStats.Ship.ShipTypeID == EShipType.E_ALIEN_TENTACLE_EYE && !this.ShipStats.Ship.HasBeenDestroyed && this.IsEquipped)
		{
			this.Current += 4f * Time.deltaTime;
		}
		// Only the master client deals this damage, at most once a second through
		// LastSectorDamageTime. It deals 10 infected damage while the current encounter disables
		// shields, the ship is out of warp and the game is running.
		if (PLServer.Instance != null && PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().DisableShieldsInSector && !this.ShipStats.Ship.InWarp && PLServer.Instance.GameHasStarted && !PLServer.Instance.PlayerShipIsDestroyed && Time.time - this.LastSectorDamageTime > 1f && PhotonNetwork.isMasterClient)
		{
			this.LastSectorDamageTime = Time.time;
			this.ShipStats.Ship.TakeDamage(10f, true, EDamageType.E_INFECTED, 1f, -1, null, -1);
		}
		// Runs after every gain above, so regeneration never pushes Current past the scaled
		// maximum or below 0.
		this.Current = Mathf.Clamp(this.Current, 0f, this.Max * base.LevelMultiplier(0.2f, 1f));
	}

	private float m_Current;

	private float m_Max;

	private float m_Armor;

	private float m_Defense;

	private float LastSectorDamageTime;
}
