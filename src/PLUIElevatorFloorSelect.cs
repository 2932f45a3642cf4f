/*
 * Shows a floor-select panel for an elevator: one numbered button per floor, each with a text
 * label taken from FloorDesc. SetupUI creates them for as many floors as both FloorList and
 * FloorDesc cover. Update lays them out again each frame and fades the labels. A click sends the
 * chosen floor to the master client unless the car is moving.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLUIElevatorFloorSelect : PLUIScreen
{
	public PLElevator MyElevator;

	public string[] FloorDesc;

	private UISprite MyPanel;

	/// <summary>
	/// Button and label lists stay index-aligned with floor indices; both are filled together in
	/// SetupUI.
	/// </summary>
	private List<UISprite> FloorSelectButtons = new List<UISprite>();

	private List<UILabel> FloorSelecLabels = new List<UILabel>();

	protected override void Start()
	{
		base.Start();
		base.ScreenID = 11;
	}

	public override bool UIIsSetup()
	{
		return base.UIIsSetup() && MyPanel != null;
	}

	public override void Update()
	{
		base.Update();
		if (UIIsSetup() && MyElevator != null)
		{
			float num = -50f;
			if (MyElevator.isMoving)
			{
				MyPanel.alpha = 0.2f;
			}
			else
			{
				MyPanel.alpha = 1f;
			}
			// Walks from the last floor down, so the highest index sits at the top (y = -50) and
			// each lower floor is 100 units further down. Widgets are created at zero and get
			// their positions only here.
			for (int num2 = Mathf.Min(FloorSelectButtons.Count, FloorSelecLabels.Count) - 1; num2 >= 0; num2--)
			{
				UISprite uISprite = FloorSelectButtons[num2];
				UILabel uILabel = FloorSelecLabels[num2];
				uISprite.transform.localPosition = new Vector3(40f, num);
				uILabel.transform.localPosition = new Vector3(140f, num - 40f);
				if (num2 != MyElevator.CurrentFloor)
				{
					// Lerp by Time.deltaTime moves only part of the way each frame (about 1.7% at
					// 60 fps), so a label fades slowly toward its button's hover alpha.
					uILabel.alpha = Mathf.Lerp(uILabel.alpha, uISprite.alpha, Time.deltaTime);
				}
				else
				{
					uILabel.alpha = 1f;
				}
				num -= 100f;
			}
		}
	}

	public override void OnButtonClick(UIWidget inButton)
	{
		PLMusic.PostEvent("play_ingamemenu_ui_click", base.gameObject);
		if (MyElevator != null && !MyElevator.isMoving && inButton.name.StartsWith("FloorSelectButton"))
		{
			// Only the final character of the button name is parsed as the floor index. Names that
			// don't end in a digit are ignored.
			string s = inButton.name.Substring(inButton.name.Length - 1, 1);
			int result = -1;
			if (int.TryParse(s, out result))
			{
				MyElevator.photonView.RPC("MasterClient_RequestFloor", PhotonTargets.MasterClient, result);
			}
		}
	}

	public override void OnButtonHover(UIWidget inButton)
	{
		inButton.alpha = 1f;
		if (LastHoverButton != inButton)
		{
			LastHoverButton = inButton;
			PLMusic.PostEvent("play_ship_generic_internal_computer_ui_hover", base.gameObject);
		}
	}

	public override void OnButtonMouseAway(UIWidget inButton)
	{
		// 0.2 is the resting alpha that the label fade in Update follows.
		inButton.alpha = 0.2f;
		if (inButton == LastHoverButton)
		{
			LastHoverButton = null;
			PLInGameUI.HideTooltipMini();
		}
	}

	protected override void SetupUI()
	{
		base.SetupUI();
		MyPanel = CreatePanel("Выбрать этаж", Vector3.zero, new Vector2(512f, 512f), UI_White);
		if (MyElevator != null)
		{
			int num = MyElevator.FloorList.Length;
			for (int i = 0; i < num && i < FloorDesc.Length; i++)
			{
				UISprite item = CreateButton("FloorSelectButton" + i, (i + 1).ToString(), Vector3.zero, new Vector2(80f, 80f), UI_White, MyPanel.transform);
				UILabel item2 = CreateLabel(FloorDesc[i], Vector3.zero, 18, UI_White, MyPanel.transform, UIWidget.Pivot.Left);
				FloorSelectButtons.Add(item);
				FloorSelecLabels.Add(item2);
			}
		}
	}
}
