/*
 * Runs a ship computer screen with three tabs, status, search and programs, plus a separate
 * override panel that is shown while crew control is off. SetupUI builds every widget once. Update
 * then refreshes the readouts each frame, slides the bottom root panel so the active tab's
 * 512-wide page sits in the clipping window, advances the search timer and places program icons by
 * their SortID. DoInput handles tab clicks, the search bar and dragging program icons between ten
 * slots, while OnButtonClick reacts to named buttons under the same tab and crew-control rules
 * that ShouldProcessButton applies. Widgets without their own field live in UIElements under
 * string keys that SetupUI, Update and DoInput must spell identically, and OptimizeForBot lets a
 * bot enable crew control, pick a shield mode and run charged programs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLScientistComputerScreen : PLUIScreen
{
	/// <summary>
	/// Parent of the three tab pages; Update moves it by -512 per tab index so only the active page
	/// lies inside BottomClippingPanel.
	/// </summary>
	private UIWidget BottomRootPanel;

	private UIWidget StatusRootPanel;

	private UIWidget SearchRootPanel;

	private UIWidget SearchSubRootPanel;

	private UIWidget SearchStartPanel;

	private UIWidget SearchSearchingPanel;

	private UIWidget SearchResultPanel;

	private UIWidget SearchResult_SectorPanel;

	private UIWidget ProgramsRootPanel;

	private UIPanel BottomClippingPanel;

	private UIWidget SearchClippingPanel;

	private UIPanel TopLinksMaskPanel;

	private UISprite TopLinksInteriorBar;

	/// <summary>
	/// White tab captions drawn on the computer panel; each has a black twin under
	/// TopLinksInteriorBar at the same step.
	/// </summary>
	private List<UILabel> AllTopLabels = new List<UILabel>();

	/// <summary>
	/// Tab captions; their count sets TopBarMargin and so the spacing of both the tab labels and
	/// the tab hit boxes in DoInput.
	/// </summary>
	private string[] TopLabelStrings;

	/// <summary>
	/// Widgets looked up by string key; the keys built in Start and in DoInput must match the ones
	/// used when the widgets are created.
	/// </summary>
	private Dictionary<string, UIWidget> UIElements = new Dictionary<string, UIWidget>();

	private Vector2 TopLinksBarSize;

	/// <summary>
	/// 0 status, 1 search, 2 programs, matching the order of TopLabelStrings and of the pages under
	/// BottomRootPanel.
	/// </summary>
	public int ActiveTabIndex;

	/// <summary>
	/// ActiveTabIndex plus one, so tab 0 maps to the first margin step of the highlight mask.
	/// </summary>
	private float xTopBar;

	/// <summary>
	/// Horizontal step between tab centres: 490 / (3 + 1) = 122.5 for three tabs.
	/// </summary>
	private float TopBarMargin;

	private UISprite Status_ModulateBtn;

	private UISprite Status_StaticBtn;

	private UILabel Status_ModulateBtnLabel;

	private UILabel Status_StaticBtnLabel;

	private UILabel Status_FreqBonuses;

	private UILabel Status_EMDet;

	private UILabel Status_QTDet;

	private UILabel Status_RADet;

	private UILabel Status_LFDet;

	private UILabel Status_Cyb;

	private List<UISprite> NumberPadButtons = new List<UISprite>();

	/// <summary>
	/// 0 to 3 come from the SE, TI, UU and GX buttons, and -1 from backspacing an empty string;
	/// only 3 selects the general-info lookup, and every other value, -1 included, looks up a
	/// sector.
	/// </summary>
	private int CurrentSearchType;

	/// <summary>
	/// Digits typed on the keypad, at most five; parsed as an int by the result code and by
	/// FindSector.
	/// </summary>
	private string CurrentSearchString = string.Empty;

	private UILabel SearchTypeLabel;

	private UILabel SearchStringLabel;

	private UISprite SearchBarSprite;

	private float searchY;

	/// <summary>
	/// Program shown in the detail panel and sent by ExecuteSelectedProgram; set when a press on an
	/// icon is released within 0.2 seconds.
	/// </summary>
	private PLWarpDriveProgram CurrentSelectedProgram;

	/// <summary>
	/// Non-null from the press on a program icon until the click button is released; while set,
	/// DoInput rather than Update positions that icon.
	/// </summary>
	private PLWarpDriveProgram CurrentDraggedProgram;

	/// <summary>
	/// Its integer value indexes SearchSubPanels, so the enum's values must follow the start,
	/// searching, result order in which those panels were added.
	/// </summary>
	private ESearchStatus CurrentSearchStatus;

	/// <summary>
	/// Seconds spent in E_SEARCHING; reset to zero in every other state.
	/// </summary>
	private float SearchTime;

	private float Programs_LeftColumnWidth;

	/// <summary>
	/// Side of one program slot; CreateProgramRectForIndex and the corner animation both scale from
	/// it.
	/// </summary>
	private float Programs_SlotSize = 64f;

	private float Programs_Margin = 16f;

	/// <summary>
	/// Time of the press that began a drag; a release less than 0.2 seconds later counts as a
	/// selection, not a move.
	/// </summary>
	private float Programs_StartDragTime;

	private UIWidget Programs_SelectedProgramPanel;

	private UITexture Programs_SelectedProgramExecuteButton;

	private UILabel Programs_SelectedProgramExecuteButtonLabel;

	private UITexture Programs_SelectedProgramDeleteButton;

	private UILabel Programs_SelectedProgramDeleteButtonLabel;

	private UILabel Programs_SelectedProgramNameLabel;

	private UILabel Programs_SelectedProgramDescLabel;

	private PLWarpDriveProgram Programs_SelectedProgram;

	/// <summary>
	/// Mouse position minus the icon's anchor at press time, so the icon keeps its offset from the
	/// cursor instead of jumping.
	/// </summary>
	private Vector2 Programs_DragMouseOffset;

	private List<UIWidget> SearchSubPanels = new List<UIWidget>();

	/// <summary>
	/// The ten slot backgrounds, reset to faint white each frame on the programs tab.
	/// </summary>
	private List<UISprite> ProgramBGs = new List<UISprite>();

	private bool mouseDownFrame;

	private UISprite ComputerPanel;

	private UISprite EnableCrewControlPanel;

	private UISprite EnableCrewControl_Btn;

	private UILabel EnableCrewControl_Btn_Label;

	/// <summary>
	/// Widget keys built once in Start for the four selection corners, the ten program icons, their
	/// labels and five charge squares each, so Update can look them up without building strings
	/// every frame.
	/// </summary>
	private string[] cached_Programs_SelectedProgramCorner_strings;

	private string[] cached_Programs_SelectedProgramCorner_stringsLocation;

	private string[] cached_Programs_ProgramItemFG_strings;

	private string[] cached_Programs_ProgramItemFG_stringsLabels;

	private const int maxChargeSquares = 5;

	private string[,] cached_Programs_ProgramItemFG_stringsChargeSquares;

	/// <summary>
	/// Reusable formatters for the shield bonus text and the five status readouts; Update passes
	/// them the current values each frame.
	/// </summary>
	private PLCachedFormatString<int, int> cShieldFreqMode0 = new PLCachedFormatString<int, int>("-{0}% energy damage\n-{1}% EM detection", int.MinValue, int.MinValue);

	private PLCachedFormatString<int, int> cShieldFreqMode1 = new PLCachedFormatString<int, int>("-{0}% physical damage\n+{1}% EM signature", int.MinValue, int.MinValue);

	private PLCachedFormatString<float> cStatus_EMDet = new PLCachedFormatString<float>("{0:0.0}", float.MinValue);

	private PLCachedFormatString<float> cStatus_QTDet = new PLCachedFormatString<float>("{0:0.0}", float.MinValue);

	private PLCachedFormatString<float> cStatus_RADet = new PLCachedFormatString<float>("{0:0.0}", float.MinValue);

	private PLCachedFormatString<float> cStatus_LFDet = new PLCachedFormatString<float>("{0:0.0}", float.MinValue);

	private PLCachedFormatString<float> cStatus_Cyb = new PLCachedFormatString<float>("{0:0.0}", float.MinValue);

	/// <summary>
	/// Sets the screen's ID and turns off its no-signal state, then fills the key tables. Charge
	/// square keys add a comma, so item 3, square 2 gives "Programs_ProgramItemLabelFG3,2", which
	/// never clashes with the label key "Programs_ProgramItemLabelFG3".
	/// </summary>
	protected override void Start()
	{
		base.Start();
		ScreenID = 7;
		CanHaveNoSignal = false;
		cached_Programs_SelectedProgramCorner_strings = new string[4];
		cached_Programs_SelectedProgramCorner_stringsLocation = new string[4];
		for (int i = 0; i < 4; i++)
		{
			cached_Programs_SelectedProgramCorner_strings[i] = "Programs_SelectedProgramCorner" + i;
			cached_Programs_SelectedProgramCorner_stringsLocation[i] = "Programs_SelectedProgramCornerPosition" + i;
		}
		cached_Programs_ProgramItemFG_strings = new string[10];
		cached_Programs_ProgramItemFG_stringsLabels = new string[10];
		cached_Programs_ProgramItemFG_stringsChargeSquares = new string[10, 5];
		for (int j = 0; j < 10; j++)
		{
			cached_Programs_ProgramItemFG_strings[j] = "Programs_ProgramItemFG" + j;
			cached_Programs_ProgramItemFG_stringsLabels[j] = "Programs_ProgramItemLabelFG" + j;
			for (int k = 0; k < 5; k++)
			{
				cached_Programs_ProgramItemFG_stringsChargeSquares[j, k] = "Programs_ProgramItemLabelFG" + j + "," + k;
			}
		}
	}

	/// <summary>
	/// Clears the lookup lists and rebuilds every widget. It makes two sibling panels, the
	/// crew-control override panel and the computer panel, and Update shows only one of them at a
	/// time. The three pages sit at x offsets 0, 512 and 1024 from one base point under
	/// BottomRootPanel, inside a 494 by 485 clipping window.
	/// </summary>
	protected override void SetupUI()
	{
		base.SetupUI();
		SearchSubPanels.Clear();
		AllTopLabels.Clear();
		SearchSubPanels.Clear();
		UIElements.Clear();
		EnableCrewControlPanel = CreatePanel("Контроль экипажа", Vector3.zero, new Vector2(512f, 512f), UI_White);
		CreateLabel("Локальный контроль корабельных систем автоматически отключается для вашей безопасности.", new Vector3(256f, -50f, 0f), 15, UI_White, EnableCrewControlPanel.transform, UIWidget.Pivot.Top);
		float inWidth = 250f;
		EnableCrewControl_Btn = CreateButtonEditable("EnableCrewControl_Btn", "Ручное переопределение", new Vector3(256f - inWidth * 0.5f, -200f, 0f), new Vector2(inWidth, 75f), UI_White, out EnableCrewControl_Btn_Label, EnableCrewControlPanel.transform, UIWidget.Pivot.TopLeft);
		EnableCrewControl_Btn_Label.fontSize = 56;
		ComputerPanel = CreatePanel("Компьютер", Vector3.zero, new Vector2(512f, 512f), UI_White);
		// Shared top-left anchor for the pages; vector3 is the 512 step between pages.
		Vector3 vector = new Vector3(-256f, 206f, 0f);
		Vector2 vector2 = new Vector2(494f, 410f);
		Vector3 b = new Vector3(vector2.x * 0.5f, -100f, 0f);
		Vector3 vector3 = new Vector3(512f, 0f, 0f);
		BottomClippingPanel = CreateClippingPanel("BottomClippingPanel", new Vector3(9f, 50f, 0f), new Vector2(494f, 485f));
		BottomRootPanel = CreateBlankPanel("BottomRootPanel", Vector3.zero, new Vector2(512f, 512f), BottomClippingPanel.transform);
		StatusRootPanel = CreateBlankPanel("StatusPanel", vector, new Vector2(512f, 512f), BottomRootPanel.transform);
		SearchRootPanel = CreateBlankPanel("SearchPanel", vector + vector3, new Vector2(512f, 512f), BottomRootPanel.transform);
		SearchClippingPanel = CreateBlankPanel("SearchSubRootPanel", Vector3.zero, new Vector2(512f, 512f), SearchRootPanel.transform);
		SearchSubRootPanel = CreateBlankPanel("SearchSubRootPanel", Vector3.zero, new Vector2(512f, 512f), SearchClippingPanel.transform);
		SearchStartPanel = CreateBlankPanel("SearchStartPanel", Vector3.zero, new Vector2(512f, 512f), SearchSubRootPanel.transform);
		SearchSearchingPanel = CreateBlankPanel("SearchSearchingPanel", Vector3.zero, new Vector2(512f, 512f), SearchSubRootPanel.transform);
		SearchResultPanel = CreateBlankPanel("SearchResultPanel", Vector3.zero, new Vector2(512f, 512f), SearchSubRootPanel.transform);
		// Added in start, searching, result order; Update shows the panel whose list position
		// equals (int)CurrentSearchStatus.
		SearchSubPanels.Add(SearchStartPanel);
		SearchSubPanels.Add(SearchSearchingPanel);
		SearchSubPanels.Add(SearchResultPanel);
		ProgramsRootPanel = CreateBlankPanel("ProgramsPanel", vector + vector3 * 2f, new Vector2(512f, 512f), BottomRootPanel.transform);
		TopLabelStrings = new string[3];
		TopLabelStrings[0] = "Статус";
		TopLabelStrings[1] = "Поиск";
		TopLabelStrings[2] = "Программы";
		// SetupTopLinks reads TopLabelStrings, so the captions must be filled first.
		SetupTopLinks();
		SetupUIForSubScreens();
	}

	/// <summary>
	/// Builds a textured button with a centred size-10 label; unlike CreateSquareButtonEditable it
	/// neither hands back the label nor adds the texture to AllButtons.
	/// </summary>
	protected UITexture CreateMaintenenceButton(string inButtonName, string inButtonText, Vector3 inPosition, Vector2 inSize, Color inColor, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		UITexture uITexture = CreateTexture(PLGlobal.Instance.MaintenenceButtonBG, inPosition, inSize, Color.white, inParent, inPivot);
		uITexture.name = inButtonName;
		UILabel uILabel = CreateLabel(inButtonText, new Vector3(inSize.x * 0.5f, inSize.y * -0.5f, 0f), 10, inColor, uITexture.cachedTransform, UIWidget.Pivot.Center);
		return uITexture;
	}

	/// <summary>
	/// Same texture and centred label as CreateMaintenenceButton, but it hands back the label for
	/// later edits and registers the texture in AllButtons.
	/// </summary>
	protected UITexture CreateSquareButtonEditable(string inButtonName, string inButtonText, Vector3 inPosition, Vector2 inSize, Color inColor, out UILabel outLabel, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		UITexture uITexture = CreateTexture(PLGlobal.Instance.MaintenenceButtonBG, inPosition, inSize, Color.white, inParent, inPivot);
		uITexture.name = inButtonName;
		UILabel uILabel = CreateLabel(inButtonText, new Vector3(inSize.x * 0.5f, inSize.y * -0.5f, 0f), 10, inColor, uITexture.cachedTransform, UIWidget.Pivot.Center);
		outLabel = uILabel;
		AllButtons.Add(uITexture);
		return uITexture;
	}

	/// <summary>
	/// Builds the tab bar: a bar sprite, a 120-wide clipping mask over it and a filled bar inside
	/// the mask. Each caption is drawn twice, white on the computer panel and black on the filled
	/// bar, and Update moves the mask's clipOffset by TopBarMargin per tab so the fill and its
	/// black caption show around the active tab. With three tabs the black captions sit at 122.5,
	/// 245 and 367.5 along the bar.
	/// </summary>
	private void SetupTopLinks()
	{
		TopLinksBarSize = new Vector2(490f, 32f);
		UISprite uISprite = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "small_button", new Vector3(256f, -64f, 0f), TopLinksBarSize, UI_White, ComputerPanel.transform, UIWidget.Pivot.Center);
		TopLinksMaskPanel = CreateClippingPanel("LinksBarBGMask", Vector3.zero, new Vector2(120f, 64f), uISprite.cachedTransform);
		TopLinksInteriorBar = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "small_button_fill", Vector3.zero, TopLinksBarSize, UI_White, TopLinksMaskPanel.cachedTransform, UIWidget.Pivot.TopLeft);
		// The fill draws one depth above the bar sprite.
		TopLinksInteriorBar.depth = uISprite.depth + 1;
		uISprite.depth = uISprite.depth;
		// Moves the mask origin to the bar's top-left corner, so clip offsets count from the bar's
		// left edge.
		TopLinksMaskPanel.transform.localPosition = new Vector3((0f - TopLinksBarSize.x) * 0.5f, TopLinksBarSize.y * 0.5f);
		TopBarMargin = TopLinksBarSize.x / (TopLabelStrings.Length + 1);
		for (int i = 0; i < TopLabelStrings.Length; i++)
		{
			UILabel uILabel = CreateLabel(TopLabelStrings[i], new Vector3(TopBarMargin * (i + 1) + 10f, -64f, 0f), 12, Color.white, ComputerPanel.transform, UIWidget.Pivot.Center);
			int depth = uILabel.depth;
			AllTopLabels.Add(uILabel);
			UILabel uILabel2 = CreateLabel(TopLabelStrings[i], new Vector3(TopBarMargin * (i + 1), (0f - TopLinksBarSize.y) * 0.5f, 0f), 12, Color.black, TopLinksInteriorBar.cachedTransform, UIWidget.Pivot.Center);
			// The white copy is raised one depth above its black twin.
			uILabel2.depth = depth;
			uILabel.depth = depth + 1;
		}
	}

	private void SetupUIForSubScreens()
	{
		SetupStatusPanel();
		SetupSearchPanel();
		SetupProgramsPanel();
	}

	/// <summary>
	/// Lays out four detection readouts in a row at x 90, 200, 310 and 420, a cyber-defence readout
	/// below them and the two shield mode buttons. The titles go into UIElements, while the value
	/// labels keep their own fields because Update rewrites them every frame.
	/// </summary>
	private void SetupStatusPanel()
	{
		CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "small_button_fill", new Vector3(256f, -75f), new Vector2(475f, 82f), new Color(0.05f, 0.05f, 0.05f, 0.95f), StatusRootPanel.transform, UIWidget.Pivot.Center);
		UIElements["Status_EMDetTitle"] = CreateLabel("EM", new Vector3(90f, -55f, 0f), 13, UI_Grey, StatusRootPanel.transform);
		Status_EMDet = CreateLabel(string.Empty, new Vector3(90f, -90f, 0f), 24, UI_White, StatusRootPanel.transform);
		UIElements["Status_QTDetTitle"] = CreateLabel("QT", new Vector3(200f, -55f, 0f), 13, UI_Grey, StatusRootPanel.transform);
		Status_QTDet = CreateLabel(string.Empty, new Vector3(200f, -90f, 0f), 24, UI_White, StatusRootPanel.transform);
		UIElements["Status_RADetTitle"] = CreateLabel("RA", new Vector3(310f, -55f, 0f), 13, UI_Grey, StatusRootPanel.transform);
		Status_RADet = CreateLabel(string.Empty, new Vector3(310f, -90f, 0f), 24, UI_White, StatusRootPanel.transform);
		UIElements["Status_LFDetTitle"] = CreateLabel("LF", new Vector3(420f, -55f, 0f), 13, UI_Grey, StatusRootPanel.transform);
		Status_LFDet = CreateLabel(string.Empty, new Vector3(420f, -90f, 0f), 24, UI_White, StatusRootPanel.transform);
		UIElements["Status_CybTitle"] = CreateLabel("КИБЕРЗАЩИТА", new Vector3(256f, -145f, 0f), 13, Color.grey, StatusRootPanel.transform);
		Status_Cyb = CreateLabel(string.Empty, new Vector3(256f, -180f, 0f), 24, Color.white, StatusRootPanel.transform);
		UIElements["Status_ShieldFreqModeTitle"] = CreateLabel("РЕЖИМ ЧАСТОТЫ ЩИТА", new Vector3(256f, -250f, 0f), 12, Color.white, StatusRootPanel.transform);
		Status_ModulateBtn = CreateButtonEditable("ModulateBtn", "ДИНАМИЧ", new Vector3(60f, -280f, 0f), new Vector2(180f, 40f), Color.grey, out Status_ModulateBtnLabel, StatusRootPanel.transform);
		Status_StaticBtn = CreateButtonEditable("StaticBtn", "СТАТИЧ", new Vector3(272f, -280f, 0f), new Vector2(180f, 40f), Color.grey, out Status_StaticBtnLabel, StatusRootPanel.transform);
		Status_FreqBonuses = CreateLabel(string.Empty, new Vector3(256f, -360f, 0f), 18, Color.white, StatusRootPanel.transform, UIWidget.Pivot.Top);
		Vector3[] array = new Vector3[4];
		float num = 3f;
		float num2 = 180f;
		float num3 = 32f;
		float num4 = -350f;
		array[0] = new Vector3(256f - num - num2, num4 + num, 0f);
		array[1] = new Vector3(256f + num, num4 + num, 0f);
		array[2] = new Vector3(256f - num - num2, num4 - num3 - num, 0f);
		array[3] = new Vector3(256f + num, num4 - num3 - num, 0f);
	}

	/// <summary>
	/// Builds the keypad, the four search type buttons and the searching and result pages. The
	/// keypad is a 3 by 3 grid of 72-pixel buttons with 5-pixel gaps, so each step is 77: buttons
	/// 1, 2 and 3 sit at x -15, 62 and 139 at y 151, and every third button drops y by 77. After 9,
	/// y is -80, where back, 0 and search form the fourth row.
	/// </summary>
	private void SetupSearchPanel()
	{
		float num = 0f;
		float num5 = 151f;
		float num2 = num;
		float num3 = num5;
		float num4 = 5f;
		Vector2 vector = new Vector2(72f, 72f);
		NumberPadButtons.Clear();
		for (int i = 1; i <= 9; i++)
		{
			// The names NumberPad1 to NumberPad9 are the strings that OnButtonClick and
			// ShouldProcessButton switch on.
			UISprite item = CreateButton("NumberPad" + i.ToString("0"), i.ToString("0"), new Vector3(num2 - 15f, num3, 0f), vector, Color.white, SearchStartPanel.transform);
			NumberPadButtons.Add(item);
			num2 += vector.x + num4;
			if (i % 3 == 0)
			{
				num3 -= vector.y + num4;
				num2 = num;
			}
		}
		NumberPadButtons.Add(CreateButton("NumberPadBack", "<-", new Vector3(num2 - 15f, num3, 0f), vector, Color.white, SearchStartPanel.transform));
		num2 += vector.x + num4;
		NumberPadButtons.Add(CreateButton("NumberPad0", "0", new Vector3(num2 - 15f, num3, 0f), vector, Color.white, SearchStartPanel.transform));
		num2 += vector.x + num4;
		NumberPadButtons.Add(CreateButton("NumberPadSearch", ">>", new Vector3(num2 - 15f, num3, 0f), vector, Color.white, SearchStartPanel.transform));
		// The type buttons form a column at x -241 starting at the keypad's top row, at y 151, 74,
		// -3 and -80.
		num3 = num5;
		UIElements["Search_SE_Btn"] = CreateButton("Search_SE_Btn", "SE", new Vector3(num - 256f + 15f, num3, 0f), vector, Color.white, SearchStartPanel.transform);
		num3 -= vector.y + num4;
		UIElements["Search_TI_Btn"] = CreateButton("Search_TI_Btn", "TI", new Vector3(num - 256f + 15f, num3, 0f), vector, Color.white, SearchStartPanel.transform);
		num3 -= vector.y + num4;
		UIElements["Search_UU_Btn"] = CreateButton("Search_UU_Btn", "UU", new Vector3(num - 256f + 15f, num3, 0f), vector, Color.white, SearchStartPanel.transform);
		num3 -= vector.y + num4;
		UIElements["Search_GX_Btn"] = CreateButton("Search_GX_Btn", "GX", new Vector3(num - 256f + 15f, num3, 0f), vector, Color.white, SearchStartPanel.transform);
		num3 -= vector.y + num4;
		UIElements["Searching_Label"] = CreateLabel("Поиск . . .", new Vector3(0f, 0f, 0f), 14, Color.white, SearchSearchingPanel.transform);
		UIElements["SearchResult_Name"] = CreateLabel(string.Empty, new Vector3(-241f, 150f), 20, UI_White, SearchResultPanel.transform, UIWidget.Pivot.TopLeft);
		UIElements["SearchResult_StatsLeft"] = CreateLabel(string.Empty, new Vector3(-241f, -180f), 12, UI_White, SearchResultPanel.transform, UIWidget.Pivot.BottomLeft);
		UIElements["SearchResult_StatsRight"] = CreateLabel(string.Empty, new Vector3(216f, -180f), 12, UI_White, SearchResultPanel.transform, UIWidget.Pivot.BottomRight);
		UIElements["SearchResult_Desc"] = CreateParagraph("Test", new Vector3(-241f, 112f), 12, 1875, 800, UI_White, SearchResultPanel.transform, UIWidget.Pivot.TopLeft);
		// The find button starts hidden; only a successful sector result shows it.
		UIElements["SearchResult_FindSector"] = CreateButton("FindSector", "Найти", new Vector3(120f, 235f), new Vector2(100f, 70f), UI_White, SearchResultPanel.transform);
		((UISprite)UIElements["SearchResult_FindSector"]).gameObject.SetActive(false);
		SearchResult_SectorPanel = CreateBlankPanel("SearchResult_SectorPanel", Vector3.zero, new Vector2(512f, 512f), SearchResultPanel.transform);
		HideAllSearchResultPanels();
		CreateSearchBar();
	}

	/// <summary>
	/// Disabling the sector panel is the only reset done here; SetupResult calls this before it
	/// chooses a result type.
	/// </summary>
	private void HideAllSearchResultPanels()
	{
		SearchResult_SectorPanel.enabled = false;
	}

	/// <summary>
	/// The bar sprite has pivot Center at (210,-80), so DoInput shifts its rect to a corner before
	/// hit-testing it. Update draws the search type and the typed digits over it.
	/// </summary>
	private void CreateSearchBar()
	{
		SearchBarSprite = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "button", new Vector3(210f, -80f, 0f), new Vector2(350f, 70f), UI_DarkGrey, SearchRootPanel.transform, UIWidget.Pivot.Center);
		SearchTypeLabel = CreateLabel(string.Empty, new Vector3(60f, -80f, 0f), 24, UI_White, SearchRootPanel.transform, UIWidget.Pivot.Left);
		SearchStringLabel = CreateLabel(string.Empty, new Vector3(150f, -80f, 0f), 24, UI_White, SearchRootPanel.transform, UIWidget.Pivot.Left);
	}

	/// <summary>
	/// Builds the selected-program detail panel, ten slot backgrounds and four corner markers. Each
	/// background is its slot rect grown by 3 on every side, so slot 0 at (50,-280,64,64) becomes
	/// (47,-277,70,70). The corners get rotations of -180, -90, 0 and 90 degrees so each one faces
	/// its own corner of the slot, and Update moves them.
	/// </summary>
	private void SetupProgramsPanel()
	{
		Programs_SelectedProgramPanel = CreateBlankPanel("Programs_SelectedProgramPanel", Vector3.zero, new Vector2(1f, 1f), ProgramsRootPanel.transform);
		Programs_SelectedProgramNameLabel = CreateLabel("Name", new Vector3(BottomClippingPanel.width * 0.5f, -50f, 0f), 16, UI_White, Programs_SelectedProgramPanel.transform, UIWidget.Pivot.Top);
		Programs_SelectedProgramDescLabel = CreateParagraph("Desc", new Vector3(BottomClippingPanel.width * 0.5f, -85f, 0f), 12, 1500, 800, UI_White, Programs_SelectedProgramPanel.transform, UIWidget.Pivot.Top);
		float inWidth = 300f;
		Programs_SelectedProgramExecuteButton = CreateSquareButtonEditable("Programs_SelectedProgramExecuteButton", "ЗАПУСК ПРОГРАММЫ", new Vector3(BottomClippingPanel.width * 0.5f - inWidth * 0.5f, -205f, 0f), new Vector2(inWidth, 45f), Color.white, out Programs_SelectedProgramExecuteButtonLabel, Programs_SelectedProgramPanel.transform);
		Programs_SelectedProgramExecuteButtonLabel.fontSize = 90;
		ProgramBGs.Clear();
		for (int i = 0; i < 10; i++)
		{
			Rect rect = CreateProgramRectForIndex(i);
			string text = "Programs_ItemBG" + i;
			float num = 3f;
			rect = new Rect(rect.x - num, rect.y + num, rect.width + num * 2f, rect.height + num * 2f);
			UIElements[text] = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "small_button", new Vector3(rect.x, rect.y, 0f), new Vector2(rect.width, rect.height), Color.white, ProgramsRootPanel.transform, UIWidget.Pivot.TopLeft);
			ProgramBGs.Add((UISprite)UIElements[text]);
		}
		float num2 = -180f;
		for (int j = 0; j < 4; j++)
		{
			UIElements["Programs_SelectedProgramCornerPosition" + j] = CreateBlankPanel("Programs_SelectedProgramCornerPosition" + j, Vector3.zero, new Vector2(32f, 32f), ProgramsRootPanel.transform, UIWidget.Pivot.Center);
			UIElements["Programs_SelectedProgramCorner" + j] = CreateTexture(PLGlobal.Instance.SelectedProgramCorner, Vector3.zero, new Vector2(32f, 32f), Color.white, UIElements["Programs_SelectedProgramCornerPosition" + j].transform, UIWidget.Pivot.Center);
			UIElements["Programs_SelectedProgramCorner" + j].transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, num2));
			num2 += 90f;
		}
	}

	/// <summary>
	/// Slot rect for a program's SortID; a SortID of -1 gives an empty rect at the origin.
	/// </summary>
	public Rect CreateProgramRect(PLWarpDriveProgram inProgram)
	{
		return CreateProgramRectForIndex(inProgram.SortID);
	}

	/// <summary>
	/// Maps a slot index to a 64-pixel square in a five-column grid with 16 pixels between slots,
	/// starting at (50,-280) and going down in y for each row. Index 7 is column 2, row 1: x = 50 +
	/// 2*64 + 2*16 = 210 and y = -280 - 64 - 16 = -360. Index -1 returns a zero rect, and indices
	/// past 9 still get grid positions.
	/// </summary>
	public Rect CreateProgramRectForIndex(int index)
	{
		float num = 50f;
		float num2 = -280f;
		int num3 = 5;
		if (index != -1)
		{
			int num4 = index % num3;
			int num5 = index / num3;
			return new Rect(num + num4 * Programs_SlotSize + Programs_Margin * num4, num2 - num5 * Programs_SlotSize - Programs_Margin * num5, Programs_SlotSize, Programs_SlotSize);
		}
		return default(Rect);
	}

	/// <summary>
	/// Tests the point against the ten slot rects with y negated, so it expects a y-down position;
	/// the caller removes the 50-pixel shift it adds elsewhere. It returns the first slot that
	/// contains the point, or false with -1.
	/// </summary>
	public bool GetProgramIndexFromMousePosition(Vector2 mousePos, out int outIndex)
	{
		List<Rect> list = new List<Rect>();
		for (int i = 0; i < 10; i++)
		{
			list.Add(CreateProgramRectForIndex(i));
		}
		int num = 0;
		foreach (Rect item in list)
		{
			if (new Rect(item.x, 0f - item.y, item.width, item.height).Contains(mousePos))
			{
				outIndex = num;
				return true;
			}
			num++;
		}
		outIndex = -1;
		return false;
	}

	/// <summary>
	/// True if any program component, whatever its concrete type, already has this SortID.
	/// </summary>
	public bool ProgramIndexTaken(int index)
	{
		List<PLShipComponent> componentsOfType = MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_PROGRAM, false);
		foreach (PLShipComponent item in componentsOfType)
		{
			if (item.SortID == index)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// First program component with this SortID, or null when none has it or the first match is not
	/// a PLWarpDriveProgram.
	/// </summary>
	public PLWarpDriveProgram ProgramFromIndex(int index)
	{
		List<PLShipComponent> componentsOfType = MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_PROGRAM, false);
		foreach (PLShipComponent item in componentsOfType)
		{
			if (item.SortID == index)
			{
				return item as PLWarpDriveProgram;
			}
		}
		return null;
	}

	/// <summary>
	/// Plays the hover sound once for each newly hovered button that ShouldProcessButton accepts.
	/// Any hovered button goes to full alpha, and OnButtonMouseAway drops it back to 0.5.
	/// </summary>
	public override void OnButtonHover(UIWidget inButton)
	{
		base.OnButtonHover(inButton);
		if (ShouldProcessButton(inButton) && LastHoverButton != inButton)
		{
			LastHoverButton = inButton;
			PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_hover");
		}
		inButton.alpha = 1f;
	}

	/// <summary>
	/// Dispatches by widget name. With crew control on, the keypad and type buttons act only on the
	/// search tab in its start state, and every other named button goes to the second switch. With
	/// crew control off, only the override button does anything: it asks the master client to turn
	/// crew control on.
	/// </summary>
	public override void OnButtonClick(UIWidget inButton)
	{
		if (MyScreenHubBase.OptionalShipInfo.CrewControlEnabled)
		{
			if (ActiveTabIndex == 1 && CurrentSearchStatus == ESearchStatus.E_START_SEARCH)
			{
				switch (inButton.name)
				{
				case "Search_SE_Btn":
					// The type buttons store 0 to 3 and play the click sound; digit keys play the
					// keypad sound inside TypeSearchNumber.
					CurrentSearchType = 0;
					PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
					break;
				case "Search_TI_Btn":
					CurrentSearchType = 1;
					PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
					break;
				case "Search_UU_Btn":
					CurrentSearchType = 2;
					PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
					break;
				case "Search_GX_Btn":
					CurrentSearchType = 3;
					PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
					break;
				case "NumberPad0":
					TypeSearchNumber(0);
					break;
				case "NumberPad1":
					TypeSearchNumber(1);
					break;
				case "NumberPad2":
					TypeSearchNumber(2);
					break;
				case "NumberPad3":
					TypeSearchNumber(3);
					break;
				case "NumberPad4":
					TypeSearchNumber(4);
					break;
				case "NumberPad5":
					TypeSearchNumber(5);
					break;
				case "NumberPad6":
					TypeSearchNumber(6);
					break;
				case "NumberPad7":
					TypeSearchNumber(7);
					break;
				case "NumberPad8":
					TypeSearchNumber(8);
					break;
				case "NumberPad9":
					TypeSearchNumber(9);
					break;
				case "NumberPadBack":
					NumberPadBack();
					PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
					break;
				case "NumberPadSearch":
					PerformSearch();
					PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
					break;
				}
			}
			else
			{
				switch (inButton.name)
				{
				case "FindSector":
				{
					int result;
					// The typed text must parse as a non-negative key in the galaxy's sector table
					// before the star map opens; otherwise only the click sound plays.
					if (int.TryParse(CurrentSearchString, out result) && PLGlobal.Instance.Galaxy.AllSectorInfos != null && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(result) && result >= 0)
					{
						PLSectorInfo inSector = PLGlobal.Instance.Galaxy.AllSectorInfos[result];
						PLStarmap.Instance.OpenStarmapToSector(inSector);
					}
					PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
					break;
				}
				case "Programs_SelectedProgramExecuteButton":
					ExecuteSelectedProgram();
					PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
					break;
				case "Programs_SelectedProgramDeleteButton":
					DeleteSelectedProgram();
					PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
					break;
				case "ModulateBtn":
					if (MyScreenHubBase.OptionalShipInfo != null)
					{
						// The mode is set locally at once with a timestamp, and the master client
						// is told through a queued RPC carrying the ship ID and the mode.
						MyScreenHubBase.OptionalShipInfo.ShieldFreqMode = 0;
						MyScreenHubBase.OptionalShipInfo.LastShieldFreqModeSetTime = Time.time;
						PLServer.Instance.QueueRPC("ServerSetShieldFreq", PhotonTargets.MasterClient, MyScreenHubBase.OptionalShipInfo.ShipID, 0);
						PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
					}
					break;
				case "StaticBtn":
					if (MyScreenHubBase.OptionalShipInfo != null)
					{
						MyScreenHubBase.OptionalShipInfo.ShieldFreqMode = 1;
						MyScreenHubBase.OptionalShipInfo.LastShieldFreqModeSetTime = Time.time;
						PLServer.Instance.QueueRPC("ServerSetShieldFreq", PhotonTargets.MasterClient, MyScreenHubBase.OptionalShipInfo.ShipID, 1);
						PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
					}
					break;
				}
			}
		}
		else if (!MyScreenHubBase.OptionalShipInfo.CrewControlEnabled && inButton.name == "EnableCrewControl_Btn")
		{
			// Sent to the master client only; Update swaps the panels once CrewControlEnabled
			// turns true.
			PLServer.Instance.photonView.RPC("SetCrewControlStatus", PhotonTargets.MasterClient, MyScreenHubBase.OptionalShipInfo.ShipID, true);
			PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
		}
	}

	private void ExecuteSelectedProgram()
	{
		// Needs both a selection and ship info, then sends the program's NetID with the ship ID to
		// all clients.
		if (CurrentSelectedProgram != null && MyScreenHubBase.OptionalShipInfo != null)
		{
			PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_complete");
			PLServer.Instance.photonView.RPC("ExecuteProgram", PhotonTargets.All, MyScreenHubBase.OptionalShipInfo.ShipID, CurrentSelectedProgram.NetID);
		}
	}

	private void DeleteSelectedProgram()
	{
	}

	/// <summary>
	/// Drops the last typed digit; on an empty string it sets the search type to -1 instead, which
	/// Update shows as a blank type label.
	/// </summary>
	private void NumberPadBack()
	{
		if (ActiveTabIndex == 1 && CurrentSearchStatus == ESearchStatus.E_START_SEARCH)
		{
			if (CurrentSearchString.Length > 0)
			{
				CurrentSearchString = CurrentSearchString.Substring(0, CurrentSearchString.Length - 1);
			}
			else
			{
				CurrentSearchType = -1;
			}
		}
	}

	/// <summary>
	/// Appends a digit only on the search tab in its start state and while fewer than five digits
	/// are typed, so "12345" is the longest string; the keypad sound plays even when the digit is
	/// refused.
	/// </summary>
	private void TypeSearchNumber(int num)
	{
		if (ActiveTabIndex == 1 && CurrentSearchStatus == ESearchStatus.E_START_SEARCH && CurrentSearchString.Length < 5)
		{
			CurrentSearchString += num;
		}
		PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_keypad");
	}

	/// <summary>
	/// Only starts the timed phase; Update moves to the result state after one second and fills in
	/// the result.
	/// </summary>
	private void PerformSearch()
	{
		if (ActiveTabIndex == 1 && CurrentSearchStatus == ESearchStatus.E_START_SEARCH)
		{
			CurrentSearchStatus = ESearchStatus.E_SEARCHING;
		}
	}

	public override void OnButtonMouseAway(UIWidget inButton)
	{
		base.OnButtonMouseAway(inButton);
		if (inButton == LastHoverButton)
		{
			LastHoverButton = null;
		}
		inButton.alpha = 0.5f;
	}

	/// <summary>
	/// Resets the result page to "Not Found" with empty stats, so a failed lookup leaves that text.
	/// Type 3 looks up general info, and every other type, -1 included, enables the sector panel
	/// and looks up a sector.
	/// </summary>
	private void SetupResult()
	{
		UILabel uILabel = (UILabel)UIElements["SearchResult_Name"];
		UILabel uILabel2 = (UILabel)UIElements["SearchResult_Desc"];
		UILabel uILabel3 = (UILabel)UIElements["SearchResult_StatsLeft"];
		UILabel uILabel4 = (UILabel)UIElements["SearchResult_StatsRight"];
		uILabel3.text = string.Empty;
		uILabel4.text = string.Empty;
		uILabel2.text = "Not Found";
		uILabel.text = "Not Found";
		HideAllSearchResultPanels();
		switch (CurrentSearchType)
		{
		default:
			SearchResult_SectorPanel.enabled = true;
			SetupSectorResult();
			break;
		case 3:
			SetupGeneralInfoResult();
			break;
		}
	}

	/// <summary>
	/// Treats the typed number as an index into AllGeneralInfos and requires 0 &lt;= index &lt;
	/// Count. Each stat adds one line to the left and right columns, which stay level through the
	/// shared spacing of 18; the find button is hidden.
	/// </summary>
	private void SetupGeneralInfoResult()
	{
		int result;
		if (int.TryParse(CurrentSearchString, out result) && PLGlobal.Instance.AllGeneralInfos != null && result >= 0 && PLGlobal.Instance.AllGeneralInfos.Count > result)
		{
			GeneralInfo generalInfo = PLGlobal.Instance.AllGeneralInfos[result];
			string text = string.Empty;
			string text2 = string.Empty;
			string text3 = string.Empty;
			UILabel uILabel = (UILabel)UIElements["SearchResult_Name"];
			UILabel uILabel2 = (UILabel)UIElements["SearchResult_Desc"];
			UILabel uILabel3 = (UILabel)UIElements["SearchResult_StatsLeft"];
			UILabel uILabel4 = (UILabel)UIElements["SearchResult_StatsRight"];
			UISprite uISprite = (UISprite)UIElements["SearchResult_FindSector"];
			uISprite.gameObject.SetActive(false);
			foreach (GeneralInfoStat myStat in generalInfo.MyStats)
			{
				text2 = text2 + myStat.Left + "\n";
				text3 = text3 + myStat.Right + "\n";
			}
			text = generalInfo.Desc;
			uILabel3.spacingY = 18;
			uILabel4.spacingY = 18;
			uILabel3.text = text2;
			uILabel4.text = text3;
			uILabel2.text = text;
			uILabel.text = generalInfo.Name;
		}
	}

	/// <summary>
	/// Treats the typed number as a sector key. It builds parallel left and right columns for
	/// faction, status and planet, adds distance when the current hub is a known non-negative key,
	/// and then shows the find button.
	/// </summary>
	private void SetupSectorResult()
	{
		if (PLGlobal.Instance.Galaxy != null)
		{
			int result;
			if (int.TryParse(CurrentSearchString, out result) && PLGlobal.Instance.Galaxy.AllSectorInfos != null && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(result) && result >= 0)
			{
				PLSectorInfo pLSectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[result];
				if (pLSectorInfo != null)
				{
					string text = string.Empty;
					string text2 = string.Empty;
					string text3 = string.Empty;
					text2 += "Фракция: \n";
					text3 = text3 + PLGlobal.GetFactionTextForSector(pLSectorInfo) + "\n";
					text2 += "Статус: \n";
					text3 = text3 + PLGlobal.GetStatusTextForSector(pLSectorInfo) + "\n";
					if (pLSectorInfo.MySPI != null && pLSectorInfo.MySPI.HasPlanet)
					{
						text2 += "Есть планета: \n";
						text3 += "Да\n";
					}
					else
					{
						text2 += "Есть планета: \n";
						text3 += "Нет\n";
					}
					if (PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLServer.Instance.GetCurrentHubID()) && PLServer.Instance.GetCurrentHubID() >= 0)
					{
						PLSectorInfo pLSectorInfo2 = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.GetCurrentHubID()];
						if (pLSectorInfo2 != null)
						{
							// Distance is the gap between positions scaled by 250 and shown with
							// one decimal: positions 0.1 apart show as 25.0.
							float num = Vector3.Distance(pLSectorInfo2.Position, pLSectorInfo.Position);
							text2 += "Дистанция: \n";
							text3 = text3 + (num * 250f).ToString("0.0") + "\n";
						}
					}
					UILabel uILabel = (UILabel)UIElements["SearchResult_Name"];
					UILabel uILabel2 = (UILabel)UIElements["SearchResult_Desc"];
					UILabel uILabel3 = (UILabel)UIElements["SearchResult_StatsLeft"];
					UILabel uILabel4 = (UILabel)UIElements["SearchResult_StatsRight"];
					UISprite uISprite = (UISprite)UIElements["SearchResult_FindSector"];
					uISprite.gameObject.SetActive(true);
					uILabel3.spacingY = 18;
					uILabel4.spacingY = 18;
					uILabel3.text = text2;
					uILabel4.text = text3;
					uILabel.text = pLSectorInfo.Name;
					uILabel2.text = string.Empty;
				}
			}
		}
	}

	/// <summary>
	/// BottomRootPanel serves as the marker that SetupUI has run.
	/// </summary>
	public override bool UIIsSetup()
	{
		return base.UIIsSetup() && BottomRootPanel != null;
	}

	/// <summary>
	/// While the shield weakpoint weakness is active the colour flashes: Time.time * 0.5 % 1 is
	/// below 0.5 for the first second of every two, giving red and then the base colour.
	/// </summary>
	protected override Color TargetRootPanelColor()
	{
		if (MyScreenHubBase != null && MyScreenHubBase.OptionalShipInfo != null && MyScreenHubBase.OptionalShipInfo.IsSensorWeaknessActive(ESensorWeakness.SHLD_WEAKPOINT))
		{
			if (Time.time * 0.5f % 1f < 0.5f)
			{
				return UI_Red;
			}
			return base.TargetRootPanelColor();
		}
		return base.TargetRootPanelColor();
	}

	/// <summary>
	/// Each frame it sets the status page colours and texts, which top panel is shown, the tab and
	/// page positions, the search timer and page fades, and the search bar text. It then updates
	/// the selected-program panel and corners, repairs SortIDs on the master client and, on the
	/// programs tab, the program icons. It returns early until the UI is built and both ship info
	/// and the server exist.
	/// </summary>
	public override void Update()
	{
		base.Update();
		UpdatePanelToTargetRootPanelColor(ComputerPanel);
		if (!UIIsSetup() || !(MyScreenHubBase.OptionalShipInfo != null) || !(PLServer.Instance != null))
		{
			return;
		}
		// Each button's current hover alpha is kept in its active colour, so hover fading still
		// shows.
		float alpha = Status_ModulateBtn.alpha;
		float alpha2 = Status_StaticBtn.alpha;
		PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(2);
		int shieldFreqPosAmt = PLGlobal.GetShieldFreqPosAmt(MyScreenHubBase.OptionalShipInfo.GetIsPlayerShip());
		int shieldFreqNegAmt = PLGlobal.GetShieldFreqNegAmt(MyScreenHubBase.OptionalShipInfo.GetIsPlayerShip());
		// Mode 0 lights the dynamic button blue, and any other mode lights the static button
		// orange; both formats take the same positive and negative amounts.
		if (MyScreenHubBase.OptionalShipInfo.ShieldFreqMode == 0)
		{
			Status_ModulateBtn.color = new Color(0.3f, 0.3f, 1f, alpha);
			Status_StaticBtn.color = Color.grey;
			PLGlobal.SafeLabelSetText(Status_FreqBonuses, cShieldFreqMode0.ToString(shieldFreqPosAmt, shieldFreqNegAmt));
		}
		else
		{
			Status_StaticBtn.color = new Color(1f, 0.6f, 0f, alpha2);
			Status_ModulateBtn.color = Color.grey;
			PLGlobal.SafeLabelSetText(Status_FreqBonuses, cShieldFreqMode1.ToString(shieldFreqPosAmt, shieldFreqNegAmt));
		}
		Status_ModulateBtnLabel.color = Status_ModulateBtn.color;
		Status_StaticBtnLabel.color = Status_StaticBtn.color;
		PLGlobal.SafeLabelSetText(Status_EMDet, cStatus_EMDet.ToString(MyScreenHubBase.OptionalShipInfo.MyStats.EMDetection));
		PLGlobal.SafeLabelSetText(Status_QTDet, cStatus_QTDet.ToString(MyScreenHubBase.OptionalShipInfo.MyStats.QTDetection));
		PLGlobal.SafeLabelSetText(Status_RADet, cStatus_RADet.ToString(MyScreenHubBase.OptionalShipInfo.MyStats.RADetection));
		PLGlobal.SafeLabelSetText(Status_LFDet, cStatus_LFDet.ToString(MyScreenHubBase.OptionalShipInfo.MyStats.LFDetection));
		PLGlobal.SafeLabelSetText(Status_Cyb, cStatus_Cyb.ToString(MyScreenHubBase.OptionalShipInfo.MyStats.CyberDefenseRating));
		// Only one of the computer view and the override panel is active at a time.
		if (MyScreenHubBase.OptionalShipInfo.CrewControlEnabled)
		{
			PLGlobal.SafeGameObjectSetActive(ComputerPanel.gameObject, true);
			PLGlobal.SafeGameObjectSetActive(BottomClippingPanel.gameObject, true);
			PLGlobal.SafeGameObjectSetActive(EnableCrewControlPanel.gameObject, false);
		}
		else
		{
			PLGlobal.SafeGameObjectSetActive(ComputerPanel.gameObject, false);
			PLGlobal.SafeGameObjectSetActive(BottomClippingPanel.gameObject, false);
			PLGlobal.SafeGameObjectSetActive(EnableCrewControlPanel.gameObject, true);
		}
		// Set straight to their targets each frame, not interpolated, so tab and search changes snap.
		xTopBar = ActiveTabIndex + 1;
		searchY = (int)CurrentSearchStatus;
		TopLinksMaskPanel.clipOffset = new Vector2(xTopBar * TopBarMargin, 0f);
		// Tab k moves the pages left by k*512, putting page k under the clipping window.
		BottomRootPanel.transform.localPosition = new Vector3((xTopBar - 1f) * -512f, 0f, 0f);
		SearchClippingPanel.transform.localPosition = new Vector3(271f, -281f, 0f);
		UILabel uILabel = (UILabel)UIElements["SearchResult_Desc"];
		if (uILabel != null)
		{
			uILabel.height = 720;
		}
		// After more than one second of searching, the result page is filled once and the state
		// moves on, which also stops SearchTime from growing.
		if (CurrentSearchStatus == ESearchStatus.E_SEARCHING)
		{
			SearchTime += Time.deltaTime;
			if (SearchTime > 1f)
			{
				CurrentSearchStatus = ESearchStatus.E_SEARCH_RESULT;
				SetupResult();
			}
		}
		else
		{
			SearchTime = 0f;
		}
		int num = 0;
		int num2 = (int)CurrentSearchStatus;
		// Only the sub-panel whose list position matches the status is visible; the others get
		// alpha 0.
		foreach (UIWidget searchSubPanel in SearchSubPanels)
		{
			float alpha3 = 0f;
			float num3 = 10f;
			if (num == num2)
			{
				alpha3 = 1f;
				num3 = 4f;
			}
			searchSubPanel.alpha = alpha3;
			num++;
		}
		if (ActiveTabIndex == 1)
		{
			if (SearchTypeLabel != null)
			{
				switch (CurrentSearchType)
				{
				default:
					SearchTypeLabel.text = string.Empty;
					break;
				case 0:
					SearchTypeLabel.text = "SE";
					break;
				case 1:
					SearchTypeLabel.text = "TI";
					break;
				case 2:
					SearchTypeLabel.text = "UU";
					break;
				case 3:
					SearchTypeLabel.text = "GX";
					break;
				}
			}
			if (SearchStringLabel != null)
			{
				SearchStringLabel.text = CurrentSearchString;
			}
		}
		// num4 is the target alpha of the detail panel: 1 with a selection, 0 without one.
		float num4 = 0f;
		if (CurrentSelectedProgram != null)
		{
			num4 = 1f;
			Programs_SelectedProgramNameLabel.text = CurrentSelectedProgram.Name;
			Programs_SelectedProgramDescLabel.text = CurrentSelectedProgram.Desc;
			// The program is ready when Level has reached MaxLevelCharges; otherwise the button is
			// dimmed to 0.2 and reads as not ready.
			if (CurrentSelectedProgram.Level >= CurrentSelectedProgram.MaxLevelCharges)
			{
				Programs_SelectedProgramExecuteButton.alpha = 1f;
				Programs_SelectedProgramExecuteButtonLabel.alpha = 1f;
				Programs_SelectedProgramExecuteButtonLabel.text = "ЗАПУСК ПРОГРАММЫ";
				Programs_SelectedProgramExecuteButtonLabel.color = Color.Lerp(UI_PoweredBlue, UI_White, 0.2f);
			}
			else
			{
				Programs_SelectedProgramExecuteButton.alpha = 0.2f;
				Programs_SelectedProgramExecuteButtonLabel.alpha = 0.2f;
				Programs_SelectedProgramExecuteButtonLabel.text = "НЕ ГОТОВО";
				Programs_SelectedProgramExecuteButtonLabel.color = UI_DarkGrey;
			}
		}
		// Eases the panel alpha toward its target at rate 4 per second.
		Programs_SelectedProgramPanel.alpha = Mathf.Lerp(Programs_SelectedProgramPanel.alpha, num4, Time.deltaTime * 4f);
		for (int i = 0; i < 4; i++)
		{
			float num5 = 0f;
			string text = cached_Programs_SelectedProgramCorner_strings[i];
			string text2 = cached_Programs_SelectedProgramCorner_stringsLocation[i];
			UITexture uITexture = (UITexture)UIElements[text];
			UIWidget uIWidget = UIElements[text2];
			if (!(uITexture != null) || !(uIWidget != null))
			{
				continue;
			}
			if (CurrentSelectedProgram != null)
			{
				num5 = 1f;
				Vector3 vector = Vector3.zero;
				Vector3 vector2 = Vector3.zero;
				// The corners' distance from the slot centre shrinks from 1.5 to 0.5 slot sizes as
				// the panel fades in. Right after a selection resets alpha to 0 they sit 96 out,
				// then settle at 32, the slot's own edge.
				float b = Mathf.Lerp(Programs_SlotSize * 0.5f, Programs_SlotSize * 1.5f, 1f - Programs_SelectedProgramPanel.alpha);
				Rect rect = CreateProgramRect(CurrentSelectedProgram);
				vector = new Vector3(rect.x + rect.width * 0.5f, rect.y - rect.height * 0.5f, 0f);
				// Diagonal directions (1,-1), (1,1), (-1,1) and (-1,-1) for corners 0 to 3.
				switch (i)
				{
				case 0:
					vector2 = new Vector3(1f, -1f, 0f);
					break;
				case 1:
					vector2 = new Vector3(1f, 1f, 0f);
					break;
				case 2:
					vector2 = new Vector3(-1f, 1f, 0f);
					break;
				case 3:
					vector2 = new Vector3(-1f, -1f, 0f);
					break;
				}
				// An exponential approach toward the target rather than a jump, so the corners
				// glide when the selection changes.
				uIWidget.transform.localPosition = Vector3.Lerp(uIWidget.transform.localPosition, vector + vector2 * b, Time.deltaTime * 7.5f);
			}
			uITexture.alpha = Mathf.Lerp(uITexture.alpha, num5 * Programs_SelectedProgramPanel.alpha, Time.deltaTime * 5f);
		}
		List<PLShipComponent> componentsOfType = MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_PROGRAM, false);
		// Only the master client repairs SortIDs. A program with -1, or with a SortID already seen
		// earlier in this pass, gets the lowest index from 0 to 9 that no program holds, so
		// SortIDs [0, 0, -1] become [0, 1, 2]. If all ten are taken, it keeps its value.
		if (PhotonNetwork.isMasterClient)
		{
			List<int> list = new List<int>();
			for (int j = 0; j < componentsOfType.Count; j++)
			{
				PLShipComponent pLShipComponent = componentsOfType[j];
				if (pLShipComponent.SortID == -1 || list.Contains(pLShipComponent.SortID))
				{
					for (int k = 0; k < 10; k++)
					{
						if (!ProgramIndexTaken(k))
						{
							pLShipComponent.SortID = (short)k;
							break;
						}
					}
				}
				list.Add(pLShipComponent.SortID);
			}
		}
		// Icons are built and placed only while the programs tab is shown and the ship has a warp
		// drive.
		if (ActiveTabIndex != 2)
		{
			return;
		}
		PLWarpDrive myWarpDrive = MyScreenHubBase.OptionalShipInfo.MyWarpDrive;
		if (myWarpDrive == null)
		{
			return;
		}
		Rect rect2 = new Rect(180f, 300f, Programs_LeftColumnWidth * 2f, 180f);
		Rect rect3 = new Rect(0f, 300f, Programs_LeftColumnWidth, 180f);
		int num6 = 0;
		foreach (UISprite programBG in ProgramBGs)
		{
			if (programBG != null)
			{
				programBG.color = Color.white;
				programBG.alpha = 0.05f;
			}
			num6++;
		}
		for (int l = 0; l < 10; l++)
		{
			string text3 = cached_Programs_ProgramItemFG_strings[l];
			string text4 = cached_Programs_ProgramItemFG_stringsLabels[l];
			// Icon widgets are created the first time each slot is drawn: a 64-pixel texture, its
			// label and five 8-pixel charge squares at x -25, -15, -5, 5 and 15.
			if (!UIElements.ContainsKey(text3))
			{
				UIElements[text3] = CreateTexture(PLGlobal.Instance.BlackPixel, Vector3.zero, new Vector2(64f, 64f), Color.white, ProgramsRootPanel.transform, UIWidget.Pivot.Center);
				UIElements[text4] = CreateLabel(string.Empty, Vector3.zero, 12, Color.white, UIElements[text3].transform);
				for (int m = 0; m < 5; m++)
				{
					UIElements[cached_Programs_ProgramItemFG_stringsChargeSquares[l, m]] = CreateTexture(PLGlobal.Instance.WhitePixel, new Vector3(-25f + m * 10f, -28f, 0f), new Vector2(8f, 8f), Color.white, UIElements[text3].transform, UIWidget.Pivot.TopLeft);
				}
			}
			UITexture uITexture2 = (UITexture)UIElements[text3];
			UILabel uILabel2 = (UILabel)UIElements[text4];
			PLWarpDriveProgram pLWarpDriveProgram = null;
			// Widget l shows the l-th program in component order, while its position comes from
			// that program's SortID; DoInput uses the same pairing.
			if (l < componentsOfType.Count)
			{
				pLWarpDriveProgram = componentsOfType[l] as PLWarpDriveProgram;
			}
			if (pLWarpDriveProgram != null)
			{
				uILabel2.text = pLWarpDriveProgram.ShortName;
				if (pLWarpDriveProgram != CurrentDraggedProgram)
				{
					// Skipped for the icon being dragged, which DoInput places under the cursor.
					// For SortID 7 the rect (210,-360) becomes (210,410) after flipping y and
					// adding 50, and the icon goes to (242,-394).
					Rect uIRectOfWidget = CreateProgramRect(pLWarpDriveProgram);
					uIRectOfWidget = new Rect(uIRectOfWidget.x, 0f - uIRectOfWidget.y + 50f, uIRectOfWidget.width, uIRectOfWidget.height);
					Vector3 localPosition = new Vector3(uIRectOfWidget.x + uIRectOfWidget.width * 0.5f, 0f - uIRectOfWidget.y + uIRectOfWidget.width * 0.25f);
					uITexture2.transform.localPosition = localPosition;
				}
				if (!(UIElements[text3] != null))
				{
					continue;
				}
				if (uITexture2.mainTexture != pLWarpDriveProgram.IconTexture())
				{
					uITexture2.mainTexture = pLWarpDriveProgram.IconTexture();
				}
				Rect uIRectOfWidget2 = CreateProgramRect(pLWarpDriveProgram);
				uIRectOfWidget2 = new Rect(uIRectOfWidget2.x, 0f - uIRectOfWidget2.y + 50f, uIRectOfWidget2.width, uIRectOfWidget2.height);
				// Square n is filled below Level, empty below MaxLevelCharges and hidden beyond
				// that, so Level 2 of 4 gives filled, filled, empty, empty, hidden.
				for (int n = 0; n < 5; n++)
				{
					if (n < pLWarpDriveProgram.Level)
					{
						UIElements[cached_Programs_ProgramItemFG_stringsChargeSquares[l, n]].enabled = true;
						UIElements[cached_Programs_ProgramItemFG_stringsChargeSquares[l, n]].mainTexture = PLGlobal.Instance.ProgramCharge_Filled;
					}
					else if (n < pLWarpDriveProgram.MaxLevelCharges)
					{
						UIElements[cached_Programs_ProgramItemFG_stringsChargeSquares[l, n]].enabled = true;
						UIElements[cached_Programs_ProgramItemFG_stringsChargeSquares[l, n]].mainTexture = PLGlobal.Instance.ProgramCharge_Empty;
					}
					else
					{
						UIElements[cached_Programs_ProgramItemFG_stringsChargeSquares[l, n]].enabled = false;
					}
					UIElements[cached_Programs_ProgramItemFG_stringsChargeSquares[l, n]].color = UI_White;
				}
				uITexture2.color = UI_White;
			}
			else
			{
				// Slots beyond the program count are hidden by setting alpha to zero.
				uITexture2.alpha = 0f;
			}
		}
	}

	/// <summary>
	/// inMouseLoc is scaled by 512 into screen space. vector is used directly for the tabs and
	/// program slots, while vector2 goes through screenPointToUI for the search bar. Nothing after
	/// the base handling runs while crew control is off.
	/// </summary>
	public override void DoInput(Vector2 inMouseLoc, bool inCapturingMouse, PLUIScreen targetScreen)
	{
		Vector2 vector = new Vector2(inMouseLoc.x * 512f, inMouseLoc.y * 512f);
		Vector2 vector2 = (Vector2)screenPointToUI(new Vector3(inMouseLoc.x * 512f, inMouseLoc.y * 512f, 0f));
		base.DoInput(inMouseLoc, inCapturingMouse, targetScreen);
		if (!MyScreenHubBase.OptionalShipInfo.CrewControlEnabled)
		{
			return;
		}
		for (int i = 0; i < 3; i++)
		{
			float num = 80f;
			float num2 = 32f;
			// Each tab's hit box is 80 by 32, centred on its margin step at y 64, so tab 0 spans x
			// 82.5 to 162.5.
			if (new Rect(TopBarMargin * (i + 1) - num * 0.5f, 64f - num2 * 0.5f, num, num2).Contains(vector) && PLInput.Instance.GetButtonDown(PLInput.EInputActionName.click) && inCapturingMouse)
			{
				ActiveTabIndex = i;
				PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
			}
		}
		if (SearchBarSprite != null)
		{
			Rect uIRectOfWidget = GetUIRectOfWidget(SearchBarSprite);
			// The sprite's pivot is Center, so its rect is shifted by half its size to a corner
			// before the point test.
			uIRectOfWidget = new Rect(uIRectOfWidget.x - uIRectOfWidget.width * 0.5f, uIRectOfWidget.y + uIRectOfWidget.height * 0.5f, uIRectOfWidget.width, uIRectOfWidget.height);
			if (PointWithinUIRect(vector2, uIRectOfWidget))
			{
				SearchBarSprite.color = UI_White;
				// The mouse-up flag is cleared on use, so one release restarts the search only
				// once; the typed string and the search type are kept.
				if (mouseUpFrame && inCapturingMouse)
				{
					mouseUpFrame = false;
					CurrentSearchStatus = ESearchStatus.E_START_SEARCH;
					PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
				}
			}
			else
			{
				SearchBarSprite.color = UI_DarkGrey;
			}
		}
		if (ActiveTabIndex != 2)
		{
			return;
		}
		PLWarpDrive myWarpDrive = MyScreenHubBase.OptionalShipInfo.MyWarpDrive;
		List<PLShipComponent> list = new List<PLShipComponent>();
		list.AddRange(MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_PROGRAM, false));
		if (myWarpDrive == null)
		{
			return;
		}
		new Rect(180f, 300f, Programs_LeftColumnWidth * 2f, 180f);
		new Rect(0f, 300f, Programs_LeftColumnWidth, 180f);
		int num3 = 0;
		// Each program is paired with the icon widget of the same list position, as in Update.
		foreach (PLShipComponent item in list)
		{
			PLWarpDriveProgram pLWarpDriveProgram = item as PLWarpDriveProgram;
			string text = "Programs_ProgramItemFG" + num3;
			string key = "Programs_ProgramItemLabelFG" + num3;
			if (UIElements.ContainsKey(text) && UIElements[text] != null)
			{
				UITexture uITexture = UIElements[text] as UITexture;
				Rect uIRectOfWidget2 = CreateProgramRect(pLWarpDriveProgram);
				// This is the same y-flipped, 50-shifted slot rect that Update places the icon by,
				// so presses land where the icon is drawn.
				uIRectOfWidget2 = new Rect(uIRectOfWidget2.x, 0f - uIRectOfWidget2.y + 50f, uIRectOfWidget2.width, uIRectOfWidget2.height);
				if (pLWarpDriveProgram == CurrentDraggedProgram)
				{
					// Subtracting the press offset keeps the icon where it started: at press time
					// this gives (x+32, -(y-16)), the same spot Update uses.
					Rect rect = new Rect(vector.x - Programs_DragMouseOffset.x, vector.y - Programs_DragMouseOffset.y, Programs_SlotSize, Programs_SlotSize);
					uITexture.transform.localPosition = new Vector3(rect.x, 0f - rect.y, 0f);
				}
				if (CurrentDraggedProgram == null)
				{
					if (uIRectOfWidget2.Contains(vector) && PLInput.Instance.GetButtonDown(PLInput.EInputActionName.click) && inCapturingMouse)
					{
						CurrentDraggedProgram = pLWarpDriveProgram;
						Programs_StartDragTime = Time.time;
						Programs_DragMouseOffset = vector - new Vector2(uIRectOfWidget2.x + Programs_SlotSize * 0.5f, uIRectOfWidget2.y - Programs_SlotSize * 0.25f);
					}
				}
				else if (!PLInput.Instance.GetButton(PLInput.EInputActionName.click))
				{
					// A release within 0.2 seconds of the press selects the program and resets the
					// detail panel alpha, which replays the fade and the corner animation.
					if (Time.time - Programs_StartDragTime < 0.2f)
					{
						CurrentSelectedProgram = CurrentDraggedProgram;
						PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
						Programs_SelectedProgramPanel.alpha = 0f;
					}
					else
					{
						int outIndex = -1;
						// Removes the 50-pixel shift before mapping the drop point to a slot. Any
						// program already in that slot takes the dragged one's old SortID, so the
						// two swap; a drop on an empty slot just moves the program.
						Vector2 vector3 = new Vector2(vector.x, vector.y - 50f);
						if (GetProgramIndexFromMousePosition(vector3, out outIndex))
						{
							PLWarpDriveProgram pLWarpDriveProgram2 = ProgramFromIndex(outIndex);
							if (pLWarpDriveProgram2 != null)
							{
								pLWarpDriveProgram2.SortID = CurrentDraggedProgram.SortID;
							}
							CurrentDraggedProgram.SortID = (short)outIndex;
							PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
							if (!PhotonNetwork.isMasterClient)
							{
								// Non-master clients also send the move to the master client, with
								// the program's NetID and its new slot.
								PLServer.Instance.photonView.RPC("ClientMovedProgram", PhotonTargets.MasterClient, MyScreenHubBase.OptionalShipInfo.ShipID, CurrentDraggedProgram.NetID, outIndex);
							}
						}
					}
					// The drag ends on any release, even outside every slot, and Update puts the
					// icon back at its SortID position on the next frame.
					CurrentDraggedProgram = null;
				}
			}
			num3++;
		}
	}

	/// <summary>
	/// With crew control off, only the override button is processed. With it on, the override
	/// button is rejected, and the keypad and search type buttons are rejected unless the search
	/// tab is in its start state; every other button is accepted.
	/// </summary>
	protected override bool ShouldProcessButton(UIWidget inButton)
	{
		bool flag = inButton.name == "EnableCrewControl_Btn";
		if (!MyScreenHubBase.OptionalShipInfo.CrewControlEnabled)
		{
			return flag;
		}
		if (ActiveTabIndex != 1 || CurrentSearchStatus != ESearchStatus.E_START_SEARCH)
		{
			switch (inButton.name)
			{
			case "Search_SE_Btn":
			case "Search_TI_Btn":
			case "Search_UU_Btn":
			case "Search_GX_Btn":
			case "NumberPad0":
			case "NumberPad1":
			case "NumberPad2":
			case "NumberPad3":
			case "NumberPad4":
			case "NumberPad5":
			case "NumberPad6":
			case "NumberPad7":
			case "NumberPad8":
			case "NumberPad9":
			case "NumberPadBack":
			case "NumberPadSearch":
				return false;
			}
		}
		return !flag;
	}

	public override bool SuitableForClass(int inClassID)
	{
		// Accepts only class ID 2.
		return inClassID == 2;
	}

	/// <summary>
	/// Acts on a bot's behalf once the bot, its player, its pawn, the pawn's ship and this screen's
	/// ship all exist. In order, it turns crew control on, sets the shield frequency mode and then
	/// may execute at most one fully charged program per call.
	/// </summary>
	public override void OptimizeForBot(PLBot inBot)
	{
		if (inBot == null || !(inBot.PlayerOwner != null) || !(inBot.PlayerOwner.GetPawn() != null) || !(inBot.PlayerOwner.GetPawn().CurrentShip != null) || !(MyScreenHubBase.OptionalShipInfo != null))
		{
			return;
		}
		// The crew control request is limited per bot to once every five seconds; the team message
		// is sent only when priority 8 is above 3.
		if (!MyScreenHubBase.OptionalShipInfo.CrewControlEnabled && Time.time - inBot.LastSetCrewControlStatusTime > 5f)
		{
			if (inBot.PlayerOwner.GetPriorityLevel(8) > 3)
			{
				PLServer.Instance.photonView.RPC("TeamMessage", PhotonTargets.All, "I just enabled crew control for the screens!", inBot.PlayerOwner.GetPlayerID());
			}
			inBot.LastSetCrewControlStatusTime = Time.time;
			PLServer.Instance.photonView.RPC("SetCrewControlStatus", PhotonTargets.MasterClient, MyScreenHubBase.OptionalShipInfo.ShipID, true);
		}
		// Mode 0 when the active sub-priority has TypeData 38 or priority 51 is at least priority
		// 52; otherwise mode 1.
		int num = MyScreenHubBase.OptionalShipInfo.ShieldFreqMode;
		if (inBot.PlayerOwner.ActiveSubPriority != null && inBot.PlayerOwner.ActiveSubPriority.TypeData == 38)
		{
			num = 0;
		}
		else if (inBot.PlayerOwner.GetPriorityLevel(51) >= inBot.PlayerOwner.GetPriorityLevel(52))
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		// The change is written locally only, with no RPC; the push-button animation is limited to
		// one every five seconds per pawn.
		if (num != MyScreenHubBase.OptionalShipInfo.ShieldFreqMode)
		{
			MyScreenHubBase.OptionalShipInfo.ShieldFreqMode = num;
			if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
			{
				inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
				inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PushButton", PhotonTargets.All);
			}
		}
		// A zero level for priority 21 stops here, so no program runs.
		if (inBot.PlayerOwner.GetPriorityLevel(21) == 0)
		{
			return;
		}
		int num2 = 0;
		int min = 0;
		num2 = 450 - inBot.PlayerOwner.GetPriorityLevel(21) * 70;
		min = UnityEngine.Random.Range(0, Mathf.Max(25, num2));
		bool flag = false;
		int num3 = 0;
		// Counts the other ships this ship detects and should be hostile to; this count and the
		// virus component count go to MakesSenseToRun.
		if (PLEncounterManager.Instance != null && PLEncounterManager.Instance.GetCPEI() != null)
		{
			foreach (PLShipInfoBase value in PLEncounterManager.Instance.AllShips.Values)
			{
				if (value != null && value != MyScreenHubBase.OptionalShipInfo && value.MySensorObjectShip.IsDetectedBy(MyScreenHubBase.OptionalShipInfo) && MyScreenHubBase.OptionalShipInfo.ShouldBeHostileToShip(value, true, true, true))
				{
					num3++;
				}
			}
		}
		int count = MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_VIRUS, false).Count;
		foreach (PLWarpDriveProgram item in MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_PROGRAM, false))
		{
			// Only programs whose charges are full are considered.
			if (item.Level < item.MaxLevelCharges)
			{
				continue;
			}
			// num4 is 0.2 per program priority level, plus 0.1 off team 0, clamped to 0..1. It
			// sets a cooldown of clamp(1 - num4, 0.2, 1) * 3 seconds since the bot's last run and
			// a chance that r*r > 1 - num4. At priority 3 on team 0, num4 is 0.6, giving a 1.2
			// second cooldown and about a 37% chance, since r must exceed sqrt(0.4). At num4 0 the
			// chance is nil.
			float num4 = 0.2f * inBot.PlayerOwner.GetProgramPriorityLevel(item.SubType);
			if (inBot.PlayerOwner.TeamID != 0)
			{
				num4 += 0.1f;
			}
			num4 = Mathf.Clamp01(num4);
			if (!(Time.time - inBot.LastExecutedProgramTime > Mathf.Clamp(1f - num4, 0.2f, 1f) * 3f))
			{
				continue;
			}
			bool num5 = Mathf.Pow(UnityEngine.Random.Range(0f, 1f), 2f) > 1f - num4;
			if (num5 && item.MakesSenseToRun(inBot, num3, count))
			{
				item.Execute();
				flag = true;
			}
			if (!flag)
			{
				continue;
			}
			// On team 0 with priority 8 above 2, the bot announces the program by name.
			if (inBot.PlayerOwner.TeamID == 0 && inBot.PlayerOwner.GetPriorityLevel(8) > 2)
			{
				PLServer.Instance.photonView.RPC("TeamMessage", PhotonTargets.All, "I just ran the <" + item.Name + "> program!", inBot.PlayerOwner.GetPlayerID());
			}
			inBot.LastExecutedProgramTime = Time.time;
			if (inBot.PlayerOwner.GetPawn() != null && Time.time - inBot.PlayerOwner.GetPawn().LastAnimRPCTime > 5f)
			{
				inBot.PlayerOwner.GetPawn().LastAnimRPCTime = Time.time;
				inBot.PlayerOwner.GetPawn().photonView.RPC("Anim_PushButton", PhotonTargets.All);
			}
			// Stops after the first program run, so one call executes at most one program.
			break;
		}
	}
}
