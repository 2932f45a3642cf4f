/*
 * Holds a UI text label together with a pawn item reference.
 */
using UnityEngine.UI;

public class DisplayInvLine
{
	public Text Label;

	public PLPawnItem Item;
}
