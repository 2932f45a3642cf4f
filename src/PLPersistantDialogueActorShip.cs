/*
 * Dialogue actor state for a ship: sets ShipActor and adds a ship name, a special-action flag and
 * a list of ints.
 */
using System.Collections.Generic;

public class PLPersistantDialogueActorShip : PLPersistantDialogueActor
{
	public PLPersistantDialogueActorShip()
	{
		this.ShipActor = true;
	}

	public bool SpecialActionCompleted;

	public string ShipName = string.Empty;

	public List<int> LinesToShowPercent = new List<int>();
}
