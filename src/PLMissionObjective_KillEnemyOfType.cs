using UnityEngine;

/// <summary>
/// Counts kills of one pawn type. OnPawnDeath adds one to each matching incomplete objective, and
/// CheckIfCompleted marks it done once the count reaches AmountNeeded.
/// </summary>
public class PLMissionObjective_KillEnemyOfType : PLMissionObjective
{
	private EPawnType EnemyType;

	public PLMissionObjective_KillEnemyOfType(EPawnType inType, int inAmountNeeded = 1)
	{
		this.EnemyType = inType;
		this.AmountNeeded = inAmountNeeded;
		// For example, 3 and E_CREWMAN give "Kill 3 crewmen"; an unlisted type adds an empty name.
		this.m_ObjectiveText = "Kill " + this.AmountNeeded.ToString() + " " + this.EnemyNameFromType(this.EnemyType);
	}

	private string EnemyNameFromType(EPawnType inType)
	{
		switch (inType)
		{
		case EPawnType.E_CREWMAN:
			return "crewmen";
		case EPawnType.E_METAL_BANDIT:
			return "metal bandits";
		case EPawnType.E_HEAVY_METAL_BANDIT:
			return "heavy metal bandits";
		case EPawnType.E_LAND_DRONE:
			return "land drones";
		case EPawnType.E_CRYSTAL:
			return "crystals";
		default:
			return string.Empty;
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
	/// Unlike the base class, the count always shows, even " (0/1)" when a single kill is needed.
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
	/// Every matching objective in the shared registry advances, across all missions.
	/// </summary>
	public static void OnPawnDeath(PLPawn inPawn)
	{
		if (inPawn != null)
		{
			foreach (PLMissionObjective plmissionObjective in PLMissionObjective.AllMissionObjectives)
			{
				if (plmissionObjective != null && !plmissionObjective.IsCompleted)
				{
					PLMissionObjective_KillEnemyOfType plmissionObjective_KillEnemyOfType = plmissionObjective as PLMissionObjective_KillEnemyOfType;
					if (plmissionObjective_KillEnemyOfType != null)
					{
						if (plmissionObjective_KillEnemyOfType.EnemyType == inPawn.PawnType)
						{
							plmissionObjective_KillEnemyOfType.AmountCompleted++;
						}
					}
				}
			}
		}
	}
}
