/*
 * Drives an in-game ship screen with three areas: reactor coolant, warp fuel capsules and the
 * distress signal. SetupUI builds the widgets once. Update repaints them every frame from the
 * ship-info object on the screen hub and starts or stops looping sounds when the pump or signal
 * state changes. DoInput, OnButtonClick and OptimizeForBot change pump, capsule and signal state.
 * They may write the value locally with an edit time, and they always send an RPC to the master
 * client. SelectedSignal is shared between Update, which rebuilds it from the ship's selected net
 * ID every frame, and DoInput, which steps it forwards or backwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLEngineerCoolantScreen : PLUIScreen
{
	private UISprite CoolantPanel;

	private UISprite FuelPanel;

	private UISprite DistressPanel;

	private UILabel FuelCountLabel;

	private UISprite CoolantBar;

	private UISprite CoolantBarOutline;

	private UIPanel CoolantMaskPanel;

	private UILabel DistressSignalDesc;

	private List<UISprite> CoolantPumpBtns = new List<UISprite>();

	/// <summary>
	/// Three-argument Color constructors leave alpha at 1, so widgets painted with these colours
	/// become fully opaque.
	/// </summary>
	private Color CoolantColor;

	private Color FuelColor;

	private UITexture Distress_UpArrow;

	private UITexture Distress_DownArrow;

	private UISprite DistressSignal_Off;

	private UISprite DistressSignal_On;

	private UISprite LoadFuelBtn;

	private UILabel LoadFuelLabel;

	private PLDistressSignal SelectedSignal;

	/// <summary>
	/// Holds the event name of the looping distress sound while it plays; Update sets it to
	/// string.Empty after sending the matching "stop_" event.
	/// </summary>
	private string CurrentPlayingDistressSignalSFXName;

	/// <summary>
	/// Cached formatter for the capsule count, so Update can set the label every frame from an int.
	/// </summary>
	private PLCachedFormatString<int> cFuelCountLabel = new PLCachedFormatString<int>("{0}", int.MinValue);

	/// <summary>
	/// Last pump states sent to the sound system. Update compares against them so play/stop events
	/// fire only on a change, not every frame.
	/// </summary>
	private bool PlayCoolantSFX;

	private bool PlayCoolantSFX_HIGH;

	protected override void Start()
	{
		CoolantColor = new Color(0f, 0.6f, 0.3f);
		FuelColor = new Color(0.7f, 0.5f, 0f);
		base.Start();
		ScreenID = 6;
	}

	/// <summary>
	/// Builds a fill bar whose visible length is set later through the returned clipping panel. The
	/// outline sprite is pivoted top-left. A clip panel of the same size is parented to it. The
	/// fill is centred inside that panel. The panel is then moved to the outline's centre: for the
	/// 420x60 coolant bar that is (210, -30). Each mask panel takes the next value of the shared
	/// panel depth counter, so bars never share a depth. The fill is drawn one depth above the
	/// outline.
	/// </summary>
	protected UISprite CreateCoolantHorizontalBar(Vector3 inPosition, Vector2 inSize, float inValue, Color inInteriorColor, Transform inParent, out UIPanel maskPanel, out UISprite barOutline)
	{
		UISprite outline = CreateSprite(base.MyScreenHubBase.ScreenThemeAtlas, "small_button", inPosition, inSize, inInteriorColor, inParent, UIWidget.Pivot.TopLeft);
		UIPanel clipPanel = CreateClippingPanel("BarMask", Vector3.zero, inSize, outline.cachedTransform, UIWidget.Pivot.TopLeft);
		UISprite fill = CreateSprite(base.MyScreenHubBase.ScreenThemeAtlas, "small_button_fill", Vector3.zero, inSize, inInteriorColor, clipPanel.cachedTransform, UIWidget.Pivot.Center);
		fill.type = UIBasicSprite.Type.Sliced;
		fill.depth = outline.depth + 1;
		outline.depth = outline.depth;
		outline.name = "Bar_Horizontal";
		maskPanel = clipPanel;
		barOutline = outline;
		maskPanel.depth = PLUIScreen.internalDepthCounterPanels;
		PLUIScreen.internalDepthCounterPanels++;
		clipPanel.cachedTransform.localPosition = new Vector3(inSize.x * 0.5f, inSize.y * -0.5f, 0f);
		AllStylizedElements.Add(outline);
		return fill;
	}

	/// <summary>
	/// Only class ID 4 may use this screen.
	/// </summary>
	public override bool SuitableForClass(int inClassID)
	{
		return inClassID == 4;
	}

	/// <summary>
	/// Lets a bot run the coolant pump. It acts only when priority 14 is non-zero and at least 5
	/// seconds have passed since this bot last changed the pump. It picks a target state from
	/// reactor temperature as a fraction of its maximum: above 0.8 at alert level 2, above 0.7
	/// while coolant exceeds 0.25 per priority step, otherwise off. The target is applied only if
	/// it differs from the current state and the state was not edited in the last 5 seconds.
	/// </summary>
	public override void OptimizeForBot(PLBot inBot)
	{
		if (inBot.PlayerOwner != null && base.MyScreenHubBase.OptionalShipInfo != null && Time.time - inBot.LastSetCoolantTime > 5f && inBot.PlayerOwner.GetPriorityLevel(14) != 0)
		{
			float minCoolantLevel = inBot.PlayerOwner.GetPriorityLevel(14) * 0.25f;
			int inPumpState = base.MyScreenHubBase.OptionalShipInfo.ReactorCoolingPumpState;
			if (base.MyScreenHubBase.OptionalShipInfo.AlertLevel == 2 && base.MyScreenHubBase.OptionalShipInfo.MyStats.ReactorTempCurrent / base.MyScreenHubBase.OptionalShipInfo.MyStats.ReactorTempMax > 0.8f)
			{
				// Integer division: priority 1 gives 2, priorities 2 and 3 give 1, priority 4
				// gives 0.
				inPumpState = 2 - inBot.PlayerOwner.GetPriorityLevel(14) / 2;
			}
			else if (base.MyScreenHubBase.OptionalShipInfo.MyStats.ReactorTempCurrent / base.MyScreenHubBase.OptionalShipInfo.MyStats.ReactorTempMax > 0.7f && base.MyScreenHubBase.OptionalShipInfo.ReactorCoolantLevelPercent > minCoolantLevel)
			{
				// A positive priority asks for state 2, capped at alert level plus one. Alert 0
				// gives 1 and alert 1 gives 2.
				inPumpState = Mathf.Min(1 + Mathf.Clamp(inBot.PlayerOwner.GetPriorityLevel(14), 0, 1), base.MyScreenHubBase.OptionalShipInfo.AlertLevel + 1);
			}
			else
			{
				inPumpState = 0;
			}
			if (base.MyScreenHubBase.OptionalShipInfo.ReactorCoolingPumpState != inPumpState && Time.time - base.MyScreenHubBase.OptionalShipInfo.ReactorCoolingPumpStateEditTime > 5f)
			{
				base.MyScreenHubBase.OptionalShipInfo.ReactorCoolingPumpState = inPumpState;
				base.MyScreenHubBase.OptionalShipInfo.ReactorCoolingPumpStateEditTime = Time.time;
				// The push-button animation is throttled to once per 5 seconds per pawn,
				// separately from the pump change itself.
				if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
				{
					inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
					inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PushButton", PhotonTargets.All);
				}
				PLServer.Instance.photonView.RPC("ServerSetCoolantPumpState", PhotonTargets.MasterClient, base.MyScreenHubBase.OptionalShipInfo.ShipID, base.MyScreenHubBase.OptionalShipInfo.ReactorCoolingPumpState);
				// Team chat announcements are sent only when priority 8 is above 3.
				if (inBot.PlayerOwner.GetPriorityLevel(8) > 3)
				{
					if (inPumpState == 0)
					{
						PLServer.Instance.photonView.RPC("TeamMessage", PhotonTargets.All, "Adjusting reactor coolant pump to OFF", inBot.PlayerOwner.GetPlayerID());
					}
					else if (inPumpState == 1)
					{
						PLServer.Instance.photonView.RPC("TeamMessage", PhotonTargets.All, "Adjusting reactor coolant pump to LOW", inBot.PlayerOwner.GetPlayerID());
					}
					else if (inPumpState == 2)
					{
						PLServer.Instance.photonView.RPC("TeamMessage", PhotonTargets.All, "Adjusting reactor coolant pump to HIGH", inBot.PlayerOwner.GetPlayerID());
					}
				}
				// Stamped only when a change was actually sent, so an unchanged or throttled check
				// lets the bot try again on the next call.
				inBot.LastSetCoolantTime = Time.time;
			}
		}
	}

	/// <summary>
	/// The three panels split a 512-wide layout: coolant across the top 256 rows, fuel bottom-left
	/// and distress bottom-right. Widget names must match the strings tested in OnButtonClick and
	/// OnButtonHover.
	/// </summary>
	protected override void SetupUI()
	{
		base.SetupUI();
		CoolantPanel = CreatePanel("Охладитель", new Vector3(0f, 0f), new Vector2(512f, 256f), base.UI_White, null, UIWidget.Pivot.TopLeft);
		FuelPanel = CreatePanel("Топливо", new Vector3(0f, 256f), new Vector2(256f, 256f), base.UI_White, null, UIWidget.Pivot.TopLeft);
		DistressPanel = CreatePanel("Сигнал бедствия", new Vector3(256f, 256f), new Vector2(256f, 256f), base.UI_White, null, UIWidget.Pivot.TopLeft);
		CreateLabel("Резерв охладителя", new Vector3(40f, -65f), 16, base.UI_White, CoolantPanel.transform, UIWidget.Pivot.BottomLeft);
		CoolantBar = CreateCoolantHorizontalBar(new Vector3(40f, -75f), new Vector2(420f, 60f), 1f, CoolantColor, CoolantPanel.transform, out CoolantMaskPanel, out CoolantBarOutline);
		CreateLabel("Контроль подачи", new Vector3(40f, -170f), 16, base.UI_White, CoolantPanel.transform, UIWidget.Pivot.BottomLeft);
		// Add order matters: list index 0, 1 and 2 is used directly as the pump state in Update
		// and OnButtonClick.
		CoolantPumpBtns.Add(CreateButton("CoolantPumpBtwn_Off", "выкл", new Vector3(40f, -180f), new Vector2(120f, 50f), base.UI_White, CoolantPanel.transform, UIWidget.Pivot.TopLeft));
		CoolantPumpBtns.Add(CreateButton("CoolantPumpBtn_Low", "мало", new Vector3(180f, -180f), new Vector2(120f, 50f), base.UI_White, CoolantPanel.transform, UIWidget.Pivot.TopLeft));
		CoolantPumpBtns.Add(CreateButton("CoolantPumpBtn_High", "много", new Vector3(320f, -180f), new Vector2(120f, 50f), base.UI_White, CoolantPanel.transform, UIWidget.Pivot.TopLeft));
		CreateLabel("Капсулы", new Vector3(20f, -65f), 14, FuelColor, FuelPanel.transform, UIWidget.Pivot.Left);
		FuelCountLabel = CreateLabel("-", new Vector3(220f, -65f), 22, FuelColor, FuelPanel.transform, UIWidget.Pivot.Right);
		FuelCountLabel.trueTypeFont = PLGlobal.Instance.NormalBoldFont;
		LoadFuelBtn = CreateButtonEditable("LoadFuel", "Загрузить капсулу", new Vector3(20f, -185f), new Vector2(170f, 50f), base.UI_White, out LoadFuelLabel, FuelPanel.transform, UIWidget.Pivot.TopLeft);
		LoadFuelLabel.fontSize = 98;
		Distress_UpArrow = CreateTexture(PLGlobal.Instance.VerticalArrow_256, new Vector3(0f, -30f), new Vector2(256f, 64f), base.UI_White, DistressPanel.transform, UIWidget.Pivot.TopLeft);
		Distress_DownArrow = CreateTexture(PLGlobal.Instance.VerticalArrow_256, new Vector3(0f, -120f), new Vector2(256f, 64f), base.UI_White, DistressPanel.transform, UIWidget.Pivot.TopLeft);
		Distress_DownArrow.flip = UIBasicSprite.Flip.Vertically;
		DistressSignalDesc = CreateParagraph("-", new Vector3(128f, -110f), 14, 800, 400, base.UI_Grey, DistressPanel.transform, UIWidget.Pivot.Center);
		DistressSignal_Off = CreateButton("DistressSignal_Off", "выкл", new Vector3(40f, -180f), new Vector2(80f, 50f), base.UI_White, DistressPanel.transform, UIWidget.Pivot.TopLeft);
		DistressSignal_On = CreateButton("DistressSignal_On", "вкл", new Vector3(140f, -180f), new Vector2(80f, 50f), base.UI_White, DistressPanel.transform, UIWidget.Pivot.TopLeft);
	}

	/// <summary>
	/// Every frame, repaints everything from the ship info. The pump state also drives the bar
	/// pulse and sounds.
	/// </summary>
	public override void Update()
	{
		base.Update();
		UpdatePanelToTargetRootPanelColor(CoolantPanel);
		UpdatePanelToTargetRootPanelColor(DistressPanel);
		UpdatePanelToTargetRootPanelColor(FuelPanel);
		bool pumpRunning = false;
		bool pumpHigh = false;
		if (base.MyScreenHubBase.OptionalShipInfo.ReactorCoolingPumpState == 0)
		{
			CoolantBar.color = CoolantColor;
		}
		else if (base.MyScreenHubBase.OptionalShipInfo.ReactorCoolingPumpState == 1)
		{
			// The factor runs from 0.88 (sin = -1) to 1.08 (sin = 1). The high state pulses four
			// times faster (12 vs 3 rad/s).
			CoolantBar.color = CoolantColor * (0.9f + (Mathf.Sin(Time.time * 3f) + 0.8f) * 0.1f);
			pumpRunning = true;
		}
		else if (base.MyScreenHubBase.OptionalShipInfo.ReactorCoolingPumpState == 2)
		{
			CoolantBar.color = CoolantColor * (0.9f + (Mathf.Sin(Time.time * 12f) + 0.8f) * 0.1f);
			pumpRunning = true;
			pumpHigh = true;
		}
		if (pumpRunning != PlayCoolantSFX)
		{
			PlayCoolantSFX = pumpRunning;
			if (PlayCoolantSFX)
			{
				PlaySoundEventOnAllClonedScreens("play_sx_ship_generic_internal_computer_coolant");
			}
			else
			{
				PlaySoundEventOnAllClonedScreens("stop_sx_ship_generic_internal_computer_coolant");
			}
		}
		if (pumpHigh != PlayCoolantSFX_HIGH)
		{
			PlayCoolantSFX_HIGH = pumpHigh;
			if (PlayCoolantSFX_HIGH)
			{
				PlaySoundEventOnAllClonedScreens("play_sx_ship_generic_internal_computer_coolant_high");
			}
			else
			{
				PlaySoundEventOnAllClonedScreens("stop_sx_ship_generic_internal_computer_coolant_high");
			}
		}
		if (base.MyScreenHubBase.OptionalShipInfo != null)
		{
			// A non-empty sound name means the distress loop is already playing. It starts only
			// while a selected signal exists and the signal is active, and otherwise it is stopped
			// once.
			PLDistressSignal componentFromNetID = base.MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentFromNetID<PLDistressSignal>(base.MyScreenHubBase.OptionalShipInfo.SelectedDistressSignalNetID);
			if (base.MyScreenHubBase.OptionalShipInfo.SelectedDistressSignalNetID != -1 && base.MyScreenHubBase.OptionalShipInfo.DistressSignalActive && componentFromNetID != null)
			{
				if (CurrentPlayingDistressSignalSFXName == string.Empty)
				{
					CurrentPlayingDistressSignalSFXName = "ship_generic_internal_signal_distress";
					PlaySoundEventOnAllClonedScreens("play_" + CurrentPlayingDistressSignalSFXName);
				}
			}
			else if (CurrentPlayingDistressSignalSFXName != string.Empty)
			{
				PlaySoundEventOnAllClonedScreens("stop_" + CurrentPlayingDistressSignalSFXName);
				CurrentPlayingDistressSignalSFXName = string.Empty;
			}
		}
		// The outline copies the fill colour, so it pulses along with it.
		CoolantBarOutline.color = CoolantBar.color;
		// Shifts the clip window by the missing share of the 420-wide bar. At level 1 the offset
		// is 0 and the fill shows fully. At 0.5 it is -210, leaving only the left half of the fill
		// visible.
		CoolantMaskPanel.clipOffset = new Vector2((base.MyScreenHubBase.OptionalShipInfo.ReactorCoolantLevelPercent - 1f) * 420f, 0f);
		if (!base.MyScreenHubBase.OptionalShipInfo.WarpCapsuleIsLoaded)
		{
			// The fuel count label is always set in both branches; only the displayed count and
			// the button text differ.
			FuelCountLabel.text = cFuelCountLabel.ToString(base.MyScreenHubBase.OptionalShipInfo.NumberOfFuelCapsules);
			LoadFuelLabel.text = "Вставить";
		}
		else
		{
			// A loaded capsule is excluded from the count shown: 3 capsules with one loaded
			// displays 2.
			FuelCountLabel.text = cFuelCountLabel.ToString(base.MyScreenHubBase.OptionalShipInfo.NumberOfFuelCapsules - 1);
			LoadFuelLabel.text = "Выгрузить";
		}
		if (base.MyScreenHubBase.OptionalShipInfo.ShouldEjectReactorCore())
		{
			CoolantPanel.alpha = 0.25f;
		}
		else
		{
			CoolantPanel.alpha = 1f;
		}
		// The button whose index equals the pump state gets the coolant colour, which also makes
		// it opaque. The others get white, but their previous alpha is restored so hover fading (1
		// on hover, 0.4 away) survives the recolour.
		for (int i = 0; i < CoolantPumpBtns.Count; i++)
		{
			UISprite pumpBtn = CoolantPumpBtns[i];
			if (!(pumpBtn != null))
			{
				continue;
			}
			float alpha = pumpBtn.alpha;
			if (i == base.MyScreenHubBase.OptionalShipInfo.ReactorCoolingPumpState)
			{
				pumpBtn.color = CoolantColor;
				continue;
			}
			pumpBtn.color = base.UI_White;
			pumpBtn.alpha = alpha;
		}
		// Rebuilt every frame from the ship's selected net ID, so a change made elsewhere replaces
		// whatever DoInput chose. List order is irrelevant here because the match is by NetID.
		SelectedSignal = null;
		List<PLShipComponent> distressSignals = base.MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_DISTRESS_SIGNAL, false);
		int signalIndex = 0;
		foreach (PLShipComponent item in distressSignals)
		{
			if (item != null)
			{
				if (item.NetID == base.MyScreenHubBase.OptionalShipInfo.SelectedDistressSignalNetID)
				{
					SelectedSignal = item as PLDistressSignal;
					break;
				}
				signalIndex++;
			}
		}
		if (SelectedSignal != null)
		{
			DistressSignalDesc.text = SelectedSignal.Desc;
			if (base.MyScreenHubBase.OptionalShipInfo.DistressSignalActive)
			{
				DistressSignalDesc.color = Color.red;
			}
			else
			{
				DistressSignalDesc.color = base.UI_White;
			}
		}
		else
		{
			DistressSignalDesc.text = "None";
			DistressSignalDesc.color = base.UI_Grey;
		}
		// The label of the button not in effect keeps its hover alpha after being recoloured
		// white.
		if (base.MyScreenHubBase.OptionalShipInfo.DistressSignalActive)
		{
			DistressSignal_On.color = Color.red;
			float offAlpha = DistressSignal_Off.alpha;
			DistressSignal_Off.color = base.UI_White;
			DistressSignal_Off.alpha = offAlpha;
		}
		else
		{
			DistressSignal_Off.color = base.UI_White;
			float onAlpha = DistressSignal_On.alpha;
			DistressSignal_On.color = base.UI_White;
			DistressSignal_On.alpha = onAlpha;
		}
	}

	/// <summary>
	/// Sorting by ascending NetID gives the arrows a fixed cycling order, whatever order the
	/// component query returns.
	/// </summary>
	private List<PLShipComponent> GetSortedListOfDistressSignals()
	{
		List<PLShipComponent> signals = base.MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_DISTRESS_SIGNAL, false);
		signals.Sort((PLShipComponent p1, PLShipComponent p2) => p1.NetID.CompareTo(p2.NetID));
		return signals;
	}

	/// <summary>
	/// Mouse input is scaled by 512 into the screen's UI space before hit-testing the two distress
	/// arrows. Arrows are lit only while hovered and while the signal is off; otherwise they stay
	/// dimmed at 0.2. Changing the selection while the signal is active is therefore blocked.
	/// </summary>
	public override void DoInput(Vector2 inMouseLoc, bool inCapturingMouse, PLUIScreen targetScreen)
	{
		Vector2 uiMouseLoc = (Vector2)screenPointToUI(new Vector3(inMouseLoc.x * 512f, inMouseLoc.y * 512f, 0f));
		base.DoInput(inMouseLoc, inCapturingMouse, targetScreen);
		Rect upArrowRect = GetUIRectOfWidget(Distress_UpArrow);
		if (inCapturingMouse && PLUIScreen.PointWithinUIRect(uiMouseLoc, upArrowRect) && !base.MyScreenHubBase.OptionalShipInfo.DistressSignalActive)
		{
			Distress_UpArrow.alpha = 1f;
			if (mouseUpFrame)
			{
				// Cycles forward through none, then each signal in NetID order, then back to none.
				// With [A,B,C]: none gives index 1 (A), A gives 2 (B), C gives 3, which equals
				// Count, so it wraps to 0 (none). An empty list stays at none. A selection missing
				// from the list gives IndexOf -1, so it starts again at A.
				List<PLShipComponent> signals = GetSortedListOfDistressSignals();
				int nextIndex = 0;
				if (SelectedSignal != null)
				{
					nextIndex = signals.IndexOf(SelectedSignal) + 1;
				}
				if (nextIndex == signals.Count)
				{
					nextIndex = 0;
				}
				else
				{
					nextIndex++;
				}
				if (nextIndex == 0)
				{
					SelectedSignal = null;
				}
				else
				{
					SelectedSignal = signals[nextIndex - 1] as PLDistressSignal;
				}
				// Acts only when the choice differs from the ship's current net ID, where -1 means
				// none. Only a non-master client writes the value locally and stamps the edit
				// time. In every case the chosen ID is sent to the master client by RPC.
				if ((SelectedSignal == null && base.MyScreenHubBase.OptionalShipInfo.SelectedDistressSignalNetID != -1) || (SelectedSignal != null && base.MyScreenHubBase.OptionalShipInfo.SelectedDistressSignalNetID != SelectedSignal.NetID))
				{
					if (!PhotonNetwork.isMasterClient)
					{
						if (SelectedSignal != null)
						{
							base.MyScreenHubBase.OptionalShipInfo.SelectedDistressSignalNetID = SelectedSignal.NetID;
						}
						else
						{
							base.MyScreenHubBase.OptionalShipInfo.SelectedDistressSignalNetID = -1;
						}
						base.MyScreenHubBase.OptionalShipInfo.SelectedDistressSignalNetIDEditTime = Time.time;
					}
					PLServer.Instance.photonView.RPC("SetSelectedDistressSignalNetID", PhotonTargets.MasterClient, base.MyScreenHubBase.OptionalShipInfo.ShipID, (SelectedSignal != null) ? SelectedSignal.NetID : (-1));
				}
				// Clearing the flag consumes this mouse release, so later handlers in the same
				// frame do not act on it again.
				mouseUpFrame = false;
			}
		}
		else
		{
			Distress_UpArrow.alpha = 0.2f;
		}
		Rect downArrowRect = GetUIRectOfWidget(Distress_DownArrow);
		if (inCapturingMouse && PLUIScreen.PointWithinUIRect(uiMouseLoc, downArrowRect) && !base.MyScreenHubBase.OptionalShipInfo.DistressSignalActive)
		{
			Distress_DownArrow.alpha = 1f;
			if (mouseUpFrame)
			{
				// Cycles backward through the same order, using a 1-based position where 0 is
				// none. With [A,B,C]: none gives 0, which wraps to Count (C). A gives 1, then 0
				// (none). C gives 3, then 2 (B).
				List<PLShipComponent> signals = GetSortedListOfDistressSignals();
				int prevIndex = 0;
				if (SelectedSignal != null)
				{
					prevIndex = signals.IndexOf(SelectedSignal) + 1;
				}
				if (prevIndex == 0)
				{
					prevIndex = signals.Count;
				}
				else
				{
					prevIndex--;
				}
				if (prevIndex == 0)
				{
					SelectedSignal = null;
				}
				else
				{
					SelectedSignal = signals[prevIndex - 1] as PLDistressSignal;
				}
				if ((SelectedSignal == null && base.MyScreenHubBase.OptionalShipInfo.SelectedDistressSignalNetID != -1) || (SelectedSignal != null && base.MyScreenHubBase.OptionalShipInfo.SelectedDistressSignalNetID != SelectedSignal.NetID))
				{
					if (!PhotonNetwork.isMasterClient)
					{
						if (SelectedSignal != null)
						{
							base.MyScreenHubBase.OptionalShipInfo.SelectedDistressSignalNetID = SelectedSignal.NetID;
						}
						else
						{
							base.MyScreenHubBase.OptionalShipInfo.SelectedDistressSignalNetID = -1;
						}
						base.MyScreenHubBase.OptionalShipInfo.SelectedDistressSignalNetIDEditTime = Time.time;
					}
					PLServer.Instance.photonView.RPC("SetSelectedDistressSignalNetID", PhotonTargets.MasterClient, base.MyScreenHubBase.OptionalShipInfo.ShipID, (SelectedSignal != null) ? SelectedSignal.NetID : (-1));
				}
				mouseUpFrame = false;
			}
		}
		else
		{
			Distress_DownArrow.alpha = 0.2f;
		}
	}

	/// <summary>
	/// Dispatches on widget name. Signal on/off sends only when the state would actually change. As
	/// with the arrows, the local write happens only on non-master clients.
	/// </summary>
	public override void OnButtonClick(UIWidget inButton)
	{
		base.OnButtonClick(inButton);
		if (inButton.name == "DistressSignal_On")
		{
			if (!base.MyScreenHubBase.OptionalShipInfo.DistressSignalActive)
			{
				if (!PhotonNetwork.isMasterClient)
				{
					base.MyScreenHubBase.OptionalShipInfo.DistressSignalActive = true;
					base.MyScreenHubBase.OptionalShipInfo.DistressSignalActiveEditTime = Time.time;
				}
				PLServer.Instance.photonView.RPC("ServerSetDistressSignalState", PhotonTargets.MasterClient, base.MyScreenHubBase.OptionalShipInfo.ShipID, true);
			}
		}
		else if (inButton.name == "DistressSignal_Off")
		{
			if (base.MyScreenHubBase.OptionalShipInfo.DistressSignalActive)
			{
				if (!PhotonNetwork.isMasterClient)
				{
					base.MyScreenHubBase.OptionalShipInfo.DistressSignalActive = false;
					base.MyScreenHubBase.OptionalShipInfo.DistressSignalActiveEditTime = Time.time;
				}
				PLServer.Instance.photonView.RPC("ServerSetDistressSignalState", PhotonTargets.MasterClient, base.MyScreenHubBase.OptionalShipInfo.ShipID, false);
			}
		}
		else if (inButton.name == "LoadFuel")
		{
			// Toggles the capsule: a loaded capsule is unloaded. An empty slot loads only when at
			// least one capsule exists, so with none the target equals the current value and
			// nothing is sent. Unlike the other branches, this one writes locally on every client.
			bool loadCapsule = !base.MyScreenHubBase.OptionalShipInfo.WarpCapsuleIsLoaded && base.MyScreenHubBase.OptionalShipInfo.NumberOfFuelCapsules > 0;
			if (base.MyScreenHubBase.OptionalShipInfo.WarpCapsuleIsLoaded != loadCapsule)
			{
				base.MyScreenHubBase.OptionalShipInfo.WarpCapsuleIsLoaded = loadCapsule;
				base.MyScreenHubBase.OptionalShipInfo.WarpCapsuleIsLoadedEditTime = Time.time;
				PLServer.Instance.photonView.RPC("ServerSetWarpCapsuleIsLoadedState", PhotonTargets.MasterClient, base.MyScreenHubBase.OptionalShipInfo.ShipID, base.MyScreenHubBase.OptionalShipInfo.WarpCapsuleIsLoaded);
			}
		}
		else
		{
			// Any other button is matched by name against the pump buttons, and its list index
			// becomes the requested pump state. The edit time is stamped on every client, but the
			// state is written locally only by non-master clients.
			for (int i = 0; i < CoolantPumpBtns.Count; i++)
			{
				UISprite pumpBtn = CoolantPumpBtns[i];
				if (pumpBtn != null && pumpBtn.name == inButton.name)
				{
					if (!PhotonNetwork.isMasterClient)
					{
						base.MyScreenHubBase.OptionalShipInfo.ReactorCoolingPumpState = i;
					}
					base.MyScreenHubBase.OptionalShipInfo.ReactorCoolingPumpStateEditTime = Time.time;
					PLServer.Instance.photonView.RPC("ServerSetCoolantPumpState", PhotonTargets.MasterClient, base.MyScreenHubBase.OptionalShipInfo.ShipID, i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Tooltips and the hover sound fire only on the first frame a button is hovered. Buttons
	/// without a case here still play the sound.
	/// </summary>
	public override void OnButtonHover(UIWidget inButton)
	{
		inButton.alpha = 1f;
		if (LastHoverButton != inButton)
		{
			LastHoverButton = inButton;
			switch (inButton.name)
			{
			case "CoolantPumpBtwn_Off":
				PLInGameUI.SetTooltipMiniText("Turns the coolant pump off", true);
				break;
			case "CoolantPumpBtn_Low":
				PLInGameUI.SetTooltipMiniText("Turns the coolant pump on at a low speed", true);
				break;
			case "CoolantPumpBtn_High":
				PLInGameUI.SetTooltipMiniText("Turns the coolant pump on at a high speed", true);
				break;
			}
			PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_hover");
		}
	}

	public override void OnButtonMouseAway(UIWidget inButton)
	{
		inButton.alpha = 0.4f;
		if (inButton == LastHoverButton)
		{
			LastHoverButton = null;
			PLInGameUI.HideTooltipMini();
		}
	}

	/// <summary>
	/// A non-null CoolantPanel serves as proof that SetupUI has run.
	/// </summary>
	public override bool UIIsSetup()
	{
		if (base.UIIsSetup())
		{
			return CoolantPanel != null;
		}
		return false;
	}
}
