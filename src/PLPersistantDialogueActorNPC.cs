/// <summary>
/// Dialogue actor state for a non-ship actor: clears ShipActor and adds NPCName.
/// </summary>
public class PLPersistantDialogueActorNPC : PLPersistantDialogueActor
{
	public PLPersistantDialogueActorNPC()
	{
		this.ShipActor = false;
	}

	public string NPCName = string.Empty;
}
