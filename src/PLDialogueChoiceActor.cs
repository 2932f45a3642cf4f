/*
 * Shows one dialogue choice as a label and passes a click to the menu's current actor instance as
 * the chosen line; the hover callbacks only record whether the pointer is over it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLDialogueChoiceActor : MonoBehaviour
{
	public LineData LineData;

	public PLDialogueMenu DialogueMenu;

	public Text ChoiceLeft;

	public Text ChoiceRight;

	private bool IsMouseOver;

	private float LastClickProcessTime = float.MinValue;

	public void OnHoverOver()
	{
		this.IsMouseOver = true;
	}

	public void OnHoverOut()
	{
		this.IsMouseOver = false;
	}

	public void OnClick()
	{
		// A click counts only when a line and an actor instance exist and more than 0.5 seconds
		// have passed since the last counted click, so a fast double click selects once.
		if (this.LineData != null && this.DialogueMenu != null && this.DialogueMenu.CurrentActorInstance != null && Time.time - this.LastClickProcessTime > 0.5f)
		{
			PLMusic.PostEvent("play_sx_playermenu_click_major", this.gameObject);
			this.LastClickProcessTime = Time.time;
			this.DialogueMenu.CurrentActorInstance.SelectChoice(this.LineData, false, true);
		}
	}

	private void Update()
	{
		if (this.LineData != null)
		{
			// Only the first text option is shown, and the right label is always cleared.
			this.ChoiceLeft.text = this.LineData.TextOptions[0];
			this.ChoiceRight.text = string.Empty;
		}
		else
		{
			this.ChoiceLeft.text = string.Empty;
			this.ChoiceRight.text = string.Empty;
		}
	}
}
