/*
 * Shows one mission as a panel that opens and closes. Each frame, Update rebuilds the name,
 * description, rewards and effects text from MyDisplayedMission.MyMissionData. It also adds a row
 * for each objective not yet shown, and eases the panel's height and alpha toward the open or
 * closed state. Objective rows are made from ObjectivePrefab inside ObjectiveGrid and recorded in
 * DisplayedObjectives, so an objective already recorded there gets no second row. Each row reads
 * Desc.alpha so it fades with the panel. Nothing runs while MyDisplayedMission is null.
 */
using System.Collections.Generic;
using UnityEngine;
public class PLMissionDisplay : MonoBehaviour
{
	public PLMissionBase MyDisplayedMission;

	public UILabel Name;

	public UIGrid ObjectiveGrid;

	public UISprite RootSprite;

	public UISprite ExpansionBG;

	public UILabel Desc;

	public UILabel RewardsTitle;

	public UILabel Rewards;

	public UILabel EffectsTitle;

	public UILabel EffectsLeft;

	public UILabel EffectsRight;

	public UISprite CloseBtn;

	public GameObject ObjectivePrefab;

	private bool IsMouseOverMissionName;

	private bool IsMouseOverExpansion;

	public bool IsExpanded;

	/// <summary>
	/// Eased toward 1 while IsExpanded and toward 0 otherwise. It sets the heights directly, and
	/// raised to the fourth power it sets the alpha of the lower text.
	/// </summary>
	private float ExpansionPercent;

	private List<PLMissionObjectiveDisplay> DisplayedObjectives = new List<PLMissionObjectiveDisplay>();

	private void Start()
	{
		// Puts the close button at its resting alpha of 0.8 on start.
		OnCloseBtnHoverOut();
	}

	public void OnCloseBtnHoverOver()
	{
		CloseBtn.alpha = 1f;
	}

	public void OnCloseBtnHoverOut()
	{
		CloseBtn.alpha = 0.8f;
	}

	public void OnCloseBtnClick()
	{
		if (MyDisplayedMission != null)
		{
			// Only sets the flag on the mission; on the next frame Update hides and disables the
			// close button.
			MyDisplayedMission.Abandoned = true;
		}
	}

	private void Update()
	{
		if (!(MyDisplayedMission != null))
		{
			return;
		}
		UpdateObjectives();
		if (MyDisplayedMission.Abandoned)
		{
			CloseBtn.alpha = 0f;
			((Behaviour)(object)CloseBtn).enabled = false;
		}
		else
		{
			((Behaviour)(object)CloseBtn).enabled = true;
		}
		if (IsMouseOverExpansion || IsExpanded)
		{
			RootSprite.alpha = Mathf.Lerp(RootSprite.alpha, 1f, Time.deltaTime * 12f);
		}
		else
		{
			RootSprite.alpha = Mathf.Lerp(RootSprite.alpha, 0.6f, Time.deltaTime * 12f);
		}
		SetupLowerInfo();
		// Height of the open body: 160 plus 20 per objective, or the description height plus 40 if
		// that is larger. For example, 3 objectives and a 100-pixel description give max(220, 140)
		// = 220, so the fully open root is 260 tall.
		float num = Mathf.Max(160f + MyDisplayedMission.MyMissionData.Objectives.Count * 20f, Desc.height + 40f);
		ExpansionBG.height = Mathf.RoundToInt(Mathf.Lerp(0f, 120f, ExpansionPercent));
		RootSprite.height = Mathf.RoundToInt(Mathf.Lerp(40f, num + 40f, ExpansionPercent));
		// The heights above use the previous frame's ExpansionPercent, so the size runs one frame
		// behind the eased value.
		if (IsExpanded)
		{
			ExpansionPercent = Mathf.Lerp(ExpansionPercent, 1f, Time.deltaTime * 9f);
		}
		else
		{
			ExpansionPercent = Mathf.Lerp(ExpansionPercent, 0f, Time.deltaTime * 9f);
		}
		// The fourth power keeps the text nearly invisible until the panel is mostly open: at 0.5
		// expansion the alpha is 0.0625.
		float num2 = ExpansionPercent * ExpansionPercent * ExpansionPercent * ExpansionPercent;
		ExpansionBG.alpha = num2;
		RewardsTitle.alpha = num2;
		Rewards.alpha = num2;
		EffectsLeft.alpha = num2;
		EffectsRight.alpha = num2;
		EffectsTitle.alpha = num2;
		Desc.alpha = num2;
	}

	private void SetupLowerInfo()
	{
		Name.text = MyDisplayedMission.MyMissionData.Name;
		Desc.text = MyDisplayedMission.MyMissionData.Desc;
		// The labels are cleared and rebuilt every frame, so they follow any change to the mission
		// data.
		EffectsLeft.text = string.Empty;
		EffectsRight.text = string.Empty;
		Rewards.text = string.Empty;
		if (MyDisplayedMission.MyMissionData.Reward_Credits > 0)
		{
			UILabel rewards = Rewards;
			rewards.text = rewards.text + "+" + MyDisplayedMission.MyMissionData.Reward_Credits.ToString("N0") + " Cr\n";
		}
		if (MyDisplayedMission.MyMissionData.Reward_XP > 0)
		{
			UILabel rewards2 = Rewards;
			rewards2.text = rewards2.text + "+" + MyDisplayedMission.MyMissionData.Reward_XP.ToString("N0") + " XP\n";
		}
		if (MyDisplayedMission.MyMissionData.ChaosModifier != 0)
		{
			string effectsLeftForInt = GetEffectsLeftForInt(MyDisplayedMission.MyMissionData.ChaosModifier);
			if (effectsLeftForInt != string.Empty)
			{
				UILabel effectsLeft = EffectsLeft;
				effectsLeft.text = effectsLeft.text + effectsLeftForInt + "\n";
				EffectsRight.text += "Chaos\n";
			}
		}
		// Each nonzero entry adds a symbol line on the left and the name from
		// GetEffectsRepRightForIndex on the right, so the two columns stay aligned line by line.
		// Indices above 4 get an empty name.
		for (int i = 0; i < MyDisplayedMission.MyMissionData.FactionRepModifier.Length; i++)
		{
			string effectsLeftForInt2 = GetEffectsLeftForInt(MyDisplayedMission.MyMissionData.FactionRepModifier[i]);
			if (effectsLeftForInt2 != string.Empty)
			{
				UILabel effectsLeft2 = EffectsLeft;
				effectsLeft2.text = effectsLeft2.text + effectsLeftForInt2 + "\n";
				UILabel effectsRight = EffectsRight;
				effectsRight.text = effectsRight.text + GetEffectsRepRightForIndex(i) + "\n";
			}
		}
	}

	private string GetEffectsRepRightForIndex(int inNum)
	{
		switch (inNum)
		{
		case 0:
			return "CU Rep";
		case 1:
			return "AOG Rep";
		case 2:
			return "FB Rep";
		case 3:
			return "WD Rep";
		case 4:
			return "PT Rep";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Writes a signed amount as repeated signs when its size is below 4, and as a sign plus the
	/// number from 4 up. So 2 gives "++", -3 gives "---", 5 gives "+5" and -6 gives "-6". Zero
	/// gives an empty string, which callers skip.
	/// </summary>
	private string GetEffectsLeftForInt(int inNum)
	{
		string text = string.Empty;
		int num = Mathf.Abs(inNum);
		if (num < 4)
		{
			for (int i = 0; i < num; i++)
			{
				text += "+";
			}
		}
		else
		{
			text = "+" + num;
		}
		if (inNum > 0)
		{
			return text;
		}
		if (inNum < 0)
		{
			return text.Replace("+", "-");
		}
		return string.Empty;
	}

	/// <summary>
	/// Scans the list by reference and skips rows that have been destroyed.
	/// </summary>
	private bool IsDisplayingMission(PLMissionObjective inMission)
	{
		foreach (PLMissionObjectiveDisplay displayedObjective in DisplayedObjectives)
		{
			if (displayedObjective != null && displayedObjective.MyDisplayedObjective == inMission)
			{
				return true;
			}
		}
		return false;
	}

	private void UpdateObjectives()
	{
		foreach (PLMissionObjective objective in MyDisplayedMission.Objectives)
		{
			if (objective != null && !IsDisplayingMission(objective))
			{
				GameObject val = Object.Instantiate(ObjectivePrefab);
				PLMissionObjectiveDisplay component = val.GetComponent<PLMissionObjectiveDisplay>();
				if (component != null)
				{
					component.MyDisplayedObjective = objective;
					component.MyMissionDisplay = this;
					// The row is parented to the grid with zero position and unit scale so the
					// grid can lay it out. It also gets a back-reference so it can copy the
					// panel's alpha.
					val.transform.transform.parent = ObjectiveGrid.transform;
					val.transform.localPosition = Vector3.zero;
					val.transform.localScale = Vector3.one;
					DisplayedObjectives.Add(component);
					ObjectiveGrid.AddChild(val.transform);
				}
			}
		}
	}
}
