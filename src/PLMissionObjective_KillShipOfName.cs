/// <summary>
/// Counts destroyed ships whose ShipName exactly equals the target name, and completes once
/// AmountNeeded is reached.
/// </summary>
public class PLMissionObjective_KillShipOfName : PLMissionObjective
{
	private string TargetShipName;

	public PLMissionObjective_KillShipOfName(string inName, int inAmountNeeded = 1)
	{
		this.TargetShipName = inName;
		this.AmountNeeded = inAmountNeeded;
		// For example, a target named Raider gives "Destroy the Raider" for one kill, and "Destroy
		// 3 Raider" when 3 are needed.
		if (this.AmountNeeded > 1)
		{
			this.m_ObjectiveText = "Destroy " + this.AmountNeeded.ToString() + " " + this.ShipName();
		}
		else
		{
			this.m_ObjectiveText = "Destroy the " + this.ShipName();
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
	/// Same rule as the base class: the suffix appears only when more than one kill is needed.
	/// </summary>
	protected override string CustomPostString()
	{
		if (this.AmountNeeded > 1)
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
		return string.Empty;
	}

	private string ShipName()
	{
		return this.TargetShipName;
	}

	/// <summary>
	/// Adds one to every incomplete name objective matching inShip.ShipName, in any mission.
	/// </summary>
	public static void OnShipDeath(PLShipInfoBase inShip)
	{
		if (inShip != null)
		{
			foreach (PLMissionObjective plmissionObjective in PLMissionObjective.AllMissionObjectives)
			{
				if (plmissionObjective != null && !plmissionObjective.IsCompleted)
				{
					PLMissionObjective_KillShipOfName plmissionObjective_KillShipOfName = plmissionObjective as PLMissionObjective_KillShipOfName;
					if (plmissionObjective_KillShipOfName != null)
					{
						if (plmissionObjective_KillShipOfName.TargetShipName == inShip.ShipName)
						{
							plmissionObjective_KillShipOfName.AmountCompleted++;
						}
					}
				}
			}
		}
	}
}
