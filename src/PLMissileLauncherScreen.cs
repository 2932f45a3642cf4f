/*
 * Shows the ship's selected tracker-missile launcher and lets the player pick which of four enemy
 * systems it targets, or step to another launcher. SetupUI builds the widgets once. Update
 * recolours the four target icons from the launcher's TargetedSystemID and rewrites its name,
 * description and stats each frame. DoInput handles hover and clicks on the target icons and the
 * two arrows. A new target or launcher is set locally first and then sent to the other clients by
 * RPC. Every read goes through MyScreenHubBase.OptionalShipInfo and its SelectedMissileLauncher,
 * and each may be null.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLMissileLauncherScreen : PLUIScreen
{
	private UISprite PanelBG;

	private UILabel TitleLabel;

	private UILabel MissileName;

	private UILabel MissleStats;

	private UILabel MissleDesc;

	private UITexture MissileBG;

	private UITexture[] Arrows;

	private UILabel MissileTargetLabel;

	private UITexture[] MissileTargets;

	/// <summary>
	/// Stats line formatter whose fields are damage, speed, SubTypeData and AmmoCapacity; damage
	/// and speed are rounded to whole numbers, so 120.4, 30, 4 and 8 give "DMG 120 | SPD 30 | AMMO
	/// 4/8".
	/// </summary>
	private PLCachedFormatString<float, float, short, int> cMissileStats = new PLCachedFormatString<float, float, short, int>("DMG {0:0} | SPD {1:0} | AMMO {2}/{3}", float.MinValue, float.MinValue, short.MinValue, int.MinValue);

	protected override void Start()
	{
		base.Start();
		ScreenID = 2;
	}

	protected override void SetupUI()
	{
		base.SetupUI();
		PanelBG = CreatePanelEditable("Настройка запуска ракет", Vector3.zero, ScreenSize, UI_White, out TitleLabel);
		MissileBG = CreateTexture(PLGlobal.Instance.WhitePixel, new Vector3(2f, -40f), new Vector2(508f, 280f), Color.red * 0.2f, PanelBG.transform);
		MissileName = CreateLabel(string.Empty, new Vector3(256f, -80f), 17, Color.red, PanelBG.transform);
		MissileName.width = 280;
		MissileName.maxLineCount = 1;
		MissileName.height = 50;
		// Arrow 0 sits at x 80 and arrow 1 at x 432. The same triangle icon is turned -90 and +90
		// degrees so the two point opposite ways. DoInput uses index 0 to step back through the
		// launchers and index 1 to step forward.
		Arrows = new UITexture[2];
		Arrows[0] = CreateTexture(PLGlobal.Instance.TriangleIcon, new Vector3(80f, -80f), new Vector2(40f, 40f), Color.red * UI_White, PanelBG.transform);
		Arrows[1] = CreateTexture(PLGlobal.Instance.TriangleIcon, new Vector3(432f, -80f), new Vector2(40f, 40f), Color.red * UI_White, PanelBG.transform);
		Arrows[0].transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
		Arrows[1].transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
		MissleStats = CreateLabel(string.Empty, new Vector3(256f, -130f), 15, Color.red * UI_White, PanelBG.transform, UIWidget.Pivot.Top);
		MissleDesc = CreateParagraph(string.Empty, new Vector3(256f, -190f), 15, 1200, 140, Color.grey, PanelBG.transform, UIWidget.Pivot.Top);
		MissileTargetLabel = CreateLabel("ВЫБРАТЬ СИСТЕМУ ВРАГА", new Vector3(256f, -360f), 14, Color.white * UI_White, PanelBG.transform);
		// One icon per enemy system, spaced 100 units apart from x 88. Each index 0 to 3 is both
		// the SystemIcon entry and the TargetedSystemID value that the icon sets.
		MissileTargets = new UITexture[4];
		for (int i = 0; i < 4; i++)
		{
			MissileTargets[i] = CreateTexture(PLGlobal.Instance.SystemIcon[i], new Vector3(88 + 100 * i, -400f), new Vector2(64f, 64f), Color.white, PanelBG.transform, UIWidget.Pivot.TopLeft);
		}
	}

	public override bool UIIsSetup()
	{
		if (base.UIIsSetup())
		{
			return PanelBG != null;
		}
		return false;
	}

	public override void Update()
	{
		base.Update();
		UpdatePanelToTargetRootPanelColor(PanelBG);
		Vector2 vector = screenPointToUI(new Vector3(MouseLoc.x * 512f, MouseLoc.y * 512f, 0f));
		if (MyScreenHubBase.OptionalShipInfo != null)
		{
			for (int i = 0; i < 4; i++)
			{
				Rect uIRectOfWidget = GetUIRectOfWidget(MissileTargets[i]);
				if (MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher != null)
				{
					// While a launcher is selected, each icon's alpha eases toward 0.75 at a rate
					// of deltaTime times 3. DoInput sets a hovered icon to 1.1, so the highlight
					// fades back once the cursor leaves.
					float alpha = MissileTargets[i].alpha;
					// The system the launcher currently targets is tinted red; the other three are
					// dark grey.
					if (MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher.TargetedSystemID == i)
					{
						MissileTargets[i].color = Color.red * UI_White;
					}
					else
					{
						MissileTargets[i].color = UI_DarkGrey;
					}
					MissileTargets[i].alpha = Mathf.Lerp(alpha, 0.75f, Time.deltaTime * 3f);
				}
			}
		}
		if (MyScreenHubBase.OptionalShipInfo != null)
		{
			if (MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher != null)
			{
				// Rewritten every frame from the selected launcher. Speed is shown multiplied by
				// 5, so a Speed of 6 shows as SPD 30.
				PLGlobal.SafeLabelSetText(MissileName, MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher.Name);
				PLGlobal.SafeLabelSetText(MissleDesc, MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher.Desc);
				PLGlobal.SafeLabelSetText(MissleStats, cMissileStats.ToString(MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher.Damage, MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher.Speed * 5f, MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher.SubTypeData, MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher.AmmoCapacity));
			}
			else
			{
				// With ship info but no launcher, a placeholder name is shown and the other labels
				// are cleared. When OptionalShipInfo itself is null, the labels keep their last
				// text.
				PLGlobal.SafeLabelSetText(MissileName, "НЕТ");
				PLGlobal.SafeLabelSetText(MissleDesc, string.Empty);
				PLGlobal.SafeLabelSetText(MissleStats, string.Empty);
			}
		}
	}

	public override void DoInput(Vector2 inMouseLoc, bool inCapturingMouse, PLUIScreen targetScreen)
	{
		base.DoInput(inMouseLoc, inCapturingMouse, targetScreen);
		// The mouse location is scaled by 512 on each axis before screenPointToUI maps it into the
		// space of the rects from GetUIRectOfWidget.
		Vector2 vector = screenPointToUI(new Vector3(inMouseLoc.x * 512f, inMouseLoc.y * 512f, 0f));
		if (MyScreenHubBase.OptionalShipInfo != null)
		{
			for (int i = 0; i < 4; i++)
			{
				Rect uIRectOfWidget = GetUIRectOfWidget(MissileTargets[i]);
				// An icon reacts only while this screen captures the mouse and the cursor is over
				// it. Clicking the system already targeted does nothing, so no RPC is sent.
				if (MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher != null && inCapturingMouse && PLUIScreen.PointWithinUIRect(vector, uIRectOfWidget))
				{
					MissileTargets[i].alpha = 1.1f;
					if (MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher.TargetedSystemID != i && PLInput.Instance.GetButtonDown(PLInput.EInputActionName.click))
					{
						MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher.TargetedSystemID = i;
						// Sent to PhotonTargets.Others because the local launcher was already
						// changed; the launcher is found by ship ID plus its NetID.
						PLServer.Instance.photonView.RPC("SetShipMissileLauncherTarget", PhotonTargets.Others, MyScreenHubBase.OptionalShipInfo.ShipID, MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher.NetID, i);
					}
				}
			}
			for (int j = 0; j < 2; j++)
			{
				Rect uIRectOfWidget2 = GetUIRectOfWidget(Arrows[j]);
				// Lowering xMin by 20 and raising yMin by 20, then setting width and height, gives
				// a 40 by 40 hit box offset from the widget's own rect.
				uIRectOfWidget2.xMin -= 20f;
				uIRectOfWidget2.yMin += 20f;
				uIRectOfWidget2.width = 40f;
				uIRectOfWidget2.height = 40f;
				if (inCapturingMouse && PLUIScreen.PointWithinUIRect(vector, uIRectOfWidget2))
				{
					Arrows[j].color = UI_White * Color.red;
					// The hover sound plays once, when the cursor first moves onto this arrow,
					// because LastHoverButton records the last button hovered.
					if (LastHoverButton != Arrows[j])
					{
						LastHoverButton = Arrows[j];
						PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_hover");
					}
					// mouseUpFrame is cleared once used, so one mouse release steps the selection
					// only once. Arrow alpha is set to 0 as a click flash.
					if (mouseUpFrame)
					{
						Arrows[j].alpha = 0f;
						PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
						mouseUpFrame = false;
						// Finds the current launcher's index among the ship's tracker-missile
						// components. num stays -1 if it isn't in the list.
						List<PLShipComponent> componentsOfType = MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_TRACKERMISSILE);
						int count = componentsOfType.Count;
						int num = -1;
						int num2 = 0;
						for (num2 = 0; num2 < count; num2++)
						{
							if (componentsOfType[num2] == MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher)
							{
								num = num2;
								break;
							}
						}
						// Tries offsets 1 to count-1, going back for arrow 0 and forward for arrow
						// 1, and wraps with modulo. C# % keeps the dividend's sign, so a negative
						// result gets count added: with count 3 and num 0, the left arrow gives
						// -1, then 2. With num -1, the right arrow starts at index 0. Null entries
						// are skipped, and with fewer than two launchers nothing changes.
						for (int k = 1; k < count; k++)
						{
							num2 = ((j != 0) ? ((num + k) % count) : ((num - k) % count));
							if (num2 < 0)
							{
								num2 += count;
							}
							if (componentsOfType[num2] != null && MyScreenHubBase.OptionalShipInfo != null)
							{
								// The first non-null launcher found becomes the selection locally,
								// then its NetID is sent to the other clients.
								MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher = componentsOfType[num2] as PLTrackerMissile;
								PLServer.Instance.photonView.RPC("SetShipMissileLauncher", PhotonTargets.Others, MyScreenHubBase.OptionalShipInfo.ShipID, MyScreenHubBase.OptionalShipInfo.SelectedMissileLauncher.NetID);
								break;
							}
						}
					}
				}
				else
				{
					Arrows[j].color = UI_Grey * Color.red;
				}
			}
		}
	}
}
