/// <summary>
/// Fails the mission once the faction's reputation drops below RepValue. It is complete from the
/// first master check, so it only adds a failure condition.
/// </summary>
public class PLMissionObjective_MaintainRepMin : PLMissionObjective
{
	private int FactionID;

	private int RepValue;

	public PLMissionObjective_MaintainRepMin(int inFactionID, int inRepValue)
	{
		this.FactionID = inFactionID;
		this.RepValue = inRepValue;
	}

	public override void CheckIfCompleted()
	{
		this.IsCompleted = true;
	}

	public override bool CheckForInstantMissionFailure()
	{
		return PLServer.Instance != null && PLServer.Instance.RepLevels[this.FactionID] < this.RepValue;
	}
}
