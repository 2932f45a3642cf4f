/*
 * Field-only holder pairing one hail choice with its labels, background and two buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayHailTargetChoice
{
	public Text LeftLabel;

	public Text RightLabel;

	public PLHailChoice HailChoice;

	public Image BG;

	public Button Button;

	public Button InvestigateBtn;

	public Image InvestigateBtnBG;
}
