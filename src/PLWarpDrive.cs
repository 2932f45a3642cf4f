/*
 * Warp drive components add charge rate, jump range and signature to ship stats, scaled by level
 * and by the power they receive. They ask for full power only while the ship prepares a warp. On
 * each warp to a known sector the drive hands charges to the installed programs in SortID order,
 * up to its node count, then tells every ship component the destination. The capacitor program
 * reuses the same charging with a budget of 3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sorts programs by ascending SortID; List.Sort is not stable, so programs with equal SortID may
/// be charged in either order.
/// </summary>
internal class WarpDriveProgramIndexComparer : IComparer<PLWarpDriveProgram>
{
	public int Compare(PLWarpDriveProgram x, PLWarpDriveProgram y)
	{
		int result = x.SortID.CompareTo(y.SortID);
		return result;
	}
}
public partial class PLWarpDrive : PLPoweredShipComponent
{
	public float ChargeSpeed;

	public float WarpRange;

	/// <summary>
	/// Goes to EM signature as is and to QT signature times 1.35, both scaled by power input.
	/// </summary>
	public float EnergySignatureAmt;

	/// <summary>
	/// Charges handed out per jump by ChargePrograms.
	/// </summary>
	public int NumberOfChargingNodes;

	/// <summary>
	/// Per type: charge speed (a rate of 4 fills the charge in 12.5 s), jump range in galaxy
	/// units (shown ×100), program charges per jump, signature, power draw while charging and
	/// price. Unnamed subtypes get the standard jump module's stats.
	/// </summary>
	public PLWarpDrive(EWarpDriveType inType, int inLevel = 0)
	{
		ActualSlotType = ESlotType.E_COMP_WARP;
		SubType = (int)inType;
		Level = inLevel;
		SysInstConduit = 8;
		switch (inType)
		{
		case EWarpDriveType.E_WARPDR_CU_LONGRANGE_JUMP_MODULE:
			Name = "CU Long Range Jump Module";
			Desc = "Jumps farther but charges more slowly.";
			ChargeSpeed = 3f;
			WarpRange = 0.06f;
			NumberOfChargingNodes = 1;
			EnergySignatureAmt = 3.5f;
			m_MaxPowerUsage_Watts = 5500f;
			m_MarketPrice = 3500;
			break;
		case EWarpDriveType.E_WARPDR_GTC_CUSTOM:
			Name = "GTC Custom Warp Drive";
			Desc = "A tuned drive that charges two programs per jump.";
			ChargeSpeed = 5f;
			WarpRange = 0.05f;
			NumberOfChargingNodes = 2;
			EnergySignatureAmt = 3f;
			m_MaxPowerUsage_Watts = 5500f;
			m_MarketPrice = 4000;
			break;
		case EWarpDriveType.E_WARPDR_WDJUMP:
			Name = "WD Jump Drive";
			Desc = "A fast-charging W.D. drive.";
			ChargeSpeed = 6f;
			WarpRange = 0.045f;
			NumberOfChargingNodes = 2;
			EnergySignatureAmt = 4f;
			m_MaxPowerUsage_Watts = 6000f;
			m_MarketPrice = 4500;
			break;
		case EWarpDriveType.E_WARPDR_GTC_SILENT_CRICKET:
			Name = "GTC Silent Cricket";
			Desc = "A drive with a very low signature.";
			ChargeSpeed = 4f;
			WarpRange = 0.05f;
			NumberOfChargingNodes = 2;
			EnergySignatureAmt = 1.5f;
			m_MaxPowerUsage_Watts = 5500f;
			m_MarketPrice = 6000;
			break;
		case EWarpDriveType.E_WARPDR_CU_EXTREMERANGE_JUMP_MODULE:
			Name = "CU Extreme Range Jump Module";
			Desc = "Jumps very far but charges slowly.";
			ChargeSpeed = 3f;
			WarpRange = 0.08f;
			NumberOfChargingNodes = 1;
			EnergySignatureAmt = 4f;
			m_MaxPowerUsage_Watts = 7000f;
			m_MarketPrice = 8000;
			break;
		case EWarpDriveType.E_WARPDR_EXPLORERS:
			Name = "Explorer's Warp Drive";
			Desc = "A long-range drive that charges three programs per jump.";
			ChargeSpeed = 4f;
			WarpRange = 0.07f;
			NumberOfChargingNodes = 3;
			EnergySignatureAmt = 3f;
			m_MaxPowerUsage_Watts = 6500f;
			m_MarketPrice = 9000;
			break;
		case EWarpDriveType.E_WARPDR_SNAPDRIVE:
			Name = "SnapDrive";
			Desc = "Charges very quickly at a short range.";
			ChargeSpeed = 9f;
			WarpRange = 0.045f;
			NumberOfChargingNodes = 2;
			EnergySignatureAmt = 5f;
			m_MaxPowerUsage_Watts = 7500f;
			m_MarketPrice = 9000;
			break;
		case EWarpDriveType.E_WARPDR_CU_WORKHORSE:
			Name = "CU Workhorse";
			Desc = "A dependable drive that charges three programs per jump.";
			ChargeSpeed = 4f;
			WarpRange = 0.05f;
			NumberOfChargingNodes = 3;
			EnergySignatureAmt = 3.5f;
			m_MaxPowerUsage_Watts = 6000f;
			m_MarketPrice = 5000;
			break;
		case EWarpDriveType.E_WARPDR_DARKDRIVE:
			Name = "DarkDrive";
			Desc = "A quick drive with almost no signature.";
			ChargeSpeed = 6f;
			WarpRange = 0.06f;
			NumberOfChargingNodes = 2;
			EnergySignatureAmt = 0.5f;
			m_MaxPowerUsage_Watts = 7000f;
			m_MarketPrice = 12000;
			break;
		default:
			Name = "CU Standard Jump Module";
			Desc = "A standard jump module.";
			ChargeSpeed = 4f;
			WarpRange = 0.045f;
			NumberOfChargingNodes = 1;
			EnergySignatureAmt = 3f;
			m_MaxPowerUsage_Watts = 5000f;
			m_MarketPrice = 2500;
			break;
		}
	}

	/// <summary>
	/// Charge rate and both signatures scale with GetPowerPercentInput, so an unpowered drive adds
	/// only range. Example: the GTC Custom Warp Drive at a level multiplier of 1 and full power
	/// adds 5 charge rate, 3 EM signature and 4.05 QT signature.
	/// </summary>
	public override void AddStats(PLShipStats inStats)
	{
		inStats.WarpChargeRate += ChargeSpeed * LevelMultiplier(0.25f, 1f) * GetPowerPercentInput();
		inStats.WarpRange += WarpRange * LevelMultiplier(0.2f, 1f);
		inStats.EMSignature += EnergySignatureAmt * GetPowerPercentInput();
		inStats.QTSignature += EnergySignatureAmt * 1.35f * GetPowerPercentInput();
	}

	/// <summary>
	/// The same seed gives the same drive. The subtype is Next() % 4, so for a non-negative draw
	/// only the first four enum values occur. Level is RoundToInt(r^inRarity × 2.7) for a draw r
	/// between 0 and 1, and a larger inRarity pulls r^inRarity toward 0. Example: r = 0.9 and
	/// rarity 2 give 0.81 × 2.7 = 2.187, level 2; the ceiling of 2.7 rounds to 3.
	/// </summary>
	public static PLShipComponent CreateRandom(float inRarity, int inSeed)
	{
		PLRand pLRand = new PLRand(inSeed);
		return new PLWarpDrive((EWarpDriveType)(pLRand.Next() % 4), Mathf.RoundToInt(Mathf.Pow((float)pLRand.NextDouble(), inRarity) * 2.7f));
	}

	public static PLShipComponent CreateWarpDriveFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		return new PLWarpDrive((EWarpDriveType)inSubType, inLevel);
	}

	public List<PLWarpDriveProgram> GetActiveChargingPrograms()
	{
		List<PLWarpDriveProgram> list = new List<PLWarpDriveProgram>();
		List<PLShipComponent> componentsOfType = ShipStats.GetComponentsOfType(ESlotType.E_COMP_PROGRAM);
		foreach (PLShipComponent item in componentsOfType)
		{
			PLWarpDriveProgram pLWarpDriveProgram = (PLWarpDriveProgram)item;
			if (pLWarpDriveProgram != null)
			{
				list.Add(pLWarpDriveProgram);
			}
		}
		return list;
	}

	/// <summary>
	/// Power is requested only during the prepping stage; in any other stage, or with no ship, the
	/// request drops to 0 and the drive goes inactive.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if (ShipStats != null && ShipStats.Ship != null && ShipStats.Ship.WarpChargeStage == EWarpChargeStage.E_WCS_PREPPING)
		{
			m_RequestPowerUsage_Percent = 1f;
			IsPowerActive = true;
		}
		else
		{
			m_RequestPowerUsage_Percent = 0f;
			IsPowerActive = false;
		}
	}

	/// <summary>
	/// Spends a budget, NumberOfChargingNodes or overrideChargeCount unless that is -1, on programs
	/// in SortID order. It fills each program to MaxLevelCharges before moving to the next.
	/// Example: with budget 3 and programs at 1/3 and 0/2, the first takes 2 and the second the
	/// remaining 1, ending at 3/3 and 1/2. A full program takes nothing and passes the budget on.
	/// </summary>
	public void ChargePrograms(bool chargeToFull = false, int overrideChargeCount = -1)
	{
		List<PLWarpDriveProgram> list = GetActiveChargingPrograms();
		list.Sort(new WarpDriveProgramIndexComparer());
		int num = NumberOfChargingNodes;
		if (overrideChargeCount != -1)
		{
			num = overrideChargeCount;
		}
		// Every call counts one jump toward talent research, the capacitor's included, and the
		// count stops at 0.
		if (PLServer.Instance.JumpsNeededToResearchTalent > 0)
		{
			PLServer.Instance.JumpsNeededToResearchTalent--;
		}
		foreach (PLWarpDriveProgram item in list)
		{
			if (num <= 0)
			{
				break;
			}
			if (item != null)
			{
				// Filling to full spends no budget, so every program fills as long as the budget
				// starts above 0; a budget of 0 fills none.
				if (chargeToFull)
				{
					item.Level = item.MaxLevelCharges;
					continue;
				}
				int num2 = item.MaxLevelCharges - item.Level;
				if (num2 <= num)
				{
					item.Level += num2;
					num -= num2;
				}
				else
				{
					item.Level += num;
					num = 0;
				}
			}
		}
	}

	/// <summary>
	/// Does nothing for a negative hub ID, one missing from the sector map, or a null entry.
	/// Otherwise it charges programs once with the default budget and then lets each installed
	/// component react to the sector.
	/// </summary>
	public void OnWarpTo(int hubID)
	{
		if (PLGlobal.Instance.Galaxy != null && PLGlobal.Instance.Galaxy.AllSectorInfos != null && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(hubID) && hubID >= 0)
		{
			PLSectorInfo pLSectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[hubID];
			if (pLSectorInfo != null)
			{
				ChargePrograms();
				List<PLShipComponent> allComponents = base.ShipStats.AllComponents;
				foreach (PLShipComponent item in allComponents)
				{
					item.OnWarpToSector(pLSectorInfo);
				}
			}
		}
	}

	public override string GetStatLineLeft()
	{
		return "Charge Rate\nRange\nCharges Per Fuel";
	}

	public override string GetStatLineRight()
	{
		// Whole numbers, one per line under the labels on the left, with range shown times 100.
		// Example: the GTC Custom Warp Drive at multiplier 1 shows 5, 5 and 2.
		return (ChargeSpeed * LevelMultiplier(0.25f, 1f)).ToString("0") + "\n" + (WarpRange * 100f * LevelMultiplier(0.2f, 1f)).ToString("0") + "\n" + NumberOfChargingNodes.ToString("0");
	}

	public override string GetExtraLineRight()
	{
		// Signature with one decimal, such as 3.5, after the base class's extra values; its label
		// comes from GetExtraLineLeft.
		return base.GetExtraLineRight() + EnergySignatureAmt.ToString("0.0") + "\n";
	}

	public override string GetExtraLineLeft()
	{
		return base.GetExtraLineLeft() + "Signature\n";
	}
}
