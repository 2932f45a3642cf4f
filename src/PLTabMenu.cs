/*
 * Holds the state of a Unity tab-menu component: Inspector-assigned UI references, cached display
 * lists, sentinel timestamps and a few small methods. Awake publishes the component through a
 * static Instance field and starts it closed. The TabMenuActive property is the gate for opening
 * and closing: a real change resets the crew page and raises OnToggleTabMenu.
 * GetMetaDataDisplayFromProgram looks up a program's display in ProgramMetaDataDisplays.
 * ClearAllLineSpritesForLongRangeWarpNetwork destroys the long-range warp line sprites and clears
 * HasSetupLongRangeWarpNetwork so that the network is built again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class PLTabMenu : MonoBehaviour
{
	/// <summary>
	/// Static handle assigned in Awake. If more than one PLTabMenu wakes, the last one to wake is
	/// the one stored, and nothing in this code clears it.
	/// </summary>
	public static PLTabMenu Instance;

	public PLStandaloneInputModule StandaloneInputModule;
	/// <summary>
	/// Awake overwrites any Inspector value with GetComponent on this GameObject, so it becomes
	/// null when that GameObject has no OVRInputModule.
	/// </summary>
	public OVRInputModule vrInputModule;

	public RectTransform TabMenuRoot;
	public RectTransform TabMenuBG;
	public PLStarmap Starmap;
	public Camera FinalCamera;

	public GameObject HailTargetDisplayPrefab;
	public GameObject HailChoiceDisplayPrefab;

	/// <summary>
	/// Defaults to 1, so the starmap inverse scale is left unchanged until the Inspector or code
	/// sets another value.
	/// </summary>
	public float StarmapInvScaleScalar = 1f;

	private Canvas MyCanvas;
	private CanvasScaler MyCanvasScaler;
	/// <summary>
	/// -3.40282347E+38f is float.MinValue, the lowest float. It sits below any real time value, so
	/// the difference from the current time starts out huge.
	/// </summary>
	private float LastTabIndexChangeTime = -3.40282347E+38f;
	/// <summary>
	/// Setting the current value again does nothing; the page is not reset and no callback runs. On
	/// a real change the backing field is written first, so OnToggleTabMenu already sees the new
	/// state, and CrewPageIndex returns to 0 before the callback.
	/// </summary>
	public bool TabMenuActive
	{
		get
		{
			return this.m_TabMenuActive;
		}
		set
		{
			if (this.m_TabMenuActive != value)
			{
				this.m_TabMenuActive = value;
				this.CrewPageIndex = 0;
				this.OnToggleTabMenu();
			}
		}
	}

	/// <summary>
	/// Linear scan in list order that returns the first entry whose Program equals the argument.
	/// Null entries are skipped, and null is returned when nothing matches or the list is empty.
	/// </summary>
	public PLTabMenu.ProgramMetadataDisplay GetMetaDataDisplayFromProgram(byte program)
	{
		// Only ProgramMetaDataDisplays is searched; entries held only in ProcessedMetaDataDisplays
		// or ToDeleteMetaDataDisplays are not found here.
		foreach (PLTabMenu.ProgramMetadataDisplay programMetadataDisplay in this.ProgramMetaDataDisplays)
		{
			if (programMetadataDisplay != null && programMetadataDisplay.Program == program)
			{
				return programMetadataDisplay;
			}
		}
		return null;
	}

	private void Awake()
	{
		// Awake is where the singleton is published, so other components reading Instance before
		// this component wakes get null or an older instance.
		PLTabMenu.Instance = this;
		// Writes the backing field directly rather than through TabMenuActive, so startup raises
		// no OnToggleTabMenu and leaves CrewPageIndex untouched.
		this.m_TabMenuActive = false;
		this.vrInputModule = base.GetComponent<OVRInputModule>();
	}

	/// <summary>
	/// Teardown for the long-range warp network drawing. It destroys the GameObjects of the
	/// foreground sprites, empties both sprite lists and clears the setup flag.
	/// </summary>
	public void ClearAllLineSpritesForLongRangeWarpNetwork()
	{
		foreach (UISprite lineSprite in this.m_AllLineSpritesForLongRangeWarpNetwork)
		{
			// A UnityEngine.Object that was already destroyed compares equal to null, so entries
			// destroyed elsewhere are skipped instead of passed to Destroy again.
			if (lineSprite != null)
			{
				// Unity's Destroy takes effect at the end of the frame, so the sprites remain in
				// the scene for the rest of this frame even though the list is emptied right
				// after.
				UnityEngine.Object.Destroy(lineSprite.gameObject);
			}
		}
		// The list is cleared after the loop rather than during it, because changing a List inside
		// foreach over it throws InvalidOperationException.
		this.m_AllLineSpritesForLongRangeWarpNetwork.Clear();
		// The background list is emptied without a Destroy pass over its entries.
		this.m_AllBGLineSpritesForLongRangeWarpNetwork.Clear();
		// Resetting this flag marks the network as not built, so the line sprites are created
		// again the next time setup is checked.
		this.HasSetupLongRangeWarpNetwork = false;
	}

	/// <summary>
	/// Backing field for TabMenuActive. Write through the property whenever the toggle side effects
	/// are wanted.
	/// </summary>
	private bool m_TabMenuActive;
	public RectTransform[] TabObjects;

	public Button[] NavButtons;

	public Text[] NavButtonsText;

	public Image[] NavButtonsBG;

	public Image[] GlitchStatic;
	private int m_CurrentTabIndex;

	public bool ExpandedComponentView;

	private float TimeSinceExpandedComponentView;
	private float TimeSinceNONExpandedComponentView;

	private bool cachedExpandedComponentView;

	private int m_FrameCounter;

	private int m_CurrentFPS;

	/// <summary>
	/// Starts at float.MinValue, like the other time fields, so it reads as never checked.
	/// </summary>
	private float m_LastFPSCheckTime = -3.40282347E+38f;

	public Image BGTexture;

	public RectTransform BGRight;

	public Image BGOutline;

	/// <summary>
	/// Starts true, so subupdates are enabled unless it is switched off.
	/// </summary>
	public bool TEMP_RunSubupdates = true;

	/// <summary>
	/// Default local position of the ship component grid: x -275, y 300, z 0.
	/// </summary>
	public Vector3 DefaultShipCompGridLocalPosition = new Vector3(-275f, 300f, 0f);

	private Transform GridToMoveDueToDragging;
	private int GridToMoveDueToDraggingID;
	/// <summary>
	/// Stores the index with no range check, so a negative value or one past the category count is
	/// accepted as given.
	/// </summary>
	public void SetComponentCategory(int index)
	{
		this.SHIP_ComponentCategoryIndex = index;
	}

	/// <summary>
	/// Starts at 1, not 0.
	/// </summary>
	private int TargetShipSelectorIndex = 1;
	public PLTabMenu.ShipComponentDisplay HoverSCD;
/// <summary>
/// Public and set to no value here, so it begins at 0.
/// </summary>
public int LastHoverSCDSetTime;

	/// <summary>
	/// Each cached string starts with extreme arguments: '\0', int.MinValue or float.MinValue. The
	/// patterns use .NET composite format syntax. Under that syntax "{0} / {1}" with 250 and 1000
	/// gives "250 / 1000", and "{0:F1}" with 2.46 gives "2.5".
	/// </summary>
	private PLCachedFormatString<char, string> cTargetedShipText = new PLCachedFormatString<char, string>(string.Empty, '\0', string.Empty);
	/// <summary>
	/// The format here is empty; only the two int arguments begin at int.MinValue.
	/// </summary>
	private PLCachedFormatString<int, int> cCrew_AllowanceText = new PLCachedFormatString<int, int>(string.Empty, int.MinValue, int.MinValue);
	private PLCachedFormatString<int> cCrew_CreditsCount = new PLCachedFormatString<int>("{0}", int.MinValue);
	private PLCachedFormatString<int> cCrew_CrewLevel = new PLCachedFormatString<int>("{0}", int.MinValue);
	private PLCachedFormatString<int, int> cCrew_CrewXP = new PLCachedFormatString<int, int>("{0} / {1}", int.MinValue, int.MinValue);
	private PLCachedFormatString<float> cCrew_Chaos = new PLCachedFormatString<float>("{0:F1}", float.MinValue);

	private float LastBottomTabMenuCrewUpdate;

	public Text Crew_CreditsCount;

	public Text Crew_CrewLevel;

	public Text Crew_CrewXP;

	public Text Crew_Chaos;

	public Text Crew_FPS;
	
	public Text Crew_ConnectionInfo;

	public Text Crew_GameInfo;

	public Image Crew_Info;

	public Text ShipRegistrationText;

	public Text CrewFactionText;

	public Text CrewRepLeft;

	public Text CrewRepValue;

	public Text CrewRepDesc;

	public Text LongRangeCommsDisabled;

	public Text ShipLog;

	public Text ShipLogRight;

	public Image ShipLogKnob;

	public Image ShipLogBG;

	public Button AIPrioritiesBtn;

	public Button CaptainCrewBtn;

	public Text Crew_TargetedShipText;

	public PLUI_Dropdown Crew_TargetedShipDropdown;

	public Text Crew_AllowanceText;

	public Image TimedMsgBG;

	public Text TimedMsgText;

	public Image ExpandedComponentsViewBG;

	public Button Crew_StarmapButton;

	/// <summary>
	/// Two arguments with one decimal each. Under .NET formatting, 12.34 and 40 render as 12.3 and
	/// 40.0 after the label.
	/// </summary>
	private PLCachedFormatString<float, float> cMyInvWeight = new PLCachedFormatString<float, float>("Вес:  {0:F1} / {1:F1}", float.MinValue, float.MinValue);

	public Transform ShipComponentsGrid_Basics;

	public Transform ShipComponentsGrid_Computer;

	public Transform ShipComponentsGrid_Weapons;

	public Transform ShipComponentsGrid_Cargo;

	public Transform ShipComponentsGrid_Thrusters;

	public Vector3 ShipComponentsGrid_Basics_TargetLocalPosition;

	public Vector3 ShipComponentsGrid_Computer_TargetLocalPosition;

	public Vector3 ShipComponentsGrid_Weapons_TargetLocalPosition;

	public Vector3 ShipComponentsGrid_Cargo_TargetLocalPosition;

	public Vector3 ShipComponentsGrid_Thrusters_TargetLocalPosition;

	public Transform InventoryGrid;

	public Transform EquipmentGrid;

	public RectTransform InvContent;

	public Text MyInvWeight;

	public Text MyInvName;

	public PLPawnInventoryBase TargetContainer;

	public GameObject ContainerMenu;

	public Text MyInvLabel;

	public Text ContainerLabel;

	public GameObject ContainerGrid;

	public GameObject MyInventoryGrid;

	/// <summary>
	/// Starts as an empty message, and its edit time starts at float.MinValue.
	/// </summary>
	private string m_TimedErrorMsg = string.Empty;

	private float m_LastTimedErrorMsgEditTime = -3.40282347E+38f;

	/// <summary>
	/// Item displays for the container side; the list below holds the local inventory side.
	/// </summary>
	public List<PLTabMenu.PawnItemDisplay> DisplayedPIDS_Container = new List<PLTabMenu.PawnItemDisplay>();

	public List<PLTabMenu.PawnItemDisplay> DisplayedPIDS_MyInventory = new List<PLTabMenu.PawnItemDisplay>();

	private PLTabMenu.PawnItemDisplay prevSelectedPID_Container;

	private PLTabMenu.PawnItemDisplay prevSelectedPID_MyInventory;

	public Button[] ComponentCategoryButtons;

	public Text[] ComponentCategoryLabels;


	public float PercentGalaxyDiscovered;
	public float LastGalaxyDiscoveredCheckTime;

	/// <summary>
	/// Public list of every ship component display. processedSCDs is a separate private list.
	/// </summary>
	public List<PLTabMenu.ShipComponentDisplay> allSCDs = new List<PLTabMenu.ShipComponentDisplay>();

	private List<PLTabMenu.ShipSlotTitleDisplay> allSSTDs = new List<PLTabMenu.ShipSlotTitleDisplay>();

	private List<PLTabMenu.PawnItemDisplay> allPIDs = new List<PLTabMenu.PawnItemDisplay>();

	private List<PLTabMenu.TalentDisplay> allTDs = new List<PLTabMenu.TalentDisplay>();

	private List<PLTabMenu.MissionDisplay> allMDs = new List<PLTabMenu.MissionDisplay>();

	private List<PLTabMenu.PrioritiesDisplay> allPDs = new List<PLTabMenu.PrioritiesDisplay>();

	private List<PLTabMenu.MetadataDisplay> allMetaDs = new List<PLTabMenu.MetadataDisplay>();

	/// <summary>
	/// processedMetaDs and toDeleteMetaDs start empty, alongside allMetaDs. The same three-list
	/// shape recurs for program metadata, AI file displays and priority overrides.
	/// </summary>
	private List<PLTabMenu.MetadataDisplay> processedMetaDs = new List<PLTabMenu.MetadataDisplay>();

	private List<PLTabMenu.MetadataDisplay> toDeleteMetaDs = new List<PLTabMenu.MetadataDisplay>();

	/// <summary>
	/// Exactly five flags, all false at creation. Indexes outside 0 to 4 throw.
	/// </summary>
	private bool[] subTabActiveStates = new bool[5];

	/// <summary>
	/// int.MinValue sentinels, so no selection time has been recorded yet for component, item and
	/// mission selections.
	/// </summary>
	private int LastSelectedSCDSetTime = int.MinValue;

	private int LastSelectedPIDSetTime = int.MinValue;

	private int LastSelectedMDSetTime = int.MinValue;

	private Vector3 DefaultCargoRootLocalPosition;

	/// <summary>
	/// The only list that GetMetaDataDisplayFromProgram searches. It may hold null entries, which
	/// the search skips.
	/// </summary>
	public List<PLTabMenu.ProgramMetadataDisplay> ProgramMetaDataDisplays = new List<PLTabMenu.ProgramMetadataDisplay>();

	public List<PLTabMenu.ProgramMetadataDisplay> ProcessedMetaDataDisplays = new List<PLTabMenu.ProgramMetadataDisplay>();

	public List<PLTabMenu.ProgramMetadataDisplay> ToDeleteMetaDataDisplays = new List<PLTabMenu.ProgramMetadataDisplay>();

	private int m_StarmapUpdateInViewSectorCounter;

	public RectTransform OrderDisplayRoot;

	public Button[] CaptainOrderGridButtons;

	/// <summary>
	/// Unassigned here, so it stays null until something fills it; the same holds for the other
	/// private ColorBlock and Text arrays.
	/// </summary>
	private ColorBlock[] CaptainOrderGridButtons_CBs;

	public Text[] CaptainOrderGridLabels;

	public Button[] CaptainAlertGridButtons;

	private ColorBlock[] CaptainAlertGridButtons_CBs;

	public Text[] CaptainAlertGridLabels;

	public Button[] OrderDisplay_EquipmentButtons;

	private Text[] OrderDisplay_EquipmentLabels;

	public Button[] OrderDisplay_FoodButtons;

	public Text[] OrderDisplay_FoodButtons_HealAmtLabel;

	private Text[] OrderDisplay_FoodLabels;

	private bool cachedIsDisplayingOrderMenu;

	public Image CompInfo;

	public Text SHIP_CompName;

	public Text SHIP_CompType;

	public Text SHIP_CompDesc;

	public Text SHIP_CompStatLeft;

	public Text SHIP_CompStatRight;

	public Text SHIP_CompInfoLeft;

	public Text SHIP_CompInfoRight;

	public Sprite SHIP_SlotSprite;

	public Button SHIP_EquipButton;

	public Button SHIP_DiscardButton;

	public Text SHIP_EquipButtonLabel;

	public Text SHIP_DiscardButtonLabel;

	public Text SHIP_Stats1;

	public Text SHIP_Stats2;

	public Text SHIP_Stats3;

	private PLTabMenu.ShipComponentDisplay selectedSCD;

	private PLTabMenu.ShipComponentDisplay prevSelectedSCD;

	private int SHIP_ComponentCategoryIndex;

	private List<PLTabMenu.ShipComponentDisplay> processedSCDs = new List<PLTabMenu.ShipComponentDisplay>();

	public Image ItemInfo;

	public Text ItemName;

	public Text ItemDesc;

	public Text ItemDescLeft;

	public Text ItemDescRight;

	public Text UseItemText;

	public Text DiscardItemText;

	private PLTabMenu.PawnItemDisplay selectedPID;

	private PLTabMenu.PawnItemDisplay prevSelectedPID;

	public RectTransform TalentGrid;

	public Text TalentPlayerName;

	public Text TalentPointsAvailable;

	public Sprite TalentBGSprite;

	public Sprite TalentRankSprite;

	/// <summary>
	/// Fixed at four slots, all null at creation.
	/// </summary>
	private PLPlayer[] playerForBotBtnID = new PLPlayer[4];

	public ScrollRect TalentScrollRect;

	public RectTransform TalentScrollContent;

	public GameObject[] CrewPages;

	private int CrewPageIndex;

	public RectTransform MissionGrid;

	public Button[] MissionButtonTypes;

	private Text[] MissionButtonLabels;

	public Image MissionInfo;

	public Text MissionName;

	public Text MissionSectorID;

	public Image MissionSectorIDButton;

	public Text MissionDesc;

	public Text MissionRewards;

	public Text MissionEffects;

	public ScrollRect MissionScrollRect;

	public RectTransform MissionScrollContent;

	private float m_LastAIPriorityInfoRequestTime;

	public Sprite OrderFilledSprite;

	public Sprite OrderOutlineSprite;

	public Sprite OrderSideBtnSprite;

	public GameObject ProgramPriDisplayPrefab;

	public GameObject ProgramPriorityGridBG;

	public GameObject NewProgramPriorityMenu;

	public int NewProgram_TargetPriorityType;

	public int NewProgram_TargetPriority;

	public int NewProgram_TargetMetadataIndex;

	public int NewProgram_TargetPlayerID;

	public GameObject NewOverrideMenu;

	public int NewOverride_TargetPriorityType;

	public int NewOverride_TargetPriority;

	public int NewOverride_TargetPlayerID;

	public Button NewOverrideBtn;

	public Text[] AlertLevelOverrideBtnText;

	public Text[] CaptainsOrdersOverrideBtnText;

	public Text[] CustomEventOverrideBtnText;

	private PLTabMenu.PriorityOverrideDisplay activeYPod;

	public RectTransform OrderGrid;

	public RectTransform PriorityOverrideGrid;

	public RectTransform PriorityOverrideRoot;

	public RectTransform MetadataRoot;

	public Image ThirdColumn;

	public RectTransform AIDataSaveLoadRoot;

	public GameObject CrewSettingsMenu;

	public Text[] AICrewSettings_EquipLabels;

	public Text OrderAIPlayerName;

	public Button[] AIPageButtons;

	private Text[] AIPageButtonsText;

	private PLTabMenu.PrioritiesDisplay selectedPD;

	private PLTabMenu.MissionDisplay selectedMD;

	private PLTabMenu.MissionDisplay prevSelectedMD;

	/// <summary>
	/// -1 means no priority or priority type is cached yet.
	/// </summary>
	private int m_cachedSelectedPriority = -1;

	private int m_cachedSelectedPriority_Type = -1;

	private bool Overview_AutoTargetToggleInitialUpdateCompleted;

	private bool Starmap_ToggleInitialUpdateCompleted;

	public UIInput Overview_ShipNameInput;

	public UISprite Overview_OrderListPopup;

	public UIGrid Overview_OrdersListGrid;

	public Text Overview_OrdersListPlayernameLabel;

	public RectTransform OverviewBG;

	public GameObject Overview_OrderPrefab;

	public Text Overview_CrewCreditsAvailable;

	public Text Overview_CrewCreditsTotal;

	public List<DisplayOrder> Overview_AllDisplayedOrders = new List<DisplayOrder>();

	public Texture Overview_OrderCheckedTexture;

	public Texture Overview_OrderUncheckedTexture;

	public UIPopupList Overview_CaptainsOrders_TargetShips;

	public UIPopupList Overview_CaptainsOrders_CrewOrders;

	public UIToggle Overview_CaptainsOrders_AutoTargetMode;

	public UIButton Overview_EditGameSettings;

	public UIGrid Talents_TalentsListGrid;

	public UIScrollView Talents_ScrollView;

	public Text Talents_TalentsListClassNameLabel;

	public Text Talents_TalentsListAvailablePointsLabel;

	public Image Talents_LeftArrow;

	public Image Talents_RightArrow;

	public GameObject Talents_TalentPrefab;

	public GameObject ResetBotTalentsBtn;

	public Texture Talents_TalentCheckedTexture;

	public Texture Talents_TalentUncheckedTexture;

	public GameObject InvLinePrefab;

	public GameObject ActionBtnPrefab;

	public UIGrid Inv_LocalPlayerScrollGrid;

	public UIScrollView Inv_LocalPlayerScrollView;

	public Text Inv_LocalPlayerWeight;

	public PLPawnInventoryBase Inv_TargetInv;

	public UISprite Inv_TargetInvRoot;

	public UISprite Inv_EquipmentRoot;

	public UISprite Inv_LocalInvRoot;

	public UISprite Inv_TargetInvLabelBG;

	public UISprite Inv_EquipmentLabelBG;

	public UISprite Inv_LocalInvLabelBG;

	public UIGrid Inv_TargetInvScrollGrid;

	public UIScrollView Inv_TargetInvScrollView;

	public UIGrid Inv_ActionGrid;

	public Text Inv_TargetInvNameLabel;

	public bool ShouldRecreateLocalInventory = true;

	public PLInvEquipmentSlot[] EquipmentSlots;

	public int Inv_HoverOverEquipmentIndex;

	public RectTransform ItemInfoRoot;

	public Text ItemInfoNameLabel;

	public Text ItemInfoDesc;

	public Text ItemInfoDescLabelLeft;

	public Text ItemInfoDescLabelRight;

	private PLPawnItem ItemBeingRenderered;

	private PLPawnItem ItemBeingEquipped;

	public GameObject EquipItemMenu;

	public Text Equipment;

	public Text[] Slots;

	public Image EquipmentSelector;

	public EInvHoverAreas Inv_HoverOverSection;

	public GameObject InvItemRenderer_ItemRoot;

	private GameObject CurrentInvRenderingItem;

	public bool Inv_MouseOverItemImage;

	private Vector3 Inv_ItemImageLastMousePos;

	public PLPawnItem Inv_CurrentDraggedItem;

	public PLPawnItem Inv_HoveringOverItem;

	private bool Inv_HasSetMiniText;

	private List<Text> Inv_LocalPlayerInvLines = new List<Text>();

	private List<DisplayInvLine> Inv_TargetInvLines = new List<DisplayInvLine>();

	private List<PLItemActionBtn> Inv_ItemActionBtns = new List<PLItemActionBtn>();

	public Button EditPlayerInvBtn_Reset;

	public Button[] BotInvBtns;

	public Text[] BotInvLabels;

	private PLPlayer TargetPlayerInventory;

	public UIPanel StarmapView;

	public GameObject StarmapTextureRoot;

	public GameObject StarmapTextureInvRoot;

	public Image StarmapTexture;

	private Vector2 Starmap_LastMousePos;

	public Image ShipHeadingTexture;

	public UIToggle Starmap_ToggleShowShops;

	public UIToggle Starmap_ToggleShowCommanders;

	public UIToggle Starmap_ToggleShowWarpNetwork;

	public UIToggle Starmap_ToggleMissions;

	public Text Starmap_SyncLabel;

	public Text Starmap_CUPercent;

	public Text Starmap_WDPercent;

	public Text Starmap_AOGPercent;

	public Text Starmap_InfectedPercent;

	private UISprite WarpLineObject;

	private UISprite WarpLineObjectUnder;

	public Image Starmap_WarpRangeCircle;

	public Text Starmap_SelectedSectorInfoLabel;

	public GameObject DSP_Prefab;

	public GameObject RightArrow;

	public GameObject LeftArrow;

	public PLOverviewPlayerInfoDisplay[] PlayerInfoDisplays;

	public Text Comms_DialogueLabel;

	public UIGrid Comms_TargetGrid;

	public UIGrid Comms_ChoiceGrid;

	public UIScrollView Comms_ChoiceScrollView;

	public UIPanel Comms_ChoiceScrollViewPanel;

	public RectTransform Comms_TargetRoot;

	public RectTransform Comms_TabObject;

	private bool HasSetupLongRangeWarpNetwork;

	public Image[] Starmap_CoreTextures;

	public Image[] Starmap_CoreFarTextures;

	public Image Starmap_CurrentLocCursor;

	public float Starmap_LineScalar;

	public Image Starmap_GridTextureSmall;

	public RectTransform StarmapTabObject;

	public Texture2D Starmap_DefaultPoint;

	public Texture2D Starmap_GeneralShopPoint;

	public Texture2D Starmap_ExoticShopPoint;

	public Texture2D Starmap_SectorCommanderPoint;

	public Texture2D Starmap_LongRangeWarpPoint;

	public GameObject Starmap_LinePrefab;

	public GameObject Starmap_WaypointPrefab;

	public UISprite CursorVertical;

	public UISprite CursorHorizontal;

	private Vector2 prevRightMousePos;

	public bool IsViewingOrdersList;

	public bool IsHoveringOverOrdersList;

	public bool IsHoveringOverOrdersChecks;

	/// <summary>
	/// All four starmap visibility flags begin true, so shops, commanders, missions and the warp
	/// network start shown.
	/// </summary>
	private bool Starmap_ShowShops = true;

	private bool Starmap_ShowCommanders = true;

	private bool Starmap_ShowMissions = true;

	private bool Starmap_ShowWarpNetwork = true;

	public List<DisplayStarmapPoint> AllDSPs = new List<DisplayStarmapPoint>();

	/// <summary>
	/// Zoom starts at 1.
	/// </summary>
	private float Starmap_ZoomLevel = 1f;

	public List<DisplayStarmapPoint> m_DSPsInView = new List<DisplayStarmapPoint>();

	public List<PLSectorInfo> m_SectorsInView = new List<PLSectorInfo>();

	/// <summary>
	/// Only the long-range lists are emptied by ClearAllLineSpritesForLongRangeWarpNetwork; the
	/// current-ship-path list is not touched there.
	/// </summary>
	private List<UISprite> m_AllLineSpritesForCurrentShipPath = new List<UISprite>();
	private List<UISprite> m_AllLineSpritesForLongRangeWarpNetwork = new List<UISprite>();
	private List<UISprite> m_AllBGLineSpritesForLongRangeWarpNetwork = new List<UISprite>();

	public float Starmap_LastClickStartTime = -3.40282347E+38f;

	public float Starmap_LastRightClickStartTime = -3.40282347E+38f;

	private float Starmap_LastUpdateDSPInViewList = -3.40282347E+38f;

	/// <summary>
	/// -1 marks that no player or class has been selected yet for the orders and talents lists.
	/// </summary>
	private int OrdersListSelectedPlayerID = -1;

	private int OrdersListCreatedForClassID = -1;

	private int TalentsListCreatedForClassID = -1;

	/// <summary>
	/// Default scalars of 1024 for galaxy UI and 20 for warp range; both are public and can be
	/// changed in the Inspector.
	/// </summary>
	public float galaxyUIScalar = 1024f;

	public float warpRangeUIScalar = 20f;

	/// <summary>
	/// Starts at 7000.
	/// </summary>
	private int Starmap_DepthCounter = 7000;

	/// <summary>
	/// HideInInspector hides this public field in the Inspector, but Unity still serializes it.
	/// </summary>
	[HideInInspector]
	public bool showEnemyBots;

	private List<PLTabMenu.AIFileDisplay> displayedAIFileDisplays = new List<PLTabMenu.AIFileDisplay>();

	private List<PLTabMenu.AIFileDisplay> processedAIFileDisplays = new List<PLTabMenu.AIFileDisplay>();

	private List<PLTabMenu.AIFileDisplay> toDeleteAIFileDisplays = new List<PLTabMenu.AIFileDisplay>();

	public InputField[] CustomCaptainOrderInputFields;

	public InputField AIBotInputField;

	public GameObject AIAppearanceMenu;

	public GameObject AISaveLoadMenu;

	public GameObject FileDisplayPrefab;

	private GameObject hoverGO;

	private List<PLTabMenu.PriorityOverrideDisplay> allPDOverrideDisplays = new List<PLTabMenu.PriorityOverrideDisplay>();

	private List<PLTabMenu.PriorityOverrideDisplay> processedPDOverrides = new List<PLTabMenu.PriorityOverrideDisplay>();

	private List<PLTabMenu.PriorityOverrideDisplay> PDOverridesToDelete = new List<PLTabMenu.PriorityOverrideDisplay>();

	private GameObject BaseOverrideRoot;

	private Image[] BaseOverrideImages;

	private Text BaseOverrideText;

	private Image OverrideLine;

	private Image OverrideLineTop;

	private Image OverrideLineBottom;

	private RectTransform OverrideLineTopTransform;

	private RectTransform OverrideLineBottomTransform;

	private int TEMP_SelectedPriority;

	private int TEMP_SelectedPlayer;

	private bool TEMP_SelectedPlayerIsNULL;

	private float LastXAxisNavigationChangeTime = -3.40282347E+38f;

	/// <summary>
	/// These first-frame flags start true.
	/// </summary>
	private bool firstFrameCategory = true;

	private int AIPageIndex;

	private int inputFieldBotAIName_cachedAIPageIndex;

	private int inputFieldBotAIName_cachedPlayerID;

	private bool firstFrameTabs = true;

	private bool firstFrameMissions = true;

	public int TalentsListSelectedPlayerID;

	private float TimeHoverOutApplied;

	public bool turnOnAutoTargetToggle;

	private bool WasInOverviewTabLastFrame;

	public PLItemShopMenu ItemShopMenu;

	public PLDialogueMenu DialogueMenu;

	public Text[] FactionRepLabels;

	public UIButton[] MissionTabBtns;

	public Text[] MissionTabLabels;

	private int MissionTabIndex;

	private float LastResetBotTalentsClickTime;

	private float ShipLogLineOffset;

	/// <summary>
	/// Scale factors for slot title displays: 0.78 when the component view is not expanded, 1 when
	/// it is.
	/// </summary>
	private const float NonExpandedSSTDScale = 0.78f;
	private const float ExpandedSSTDScale = 1f;

	private List<PLPawnItem> sortedFoodFromLocalPlayer = new List<PLPawnItem>();

	/// <summary>
	/// Not initialized, so it begins at 0.
	/// </summary>
	private float LastSetupTime_sortedFoodFromLocalPlayer;
}
