/*
 * Button on a tab-menu player entry that forwards releases to its MyPID display. Each frame the
 * label takes the class color of that player's class. It turns grey when there is no player or the
 * class ID is -1. Hovering shows a tooltip chosen by matching the label text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLTabMenuPlayerInfoButton : MonoBehaviour
{
	public PLOverviewPlayerInfoDisplay MyPID;

	public Text m_Label;

	public Image m_BG;

	private void Start()
	{
		this.m_Label = base.GetComponentInChildren<Text>();
		this.m_BG = base.GetComponent<Image>();
		this.OnHoverOut();
	}

	private void Update()
	{
		// The class ID indexes ClassColors directly, so any ID other than -1 must lie inside that
		// array.
		if (this.MyPID != null && this.MyPID.MyPlayer != null && this.MyPID.MyPlayer.GetClassID() != -1)
		{
			this.m_Label.color = PLGlobal.Instance.ClassColors[this.MyPID.MyPlayer.GetClassID()];
		}
		else
		{
			this.m_Label.color = Color.grey;
		}
	}

	public void OnHoverOver()
	{
		if (this.m_Label != null)
		{
			// Labels that match none of these strings show no tooltip, though hovering out still
			// hides any tooltip already shown.
			if (this.m_Label.text == "Add PiBot" || this.m_Label.text == "Add SciBot" || this.m_Label.text == "Add WeapBot" || this.m_Label.text == "Add EngBot")
			{
				PLInGameUI.SetTooltipMiniText("Adds an AI bot to the crew", true);
			}
			else if (this.m_Label.text == "Remove Bot")
			{
				PLInGameUI.SetTooltipMiniText("Removes an AI bot from the crew", true);
			}
			else if (this.m_Label.text == "AI Priorities")
			{
				PLInGameUI.SetTooltipMiniText("Allows the Captain to set priorities for AI crewmembers.", true);
			}
		}
	}

	public void OnHoverOut()
	{
		PLInGameUI.HideTooltipMini();
	}

	public void OnRelease()
	{
		if (this.MyPID != null)
		{
			this.MyPID.OnButtonPress(this);
		}
	}
}
