/*
 * Runs a ship's captain console with two jobs: alert-level buttons and a side-by-side status
 * readout for the hub's own ship and one selected detected ship. SetupUI builds the widgets, and
 * both Update and DoInput index the arrays it allocates. Update refreshes both columns every frame
 * and shows or hides the ship-claim overlay. DoInput lets the two arrows cycle the selected ship.
 * Update and DoInput both write selectedEnemyShip, and Update reads it for column 1. OnButtonClick
 * sets the alert level or asks the master client to claim the ship, but a claim needs at least
 * half of the hub's non-cloned screens under player control.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLCaptainScreen : PLUIScreen
{
	private UISprite StatusPanel;

	private UILabel StatusPanel_TitleLabel;

	private UISprite EnemyStatusPanel;

	private UILabel EnemyStatusPanel_TitleLabel;

	private UIWidget EnemyStatusInfo_Root;

	private PLUIEditableHorizontalBar EnergyBar;

	/// <summary>
	/// Indexed [system j, column i], where column 0 is the hub's ship and column 1 is the selected
	/// ship. The other two-dimensional widget arrays below follow the same layout.
	/// </summary>
	private UITexture[,] SystemIcon;

	private UITexture[,] SystemFireIcon;

	private UISprite[,] SystemBarOver;

	private UISprite[,] SystemBarInterior;

	private UILabel[,] SystemHealthLabel;

	/// <summary>
	/// Update shifts each mask's clipOffset by the system's health ratio so that only part of the
	/// bar interior shows.
	/// </summary>
	private UIPanel[,] SystemBarMasks;

	/// <summary>
	/// Update's per-system loop uses a literal 4 rather than this constant, so the two must change
	/// together.
	/// </summary>
	private const int NumSystems = 4;

	/// <summary>
	/// Each Left/Right pair holds two labels, one per column: Left is the fixed caption and Right
	/// is the value that Update rewrites.
	/// </summary>
	private UILabel[] ShldLeft;

	private UILabel[] ShldRight;

	private UILabel[] HullLeft;

	private UILabel[] HullRight;

	private UILabel[] O2Left;

	private UILabel[] O2Right;

	private UILabel[] QtShldLeft;

	private UILabel[] QtShldRight;

	private UILabel[] ReacStsLeft;

	private UILabel[] ReacStsRight;

	/// <summary>
	/// Update clears this ship when the hub's ship no longer detects it, and refills it
	/// automatically when it is null.
	/// </summary>
	private PLShipInfoBase selectedEnemyShip;

	/// <summary>
	/// These arrows are hit-tested by hand in DoInput rather than created as buttons.
	/// </summary>
	private UITexture[] EnemyShipArrow;

	/// <summary>
	/// Update sets each status panel's alpha to 1 minus this root's alpha, so a visible claim
	/// overlay hides both columns.
	/// </summary>
	private UIWidget ShipClaimRoot;

	private UITexture ShipClaimBG;

	private UILabel ShipClaimLabel;

	private UISprite ClaimShipBtn;

	private UILabel ClaimShipBtnLabel;

	/// <summary>
	/// One instance formats the hull text for both columns.
	/// </summary>
	private PLCachedFormatString<int, int> cHullRight;

	private PLCachedFormatString<int, int> cShldRight;

	/// <summary>
	/// Argument 0 is a hex colour tag and argument 1 is the oxygen delta; Update reassigns Format
	/// before each use.
	/// </summary>
	private PLCachedFormatString<string, float> cO2Right;

	/// <summary>
	/// Reads power slot 0 of the player ship, the same slot that OnEditValue writes, and returns 0
	/// when there is no player ship.
	/// </summary>
	public float GetEngineeringSystemPower()
	{
		if (PLEncounterManager.Instance.PlayerShip != null)
		{
			return PLEncounterManager.Instance.PlayerShip.SystemPowerLevels[0];
		}
		return 0f;
	}

	/// <summary>
	/// Maps the four alert buttons to AlertLevel 0 to 3 on the hub's ship. Nothing happens when the
	/// hub has no ship.
	/// </summary>
	public override void OnButtonClick(UIWidget inButton)
	{
		if (MyScreenHubBase.OptionalShipInfo != null)
		{
			if (inButton.name == "GreenAlertBtn")
			{
				MyScreenHubBase.OptionalShipInfo.AlertLevel = 0;
			}
			else if (inButton.name == "YellowAlertBtn")
			{
				MyScreenHubBase.OptionalShipInfo.AlertLevel = 1;
			}
			else if (inButton.name == "RedAlertBtn")
			{
				MyScreenHubBase.OptionalShipInfo.AlertLevel = 2;
			}
			else if (inButton.name == "AbandonShipBtn")
			{
				MyScreenHubBase.OptionalShipInfo.AlertLevel = 3;
			}
			else if (inButton.name == "ClaimShipBtn" && ShipCanBeClaimed() && PLNetworkManager.Instance.LocalPlayer != null && MyScreenHubBase.OptionalShipInfo != null && Time.time - MyScreenHubBase.OptionalShipInfo.LastClaimRemovedTime > 2f && PLNetworkManager.Instance.LocalPlayer.PlayerLifeTime > 6f)
			{
				PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
				// The request goes out when the local player is class 0, or when no living
				// friendly class-0 pawn exists.
				if (PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 || cachedFriendlyPlayerOfClass == null || cachedFriendlyPlayerOfClass.GetPawn() == null || cachedFriendlyPlayerOfClass.GetPawn().IsDead)
				{
					// The master client receives only the ship ID and acts on it.
					PLServer.Instance.photonView.RPC("ClaimShip", PhotonTargets.MasterClient, MyScreenHubBase.OptionalShipInfo.ShipID);
				}
				else
				{
					PLTabMenu.Instance.TimedErrorMsg = "Only the Captain can claim ships!";
				}
			}
		}
	}

	public override void DoInput(Vector2 inMouseLoc, bool inCapturingMouse, PLUIScreen targetScreen)
	{
		base.DoInput(inMouseLoc, inCapturingMouse, targetScreen);
		// Scales inMouseLoc by 512 on both axes before converting it to UI space; the layout in
		// SetupUI spans 512 by 512.
		Vector2 vector = screenPointToUI(new Vector3(inMouseLoc.x * 512f, inMouseLoc.y * 512f, 0f));
		for (int i = 0; i < 2; i++)
		{
			Rect uIRectOfWidget = GetUIRectOfWidget(EnemyShipArrow[i]);
			// Setting xMin widens the rect, but width and height are then forced to 32, giving a
			// 32 by 32 hit square offset by 16 on each axis.
			uIRectOfWidget.xMin -= 16f;
			uIRectOfWidget.yMin += 16f;
			uIRectOfWidget.width = 32f;
			uIRectOfWidget.height = 32f;
			if (inCapturingMouse && PLUIScreen.PointWithinUIRect(vector, uIRectOfWidget))
			{
				EnemyShipArrow[i].color = UI_White;
				if (LastHoverButton != EnemyShipArrow[i])
				{
					LastHoverButton = EnemyShipArrow[i];
					PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_hover");
				}
				// Hovering only highlights the arrow; the selection changes only on a mouse-up
				// frame.
				if (!mouseUpFrame)
				{
					continue;
				}
				// Hides the enemy data until Update sees the new selection is still detected and
				// sets the alpha back to 1.
				EnemyStatusInfo_Root.alpha = 0f;
				PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
				// Clearing the flag consumes the click, so the other arrow cannot also act in the
				// same frame.
				mouseUpFrame = false;
				// The candidates are every non-null, non-player ship, in the enumeration order of
				// AllShips.
				List<PLShipInfoBase> list = new List<PLShipInfoBase>();
				foreach (PLShipInfoBase value in PLEncounterManager.Instance.AllShips.Values)
				{
					if (value != null && !value.GetIsPlayerShip())
					{
						list.Add(value);
					}
				}
				if (PLEncounterManager.Instance.GetCPEI() != null)
				{
					int count = list.Count;
					// Stays -1 when the current selection is not in the list, for example when it
					// is null.
					int num = -1;
					int i2 = 0;
					for (i2 = 0; i2 < count; i2++)
					{
						if (list[i2] == selectedEnemyShip)
						{
							num = i2;
							break;
						}
					}
					// Tries up to count-1 neighbours, forward for arrow 0 and backward for arrow
					// 1, and takes the first detected one. For example, with count 5 and current
					// index 3, forward tries 4, then 0. The current ship is never retried, so if
					// no other ship is detected the selection stays the same.
					for (int j = 1; j < count; j++)
					{
						if (i == 0)
						{
							i2 = (num + j) % count;
						}
						else
						{
							i2 = (num - j) % count;
						}
						// C# % keeps the sign of the dividend: (0 - 1) % 5 is -1, which is wrapped
						// here to 4.
						if (i2 < 0)
						{
							i2 += count;
						}
						if (list[i2] != null && MyScreenHubBase.OptionalShipInfo != null && list[i2].MySensorObjectShip.IsDetectedBy(MyScreenHubBase.OptionalShipInfo))
						{
							selectedEnemyShip = list[i2];
							break;
						}
					}
				}
			}
			else
			{
				EnemyShipArrow[i].color = UI_Grey;
			}
		}
	}

	public override void OnButtonHover(UIWidget inButton)
	{
		inButton.alpha = 1f;
	}

	public override void OnButtonMouseAway(UIWidget inButton)
	{
		inButton.alpha = 0.5f;
	}

	public override void OnEditValue(PLUIEditableHorizontalBar inBar)
	{
		// Writes the bar value into power slot 0 of the player ship, the slot that
		// GetEngineeringSystemPower reads.
		PLEncounterManager.Instance.PlayerShip.SystemPowerLevels[0] = inBar.MyValue;
	}

	private PLMainSystem GetSystem(PLShipInfoBase inShip, int i)
	{
		// Returns null for a null ship, so Update can treat a missing ship and a missing system
		// alike.
		if (inShip != null)
		{
			return inShip.GetSystemFromID(i);
		}
		return null;
	}

	/// <summary>
	/// The alert buttons across the top, then one status column per ship (this hub's ship on the
	/// left, the selected enemy on the right, with arrows to step through detected ships), and the
	/// claim panel over both, shown only on ships that can be claimed.
	/// </summary>
	protected override void SetupUI()
	{
		// The base setup runs first, and the widgets below are created on top of it.
		base.SetupUI();
		CreateButton("GreenAlertBtn", "Зелёная", new Vector3(8f, -8f), new Vector2(118f, 40f), Color.green);
		CreateButton("YellowAlertBtn", "Жёлтая", new Vector3(134f, -8f), new Vector2(118f, 40f), Color.yellow);
		CreateButton("RedAlertBtn", "Красная", new Vector3(260f, -8f), new Vector2(118f, 40f), Color.red);
		CreateButton("AbandonShipBtn", "Покинуть", new Vector3(386f, -8f), new Vector2(118f, 40f), UI_Grey);
		// Every per-column array has a second dimension of 2, matching the two-column loops in
		// Update and DoInput.
		SystemIcon = new UITexture[NumSystems, 2];
		SystemFireIcon = new UITexture[NumSystems, 2];
		SystemBarOver = new UISprite[NumSystems, 2];
		SystemBarInterior = new UISprite[NumSystems, 2];
		SystemHealthLabel = new UILabel[NumSystems, 2];
		SystemBarMasks = new UIPanel[NumSystems, 2];
		ShldLeft = new UILabel[2];
		ShldRight = new UILabel[2];
		HullLeft = new UILabel[2];
		HullRight = new UILabel[2];
		O2Left = new UILabel[2];
		O2Right = new UILabel[2];
		QtShldLeft = new UILabel[2];
		QtShldRight = new UILabel[2];
		ReacStsLeft = new UILabel[2];
		ReacStsRight = new UILabel[2];
		EnemyShipArrow = new UITexture[2];
		cHullRight = new PLCachedFormatString<int, int>("{0} / {1}", int.MinValue, int.MinValue);
		cShldRight = new PLCachedFormatString<int, int>("{0} / {1}", int.MinValue, int.MinValue);
		cO2Right = new PLCachedFormatString<string, float>("{1:F1}", null, float.MinValue);
		StatusPanel = CreatePanelEditable("Корабль", new Vector3(0f, -56f), new Vector2(254f, 456f), UI_White, out StatusPanel_TitleLabel);
		EnemyStatusPanel = CreatePanelEditable("Цель", new Vector3(258f, -56f), new Vector2(254f, 456f), UI_White, out EnemyStatusPanel_TitleLabel);
		// Column 1's widgets are parented here instead of directly to EnemyStatusPanel, so fading
		// this root hides the data but leaves the panel and its title visible.
		EnemyStatusInfo_Root = CreateBlankPanel("EnemyStatusInfo", Vector3.zero, new Vector2(254f, 456f), EnemyStatusPanel.transform);
		for (int i = 0; i < 2; i++)
		{
			Transform column = (i == 0) ? StatusPanel.transform : EnemyStatusInfo_Root.transform;
			// Four system bars side by side, each with its icon above and its health below.
			for (int j = 0; j < NumSystems; j++)
			{
				// Bars are spaced 58 apart: j = 0 gives x = 20 and j = 3 gives x = 194.
				float x = 20f + 58f * j;
				SystemIcon[j, i] = CreateTexture(PLGlobal.Instance.SystemIcon[j], new Vector3(x, -40f), new Vector2(40f, 40f), UI_White, column);
				SystemBarOver[j, i] = CreateVerticalBar(new Vector3(x + 8f, -90f), new Vector2(24f, 120f), out SystemBarInterior[j, i], UI_White, column, out SystemBarMasks[j, i]);
				SystemFireIcon[j, i] = CreateTexture(PLGlobal.Instance.FireIcon, new Vector3(x + 4f, -150f), new Vector2(32f, 32f), UI_White, column);
				// The fire icon starts hidden, and Update enables it only while the system is on
				// fire.
				SystemFireIcon[j, i].enabled = false;
				SystemHealthLabel[j, i] = CreateLabel("-", new Vector3(x + 20f, -220f), 14, UI_White, column, UIWidget.Pivot.Top);
			}
			// Rows step down by 34: hull at -260, then shield, O2, quantum shield and reactor at
			// -396.
			float y = -260f;
			HullLeft[i] = CreateLabel("Корпус", new Vector3(15f, y), 15, UI_Grey, column, UIWidget.Pivot.Left);
			HullRight[i] = CreateLabel("-", new Vector3(240f, y), 15, UI_White, column, UIWidget.Pivot.Right);
			y -= 34f;
			ShldLeft[i] = CreateLabel("Щит", new Vector3(15f, y), 15, UI_Grey, column, UIWidget.Pivot.Left);
			ShldRight[i] = CreateLabel("-", new Vector3(240f, y), 15, UI_White, column, UIWidget.Pivot.Right);
			y -= 34f;
			O2Left[i] = CreateLabel("O2", new Vector3(15f, y), 15, UI_Grey, column, UIWidget.Pivot.Left);
			O2Right[i] = CreateLabel("-", new Vector3(240f, y), 15, UI_White, column, UIWidget.Pivot.Right);
			y -= 34f;
			QtShldLeft[i] = CreateLabel("Квант. щит", new Vector3(15f, y), 15, UI_Grey, column, UIWidget.Pivot.Left);
			QtShldRight[i] = CreateLabel("-", new Vector3(240f, y), 15, UI_White, column, UIWidget.Pivot.Right);
			y -= 34f;
			ReacStsLeft[i] = CreateLabel("Реактор", new Vector3(15f, y), 15, UI_Grey, column, UIWidget.Pivot.Left);
			ReacStsRight[i] = CreateLabel("-", new Vector3(240f, y), 15, UI_White, column, UIWidget.Pivot.Right);
		}
		// Arrow 0 steps forward through the detected ships, arrow 1 back (DoInput).
		EnemyShipArrow[0] = CreateTexture(PLGlobal.Instance.ScreenRightArrow, new Vector3(474f, -72f), new Vector2(32f, 32f), UI_Grey);
		EnemyShipArrow[1] = CreateTexture(PLGlobal.Instance.ScreenLeftArrow, new Vector3(402f, -72f), new Vector2(32f, 32f), UI_Grey);
		// The overlay spans the full 512 by 512 screen, and its background covers both status
		// panels below the alert buttons.
		ShipClaimRoot = CreateBlankPanel("ShipClaim", Vector3.zero, new Vector2(512f, 512f));
		ShipClaimBG = CreateBox(new Vector3(0f, -56f), new Vector2(512f, 456f), Color.black, ShipClaimRoot.transform);
		ShipClaimLabel = CreateLabel(string.Empty, new Vector3(256f, -200f), 20, UI_White, ShipClaimRoot.transform, UIWidget.Pivot.Center);
		ClaimShipBtn = CreateButtonEditable("ClaimShipBtn", "Заявить права", new Vector3(106f, -300f), new Vector2(300f, 60f), Color.black, out ClaimShipBtnLabel, ShipClaimRoot.transform);
		// The overlay starts hidden until Update decides the ship can be claimed.
		ShipClaimRoot.alpha = 0f;
	}

	public override bool UIIsSetup()
	{
		// StatusPanel serves as the marker that this class's SetupUI has run.
		return base.UIIsSetup() && StatusPanel != null;
	}

	/// <summary>
	/// Counts non-null, non-cloned screens on the hub, and counts those with PlayerControlAlpha at
	/// least 0.9 as controlled. The required count is half the total, rounded down by integer
	/// division. For example, 7 screens require 3. With 0 or 1 screen the requirement is 0, so the
	/// check always passes.
	/// </summary>
	private void GetClaimValues(out int playerControlledScreensCountOut, out int countScreensTotalOut, out int reqScreenCountOut)
	{
		int num = 0;
		int num2 = 0;
		foreach (PLUIScreen allScreen in MyScreenHubBase.AllScreens)
		{
			if (allScreen != null && !allScreen.IsClonedScreen)
			{
				if (allScreen.PlayerControlAlpha >= 0.9f)
				{
					num++;
				}
				num2++;
			}
		}
		int num3 = num2 / 2;
		playerControlledScreensCountOut = num;
		countScreensTotalOut = num2;
		reqScreenCountOut = num3;
	}

	private bool ShipCanBeClaimed()
	{
		// Never claimable when the hub's ship is the player ship. Callers must check
		// OptionalShipInfo for null first.
		if (!MyScreenHubBase.OptionalShipInfo.GetIsPlayerShip())
		{
			GetClaimValues(out var playerControlledScreensCountOut, out var _, out var reqScreenCountOut);
			return playerControlledScreensCountOut >= reqScreenCountOut;
		}
		return false;
	}

	public override void Update()
	{
		base.Update();
		if (MyRootPanel == null)
		{
			return;
		}
		// The overlay appears only on a non-player, non-abandoned hub ship, and only after 2 s
		// have passed since the last claim removal.
		if (MyScreenHubBase.OptionalShipInfo != null && !MyScreenHubBase.OptionalShipInfo.GetIsPlayerShip() && !MyScreenHubBase.OptionalShipInfo.Abandoned && Time.time - MyScreenHubBase.OptionalShipInfo.LastClaimRemovedTime > 2f)
		{
			GetClaimValues(out var playerControlledScreensCountOut, out var _, out var reqScreenCountOut);
			// TeamID 1 switches the button text to the remove-claim wording.
			if (MyScreenHubBase.OptionalShipInfo.TeamID == 1)
			{
				ClaimShipBtnLabel.text = "Снять права";
			}
			else
			{
				ClaimShipBtnLabel.text = "Заявить права";
			}
			// Both branches show the overlay in the same colour; only the label text differs, and
			// the failure text shows the controlled and required counts.
			if (ShipCanBeClaimed())
			{
				if (MyScreenHubBase.OptionalShipInfo.TeamID == 1)
				{
					ShipClaimLabel.text = "Ready to Remove Claim!";
				}
				else
				{
					ShipClaimLabel.text = "Готово к смене прав!";
				}
				ShipClaimRoot.alpha = 1f;
				ClaimShipBtn.color = TargetRootPanelColor();
			}
			else
			{
				ShipClaimLabel.text = "Разблокируйте еще экраны! (" + playerControlledScreensCountOut + "/" + reqScreenCountOut + ")";
				ShipClaimRoot.alpha = 1f;
				ClaimShipBtn.color = TargetRootPanelColor();
			}
			ClaimShipBtnLabel.color = ClaimShipBtn.color;
			// The background is the button colour scaled by 0.2, with alpha forced back to 1.
			ShipClaimBG.color = PLInGameUI.FromAlpha(ClaimShipBtn.color * 0.2f, 1f);
		}
		else
		{
			ShipClaimRoot.alpha = 0f;
			ClaimShipBtn.color = Color.black;
		}
		if (selectedEnemyShip != null)
		{
			// Drops the selection when the hub has no ship or no longer detects the ship.
			// Otherwise it undoes the fade applied by DoInput.
			if (MyScreenHubBase.OptionalShipInfo == null || !selectedEnemyShip.MySensorObjectShip.IsDetectedBy(MyScreenHubBase.OptionalShipInfo))
			{
				selectedEnemyShip = null;
			}
			else
			{
				EnemyStatusInfo_Root.alpha = 1f;
			}
		}
		// The loop has no break, so the last detected ship in enumeration order wins. Unlike
		// DoInput, it excludes only the hub's own ship, not player ships.
		if (selectedEnemyShip == null && PLEncounterManager.Instance.GetCPEI() != null)
		{
			foreach (PLShipInfoBase value in PLEncounterManager.Instance.AllShips.Values)
			{
				if (value != null && !(value == MyScreenHubBase.OptionalShipInfo) && MyScreenHubBase.OptionalShipInfo != null && MyScreenHubBase.OptionalShipInfo.MySensorObjectShip != null && value.MySensorObjectShip.IsDetectedBy(MyScreenHubBase.OptionalShipInfo))
				{
					selectedEnemyShip = value;
				}
			}
		}
		// Only the own-ship panel is tinted toward the root panel colour.
		UpdatePanelToTargetRootPanelColor(StatusPanel);
		for (int i = 0; i < 2; i++)
		{
			PLShipInfoBase pLShipInfoBase = null;
			UISprite uISprite = null;
			UILabel uILabel = null;
			if (i == 0)
			{
				pLShipInfoBase = MyScreenHubBase.OptionalShipInfo;
				uISprite = StatusPanel;
				uILabel = StatusPanel_TitleLabel;
			}
			else
			{
				pLShipInfoBase = selectedEnemyShip;
				uISprite = EnemyStatusPanel;
				uILabel = EnemyStatusPanel_TitleLabel;
			}
			if (pLShipInfoBase != null)
			{
				// A column with no ship gets alpha 0, set in the else branch at the end.
				uISprite.alpha = 1f - ShipClaimRoot.alpha;
				if (pLShipInfoBase.MySensorObjectShip != null)
				{
					// The sensor name is preferred, and the ship's raw name is used only when
					// there is no sensor object.
					uILabel.text = pLShipInfoBase.MySensorObjectShip.GetName();
				}
				else
				{
					uILabel.text = pLShipInfoBase.ShipName;
				}
				for (int j = 0; j < 4; j++)
				{
					PLMainSystem system = GetSystem(pLShipInfoBase, j);
					// Infected ships and missing systems both show an empty bar and "-".
					if (system != null && !pLShipInfoBase.IsInfected)
					{
						// The offset is (ratio - 1) × mask height. Full health gives 0; a ratio of
						// 0.25 with a height of 120 gives -90. The empty case below uses -height.
						SystemBarMasks[j, i].clipOffset = new Vector2(0f, (system.GetHealthRatio() - 1f) * SystemBarMasks[j, i].height);
						SystemHealthLabel[j, i].text = Mathf.RoundToInt(system.Health).ToString();
						SystemFireIcon[j, i].enabled = system.IsOnFire();
						if (system.IsOnFire())
						{
							// Time × 1.5 mod 1.25 runs from 0 to 1.25 and is clamped to 1. The
							// colour ramps from orange to white over about 0.67 s, then holds
							// white for about 0.17 s, repeating every 0.83 s.
							float f = Mathf.Clamp01(Time.time * 1.5f % 1.25f);
							SystemBarOver[j, i].color = Color.Lerp(new Color(1f, 0.6f, 0f, 1f), UI_White, f);
							SystemFireIcon[j, i].color = new Color(1f, 0.6f, 0f, 1f);
							SystemIcon[j, i].color = Color.Lerp(new Color(1f, 0.6f, 0f, 1f), UI_White, f);
							SystemHealthLabel[j, i].color = Color.Lerp(new Color(1f, 0.6f, 0f, 1f), UI_White, f);
						}
						else
						{
							SystemBarOver[j, i].color = UI_White;
							SystemFireIcon[j, i].color = UI_White;
							SystemIcon[j, i].color = UI_White;
							SystemHealthLabel[j, i].color = UI_White;
						}
					}
					else
					{
						SystemBarMasks[j, i].clipOffset = new Vector2(0f, -1f * SystemBarMasks[j, i].height);
						SystemHealthLabel[j, i].text = "-";
						SystemFireIcon[j, i].enabled = false;
						SystemBarOver[j, i].color = UI_White;
						SystemFireIcon[j, i].color = UI_White;
						SystemIcon[j, i].color = UI_White;
						SystemHealthLabel[j, i].color = UI_White;
					}
				}
				HullRight[i].text = cHullRight.ToString(Mathf.RoundToInt(pLShipInfoBase.MyStats.HullCurrent), Mathf.RoundToInt(pLShipInfoBase.MyStats.HullMax));
				ShldRight[i].text = cShldRight.ToString(Mathf.RoundToInt(pLShipInfoBase.MyStats.ShieldsCurrent), Mathf.RoundToInt(pLShipInfoBase.MyStats.ShieldsMax));
				// When the sector disables shields and the ship is neither warping nor infected,
				// the value turns yellow. For the first second of every 6 seconds, an error text
				// replaces the numbers.
				if (PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().DisableShieldsInSector && !pLShipInfoBase.InWarp && !pLShipInfoBase.IsInfected)
				{
					ShldRight[i].color = Color.yellow;
					if (Time.time % 6f < 1f)
					{
						ShldRight[i].text = "Ошибка заряда";
					}
				}
				else
				{
					ShldRight[i].color = PLGlobal.Instance.ShieldsColor;
				}
				if (pLShipInfoBase.LifeSupportSystem != null)
				{
					O2Left[i].alpha = 1f;
					O2Right[i].alpha = 1f;
					// A smoothed oxygen delta beyond ±0.1 gets a green or red colour tag; anything
					// within that band prints plain.
					if (pLShipInfoBase.LifeSupportSystem.OxygenLevelDeltaSmooth > 0.1f)
					{
						// Format is reassigned before each call because one instance is shared by
						// both columns and all three cases.
						cO2Right.Format = "[{0}] {1:F1} [-]";
						O2Right[i].text = cO2Right.ToString("00FF00", pLShipInfoBase.LifeSupportSystem.OxygenLevelDeltaSmooth);
					}
					else if (pLShipInfoBase.LifeSupportSystem.OxygenLevelDeltaSmooth < -0.1f)
					{
						cO2Right.Format = "[{0}] {1:F1} [-]";
						O2Right[i].text = cO2Right.ToString("FF0000", pLShipInfoBase.LifeSupportSystem.OxygenLevelDeltaSmooth);
					}
					else
					{
						cO2Right.Format = "{1:F1}";
						O2Right[i].text = cO2Right.ToString(string.Empty, pLShipInfoBase.LifeSupportSystem.OxygenLevelDeltaSmooth);
					}
				}
				else
				{
					// Without life support, the O2 row is dimmed to 0.25 and shows 0.0.
					O2Left[i].alpha = 0.25f;
					O2Right[i].alpha = 0.25f;
					O2Right[i].text = "0.0";
				}
				// Infection overrides both the quantum-shield row and the reactor row with a grey
				// tag.
				if (pLShipInfoBase.IsInfected)
				{
					QtShldRight[i].text = "[AAAAAA]НЕТ[-]";
				}
				else if (pLShipInfoBase.IsQuantumShieldActive)
				{
					QtShldRight[i].text = "[00FF00]ВКЛ[-]";
				}
				else
				{
					QtShldRight[i].text = "[FF0000]ВЫКЛ[-]";
				}
				if (pLShipInfoBase.IsInfected)
				{
					ReacStsRight[i].text = "[AAAAAA]НЕТ[-]";
				}
				else if (pLShipInfoBase.IsReactorInMeltdown())
				{
					ReacStsRight[i].text = "[FF0000]Плавится![-]";
				}
				else if (pLShipInfoBase.IsReactorTempCritical())
				{
					ReacStsRight[i].text = "[FF0000]Критично![-]";
				}
				else if (pLShipInfoBase.IsReactorOverheated())
				{
					ReacStsRight[i].text = "[FF0000]Перегрев[-]";
				}
				else if (pLShipInfoBase.MyStats.ReactorTempCurrent / pLShipInfoBase.MyStats.ReactorTempMax >= 0.75f)
				{
					ReacStsRight[i].text = "[FF0000]Нагрев[-]";
				}
				else
				{
					ReacStsRight[i].text = "[00FF00]OK[-]";
				}
			}
			else
			{
				uISprite.alpha = 0f;
			}
		}
	}
}
