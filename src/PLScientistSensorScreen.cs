/*
 * Drives the science-station sensor screen, a 512-unit panel with two pages that slide sideways: a
 * main page with the ship's own emitted signatures, a detected-object list and an active-scan
 * drawer, and a ship-info page for one selected target. SetupUI builds every widget once. Update
 * then redraws from the hub's ship each frame and hides the pages behind a progress overlay while
 * an active scan runs. DoInput and the button callbacks change the shared state that Update reads:
 * ActiveTabIndex, the drawer expansion targets, the selected target and the info-box fields.
 * Actions reach other clients as Photon RPCs, and OptimizeForBot lets a bot apply random
 * weaknesses on its own.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Screen shown only to class ID 2 (see SuitableForClass); all widget references below are filled
/// by SetupUI and its two helpers, so most methods assume SetupUI has already run.
/// </summary>
public class PLScientistSensorScreen : PLUIScreen
{
	/// <summary>
	/// Opens the info box with the given title and text. Update copies these strings into the
	/// labels on its next non-scanning frame and shows the box; CloseInfoBoxBtn clears the flag
	/// again.
	/// </summary>
	public void SetInfoBox(string inTitle, string inText)
	{
		this.IsInfoBoxActive = true;
		this.InfoBoxTitleStr = inTitle;
		this.InfoBoxTextStr = inText;
	}

	/// <summary>
	/// Calls the base Start first, then tags this screen with ID 10.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		this.ScreenID = 10;
	}

	/// <summary>
	/// Only class ID 2 may use this screen; every other class ID returns false.
	/// </summary>
	public override bool SuitableForClass(int inClassID)
	{
		return inClassID == 2;
	}

	/// <summary>
	/// Lets a bot work the station. It refreshes the bot's sensor-dish timestamp and, when the hub
	/// ship has a target it can read at signal 18 or more, randomly applies one of the same six
	/// weaknesses the player buttons in OnButtonClick send.
	/// </summary>
	public override void OptimizeForBot(PLBot inBot)
	{
		if (inBot != null && inBot.PlayerOwner != null)
		{
			// Needs the bot's pawn to be aboard a ship and the hub to expose a ship; without both
			// nothing happens.
			if (inBot.PlayerOwner.GetPawn() != null && inBot.PlayerOwner.GetPawn().CurrentShip != null && MyScreenHubBase.OptionalShipInfo != null)
			{
				if (MyScreenHubBase.OptionalShipInfo.MySensorDish != null)
				{
					// Records the current time as the bot's last moment in range of a sensor dish
					// whenever the hub ship has one.
					inBot.LastInRangeForSensorDishTime = Time.time;
				}

				//Also make sure the target isn't null:
				if (MyScreenHubBase.OptionalShipInfo.TargetShip != null)
				{
					// Same detection-signal call Update uses for the on-screen strength: squared
					// distance between the two exteriors, the target's EM signature and this
					// ship's EM detection.
					float bot_targeting_signal_strength = MyScreenHubBase.OptionalShipInfo.TargetShip.MySensorObjectShip.GetDetectionSignal(Vector3.SqrMagnitude(MyScreenHubBase.OptionalShipInfo.TargetShip.Exterior.transform.position - MyScreenHubBase.OptionalShipInfo.Exterior.transform.position), MyScreenHubBase.OptionalShipInfo.TargetShip.MyStats.EMSignature, MyScreenHubBase.OptionalShipInfo.MyStats.EMDetection, MyScreenHubBase.OptionalShipInfo, MyScreenHubBase.OptionalShipInfo.TargetShip.MySensorObjectShip);

					// 18 is the threshold at which Update reveals the weakness panel; the second
					// check stops a bot from weakening its own ship when that ship is its own
					// target.
					if (bot_targeting_signal_strength >= 18f && MyScreenHubBase.OptionalShipInfo.TargetShip != MyScreenHubBase.OptionalShipInfo)
					{
						// Bots wait 30 seconds after the target last received a weakness, while
						// players clicking the buttons only wait 5.
						if(Time.time - MyScreenHubBase.OptionalShipInfo.TargetShip.LastRecievedWeaknessTime > 30f)
						{
							// The integer Random.Range excludes its upper bound, so this yields 0
							// to 5 and each case is equally likely. The default label shares case
							// 0's body and is never reached by these values. The argument triples
							// match the six weakness buttons in OnButtonClick.
							switch(UnityEngine.Random.Range(0, 6))
							{
								case 0:
								default:
									MyScreenHubBase.OptionalShipInfo.TargetShip.photonView.RPC("AddSensorWeakness", PhotonTargets.All, new object[] {
										0,
										PLServer.Instance.GetEstimatedServerMs(),
										0
									});
									break;
								case 1:
									MyScreenHubBase.OptionalShipInfo.TargetShip.photonView.RPC("AddSensorWeakness", PhotonTargets.All, new object[] {
										0,
										PLServer.Instance.GetEstimatedServerMs(),
										1
									});
									break;
								case 2:
									MyScreenHubBase.OptionalShipInfo.TargetShip.photonView.RPC("AddSensorWeakness", PhotonTargets.All, new object[] {
										0,
										PLServer.Instance.GetEstimatedServerMs(),
										3
									});
									break;
								case 3:
									MyScreenHubBase.OptionalShipInfo.TargetShip.photonView.RPC("AddSensorWeakness", PhotonTargets.All, new object[] {
										3,
										PLServer.Instance.GetEstimatedServerMs(),
										-1
									});
									break;
								case 4:
									MyScreenHubBase.OptionalShipInfo.TargetShip.photonView.RPC("AddSensorWeakness", PhotonTargets.All, new object[] {
										5,
										PLServer.Instance.GetEstimatedServerMs(),
										-1
									});
									break;
								case 5:
									MyScreenHubBase.OptionalShipInfo.TargetShip.photonView.RPC("AddSensorWeakness", PhotonTargets.All, new object[] {
										2,
										PLServer.Instance.GetEstimatedServerMs(),
										-1
									});
									break;
							}

							// Plays the weakness sound on every cloned copy of this screen, so all
							// viewers hear it.
							this.PlaySoundEventOnAllClonedScreens("play_sx_ship_generic_sensor_weakness_add");

							// The button-press animation is sent to all clients at most once every
							// 5 seconds per pawn, even if weaknesses are applied more often.
							if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
							{
								inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
								inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PushButton", PhotonTargets.All, new object[0]);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the widget tree once. Order matters: MainScreenRootPanel must exist before
	/// CreateMainScreen parents labels to it, and CreateMainScreen must run before InfoBoxBG,
	/// because InfoBoxBG is parented to the ScanDrawerClippingPanel created there.
	/// </summary>
	protected override void SetupUI()
	{
		base.SetupUI();
		// SensorPanel is the first widget created, and UIIsSetup treats a non-null SensorPanel as
		// proof that setup has finished.
		this.SensorPanel = this.CreatePanel("Сенсоры", Vector3.zero, new Vector2(512f, 512f), this.UI_White, null, UIWidget.Pivot.TopLeft);
		// A 492-wide clip region offset by 10 units trims the 512-wide scrolling content to the
		// screen area.
		this.ClippingPanel = this.CreateClippingPanel("ClippingPanel", new Vector3(10f, 0f), new Vector2(492f, 492f), null, UIWidget.Pivot.TopLeft);
		// ScrollRoot holds both pages side by side, and Update slides it left by 512 per tab
		// index.
		this.ScrollRoot = this.CreateBlankPanel("ScrollRoot", new Vector3(0f, 0f), new Vector2(512f, 512f), this.ClippingPanel.transform, UIWidget.Pivot.TopLeft);
		this.MainScreenRootPanel = this.CreateBlankPanel("MainScreenRootPanel", Vector3.zero, new Vector2(512f, 512f), this.ScrollRoot.transform, UIWidget.Pivot.TopLeft);
		this.CreateMainScreen();
		// The ship-info page sits 512 units to the right of the main page, so it comes into view
		// when ScrollRoot reaches x = -512.
		this.ShipInfoScreenRootPanel = this.CreateBlankPanel("ShipInfoScreenRootPanel", new Vector2(512f, 0f), new Vector2(512f, 512f), this.ScrollRoot.transform, UIWidget.Pivot.TopLeft);
		this.CreateShipInfoScreen();
		// Overlay for a running active scan. Update sets its alpha to 1 during a scan and to 0
		// otherwise.
		this.ActiveScanBG = this.CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "small_button", new Vector3(56f, 166f), new Vector2(400f, 180f), this.UI_White, null, UIWidget.Pivot.TopLeft);
		this.AllStylizedElements.Add(this.ActiveScanBG);
		// The bar is 320 wide, the same width Update uses when it shifts ActiveScanMaskPanel to
		// show progress.
		this.ActiveScanLoadingBar = this.CreateHorizontalBar(new Vector3(40f, -80f), new Vector2(320f, 30f), 0.5f, this.UI_White, this.ActiveScanBG.transform, out this.ActiveScanMaskPanel, this.UI_White);
		this.ActiveScanLoadingLabel = this.CreateLabel("Активно сканирование", new Vector3(40f, -60f), 11, this.UI_White, this.ActiveScanBG.transform, UIWidget.Pivot.TopLeft);
		this.MainScreen_CancelButton = this.CreateButton("MainScreen_CancelButton", "Отменить", new Vector3(40f, -120f), new Vector2(140f, 42f), Color.white, this.ActiveScanBG.transform, UIWidget.Pivot.TopLeft);
		// The info box is centred on the scan-drawer clip panel, not on the page root, so it does
		// not move when the pages scroll.
		this.InfoBoxBG = this.CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "small_button", new Vector3(0f, 0f), new Vector2(400f, 140f), this.UI_White, this.ScanDrawerClippingPanel.transform, UIWidget.Pivot.Center);
		this.AllStylizedElements.Add(this.InfoBoxBG);
		this.InfoBoxTitle = this.CreateLabel("Title", new Vector3(-180f, -10f), 14, this.UI_White, this.InfoBoxBG.transform, UIWidget.Pivot.TopLeft);
		this.InfoBoxText = this.CreateParagraph("Text", new Vector3(20f, -40f), 12, 1440, 400, this.UI_White, this.InfoBoxBG.transform, UIWidget.Pivot.TopLeft);
		// ResizeHeight lets the paragraph grow with its text; Update reads the resulting height
		// back to size the box around it.
		this.InfoBoxText.overflowMethod = UILabel.Overflow.ResizeHeight;
		this.InfoBoxCloseButton = this.CreateButton("CloseInfoBoxBtn", "x", new Vector3(375f, 25f), new Vector2(50f, 50f), this.UI_White, this.InfoBoxBG.transform, UIWidget.Pivot.TopLeft);
	}

	/// <summary>
	/// Builds the main page: the slide-up active-scan drawer with its scan rows, the four signature
	/// readouts (EM, QT, RA, LF) and the heading above the detected-object list.
	/// </summary>
	private void CreateMainScreen()
	{
		this.ScanDrawerClippingPanel = this.CreateClippingPanel("ScanDrawerClippingPanel", new Vector3(10f, 0f), new Vector2(492f, 492f), null, UIWidget.Pivot.TopLeft);
		// In this UI library a panel with a higher depth draws later, over lower ones, so 199
		// keeps the drawer above the page content.
		this.ScanDrawerClippingPanel.depth = 199;
		this.MainScreen_ActiveScanScrollRoot = this.CreateBlankPanel("MainScreen_ActiveScanScrollRoot", new Vector3(0f, 0f), new Vector2(512f, 512f), this.ScanDrawerClippingPanel.transform, UIWidget.Pivot.TopLeft);
		// The drawer background also serves as the drawer's click area in DoInput.
		this.MainScreen_ActiveScanBG = this.CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "small_button", new Vector3(-240f, 0f), new Vector2(480f, 500f), this.UI_White, this.MainScreen_ActiveScanScrollRoot.transform, UIWidget.Pivot.TopLeft);
		this.AllStylizedElements.Add(this.MainScreen_ActiveScanBG);
		// UIElements only stores the static headings so they stay referenced; nothing in this
		// class reads them back.
		this.UIElements["MainScreen_ActiveScanLabel"] = this.CreateLabel("Активные сканы", new Vector3(0f, -20f), 14, this.UI_White, this.MainScreen_ActiveScanScrollRoot.transform, UIWidget.Pivot.Top);
		this.UIElements["MainScreen_EmittedSignaturesLabel"] = this.CreateLabel("Замеченные сигнатуры", new Vector3(0f, 210f), 14, this.UI_White, this.MainScreenRootPanel.transform, UIWidget.Pivot.Top);
		this.UIElements["MainScreen_EMLabelTop"] = this.CreateLabel("EM", new Vector3(-150f, 180f), 12, this.UI_White, this.MainScreenRootPanel.transform, UIWidget.Pivot.Top);
		this.MainScreen_EMLabel = this.CreateLabel("0.0", new Vector3(-150f, 165f), 20, this.UI_White, this.MainScreenRootPanel.transform, UIWidget.Pivot.Top);
		this.UIElements["MainScreen_QTLabelTop"] = this.CreateLabel("QT", new Vector3(-50f, 180f), 12, this.UI_White, this.MainScreenRootPanel.transform, UIWidget.Pivot.Top);
		this.MainScreen_QTLabel = this.CreateLabel("0.0", new Vector3(-50f, 165f), 20, this.UI_White, this.MainScreenRootPanel.transform, UIWidget.Pivot.Top);
		this.UIElements["MainScreen_RALabelTop"] = this.CreateLabel("RA", new Vector3(50f, 180f), 12, this.UI_White, this.MainScreenRootPanel.transform, UIWidget.Pivot.Top);
		this.MainScreen_RALabel = this.CreateLabel("0.0", new Vector3(50f, 165f), 20, this.UI_White, this.MainScreenRootPanel.transform, UIWidget.Pivot.Top);
		this.UIElements["MainScreen_LFLabelTop"] = this.CreateLabel("LF", new Vector3(150f, 180f), 12, this.UI_White, this.MainScreenRootPanel.transform, UIWidget.Pivot.Top);
		this.MainScreen_LFLabel = this.CreateLabel("0.0", new Vector3(150f, 165f), 20, this.UI_White, this.MainScreenRootPanel.transform, UIWidget.Pivot.Top);
		this.UIElements["MainScreen_DetectedObjectsLabel"] = this.CreateLabel("Обнаружено", new Vector3(0f, 110f), 14, this.UI_White, this.MainScreenRootPanel.transform, UIWidget.Pivot.Top);
		// Two scan rows, index 0 for the EM sweep and index 1 for the QT sweep, matching the time
		// labels filled in Update and the scan IDs sent in OnButtonClick.
		this.MainScreen_ActiveScanRoots = new UIWidget[2];
		this.MainScreen_ActiveScanLeftButtons = new UISprite[2];
		this.MainScreen_ActiveScanTimeButtons = new UISprite[2];
		this.MainScreen_ActiveScanNameLabels = new UILabel[2];
		this.MainScreen_ActiveScanTimeLabels = new UILabel[2];
		for (int i = 0; i < 2; i++)
		{
			// Rows are stacked 55 units apart: row 0 at y = -60, row 1 at y = -115.
			this.MainScreen_ActiveScanRoots[i] = this.CreateBlankPanel("MainScreen_ActiveScanRoot" + i.ToString(), new Vector3(-200f, -60f - i * 55f), new Vector2(1f, 1f), this.MainScreen_ActiveScanScrollRoot.transform, UIWidget.Pivot.TopLeft);
			// The button name MS_ActiveScanButton0 or 1 is what OnButtonClick matches. The out
			// parameter stores the button's own label as the row's name label.
			this.MainScreen_ActiveScanLeftButtons[i] = this.CreateButtonEditable("MS_ActiveScanButton" + i.ToString(), string.Empty, Vector3.zero, new Vector2(400f, 50f), this.UI_White, out this.MainScreen_ActiveScanNameLabels[i], this.MainScreen_ActiveScanRoots[i].transform, UIWidget.Pivot.TopLeft);
			// The time label is right-pivoted at x = 360 inside a 400-wide button, so the scan
			// duration lines up along the button's right side.
			this.MainScreen_ActiveScanTimeLabels[i] = this.CreateLabel(string.Empty, new Vector3(360f, -25f), 14, this.UI_White, this.MainScreen_ActiveScanLeftButtons[i].transform, UIWidget.Pivot.Right);
		}
		this.MainScreen_ActiveScanNameLabels[0].pivot = UIWidget.Pivot.Left;
		this.MainScreen_ActiveScanNameLabels[1].pivot = UIWidget.Pivot.Left;
		this.MainScreen_ActiveScanNameLabels[0].transform.localPosition = new Vector3(15f, -25f);
		this.MainScreen_ActiveScanNameLabels[1].transform.localPosition = new Vector3(15f, -25f);
		this.MainScreen_ActiveScanNameLabels[0].text = "Датчик EM";
		this.MainScreen_ActiveScanNameLabels[1].text = "Датчик QT";
		this.MainScreen_ActiveScanTimeLabels[0].text = "-";
		this.MainScreen_ActiveScanTimeLabels[1].text = "-";
		// The QT row is hidden, so only the EM scan button can be clicked from this page.
		this.MainScreen_ActiveScanRoots[1].gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds the ship-info page: name, back arrow, tactical text, a signal-strength bar with
	/// threshold markers, four power bars, seven component-scan buttons and six weakness buttons,
	/// each group under its own root so Update can fade it by signal strength.
	/// </summary>
	private void CreateShipInfoScreen()
	{
		this.ShipInfoScreen_ShipName = this.CreateLabel("Ship Name", new Vector3(0f, 200f), 18, this.UI_White, this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.Top);
		this.ShipInfoScreen_BackButtonTriangleRootPosition = this.CreateBlankPanel("ShipInfoScreen_BackButtonTriangleRootPosition", new Vector3(-230f, 210f), new Vector2(36f, 36f), this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.TopLeft);
		this.ShipInfoScreen_BackButtonTriangle = this.CreateTexture(PLGlobal.Instance.TriangleIcon, new Vector3(36f, 0f), new Vector2(36f, 36f), this.UI_White, this.ShipInfoScreen_BackButtonTriangleRootPosition.transform, UIWidget.Pivot.TopLeft);
		// Rotates the triangle texture 90 degrees about z so it can act as the back arrow; the
		// 36-unit x offset compensates for the rotation around its top-left pivot.
		this.ShipInfoScreen_BackButtonTriangle.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
		this.ShipInfoScreen_PowerLevelsRoot = this.CreateBlankPanel("ShipInfoScreen_PowerLevelsRoot", Vector3.up * 6f, new Vector2(512f, 512f), this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.TopLeft);
		this.ShipInfoScreen_TacticalReadout = this.CreateParagraph(string.Empty, new Vector3(-231f, 150f), 15, 1848, 1080, this.UI_White, this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.TopLeft);
		this.ShipInfoScreen_TacticalReadout.spacingY = 2;
		// ShrinkContent scales the text down instead of overflowing when the tactical readout is
		// long.
		this.ShipInfoScreen_TacticalReadout.overflowMethod = UILabel.Overflow.ShrinkContent;
		this.ShipInfoScreen_LeftInfoTextLabel = this.CreateLabel(string.Empty, new Vector3(-130f, 0f), 15, this.UI_White, this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.TopRight);
		this.ShipInfoScreen_RightInfoTextLabel = this.CreateLabel(string.Empty, new Vector3(-110f, 0f), 15, this.UI_White, this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.TopLeft);
		// The three green strips mark signal thresholds along the 400-wide strength bar, which
		// Update fills at 20 units per signal point. After the resize and shift below, Level2
		// spans x 60 to 200 (signal 3 to 10), Level3 spans 200 to 360 (10 to 18) and Level4 spans
		// 360 to 400 (18 to 20).
		this.ShipInfoScreen_SignalStrengthFill_Level2 = this.CreateTexture(PLGlobal.Instance.WhitePixel, new Vector3(-220f, -212f), new Vector2(420f, 8f), new Color(0f, 0.3f, 0f), this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.Left);
		this.ShipInfoScreen_SignalStrengthFill_Level3 = this.CreateTexture(PLGlobal.Instance.WhitePixel, new Vector3(-220f, -212f), new Vector2(420f, 8f), new Color(0f, 0.5f, 0f), this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.Left);
		this.ShipInfoScreen_SignalStrengthFill_Level4 = this.CreateTexture(PLGlobal.Instance.WhitePixel, new Vector3(-220f, -212f), new Vector2(420f, 8f), new Color(0f, 0.7f, 0f), this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.Left);
		// Dark-grey track behind the white fill; the fill starts at the same left edge and Update
		// sets its width.
		this.CreateTexture(PLGlobal.Instance.WhitePixel, new Vector3(-220f, -225f), new Vector2(400f, 20f), this.UI_DarkGrey, this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.Left);
		this.ShipInfoScreen_SignalStrengthFill = this.CreateTexture(PLGlobal.Instance.WhitePixel, new Vector3(-220f, -225f), new Vector2(400f, 20f), this.UI_White, this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.Left);
		this.ShipInfoScreen_SignalStrengthFill_Level2.SetDimensions(Mathf.RoundToInt(140f), 8);
		this.ShipInfoScreen_SignalStrengthFill_Level3.SetDimensions(Mathf.RoundToInt(160f), 8);
		this.ShipInfoScreen_SignalStrengthFill_Level4.SetDimensions(Mathf.RoundToInt(40f), 8);
		this.ShipInfoScreen_SignalStrengthFill_Level2.transform.localPosition += new Vector3(60f, 0f);
		this.ShipInfoScreen_SignalStrengthFill_Level3.transform.localPosition += new Vector3(200f, 0f);
		this.ShipInfoScreen_SignalStrengthFill_Level4.transform.localPosition += new Vector3(360f, 0f);
		// Backgrounds behind the power, component and weakness groups, mirrored by a 180-degree
		// turn about y. Update shows each one together with its matching threshold strip.
		this.powerLevelsBG = this.CreateTexture(PLGlobal.Instance.SIS_PowerLevelsBG, new Vector3(-42f, -136f), new Vector3(194f, 171f), this.UI_DarkGrey, this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.Left);
		this.powerLevelsBG.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		this.compsBG = this.CreateTexture(PLGlobal.Instance.SIS_CompBG, new Vector3(118f, -136f), new Vector3(170f, 171f), this.UI_DarkGrey, this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.Left);
		this.compsBG.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		this.weaknessBG = this.CreateTexture(PLGlobal.Instance.SIS_CompBG, new Vector3(247f, -136f), new Vector3(136f, 171f), this.UI_DarkGrey, this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.Left);
		this.weaknessBG.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		// Placeholder text; Update overwrites it with the live strength to one decimal place.
		this.ShipInfoScreen_SignalStrength = this.CreateLabel("99.9", new Vector3(215f, -225f), 18, this.UI_White, this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.Center);
		this.ShipInfoScreen_SignalStrength.width = 200;
		this.ShipInfoScreen_LeftInfoTextLabel.color = new Color(0.3f, 0.3f, 0.3f);
		this.ShipInfoScreen_RightInfoTextLabel.color = new Color(0.3f, 0.3f, 0.3f);
		this.ShipInfoScreen_RightInfoTextLabel.spacingY = 8;
		this.ShipInfoScreen_LeftInfoTextLabel.spacingY = 8;
		this.ShipInfoScreen_PowerLevelBars = new UISprite[4];
		this.ShipInfoScreen_PowerLevelBarMaskPanels = new UIPanel[4];
		this.ShipInfoScreen_PowerLevelLabels = new UILabel[4];
		// Four power rows 32 units apart. Row index i is also the type index passed to
		// PLReactor.GetPowerLevelOfType in Update, so the label order must match those indices.
		for (int i = 0; i < 4; i++)
		{
			this.ShipInfoScreen_PowerLevelLabels[i] = this.CreateLabel(string.Empty, new Vector3(-170f, -76f - 32f * i), 12, this.UI_White, this.ShipInfoScreen_PowerLevelsRoot.transform, UIWidget.Pivot.TopRight);
			this.ShipInfoScreen_PowerLevelBars[i] = this.CreateHorizontalBar(new Vector3(-160f, -70f - 32f * i), new Vector2(100f, 30f), 0.5f, Color.blue, this.ShipInfoScreen_PowerLevelsRoot.transform, out this.ShipInfoScreen_PowerLevelBarMaskPanels[i], this.UI_Grey);
		}
		this.ShipInfoScreen_PowerLevelLabels[0].text = "ИНЖ";
		this.ShipInfoScreen_PowerLevelLabels[1].text = "ЛАБ";
		this.ShipInfoScreen_PowerLevelLabels[2].text = "ЩИТ";
		this.ShipInfoScreen_PowerLevelLabels[3].text = "ОРУЖ";
		this.ShipInfoScreen_CompScansRoot = this.CreateBlankPanel("ShipInfoScreen_CompScansRoot", Vector3.up * 6f, new Vector2(512f, 512f), this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.TopLeft);
		this.ShipInfoScreen_WeaknessRoot = this.CreateBlankPanel("ShipInfoScreen_WeaknessRoot", Vector3.up * 6f, new Vector2(512f, 512f), this.ShipInfoScreenRootPanel.transform, UIWidget.Pivot.TopLeft);
		// Icon buttons are 33 units square, laid out in columns (x -30, 15 and 60 for components,
		// 130 for the attune weaknesses, 175 for the other weaknesses) and rows 45 units apart (y
		// -70, -115, -160).
		float sizeScan = 33f;
		// The button names are exactly the case labels in OnButtonClick, OnButtonHover and
		// OnButtonMouseAway; the local references are not kept because those handlers find buttons
		// by name.
		UITexture uitexture = this.CreateButtonEditable("compScan_Reactor", (Texture2D)Resources.Load("Icons/27_Reactor"), new Vector3(-30f, -70f), new Vector2(sizeScan, sizeScan), Color.white, this.ShipInfoScreen_CompScansRoot.transform, UIWidget.Pivot.TopLeft);
		UITexture uitexture2 = this.CreateButtonEditable("compScan_Hull", (Texture2D)Resources.Load("Icons/22_Hull"), new Vector3(-30f, -115f), new Vector2(sizeScan, sizeScan), Color.white, this.ShipInfoScreen_CompScansRoot.transform, UIWidget.Pivot.TopLeft);
		UITexture uitexture3 = this.CreateButtonEditable("compScan_Shld", (Texture2D)Resources.Load("Icons/36_Sheilds"), new Vector3(-30f, -160f), new Vector2(sizeScan, sizeScan), Color.white, this.ShipInfoScreen_CompScansRoot.transform, UIWidget.Pivot.TopLeft);
		UITexture uitexture4 = this.CreateButtonEditable("compScan_Turret", (Texture2D)Resources.Load("Icons/11_Weapons"), new Vector3(15f, -70f), new Vector2(sizeScan, sizeScan), Color.white, this.ShipInfoScreen_CompScansRoot.transform, UIWidget.Pivot.TopLeft);
		UITexture uitexture5 = this.CreateButtonEditable("compScan_Processor", (Texture2D)Resources.Load("Icons/53_Processer"), new Vector3(15f, -115f), new Vector2(sizeScan, sizeScan), Color.white, this.ShipInfoScreen_CompScansRoot.transform, UIWidget.Pivot.TopLeft);
		UITexture uitexture6 = this.CreateButtonEditable("compScan_Misc", (Texture2D)Resources.Load("Icons/49_Warp"), new Vector3(15f, -160f), new Vector2(sizeScan, sizeScan), Color.white, this.ShipInfoScreen_CompScansRoot.transform, UIWidget.Pivot.TopLeft);
		UITexture uitexture7 = this.CreateButtonEditable("compScan_Cargo", (Texture2D)Resources.Load("Icons/91"), new Vector3(60f, -70f), new Vector2(sizeScan, sizeScan), Color.white, this.ShipInfoScreen_CompScansRoot.transform, UIWidget.Pivot.TopLeft);
		// Each weakness button has a black copy of its icon drawn underneath at the same spot.
		// Update tints the copies to 55% of the foreground colour, so the unfilled part of a
		// filled icon still shows dimly.
		this.weaknessScanAttuneDmgBG = this.CreateTexture(PLGlobal.Instance.SystemIcon[0], new Vector3(130f, -70f), new Vector2(sizeScan, sizeScan), Color.black, this.ShipInfoScreen_WeaknessRoot.transform, UIWidget.Pivot.TopLeft);
		this.weaknessScanAttuneDmgBG1 = this.CreateTexture(PLGlobal.Instance.SystemIcon[1], new Vector3(130f, -115f), new Vector2(sizeScan, sizeScan), Color.black, this.ShipInfoScreen_WeaknessRoot.transform, UIWidget.Pivot.TopLeft);
		this.weaknessScanAttuneDmgBG3 = this.CreateTexture(PLGlobal.Instance.SystemIcon[3], new Vector3(130f, -160f), new Vector2(sizeScan, sizeScan), Color.black, this.ShipInfoScreen_WeaknessRoot.transform, UIWidget.Pivot.TopLeft);
		this.weaknessScanAttuneDmg = this.CreateButtonEditable("weaknessScanAttuneDmg", PLGlobal.Instance.SystemIcon[0], new Vector3(130f, -70f), new Vector2(sizeScan, sizeScan), Color.white, this.ShipInfoScreen_WeaknessRoot.transform, UIWidget.Pivot.TopLeft);
		this.weaknessScanAttuneDmg1 = this.CreateButtonEditable("weaknessScanAttuneDmg1", PLGlobal.Instance.SystemIcon[1], new Vector3(130f, -115f), new Vector2(sizeScan, sizeScan), Color.white, this.ShipInfoScreen_WeaknessRoot.transform, UIWidget.Pivot.TopLeft);
		this.weaknessScanAttuneDmg3 = this.CreateButtonEditable("weaknessScanAttuneDmg3", PLGlobal.Instance.SystemIcon[3], new Vector3(130f, -160f), new Vector2(sizeScan, sizeScan), Color.white, this.ShipInfoScreen_WeaknessRoot.transform, UIWidget.Pivot.TopLeft);
		// Filled sprites let Update draw each weakness button's fillAmount as either remaining
		// lifetime or cooldown progress.
		this.weaknessScanAttuneDmg.type = UIBasicSprite.Type.Filled;
		this.weaknessScanAttuneDmg1.type = UIBasicSprite.Type.Filled;
		this.weaknessScanAttuneDmg3.type = UIBasicSprite.Type.Filled;
		this.weaknessScanCyberDefBG = this.CreateTexture((Texture2D)Resources.Load("Icons/53_Processer"), new Vector3(175f, -70f), new Vector2(sizeScan, sizeScan), Color.black, this.ShipInfoScreen_WeaknessRoot.transform, UIWidget.Pivot.TopLeft);
		this.weaknessScanShieldsWeakPointBG = this.CreateTexture((Texture2D)Resources.Load("Icons/49_Warp"), new Vector3(175f, -115f), new Vector2(sizeScan, sizeScan), Color.black, this.ShipInfoScreen_WeaknessRoot.transform, UIWidget.Pivot.TopLeft);
		this.weaknessScanReactorWeakPointBG = this.CreateTexture((Texture2D)Resources.Load("Icons/27_Reactor"), new Vector3(175f, -160f), new Vector2(sizeScan, sizeScan), Color.black, this.ShipInfoScreen_WeaknessRoot.transform, UIWidget.Pivot.TopLeft);
		this.weaknessScanCyberDef = this.CreateButtonEditable("weaknessScanCyberDef", (Texture2D)Resources.Load("Icons/53_Processer"), new Vector3(175f, -70f), new Vector2(sizeScan, sizeScan), Color.white, this.ShipInfoScreen_WeaknessRoot.transform, UIWidget.Pivot.TopLeft);
		this.weaknessScanShieldsWeakPoint = this.CreateButtonEditable("weaknessScanShieldWeakPoint", (Texture2D)Resources.Load("Icons/49_Warp"), new Vector3(175f, -115f), new Vector2(sizeScan, sizeScan), Color.white, this.ShipInfoScreen_WeaknessRoot.transform, UIWidget.Pivot.TopLeft);
		this.weaknessScanReactorWeakPoint = this.CreateButtonEditable("weaknessScanReactor", (Texture2D)Resources.Load("Icons/27_Reactor"), new Vector3(175f, -160f), new Vector2(sizeScan, sizeScan), Color.white, this.ShipInfoScreen_WeaknessRoot.transform, UIWidget.Pivot.TopLeft);
		this.weaknessScanCyberDef.type = UIBasicSprite.Type.Filled;
		this.weaknessScanShieldsWeakPoint.type = UIBasicSprite.Type.Filled;
		this.weaknessScanReactorWeakPoint.type = UIBasicSprite.Type.Filled;
	}

	/// <summary>
	/// Setup counts as finished only when the base screen is set up and SensorPanel, the first
	/// widget SetupUI creates, exists.
	/// </summary>
	public override bool UIIsSetup()
	{
		return base.UIIsSetup() && this.SensorPanel != null;
	}

	/// <summary>
	/// Per-frame redraw. While the hub ship runs an active scan, it fades the pages, shows the
	/// progress overlay and returns early. Otherwise it restores the pages, lays out the info box,
	/// slides between tabs, refreshes the main-page readouts and, on tab 1, the target's details.
	/// </summary>
	public override void Update()
	{
		base.Update();
		this.UpdatePanelToTargetRootPanelColor(this.SensorPanel);
		// Everything below touches widgets that SetupUI creates, so nothing runs until setup has
		// finished.
		if (!this.UIIsSetup())
		{
			return;
		}
		if (MyScreenHubBase.OptionalShipInfo != null && MyScreenHubBase.OptionalShipInfo.IsActiveScanInProgress())
		{
			// IsPlayingActiveScanSound makes the progress sound start once per scan and stop once
			// when the scan ends (see the else branch), instead of firing every frame.
			if (!this.IsPlayingActiveScanSound)
			{
				this.IsPlayingActiveScanSound = true;
				this.PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_progress");
			}
			this.ActiveScanBG.alpha = 1f;
			if (this.ClippingPanel != null)
			{
				// Both clip panels are switched off while the scan overlay is up and switched back
				// on as soon as the scan ends.
				this.ClippingPanel.enabled = false;
			}
			this.ScanDrawerClippingPanel.enabled = false;
			// Resets both drawers, current and target, to collapsed, so no drawer is left open
			// when the scan finishes.
			this.MainScreen_ActiveScanExpansionCurrent = 0f;
			this.ShipInfoScreen_ActiveScanExpansionCurrent = 0f;
			this.MainScreen_ActiveScanExpansionTarget = 0f;
			this.ShipInfoScreen_ActiveScanExpansionTarget = 0f;
			// Eases the page toward 10% opacity, covering about 5 × deltaTime of the remaining gap
			// each frame.
			this.SensorPanel.alpha = Mathf.Lerp(this.SensorPanel.alpha, 0.1f, Time.deltaTime * 5f);
			// Shifts the 320-wide bar's mask by (percent - 1) × 320: 25% gives -240 and leaves a
			// quarter of the bar visible, 100% gives 0 and shows it all.
			this.ActiveScanMaskPanel.clipOffset = new Vector2((MyScreenHubBase.OptionalShipInfo.GetActiveScanPercent() - 1f) * 320f, 0f);
			// An open info box is hidden during the scan but keeps IsInfoBoxActive, so it comes
			// back when the scan ends.
			if (this.InfoBoxBG.gameObject.activeSelf)
			{
				this.InfoBoxBG.gameObject.SetActive(false);
			}
			return;
		}
		else
		{
			if (this.IsPlayingActiveScanSound)
			{
				this.IsPlayingActiveScanSound = false;
				this.PlaySoundEventOnAllClonedScreens("stop_ship_generic_internal_computer_ui_progress");
			}
			if (this.ClippingPanel != null)
			{
				this.ClippingPanel.enabled = true;
			}
			this.ScanDrawerClippingPanel.enabled = true;
			this.SensorPanel.alpha = Mathf.Lerp(this.SensorPanel.alpha, 1f, Time.deltaTime * 5f);
			this.ActiveScanBG.alpha = 0f;
			// The stored title and text are copied only while the box is meant to show; the layout
			// below runs every frame either way.
			if (this.IsInfoBoxActive)
			{
				this.InfoBoxTitle.text = this.InfoBoxTitleStr;
				this.InfoBoxText.text = this.InfoBoxTextStr;
			}
			// Sizes the box from the paragraph height: a 200-high paragraph gives 60 + 50 + 10 =
			// 120. Title, text and close button are then placed relative to the box's centre, half
			// its height from the top.
			this.InfoBoxBG.height = 60 + Mathf.RoundToInt(this.InfoBoxText.height * 0.25f) + 10;
			this.InfoBoxTitle.transform.localPosition = new Vector3(-180f, this.InfoBoxBG.height * 0.5f - 10f);
			this.InfoBoxText.transform.localPosition = new Vector3(-160f, this.InfoBoxBG.height * 0.5f - 50f);
			this.InfoBoxCloseButton.transform.localPosition = new Vector3(140f, this.InfoBoxBG.height * 0.5f - 10f);
			if (this.InfoBoxBG.gameObject.activeSelf != this.IsInfoBoxActive)
			{
				this.InfoBoxBG.gameObject.SetActive(this.IsInfoBoxActive);
			}
			if (MyScreenHubBase.OptionalShipInfo != null)
			{
				// Shows the total duration of each sweep rounded to whole seconds, 12.6 becoming
				// "13s".
				PLGlobal.SafeLabelSetText(this.MainScreen_ActiveScanTimeLabels[0], this.cMainScreen_ActiveScanTimeLabels0.ToString(Mathf.RoundToInt(MyScreenHubBase.OptionalShipInfo.GetTotalSecondsForScanID(EActiveScanType.EM_SWEEP))));
				PLGlobal.SafeLabelSetText(this.MainScreen_ActiveScanTimeLabels[1], this.cMainScreen_ActiveScanTimeLabels1.ToString(Mathf.RoundToInt(MyScreenHubBase.OptionalShipInfo.GetTotalSecondsForScanID(EActiveScanType.QT_SWEEP))));
			}
			this.MainScreen_ActiveScanBG.alpha = 1f;
			// xLerp eases toward ActiveTabIndex + 1. Tab 0 settles at 1 and puts ScrollRoot at x
			// 0, tab 1 settles at 2 and puts it at -512, which brings the ship-info page into
			// view.
			this.xLerp = Mathf.Lerp(this.xLerp, this.ActiveTabIndex + 1, Time.deltaTime * 5f);
			this.ScrollRoot.transform.localPosition = new Vector3((this.xLerp - 1f) * -512f, 0f, 0f);
			this.MainScreen_ActiveScanExpansionCurrent = Mathf.Lerp(this.MainScreen_ActiveScanExpansionCurrent, this.MainScreen_ActiveScanExpansionTarget, Time.deltaTime * 5f);
			// The drawer follows the same horizontal slide and rises from y -200 when collapsed
			// (expansion 0) to y 0 when open (expansion 1).
			this.MainScreen_ActiveScanScrollRoot.transform.localPosition = new Vector3((this.xLerp - 1f) * -512f, -200f + this.MainScreen_ActiveScanExpansionCurrent * 200f);
			// The page behind fades as either drawer opens: fully open gives 1 - 0.9 = 0.1 alpha.
			this.ClippingPanel.alpha = 1f - Mathf.Max(this.MainScreen_ActiveScanExpansionCurrent, this.ShipInfoScreen_ActiveScanExpansionCurrent) * 0.9f;
			if (MyScreenHubBase.OptionalShipInfo != null)
			{
				if (this.MainScreen_EMLabel != null)
				{
					// While the hub ship's cloak is active each signature readout shows 0.0
					// instead of the real value.
					PLGlobal.SafeLabelSetText(this.MainScreen_EMLabel, this.cMainScreen_EMLabel.ToString((!MyScreenHubBase.OptionalShipInfo.GetIsCloakingSystemActive()) ? MyScreenHubBase.OptionalShipInfo.MyStats.EMSignature : 0f));
				}
				if (this.MainScreen_QTLabel != null)
				{
					PLGlobal.SafeLabelSetText(this.MainScreen_QTLabel, this.cMainScreen_QTLabel.ToString((!MyScreenHubBase.OptionalShipInfo.GetIsCloakingSystemActive()) ? MyScreenHubBase.OptionalShipInfo.MyStats.QTSignature : 0f));
				}
				if (this.MainScreen_RALabel != null)
				{
					PLGlobal.SafeLabelSetText(this.MainScreen_RALabel, this.cMainScreen_RALabel.ToString((!MyScreenHubBase.OptionalShipInfo.GetIsCloakingSystemActive()) ? MyScreenHubBase.OptionalShipInfo.MyStats.RASignature : 0f));
				}
				if (this.MainScreen_LFLabel != null)
				{
					PLGlobal.SafeLabelSetText(this.MainScreen_LFLabel, this.cMainScreen_LFLabel.ToString((!MyScreenHubBase.OptionalShipInfo.GetIsCloakingSystemActive()) ? MyScreenHubBase.OptionalShipInfo.MyStats.LFSignature : 0f));
				}
				// The detected-object rows are refreshed only when the hub has a ship, since the
				// refresh measures distances from that ship.
				this.UpdateDetectedObjectList();
			}
			// Tab 1 content is rebuilt every frame, except for the tactical text (every 2 seconds)
			// and the power bars (every 0.5 seconds).
			if (this.ActiveTabIndex == 1)
			{
				//if we switch to an object that can no longer be detected, back out to the main page, without clearing shit / reseting scans
				if(this.TargetSensorObject != null && !this.TargetSensorObject.IsDetectedBy(MyScreenHubBase.OptionalShipInfo))
				{
					this.ActiveTabIndex = 0;
				}

				// lastTacticalUpdateTime is set to 0 when a target is selected in DoInput, so the
				// first frame on the new target refreshes at once.
				if (this.TargetSensorObject != null && Time.time - this.lastTacticalUpdateTime > 2f)
				{
					this.lastTacticalUpdateTime = Time.time;
					List<PLSensorObjectString> autoSensorStrings = this.TargetSensorObject.GetAutoSensorStrings(MyScreenHubBase.OptionalShipInfo);
					StringBuilder stringBuilder = new StringBuilder(50);
					// At most the first five auto strings are shown, one per line as "- text",
					// with no trailing newline.
					int num = Mathf.Min(5, autoSensorStrings.Count);
					for (int i = 0; i < num; i++)
					{
						if (i != 0)
						{
							stringBuilder.Append("\n");
						}
						stringBuilder.Append("- ");
						stringBuilder.Append(autoSensorStrings[i].String);
					}
					this.tacticalReadoutString = stringBuilder.ToString();
					this.ShipInfoScreen_ShipName.text = this.TargetSensorObject.GetName();
					PLGlobal.SafeLabelSetText(this.ShipInfoScreen_TacticalReadout, this.tacticalReadoutString);
				}
				// Stays 0 when the hub has no ship, which hides every signal-gated group below.
				float currentDetectionStrengthToOptionalShipInfo = 0f;
				if (this.TargetShip != null)
				{
					if(MyScreenHubBase.OptionalShipInfo != null)
					{
						currentDetectionStrengthToOptionalShipInfo = this.TargetShip.MySensorObjectShip.GetDetectionSignal(Vector3.SqrMagnitude(this.TargetShip.Exterior.transform.position - MyScreenHubBase.OptionalShipInfo.Exterior.transform.position), this.TargetShip.MyStats.EMSignature, MyScreenHubBase.OptionalShipInfo.MyStats.EMDetection, MyScreenHubBase.OptionalShipInfo, this.TargetShip.MySensorObjectShip);
					}
					this.ShipInfoScreen_SignalStrength.text = currentDetectionStrengthToOptionalShipInfo.ToString("0.0");
					// Bar width is 400 × clamp(signal × 0.05): signal 7.5 gives 150 units, and any
					// signal of 20 or more fills the whole 400.
					this.ShipInfoScreen_SignalStrengthFill.SetDimensions(Mathf.RoundToInt(400f * Mathf.Clamp01(currentDetectionStrengthToOptionalShipInfo * 0.05f)), 20);
					PLReactor plreactor = this.TargetShip.MyReactor;
					if (plreactor != null)
					{
						if (Time.time - this.lastPowerUsageUpdateTime > 0.5f)
						{
							this.lastPowerUsageUpdateTime = Time.time;
							for (int i = 0; i < 4; i++)
							{
								float num2 = 0f;
								// Below signal 3 each power level is read as 0, so the mask offset
								// becomes -width and the bar shows empty.
								if (currentDetectionStrengthToOptionalShipInfo >= 3f)
								{
									num2 = PLReactor.GetPowerLevelOfType(this.TargetShip.MyStats, i);
								}
								// Same mask trick as the scan bar: level 0.5 on a 100-wide bar
								// gives an offset of -50, showing half of it.
								this.ShipInfoScreen_PowerLevelBarMaskPanels[i].clipOffset = new Vector2((num2 - 1f) * this.ShipInfoScreen_PowerLevelBars[i].width, 0f);
							}
						}
					}
					// Distance is scaled by 5 and shown in km: a magnitude of 300 gives 1500,
					// shown as "1.5 km".
					float num3 = (this.TargetShip.GetCurrentSensorPosition() - MyScreenHubBase.OptionalShipInfo.Exterior.transform.position).magnitude * 5f;
					this.ShipInfoScreen_LeftInfoTextLabel.text = "DIST\nEM SIG";
					if (this.TargetShip.MySensorObjectShip != null)
					{
						this.ShipInfoScreen_RightInfoTextLabel.text = (num3 * 0.001f).ToString("0.0") + " km\n" + this.TargetShip.MySensorObjectShip.EMSignature.ToString("0.0");
					}
				}
				else if (this.TargetSensorObject != null)
				{
					if(MyScreenHubBase.OptionalShipInfo != null)
					{
						currentDetectionStrengthToOptionalShipInfo = this.TargetSensorObject.GetDetectionSignal(Vector3.SqrMagnitude(this.TargetSensorObject.GetPosition() - MyScreenHubBase.OptionalShipInfo.Exterior.transform.position), this.TargetSensorObject.EMSignature, MyScreenHubBase.OptionalShipInfo.MyStats.EMDetection, MyScreenHubBase.OptionalShipInfo, this.TargetSensorObject);
					}
					this.ShipInfoScreen_SignalStrength.text = currentDetectionStrengthToOptionalShipInfo.ToString("0.0");
					this.ShipInfoScreen_SignalStrengthFill.SetDimensions(Mathf.RoundToInt(400f * Mathf.Clamp01(currentDetectionStrengthToOptionalShipInfo * 0.05f)), 20);
					this.ShipInfoScreen_PowerLevelsRoot.alpha = 0f;
					float num4 = (this.TargetSensorObject.GetPosition() - MyScreenHubBase.OptionalShipInfo.Exterior.transform.position).magnitude * 5f;
					// Objects without a location show only their EM signature, with no distance
					// row.
					if (this.TargetSensorObject.HasLocation())
					{
						this.ShipInfoScreen_LeftInfoTextLabel.text = "DIST\nEM SIG";
						this.ShipInfoScreen_RightInfoTextLabel.text = (num4 * 0.001f).ToString("0.0") + " km\n" + this.TargetSensorObject.EMSignature.ToString("0.0");
					}
					else
					{
						this.ShipInfoScreen_LeftInfoTextLabel.text = "EM SIG";
						this.ShipInfoScreen_RightInfoTextLabel.text = this.TargetSensorObject.EMSignature.ToString("0.0");
					}
				}
				else
				{
					// With no target of either kind the tab cannot show anything, so the view goes
					// back to the main page.
					this.ActiveTabIndex = 0;
				}
				// The three thresholds reveal successively more: power levels at signal 3,
				// component scans at 10 and weaknesses at 18. Each needs a ship target.
				if (this.TargetShip != null && currentDetectionStrengthToOptionalShipInfo >= 3f)
				{
					this.ShipInfoScreen_PowerLevelsRoot.alpha = 1f;
				}
				else
				{
					this.ShipInfoScreen_PowerLevelsRoot.alpha = 0f;
				}
				if (this.TargetShip != null && currentDetectionStrengthToOptionalShipInfo >= 10f)
				{
					this.ShipInfoScreen_CompScansRoot.alpha = 1f;
				}
				else
				{
					this.ShipInfoScreen_CompScansRoot.alpha = 0f;
				}
				if (this.TargetShip != null && currentDetectionStrengthToOptionalShipInfo >= 18f)
				{
					this.ShipInfoScreen_WeaknessRoot.alpha = 1f;
				}
				else
				{
					this.ShipInfoScreen_WeaknessRoot.alpha = 0f;
				}
				// The threshold strips light up under the same conditions, and each group
				// background copies the state of its strip.
				this.ShipInfoScreen_SignalStrengthFill_Level2.enabled = (this.TargetShip != null && currentDetectionStrengthToOptionalShipInfo >= 3f);
				this.ShipInfoScreen_SignalStrengthFill_Level3.enabled = (this.TargetShip != null && currentDetectionStrengthToOptionalShipInfo >= 10f);
				this.ShipInfoScreen_SignalStrengthFill_Level4.enabled = (this.TargetShip != null && currentDetectionStrengthToOptionalShipInfo >= 18f);
				this.powerLevelsBG.enabled = this.ShipInfoScreen_SignalStrengthFill_Level2.enabled;
				this.compsBG.enabled = this.ShipInfoScreen_SignalStrengthFill_Level3.enabled;
				this.weaknessBG.enabled = this.ShipInfoScreen_SignalStrengthFill_Level4.enabled;
				if (this.TargetShip != null)
				{
					bool flag = this.TargetShip.IsSensorWeaknessActive(ESensorWeakness.ATTUNE_DMG);
					bool flag2 = this.TargetShip.IsSensorWeaknessActive(ESensorWeakness.CYBERDEF_WEAKNESS);
					bool flag3 = this.TargetShip.IsSensorWeaknessActive(ESensorWeakness.SHLD_WEAKPOINT);
					bool flag4 = this.TargetShip.IsSensorWeaknessActive(ESensorWeakness.REACTOR_WEAKNESS);
					// -1 means no attune weakness is active, so none of the three attune icons
					// highlights.
					int currentAttuneDmgTypeActive = -1;
					if (flag)
					{
						// The value returned here is compared with 0, 1 and 3, the same final
						// arguments the three attune buttons send with AddSensorWeakness, so only
						// the variant actually applied highlights.
						currentAttuneDmgTypeActive = this.TargetShip.GetSensorWeaknessDataFromID(0);
					}					
					// An active weakness takes class colour 2 with alpha pulsing as sin(9t) × 0.2
					// + 0.8, between 0.6 and 1.0; inactive icons are 80% white at full alpha, the
					// same colour OnButtonMouseAway restores.
					this.weaknessScanAttuneDmg.color = PLInGameUI.FromAlpha((flag && currentAttuneDmgTypeActive == 0) ? (PLGlobal.Instance.ClassColors[2]) : (this.UI_White * 0.8f), (flag && currentAttuneDmgTypeActive == 0) ? (Mathf.Sin(Time.time * 9f) * 0.2f + 0.8f) : 1f);
					this.weaknessScanAttuneDmg1.color = PLInGameUI.FromAlpha((flag && currentAttuneDmgTypeActive == 1) ? (PLGlobal.Instance.ClassColors[2]) : (this.UI_White * 0.8f), (flag && currentAttuneDmgTypeActive == 1) ? (Mathf.Sin(Time.time * 9f) * 0.2f + 0.8f) : 1f);
					this.weaknessScanAttuneDmg3.color = PLInGameUI.FromAlpha((flag && currentAttuneDmgTypeActive == 3) ? (PLGlobal.Instance.ClassColors[2]) : (this.UI_White * 0.8f), (flag && currentAttuneDmgTypeActive == 3) ? (Mathf.Sin(Time.time * 9f) * 0.2f + 0.8f) : 1f);
					this.weaknessScanCyberDef.color = PLInGameUI.FromAlpha(flag2 ? (PLGlobal.Instance.ClassColors[2]) : (this.UI_White * 0.8f), flag2 ? (Mathf.Sin(Time.time * 9f) * 0.2f + 0.8f) : 1f);
					this.weaknessScanShieldsWeakPoint.color = PLInGameUI.FromAlpha(flag3 ? (PLGlobal.Instance.ClassColors[2]) : (this.UI_White * 0.8f), flag3 ? (Mathf.Sin(Time.time * 9f) * 0.2f + 0.8f) : 1f);
					this.weaknessScanReactorWeakPoint.color = PLInGameUI.FromAlpha(flag4 ? (PLGlobal.Instance.ClassColors[2]) : (this.UI_White * 0.8f), flag4 ? (Mathf.Sin(Time.time * 9f) * 0.2f + 0.8f) : 1f);
					// Seconds since the target last received any weakness, capped at 5. Inactive
					// icons fill at 0.2 per second, so 2.5 seconds shows half full, matching the
					// 5-second gap enforced by the click handlers.
					float num5 = Mathf.Clamp(Time.time - this.TargetShip.LastRecievedWeaknessTime, 0f, 5f);
					// An active weakness instead shows the lifetime fraction reported by the
					// target ship.
					this.weaknessScanAttuneDmg.fillAmount = ((flag && currentAttuneDmgTypeActive == 0) ? this.TargetShip.GetCurrentSensorWeaknessLifetimeAlpha(ESensorWeakness.ATTUNE_DMG) : Mathf.Clamp01(num5 * 0.2f));
					this.weaknessScanAttuneDmg1.fillAmount = ((flag && currentAttuneDmgTypeActive == 1) ? this.TargetShip.GetCurrentSensorWeaknessLifetimeAlpha(ESensorWeakness.ATTUNE_DMG) : Mathf.Clamp01(num5 * 0.2f));
					this.weaknessScanAttuneDmg3.fillAmount = ((flag && currentAttuneDmgTypeActive == 3) ? this.TargetShip.GetCurrentSensorWeaknessLifetimeAlpha(ESensorWeakness.ATTUNE_DMG) : Mathf.Clamp01(num5 * 0.2f));
					this.weaknessScanCyberDef.fillAmount = (flag2 ? this.TargetShip.GetCurrentSensorWeaknessLifetimeAlpha(ESensorWeakness.CYBERDEF_WEAKNESS) : Mathf.Clamp01(num5 * 0.2f));
					this.weaknessScanShieldsWeakPoint.fillAmount = (flag3 ? this.TargetShip.GetCurrentSensorWeaknessLifetimeAlpha(ESensorWeakness.SHLD_WEAKPOINT) : Mathf.Clamp01(num5 * 0.2f));
					this.weaknessScanReactorWeakPoint.fillAmount = (flag4 ? this.TargetShip.GetCurrentSensorWeaknessLifetimeAlpha(ESensorWeakness.REACTOR_WEAKNESS) : Mathf.Clamp01(num5 * 0.2f));
					// Each dark copy under a button takes 55% of the button's colour and keeps its
					// alpha, so both pulse together.
					this.weaknessScanAttuneDmgBG.color = PLInGameUI.FromAlpha(this.weaknessScanAttuneDmg.color * 0.55f, this.weaknessScanAttuneDmg.color.a);
					this.weaknessScanAttuneDmgBG1.color = PLInGameUI.FromAlpha(this.weaknessScanAttuneDmg1.color * 0.55f, this.weaknessScanAttuneDmg1.color.a);
					this.weaknessScanAttuneDmgBG3.color = PLInGameUI.FromAlpha(this.weaknessScanAttuneDmg3.color * 0.55f, this.weaknessScanAttuneDmg3.color.a);
					this.weaknessScanCyberDefBG.color = PLInGameUI.FromAlpha(this.weaknessScanCyberDef.color * 0.55f, this.weaknessScanCyberDef.color.a);
					this.weaknessScanShieldsWeakPointBG.color = PLInGameUI.FromAlpha(this.weaknessScanShieldsWeakPoint.color * 0.55f, this.weaknessScanShieldsWeakPoint.color.a);
					this.weaknessScanReactorWeakPointBG.color = PLInGameUI.FromAlpha(this.weaknessScanReactorWeakPoint.color * 0.55f, this.weaknessScanReactorWeakPoint.color.a);
				}
				return;
			}
		}
	}

	/// <summary>
	/// Keeps one row per detected sensor object on the main page. New rows are added now and then;
	/// existing rows are restacked and relabelled each call, and rows whose object is gone or no
	/// longer detected are destroyed.
	/// </summary>
	private void UpdateDetectedObjectList()
	{
		// New objects are looked for on roughly one call in 30 (Random.Range(0, 30) hits 0 with
		// chance 1/30), only when the encounter manager has a current encounter and the hub ship
		// is not in warp.
		if (PLEncounterManager.Instance.GetCPEI() != null && UnityEngine.Random.Range(0, 30) == 0 && !MyScreenHubBase.OptionalShipInfo.InWarp)
		{
			List<PLSensorObject> allSensorObjects = MyScreenHubBase.OptionalShipInfo.GetAllSensorObjects();
			foreach (PLSensorObject plsensorObject in allSensorObjects)
			{
				// DoesSensorObjectHaveDrawObject stops the same object from getting a second row.
				if (plsensorObject != null && !this.DoesSensorObjectHaveDrawObject(plsensorObject) && plsensorObject.IsDetectedBy(MyScreenHubBase.OptionalShipInfo))
				{
					PLDetectedDrawObject pldetectedDrawObject = new PLDetectedDrawObject();
					pldetectedDrawObject.SensorObject = plsensorObject;
					// Each row gets its own root under the main page so it can be moved as one
					// piece and destroyed as one piece.
					pldetectedDrawObject.RootPanel = this.CreateBlankPanel("RootPanel_ShipDetectedObject", Vector3.zero, new Vector2(512f, 512f), this.MainScreenRootPanel.transform, UIWidget.Pivot.Center);
					pldetectedDrawObject.BGSprite = this.CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "small_button", new Vector3(-220f, 25f), new Vector2(440f, 50f), this.UI_White, pldetectedDrawObject.RootPanel.transform, UIWidget.Pivot.TopLeft);
					this.AllStylizedElements.Add(pldetectedDrawObject.BGSprite);
					pldetectedDrawObject.NameLabel = this.CreateLabel("---", new Vector3(-200f, 0f), 13, this.UI_White, pldetectedDrawObject.RootPanel.transform, UIWidget.Pivot.Left);
					pldetectedDrawObject.DistLabel = this.CreateLabel("---", new Vector3(200f, 0f), 13, this.UI_White, pldetectedDrawObject.RootPanel.transform, UIWidget.Pivot.Right);
					this.AllDetectedObjectDrawObjects.Add(pldetectedDrawObject);
				}
			}
		}
		// Rows to drop are collected first and removed after the loop, because removing from a
		// List while a foreach walks it throws an exception.
		List<PLDetectedDrawObject> list = new List<PLDetectedDrawObject>();
		int num = 0;
		foreach (PLDetectedDrawObject pldetectedDrawObject2 in this.AllDetectedObjectDrawObjects)
		{
			if (pldetectedDrawObject2 != null && pldetectedDrawObject2.SensorObject != null && pldetectedDrawObject2.RootPanel != null)
			{
				PLSensorObjectShip plsensorObjectShip = pldetectedDrawObject2.SensorObject as PLSensorObjectShip;
				// Non-ship objects are kept. Ship objects are kept only when they have ship info
				// and either a TagID other than -1 or are the hub's own ship; all other ships are
				// dropped.
				if (plsensorObjectShip == null || (plsensorObjectShip.MyShipInfo != null && (plsensorObjectShip.MyShipInfo.TagID != -1 || plsensorObjectShip.MyShipInfo == MyScreenHubBase.OptionalShipInfo)))
				{
					if (pldetectedDrawObject2.SensorObject.IsDetectedBy(MyScreenHubBase.OptionalShipInfo))
					{
						// Surviving rows stack 50 units apart from y = 60 down, in list order: the
						// first at 60, the second at 10, the third at -40.
						pldetectedDrawObject2.RootPanel.transform.localPosition = new Vector3(0f, 60f - 50f * num);
						num++;
						pldetectedDrawObject2.NameLabel.text = pldetectedDrawObject2.SensorObject.GetName();
						if (pldetectedDrawObject2.SensorObject.HasLocation())
						{
							float num2 = (pldetectedDrawObject2.SensorObject.GetPosition() - MyScreenHubBase.OptionalShipInfo.Exterior.transform.position).magnitude * 5f;
							// Same distance scaling as the ship-info page: magnitude × 5 shown in
							// km to one decimal place.
							PLGlobal.SafeLabelSetText(pldetectedDrawObject2.DistLabel, pldetectedDrawObject2.cDistLabel.ToString(num2 * 0.001f));
						}
						else
						{
							PLGlobal.SafeLabelSetText(pldetectedDrawObject2.DistLabel, "--");
						}
					}
					else
					{
						list.Add(pldetectedDrawObject2);
					}
				}
				else
				{
					list.Add(pldetectedDrawObject2);
				}
			}
			else
			{
				list.Add(pldetectedDrawObject2);
			}
		}
		foreach (PLDetectedDrawObject pldetectedDrawObject3 in list)
		{
			if (pldetectedDrawObject3 != null)
			{
				if (pldetectedDrawObject3.RootPanel != null)
				{
					// Destroying the root GameObject removes the row's background and labels along
					// with it.
					UnityEngine.Object.Destroy(pldetectedDrawObject3.RootPanel.gameObject);
				}
				this.AllDetectedObjectDrawObjects.Remove(pldetectedDrawObject3);
			}
		}
	}

	/// <summary>
	/// Handles hover and clicks for panel areas that are not buttons: the scan drawers, the
	/// detected-object rows and the back arrow. Each click is handled once by setting mouseUpFrame
	/// to false, so a single click cannot trigger two of these areas.
	/// </summary>
	public override void DoInput(Vector2 inMouseLoc, bool inCapturingMouse, PLUIScreen targetScreen)
	{
		if (MyScreenHubBase.OptionalShipInfo == null)
		{
			return;
		}
		// inMouseLoc is scaled by 512 on each axis before conversion, so (0.5, 0.5) becomes screen
		// point (256, 256) on this 512-unit screen.
		Vector2 vector = this.screenPointToUI(new Vector3(inMouseLoc.x * 512f, inMouseLoc.y * 512f, 0f));
		base.DoInput(inMouseLoc, inCapturingMouse, targetScreen);
		if (this.ActiveTabIndex == 0)
		{
			UIWidget mainScreen_ActiveScanBG = this.MainScreen_ActiveScanBG;
			if (mainScreen_ActiveScanBG != null)
			{
				Rect uiRectOfWidget = this.GetUIRectOfWidget(mainScreen_ActiveScanBG);
				// The drawer reacts only while no active scan runs. A click inside toggles its
				// target between open (1) and closed (0), with matching sounds.
				if (inCapturingMouse && PLUIScreen.PointWithinUIRect(vector, uiRectOfWidget) && !MyScreenHubBase.OptionalShipInfo.IsActiveScanInProgress())
				{
					mainScreen_ActiveScanBG.color = this.UI_White;
					if (this.mouseUpFrame)
					{
						this.mouseUpFrame = false;
						if (this.MainScreen_ActiveScanExpansionTarget != 1f)
						{
							this.PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_on");
							this.MainScreen_ActiveScanExpansionTarget = 1f;
						}
						else
						{
							this.PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_off");
							this.MainScreen_ActiveScanExpansionTarget = 0f;
						}
					}
				}
				else
				{
					mainScreen_ActiveScanBG.color = this.UI_DarkGrey;
					// A click anywhere outside an open drawer closes it and uses up that click.
					if (this.mouseUpFrame && this.MainScreen_ActiveScanExpansionTarget >= 0.99f)
					{
						this.PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_off");
						this.mouseUpFrame = false;
						this.MainScreen_ActiveScanExpansionTarget = 0f;
					}
				}
			}
			foreach (PLDetectedDrawObject pldetectedDrawObject in this.AllDetectedObjectDrawObjects)
			{
				if (pldetectedDrawObject != null && pldetectedDrawObject.SensorObject != null)
				{
					Rect uiRectOfWidget2 = this.GetUIRectOfWidget(pldetectedDrawObject.BGSprite);
					// Rows accept clicks only when the info box is closed, the drawer is fully
					// collapsed and no scan runs; otherwise they stay dark grey.
					if (!this.IsInfoBoxActive && this.MainScreen_ActiveScanExpansionTarget <= 0.01f && inCapturingMouse && PLUIScreen.PointWithinUIRect(vector, uiRectOfWidget2) && !MyScreenHubBase.OptionalShipInfo.IsActiveScanInProgress())
					{
						pldetectedDrawObject.BGSprite.color = this.UI_White;
						if (this.mouseUpFrame)
						{
							this.PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
							this.mouseUpFrame = false;
							// Selecting a row switches to the ship-info page. TargetShip is
							// cleared first, so an object that is not a ship leaves it null.
							this.ActiveTabIndex = 1;
							this.TargetShip = null;
							// The exact-type comparison means only objects whose runtime type is
							// PLSensorObjectShip itself supply a TargetShip, not subclasses of it.
							if (pldetectedDrawObject.SensorObject.GetType() == typeof(PLSensorObjectShip))
							{
								PLSensorObjectShip plsensorObjectShip = (PLSensorObjectShip)pldetectedDrawObject.SensorObject;
								if (plsensorObjectShip != null)
								{
									this.TargetShip = plsensorObjectShip.MyShipInfo;
								}
							}
							this.TargetSensorObject = pldetectedDrawObject.SensorObject;
							// A zero timestamp makes Update rebuild the tactical readout on the
							// next frame.
							this.lastTacticalUpdateTime = 0f;
						}
					}
					else
					{
						pldetectedDrawObject.BGSprite.color = this.UI_DarkGrey;
					}
				}
			}
		}
		else
		{
			// Leaving the main page always closes its drawer.
			this.MainScreen_ActiveScanExpansionTarget = 0f;
		}
		if (this.ActiveTabIndex == 1)
		{
			UIWidget shipInfoScreen_ActiveScanBG = this.ShipInfoScreen_ActiveScanBG;
			if (shipInfoScreen_ActiveScanBG != null)
			{
				Rect uiRectOfWidget3 = this.GetUIRectOfWidget(shipInfoScreen_ActiveScanBG);
				// The ship-info drawer is allowed only for ships that are not player ships, or for
				// planets.
				bool flag = false;
				if (this.TargetShip != null && !this.TargetShip.GetIsPlayerShip())
				{
					flag = true;
				}
				else if (this.TargetSensorObject != null && this.TargetSensorObject.IsPlanet())
				{
					flag = true;
				}
				if (inCapturingMouse && PLUIScreen.PointWithinUIRect(vector, uiRectOfWidget3) && !MyScreenHubBase.OptionalShipInfo.IsActiveScanInProgress() && flag)
				{
					shipInfoScreen_ActiveScanBG.color = this.UI_White;
					if (this.mouseUpFrame)
					{
						this.mouseUpFrame = false;
						if (this.ShipInfoScreen_ActiveScanExpansionTarget != 1f)
						{
							this.PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_on");
							this.ShipInfoScreen_ActiveScanExpansionTarget = 1f;
						}
						else
						{
							this.PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_off");
							this.ShipInfoScreen_ActiveScanExpansionTarget = 0f;
						}
					}
				}
				else
				{
					shipInfoScreen_ActiveScanBG.color = this.UI_DarkGrey;
					if (this.mouseUpFrame && this.ShipInfoScreen_ActiveScanExpansionTarget >= 0.99f)
					{
						this.PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_off");
						this.mouseUpFrame = false;
						this.ShipInfoScreen_ActiveScanExpansionTarget = 0f;
					}
				}
			}
			UIWidget shipInfoScreen_BackButtonTriangleRootPosition = this.ShipInfoScreen_BackButtonTriangleRootPosition;
			if (shipInfoScreen_BackButtonTriangleRootPosition != null)
			{
				Rect uiRectOfWidget4 = this.GetUIRectOfWidget(shipInfoScreen_BackButtonTriangleRootPosition);
				// The back arrow highlights on hover and returns to the main page on click,
				// without clearing the selected target.
				if (inCapturingMouse && PLUIScreen.PointWithinUIRect(vector, uiRectOfWidget4))
				{
					this.ShipInfoScreen_BackButtonTriangle.color = this.UI_White;
					if (this.mouseUpFrame)
					{
						this.PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_off");
						this.mouseUpFrame = false;
						this.ActiveTabIndex = 0;
					}
				}
				else
				{
					this.ShipInfoScreen_BackButtonTriangle.color = this.UI_DarkGrey;
				}
			}
		}
	}

	/// <summary>
	/// Linear search that returns the first row drawn for the given sensor object, or null when
	/// there is none.
	/// </summary>
	private PLDetectedDrawObject GetDrawObjectFromSensorObject(PLSensorObject inSensObj)
	{
		foreach (PLDetectedDrawObject pldetectedDrawObject in this.AllDetectedObjectDrawObjects)
		{
			if (pldetectedDrawObject != null && pldetectedDrawObject.SensorObject == inSensObj)
			{
				return pldetectedDrawObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Same linear search as GetDrawObjectFromSensorObject but returns only whether a row exists;
	/// UpdateDetectedObjectList uses it to avoid duplicate rows.
	/// </summary>
	public bool DoesSensorObjectHaveDrawObject(PLSensorObject inSensObj)
	{
		foreach (PLDetectedDrawObject pldetectedDrawObject in this.AllDetectedObjectDrawObjects)
		{
			if (pldetectedDrawObject != null && pldetectedDrawObject.SensorObject == inSensObj)
			{
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// Appends a component's standard info-box text: a type/level header, the name with its level
	/// shown one higher (stored 0 reads "Level 1"), then paired stat lines and paired extra lines.
	/// A null component writes "None" under both headers.
	/// </summary>
	private void StandardComponentOutputForInfoBox(StringBuilder scanResults, PLShipComponent comp)
	{
		scanResults.AppendLine("--Type/Level--");
		if (comp != null)
		{
			scanResults.Append("    ");
			scanResults.Append(comp.Name);
			scanResults.Append("  (Level ");
			scanResults.Append(comp.Level + 1);
			scanResults.Append(")\n");
		}
		else
		{
			scanResults.AppendLine("    None");
		}
		scanResults.AppendLine("\n--Stats--");
		if (comp != null)
		{
			string[] array = comp.GetStatLineLeft().Split(new char[]
			{
				'\n'
			});
			string[] array2 = comp.GetStatLineRight().Split(new char[]
			{
				'\n'
			});
			// Left and right stat strings are split on newlines and paired by index. Only indices
			// present in both are written, so a 3-line left with a 2-line right gives 2 lines.
			for (int i = 0; i < array.Length; i++)
			{
				if (i < array2.Length)
				{
					scanResults.Append("    ");
					scanResults.Append(array[i]);
					scanResults.Append("     ");
					scanResults.Append(array2[i]);
					scanResults.Append("\n");
				}
			}
			string[] array3 = comp.GetExtraLineLeft().Split(new char[]
			{
				'\n'
			});
			string[] array4 = comp.GetExtraLineRight().Split(new char[]
			{
				'\n'
			});
			for (int j = 0; j < array3.Length; j++)
			{
				if (j < array4.Length)
				{
					// Extra lines whose left side is exactly "-" are left out.
					if (array3[j] != "-")
					{
						scanResults.Append("    ");
						scanResults.Append(array3[j]);
						scanResults.Append("     ");
						scanResults.Append(array4[j]);
						scanResults.Append("\n");
					}
				}
			}
		}
		else
		{
			scanResults.AppendLine("    None");
		}
	}

	/// <summary>
	/// Runs button actions once ShouldProcessButton accepts the button. During an active scan only
	/// the cancel button works. Otherwise the handler starts scans, opens component-scan info
	/// boxes, applies weaknesses to the target or closes the info box.
	/// </summary>
	public override void OnButtonClick(UIWidget inButton)
	{
		if (this.ShouldProcessButton(inButton))
		{
			base.OnButtonClick(inButton);
			if (MyScreenHubBase.OptionalShipInfo.IsActiveScanInProgress())
			{
				if (inButton.name == "MainScreen_CancelButton")
				{
					// Cancel is sent through the server's photonView to all clients, carrying the
					// hub ship's ID.
					PLServer.Instance.photonView.RPC("CancelActiveScan", PhotonTargets.All, new object[]
					{
						MyScreenHubBase.OptionalShipInfo.ShipID
					});
					return;
				}
			}
			else
			{
				string name = inButton.name;
				switch (name)
				{
				case "MS_ActiveScanButton0":
					// A scan cannot start while the info box is open. Index 0 is the EM sweep;
					// index 1 belongs to the QT row, which CreateMainScreen hides.
					if (!this.IsInfoBoxActive)
					{
						PLServer.Instance.photonView.RPC("StartActiveScan", PhotonTargets.All, new object[]
						{
							MyScreenHubBase.OptionalShipInfo.ShipID,
							0
						});
						return;
					}
					break;
				case "MS_ActiveScanButton1":
					if (!this.IsInfoBoxActive)
					{
						PLServer.Instance.photonView.RPC("StartActiveScan", PhotonTargets.All, new object[]
						{
							MyScreenHubBase.OptionalShipInfo.ShipID,
							1
						});
					}
					break;
				default:
					switch (name)
					{
					case "compScan_Reactor":
						if (this.TargetShip != null)
						{
							float num = 0f;
							if (MyScreenHubBase.OptionalShipInfo != null)
							{
								num = this.TargetShip.MySensorObjectShip.GetDetectionSignal(Vector3.SqrMagnitude(this.TargetShip.Exterior.transform.position - MyScreenHubBase.OptionalShipInfo.Exterior.transform.position), this.TargetShip.MyStats.EMSignature, MyScreenHubBase.OptionalShipInfo.MyStats.EMDetection, MyScreenHubBase.OptionalShipInfo, this.TargetShip.MySensorObjectShip);
							}
							// Component scans need a signal strictly above 10, computed with the
							// same call Update uses. At exactly 10 the panel is visible but the
							// click does nothing.
							if (num > 10f)
							{
								PLReactor shipComponent = this.TargetShip.MyStats.GetShipComponent<PLReactor>(ESlotType.E_COMP_REACTOR, false);
								StringBuilder stringBuilder = new StringBuilder();
								this.StandardComponentOutputForInfoBox(stringBuilder, shipComponent);
								this.SetInfoBox("Reactor Scan", stringBuilder.ToString());
								return;
							}
						}
						break;
					case "compScan_Hull":
						if (this.TargetShip != null)
						{
							float num2 = 0f;
							if (MyScreenHubBase.OptionalShipInfo != null)
							{
								num2 = this.TargetShip.MySensorObjectShip.GetDetectionSignal(Vector3.SqrMagnitude(this.TargetShip.Exterior.transform.position - MyScreenHubBase.OptionalShipInfo.Exterior.transform.position), this.TargetShip.MyStats.EMSignature, MyScreenHubBase.OptionalShipInfo.MyStats.EMDetection, MyScreenHubBase.OptionalShipInfo, this.TargetShip.MySensorObjectShip);
							}
							if (num2 > 10f)
							{
								PLHull shipComponent2 = this.TargetShip.MyStats.GetShipComponent<PLHull>(ESlotType.E_COMP_HULL, false);
								StringBuilder stringBuilder2 = new StringBuilder();
								this.StandardComponentOutputForInfoBox(stringBuilder2, shipComponent2);
								this.SetInfoBox("Hull Scan", stringBuilder2.ToString());
								return;
							}
						}
						break;
					case "compScan_Shld":
						if (this.TargetShip != null)
						{
							float num3 = 0f;
							if (MyScreenHubBase.OptionalShipInfo != null)
							{
								num3 = this.TargetShip.MySensorObjectShip.GetDetectionSignal(Vector3.SqrMagnitude(this.TargetShip.Exterior.transform.position - MyScreenHubBase.OptionalShipInfo.Exterior.transform.position), this.TargetShip.MyStats.EMSignature, MyScreenHubBase.OptionalShipInfo.MyStats.EMDetection, MyScreenHubBase.OptionalShipInfo, this.TargetShip.MySensorObjectShip);
							}
							if (num3 > 10f)
							{
								PLShieldGenerator shipComponent3 = this.TargetShip.MyStats.GetShipComponent<PLShieldGenerator>(ESlotType.E_COMP_SHLD, false);
								StringBuilder stringBuilder3 = new StringBuilder();
								this.StandardComponentOutputForInfoBox(stringBuilder3, shipComponent3);
								this.SetInfoBox("Shield Scan", stringBuilder3.ToString());
								return;
							}
						}
						break;
					case "compScan_Turret":
						if (this.TargetShip != null)
						{
							float num4 = 0f;
							if (MyScreenHubBase.OptionalShipInfo != null)
							{
								num4 = this.TargetShip.MySensorObjectShip.GetDetectionSignal(Vector3.SqrMagnitude(this.TargetShip.Exterior.transform.position - MyScreenHubBase.OptionalShipInfo.Exterior.transform.position), this.TargetShip.MyStats.EMSignature, MyScreenHubBase.OptionalShipInfo.MyStats.EMDetection, MyScreenHubBase.OptionalShipInfo, this.TargetShip.MySensorObjectShip);
							}
							if (num4 > 10f)
							{
								PLMegaTurret shipComponent4 = this.TargetShip.MyStats.GetShipComponent<PLMegaTurret>(ESlotType.E_COMP_MAINTURRET, false);
								StringBuilder stringBuilder4 = new StringBuilder();
								// The weapon scan writes its own layout: the main turret with its
								// paired stat lines (no extra lines), then the names and levels of
								// the regular turrets and auto turrets.
								stringBuilder4.AppendLine("--Осн турель--");
								if (shipComponent4 != null)
								{
									stringBuilder4.Append("    ");
									stringBuilder4.Append(shipComponent4.Name);
									stringBuilder4.Append("  (Level ");
									stringBuilder4.Append(shipComponent4.Level + 1);
									stringBuilder4.Append(")\n");
								}
								else
								{
									stringBuilder4.AppendLine("    None");
								}
								if (shipComponent4 != null)
								{
									string[] array = shipComponent4.GetStatLineLeft().Split(new char[]
									{
										'\n'
									});
									string[] array2 = shipComponent4.GetStatLineRight().Split(new char[]
									{
										'\n'
									});
									for (int i = 0; i < array.Length; i++)
									{
										if (i < array2.Length)
										{
											stringBuilder4.Append("    ");
											stringBuilder4.Append(array[i]);
											stringBuilder4.Append("     ");
											stringBuilder4.Append(array2[i]);
											stringBuilder4.Append("\n");
										}
									}
								}
								stringBuilder4.AppendLine("\n--Другие турели--");
								List<PLShipComponent> componentsOfType = this.TargetShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_TURRET, false);
								using (List<PLShipComponent>.Enumerator enumerator = componentsOfType.GetEnumerator())
								{
									while (enumerator.MoveNext())
									{
										PLShipComponent plshipComponent = enumerator.Current;
										stringBuilder4.Append("    ");
										stringBuilder4.Append(plshipComponent.Name);
										stringBuilder4.Append("  (Level ");
										stringBuilder4.Append(plshipComponent.Level + 1);
										stringBuilder4.Append(")\n");
									}
								}
								List<PLShipComponent> componentsOfType2 = this.TargetShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_AUTO_TURRET, false);
								using (List<PLShipComponent>.Enumerator enumerator = componentsOfType2.GetEnumerator())
								{
									while (enumerator.MoveNext())
									{
										PLShipComponent plshipComponent2 = enumerator.Current;
										stringBuilder4.Append("    ");
										stringBuilder4.Append(plshipComponent2.Name);
										stringBuilder4.Append("  (Level ");
										stringBuilder4.Append(plshipComponent2.Level + 1);
										stringBuilder4.Append(")\n");
									}
								}
								this.SetInfoBox("Weapon Scan", stringBuilder4.ToString());
								return;
							}
						}
						break;
					case "compScan_Processor":
						if (this.TargetShip != null)
						{
							float num5 = 0f;
							if (MyScreenHubBase.OptionalShipInfo != null)
							{
								num5 = this.TargetShip.MySensorObjectShip.GetDetectionSignal(Vector3.SqrMagnitude(this.TargetShip.Exterior.transform.position - MyScreenHubBase.OptionalShipInfo.Exterior.transform.position), this.TargetShip.MyStats.EMSignature, MyScreenHubBase.OptionalShipInfo.MyStats.EMDetection, MyScreenHubBase.OptionalShipInfo, this.TargetShip.MySensorObjectShip);
							}
							if (num5 > 10f)
							{
								StringBuilder stringBuilder5 = new StringBuilder();
								stringBuilder5.AppendLine("--Процессоры--");
								List<PLShipComponent> componentsOfType3 = this.TargetShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_CPU, false);
								if (componentsOfType3.Count > 0)
								{
									foreach (PLShipComponent plshipComponent3 in componentsOfType3)
									{
										stringBuilder5.Append("    ");
										stringBuilder5.Append(plshipComponent3.Name);
										stringBuilder5.Append("  (Level ");
										stringBuilder5.Append(plshipComponent3.Level + 1);
										stringBuilder5.Append(")\n");
									}
								}
								else
								{
									stringBuilder5.AppendLine("    None");
								}
								this.SetInfoBox("CPU Scan", stringBuilder5.ToString());
								return;
							}
						}
						break;
					case "compScan_Misc":
						if (this.TargetShip != null)
						{
							float num6 = 0f;
							if (MyScreenHubBase.OptionalShipInfo != null)
							{
								num6 = this.TargetShip.MySensorObjectShip.GetDetectionSignal(Vector3.SqrMagnitude(this.TargetShip.Exterior.transform.position - MyScreenHubBase.OptionalShipInfo.Exterior.transform.position), this.TargetShip.MyStats.EMSignature, MyScreenHubBase.OptionalShipInfo.MyStats.EMDetection, MyScreenHubBase.OptionalShipInfo, this.TargetShip.MySensorObjectShip);
							}
							if (num6 > 10f)
							{
								StringBuilder stringBuilder6 = new StringBuilder();
								stringBuilder6.AppendLine("--Варп движок--");
								PLWarpDrive shipComponent5 = this.TargetShip.MyStats.GetShipComponent<PLWarpDrive>(ESlotType.E_COMP_WARP, false);
								if (shipComponent5 != null)
								{
									stringBuilder6.Append("    ");
									stringBuilder6.Append(shipComponent5.Name);
									stringBuilder6.Append("  (Level ");
									stringBuilder6.Append(shipComponent5.Level + 1);
									stringBuilder6.Append(")\n");
								}
								else
								{
									stringBuilder6.AppendLine("    None");
								}
								if (shipComponent5 != null)
								{
									string[] array3 = shipComponent5.GetStatLineLeft().Split(new char[]
									{
										'\n'
									});
									string[] array4 = shipComponent5.GetStatLineRight().Split(new char[]
									{
										'\n'
									});
									for (int j = 0; j < array3.Length; j++)
									{
										if (j < array4.Length)
										{
											stringBuilder6.Append("    ");
											stringBuilder6.Append(array3[j]);
											stringBuilder6.Append("     ");
											stringBuilder6.Append(array4[j]);
											stringBuilder6.Append("\n");
										}
									}
								}
								// The misc scan lists the warp drive with its stats, then every
								// sensor component by name and level, or "None" when there are
								// none.
								stringBuilder6.AppendLine("\n--Сенсоры--");
								List<PLShipComponent> componentsOfType4 = this.TargetShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_SENS, false);
								if (componentsOfType4.Count > 0)
								{
									using (List<PLShipComponent>.Enumerator enumerator = componentsOfType4.GetEnumerator())
									{
										while (enumerator.MoveNext())
										{
											PLShipComponent plshipComponent4 = enumerator.Current;
											stringBuilder6.Append("    ");
											stringBuilder6.Append(plshipComponent4.Name);
											stringBuilder6.Append("  (Level ");
											stringBuilder6.Append(plshipComponent4.Level + 1);
											stringBuilder6.Append(")\n");
										}
									}
									stringBuilder6.Append("\n");
								}
								else
								{
									stringBuilder6.AppendLine("    None");
								}
								this.SetInfoBox("Misc Scan", stringBuilder6.ToString());
								return;
							}
						}
						break;
					case "compScan_Cargo":
						if (this.TargetShip != null)
						{
							float num7 = 0f;
							if (MyScreenHubBase.OptionalShipInfo != null)
							{
								num7 = this.TargetShip.MySensorObjectShip.GetDetectionSignal(Vector3.SqrMagnitude(this.TargetShip.Exterior.transform.position - MyScreenHubBase.OptionalShipInfo.Exterior.transform.position), this.TargetShip.MyStats.EMSignature, MyScreenHubBase.OptionalShipInfo.MyStats.EMDetection, MyScreenHubBase.OptionalShipInfo, this.TargetShip.MySensorObjectShip);
							}
							if (num7 > 10f)
							{
								StringBuilder stringBuilder7 = new StringBuilder();
								stringBuilder7.AppendLine("--Багаж--");
								List<PLShipComponent> componentsOfType5 = this.TargetShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_CARGO, true);
								if (componentsOfType5.Count > 0)
								{
									foreach (PLShipComponent plshipComponent5 in componentsOfType5)
									{
										stringBuilder7.Append("    ");
										stringBuilder7.Append(plshipComponent5.Name);
										stringBuilder7.Append("  (Level ");
										stringBuilder7.Append(plshipComponent5.Level + 1);
										stringBuilder7.Append(")\n");
									}
								}
								else
								{
									stringBuilder7.AppendLine("    None");
								}
								this.SetInfoBox("Cargo Scan", stringBuilder7.ToString());
								return;
							}
						}
						break;
					case "weaknessScanAttuneDmg":
						if (this.TargetShip != null)
						{
							// Every weakness button shares one gate: the target must not be the
							// hub's own ship, and 5 seconds must have passed since it last
							// received any weakness. The fill shown in Update counts down the same
							// 5 seconds.
							if (this.TargetShip != MyScreenHubBase.OptionalShipInfo && Time.time - this.TargetShip.LastRecievedWeaknessTime > 5f)
							{
								// The RPC goes to all clients on the target's own photonView. Its
								// arguments are a type value, the estimated server time in
								// milliseconds and a variant value, which the attune buttons set
								// to 0, 1 or 3 and the other buttons set to -1.
								this.TargetShip.photonView.RPC("AddSensorWeakness", PhotonTargets.All, new object[]
								{
									0,
									PLServer.Instance.GetEstimatedServerMs(),
									0
								});
								this.PlaySoundEventOnAllClonedScreens("play_sx_ship_generic_sensor_weakness_add");
								return;
							}
						}
						break;
					case "weaknessScanAttuneDmg1":
						if (this.TargetShip != null)
						{
							if (this.TargetShip != MyScreenHubBase.OptionalShipInfo && Time.time - this.TargetShip.LastRecievedWeaknessTime > 5f)
							{
								this.TargetShip.photonView.RPC("AddSensorWeakness", PhotonTargets.All, new object[]
								{
									0,
									PLServer.Instance.GetEstimatedServerMs(),
									1
								});
								this.PlaySoundEventOnAllClonedScreens("play_sx_ship_generic_sensor_weakness_add");
								return;
							}
						}
						break;
					case "weaknessScanAttuneDmg3":
						if (this.TargetShip != null)
						{
							if (this.TargetShip != MyScreenHubBase.OptionalShipInfo && Time.time - this.TargetShip.LastRecievedWeaknessTime > 5f)
							{
								this.TargetShip.photonView.RPC("AddSensorWeakness", PhotonTargets.All, new object[]
								{
									0,
									PLServer.Instance.GetEstimatedServerMs(),
									3
								});
								this.PlaySoundEventOnAllClonedScreens("play_sx_ship_generic_sensor_weakness_add");
								return;
							}
						}
						break;
					case "weaknessScanCyberDef":
						if (this.TargetShip != null)
						{
							if (this.TargetShip != MyScreenHubBase.OptionalShipInfo && Time.time - this.TargetShip.LastRecievedWeaknessTime > 5f)
							{
								this.TargetShip.photonView.RPC("AddSensorWeakness", PhotonTargets.All, new object[]
								{
									3,
									PLServer.Instance.GetEstimatedServerMs(),
									-1
								});
								this.PlaySoundEventOnAllClonedScreens("play_sx_ship_generic_sensor_weakness_add");
								return;
							}
						}
						break;
					case "weaknessScanShieldWeakPoint":
						if (this.TargetShip != null)
						{
							if (this.TargetShip != MyScreenHubBase.OptionalShipInfo && Time.time - this.TargetShip.LastRecievedWeaknessTime > 5f)
							{
								this.TargetShip.photonView.RPC("AddSensorWeakness", PhotonTargets.All, new object[]
								{
									2,
									PLServer.Instance.GetEstimatedServerMs(),
									-1
								});
								this.PlaySoundEventOnAllClonedScreens("play_sx_ship_generic_sensor_weakness_add");
								return;
							}
						}
						break;
					case "weaknessScanReactor":
						if (this.TargetShip != null)
						{
							if (this.TargetShip != MyScreenHubBase.OptionalShipInfo && Time.time - this.TargetShip.LastRecievedWeaknessTime > 5f)
							{
								this.TargetShip.photonView.RPC("AddSensorWeakness", PhotonTargets.All, new object[]
								{
									5,
									PLServer.Instance.GetEstimatedServerMs(),
									-1
								});
								this.PlaySoundEventOnAllClonedScreens("play_sx_ship_generic_sensor_weakness_add");
								return;
							}
						}
						break;
					// Only clears the flag; Update hides the box on its next non-scanning frame.
					case "CloseInfoBoxBtn":
						this.IsInfoBoxActive = false;
						return;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Highlights the hovered button and shows a large tooltip for the scan and weakness icons,
	/// then plays the hover sound once per newly hovered button.
	/// </summary>
	public override void OnButtonHover(UIWidget inButton)
	{
		inButton.color = this.UI_White;
		// Tooltips appear only for visible buttons, so icons in a group faded to alpha 0 by signal
		// strength show none.
		if (inButton.finalAlpha > 0.01f)
		{
			string name = inButton.name;
			switch (name)
			{
			// Case order inside a switch does not matter in C#: compScan_Hull is matched by the
			// outer case, and the other names fall through nested defaults.
			default:
				switch (name)
				{
				case "compScan_Reactor":
					PLInGameUI.SetTooltipLargeText("Скан реактора", "Объем обнаружения: 10+\nПересканирует текущие компоненты корабля и всплывающие окна /n Scan current ship components and update any pop - ups");
					break;
				case "compScan_Shld":
					PLInGameUI.SetTooltipLargeText("Скан щита", "Объем обнаружения: 10+\nПересканирует текущие компоненты корабля и всплывающие окна /n Scan current ship components and update any pop - ups");
					break;
				case "compScan_Turret":
					PLInGameUI.SetTooltipLargeText("Скан оружия", "Объем обнаружения: 10+\nПересканирует текущие компоненты корабля и всплывающие окна /n Scan current ship components and update any pop - ups");
					break;
				case "compScan_Processor":
					PLInGameUI.SetTooltipLargeText("Скан процессоров", "Объем обнаружения: 10+\nПересканирует текущие компоненты корабля и всплывающие окна /n Scan current ship components and update any pop - ups");
					break;
				case "compScan_Misc":
					PLInGameUI.SetTooltipLargeText("Скан разного", "Объем обнаружения: 10+\nПересканирует текущие компоненты корабля и всплывающие окна /n Scan current ship components and update any pop - ups");
					break;
				case "compScan_Cargo":
					PLInGameUI.SetTooltipLargeText("Скан багажа", "Объем обнаружения: 10+\nПересканирует текущие компоненты корабля и всплывающие окна /n Scan current ship components and update any pop - ups");
					break;
				default:
					switch (name)
					{
					case "weaknessScanAttuneDmg":
						PLInGameUI.SetTooltipLargeText("Фокус датчика: инженерная", "Повреждение корпуса целевого корабля будет направлено на инженерную систему в течение 30 секунд");
						break;
					case "weaknessScanAttuneDmg1":
						PLInGameUI.SetTooltipLargeText("Фокус датчика: оружие", "Повреждение корпуса целевого корабля будет направлено на оружейную систему в течение 30 секунд");
						break;
					case "weaknessScanAttuneDmg2":
						PLInGameUI.SetTooltipLargeText("Фокус датчика: жизнеобеспечение", "Повреждение корпуса целевого корабля будет направлено на систему жизнеобеспечения на 30 секунд");
						break;
					case "weaknessScanAttuneDmg3":
						PLInGameUI.SetTooltipLargeText("Фокус датчика: лаборатория", "Повреждение корпуса целевого корабля будет направлено на систему лаборатории в течение 30 секунд");
						break;
					case "weaknessScanCyberDef":
						PLInGameUI.SetTooltipLargeText("Обход киберзащиты", "Целевой корабль будет на 40% более восприимчивым к вирусам в течение 60 секунд");
						break;
					case "weaknessScanShieldWeakPoint":
						PLInGameUI.SetTooltipLargeText("Обход щитов", "Целевые щиты корабля не будут уменьшать урон, основанный на частоте экрана в течение 60 секунд");
						break;
					case "weaknessScanReactor":
						PLInGameUI.SetTooltipLargeText("Протокол реактора", "Целевой корабельный реактор будет генерировать на 20% больше тепла в течение 60 секунд");
						break;
					}
					break;
				}
				break;
			case "compScan_Hull":
				PLInGameUI.SetTooltipLargeText("Скан корпуса", "Объем обнаружения: 10+\nПересканирует текущие компоненты корабля и всплывающие окна /n Scan current ship components and update any pop - ups");
				break;
			}
		}
		// LastHoverButton stops the hover sound from repeating every frame while the pointer stays
		// on the same button.
		if (this.ShouldProcessButton(inButton) && this.LastHoverButton != inButton)
		{
			this.LastHoverButton = inButton;
			this.PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_hover");
		}
	}

	/// <summary>
	/// Restores a button's idle colour when the pointer leaves. Scan and weakness icons go back to
	/// 80% white, as Update draws them when inactive; every other button goes to dark grey.
	/// </summary>
	public override void OnButtonMouseAway(UIWidget inButton)
	{
		string name = inButton.name;
		if (name == "compScan_Reactor" || name == "compScan_Shld" || name == "compScan_Turret" || name == "compScan_Processor" || name == "compScan_Misc" || name == "compScan_Cargo" || name == "compScan_Hull" || name == "weaknessScanAttuneDmg" || name == "weaknessScanAttuneDmg1" || name == "weaknessScanAttuneDmg2" || name == "weaknessScanAttuneDmg3" || name == "weaknessScanQtShlds" || name == "weaknessScanShieldWeakPoint" || name == "weaknessScanCyberDef" || name == "weaknessScanReactor")
		{
			inButton.color = this.UI_White * 0.8f;
		}
		else
		{
			inButton.color = this.UI_DarkGrey;
		}
		// Clearing LastHoverButton lets the hover sound play again if the pointer comes back to
		// this button.
		if (inButton == this.LastHoverButton)
		{
			this.LastHoverButton = null;
		}
	}

	/// <summary>
	/// First widget SetupUI creates; UIIsSetup checks it, and Update fades its alpha during active
	/// scans.
	/// </summary>
	private UISprite SensorPanel;

	private UIPanel ClippingPanel;

	/// <summary>
	/// Parent of both pages, moved horizontally by Update from xLerp.
	/// </summary>
	private UIWidget ScrollRoot;

	private UISprite ActiveScanBG;

	private UISprite ActiveScanLoadingBar;

	private UILabel ActiveScanLoadingLabel;

	/// <summary>
	/// Mask panel of the scan progress bar; Update shifts its clipOffset by the scan percentage.
	/// </summary>
	private UIPanel ActiveScanMaskPanel;

	private UISprite InfoBoxBG;

	private UILabel InfoBoxTitle;

	private UILabel InfoBoxText;

	private UISprite InfoBoxCloseButton;

	private UIPanel ScanDrawerClippingPanel;

	private UIWidget MainScreen_ActiveScanScrollRoot;

	/// <summary>
	/// 0 means the main-page scan drawer is collapsed and 1 means expanded. DoInput sets the
	/// target, and Update eases MainScreen_ActiveScanExpansionCurrent toward it and positions the
	/// drawer from the current value.
	/// </summary>
	private float MainScreen_ActiveScanExpansionTarget;

	private float MainScreen_ActiveScanExpansionCurrent;

	private UISprite MainScreen_ActiveScanBG;

	private UISprite MainScreen_CancelButton;

	private UIWidget[] MainScreen_ActiveScanRoots;

	private UISprite[] MainScreen_ActiveScanLeftButtons;

	private UISprite[] MainScreen_ActiveScanTimeButtons;

	private UILabel[] MainScreen_ActiveScanNameLabels;

	private UILabel[] MainScreen_ActiveScanTimeLabels;

	private UIWidget ShipInfoScreen_ActiveScanScrollRoot;

	/// <summary>
	/// Ship-info counterpart of the main drawer's target; it is read together with its current
	/// value when Update fades the page behind.
	/// </summary>
	private float ShipInfoScreen_ActiveScanExpansionTarget;

	private float ShipInfoScreen_ActiveScanExpansionCurrent;

	private UISprite ShipInfoScreen_ActiveScanBG;

	private UIWidget[] ShipInfoScreen_ActiveScanRoots;

	private UISprite[] ShipInfoScreen_ActiveScanLeftButtons;

	private UISprite[] ShipInfoScreen_ActiveScanResultButtons;

	private UILabel[] ShipInfoScreen_ActiveScanResultButtonLabels;

	private UISprite[] ShipInfoScreen_ActiveScanTimeButtons;

	private UILabel[] ShipInfoScreen_ActiveScanNameLabels;

	private UILabel[] ShipInfoScreen_ActiveScanTimeLabels;

	private UILabel MainScreen_EMLabel;

	private UILabel MainScreen_QTLabel;

	private UILabel MainScreen_RALabel;

	private UILabel MainScreen_LFLabel;

	/// <summary>
	/// Cached format strings for the four signature readouts, each using the "{0:0.0}" format, so
	/// 12.34 shows as "12.3".
	/// </summary>
	private PLCachedFormatString<float> cMainScreen_EMLabel = new PLCachedFormatString<float>("{0:0.0}", float.MinValue);

	private PLCachedFormatString<float> cMainScreen_QTLabel = new PLCachedFormatString<float>("{0:0.0}", float.MinValue);

	private PLCachedFormatString<float> cMainScreen_RALabel = new PLCachedFormatString<float>("{0:0.0}", float.MinValue);

	private PLCachedFormatString<float> cMainScreen_LFLabel = new PLCachedFormatString<float>("{0:0.0}", float.MinValue);

	private UIWidget MainScreenRootPanel;

	private UIWidget ShipInfoScreenRootPanel;

	/// <summary>
	/// 0 shows the main page and 1 the ship-info page; Update slides ScrollRoot toward whichever is
	/// set.
	/// </summary>
	public int ActiveTabIndex;

	/// <summary>
	/// Eased copy of ActiveTabIndex + 1 that Update uses for the page slide, so a tab switch
	/// animates instead of jumping.
	/// </summary>
	private float xLerp;

	private UILabel ShipInfoScreen_TacticalReadout;

	private UILabel ShipInfoScreen_ShipName;

	private UILabel ShipInfoScreen_SignalStrength;

	private UITexture ShipInfoScreen_SignalStrengthFill;

	private UILabel ShipInfoScreen_LeftInfoTextLabel;

	private UILabel ShipInfoScreen_RightInfoTextLabel;

	private UITexture ShipInfoScreen_SignalStrengthFill_Level2;

	private UITexture ShipInfoScreen_SignalStrengthFill_Level3;

	private UITexture ShipInfoScreen_SignalStrengthFill_Level4;

	private UITexture powerLevelsBG;

	private UITexture compsBG;

	private UITexture weaknessBG;

	private UIWidget ShipInfoScreen_PowerLevelsRoot;

	private UIWidget ShipInfoScreen_BackButtonTriangleRootPosition;

	private UITexture ShipInfoScreen_BackButtonTriangle;

	private UILabel[] ShipInfoScreen_PowerLevelLabels;

	private UISprite[] ShipInfoScreen_PowerLevelBars;

	private UIPanel[] ShipInfoScreen_PowerLevelBarMaskPanels;

	private UIWidget ShipInfoScreen_CompScansRoot;

	private UIWidget ShipInfoScreen_WeaknessRoot;

	private UITexture weaknessScanAttuneDmg;

	private UITexture weaknessScanAttuneDmg1;

	private UITexture weaknessScanAttuneDmg3;

	private UITexture weaknessScanAttuneDmgBG;

	private UITexture weaknessScanAttuneDmgBG1;

	private UITexture weaknessScanAttuneDmgBG3;

	private UITexture weaknessScanCyberDef;

	private UITexture weaknessScanShieldsWeakPoint;

	private UITexture weaknessScanReactorWeakPoint;

	private UITexture weaknessScanCyberDefBG;

	private UITexture weaknessScanShieldsWeakPointBG;

	private UITexture weaknessScanReactorWeakPointBG;

	/// <summary>
	/// When true, Update shows the info box with InfoBoxTitleStr and InfoBoxTextStr, and the
	/// main-page rows and scan buttons ignore clicks.
	/// </summary>
	private bool IsInfoBoxActive;

	private string InfoBoxTitleStr;

	private string InfoBoxTextStr;

	/// <summary>
	/// Selected object on the ship-info page; it survives returns to the main page until another
	/// row is chosen.
	/// </summary>
	private PLSensorObject TargetSensorObject;

	/// <summary>
	/// Ship info of the selected object when it is exactly a PLSensorObjectShip, otherwise null;
	/// every ship-only panel and weakness action checks it.
	/// </summary>
	private PLShipInfoBase TargetShip;

	/// <summary>
	/// One entry per row on the main page's detected-object list, added and removed only by
	/// UpdateDetectedObjectList.
	/// </summary>
	private List<PLDetectedDrawObject> AllDetectedObjectDrawObjects = new List<PLDetectedDrawObject>();

	private Dictionary<string, UIWidget> UIElements = new Dictionary<string, UIWidget>();

	private bool IsPlayingActiveScanSound;

	private string tacticalReadoutString;

	/// <summary>
	/// Time of the last tactical readout rebuild; Update refreshes every 2 seconds, and DoInput
	/// zeroes it to force an immediate refresh.
	/// </summary>
	private float lastTacticalUpdateTime;

	/// <summary>
	/// Time of the last power-bar update, which Update repeats every 0.5 seconds.
	/// </summary>
	private float lastPowerUsageUpdateTime;

	/// <summary>
	/// Formats scan durations as whole seconds followed by "s", 13 giving "13s".
	/// </summary>
	private PLCachedFormatString<int> cMainScreen_ActiveScanTimeLabels0 = new PLCachedFormatString<int>("{0}s", int.MinValue);

	private PLCachedFormatString<int> cMainScreen_ActiveScanTimeLabels1 = new PLCachedFormatString<int>("{0}s", int.MinValue);

	private PLCachedFormatString<int> cShipInfoScreen_ActiveScanTimeLabels0 = new PLCachedFormatString<int>("{0}s", int.MinValue);

	private PLCachedFormatString<int> cShipInfoScreen_ActiveScanTimeLabels1 = new PLCachedFormatString<int>("{0}s", int.MinValue);
}
