/*
 * Keeps one shared component that holds inspector-assigned prefabs, textures, GUI styles and
 * materials, plus a set of static helpers for geometry, line-of-sight raycasts, validity checks,
 * faction and talent text, and temperature formatting. Awake registers the singleton, keeps the
 * starmap, galaxy, scanner and ship-name camera roots alive across scene loads, spawns the free
 * camera and parses general info entries from gx.xml or the packaged gx resource. Each frame,
 * Update first runs AIDataUpdate, which decides from the captain and host flags whether the local
 * player loads and autosaves bot AI data, holds a blank set, or holds none. It then eases the time
 * scale, switches the scanner camera and expires the bottom info label. A one-time main-menu check
 * compares the stored AI data version with a cached option and may open a version warning menu.
 * Talent lists and talent descriptions are built on first request and kept in static dictionaries
 * shared by every caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.SceneManagement;

/// <summary>
/// Singleton: Instance is assigned in Awake and again at the top of every Update. Static helpers
/// that dereference Instance directly, such as ConnectToPhotonUsingSavedRegion, need this component
/// to have woken first. With two live copies, Instance points at whichever one updated last.
/// </summary>
public class PLGlobal : MonoBehaviour
{
	public static int MainMenuLevelID = 1;
	public static int NumWarpChargeStages = 3;

	public static PLGlobal Instance;

	[HideInInspector]
	public static Dictionary<KeyValuePair<Vector3, Vector3>, bool> LineOfSightCache = new Dictionary<KeyValuePair<Vector3,Vector3>, bool>();

	/// <summary>
	/// Absolute threshold used by ClosestSqDistBetweenTwoSegments, both to treat segments as
	/// parallel and to snap small parameter numerators to zero.
	/// </summary>
	private static float SMALL_NUM = 0.01f;

	public Font MainFont;
	public Font MainFontBold;
	public Font AlienFont1;

	/// <summary>
	/// LoadedAIData is the active bot data that the captain loads and autosaves. DefaultAIData is
	/// built once from SetupClassDefaultData. LastLoadedFromMainSaveFileAIData is a one-shot
	/// handoff that LoadLatestAIDataFromFile consumes and then clears.
	/// </summary>
	public AIData LoadedAIData;
	public AIData DefaultAIData;
	public AIData LastLoadedFromMainSaveFileAIData;

	[HideInInspector]
	public Font NormalFont;
	[HideInInspector]
	public Font NormalBoldFont;
	[HideInInspector]
	public Font SmallFont;

	public GameObject ScreenSparksPrefab;

	[HideInInspector]
	public float CreditsTestNum;

	public Sprite[] ManualPages_Images_Intro;
	public Sprite[] ManualPages_Images_Captain;
	public Sprite[] ManualPages_Images_Pilot;
	public Sprite[] ManualPages_Images_Scientist;
	public Sprite[] ManualPages_Images_Weapons;
	public Sprite[] ManualPages_Images_Engineer;
	public Sprite[] ManualPages_Images_Galaxy;

	[HideInInspector]
	public Sprite TabMenu_SmallPlus;
	[HideInInspector]
	public Sprite TabMenu_SmallMinus;

	public GameObject OverheatPSPrefab;
	public GameObject DefaultStarFlare;

	public Texture2D CloakActive_Bump;
	public Texture2D CloakDisabled_Bump;
	public GameObject ScrapPickupEffect;

	public Sprite CloakingStatusFillCircle;

	public GameObject MoveOrderPreviewPrefab;

	[HideInInspector]
	public GameObject ShieldEffectLightPrefab;
	[HideInInspector]
	public GameObject UIRootPrefab;

	public GameObject ScannerRootObject;
	public Camera ScannerRootObjectCamera;
	
	[HideInInspector]
	public Sprite TabFillSprite;
	[HideInInspector]
	public Sprite TabShadowSprite;

	public Sprite WaypointLineSprite;
	public Sprite SwarmKeeperLineSprite;

	public Sprite TriangleSprite;
	public Sprite OutlineSprite;

	public Sprite PlayerShipViewSprite;

	public Sprite RadarLineSprite;
	public Sprite DialogueChoiceBG_Timer;

	public Sprite CloseCommsSprite;

	public Sprite InvestigateBtnSprite;

	public Texture2D BlindJumpLocked;

    /// <summary>
    /// Frame number of the last slowdown request; Update pulls time toward 0.1 only while this is
    /// this frame or the previous one.
    /// </summary>
    [HideInInspector]
    public int LastSlowdownFrame;

	[HideInInspector]
	public Sprite CircleSprite;
	[HideInInspector]
	public Sprite LeftArrowSprite;
	[HideInInspector]
	public Sprite RightArrowSprite;

	public Material SpriteZTestOffMaterial;
	public Material TextZTestOffMaterial;
	public Material CloakedShieldMaterial;
	public Material CloakedShieldMaterialFast;
	
	[HideInInspector]
	public Texture2D[] GeothermalImages;

	
	/// <summary>
	/// The bottom info text pair is written through SetBottomInfo and blanked by Update; both rules
	/// count frames, not seconds.
	/// </summary>
	private string m_BottomInfoLabelString;
	private string m_BottomInfoLabelStringTop;
	/// <summary>
	/// Frame of the last accepted write, or of Update's last clear; both the write throttle and the
	/// expiry measure from it.
	/// </summary>
	private int m_LastBottomInfoLabelStringSetTime = 0;
	/// <summary>
	/// With a value of 1, a write accepted at frame 100 blocks further writes at frames 100 and
	/// 101, and frame 102 is the first frame that can write again.
	/// </summary>
	private int m_BottomInfoLabelStringSetTimer = 1;
	/// <summary>
	/// With a value of 10, text written at frame 100 survives until Update at frame 111 finds a gap
	/// of 11 and blanks it, unless a later accepted write moves the counter.
	/// </summary>
	private int m_BottomInfoLabelStringSetMaxTimer = 10;

	/// <summary>
	/// Keeps the main-menu AI version check in Update to a single run for the life of this
	/// component.
	/// </summary>
	private bool AIVersionCheckCompleted = false;
	
	/// <summary>
	/// Callers must repeat this at least about once a second, because Update enables
	/// ScannerRootObjectCamera only while this timestamp is less than one second plus one frame
	/// old.
	/// </summary>
	public void RequestScannerCamera()
	{
		LastRequestScannerCameraTime = Time.time;
	}
	
	public string BottomInfoLabelString
	{
		get { return m_BottomInfoLabelString; }
	}
	
	public string BottomInfoLabelStringTop
	{
		get { return m_BottomInfoLabelStringTop; }
	}
	
	/// <summary>
	/// Throttled per frame: a call within m_BottomInfoLabelStringSetTimer frames of the previous
	/// accepted write, or of Update's clear, is dropped whole. The first caller in a frame
	/// therefore wins, and later callers in that frame and the next are ignored. inTop defaults to
	/// an empty string, so a call without it blanks the upper line.
	/// </summary>
	public void SetBottomInfo(string inBottom, string inTop = "")
	{
		if (Time.frameCount - m_LastBottomInfoLabelStringSetTime <= m_BottomInfoLabelStringSetTimer)
		{
			return;
		}
		
		m_BottomInfoLabelString = inBottom;
		m_BottomInfoLabelStringTop = inTop;
		m_LastBottomInfoLabelStringSetTime = Time.frameCount;
	}
	
	[HideInInspector]
	public GameObject StarmapRootObject;
	[HideInInspector]
	public GameObject GalaxyRootObject;

	[HideInInspector]
	public PLStarmapCamera StarmapCamera;
	public PLGalaxy Galaxy;

	[HideInInspector]
	public UIAtlas CurvedThemeAtlas;
	[HideInInspector]
	public UIAtlas SquareThemeAtlas;
	[HideInInspector]
	public UIAtlas CornerThemeAtlas;

	[HideInInspector]
	public Material ScreenControlFGMat;
	[HideInInspector]
	public Material ScreenControlBGMat;

	[HideInInspector]
	public UIAtlas TopLinksAtlas;

	[HideInInspector]
	public Texture2D[] SystemIcon;
	[HideInInspector]
	public Texture2D Static32;
	[HideInInspector]
	public Texture2D HeatCriticalTexture;
	[HideInInspector]
	public Texture2D WaypointTexture;
	[HideInInspector]
	public Texture2D ScreenLeftArrow;
	[HideInInspector]
	public Texture2D ScreenRightArrow;
	[HideInInspector]
	public Texture2D ScreenSmallCircle_Outline;
	[HideInInspector]
	public Texture2D ScreenSmallCircle_Fill;
	
	[HideInInspector]
	public GameObject SpaceDustPS;
	public GameObject FireObject;
	[HideInInspector]
	public GameObject HealingSysPS;
	[HideInInspector]
	public GameObject ShipWarpEffectGO;
	[HideInInspector]
	public GameObject ShipWarpBlockerEffectGO;
	[HideInInspector]
	public GameObject PhasePS;
	[HideInInspector]
	public GameObject PhaseTrailPS;
	public GameObject BladeSparks;
	public GameObject JetpackPrefab;
	public GameObject SensorDishEffectExteriorPrefab;

	[HideInInspector]
	public Texture2D HorizontalGradient_Reflected;
	[HideInInspector]
	public Texture2D VerticalArrow_256;
	[HideInInspector]
	public Texture2D Texture_PULSARLogo;

	[HideInInspector]
	public Texture2D TriangleIcon;
	[HideInInspector]
	public Texture2D FireIcon;
	[HideInInspector]
	public Texture2D HexIcon;

	[HideInInspector]
	public Texture2D WhitePixel;
	public Texture2D GreyPixel;
	[HideInInspector]
	public Texture2D BlackPixel;
	[HideInInspector]
	public Texture2D BlackPixel_84;

	[HideInInspector]
	public Texture2D SelectedProgramCorner;
	[HideInInspector]
	public Texture2D RightArrow;
	[HideInInspector]
	public Texture2D LeftArrow;
	[HideInInspector]
	public Texture2D SliderBG;
	[HideInInspector]
	public Texture2D SliderHandle;
	[HideInInspector]
	public Texture2D GradientSlice;

	[HideInInspector]
	public Texture2D MainTurret_SmallCircleTexture;
	[HideInInspector]
	public Texture2D MainTurret_LargeCircleTexture;
	[HideInInspector]
	public Texture2D VirusBGTexture;
	[HideInInspector]
	public Texture2D ProgramBGTexture;
	public Texture2D SIS_PowerLevelsBG;
	public Texture2D SIS_CompBG;
	[HideInInspector]
	public Texture2D ShipHeadingTexture_Normal;
	[HideInInspector]
	public Texture2D ShipHeadingTexture_InWarp;
	[HideInInspector]
	public Texture2D GeneralStoreAndRepairIcon;
	[HideInInspector]
	public Texture2D ExoticStoreIcon;
	[HideInInspector]
	public Texture2D AncientSentryIcon;
	[HideInInspector]
	public Texture2D ProgramCharge_Empty;
	[HideInInspector]
	public Texture2D ProgramCharge_Filled;
	[HideInInspector]
	public Texture2D StarMapBGTexture;
	[HideInInspector]
	public Texture2D StarMapGridBGTexture;

	[HideInInspector]
	public Texture2D SlotItem_BGTexture;

	[HideInInspector]
	public Texture2D NoSignalScreenTexture;
	[HideInInspector]
	public Texture2D NoControlScreenTexture;

	[HideInInspector]
	public Texture2D LockedIcon;

	[HideInInspector]
	public Texture2D MaintenenceButtonBG;

	/// <summary>
	/// The parsed gx document is kept after LoadGXFile finishes; AllGeneralInfos holds one entry
	/// per info element found at its top level.
	/// </summary>
	public XmlDocument GeneralInfoXmlDocument;

	public Material BlackSkyMat;

	/// <summary>
	/// Relative path, resolved against the process working directory; a file found there is used
	/// instead of the packaged gx resource.
	/// </summary>
	private string GeneralInfoFilename = "gx.xml";
	public List<GeneralInfo> AllGeneralInfos = new List<GeneralInfo>();

	public GameObject EMPExplosionPrefab;
	public GameObject ProximityMineExplosionPrefab;
	public GameObject PlanetMineExplosionPrefab;
	
	public GameObject PiercingBeamPistolPrefab;
	public GameObject HeavyPiercingBeamPistolPrefab;
	public GameObject HeavyPistolPrefab;
	public GameObject SmugglersPistolPrefab;
	public GameObject LaserPistolPrefab;
	public GameObject RepairGunPrefab;
	public GameObject PhasePistolPrefab;
	public GameObject FireGunPrefab;
	public GameObject FBSellToolPrefab;
	public GameObject ScannerPrefab;
	public GameObject TeleportEffect;
	public GameObject NukeExplosion;
	public GameObject SystemInstanceRepairPS;
	public GameObject LaserBoltDecalPrefab;
	public GameObject PulseGrenadePrefab;
	public GameObject GrenadeLauncherPrefab;

	[HideInInspector]
	public GUIStyle guiStyleMyClass;
	[HideInInspector]
	public GUIStyle guiStyleTakenClass;
	[HideInInspector]
	public GUIStyle guiStyleFreeClass;
	[HideInInspector]
	public GUIStyle guiStyleClassNameLarge;
	[HideInInspector]
	public GUIStyle guiStyleClassInfoArea;
	[HideInInspector]
	public GUIStyle guiStyleClassDescText;
	[HideInInspector]
	public GUIStyle guiStyleReadyButton;
	[HideInInspector]
	public GUIStyle guiStyleReadyButtonNotCaptain;
	[HideInInspector]
	public GUIStyle guiStyleClassIcon;
	[HideInInspector]
	public GUIStyle guiStyleAddBotButton;
	[HideInInspector]
	public GUIStyle guiStyleLargeText;
	[HideInInspector]
	public GUIStyle guiStylePlayerNameText;
	[HideInInspector]
	public GUIStyle guiStyleMenuHeader;
	[HideInInspector]
	public GUIStyle guiStyleMenuSubheader;
	[HideInInspector]
	public GUIStyle guiStyleMenuSmallBlackLabel;
	[HideInInspector]
	public GUIStyle guiStyleMenuSmallLabel;
	[HideInInspector]
	public GUIStyle guiStyleMenuExtraSmallLabel;
	[HideInInspector]
	public GUIStyle guiStyleComponentMenuSlotTitle;
	[HideInInspector]
	public GUIStyle guiStyleComponentMenuExtraLineLeft;
	[HideInInspector]
	public GUIStyle guiStyleComponentMenuExtraLineRight;
	[HideInInspector]
	public GUIStyle guiStyleMenuTextField;
	[HideInInspector]
	public GUIStyle guiStyleMenuButton;
	[HideInInspector]
	public GUIStyle guiStyleEngageMenuButton;
	[HideInInspector]
	public GUIStyle guiStyleEnableButton;
	[HideInInspector]
	public GUIStyle guiStyleVitalStatTop;
	[HideInInspector]
	public GUIStyle guiStyleVitalStatBottom;
	[HideInInspector]
	public GUIStyle guiStyleSelectorLabel;
	[HideInInspector]
	public GUIStyle guiStyleSelectorLabelLarge;
	[HideInInspector]
	public GUIStyle guiStyleMenuBG;
	[HideInInspector]
	public GUIStyle guiStylePauseMenuBtn;
	[HideInInspector]
	public GUIStyle guiStyleStore_TopTitle;
	[HideInInspector]
	public GUIStyle guiStyleStore_MediumLabel;
	[HideInInspector]
	public GUIStyle guiStyleStore_SmallLabel;
	[HideInInspector]
	public GUIStyle guiStyleStore_BuyButton;
	[HideInInspector]
	public GUIStyle guiStyleMenuShipTextLeft;
	[HideInInspector]
	public GUIStyle guiStyleMenuShipTextRight;
	[HideInInspector]
	public GUIStyle guiStyleMenuJoinGameName;
	[HideInInspector]
	public GUIStyle guiStyleMenuJoinGameNumPlayers;
	[HideInInspector]
	public GUIStyle guiStyleMenuToggle;
	[HideInInspector]
	public GUIStyle guiStyleMenuToggleActive;
	[HideInInspector]
	public GUIStyle guiStyleMenuMiddleLeftLabel;
	[HideInInspector]
	public GUIStyle guiStyleOutsideHUDShipName;
	[HideInInspector]
	public GUIStyle guiStyleShipStatusLabel;
	[HideInInspector]
	public GUIStyle guiStyleShipStatusLabelBold;
	[HideInInspector]
	public GUIStyle guiStyleShipStatusLabelSmall;
	[HideInInspector]
	public GUIStyle guiStyleShipStatusLabelSmallBold;
	[HideInInspector]
	public GUIStyle guiStyleShipNameLabel;
	[HideInInspector]
	public GUIStyle guiStyleShipNameLabelRight;
	[HideInInspector]
	public GUIStyle guiStyleStarmapSectorName;
	[HideInInspector]
	public GUIStyle guiStylePatchTitle;
	[HideInInspector]
	public GUIStyle guiStylePatchText;
	[HideInInspector]
	public GUIStyle guiStylePilotingHUDSectorNames;
	[HideInInspector]
	public GUIStyle guiStyleCreateGameOptionName;
	[HideInInspector]
	public GUIStyle guiStyleStatsConsentText;
	[HideInInspector]
	public GUIStyle guiStyleStatsConsentButton;
	[HideInInspector]
	public GUIStyle guiStyleGameOverInfoLeft;
	[HideInInspector]
	public GUIStyle guiStyleGameOverInfoRight;
	[HideInInspector]
	public GUIStyle guiStyleGameOverTempPilotHUDLeft;
	[HideInInspector]
	public GUIStyle guiStyleGameOverTempPilotHUDRight;
	[HideInInspector]
	public GUIStyle guiStyleCreateGameShipSelectionLabel;
	[HideInInspector]
	public GUIStyle guiStyleCreateGameShipSelectionShipNameLabel;
	[HideInInspector]
	public GUIStyle guiStyleControlMenu_ControlName;
	[HideInInspector]
	public GUIStyle guiStyleControlMenu_ControlDesc;
	[HideInInspector]
	public GUIStyle guiStyleControlMenu_ControlBindingText;
	[HideInInspector]
	public GUIStyle guiStyleControlMenu_ControlBindingButton;
	[HideInInspector]
	public GUIStyle guiStyleShipOverviewBarLarge;
	[HideInInspector]
	public GUIStyle guiStyleShipOverviewBarStatsLeft;
	[HideInInspector]
	public GUIStyle guiStyleShipOverviewBarStatsRight;
	[HideInInspector]
	public GUIStyle guiStyleBottomRightMenuItemTitle;
	[HideInInspector]
	public GUIStyle guiStyleBottomRightSubMenuItemSmallText;
	[HideInInspector]
	public GUIStyle guiStyleBottomRightSubMenuItemText;
	[HideInInspector]
	public GUIStyle guiStyleBottomRightSubMenuItemLeft;
	[HideInInspector]
	public GUIStyle guiStyleBottomRightSubMenuItemRight;
	[HideInInspector]
	public GUIStyle guiStyleBottomRightSubMenuChoiceButton;
	[HideInInspector]
	public GUIStyle guiStyleTraderItemHeader;
	[HideInInspector]
	public GUIStyle guiStyleTraderItemName;
	[HideInInspector]
	public GUIStyle guiStyleTraderName;
	[HideInInspector]
	public GUIStyle guiStyleTraderDesc;
	[HideInInspector]
	public GUIStyle guiStyleTraderRightMenuItemName;
	[HideInInspector]
	public GUIStyle guiStyleTraderItemPrice;
	[HideInInspector]
	public GUIStyle guiStyleCenterScreenText;
	
	[HideInInspector]
	public Color HullColor;
	[HideInInspector]
	public Color ShieldsColor;
	[HideInInspector]
	public Color DisabledShieldsColor;
	
	[HideInInspector]
	public Texture2D HullGradient;
	[HideInInspector]
	public Texture2D ShieldGradient;
	[HideInInspector]
	public Texture2D DisabledGradient;
	[HideInInspector]
	public Texture2D EnemyRedGradient;
	[HideInInspector]
	public Texture2D ShipCrosshair;
	[HideInInspector]
	public Texture2D PilotingAim;
	
	[HideInInspector]
	public Texture2D ControlsTexture;
	[HideInInspector]
	public Texture2D BindingFile_NotSelected_Texture;
	[HideInInspector]
	public Texture2D BindingFile_Selected_Texture;
	
	public Texture2D[] ShipSelectionTextures;
	
	public GameObject[] AsteroidPrefabs;
	public GameObject[] PlanetPrefabs;
	
	public GameObject[] FoodPrefabs;
	public GameObject[] ArtifactPrefabs;
	public GameObject[] QuestItemVisualPrefabs;
	public GameObject[] ResearchMaterialsVisualPrefabs;
	public GameObject[] KeycardVisualPrefabs;
	
	public GameObject ExplosionPrefab;
	public GameObject TurretExplosionPrefab;
	public GameObject[] MegaTurretExplosionPrefabs;
	public GameObject ProxMinePrefab;
	public GameObject PlanetMinePrefab;
	public GameObject PlanetSandMinePrefab;
	public GameObject EnergySphereExplosionPrefab;
	public GameObject LightningExplosionPrefab;

	[HideInInspector]
	public GameObject GameOverCameraPrefab;
	[HideInInspector]
	public GameObject FreeCameraPrefab;

	public GameObject PiercingLaserPistolBoltPrefab;
	public GameObject PiercingLaserPistolBoltHit;
	public GameObject LaserPistolBoltPrefab;
	public GameObject LaserPistolBoltHit;
	public GameObject HeavyBeamPistolBoltPrefab;
	public GameObject HeavyBeamPistolBoltHit;
	public GameObject HeavyPistolBoltPrefab;
	public GameObject HeavyPistolBoltHit;
	public GameObject ShotgunPistolBoltPrefab;
	
	[HideInInspector]
	public string[] ClassNames;
	[HideInInspector]
	public string[] ClassDesc;
	[HideInInspector]
	public Texture2D[] ClassIcons;
	[HideInInspector]
	public Texture2D[] ClassCards;
	[HideInInspector]
	public Color[] ClassColors;
	
	[HideInInspector]
	public float LastTextStartTime;
	
	[HideInInspector]
	public AudioClip MenuSound_Back;
	[HideInInspector]
	public AudioClip MenuSound_Select;
	[HideInInspector]
	public AudioClip MenuSound_Forward;
	
	[HideInInspector]
	public Transform ServerObject;

	[HideInInspector]
	public GameObject[] Projectiles;
	
	[HideInInspector]
	public GameObject GraveyardPrefab;
	
	[HideInInspector]
	public GameObject AsteroidPrefab;
	[HideInInspector]
	public GameObject AsteroidFieldPrefab;

	[HideInInspector]
	public GameObject Supershield_ChargePS;
	[HideInInspector]
	public GameObject SpacebrakePS;
	
	[HideInInspector]
	public PLGameModeInfo[] AvailableGameModes;
	
	[HideInInspector]
	public Sprite[] ResearchMaterialTypeSprites;

	[HideInInspector]
	public GameObject InfectedMinePrefab;

	[HideInInspector]
	public GameObject InfectedMineSmallPrefab;
	
	public GameObject[] CargoVisualPrefabs;
	
	public string[] TrackerMissilePrefabNames;
	
	[HideInInspector]
	public string[] DronePrefabsNames;
	
	[HideInInspector]
	public RuntimeAnimatorController PawnAnimController;
	[HideInInspector]
	public Avatar PawnAvatar;

	[HideInInspector]
	public GUIStyle guiStyleVersionString;
	
	/// <summary>
	/// Per-class talent lists, filled on first request by TalentsForClass; the same List object is
	/// handed to every caller.
	/// </summary>
	private static Dictionary<int, List<ETalents>> cachedTalentsForClass = new Dictionary<int, List<ETalents>>();
	
	public GameObject[] ShipExplosions;
	
	public UILabel ShipNameLabel;

	[HideInInspector]
	public RenderTexture ShipNameRenderTexture;
	public Camera ShipNameRenderCamera;
	public UIPanel ShipNameRenderCamera_UIPanel;
	[HideInInspector]
	public PLFixedCamera FreeCamera;
	[HideInInspector]
	public string LastRenderedShipName = string.Empty;

	private float LastShipRenderTime;

	/// <summary>
	/// Starts at float.MinValue so the scanner camera stays off until the first
	/// RequestScannerCamera call.
	/// </summary>
	[HideInInspector]
	private float LastRequestScannerCameraTime = float.MinValue;

	[HideInInspector]
	public Material MainMenuSkyboxMaterial;

	public string[] PlayerShipNetworkPrefabNames;
	
	public Material[] SkyboxMats;
	public Color[] SkyboxColors;
	
	[HideInInspector]
	public GameObject ProximityMinePrefab;
	[HideInInspector]
	public GameObject ScrapPrefab;

	public Material SwarmSkybox;

	public string[] AuxSystemNames;
	

	/// <summary>
	/// Snapshot of the local role from the previous AIDataUpdate. A change in any flag, or
	/// cacheIsSet being false, throws away LoadedAIData so the branch for the new role fills it
	/// again.
	/// </summary>
	private bool cachedIsInGame;
	private bool cachedLocalPlayerCaptain;
	private bool cachedIsHost;

	/// <summary>
	/// EnterNewGame clears this flag to force that discard on the next frame, even when the three
	/// flags happen to match.
	/// </summary>
	private bool cacheIsSet;

	/// <summary>
	/// Time.time of the last AI autosave; because it starts at zero, the first save can happen once
	/// Time.time passes 30 seconds and data is loaded.
	/// </summary>
	private float LastAIAutoSave;
	
	
	/// <summary>
	/// Relative path of the bot AI file, used by the load, save, exists and delete helpers below.
	/// </summary>
	private string aiDataFileName = "stored.aidata";
	
	void Awake()
	{
		// Assigned before anything is instantiated below, so components created in this Awake can
		// already reach PLGlobal.Instance.
		Instance = this;
		LastTextStartTime = Time.realtimeSinceStartup;
		
		// These must be root objects for DontDestroyOnLoad to keep them; they persist across every
		// scene change from here on.
		DontDestroyOnLoad(StarmapRootObject);
		DontDestroyOnLoad(GalaxyRootObject);
		
		DontDestroyOnLoad(ScannerRootObject);
		
		// Three fixed game modes; only Highscore Run passes true as the last constructor argument.
		AvailableGameModes = new PLGameModeInfo[3];
		AvailableGameModes[0] = new PLGameModeInfo("Freeplay", null, false);
		AvailableGameModes[1] = new PLGameModeInfo("Highscore Run", null, true);
		AvailableGameModes[2] = new PLGameModeInfo("Custom", null, false);

		// The ship-name camera's parent hierarchy is kept across loads. The camera starts disabled
		// so it renders only when something turns it on.
		DontDestroyOnLoad(ShipNameRenderCamera.transform.parent);
		ShipNameRenderCamera.enabled = false;

		// Spawned once at the origin and kept for the session; FreeCameraPrefab must carry a
		// PLFixedCamera, or FreeCamera stays null.
		GameObject freeCamObj = Instantiate(FreeCameraPrefab, Vector3.zero, Quaternion.identity);
		DontDestroyOnLoad(freeCamObj);
		FreeCamera = freeCamObj.GetComponent<PLFixedCamera>();

		// Runs last, so if parsing throws, everything set up above has already been done.
		LoadGXFile();
	}
	
	/// <summary>
	/// Maps a settings index to a buffer length: 0 gives 100, 2 gives 400 and 3 gives 800. Index 1
	/// and any other value, negatives included, fall through to 250.
	/// </summary>
	public static int GetDSPBufferSizeFromIndex(int index)
	{
		int ret = 0;

		switch (index)
		{
			case 3:
				ret = 800;
				break;
			case 2:
				ret = 400;
				break;
			case 1:
			default:
				ret = 250;
				break;
			case 0:
				ret = 100;
				break;
		}

		return ret;
	}

	/// <summary>
	/// Returns grey times 0.8 only when both singletons exist and the QualityLevel option parses to
	/// 1 or less. Otherwise, including before options load, it returns black, which adds nothing.
	/// </summary>
	public static Color GetAmbientLightBoost()
	{
		//Boosting ambient light doesn't work with deferred render path
		if (Instance != null
		    && PLXMLOptionsIO.Instance != null
		    && PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("QualityLevel") <= 1) //No lighting improvements on lo and medium for performance
			return Color.gray * 0.8f;
		
		return Color.black;
	}

	/// <summary>
	/// Builds the recommended talent list for a class: sixteen shared talents first, then that
	/// class's own, in the order written. Class IDs outside 0 to 4 get only the shared sixteen. The
	/// list is cached per ID and the same instance is returned on every later call, so a caller
	/// that edits it changes the answer for everyone.
	/// </summary>
	public static List<ETalents> TalentsForClass (int inClassID)
	{
		if(cachedTalentsForClass.ContainsKey(inClassID)){
			return cachedTalentsForClass[inClassID];
		}

		List<ETalents> bestTalents = new List<ETalents>();
		
		//Generic talents, ordered by Tier #.  Tier 3 being earliest.
		bestTalents.Add(ETalents.HEALTH_BOOST);//3
		bestTalents.Add(ETalents.OXYGEN_TRAINING);//3
		bestTalents.Add(ETalents.PISTOL_DMG_BOOST);//3
		bestTalents.Add(ETalents.QUICK_RESPAWN);//3
		bestTalents.Add(ETalents.ADVANCED_OPERATOR);//4
		bestTalents.Add(ETalents.SENSOR_DISH_CERT);//4
		bestTalents.Add(ETalents.INC_STAMINA);//4
		bestTalents.Add(ETalents.INC_MAX_WEIGHT);//4
		bestTalents.Add(ETalents.INC_JETPACK);//4
		bestTalents.Add(ETalents.INC_TURRET_ZOOM);//4
		bestTalents.Add(ETalents.INC_HEALING_RATE);//4
		bestTalents.Add(ETalents.INC_ENEMY_ATRIUM_HEAL);//4
		bestTalents.Add(ETalents.INC_ALLOW_ENCUMBERED_SPRINT);//4
		bestTalents.Add(ETalents.ANTI_RAD_INJECTION);//4
		bestTalents.Add(ETalents.SCI_SCANNER_PICKUPS);//4
		bestTalents.Add(ETalents.SCI_SCANNER_RESEARCH_MAT);//5

		//Class specific talents
		switch (inClassID)
		{
			case 0://Captain
				bestTalents.Add(ETalents.CAP_CREW_SPEED_BOOST);//3
				bestTalents.Add(ETalents.CAP_SCAVENGER);//3
				bestTalents.Add(ETalents.CAP_TRAINING_BOOST);//4
				bestTalents.Add(ETalents.CAP_DIPLOMACY);
				bestTalents.Add(ETalents.CAP_INTIMIDATION);

				bestTalents.Add(ETalents.CAP_SCREEN_DEFENSE);
				bestTalents.Add(ETalents.CAP_SCREEN_SAFETY);
				break;
			case 1:
				bestTalents.Add(ETalents.PIL_SHIP_TURNING);//3
				bestTalents.Add(ETalents.PIL_SHIP_SPEED);//3
				bestTalents.Add(ETalents.PIL_REDUCE_SYS_DAMAGE);//4
				bestTalents.Add(ETalents.PIL_REDUCE_HULL_DAMAGE);//5
				bestTalents.Add(ETalents.PIL_KEEN_EYES);//5
				break;
			case 2:
				bestTalents.Add(ETalents.SCI_HEAL_NEARBY);//3
				bestTalents.Add(ETalents.SCI_SENSOR_BOOST);//3
				bestTalents.Add(ETalents.SCI_SENSOR_HIDE);//3
				bestTalents.Add(ETalents.SCI_FREQ_AMPLIFIER); //4
				bestTalents.Add(ETalents.SCI_RESEARCH_SPECIALTY); //4
				
				bestTalents.Add(ETalents.SCI_PROBE_COOLDOWN);
				bestTalents.Add(ETalents.SCI_PROBE_XP);
				break;
			case 3:
				bestTalents.Add(ETalents.WPNS_TURRET_BOOST);//3
				bestTalents.Add(ETalents.WPNS_MISSILE_EXPERT); //4
				bestTalents.Add(ETalents.WPNS_COOLING); //4
				bestTalents.Add(ETalents.WPNS_REDUCE_PAWN_DMG);
				bestTalents.Add(ETalents.WPNS_BOOST_CREW_TURRET_CHARGE);
				bestTalents.Add(ETalents.WPNS_BOOST_CREW_TURRET_DAMAGE);

				bestTalents.Add(ETalents.WPN_SCREEN_HACKER);
				
				bestTalents.Add(ETalents.WPN_AMMO_BOOST);
				
				break;
			case 4:
				bestTalents.Add(ETalents.ENG_COOLANT_MIX_CUSTOM);//3
				bestTalents.Add(ETalents.ENG_FIRE_REDUCTION);//3
				bestTalents.Add(ETalents.ENG_REPAIR_DRONES);//3
				bestTalents.Add(ETalents.ENG_WARP_CHARGE_BOOST); //4
				bestTalents.Add(ETalents.ENG_AUX_POWER_BOOST);
				bestTalents.Add(ETalents.ENG_SALVAGE);
				
				
				bestTalents.Add(ETalents.ENG_COREPOWERBOOST);
				bestTalents.Add(ETalents.ENG_CORECOOLINGBOOST);
				break;
		}

		// Stored only once the list is complete. The dictionary is static, so the cache outlives
		// any PLGlobal instance.
		cachedTalentsForClass[inClassID] = bestTalents;
		return bestTalents;
	}

	/// <summary>
	/// Loads gx into GeneralInfoXmlDocument and turns every top-level element named info into a
	/// GeneralInfo; elements with other names at that level are skipped.
	/// </summary>
	private void LoadGXFile()
	{
		GeneralInfoXmlDocument = new XmlDocument();
		// With no resolver, the loader does not fetch external DTDs or entities that the document
		// refers to.
		GeneralInfoXmlDocument.XmlResolver = null;
		
		// A loose gx.xml in the working directory takes precedence over the packaged resource.
		if(File.Exists(GeneralInfoFilename))
		{
			GeneralInfoXmlDocument.Load(GeneralInfoFilename);
		}
		else
		{
			// Fallback to the gx TextAsset from a Resources folder. One of the two sources must
			// exist, because the loop below reads DocumentElement.
			TextAsset t = (TextAsset)Resources.Load("gx");
			
			if(t != null)
			{
				// When the asset's text comes back empty, its raw bytes are decoded with the
				// platform default encoding and parsed instead.
				if(t.text != string.Empty)
				{
					GeneralInfoXmlDocument.LoadXml(t.text);
				}
				else
				{
					string str = Encoding.Default.GetString (t.bytes);
					GeneralInfoXmlDocument.LoadXml(str);
				}

			}
		}
		
		foreach(XmlNode node in GeneralInfoXmlDocument.DocumentElement.ChildNodes)
		{
			if(node.Name == "info")
			{
				CreateGeneralInfoFromXMLNode(node);
			}
		}

	}

	/// <summary>
	/// Returns the same size shifted right and down by inOffset pixels. For example, (10,20,100,30)
	/// with the default offset of 1 gives (11,21,100,30).
	/// </summary>
	public static Rect TextShadowRect(Rect inRect, int inOffset = 1)
	{
		return new Rect(inRect.x + inOffset, inRect.y + inOffset, inRect.width, inRect.height);
	}

	/// <summary>
	/// Turns a zero-based tag index into a letter: 0 gives 'A', 1 gives 'B' and 25 gives 'Z', while
	/// -1 becomes '*'. Other values are not range-checked, so 26 gives '['.
	/// </summary>
	public static char getTagChar(int tagID)
	{
		char c = (char)tagID;
		c += (char)65;

		if (tagID == -1)
		{
			c = '*';
		}
		
		return c;
	}
	/// <summary>
	/// Splits a 64-bit value into its low 32 bits (int0) and high 32 bits (int1), each read back as
	/// signed. For example, 0x0000000100000002 gives 2 and 1, and an all-ones half comes out as -1.
	/// </summary>
	public static void ulong_to_ints(ulong inUInt, out int int0, out int int1)
	{
		int0 = (int)(inUInt & 0xFFFFFFFF);
		int1 = (int)((inUInt >> 32) & 0xFFFFFFFF);
	}

	/// <summary>
	/// Inverse of ulong_to_ints. Each int is cast to uint first so it is not sign-extended; without
	/// that, int0 = -1 would set all 64 bits instead of only the low 32. For example, (2, 1) gives
	/// 0x0000000100000002.
	/// </summary>
	public static ulong ints_to_ulong(int int0, int int1)
	{
		return (uint)int0 | ((ulong)(uint)int1 << 32);
	}
	
	/// <summary>
	/// Builds one GeneralInfo from an info element. The name attribute becomes Name and a desc
	/// child becomes Desc. Each stat child adds a row with its name attribute on the Left and its
	/// text on the Right, in document order. A missing name attribute or desc child keeps the
	/// placeholder text.
	/// </summary>
	void CreateGeneralInfoFromXMLNode(XmlNode inNode)
	{
		string name = "no name";
		string desc = "no desc";
		
		XmlNode nameNode = inNode.Attributes.GetNamedItem("name");
		
		if(nameNode != null)
		{
			name = nameNode.Value;
		}
		
		GeneralInfo info = new GeneralInfo();
		
		foreach(XmlNode child in inNode.ChildNodes)
		{
			if(child.Name == "desc")
			{
				// Turns the two-character sequence backslash-n stored in the XML into real line
				// breaks; if there are several desc children, the last one wins.
				desc = child.InnerText.Replace("\\n", "\n");
			}
			else if(child.Name == "stat")
			{
				GeneralInfoStat stat = new GeneralInfoStat();
				string statName = "no name";
				
				XmlNode nameNode2 = child.Attributes.GetNamedItem("name");
				
				if(nameNode2 != null)
				{
					statName = nameNode2.Value;
				}
				
				stat.Left = statName;
				stat.Right = child.InnerText;
				
				info.MyStats.Add(stat);
			}
		}
		
		info.Name = name;
		info.Desc = desc;
		
		AllGeneralInfos.Add(info);
	}





	/// <summary>
	/// Maps a 0-to-1 value onto -15 to 15: 0.5 gives 0 and 0.75 gives 7.5. Mathf.Lerp clamps its
	/// alpha, so inputs outside 0 to 1 stop at the ends.
	/// </summary>
	public static float ScreenTiltAlphaToValue(float inAlpha)
	{
		return Mathf.Lerp(-15f, 15f, inAlpha);
	}

	
	
	Color RandomlyShuffledColor(Color inColor, int inSeed)
	{
		switch (inSeed % 6)
		{
		default:
		case 0:
			return inColor;
		case 1:
			return new Color (inColor.b, inColor.r, inColor.g);
		case 2:
			return new Color (inColor.r, inColor.b, inColor.g);
		case 3:
			return new Color (inColor.g, inColor.r, inColor.b);
		case 4:
			return new Color (inColor.b, inColor.g, inColor.r);
		case 5:
			return new Color (inColor.g, inColor.b, inColor.r);
		}
	}

	/// <summary>
	/// On exit, stops Photon's networking thread and then closes the connection.
	/// </summary>
	void OnApplicationQuit ()
	{
		PhotonNetwork.networkingPeer.StopThread();
		PhotonNetwork.networkingPeer.Disconnect();
	}

	/// <summary>
	/// Points Photon at the configured app ID and this build's version string, drops any live
	/// connection, and leaves the reconnect to WaitToConnect once the connection state settles. It
	/// dereferences Instance, PLNetworkManager.Instance and the options singleton without checks.
	/// </summary>
	public static void ConnectToPhotonUsingSavedRegion()
	{
		PhotonNetwork.networkingPeer.SetApp("YOUR_PHOTON_APP_ID", PLNetworkManager.Instance.VersionString);
		if (PhotonNetwork.connected)
		{
			PhotonNetwork.Disconnect();
		}
		Instance.StartCoroutine(Instance.WaitToConnect());
	}

	/// <summary>
	/// Quaternion.LookRotation cannot face a zero vector, so a zero direction returns identity
	/// instead.
	/// </summary>
	public static Quaternion SafeLookRotation(Vector3 lookDir)
	{
		if (lookDir != Vector3.zero)
		{
			return Quaternion.LookRotation(lookDir);
		}
		return Quaternion.identity;
	}

	/// <summary>
	/// Same guard for the two-argument form; a zero up vector also yields identity.
	/// </summary>
	public static Quaternion SafeLookRotation(Vector3 lookDir, Vector3 upDir)
	{
		if (lookDir != Vector3.zero && upDir != Vector3.zero)
		{
			return Quaternion.LookRotation(lookDir, upDir);
		}
		return Quaternion.identity;
	}

	IEnumerator WaitToConnect ()
	{
		// Polls once per second while a connect attempt (or the disconnect above) is still in
		// progress, because a new connect request cannot be issued until it ends.
		while (PhotonNetwork.connectionState == ConnectionState.Connecting || PhotonNetwork.connectionState == ConnectionState.Disconnecting)
		{
			yield return new WaitForSeconds(1.0f);
		}
		// The region code is read from the PhotonRegion option when the wait ends, not when the
		// coroutine started.
		PhotonNetwork.ConnectToRegion(PLRegionSelect.GetRegionCode(PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("PhotonRegion")), PLNetworkManager.Instance.VersionString);
	}

	/// <summary>
	/// Assigns only when the Image exists and holds a different sprite, so repeated calls with the
	/// same sprite do nothing.
	/// </summary>
	public static void SafeSetSprite(UnityEngine.UI.Image image, Sprite sprite)
	{
		if (image != null && image.sprite != sprite)
		{
			image.sprite = sprite;
		}
	}

	/// <summary>
	/// Calls SetActive only when the object exists and its own active flag differs; a null object
	/// is ignored.
	/// </summary>
	public static void SafeGameObjectSetActive(GameObject go, bool active)
	{
		if (go != null && go.activeSelf != active)
		{
			go.SetActive(active);
		}
	}

	/// <summary>
	/// Writes only a changed string to a non-null NGUI label, so per-frame callers passing the same
	/// text do not reassign it.
	/// </summary>
	public static void SafeLabelSetText(UILabel go, string text)
	{
		if (go != null && go.text != text)
		{
			go.text = text;
		}
	}

	/// <summary>
	/// Same check for the Unity UI Text overload.
	/// </summary>
	public static void SafeLabelSetText(UnityEngine.UI.Text go, string text)
	{
		if (go != null && go.text != text)
		{
			go.text = text;
		}
	}
	
	/// <summary>
	/// Called when entering a game. It forces AIDataUpdate to re-evaluate the role on its next run
	/// and starts watching for an early drop from the room.
	/// </summary>
	public void EnterNewGame()
	{
		cacheIsSet = false;
		StartCoroutine(CatchQuickDisconnect());
	}
	
	/// <summary>
	/// Two phases, each of up to three one-second waits. The first waits for this client to appear
	/// in the room as a non-master client; the second reports a lost connection if that stops being
	/// true. Example: joined at second 1, so phase one ends there; dropped at second 3, so phase
	/// two sees it on its second check and shows the message. A client never seen in the room
	/// during phase one gets the message at phase two's first check, about four seconds in.
	/// </summary>
	private IEnumerator CatchQuickDisconnect()
	{
		float timeWaited = 0;
		while (timeWaited < 3)
		{
			yield return new WaitForSeconds(1);
			
			timeWaited++;
			
			if (PhotonNetwork.isNonMasterClientInRoom)
			{
				break;
			}
		}
		
		timeWaited = 0;
		while (timeWaited < 3)
		{
			yield return new WaitForSeconds(1);
			
			timeWaited++;
			
			if (!PhotonNetwork.isNonMasterClientInRoom)
			{
				PLNetworkManager.Instance.AddErrorMsgMenu("Lost connection to host. This can be due to:\n-an incorrect password\n-host quit the game\n-you were kicked from the game", 1);
				break;
			}
		}
	}
	
	/// <summary>
	/// Decides each frame who holds the bot AI data. The captain loads it once the server has run
	/// for more than 8 seconds and then autosaves it. A host who is not captain gets a blank AIData
	/// after 2 seconds. Everyone else keeps LoadedAIData null. Any change in role or in-game state
	/// clears the data first, so the matching branch fills it again.
	/// </summary>
	void AIDataUpdate()
	{
		//Keep track of what situation we are in
		bool isInGame = PLServer.Instance != null
			&& PLNetworkManager.Instance.LocalPlayer != null
			&& PLNetworkManager.Instance.LocalPlayer.GetClassID() != -1
			&& PLNetworkManager.Instance.LocalPlayer.GetPlayerID() != -1;
		
		// Class 0 is the captain, matching the captain case of TalentsForClass.
		bool localPlayerCaptain = PLNetworkManager.Instance.LocalPlayer != null
			&& PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0;
		
		bool isHost = PhotonNetwork.isMasterClient;
		
		if (!cacheIsSet
		    || cachedLocalPlayerCaptain != localPlayerCaptain
		    || cachedIsHost != isHost
		    || cachedIsInGame != isInGame)
		{
			cacheIsSet = true;
			cachedIsHost = isHost;
			cachedLocalPlayerCaptain = localPlayerCaptain;
			cachedIsInGame = isInGame;
			// PLPlayer's cached AI data is cleared in the same step, so players stop reading the
			// discarded object.
			LoadedAIData = null;
			PLPlayer.ClearCachedAIData();
		}

		//Captains are the master of the ai data, saving and loading
		//Host is just taking captain's ai data.

		if (PLServer.Instance != null
		    && localPlayerCaptain
		    && PLServer.Instance.lifetime > 8.0f
		    && isInGame)
        {
			//Handle loading if captain
			if (LoadedAIData == null)
			{
				//Load in internal data
				LoadLatestAIDataFromFile();
			}
			else
			{
				// An autosave needs more than 30 seconds since the last save and more than 5 since
				// PLAIIO's last file load. Example: last save at 100 s and a load at 128 s; at 131
				// s the 5-second gap is not met, so the save waits until just after 133 s.
				if (Time.time - LastAIAutoSave > 30.0f
				    && Time.time - PLAIIO.LastAIFileLoadTime > 5.0f)
				{
					LastAIAutoSave = Time.time;
					//Save to stored ai file

					PLAIIO.WriteToAIFile(LoadedAIData, aiDataFileName);
				}
			}
        } else if (PLServer.Instance != null
			&& isHost //Master client
		    && !localPlayerCaptain
		    && PLServer.Instance.lifetime > 2.0f
		    && isInGame)
		{
			//Handle old captain
			if (LoadedAIData == null)
			{
				// LoadedAIData here is a blank AIData, not read from disk.
				LoadedAIData = new AIData();

				PLPlayer.ClearCachedAIData();
			}
		}

		// Built once, the first time any LoadedAIData exists, and never rebuilt. It has four
		// entries where index i holds the defaults for class i + 1, so index 0 is class 1 and the
		// captain has no entry.
		if (LoadedAIData != null && DefaultAIData == null)
		{
			DefaultAIData = new AIData();
			DefaultAIData.ClassData = new AIDataIndividual[4];
			
			for (int i = 0; i < DefaultAIData.ClassData.Length; i++)
			{
				DefaultAIData.ClassData[i] = new AIDataIndividual();
				
				int classID = i + 1;
				
				SetupClassDefaultData(ref DefaultAIData.ClassData[i], classID);
			}
		}

	}
	
	/// <summary>
	/// Removes the AI file if present and drops any data handed over from a main save. The next
	/// captain load in AIDataUpdate then finds neither source and falls back to defaults.
	/// </summary>
	public void DeleteAIFile()
	{
		if (File.Exists(aiDataFileName))
		{
			File.Delete(aiDataFileName);
		}

		LastLoadedFromMainSaveFileAIData = null;
	}
	
	public bool DoesAIFileExist()
	{
		return File.Exists(aiDataFileName);
	}
	
	/// <summary>
	/// Sources in order: data handed over from a main save (used once, then cleared), else the AI
	/// file on disk, else built-in defaults. Defaults also replace the result when it is null, has
	/// no class entries, or its first entry has no priorities.
	/// </summary>
	private void LoadLatestAIDataFromFile()
	{
		if (LastLoadedFromMainSaveFileAIData != null)
		{
			//This ai was loaded from save
			LoadedAIData = LastLoadedFromMainSaveFileAIData;
			LastLoadedFromMainSaveFileAIData = null;
			PLPlayer.ClearCachedAIData();
		}
		else
		{
			bool fileExists = true;
			
			if(File.Exists(aiDataFileName))
			{
				fileExists = true;
			}
			else
			{
				fileExists = false;
			}
			
			// When the file is missing, LoadedAIData keeps whatever it held, and the check below
			// decides whether defaults replace it.
			if(fileExists)
			{
				LoadedAIData = PLAIIO.ReadFromAIFile(aiDataFileName);
				
				PLPlayer.ClearCachedAIData();
			}
			
			if (LoadedAIData == null
			    || LoadedAIData.ClassData == null
			    || LoadedAIData.ClassData.Length == 0
			    || LoadedAIData.ClassData[0] == null
			    || LoadedAIData.ClassData[0].Priorities.Count == 0)
			{
				ResetLoadedAIDataToDefaults();
				
				PLPlayer.ClearCachedAIData();
			}
		}
	}
	
	/// <summary>
	/// Replaces LoadedAIData with a new object whose four class entries (classes 1 to 4 at indices
	/// 0 to 3) come from SetupClassDefaultData; the old object is dropped, not changed. This method
	/// does not clear PLPlayer's cache, so callers do that afterwards.
	/// </summary>
	public void ResetLoadedAIDataToDefaults()
	{
		LoadedAIData = null;
		
		LoadedAIData = new AIData ();
		LoadedAIData.ClassData = new AIDataIndividual[4];
		
		for (int i = 0; i < LoadedAIData.ClassData.Length; i++)
		{
			LoadedAIData.ClassData[i] = new AIDataIndividual();
			
			int classID = i + 1;
			
			SetupClassDefaultData(ref LoadedAIData.ClassData[i], classID);
		}
	}

	/// <summary>
	/// Writes a fixed default look into the appearance set for the bot's race and gender. Class 1
	/// uses the Sylvassi set with RaceID 1, class 2 the female set with RaceID 0, class 3 the male
	/// set with RaceID 0, and class 4 the robot set with RaceID 2. Each case fills slots 0 to 27
	/// with the values listed; any other classID leaves the data untouched.
	/// </summary>
	public void SetupAIAppearanceDataBasedOnClass(ref AIDataIndividual dataInv, int classID)
	{
		switch (classID)
		{
		case 1:
			dataInv.RaceID = 1;
			dataInv.Gender_IsMale = true;
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(0, 0, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(1, 0, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(2, 2, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(3, 0, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(4, 3, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(5, 2, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(6, 78, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(7, 210, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(8, 29, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(9, 112, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(10, 169, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(11, 172, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(12, 0, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(13, 0, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(14, 0, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(15, 2, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(16, 1, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(17, 0, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(18, 0, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(19, 0, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(20, 53, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(21, 123, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(22, 4, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(23, 192, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(24, 102, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(25, 66, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(26, 0, true);
			dataInv.CustomPawnAppearanceData_Sylvassi.SetData_IndexFirst(27, 4, true);
			break;
		case 2:
			dataInv.RaceID = 0;
			dataInv.Gender_IsMale = false;
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(0, 0, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(1, 0, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(2, 1, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(3, 0, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(4, 4, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(5, 1, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(6, 46, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(7, 1, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(8, 183, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(9, 86, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(10, 45, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(11, 62, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(12, 0, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(13, 1, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(14, 0, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(15, 0, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(16, 3, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(17, 0, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(18, 147, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(19, 55, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(20, 181, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(21, 178, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(22, 31, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(23, 40, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(24, 131, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(25, 9, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(26, 1, true);
			dataInv.CustomPawnAppearanceData_Female.SetData_IndexFirst(27, 8, true);
			break;
		case 3:
			dataInv.RaceID = 0;
			dataInv.Gender_IsMale = true;
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(0, 0, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(1, 0, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(2, 2, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(3, 0, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(4, 1, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(5, 0, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(6, 253, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(7, 3, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(8, 37, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(9, 159, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(10, 107, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(11, 10, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(12, 0, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(13, 3, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(14, 0, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(15, 6, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(16, 4, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(17, 0, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(18, 0, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(19, 0, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(20, 63, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(21, 136, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(22, 83, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(23, 138, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(24, 177, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(25, 64, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(26, 0, true);
			dataInv.CustomPawnAppearanceData_Male.SetData_IndexFirst(27, 1, true);
			break;
		case 4:
			dataInv.RaceID = 2;
			dataInv.Gender_IsMale = true;
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(0, 0, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(1, 0, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(2, 1, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(3, 0, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(4, 3, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(5, 2, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(6, 117, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(7, 143, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(8, 61, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(9, 203, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(10, 5, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(11, 216, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(12, 0, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(13, -1, true); //No: Class | No Class is last index
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(14, 0, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(15, 2, true); //No: Flashlight | Flashlight is second last index
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(16, 0, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(17, 0, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(18, 0, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(19, 0, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(20, 147, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(21, 64, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(22, 22, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(23, 255, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(24, 122, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(25, 0, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(26, 1, true);
			dataInv.CustomPawnAppearanceData_Robot.SetData_IndexFirst(27, 8, true);
			break;
		}
	}
	
	/// <summary>
	/// Fills a bot's default name, look and priority tree. A shared series of top-level priorities
	/// is appended first, in the order written, then a class-specific block. Several entries
	/// receive overrides or subpriorities after they have been added to their parent list, which
	/// relies on that list holding the same object as the local variable.
	/// </summary>
	public void SetupClassDefaultData(ref AIDataIndividual dataInv, int classID)
	{
		// Only classes 1 to 4 get a name; any other ID keeps the PlayerName already set.
		switch (classID)
		{
		case 1:
			dataInv.PlayerName = "PiBot";
			break;
		case 2:
			dataInv.PlayerName = "SciBot";
			break;
		case 3:
			dataInv.PlayerName = "WeapBot";
			break;
		case 4:
			dataInv.PlayerName = "EngBot";
			break;
		}
		
		SetupAIAppearanceDataBasedOnClass(ref dataInv, classID);


		AIPriority mainPriority;

		// First shared entry, with five overrides. The two captain's-belt overrides pass
		// class-dependent values that are one higher for class 4 than for the other classes.
		mainPriority = new AIPriority(AIPriorityType.E_MAIN, 0, 0);
		dataInv.Priorities.Add(mainPriority);
		{
			mainPriority.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 20, 0, false, 0));

			mainPriority.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 54, 0, false, 5));
			mainPriority.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 55, 4, false, 100));

			//When captain's belt is not mounted
			mainPriority.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 24, classID == 4 ? 4 : 3, false, 40)); //PutOnCaptainsBelt

			//Equip Belt
			mainPriority.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 24, classID == 4 ? 3 : 2, false, 20)); //PickUpCaptainsBelt
		}

		// Its type depends on the class: class 3 gets E_CLASS_MAIN and everyone else E_MAIN. Class
		// 3 is also the only class whose case below adds subpriorities to this header.
		AIPriority captainScreensHeader = new AIPriority(classID == 3 ? AIPriorityType.E_CLASS_MAIN : AIPriorityType.E_MAIN, 4, 2);
		dataInv.Priorities.Add(captainScreensHeader);
		{
			//When belt is equipped
			//CaptainAtScreen
			captainScreensHeader.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 20, 0, false, 0));
		}

		AIPriority toCaptainsScreen;
		toCaptainsScreen = new AIPriority(AIPriorityType.E_MAIN, 5, 1);
		dataInv.Priorities.Add(toCaptainsScreen);
		{
			//captain gave them orders to go at some screen
			toCaptainsScreen.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CAPTAINS_ORDER, 3, 3, false, 50));

			// Float metadata on the captain's-order entry, constructed with 3 and 1 and the label
			// Range (m).
			PLPriorityMetadata metaData = new PLPriorityMetadata_Float(3f, 1f, "Range (m)");
			toCaptainsScreen.Metadata.Add(metaData);
		}

		//Suppression Section
		{
			AIPriority supSect;
			// Top-level section with six overrides. The Raid and Alert overrides share id 25 and
			// differ only in their second and last arguments.
			supSect = new AIPriority(AIPriorityType.E_MAIN, 2, 0);
			dataInv.Priorities.Add(supSect);
			
			//Input Event
			supSect.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 52, 0, false, 50));
			
			//Bolt nearby
			supSect.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 50, 0, true, 50));
			
			//Enemy Visual
			supSect.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 51, 5, false, 50));
			
			//Enemy bolts nearby
			supSect.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 12, 4, false, 8));
			
			//Raid
			supSect.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 25, 3, false, 1));
			
			//Alert
			supSect.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 25, 2, false, 0));
		}

		AIPriority invisSup;
		// Repeats three of the suppression overrides, except that the input-event override passes
		// true as its fourth argument where the suppression section passes false.
		invisSup = new AIPriority(AIPriorityType.E_MAIN, 49, 0);
		dataInv.Priorities.Add(invisSup);
		{
			//Input Event
			invisSup.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 52, 0, true, 50));
			
			//Enemy Visual
			invisSup.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 51, 5, false, 50));

			//Enemy bolts nearby
			invisSup.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 12, 4, false, 8));
		}

		AIPriority heatSection;
		// Ends with two id-23 overrides whose second argument is again one higher for class 4.
		heatSection = new AIPriority(AIPriorityType.E_MAIN, 1, 0);
		dataInv.Priorities.Add(heatSection);
		{
			//When belt is equipped
			//CaptainAtScreen
			heatSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 20, 0, false, 0));

			//When captain's belt is not mounted
			heatSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 54, 5, false, 5));

			//Heat Criticality
			heatSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 23, classID == 4 ? 4 : 3, false, 2));

			heatSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 23, classID == 4 ? 3 : 2, false, 0));
		}

		AIPriority ventSection;
		ventSection = new AIPriority(AIPriorityType.E_MAIN, 11, 0);
		dataInv.Priorities.Add(ventSection);
		{
			//Location override
			ventSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 20, 0, false, 50));

			//Input Event
			ventSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 52, 0, false, 50));

			//Microchanges to be more desirable over suppression/attack
			ventSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 13, 3, true, 30)); //ventWarning at next state
			ventSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 13, 2, true, 55)); //ventWarning at current
			ventSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 13, 1, true, 80)); //ventWarning at back
		}

		AIPriority safetySect;
		safetySect = new AIPriority(AIPriorityType.E_MAIN, 58, 0);
		dataInv.Priorities.Add(safetySect);
		{
			//Raider nearby
			safetySect.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM 	, 57, 0, true, 50));
			
			//Enemy Visual
			safetySect.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 56, 3, false, 50));
		}

		AIPriority imminentDanger;
		// The three damage overrides (ids 17, 18 and 19) again give class 4 a value one higher
		// than the other classes.
		imminentDanger = new AIPriority(AIPriorityType.E_MAIN, 10, 0);
		dataInv.Priorities.Add(imminentDanger);
		{
			//Location override
			imminentDanger.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 20, 0, false, 50));
			
			//Visible Enemy
			imminentDanger.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 38, 0, false, 50));
			
			//Computer damaged
			imminentDanger.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 17, classID == 4 ? 4 : 3, true, 50));
			
			//Engines damaged
			imminentDanger.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 18, classID == 4 ? 3 : 2, true, 50));
			
			//WeaponSystemDamaged
			imminentDanger.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 19, classID == 4 ? 3 : 2, true, 50));
		}
		
		//Associated with 'get' section
		//On the way somewhere, allows ai to finish their task
		AIPriority ioSection;
		// Added to the list here, but it gains three subpriorities further down: getSection,
		// capNoSys and hostileNearby.
		ioSection = new AIPriority(AIPriorityType.E_MAIN, 6, 0);
		dataInv.Priorities.Add(ioSection);
		{
			//Input event
			ioSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 20, 3, false, 50));
			
			//getting Hostiles
			ioSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 58, 4, false, 50));
			
			//Raid has been detected
			ioSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 26, 0, true, 50));
			
			//CaptainGaveOrders
			ioSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CAPTAINS_ORDER, 5, 5, false, 50));
			// The second captain's-order override uses 5 for class 3 and 3 for every other class.
			ioSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CAPTAINS_ORDER, 6, classID == 3 ? 5 : 3, false, 50));
		}

		AIPriority extraMainSection;
		extraMainSection = new AIPriority(AIPriorityType.E_MAIN, 60, 3);
		dataInv.Priorities.Add(extraMainSection);
		{
			extraMainSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 60, 0, true, 0));
			extraMainSection.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 61, 0, true, 0));
		}

		//Contained within 'io' section
		{
			//Get section (Get and repair)
			AIPriority getSection;
			getSection = new AIPriority(AIPriorityType.E_MAIN, 12, 1);
			// getSection is attached to ioSection and gets no overrides or children of its own.
			ioSection.Subpriorities.Add(getSection);
			{
				{
					AIPriority capNoSys;
					capNoSys = new AIPriority(AIPriorityType.E_MAIN, 54, 0);
					// Added to ioSection, not to getSection, even though it sits inside
					// getSection's braces; hostileNearby below is placed the same way.
					ioSection.Subpriorities.Add(capNoSys);
					{
						capNoSys.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 51, 5, false, 50));
					}
				}

				//Here is where we want to investigate
				{
					AIPriority hostileNearby;
					hostileNearby = new AIPriority(AIPriorityType.E_MAIN, 57, 2);
					// Unlike most entries, hostileNearby gets its override before it is added.
					hostileNearby.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 20, 0, false, 0));
					ioSection.Subpriorities.Add(hostileNearby);
				}
			}
		}
		
		{
			AIPriority stuck;
			// Tweak-type entry with no overrides, shared by every class.
			stuck = new AIPriority(AIPriorityType.E_TWEAK, 8, 0);
			dataInv.Priorities.Add(stuck);
		}

		
		AIPriority capStat;
		capStat = new AIPriority(AIPriorityType.E_MAIN, 63, 3);
		dataInv.Priorities.Add(capStat);
		{
			//captainTired
			capStat.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 65, 0, true, 50));
			
			//capNoResponders
			capStat.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 66, 0, true, 50));
		}

		AIPriority escSys;
		escSys = new AIPriority(AIPriorityType.E_MAIN, 64, 0);
		dataInv.Priorities.Add(escSys);
		{					
			escSys.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 67, 4, false, 50));
		}

		// Class-specific additions; IDs other than 1 to 4 keep only the shared tree built above.
		switch (classID) {
		case 1:
			//Subpriority nestment captainAtScreen, captainsBelt
			{
				AIPriority capta;
				// Class 1 adds one class-main entry, and the seven blocks below hang their
				// priorities under it rather than directly under dataInv.
				capta = new AIPriority(AIPriorityType.E_CLASS_MAIN, 32, 0);
				dataInv.Priorities.Add(capta);
				{
					//Location override CTO
					capta.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 20, 0, false, 50));
					
					//Alert level low
					capta.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_ALERT_LEVEL, 2, 2, false, 50));

					capta.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 22, 4, true, 50));

					{
						//Heat levels are safe
						{
							AIPriority heatSafety;
							heatSafety = new AIPriority(AIPriorityType.E_CLASS_MAIN, 33, 1);
							capta.Subpriorities.Add(heatSafety);

							//-NoSuppression
							heatSafety.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 6, 0, false, 50));

							//-NoEvilness
							heatSafety.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 0, 0, false, 60));

							//-CaptainOrdered Idle mode, lets ai stay near captains screen
							heatSafety.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CAPTAINS_ORDER, 4, 4, false, 50));
							
							heatSafety.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 27, 3, false, 0));
						}

						//Heat levels are not safe & system is not on cooldown
						{
							AIPriority heatDanger;
							heatDanger = new AIPriority(AIPriorityType.E_CLASS_MAIN, 34, 0);
							capta.Subpriorities.Add(heatDanger);
							
							heatDanger.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 27, 2, false, 0));
						}

						//System On Cooldown Condition
						{
							AIPriority sysCooldown;
							sysCooldown = new AIPriority(AIPriorityType.E_CLASS_MAIN, 36, 0);
							capta.Subpriorities.Add(sysCooldown);
							
							//PrimaryCriticalityActive
							sysCooldown.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 30, 5, false, 50));
						}

						{
							AIPriority classSub28;
							classSub28 = new AIPriority(AIPriorityType.E_CLASS_MAIN, 28, 0);
							capta.Subpriorities.Add(classSub28);
							
							classSub28.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 27, 0, false, 0));
							classSub28.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 33, 3, false, 0));
						}

						//Investigate / Incident
						{
							AIPriority investigate;
							investigate = new AIPriority(AIPriorityType.E_CLASS_MAIN, 35, 0);
							capta.Subpriorities.Add(investigate);
							
							investigate.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CAPTAINS_ORDER, 2, 4, false, 50));
						}

						//Idle (mid-low prio)
						{
							AIPriority heatNotDangerousNotCaptOrder;
							heatNotDangerousNotCaptOrder = new AIPriority(AIPriorityType.E_CLASS_MAIN, 29, 2);
							capta.Subpriorities.Add(heatNotDangerousNotCaptOrder);
							
							heatNotDangerousNotCaptOrder.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 27, 0, false, 0));
							
							heatNotDangerousNotCaptOrder.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 10, 0, true, 50));
							
							heatNotDangerousNotCaptOrder.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 39, 2, false, 50));
						}

						{
							AIPriority classSub27;
							classSub27 = new AIPriority(AIPriorityType.E_CLASS_MAIN, 27, 0);
							capta.Subpriorities.Add(classSub27);
							
							classSub27.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 0, 0, true, 100));
							classSub27.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 38, 2, false, 50));
						}
					}
				}
			}

		break;
		case 2:
			//Script things
			{
				AIPriority scriptsThatOverrideNatural;
				
				// Built completely, including its three subpriorities, before being added at the
				// end of the block.
				scriptsThatOverrideNatural = new AIPriority(AIPriorityType.E_CLASS_MAIN, 3, 3);
				scriptsThatOverrideNatural.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 20, 0, false, 50));
				
				{
					{
						AIPriority idleB1;
						idleB1 = new AIPriority(AIPriorityType.E_CLASS_MAIN, 39, 2);
						idleB1.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CAPTAINS_ORDER, 4, 5, false, 50));
						scriptsThatOverrideNatural.Subpriorities.Add(idleB1);
					}
					
					{
						AIPriority warpRead;
						warpRead = new AIPriority(AIPriorityType.E_CLASS_MAIN, 62, 1);
						scriptsThatOverrideNatural.Subpriorities.Add(warpRead);
					}
					
					{
						AIPriority idleB2;
						idleB2 = new AIPriority(AIPriorityType.E_CLASS_MAIN, 38, 1);
						idleB2.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CAPTAINS_ORDER, 2, 5, false, 50));
						scriptsThatOverrideNatural.Subpriorities.Add(idleB2);
					}
				}
				
				dataInv.Priorities.Add(scriptsThatOverrideNatural);
			}
			
			//Dynamic triggers
			{
				AIPriority stuckInOldRoom;
				// Class-main entry with two custom overrides and one captain's-order override, set
				// before it is added.
				stuckInOldRoom = new AIPriority(AIPriorityType.E_CLASS_MAIN, 61, 0);
				stuckInOldRoom.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 62, 0, true, 50));
				stuckInOldRoom.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 64, 0, false, 50));
				stuckInOldRoom.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CAPTAINS_ORDER, 2, 3, false, 50));
				dataInv.Priorities.Add(stuckInOldRoom);
			}

			{
				//atlasStatusEquals
				AIPriority atlasStatusEquals;
				// Class 2 closes with five tweak entries (ids 20, 21, 18, 51 and 52); only the
				// id-51 entry carries an override.
				atlasStatusEquals = new AIPriority(AIPriorityType.E_TWEAK, 20, 2);
				dataInv.Priorities.Add(atlasStatusEquals);
			}
			
			{
				AIPriority atlasStatusIncrease;
				atlasStatusIncrease = new AIPriority(AIPriorityType.E_TWEAK, 21, 2);
				dataInv.Priorities.Add(atlasStatusIncrease);
			}
			
			{
				AIPriority torStatusChange;
				torStatusChange = new AIPriority(AIPriorityType.E_TWEAK, 18, 0);
				dataInv.Priorities.Add(torStatusChange);
			}
			
			{
				AIPriority commsDetected;
				commsDetected = new AIPriority(AIPriorityType.E_TWEAK, 51, 0);
				commsDetected.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 53, 2, false, 50));
				dataInv.Priorities.Add(commsDetected);
			}
			
			{
				AIPriority hailed;
				hailed = new AIPriority(AIPriorityType.E_TWEAK, 52, 1);
				
				dataInv.Priorities.Add(hailed);
			}
		break;
		case 3:
			//Solve the criticality
			{
				AIPriority priorities;
				priorities = new AIPriority(AIPriorityType.E_CLASS_MAIN, 40, 1);
				// Class 3 attaches five subpriorities to the shared captain-screens header; for
				// class 3 only, that header was created as E_CLASS_MAIN.
				captainScreensHeader.Subpriorities.Add(priorities);
			}

			//Need attention/postop
			{
				AIPriority priorities;
				priorities = new AIPriority(AIPriorityType.E_CLASS_MAIN, 41, 1);
				captainScreensHeader.Subpriorities.Add(priorities);
			}
			
			//Idle
			{
				AIPriority priorities;
				priorities = new AIPriority(AIPriorityType.E_CLASS_MAIN, 42, 1);
				captainScreensHeader.Subpriorities.Add(priorities);
			}
			
			//Idle 2
			{
				AIPriority priorities;
				priorities = new AIPriority(AIPriorityType.E_CLASS_MAIN, 43, 1);
				captainScreensHeader.Subpriorities.Add(priorities);
			}
			
			//Incidents
			{
				AIPriority priorities;
				priorities = new AIPriority(AIPriorityType.E_CLASS_MAIN, 44, 2);
				captainScreensHeader.Subpriorities.Add(priorities);
			}

			//Repair belt when busy
			{
				AIPriority repBel;
				// Class 3 also adds one class-main entry and one tweak entry directly to its
				// top-level list.
				repBel = new AIPriority(AIPriorityType.E_CLASS_MAIN, 22, 0);
				dataInv.Priorities.Add(repBel);
			}
			
			{
				AIPriority proactiveClever;
				proactiveClever = new AIPriority(AIPriorityType.E_TWEAK, 9, 2);
				dataInv.Priorities.Add(proactiveClever);
			}
		break;
		case 4:
			//Script things
			{
				AIPriority scriptsThatOverrideNatural;
				
				// Same type, id and first override as class 2's scripted block, plus the two
				// overrides marked by the trailing comments; its three subpriorities differ.
				scriptsThatOverrideNatural = new AIPriority(AIPriorityType.E_CLASS_MAIN, 3, 3);
				scriptsThatOverrideNatural.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 20, 0, false, 50));
				scriptsThatOverrideNatural.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 18, 1, true, 50)); //torStatChange
				scriptsThatOverrideNatural.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 19, 2, true, 50)); //atlasChange
				
				{
					{
						AIPriority scriptWorkAttention;
						scriptWorkAttention = new AIPriority(AIPriorityType.E_CLASS_MAIN, 30, 0);
						scriptWorkAttention.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 5, 0, false, 50));
						scriptWorkAttention.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 10, 0, false, 50));
						scriptWorkAttention.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 27, 3, true, 0));
						scriptsThatOverrideNatural.Subpriorities.Add(scriptWorkAttention);
					}

					//Certain safety procedures
					{
						AIPriority safetyProc;
						safetyProc = new AIPriority(AIPriorityType.E_CLASS_MAIN, 59, 0);
						safetyProc.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 59, 0, true, 50));
						safetyProc.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 20, 0, false, 50));
						safetyProc.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 10, 3, false, 50));
						scriptsThatOverrideNatural.Subpriorities.Add(safetyProc);
					}
					
					{
						AIPriority taskSuppression;
						taskSuppression = new AIPriority(AIPriorityType.E_CLASS_MAIN, 50, 2);
						scriptsThatOverrideNatural.Subpriorities.Add(taskSuppression);
					}
				}
				
				
				dataInv.Priorities.Add(scriptsThatOverrideNatural);
			}
			
			{
				AIPriority hostileRisk;
				
				// Class 4 then adds seven tweak entries (ids 14, 13, 45, 46, 47, 48 and 17)
				// directly to its top-level list.
				hostileRisk = new AIPriority(AIPriorityType.E_TWEAK, 14, 3);
				dataInv.Priorities.Add(hostileRisk);
			}
			
			{
				// Five of those tweaks (13, 45, 46, 47 and 48) each get their own Player Override
				// Time metadata object constructed with 15 and 1, so none of them share one
				// instance.
				AIPriority priorities;
				priorities = new AIPriority(AIPriorityType.E_TWEAK, 13, 3);
				dataInv.Priorities.Add(priorities);
				
				PLPriorityMetadata metaDataCaptWork;
				metaDataCaptWork = new PLPriorityMetadata_Float(15f, 1f, "Player Override Time");
				priorities.Metadata.Add(metaDataCaptWork);
			}
			
			{
				AIPriority priorities;
				priorities = new AIPriority(AIPriorityType.E_TWEAK, 45, 3);
				priorities.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 64, 1, false, 50));
				dataInv.Priorities.Add(priorities);
				
				PLPriorityMetadata metaDataCaptWork;
				metaDataCaptWork = new PLPriorityMetadata_Float(
					15f,
					1f,
					"Player Override Time"
				);
				priorities.Metadata.Add(metaDataCaptWork);
			}
			
			{
				AIPriority priorities;
				priorities = new AIPriority(AIPriorityType.E_TWEAK, 46, 3);
				priorities.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 64, 1, false, 50));
				dataInv.Priorities.Add(priorities);
				
				PLPriorityMetadata metaDataCaptWork;
				metaDataCaptWork = new PLPriorityMetadata_Float(15f, 1f, "Player Override Time");
				priorities.Metadata.Add(metaDataCaptWork);
			}
			
			{
				AIPriority priorities;
				priorities = new AIPriority(AIPriorityType.E_TWEAK, 47, 2);
				priorities.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 64, 1, false, 50));
				dataInv.Priorities.Add(priorities);
				
				PLPriorityMetadata metaDataCaptWork;
				metaDataCaptWork = new PLPriorityMetadata_Float(15f, 1f, "Player Override Time");
				priorities.Metadata.Add(metaDataCaptWork);
			}
			
			{
				AIPriority priorities;
				priorities = new AIPriority(AIPriorityType.E_TWEAK, 48, 2);
				priorities.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 64, 5, false, 50));
				priorities.Overrides.Add(new PLAIPriorityOverride(EPriorityOverrideType.E_CUSTOM, 63, 4, false, 50));
				dataInv.Priorities.Add(priorities);
				
				PLPriorityMetadata metaDataCaptWork;
				metaDataCaptWork = new PLPriorityMetadata_Float(15f, 1f, "Player Override Time");
				priorities.Metadata.Add(metaDataCaptWork);
			}
			
			{
				AIPriority coreFire;
				coreFire = new AIPriority(AIPriorityType.E_TWEAK, 17, 2);
				dataInv.Priorities.Add(coreFire);
			}
		break;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Reassigned every frame. With two live copies, Instance ends up pointing at whichever one
		// updated last.
		Instance = this;

		// Runs before the time-scale, scanner and version-check steps below, on every frame
		// whether or not a game is running.
		AIDataUpdate();
		
		// A slowdown lasts only while LastSlowdownFrame is this frame or the previous one, so
		// callers must set it every frame to hold it. Time.deltaTime is itself scaled by
		// timeScale, so the easing slows as time slows. At 60 fps and scale 1, the first step
		// toward 0.1 covers about 3.3 percent of the gap; at scale 0.1, each step back toward 1
		// covers about 0.17 percent.
		if (Time.frameCount - LastSlowdownFrame < 2)
		{
			Time.timeScale = Mathf.Lerp(Time.timeScale, 0.1f, Mathf.Clamp01(Time.deltaTime * 2));
		}
		else
		{
			Time.timeScale = Mathf.Lerp(Time.timeScale, 1.0f, Mathf.Clamp01(Time.deltaTime));
		}
		
		// The extra deltaTime keeps a caller that requests exactly once a second enabled: at a gap
		// of exactly 1.0 the test is still true, while a plain 1.0 limit would fail.
		if(Time.time - LastRequestScannerCameraTime < 1.0f + Time.deltaTime)
		{
			ScannerRootObjectCamera.enabled = true;
		}
		else
		{
			ScannerRootObjectCamera.enabled = false;
		}
		
		// Runs once, at least 2 seconds in, only on the main menu (no PLServer) and only after
		// options have been read from disk. If no CachedAIVersion option exists, it is filled from
		// the Version of the data loaded from the AI file, or set to 37 when there is no file. Any
		// cached value other than 37 opens PLAIDataVersionMenu and is then overwritten with 37, so
		// the warning shows once per mismatch.
		if(!AIVersionCheckCompleted && Time.time > 2.0f && PLServer.Instance == null && PLNetworkManager.Instance.MainMenu != null && PLXMLOptionsIO.Instance.HasLoadedFromFile)
		{
			//When the game is loaded, not loaded from a save 
			//Show an error if the version the stored ai is from is out of date
					
			AIVersionCheckCompleted = true;
			
			//If there is not an AIVersion cached
			//Find as fast as possible the ai version stored
			//And cache the ai version along with the save file
			if(!PLXMLOptionsIO.Instance.CurrentOptions.HasStringValue("CachedAIVersion"))
			{
				if(DoesAIFileExist())
				{
					// This load also leaves LoadedAIData filled on the menu and consumes any
					// pending LastLoadedFromMainSaveFileAIData.
					Instance.LoadLatestAIDataFromFile();
					
					if(Instance.LoadedAIData != null)
					{
						PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("CachedAIVersion", Instance.LoadedAIData.Version.ToString());
					}
					else
					{
						PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("CachedAIVersion", 37.ToString());
					}
				}
				else
				{
					PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("CachedAIVersion", 37.ToString());
				}
			}
			
			int cachedAIVersion = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("CachedAIVersion");
			
			if (cachedAIVersion != 37)
			{
				PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLAIDataVersionMenu());
				PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("CachedAIVersion", 37.ToString());
			}
		}
		
		// Blanks both info strings after more than ten frames without an accepted write. The clear
		// counts as a write, so SetBottomInfo is also rejected on this frame and the next.
		if (Time.frameCount - m_LastBottomInfoLabelStringSetTime > m_BottomInfoLabelStringSetMaxTimer)
		{
			m_LastBottomInfoLabelStringSetTime = Time.frameCount;
			m_BottomInfoLabelString = string.Empty;
			m_BottomInfoLabelStringTop = string.Empty;
		}

		// Starmap key: needs all four singletons and is ignored while chat typing is active. It
		// always shuts the tab menu before flipping the starmap, so either direction of the toggle
		// leaves the tab menu closed.
		if(PLInput.Instance != null
		   && PLNetworkManager.Instance != null
		   && PLTabMenu.Instance != null
		   && PLServer.Instance != null
		   && PLInput.Instance.GetButtonDown(PLInput.EInputActionName.view_starmap)
		   && !PLNetworkManager.Instance.IsTyping)
		{
			if (PLTabMenu.Instance.TabMenuActive)
			{
				PLTabMenu.Instance.TabMenuActive = false;
			}

			PLTabMenu.Instance.Starmap.IsActive = !PLTabMenu.Instance.Starmap.IsActive;
		}
	}
	
	/// <summary>
	/// Rejects NaN or infinite components. On failure it breaks into an attached debugger and logs
	/// the value before returning false. It does not check that the quaternion is normalised.
	/// </summary>
	public static bool IsQuaternionValid(Quaternion inQuat)
	{
		if(!float.IsNaN (inQuat.x)
		   && !float.IsNaN (inQuat.y)
		   && !float.IsNaN (inQuat.z)
		   && !float.IsNaN (inQuat.w)
		   && !float.IsInfinity (inQuat.x)
		   && !float.IsInfinity (inQuat.y)
		   && !float.IsInfinity (inQuat.z)
		   && !float.IsInfinity (inQuat.w))
		{
			return true;
		}
		
		Debug.DebugBreak();
		Debug.Log("Invalid Quaternion! - " + inQuat.ToString());
		
		return false;
	}

	/// <summary>
	/// True only for finite numbers; NaN and both infinities give false.
	/// </summary>
	public static bool IsFloatValid(float inFloat)
	{
		if(!float.IsNaN(inFloat) && !float.IsInfinity(inFloat))
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Checks world and local position and rotation; inTransform must not be null, and a bad
	/// rotation also triggers IsQuaternionValid's debug break.
	/// </summary>
	public static bool IsTransformValid (Transform inTransform)
	{
		return IsVector3Valid(inTransform.position) && IsVector3Valid(inTransform.localPosition) &&
		       IsQuaternionValid(inTransform.rotation) && IsQuaternionValid(inTransform.localRotation);
	}

	/// <summary>
	/// True only when all three components are finite.
	/// </summary>
	public static bool IsVector3Valid(Vector3 inVec3)
	{
		if (IsFloatValid(inVec3.x) && IsFloatValid(inVec3.y) && IsFloatValid(inVec3.z))
		{
			return true;
		}
		return false;
	}

	//Distance from a point to the infinite line through origin along direction
	public static float GetDistPointToLine(Vector3 origin, Vector3 direction, Vector3 point)
	{
		//Get vector between point and line origin
		Vector3 pointToLine = origin-point;
		
		//Remove components directly on our dir vector
		Vector3 relativePointToLine = pointToLine - Vector3.Dot(pointToLine, direction) * direction;
		// direction must be unit length for the projection above to remove exactly the along-line
		// part. Example: origin (0,0,0), direction (1,0,0) and point (3,4,0) give pointToLine
		// (-3,-4,0) and an along-line part (-3,0,0), leaving (0,-4,0) and a distance of 4.
		return relativePointToLine.magnitude;
	}

	/// <summary>
	/// Clamps the projection to the segment from vA to vB: t is the signed distance along the unit
	/// direction, so t ≤ 0 returns vA and t ≥ the segment length returns vB. Example: vA (0,0,0),
	/// vB (10,0,0) and point (4,3,0) give t = 4 and (4,0,0), while point (-2,1,0) gives vA. If vA
	/// equals vB, the direction normalises to zero, t is 0 and vA is returned.
	/// </summary>
	public static Vector3 ClosestPointOnLine(Vector3 vA, Vector3 vB, Vector3 vPoint)
	{
		Vector3 vVector1 = vPoint - vA;
		Vector3 vVector2 = (vB - vA).normalized;
		
		float d = Vector3.Distance(vA, vB);
		float t = Vector3.Dot(vVector2, vVector1);
		
		if (t <= 0)
			return vA;
		
		if (t >= d)
			return vB;
		
		Vector3 vVector3 = vVector2 * t;
		
		Vector3 vClosestPoint = vA + vVector3;
		
		return vClosestPoint;
	}

	//Direction from the point toward the closest spot on the line
	public static Vector3 GetDirPointToLine(Vector3 origin, Vector3 direction, Vector3 point)
	{
		//Get vector between point and line origin
		Vector3 pointToLine = origin-point;
		
		//Remove components directly on our dir vector
		Vector3 relativePointToLine = pointToLine - Vector3.Dot(pointToLine, direction) * direction;
		// Uses the same perpendicular part as GetDistPointToLine, so direction must be unit length
		// here too. A point on the line gives a zero vector, because normalising zero returns
		// zero.
		return -(relativePointToLine.normalized);
	}

	//Ignores the fact that closest door should be targeted (Or that we should care about exact position to begin with)
	public static bool LineOfSight (Vector3 a, Vector3 b, bool planetNetwork, bool throughDoors = false, float radius = 0.16f)
	{		
		// Builds the mask from fixed layer numbers. Planet mode checks layer 10 (1024), plus layer
		// 31 unless the current sector is a snow train; space mode checks layer 11 (2048). Layer
		// 15 (32768) is added unless throughDoors. Doors that block bolts are tested first against
		// their own colliders, and only when none is hit does the sphere cast run.
		int rayMask = 0;
		
		if (planetNetwork)
		{
			rayMask = 1<<10; //Only check against ground
			
			if (PLServer.GetCurrentSector() != null && PLServer.GetCurrentSector().VisualIndication != ESectorVisualIndication.SNOW_TRAIN)
			{
				rayMask = rayMask | 1<<31; //Check against building
			}
		}
		else
		{
			rayMask = 1<<11; //Check against space
		}
		
		if (!throughDoors)
		{
			rayMask = rayMask | 1<<15; //Check against doors
		}
		
		Vector3 targetDirection = b-a;		
		float dist = targetDirection.magnitude;
		
		Vector3 raycastDirection = targetDirection.normalized;
		
		Ray ray = new Ray(a, raycastDirection);
		
		Vector3 hitPoint;
		
		// getClosestDoor is false here, because any blocking door settles the answer, so the
		// search ends at the first hit.
		if (!throughDoors && GetHitDoor(ray, a, b, planetNetwork, dist, out hitPoint, false) != null)
		{
			return false;
		}
		
		return LineOfSight(ray, rayMask, dist, radius);
	}

	/// <summary>
	/// Scans PLDoor.AllDoors for doors that block bolts and sit on the side selected by
	/// planetNetwork, applying three tests in rising cost. First, the door centre must be nearer to
	/// ray.origin than the best so far. Second, the squared segment-to-centre distance must be
	/// under twice the largest dimension of the door collider's bounds. Third, an exact collider
	/// raycast up to dist must hit. A hit records the door, its centre distance and the hit point.
	/// With getClosestDoor true, later doors must be nearer by centre distance to replace it;
	/// otherwise the first hit returns. hitPoint stays zero when nothing is hit.
	/// </summary>
	public static PLDoor GetHitDoor (Ray ray, Vector3 a, Vector3 b, bool planetNetwork, float dist, out Vector3 hitPoint, bool getClosestDoor = true)
	{
		RaycastHit rayHit;
		float closestDist = dist;
		PLDoor hitDoor = null;
		
		hitPoint = Vector3.zero;
		
		foreach (PLDoor door in PLDoor.AllDoors)
		{
			// `!=` binds tighter than `^`, and `^` tighter than `&&`, so this reads
			// `(door.MyShipInfo != null) ^ planetNetwork`. With planetNetwork true it keeps only
			// doors without a ship; with it false it keeps only doors that have one.
			if (door != null && door.MyShipInfo != null ^ planetNetwork 
			    && 
			    door.ShouldBlockBolts()
			    && 
			    door.boxCollider != null 
			    && 
			    door.transform != null)
			{
				float doorDist = Vector3.Distance(ray.origin, door.transform.position);
				
				if (doorDist < closestDist)
				{
					float doorMaxDistFromBolt = ClosestSqDistBetweenSegmentAndPoint(a, b, door.transform.position);
					
					if (doorMaxDistFromBolt < Mathf.Max(new float[] { door.boxCollider.bounds.size.x, door.boxCollider.bounds.size.y, door.boxCollider.bounds.size.z }) * 2f)
					{
						if (door.boxCollider.Raycast(ray, out rayHit, dist))
						{
							hitDoor = door;
							closestDist = doorDist;
							hitPoint = rayHit.point;
							
							if (!getClosestDoor)
							{
								break;
							}
						}
					}
				}
			}
		}

		return hitDoor;
	}

	/// <summary>
	/// True when a sphere of the given radius swept along the ray for dist meets no collider in
	/// layerMask.
	/// </summary>
	public static bool LineOfSight (Ray ray, int layerMask, float dist, float radius = 0.16f)
	{
		return !Physics.SphereCast(ray, radius, dist, layerMask);//There is a wall in between
	}

	//Offset uses both left & top
	public Rect Offset(Rect l, Rect r)
	{
		// Moves r by l's position and keeps r's own size. For example, l at (100,50) and r
		// (10,20,30,40) give (110,70,30,40).
		return new Rect (
				l.x + r.x,
				l.y + r.y,
				r.width,
				r.height
			);
	}

	/// <summary>
	/// Component-wise interpolation with no clamping, so an alpha outside 0 to 1 extrapolates. For
	/// example, (0,0,10,10) to (10,10,30,30) at 0.5 gives (5,5,20,20).
	/// </summary>
	public static Rect RectLerp(Rect a, Rect b, float alpha)
	{
		return new Rect (
				a.x + (b.x - a.x) * alpha,
				a.y + (b.y - a.y) * alpha,
				a.width + (b.width - a.width) * alpha,
				a.height + (b.height - a.height) * alpha
			);
	}

	/// <summary>
	/// Scales 128 by 0.2 plus 0.0002 per pixel of the smaller screen side, capped at 1. A 1920x1080
	/// screen gives 128 × 0.416, about 53. The full 128 is reached once the smaller side is 4000
	/// pixels.
	/// </summary>
	public static float GetIconSizeScaled ()
	{
		return 128 * Mathf.Clamp01(0.2f + Mathf.Min(Screen.height, Screen.width) * 0.0002f);
	}

	/// <summary>
	/// Both the x and y insets use a fraction of the width, and each size shrinks by twice the
	/// fraction. Example: (0,0,100,50) with 0.1 gives (10,10,80,40).
	/// </summary>
	public static Rect ScaleRectDown(Rect inRect, float inDiffScale)
	{
		float currentScale = inDiffScale;
		float xAdjust = inRect.width * currentScale;
		return new Rect(
			inRect.x + xAdjust,
			inRect.y + xAdjust,
			inRect.width * (1f - currentScale * 2f),
			inRect.height * (1f - currentScale * 2f)
			);
	}

	/// <summary>
	/// Compares by reference identity, ignoring any Equals override. A null entry matches a null
	/// inObject, and value types are boxed separately for each comparison, so they never match.
	/// </summary>
	public static bool DoesListContainReference<T>(List<T> inList, T inObject)
	{
		foreach(T item in inList)
		{
			if (object.ReferenceEquals(item, inObject))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Exact, case-sensitive name match against the room list Photon currently holds; an empty list
	/// gives false.
	/// </summary>
	public static bool CheckIfRoomExists(string inName)
	{
		RoomInfo[] rms = PhotonNetwork.GetRoomList();
		
		foreach(RoomInfo rm in rms)
		{
			if(rm.name == inName)
			{
				return true;
			}
		}
		
		return false;
	}
	
	
	
	/// <summary>
	/// Hashes the UTF-8 bytes and writes each of the 16 bytes as two lowercase hex digits, giving a
	/// 32-character string.
	/// </summary>
	public static string GetMd5Hash(string input)
	{
		using (MD5 md5 = MD5.Create())
		{
			byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
		
			StringBuilder builder = new StringBuilder();
			
			for (int i = 0; i < data.Length; i++)
			{
				builder.Append(data[i].ToString("x2"));
			}
			
			return builder.ToString();
		}
	}

	/// <summary>
	/// A visited sector reads Visited and any other reads Discovered; inSectorInfo must not be
	/// null.
	/// </summary>
	public static string GetStatusTextForSector(PLSectorInfo inSectorInfo)
	{
		string text = "Discovered";
		
		if (inSectorInfo.Visited)
		{
			text = "Visited";
		}
		
		return text;
	}
	
	/// <summary>
	/// Inclusive tolerance: (2, 2.5, 0.5) has a gap of exactly 0.5 and counts as equal.
	/// </summary>
	public static bool FloatEquality(float a, float b, float minDiff)
	{
		float diff = Mathf.Abs(a - b);
		
		if (diff > minDiff)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Short labels; any ID outside 0 to 6 falls to the default and reads as faction 0.
	/// </summary>
	public static string GetShortFactionTextForFactionID(int factionID)
	{
		switch (factionID)
		{
		default:
		case 0:
			return "C.U.";
		case 1:
			return "A.O.G.";
		case 2:
			return "W.D.";
		case 3:
			return "F.B.";
		case 4:
			return "Inf";
		case 5:
			return "P.T.";
		case 6:
			return "N/A";
		}
	}
	
	/// <summary>
	/// Long names; faction 1 reads Neutral here, while the short and crew versions show A.O.G.
	/// </summary>
	public static string GetFactionTextForFactionID(int factionID)
	{
		switch (factionID)
		{
		default:
		case 0:
			return "Colonial Union";
		case 1:
			return "Neutral";
		case 2:
			return "W.D. Corp";
		case 3:
			return "Fluffy Biscuit Company";
		case 4:
			return "Infected";
		case 5:
			return "Polytechnic Federation";
		case 6:
			return "Unknown";
		}
	}

	/// <summary>
	/// Same as GetFactionTextForFactionID except that faction 1 shows the short A.O.G. label.
	/// </summary>
	public static string GetCrewFactionTextForFactionID (int factionID)
	{
		switch (factionID)
		{
			default:
			case 0:
				return "Colonial Union"; 
			case 1:
				return "A.O.G.";
			case 2:
				return "W.D. Corp";
			case 3:
				return "Fluffy Biscuit Company";
			case 4:
				return "Infected";
			case 5:
				return "Polytechnic Federation";
			case 6:
				return "Unknown";
		}
	}
	
	/// <summary>
	/// Looks up the faction through MySPI; both inSectorInfo and MySPI must be non-null.
	/// </summary>
	public static string GetFactionTextForSector(PLSectorInfo inSectorInfo)
	{
		return GetFactionTextForFactionID(inSectorInfo.MySPI.Faction);
	}
	
	/// <summary>
	/// Spawns a shield light only while inShip's shield is active and returns null otherwise,
	/// including for a null ship. The light is spawned at worldPos and then parented, which keeps
	/// that world position. Shield frequency mode 1 tints the first Light found in its hierarchy to
	/// (1, 0.6, 0); other modes keep the prefab's colour.
	/// </summary>
	public PLShieldEffectLight CreateShieldEffectLight(Vector3 worldPos, Transform parent, float intensity, PLShipInfoBase inShip)
	{
		if(inShip != null && inShip.ShieldIsActive)
		{
			GameObject lightGO = Instantiate(ShieldEffectLightPrefab, worldPos, Quaternion.identity);
			PLShieldEffectLight light = lightGO.GetComponent<PLShieldEffectLight>();
			
			light.transform.parent = parent;
			
			if(inShip.ShieldFreqMode == 1)
			{
				lightGO.GetComponentInChildren<Light>().color = new Color(1,0.6f,0);
			}
			
			return light;
		}
		
		return null;
	}

	/// <summary>
	/// Projects point onto the segment from lineStart to lineEnd, clamped to its ends. Example:
	/// segment (0,0,0) to (10,0,0) with point (12,5,0) gives a dot of 12, clamped to 10, so
	/// (10,0,0). For a segment shorter than 1e-6, the direction is left unnormalised and the clamp
	/// range shrinks to nearly zero, so the result is about lineStart.
	/// </summary>
	public static Vector3 ProjectPointLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
	{
		
		Vector3 rhs = point - lineStart;
		Vector3 vector2 = lineEnd - lineStart;
         
		float magnitude = vector2.magnitude;
		Vector3 lhs = vector2;
         
		if (magnitude > 1E-06f)
		{
			lhs = lhs / magnitude;
		}
         
		float num2 = Mathf.Clamp (Vector3.Dot (lhs, rhs), 0f, magnitude);
		return (lineStart + lhs * num2);
	}

	/// <summary>
	/// Returns the squared distance; in the example above, (10,0,0) to (12,5,0) gives 4 + 25 = 29.
	/// </summary>
	public static float ClosestSqDistBetweenSegmentAndPoint(Vector3 line1Start, Vector3 line1End, Vector3 point)
	{
		return Vector3.SqrMagnitude(ProjectPointLine(point, line1Start, line1End) - point);
	}

	/// <summary>
	/// Builds the capsule's axis from the centre offset and height, both scaled by localScale.x and
	/// laid along transform.up. Example: position (0,0,0), centre (0,1,0), height 2 and scale 1
	/// give an axis from (0,0,0) to (0,2,0). The capsule radius is not subtracted.
	/// </summary>
	public static float ClosestSqDistBetweenSegmentAndCharController(Vector3 line1Start, Vector3 line1End, CharacterController charController)
	{
		Vector3 charUse = charController.transform.position + charController.center * charController.transform.localScale.x;
		return ClosestSqDistBetweenTwoSegments(line1Start, line1End, charUse - charController.transform.up * charController.height * 0.5f * charController.transform.localScale.x, charUse + charController.transform.up * charController.height * 0.5f * charController.transform.localScale.x);
	}
	
	//Algorithm taken from -> http://geomalgorithms.com/a07-_distance.html
	public static float ClosestSqDistBetweenTwoSegments(Vector3 line1Start, Vector3 line1End, Vector3 line2Start, Vector3 line2End)
	{
		// Closest points are parametrised as sN/sD on the first segment (seg1DistNormal over
		// seg1DistNormalNew) and tN/tD on the second (seg2DistNorm over seg2DistNormNew). Each
		// numerator is clamped to its segment, and when the second one clamps, the first is
		// recomputed against that end. The result is the squared length of w0 + sc·segA − tc·segB.
		Vector3 segA = (line1End - line1Start); //S1
        Vector3 segB = (line2End - line2Start); //S2
		Vector3 w0 = line1Start - line2Start; //P0
		
		float dotAA = Vector3.Dot(segA, segA); //A
		float dotAB = Vector3.Dot(segA, segB); //B
		float algorithmC = Vector3.Dot(segB, segB); //C
		float dotAW = Vector3.Dot(segA, w0); //D
		float dotBW = Vector3.Dot(segB, w0); //E
		
		float denominator = dotAA * algorithmC - dotAB * dotAB; //D = A*C-B^2 (Can't be < 0)
		
		float seg1Dist;
		float seg1DistNormal;
		float seg1DistNormalNew = denominator;
		float seg2Dist;
		float seg2DistNorm;
		float seg2DistNormNew = denominator;
		
		// The parallel test compares against the absolute SMALL_NUM, so short segments always take
		// this branch. For example, two segments of length 0.1 give A = C = 0.01 and a denominator
		// of at most 0.0001.
		if (denominator < SMALL_NUM) {
			
			//Segments are almost parallel, use the start of the first segment
			seg1DistNormal = 0.0f;
			// In this branch sc is fixed at 0 and tc becomes E/C, which is the first segment's
			// start projected onto the second segment.
			seg1DistNormalNew = 1.0f;
			seg2DistNorm = dotBW;
			seg2DistNormNew = algorithmC;
		}
		else
		{
			// Unclamped numerators for both parameters over the shared denominator.
			seg1DistNormal = (dotAB * dotBW - algorithmC * dotAW);
			seg2DistNorm = (dotAA * dotBW - dotAB * dotAW);
			
			if (seg1DistNormal < 0.0f)
			{
				//Clamped to the start of the first segment
				seg1DistNormal = 0.0f;
				seg2DistNorm = dotBW;
				seg2DistNormNew = algorithmC;
			}
			else if (seg1DistNormal > seg1DistNormalNew)
			{
				//Clamped to the end of the first segment
				seg1DistNormal = seg1DistNormalNew;
				seg2DistNorm = dotBW + dotAB;
				seg2DistNormNew = algorithmC;
			}
		}
		
		if (seg2DistNorm < 0.0f)
		{
			//Clamped to the start of the second segment, recompute along the first
			seg2DistNorm = 0.0f;
			
			// −D/A is line2Start projected onto the first segment; these three branches clamp it
			// to 0, to 1, or keep it as −D over A.
			if (-dotAW < 0.0f)
				seg1DistNormal = 0.0f;
			else if (-dotAW > dotAA) //Out off the other side of path
				seg1DistNormal = seg1DistNormalNew;
			else
			{
				seg1DistNormal = -dotAW;
				seg1DistNormalNew = dotAA;
			}
		}
		else if (seg2DistNorm > seg2DistNormNew)
		{
			//Clamped to the end of the second segment, recompute along the first
			seg2DistNorm = seg2DistNormNew;
			
			if ((-dotAW + dotAB) < 0.0f)
				seg1DistNormal = 0.0f;
			else if ((-dotAW + dotAB) > dotAA) //Out off the other side of path
				seg1DistNormal = seg1DistNormalNew;
			else
			{
				seg1DistNormal = -dotAW + dotAB;
				seg1DistNormalNew = dotAA;
			}
		}
		
		// Numerators smaller than SMALL_NUM snap to parameter 0. This also avoids 0/0 when a
		// segment has zero length, since its numerator is then 0.
		seg1Dist = (Mathf.Abs(seg1DistNormal) < SMALL_NUM ? 0.0f : seg1DistNormal / seg1DistNormalNew);
		seg2Dist = (Mathf.Abs(seg2DistNorm) < SMALL_NUM ? 0.0f : seg2DistNorm / seg2DistNormNew);
		//dP = w0 + (sc * u) - (tc * v)
		
		return (w0 + (seg1Dist * segA) - (seg2Dist * segB)).sqrMagnitude;
    }

	/// <summary>
	/// Base 16, plus 8 per rank that the friendly scientist (class 2) holds in talent slot 14,
	/// counted only for the player ship while a server exists. Rank 3 gives 40.
	/// </summary>
	public static int GetShieldFreqPosAmt(bool isPlayerShip)
	{
		int amt = 16;

		if (isPlayerShip && PLServer.Instance != null)
		{
			//Take into account investments
			PLPlayer sci = PLServer.Instance.GetCachedFriendlyPlayerOfClass(2);

			if (sci != null)
			{
				amt += sci.Talents[14] * 8;//+4% per rank
			}
		}

		return amt;
	}

	/// <summary>
	/// Base 40, minus 5 per rank of the same slot, so rank 5 gives 15. Both methods ignore talents
	/// when no friendly scientist is cached.
	/// </summary>
	public static int GetShieldFreqNegAmt(bool isPlayerShip)
	{
		int amt = 40;

		if (isPlayerShip && PLServer.Instance != null)
		{
			//Take into account investments
			PLPlayer sci = PLServer.Instance.GetCachedFriendlyPlayerOfClass(2);

			if (sci != null)
			{
				amt -= sci.Talents[14] * 5;//-2.5% per rank
			}
		}

		return amt;
	}
	
	IEnumerator DisableShipNameRenderingSoon()
	{
		//We want to disable ship name rendering and camera, but it can not be synced with the end of this frame
		//It needs to at least be end of next frame
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		ShipNameRenderCamera.enabled = false;
		ShipNameRenderCamera_UIPanel.enabled = false;
		ShipNameRenderCamera.targetTexture = null;
	}
	
	/// <summary>
	/// Widening to long keeps the subtraction from overflowing, since int.MaxValue minus
	/// int.MinValue does not fit in an int. The limit is exclusive: times 1000 and 1600 with a
	/// limit of 600 are not within it.
	/// </summary>
	public static bool WithinTimeLimit(int inTimeA, int inTimeB, int inTimeLimit)
	{
        long longTimeA = inTimeA;
        long longTimeB = inTimeB;
        long fartherApart = (longTimeA - longTimeB);

        return Mathf.Abs(fartherApart) < inTimeLimit;
    }
	
	/// <summary>
	/// Component-wise product; for example, (1,2,3) and (4,5,6) give (4,10,18).
	/// </summary>
	public static Vector3 ScaleVectors(Vector3 a

	                                   , Vector3 b)
    {
	    return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }
	
	/// <summary>
	/// Cache keyed by each talent's integer value; entries are never removed, and callers share the
	/// cached TalentInfo objects.
	/// </summary>
	private static Dictionary<int, TalentInfo> CachedTalentInfos = new Dictionary<int, TalentInfo>();
	
	/// <summary>
	/// Builds and caches one TalentInfo per talent. Defaults are ClassID −1, MaxRank 3, six
	/// research-cost slots at 0 and 3 warps to research, and each case then sets its name,
	/// description and changes. ResearchCost indices match research material types 0 to 5 as used
	/// by IsTalentVisibleForResearch. Unknown talents return null and are not cached, so each such
	/// lookup runs the switch again.
	/// </summary>
	public static TalentInfo GetTalentInfoForTalentType(ETalents inTalent)
	{
		if (CachedTalentInfos.ContainsKey((int)inTalent))
		{
			return CachedTalentInfos[(int)inTalent];
		}
		
		TalentInfo info = new TalentInfo();
		info.ClassID = -1;
		info.TalentID = (int)inTalent;
		info.MaxRank = 3;
		info.ResearchCost = new int[6];
		info.WarpsToResearch = 3;
		
		switch (inTalent)
		{
		case ETalents.HEALTH_BOOST:
			info.Name = "Увеличение здоровья";
			info.Desc = "+ 20% к максимальному здоровью за ранг";
			info.MaxRank = 5;
			break;
		case ETalents.OXYGEN_TRAINING:
			info.Name = "Выживаемость без кислорода";
			info.Desc = "На 20% дольше без кислорода на ранг";
			info.MaxRank = 5;
			break;
		case ETalents.PISTOL_DMG_BOOST:
			info.Name = "Пистолетер";
			info.Desc = "Увеличивает урон от пистолета на 10% за ранг";
			info.MaxRank = 5;
			info.ClassID = -1;
			break;
		case ETalents.QUICK_RESPAWN:
			info.Name = "Измененное ДНК";
			info.Desc = "Уменьшает время респауна на 12% за ранг";
			info.MaxRank = 4;
			info.ClassID = -1;
			break;
		case ETalents.ADVANCED_OPERATOR:
			info.Name = "Расширенный оператор";
			info.Desc = "Позволяет использовать основную турель";
			info.MaxRank = 1;
			info.ClassID = -1;
			break;
		case ETalents.SENSOR_DISH_CERT:
			info.Name = "Сертификат использования зондов";
			info.Desc = "Позволяет использовать исследовательские зонды";
			info.MaxRank = 1;
			info.ClassID = -1;
			break;

		case ETalents.CAP_CREW_SPEED_BOOST:
			info.Name = "Тренировка скорости";
			info.Desc = "Увеличение скорости бега всего экипажа на 8% за ранг";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Captain;
			break;
		case ETalents.CAP_SCAVENGER:
			info.Name = "Мусорщик";
			info.Desc = "Увеличивает получаемые кредиты на 10% за ранг";
			info.MaxRank = 4;
			info.ClassID = (int)EClass.Captain;
			break;
		case ETalents.CAP_SHOP_DISCOUNTS:
			info.Name = "Веселый шоппинг";
			info.Desc = "Снижает цены в магазинах на 5% за ранг";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Captain;
			info.ResearchCost[0] = 2;
			info.ResearchCost[1] = 1;
			break;
			
		case ETalents.PIL_SHIP_SPEED:
			info.Name = "Школа пилотажа";
			info.Desc = "Увеличивает скорость корабля на 10% за ранг";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Pilot;
			break;
		case ETalents.PIL_SHIP_TURNING:
			info.Name = "Специальная подготовка управления";
			info.Desc = "Увеличивает скорость вращения корабля 10% за ранг";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Pilot;
			break;
			
		case ETalents.SCI_SENSOR_BOOST:
			info.Name = "Выравнивание сканера";
			info.Desc = "Повышает уровень обнаружения других кораблей на 15% за ранг";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Scientist;
			break;
		case ETalents.SCI_SENSOR_HIDE:
			info.Name = "Улучшенные алгоритмы щита";
			info.Desc = "Усложняет обнаружение вашего корабля 15% за ранг";
			info.MaxRank = 4;
			info.ClassID = (int)EClass.Scientist;
			break;
		case ETalents.SCI_HEAL_NEARBY:
			info.Name = "Бортовой медик";
			info.Desc = "Лечит ближайший персонал";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Scientist;
			break;
		case ETalents.SCI_FREQ_AMPLIFIER:
			info.Name = "Усиление частоты";
			info.Desc = "Увеличивает положительный эффект настройки щитов";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Scientist;
			break;
		case ETalents.SCI_PROBE_XP:
			info.Name = "Специализация зондов: количество опыта";
			info.Desc = "Увеличенный шанс получить дополнительный опыт при проведении исследования зондами (10% за ранг)";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Scientist;
			info.ResearchCost[3] = 2;
			info.ResearchCost[4] = 2;
			break;
		case ETalents.SCI_PROBE_COOLDOWN:
			info.Name = "Специализация зондов: Охлаждение";
			info.Desc = "Уменьшение времени перезарядки при стрельбе зондами (-10% за ранг)";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Scientist;
			info.ResearchCost[3] = 3;
			info.ResearchCost[4] = 1;
			break;
			
		case ETalents.ENG_FIRE_REDUCTION:
			info.Name = "Нано-противопожарная безопасность";
			info.Desc = "Замедляет распространение и рост пожаров";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Engineer;
			break;
		case ETalents.ENG_REPAIR_DRONES:
			info.Name = "Модуль автопочинки";
			info.Desc = "Постепенная автопочинка внутренних систем корабля";
			info.MaxRank = 4;
			info.ClassID = (int)EClass.Engineer;
			break;
		case ETalents.ENG_COOLANT_MIX_CUSTOM:
			info.Name = "Улучшенный охладитель";
			info.Desc = "Снижает затраты охлаждающей жидкости на 15% за ранг";
			info.MaxRank = 4;
			info.ClassID = (int)EClass.Engineer;
			break;
			
		case ETalents.WPNS_TURRET_BOOST:
			info.Name = "Скорость зарядки турелей";
			info.Desc = "Увеличивает скорость заряда турелей";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Weapons;
			break;
		case ETalents.WPNS_MISSILE_EXPERT:
			info.Name = "Эксперт по ракетам";
			info.Desc = "Увеличивает скорость наводки ракет на 25% за ранг";
			info.MaxRank = 4;
			info.ClassID = (int)EClass.Weapons;
			break;
		case ETalents.WPNS_RANGE_BOOST:
			info.Name = "Дальность турелей";
			info.Desc = "Увеличивает дальность турелей на 10% за ранг";
			info.MaxRank = 4;
			info.ClassID = (int)EClass.Weapons;
			break;

		case ETalents.INC_JETPACK:
			info.Name = "Улучшенное топливо джетпака";
			info.Desc = "Увеличивает скорость перезарядки вашего реактивного ранца на 25% за ранг";
			info.MaxRank = 4;
			info.ClassID = -1;
			info.ResearchCost[0] = 1;
			info.WarpsToResearch = 2;
			break;
		case ETalents.INC_MAX_WEIGHT:
			info.Name = "Увеличение силы";
			info.Desc = "Увеличивает грузоподъемность на 10 за ранг";
			info.MaxRank = 4;
			info.ClassID = -1;
			break;
		case ETalents.INC_STAMINA:
			info.Name = "Усиление выносливости";
			info.Desc = "Повышает выносливость на 20% за ранг";
			info.MaxRank = 4;
			info.ClassID = -1;
			info.ResearchCost[1] = 2;
			info.ResearchCost[2] = 1;
			info.WarpsToResearch = 3;
			break;
		case ETalents.WPNS_REDUCE_PAWN_DMG:
			info.Name = "Бронированная кожа";
			info.Desc = "Понижает входящий урон по телу на 10% за ранг";
			info.MaxRank = 4;
			info.ClassID = (int)EClass.Weapons;
			info.ResearchCost[0] = 1;
			info.WarpsToResearch = 2;
			break;
		case ETalents.CAP_TRAINING_BOOST:
			info.Name = "Расширенная тренировка";
			info.Desc = "Все члены экипажа (кроме капитана) получают дополнительный талант";
			info.MaxRank = 1;
			info.ClassID = (int)EClass.Captain;
			info.ResearchCost[3] = 1;
			info.ResearchCost[4] = 1;
			info.WarpsToResearch = 3;
			break;
		case ETalents.SCI_RESEARCH_SPECIALTY:
			info.Name = "Специальность исследования";
			info.Desc = "Сокращает прыжки, необходимые для исследования талантов на 1";
			info.MaxRank = 1;
			info.ClassID = (int)EClass.Scientist;
			info.ResearchCost[3] = 3;
			info.ResearchCost[5] = 1;
			info.WarpsToResearch = 3;
			break;
		case ETalents.WPNS_COOLING:
			info.Name = "Охлаждение оружия";
			info.Desc = "Все пистолеты будут остывать на 20% быстрее за ранг";
			info.MaxRank = 4;
			info.ClassID = (int)EClass.Weapons;
			info.ResearchCost[0] = 2;
			info.ResearchCost[2] = 1;
			info.ResearchCost[4] = 2;
			info.WarpsToResearch = 4;
			break;
		case ETalents.ENG_WARP_CHARGE_BOOST:
			info.Name = "Ускорение зарядки прыжка";
			info.Desc = "Увеличивает скорость зарядки прыжка на 20% за ранг";
			info.MaxRank = 3;
			info.ClassID = (int)EClass.Engineer;
			info.ResearchCost[2] = 1;
			info.ResearchCost[4] = 1;
			info.WarpsToResearch = 3;
			break;
		case ETalents.INC_TURRET_ZOOM:
			info.Name = "Турельный зум";
			info.Desc = "Увеличивает зум турелей на 15% за ранг";
			info.MaxRank = 3;
			info.ClassID = -1;
			info.ResearchCost[3] = 1;
			info.WarpsToResearch = 2;
			break;
		case ETalents.INC_HEALING_RATE:
			info.Name = "Улучшение исцеления атриума";
			info.Desc = "Увеличивает скорость исцеления в атриумах на 40% за ранг";
			info.MaxRank = 3;
			info.ClassID = -1;
			info.ResearchCost[0] = 3;
			info.WarpsToResearch = 3;
			break;
		case ETalents.INC_ENEMY_ATRIUM_HEAL:
			info.Name = "Скрытый ДНК";
			info.Desc = "Заставляет вражеские атриумы излечивать вас";
			info.MaxRank = 1;
			info.ClassID = -1;
			info.ResearchCost[0] = 1;
			info.ResearchCost[4] = 2;
			info.ResearchCost[5] = 2;
			info.WarpsToResearch = 5;
			break;
		case ETalents.SCI_SCANNER_RESEARCH_MAT:
			info.Name = "Улучшение сканера: Научные материалы";
			info.Desc = "Позволяет сканеру обнаруживать исследовательские материалы";
			info.MaxRank = 1;
			info.ClassID = -1;
			info.ResearchCost[3] = 3;
			info.ResearchCost[4] = 1;
			info.WarpsToResearch = 4;
			break;
		case ETalents.SCI_SCANNER_PICKUPS:
			info.Name = "Улучшение сканера: Предметы";
			info.Desc = "Позволяет сканеру обнаруживать предметы";
			info.MaxRank = 1;
			info.ClassID = -1;
			info.ResearchCost[3] = 1;
			info.WarpsToResearch = 2;
			break;
		case ETalents.PIL_REDUCE_HULL_DAMAGE:
			info.Name = "Скорость реакции";
			info.Desc = "Снижает поступление урона по кораблю на 5% за ранг";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Pilot;
			info.ResearchCost[1] = 2;
			info.ResearchCost[3] = 2;
			info.WarpsToResearch = 5;
			break;
		case ETalents.PIL_REDUCE_SYS_DAMAGE:
			info.Name = "Снижение ущерба";
			info.Desc = "Снижает уровень входящего урона по внутренним системам на 5% за ранг";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Pilot;
			info.ResearchCost[1] = 2;
			info.ResearchCost[5] = 2;
			info.WarpsToResearch = 5;
			break;
		case ETalents.INC_ALLOW_ENCUMBERED_SPRINT:
			info.Name = "Спринт с перегрузом";
			info.Desc = "Позволяет использовать спринт при перегрузке";
			info.MaxRank = 1;
			info.ClassID = -1;
			info.ResearchCost[1] = 1;
			info.WarpsToResearch = 2;
			break;
		case ETalents.WPNS_BOOST_CREW_TURRET_DAMAGE:
			info.Name = "Увеличение урона турелей";
			info.Desc = "Все турели будут наносить на 4% больше урона за ранг";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Weapons;
			info.ResearchCost[1] = 3;
			info.ResearchCost[5] = 2;
			info.WarpsToResearch = 5;
			break;
		case ETalents.WPNS_BOOST_CREW_TURRET_CHARGE:
			info.Name = "Модернизированные каналы турелей";
			info.Desc = "Все турели будут заряжаться на 4% быстрее за ранг";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Weapons;
			info.ResearchCost[2] = 3;
			info.ResearchCost[4] = 2;
			info.WarpsToResearch = 5;
			break;
		case ETalents.PIL_KEEN_EYES:
			info.Name = "Глазной имплантант";
			info.Desc = "Пользовательский интерфейс пилотирования предоставляет дополнительную информацию";
			info.MaxRank = 1;
			info.ClassID = (int)EClass.Pilot;
			info.ResearchCost[3] = 2;
			info.ResearchCost[4] = 1;
			info.WarpsToResearch = 3;
			break;
		case ETalents.ANTI_RAD_INJECTION:
			info.Name = "Антирадиационная инъекция";
			info.Desc = "Радиационный урон на 8% меньше за ранг";
			info.MaxRank = 5;
			info.ClassID = -1;
			info.ResearchCost[1] = 3;
			info.ResearchCost[3] = 1;
			info.WarpsToResearch = 2;
			break;
		case ETalents.ENG_AUX_POWER_BOOST:
			info.Name = "Вспомогательная мощность";
			info.Desc = "Aux-системы генерируют на 40% больше мощности за ранг";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Engineer;
			info.ResearchCost[0] = 3;
			info.ResearchCost[4] = 2;
			info.WarpsToResearch = 4;
			break;
		case ETalents.CAP_DIPLOMACY:
			info.Name = "Дипломатия";
			info.Desc = "Дипломатические действия на 5% превышают шансы на успех";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Captain;
			break;
		case ETalents.CAP_INTIMIDATION:
			info.Name = "Устрашение";
			info.Desc = "Действия по запугиванию на 5% превышают шансы на успех";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Captain;
			break;
		case ETalents.ENG_SALVAGE:
			info.Name = "Экстракционная подготовка";
			info.Desc = "Увеличивает шанс успешного извлечения на 2% за ранг (Экстрактинг)";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Engineer;
			break;
		case ETalents.ENG_COREPOWERBOOST:
			info.Name = "Калибровка реактора";
			info.Desc = "Увеличивает мощность основного реактора на 2% за ранг";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Engineer;
			info.ResearchCost[0] = 2;
			info.ResearchCost[2] = 2;
			info.WarpsToResearch = 2;
			break;
		case ETalents.ENG_CORECOOLINGBOOST:
			info.Name = "Специалист по охлаждению реакторов";
			info.Desc = "Снижает нагрев основного реактора на 2% за ранг";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Engineer;
			info.ResearchCost[1] = 2;
			info.ResearchCost[3] = 2;
			info.WarpsToResearch = 2;
			break;
		case ETalents.CAP_SCREEN_DEFENSE:
			info.Name = "Защитные меры экрана";
			info.Desc = "Замедляет захват ваших экранов врагами на 5% за ранг";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Captain;
			info.ResearchCost[0] = 3;
			info.WarpsToResearch = 3;
			break;
		case ETalents.WPN_SCREEN_HACKER:
			info.Name = "Экранный хакер";
			info.Desc = "Ускоряет захват экранов противника на 5% за ранг";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Weapons;
			info.ResearchCost[4] = 2;
			info.WarpsToResearch = 3;
			break;
		case ETalents.WPN_AMMO_BOOST:
			info.Name = "Перезарядка";
			info.Desc = "Небольшая вероятность получить боеприпасы каждый выстрел";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Weapons;
			info.ResearchCost[5] = 1;
			info.WarpsToResearch = 2;
			break;
		case ETalents.CAP_SCREEN_SAFETY:
			info.Name = "Системы безопасности экрана";
			info.Desc = "Снижает вероятность взрыва экранов корабля в битве";
			info.MaxRank = 5;
			info.ClassID = (int)EClass.Captain;
			info.ResearchCost[5] = 2;
			info.WarpsToResearch = 2;
			break;
		default:
			return null;
		}

		// Reached only for talents the switch knows, because the default case returns before this
		// line.
		CachedTalentInfos [(int)inTalent] = info;
		
		return info;
	}
	
	//Order by color for priority rendered last on top
	//Everything else, blue, yellow, green, purple, red
	public static Color GetResearchMaterialColor(int researchMatTypeID)
	{
		// Maps material types 0 to 5 to white, blue, yellow, green, magenta and red; any other ID
		// gets white, like type 0.
		switch (researchMatTypeID)
		{
		default:
		case 0:
			return Color.white;
		case 1:
			return Color.blue;
		case 2:
			return Color.yellow;
		case 3:
			return Color.green;
		case 4:
			return Color.magenta;
		case 5:
			return Color.red;
		}
	}
	
	//Whether or not we can afford to show the talent to research UI element.
	public static bool IsTalentVisibleForResearch(ETalents inTalent)
	{
		//Show research talent chance box if
		//1. We don't already have the talent
		//2. We don't already know we will research the talent
		//3. We are able to progress from other options to research this talent
		if (PLServer.Instance != null && !PLServer.Instance.IsTalentUnlocked(inTalent) && PLServer.Instance.TalentToResearch == ETalents.MAX)
		{
			// Reached only with a server, the talent not yet unlocked and no talent already
			// queued, which is signalled by TalentToResearch equal to ETalents.MAX.
			TalentInfo info = GetTalentInfoForTalentType(inTalent);
			
			if (info != null)
			{
				// Held materials count only up to each type's cost, so a surplus of one type
				// cannot make up for another. Example: costs [2,1,0,0,0,0] and materials [1,5,…]
				// give min(2,1) + min(1,5) = 2 of 3, about 0.67, so the talent is shown. A talent
				// whose costs are all zero gives 0/0, which is NaN, and NaN > 0.5 is false, so it
				// is never shown.
				int numToUnlockTalent = 0;
				int numResearchMatsInCurrency = 0;
				
				//Count the differences in each type of resource
				for (int i = 0; i < 6; i++)
				{
					if (info.ResearchCost[i] > 0)
					{
						numToUnlockTalent += info.ResearchCost[i];
						numResearchMatsInCurrency += Mathf.Min(info.ResearchCost[i], PLServer.Instance.ResearchMaterials[i]);
					}
				}
				
				//Express the materials we have as a percentage of the cost
				float percent = numResearchMatsInCurrency / (float)numToUnlockTalent;

				//Only draw if we can afford more than half of the talent
				return percent > 0.5f;
			}
			
			return false;
		}
		
		return false;
	}
	
	/// <summary>
	/// Adds random jitter of up to ±0.005 before scaling by 73.51, which becomes about ±0.37 after
	/// scaling, so the last printed digit can change between calls.
	/// </summary>
	public static string GetTempStringFromTemp(float temp)
	{
		temp = ((temp + UnityEngine.Random.Range(-0.005f,0.005f)) * 73.51f);
		return FormatTempString(temp);
	}
	
	/// <summary>
	/// Option 0, or any unknown value, prints the scaled number as is; options 1 and 2 treat it as
	/// Fahrenheit and convert it to Celsius and Kelvin. Example: 73.51 prints 74, 23 and 296. It
	/// dereferences the options singleton without a check.
	/// </summary>
	static string FormatTempString(float temp)
	{
		switch (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("TempUnits"))
		{
		default:
		case 0:
			return (temp).ToString("0");
			
		case 1:
			return ((temp - 32f) * 0.555555f).ToString("0");
			
		case 2:
			return ((temp - 32f) * 0.555555f + 273.15f).ToString("0");
		}
	}

	/// <summary>
	/// Turns the body toward targetRot using torque built from dot products. Yaw compares the
	/// target forward with the body's right, pitch compares it with the body's up, and roll
	/// compares the body's right with the target up. Example: a target facing the body's right
	/// gives yawA = 1 and a positive torque about up, turning forward toward right. The yaw and
	/// pitch terms are both zero when the target faces straight behind. Returns the torque before
	/// ForceScale, or zero for a null body.
	/// </summary>
	public static Vector3 RotateRigidbodyWithTorque(Rigidbody inRigidbody, Quaternion targetRot, float ForceScale)
	{
		if(inRigidbody != null)
		{
			Vector3 myRotF = targetRot * Vector3.forward;
			Vector3 myRotU = targetRot * Vector3.up;
			
			myRotF.Normalize();
			myRotU.Normalize();
			
			float yawA = Vector3.Dot(myRotF, inRigidbody.transform.right);
			float pitchA = Vector3.Dot(myRotF, inRigidbody.transform.up);
			float rollA = Vector3.Dot(inRigidbody.transform.right, myRotU);
			
			Vector3 torqueInput = inRigidbody.transform.up * yawA + inRigidbody.transform.right * -pitchA + inRigidbody.transform.forward * -rollA;
			
			inRigidbody.AddTorque(torqueInput * ForceScale);
			
			return torqueInput;
		}
		
		return Vector3.zero;
	}
	
	/// <summary>
	/// Treats firing as a quadratic in squared flight time and picks the smaller non-negative root.
	/// Returns zero when no usable root exists, and otherwise returns difference divided by vel
	/// times t. Example: start (10,0,0), end (0,0,0) and vel 5 give coeffA 400 and coeffC −100, so
	/// t4 = 2, and the result is (20,0,0)/20 = (1,0,0).
	/// </summary>
	public static Vector3 CalculateFiringSolution(Vector3 start, Vector3 end, float vel)
	{
		Vector3 difference = start - end;
         
		float coeffB = 0;
         
		float coeffC = -4 * (Vector3.Dot(Vector3.zero, difference) + vel * vel);
         
		float coeffA = Vector3.Dot(difference, difference) * 4;
         
		if (4*coeffB*coeffA > coeffC*coeffC) return Vector3.zero;
         
		float t4 = Mathf.Sqrt((2*coeffA)/(-coeffC + Mathf.Sqrt(coeffC*coeffC-4*coeffB*coeffA)));
         
		float t5 = Mathf.Sqrt((2*coeffA)/(-coeffC - Mathf.Sqrt(coeffC*coeffC-4*coeffB*coeffA)));
         
		float t = -1;
         
		if (t4 < 0) {
			if (t5 < 0) return Vector3.zero;
			t = t5;
		}
		else if (t5 < 0) t = t4;
		else t = Mathf.Min(t4,t5);
         
		Vector3 fire = (2*difference-Vector3.zero*t*t)/(2*vel*t);
         
		return fire;
	}
}
