/*
 * Field-only holder pairing one talent with its label, background, rect and button.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayResearchTalentChoice
{
	public Text LeftLabel;

	public ETalents Talent;

	public Image BG;

	public Button Button;

	public RectTransform BG_Rect;
}
