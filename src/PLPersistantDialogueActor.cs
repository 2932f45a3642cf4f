/*
 * Persistent dialogue state for one actor: setup, hostile and ship flags, an actor ID, and the IDs
 * of lines already shown.
 */
using System;
using System.Collections.Generic;

public class PLPersistantDialogueActor
{
	public PLPersistantDialogueActor()
	{
	}

	public bool HasDisplayedLineOfID(int inID)
	{
		// A linear search over the list of shown lines.
		return this.LinesAleradyDisplayed.Contains(inID);
	}

	public bool InitialSetupComplete;

	public bool Hostile;

	public bool ShipActor;

	public string DialogueActorID = string.Empty;

	public List<int> LinesAleradyDisplayed = new List<int>();
}
