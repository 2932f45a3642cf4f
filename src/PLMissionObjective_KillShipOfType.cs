using UnityEngine;

/// <summary>
/// Counts destroyed ships of one type. OnShipDeath compares each dead ship's ShipTypeID with the
/// stored type, and CheckIfCompleted marks the objective done once the count reaches AmountNeeded.
/// </summary>
public class PLMissionObjective_KillShipOfType : PLMissionObjective
{
	private EShipType ShipType;

	public PLMissionObjective_KillShipOfType(EShipType inType, int inAmountNeeded = 1)
	{
		this.ShipType = inType;
		this.AmountNeeded = inAmountNeeded;
		if (this.AmountNeeded > 1)
		{
			// For example, 2 and E_WDDRONE1 give "Destroy 2 Small Security Drone(s)"; when one is
			// needed, the text starts with "Destroy the".
			this.m_ObjectiveText = "Destroy " + this.AmountNeeded.ToString() + " " + this.ShipName(this.ShipType);
		}
		else
		{
			this.m_ObjectiveText = "Destroy the " + this.ShipName(this.ShipType);
		}
	}

	public override void CheckIfCompleted()
	{
		base.CheckIfCompleted();
		if (this.AmountCompleted >= this.AmountNeeded)
		{
			this.IsCompleted = true;
		}
	}

	/// <summary>
	/// Always shows the count, even " (0/1)" for a single ship.
	/// </summary>
	protected override string CustomPostString()
	{
		return string.Concat(new string[]
		{
			" (",
			this.AmountCompleted.ToString(),
			"/",
			this.AmountNeeded.ToString(),
			")"
		});
	}

	/// <summary>
	/// Unlisted types give an empty name, which leaves the objective text ending in a space.
	/// </summary>
	private string ShipName(EShipType inType)
	{
		switch (inType)
		{
		case EShipType.E_WDDRONE1:
			return "Small Security Drone(s)";
		case EShipType.E_WDDRONE2:
			return "Security Drone(s)";
		case EShipType.E_WDDRONE3:
			return "Tactical Security Drone(s)";
		case EShipType.E_INTREPID:
			return "Intrepid-class starship(s)";
		case EShipType.E_INTREPID_SC:
			return "Grim Cutlass";
		case EShipType.E_STARGAZER:
			return "Stargazer-class starship(s)";
		case EShipType.E_CARRIER:
			return "Carrier-class starship(s)";
		case EShipType.E_WDCRUISER:
			return "W.D. Cruiser-class starship(s)";
		case EShipType.E_BOARDING_DRONE:
			return "W.D. Transport Drone(s)";
		case EShipType.E_CORRUPTED_DRONE:
			return "Ancient Sentry";
		case EShipType.E_CIVILIAN_FUEL:
			return "Civilian Fuel Ship(s)";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Adds one to every incomplete type objective in the shared registry whose ShipType matches,
	/// across all missions.
	/// </summary>
	public static void OnShipDeath(PLShipInfoBase inShip)
	{
		if (inShip != null)
		{
			foreach (PLMissionObjective plmissionObjective in PLMissionObjective.AllMissionObjectives)
			{
				if (plmissionObjective != null && !plmissionObjective.IsCompleted)
				{
					PLMissionObjective_KillShipOfType plmissionObjective_KillShipOfType = plmissionObjective as PLMissionObjective_KillShipOfType;
					if (plmissionObjective_KillShipOfType != null)
					{
						if (plmissionObjective_KillShipOfType.ShipType == inShip.ShipTypeID)
						{
							plmissionObjective_KillShipOfType.AmountCompleted++;
						}
					}
				}
			}
		}
	}
}
