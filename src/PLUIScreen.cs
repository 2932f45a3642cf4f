/*
 * Runs one in-world computer screen whose NGUI widgets are drawn into a render texture shared with
 * other screens of the same hub. Each screen owns one 512-pixel tile of that texture, picked by
 * ScreenID on a four-column grid, and shows the tile on its own mesh. Start builds the hub's UI
 * root on first use and this screen's root widget. Update then drives capture progress,
 * hull-damage sparks, visibility, material choice, glitch effects, scale and tilt, and finally
 * DoInput. DoInput hit-tests registered buttons and calls virtual hooks that subclasses override,
 * after their SetupUI override has built widgets with the Create helpers. Static depth counters,
 * the seen-time table and the quality level are shared by every screen.
 */
using System;
using System.Collections.Generic;
using Photon;
using Pathfinding;
using UnityEngine;

public class PLUIScreen : PLMonoBehaviour
{
	public static Color UI_PoweredBlue = new Color(0.13f, 0.2f, 1f, 1f);

	/// <summary>
	/// Depth source for clipping panels and panel sprites, shared by every screen. It is
	/// incremented by CreateClippingPanel, CreatePanel, CreatePanelEditable and
	/// CreateHorizontalBar, and nothing here resets it, so values keep rising across screens and
	/// rebuilds.
	/// </summary>
	protected static int internalDepthCounterPanels = 1;

	/// <summary>
	/// Depth source for ordinary widgets. It starts at 201, so labels, boxes and sprites sort above
	/// panel sprites, whose depth is 200 minus the panel counter (for example 200 - 1 = 199).
	/// </summary>
	protected static int internalDepthCounter = 201;

	/// <summary>
	/// Keyed by screen ID and written by UpdateScreenVisibility with Time.time whenever a viewer is
	/// near an enabled renderer. Being static, it is shared by all screens, so screens on different
	/// hubs with equal IDs write the same entry.
	/// </summary>
	public static Dictionary<int, float> LastCanSeeScreenAtIDTime = new Dictionary<int, float>();

	/// <summary>
	/// Value -1 means the quality option has not been read yet. Update loads it on the first frame
	/// and then refreshes it on roughly one frame in 250. Spark creation needs a value above 0,
	/// while spark re-emission and the point light need a value above 1.
	/// </summary>
	private static int SavedQualityLevel = -1;

	/// <summary>
	/// Passed as inSize to CreateLabel, which multiplies it by 7 (112 font units) and draws at
	/// quarter scale.
	/// </summary>
	protected const int PanelLabelFontSize = 16;

	public bool LockScreenTilt;

	[HideInInspector]
	public Vector2 MouseLoc;

	[HideInInspector]
	public float LastMouseLockFixedUpdateTime;

	[HideInInspector]
	public Vector2 ScreenSize;

	/// <summary>
	/// Background and foreground planes of the small capture-progress bar. They are created in
	/// Awake and resized by UpdateScreenMaterial.
	/// </summary>
	protected GameObject ControlBarBG;

	protected GameObject ControlBarFG;

	protected Renderer ControlBGRenderer;

	protected Renderer ControlFGRenderer;

	/// <summary>
	/// Hub that owns the shared UI root, camera, render texture and mouse crosshair. Start
	/// dereferences its ScreenRootPanel without a check, so the hub must be assigned and
	/// initialised before Start runs.
	/// </summary>
	public PLScreenHubBase MyScreenHubBase;

	/// <summary>
	/// Holds whether the click button was released this frame. DoInput clears it after one button
	/// takes the click, so later buttons in the same pass do not fire too.
	/// </summary>
	public bool mouseUpFrame;

	/// <summary>
	/// Registries filled by the Create helpers and emptied by SetupUI. AllButtons drives hit
	/// testing, AllStylizedElements gets periodic atlas re-sync, and AllEditableHorizontalBars
	/// receives raw input.
	/// </summary>
	protected List<UILabel> AllLabels = new List<UILabel>();

	protected List<UITexture> AllBoxes = new List<UITexture>();

	protected List<UISprite> AllSprites = new List<UISprite>();

	protected List<UISprite> AllStylizedElements = new List<UISprite>();

	protected List<UIWidget> AllButtons = new List<UIWidget>();

	protected List<PLUIEditableHorizontalBar> AllEditableHorizontalBars = new List<PLUIEditableHorizontalBar>();

	protected UIWidget LastHoverButton;

	protected Vector2 HoriBarSize;

	/// <summary>
	/// Root widget of this screen. Update keeps it at this screen's tile position on the hub's
	/// grid, and GetUIRectOfWidget stops its walk here.
	/// </summary>
	public UIWidget MyRootPanel;

	/// <summary>
	/// Selects the tile: column ScreenID % 4 and row ScreenID / 4, for both the root panel position
	/// and the texture offset. IDs 0 to 14 can also be picked for corruption-virus shutdown.
	/// </summary>
	public int ScreenID;

	protected Color UI_White = Color.white;

	protected Color UI_DarkGrey = new Color(0.25f, 0.25f, 0.25f, 1f);

	protected Color UI_Grey = Color.grey;

	protected Color UI_Red = Color.red;

	protected Color UI_DarkRed = new Color(0.5f, 0f, 0f, 1f);

	protected Color UI_Yellow = Color.yellow;

	/// <summary>
	/// Local X scale captured in Awake. Update multiplies it by TargetScale, so scaling is always
	/// relative to the scene-authored size.
	/// </summary>
	protected float OriginalScale;

	protected float Scale;

	protected float TargetScale;

	protected float Alpha;

	protected float TargetAlpha;

	/// <summary>
	/// When set, the screen shows the no-signal texture while its ship's crew control is disabled.
	/// </summary>
	public bool CanHaveNoSignal;

	/// <summary>
	/// When set, the startup switchboard can hide this screen, stop its Update early and block its
	/// input.
	/// </summary>
	public bool RenderingCanBeDisabled;

	/// <summary>
	/// Throttle for UpdateGlitch: shader parameters are changed only once GlitchDelay (0.02 to 0.08
	/// s, re-rolled each time) has passed since LastGlitchTime.
	/// </summary>
	private float LastGlitchTime;

	private float GlitchDelay;

	public bool hasPlayedExplodeSfx;

	public bool hasPlayedGlitchSfx;

	/// <summary>
	/// When true, the next full Update calls DoInput once even without mouse capture, then clears
	/// the flag.
	/// </summary>
	private bool FirstCapture;

	private float MinScaleChangeDelayTime;

	private float LastScaleChangeTime;

	/// <summary>
	/// Becomes true once Update has set the starting control value from the ship's ownership, so
	/// that setup runs a single time.
	/// </summary>
	private bool SetupPlayerControl;

	private Light MyLight;

	[HideInInspector]
	public Renderer MyRenderer;

	protected bool m_IsClonedScreen;

	/// <summary>
	/// Throttles proximity capture in Update to at most one step every 0.25 seconds.
	/// </summary>
	protected float LastLocalCaptureTime;

	[HideInInspector]
	public bool CreatedShipSparksObject;

	[HideInInspector]
	public ParticleSystem[] ShipSparks;

	[HideInInspector]
	public float LastSparkTime;

	/// <summary>
	/// Hull value from the previous master-client Update, used to get per-frame hull loss. It
	/// starts at 0, so the first difference is zero or negative and cannot trigger a spark.
	/// </summary>
	private float Spark_LastHullAmt;

	[HideInInspector]
	public float LastFlickerTime;

	[HideInInspector]
	public PLRoomArea MyRoomArea;

	/// <summary>
	/// Capture progress from 0 to 1. Update clamps it every frame. Values below 0.9 show the
	/// no-control texture, and DoInput can require exactly 1.
	/// </summary>
	protected float m_PlayerControlAlpha;

	private float m_LastCaptureLocalTime;

	private float m_LastFrameCaptureValue;

	/// <summary>
	/// Smoothed rate of change of the capture value per second, updated at the top of Update.
	/// </summary>
	private float m_CaptureDeltaOverTime;

	/// <summary>
	/// Running total of capture gained by the local player through proximity in Update.
	/// </summary>
	private float m_LocalPlayerControlAlphaDelta;

	protected bool m_AutoPlayerCaptureScreen;

	public bool IsClonedScreen
	{
		get
		{
			return m_IsClonedScreen;
		}
	}

	public float PlayerControlAlpha
	{
		get
		{
			return m_PlayerControlAlpha;
		}
		set
		{
			m_PlayerControlAlpha = value;
		}
	}

	public float LastCaptureLocalTime
	{
		get
		{
			return m_LastCaptureLocalTime;
		}
	}

	public float CaptureDeltaOverTime
	{
		get
		{
			return m_CaptureDeltaOverTime;
		}
		set
		{
			m_CaptureDeltaOverTime = value;
		}
	}

	public bool AutoPlayerCaptureScreen
	{
		get
		{
			return m_AutoPlayerCaptureScreen;
		}
	}

	/// <summary>
	/// Requires a mouse-lock refresh within the last 0.1 s, with a non-negative difference so a
	/// stamp in the future fails. It also requires the tab menu to exist and be closed, no
	/// main-menu page to be open, and a camera mode that shows the interior.
	/// </summary>
	public bool IsCapturingMouse
	{
		get
		{
			return Time.time - LastMouseLockFixedUpdateTime < 0.1f
				&& Time.time - LastMouseLockFixedUpdateTime >= 0f
				&& PLTabMenu.Instance != null
				&& !PLTabMenu.Instance.TabMenuActive
				&& PLNetworkManager.Instance != null
				&& PLNetworkManager.Instance.MainMenu != null
				&& PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0
				&& PLCameraSystem.Instance != null
				&& PLCameraSystem.Instance.CurrentCameraMode.ShouldShowInterior();
		}
	}

	public float LocalPlayerControlAlphaDelta
	{
		get
		{
			return m_LocalPlayerControlAlphaDelta;
		}
		set
		{
			m_LocalPlayerControlAlphaDelta = value;
		}
	}

	/// <summary>
	/// True for half a second after MarkAsRecentlyChangedLocally. For example, a change marked at t
	/// = 10.0 reports true until t = 10.5.
	/// </summary>
	public bool RecentlyChangedLocally()
	{
		return Time.time - m_LastCaptureLocalTime < 0.5f;
	}

	public void MarkAsRecentlyChangedLocally()
	{
		m_LastCaptureLocalTime = Time.time;
	}

	/// <summary>
	/// Builds the hub-wide UI root, camera and render texture that every screen of the hub shares.
	/// Start calls it only while the hub has no render texture, so the first screen to start does
	/// the work.
	/// </summary>
	private void InitScreen()
	{
		GameObject uiRoot = Instantiate<GameObject>(PLGlobal.Instance.UIRootPrefab, Vector3.zero, Quaternion.identity);
		// Roots are spread along X, at 50 without ship info or at 50 times the interior location
		// ID otherwise (ID 3 gives 150), so separate hubs' UI cameras look at separate spots.
		if (MyScreenHubBase.OptionalShipInfo == null)
		{
			uiRoot.transform.position = new Vector3(50f, 0f, 0f);
		}
		else
		{
			uiRoot.transform.position = new Vector3(50f * MyScreenHubBase.OptionalShipInfo.InteriorLocID, 0f, 0f);
		}
		// Keeps the shared root alive across scene loads, because screens keep using its camera
		// and texture.
		DontDestroyOnLoad(uiRoot);
		MyScreenHubBase.ScreenRoot = uiRoot.GetComponent<UIRoot>();
		MyScreenHubBase.ScreenCamera = uiRoot.GetComponentInChildren<UICamera>();
		MyScreenHubBase.MyCamera = MyScreenHubBase.ScreenCamera.GetComponent<Camera>();
		UIPanel[] panels = MyScreenHubBase.ScreenRoot.gameObject.GetComponentsInChildren<UIPanel>();
		// Takes the first panel whose direct parent is the root. If none matches, ScreenRootPanel
		// keeps its old value, and Start relies on it when creating MyRootPanel.
		foreach (UIPanel panel in panels)
		{
			if (panel.cachedTransform.parent == MyScreenHubBase.ScreenRoot.transform)
			{
				MyScreenHubBase.ScreenRootPanel = panel;
				break;
			}
		}
		// Instantiates a copy of the loaded asset so each hub renders into its own texture.
		MyScreenHubBase.LoadedScreenRenderTexture = (RenderTexture)Instantiate(Resources.Load("ScreenTexture"));
		MyScreenHubBase.LoadedScreenRenderTexture.useMipMap = false;
		MyScreenHubBase.ScreenCamera.GetComponent<Camera>().targetTexture = MyScreenHubBase.LoadedScreenRenderTexture;
		// Recalculates the aspect ratio from the newly assigned target texture.
		MyScreenHubBase.ScreenCamera.GetComponent<Camera>().ResetAspect();
	}

	/// <summary>
	/// Builds the capture-progress bar from two flat primitives parented to the screen. Their
	/// colliders are turned off so they do not take part in physics or ray hits. The foreground
	/// sits 0.01 further along local Z than the background, so it draws in front.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		OriginalScale = transform.localScale.x;
		MyRenderer = GetComponent<Renderer>();
		ControlBarBG = GameObject.CreatePrimitive(PrimitiveType.Plane);
		ControlBarFG = GameObject.CreatePrimitive(PrimitiveType.Plane);
		ControlBarBG.GetComponent<Collider>().enabled = false;
		ControlBarFG.GetComponent<Collider>().enabled = false;
		ControlBGRenderer = ControlBarBG.GetComponent<Renderer>();
		ControlFGRenderer = ControlBarFG.GetComponent<Renderer>();
		if (ControlBGRenderer != null)
		{
			ControlBGRenderer.material = PLGlobal.Instance.ScreenControlBGMat;
		}
		if (ControlFGRenderer != null)
		{
			ControlFGRenderer.material = PLGlobal.Instance.ScreenControlFGMat;
		}
		ControlBarBG.transform.parent = transform;
		ControlBarFG.transform.parent = transform;
		ControlBarBG.layer = 8;
		ControlBarFG.layer = 8;
		ControlBarBG.transform.localScale = new Vector3(0.04f, 0.005f, 0.002f);
		ControlBarFG.transform.localScale = new Vector3(0.04f, 0.005f, 0.002f);
		ControlBarBG.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		ControlBarFG.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		ControlBarBG.transform.localPosition = new Vector3(0f, 0.1f, 0.04f);
		ControlBarFG.transform.localPosition = new Vector3(0f, 0.1f, 0.05f);
	}

	/// <summary>
	/// Default says no class suits this screen. Subclasses override it.
	/// </summary>
	public virtual bool SuitableForClass(int inClassID)
	{
		return false;
	}

	public virtual void OptimizeForBot(PLBot inBot)
	{
	}

	/// <summary>
	/// InitScreen runs before base.Start so the hub's root panel exists when MyRootPanel is created
	/// below it. The screen's texture is cleared so UpdateScreenMaterial's texture comparisons
	/// always find a change on their first pass.
	/// </summary>
	protected override void Start()
	{
		LastSparkTime = float.MinValue;
		if (MyScreenHubBase != null && MyScreenHubBase.LoadedScreenRenderTexture == null)
		{
			InitScreen();
		}
		if (GetComponent<Collider>() != null)
		{
			GetComponent<Collider>().isTrigger = false;
		}
		base.Start();
		// Fixed 512 x 512 size, matching the tile size of the shared render texture and the factor
		// DoInput uses for mouse coordinates.
		ScreenSize = new Vector2(512f, 512f);
		MyLight = gameObject.AddComponent<Light>();
		MyLight.type = LightType.Point;
		MyLight.range = 3f;
		MyLight.intensity = 0.5f;
		// Fixed culling mask for the screen's glow light.
		MyLight.cullingMask = -4718594;
		MyRootPanel = CreateBlankPanel(gameObject.name + "_Panel", Vector3.zero, new Vector2(512f, 512f), MyScreenHubBase.ScreenRootPanel.transform, UIWidget.Pivot.TopLeft);
		GetComponent<Renderer>().material.mainTexture = null;
	}

	/// <summary>
	/// Base setup that overrides should call before adding widgets. It creates the hub's crosshair
	/// panel and lines once, with depths from 50000 up so they draw above all widgets. It then
	/// empties the registries; objects already built stay in the scene.
	/// </summary>
	protected virtual void SetupUI()
	{
		// Skipped when the hub has no root panel, in which case MousePanel stays null, UIIsSetup
		// stays false and Update calls this again on later frames.
		if (MyScreenHubBase.VerticalMouseLine == null || MyScreenHubBase.HorizontalMouseLine == null || MyScreenHubBase.MousePanel == null)
		{
			if (MyScreenHubBase.ScreenRootPanel != null)
			{
				GameObject mousePanelObject = CreateUIObject(typeof(UIPanel), MyScreenHubBase.ScreenRootPanel.transform, Vector3.zero, UIWidget.Pivot.TopLeft);
				MyScreenHubBase.MousePanel = mousePanelObject.GetComponent<UIPanel>();
				MyScreenHubBase.MousePanel.depth = 50002;
				MyScreenHubBase.VerticalMouseLine = CreateBox(new Vector3(0f, 0f, 0f), new Vector2(2f, 512f), new Color(1f, 1f, 1f, 0.2f), MyScreenHubBase.MousePanel.cachedTransform, UIWidget.Pivot.TopLeft);
				MyScreenHubBase.HorizontalMouseLine = CreateBox(new Vector3(0f, 0f, 0f), new Vector2(512f, 2f), new Color(1f, 1f, 1f, 0.2f), MyScreenHubBase.MousePanel.cachedTransform, UIWidget.Pivot.TopLeft);
				MyScreenHubBase.VerticalMouseLine.depth = 50000;
				MyScreenHubBase.HorizontalMouseLine.depth = 50001;
			}
		}
		AllLabels.Clear();
		AllBoxes.Clear();
		AllButtons.Clear();
		AllEditableHorizontalBars.Clear();
		AllLabels.Clear();
		AllSprites.Clear();
		AllStylizedElements.Clear();
	}

	/// <summary>
	/// Uses the global square atlas rather than the hub theme, and does not join
	/// AllStylizedElements, so atlas re-sync in Update never changes it. The label is centred on
	/// the button, for example at (50, -20) for a 100 x 40 button.
	/// </summary>
	protected UISprite CreateSquareButtonEditable(string inButtonName, string inButtonText, Vector3 inPosition, Vector2 inSize, int fontSize, Color inColor, out UILabel outLabel, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		UISprite button = CreateSprite(PLGlobal.Instance.SquareThemeAtlas, "button", inPosition, inSize, inColor, inParent, inPivot);
		button.name = inButtonName;
		UILabel label = CreateLabel(inButtonText, new Vector3(inSize.x * 0.5f, inSize.y * -0.5f, 0f), fontSize, inColor, button.cachedTransform, UIWidget.Pivot.Center);
		AllButtons.Add(button);
		outLabel = label;
		return button;
	}

	/// <summary>
	/// Creates a game object on layer 18 carrying the given component. With a parent, inPosition is
	/// a plain local position. Without one, the object goes under MyRootPanel and inPosition is
	/// read as screen pixels through screenPointToUI. With neither, the object is left unparented
	/// at its default placement. Pivot is set before position so the widget anchors as requested.
	/// </summary>
	public GameObject CreateUIObject(Type inType, Transform inParent, Vector3 inPosition, UIWidget.Pivot inPivot)
	{
		GameObject uiObject = new GameObject("UIObject", new Type[] { inType });
		uiObject.layer = 18;
		if (inParent != null)
		{
			uiObject.transform.parent = inParent;
			if (uiObject.GetComponent<UIWidget>() != null)
			{
				uiObject.GetComponent<UIWidget>().pivot = inPivot;
			}
			uiObject.transform.localPosition = inPosition;
			uiObject.transform.localRotation = Quaternion.identity;
			uiObject.transform.localScale = Vector3.one;
		}
		else if (MyRootPanel != null)
		{
			uiObject.transform.parent = MyRootPanel.cachedTransform;
			if (uiObject.GetComponent<UIWidget>() != null)
			{
				uiObject.GetComponent<UIWidget>().pivot = inPivot;
			}
			uiObject.transform.localPosition = screenPointToUI(inPosition);
			uiObject.transform.localRotation = Quaternion.identity;
			uiObject.transform.localScale = Vector3.one;
		}
		return uiObject;
	}

	/// <summary>
	/// Draws a single-line label in the normal font. The font size is inSize times 7 at scale 0.25,
	/// so size 16 renders at about 28 screen pixels, and the 2048-unit box covers 512 pixels.
	/// </summary>
	protected UILabel CreateLabel(string inText, Vector3 inPosition, int inSize, Color inColor, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		GameObject labelObject = CreateUIObject(typeof(UILabel), inParent, inPosition, inPivot);
		labelObject.name = "Label";
		UILabel label = labelObject.GetComponent<UILabel>();
		label.color = inColor;
		label.fontSize = inSize * 7;
		label.trueTypeFont = PLGlobal.Instance.NormalFont;
		label.text = inText;
		label.depth = internalDepthCounter++;
		label.cachedTransform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
		label.width = 2048;
		label.height = 2048;
		AllLabels.Add(label);
		return label;
	}

	/// <summary>
	/// Multi-line variant in the small font. width and height are in label units at scale 0.25, so
	/// 2048 spans 512 pixels, and ShrinkContent shrinks text to fit the box.
	/// </summary>
	protected UILabel CreateParagraph(string inText, Vector3 inPosition, int inSize, int width, int height, Color inColor, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		GameObject labelObject = CreateUIObject(typeof(UILabel), inParent, inPosition, inPivot);
		labelObject.name = "Label";
		UILabel label = labelObject.GetComponent<UILabel>();
		label.color = inColor;
		label.fontSize = inSize * 7;
		label.trueTypeFont = PLGlobal.Instance.SmallFont;
		label.text = inText;
		label.depth = internalDepthCounter++;
		label.multiLine = true;
		label.overflowMethod = UILabel.Overflow.ShrinkContent;
		label.spacingY = 10;
		label.cachedTransform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
		label.width = width;
		label.height = height;
		AllLabels.Add(label);
		return label;
	}

	/// <summary>
	/// Solid rectangle made from the global white pixel tinted by inColor. The size is rounded to
	/// whole pixels, so 10.5 becomes 10 under Unity's round-half-to-even rule.
	/// </summary>
	protected UITexture CreateBox(Vector3 inPosition, Vector2 inSize, Color inColor, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		GameObject boxObject = CreateUIObject(typeof(UITexture), inParent, inPosition, inPivot);
		boxObject.name = "Box";
		UITexture box = boxObject.GetComponent<UITexture>();
		box.mainTexture = PLGlobal.Instance.WhitePixel;
		box.color = inColor;
		box.width = Mathf.RoundToInt(inSize.x);
		box.height = Mathf.RoundToInt(inSize.y);
		box.depth = internalDepthCounter++;
		AllBoxes.Add(box);
		return box;
	}

	/// <summary>
	/// Is not added to any registry, so callers must track it themselves.
	/// </summary>
	protected UITexture CreateTexture(Texture2D inTexture, Vector3 inPosition, Vector2 inSize, Color inColor, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		GameObject textureObject = CreateUIObject(typeof(UITexture), inParent, inPosition, inPivot);
		textureObject.name = "Texture";
		UITexture texture = textureObject.GetComponent<UITexture>();
		texture.mainTexture = inTexture;
		texture.color = inColor;
		texture.width = Mathf.RoundToInt(inSize.x);
		texture.height = Mathf.RoundToInt(inSize.y);
		texture.depth = internalDepthCounter++;
		return texture;
	}

	/// <summary>
	/// Plain widget used as a container. Dimensions are cast, so 99.9 truncates to 99. The local
	/// position is set again after creation, so a parentless call keeps inPosition instead of the
	/// screenPointToUI conversion.
	/// </summary>
	protected UIWidget CreateBlankPanel(string inPanelName, Vector3 inPosition, Vector2 inSize, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		UIWidget panel = CreateUIObject(typeof(UIWidget), inParent, inPosition, inPivot).GetComponent<UIWidget>();
		panel.gameObject.name = inPanelName;
		panel.SetDimensions((int)inSize.x, (int)inSize.y);
		panel.transform.localPosition = inPosition;
		panel.depth = internalDepthCounter++;
		return panel;
	}

	/// <summary>
	/// Soft-clipping panel with its local position reset to zero, so inPosition has no effect. The
	/// clip region keeps its centre and takes inSize. Its depth comes from the shared panel
	/// counter.
	/// </summary>
	protected UIPanel CreateClippingPanel(string inPanelName, Vector3 inPosition, Vector2 inSize, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		UIPanel panel = CreateUIObject(typeof(UIPanel), inParent, inPosition, inPivot).GetComponent<UIPanel>();
		panel.gameObject.name = inPanelName;
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		panel.cachedTransform.localPosition = Vector3.zero;
		panel.baseClipRegion = new Vector4(panel.baseClipRegion.x, panel.baseClipRegion.y, inSize.x, inSize.y);
		panel.depth = internalDepthCounterPanels;
		internalDepthCounterPanels++;
		return panel;
	}

	/// <summary>
	/// Team 0 uses white, or entry 3 of the galaxy faction colours when the faction ID is 3. Team
	/// -1 uses yellow, any other team red, and a screen without ship info white.
	/// </summary>
	protected virtual Color TargetRootPanelColor()
	{
		if (MyScreenHubBase.OptionalShipInfo != null)
		{
			if (MyScreenHubBase.OptionalShipInfo.TeamID == 0)
			{
				if (MyScreenHubBase.OptionalShipInfo.FactionID == 3)
				{
					return PLGlobal.Instance.Galaxy.FactionColors[3];
				}
				return UI_White;
			}
			if (MyScreenHubBase.OptionalShipInfo.TeamID == -1)
			{
				return UI_Yellow;
			}
			return UI_Red;
		}
		return UI_White;
	}

	protected void UpdatePanelToTargetRootPanelColor(UISprite inPanel)
	{
		if (inPanel != null)
		{
			// Keeps the panel's current alpha and replaces only its RGB with the team colour.
			inPanel.color = PLInGameUI.FromAlpha(TargetRootPanelColor(), inPanel.alpha);
		}
	}

	/// <summary>
	/// Theme-atlas panel with a black bold title at (15, -8). Depth is 200 minus the panel counter,
	/// so the first panel gets 199 and later ones sort further back, below ordinary widgets.
	/// </summary>
	protected UISprite CreatePanel(string inPanelName, Vector3 inPosition, Vector2 inSize, Color inColor, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		UISprite panel = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "panel", inPosition, inSize, inColor, inParent, inPivot);
		panel.name = "Panel_" + inPanelName;
		UILabel titleLabel = CreateLabel(inPanelName, new Vector3(15f, -8f, 0f), PanelLabelFontSize, Color.black, panel.cachedTransform, UIWidget.Pivot.TopLeft);
		titleLabel.trueTypeFont = PLGlobal.Instance.NormalBoldFont;
		panel.depth = 200 - internalDepthCounterPanels;
		internalDepthCounterPanels++;
		AllStylizedElements.Add(panel);
		return panel;
	}

	/// <summary>
	/// Same as CreatePanel, but hands back the title label so the caller can change its text later.
	/// </summary>
	protected UISprite CreatePanelEditable(string inPanelName, Vector3 inPosition, Vector2 inSize, Color inColor, out UILabel TitleLabel, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		UISprite panel = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "panel", inPosition, inSize, inColor, inParent, inPivot);
		panel.name = "Panel_" + inPanelName;
		UILabel titleLabel = CreateLabel(inPanelName, new Vector3(15f, -8f, 0f), PanelLabelFontSize, Color.black, panel.cachedTransform, UIWidget.Pivot.TopLeft);
		titleLabel.trueTypeFont = PLGlobal.Instance.NormalBoldFont;
		panel.depth = 200 - internalDepthCounterPanels;
		internalDepthCounterPanels++;
		TitleLabel = titleLabel;
		AllStylizedElements.Add(panel);
		return panel;
	}

	/// <summary>
	/// Sliced sprite from the given atlas. Every other sprite helper builds on it, so all of them
	/// land in AllSprites.
	/// </summary>
	protected UISprite CreateSprite(UIAtlas inAtlas, string inSpriteName, Vector3 inPosition, Vector2 inSize, Color inColor, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		GameObject spriteObject = CreateUIObject(typeof(UISprite), inParent, inPosition, inPivot);
		spriteObject.name = "Sprite_" + inSpriteName;
		UISprite sprite = spriteObject.GetComponent<UISprite>();
		sprite.atlas = inAtlas;
		sprite.spriteName = inSpriteName;
		sprite.type = UIBasicSprite.Type.Sliced;
		sprite.color = inColor;
		sprite.width = Mathf.RoundToInt(inSize.x);
		sprite.height = Mathf.RoundToInt(inSize.y);
		sprite.depth = internalDepthCounter++;
		AllSprites.Add(sprite);
		return sprite;
	}

	/// <summary>
	/// Overwrites the depth that CreateSprite already assigned, so each sub-panel takes two values
	/// from the widget counter.
	/// </summary>
	protected UISprite CreateSubPanel(Vector3 inPosition, Vector2 inSize, Color inColor, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		UISprite subPanel = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "button", inPosition, inSize, inColor, inParent, inPivot);
		subPanel.name = "SubPanel";
		subPanel.depth = internalDepthCounter++;
		return subPanel;
	}

	/// <summary>
	/// The label's Y uses at least 50 as the height. A 30-high button gets its label at -25, below
	/// the button's centre of -15, while an 80-high one gets -40, its true centre. Size 18 becomes
	/// 126 font units.
	/// </summary>
	protected UISprite CreateButton(string inButtonName, string inButtonText, Vector3 inPosition, Vector2 inSize, Color inColor, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		UISprite button = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "button", inPosition, inSize, inColor, inParent, inPivot);
		button.name = inButtonName;
		CreateLabel(inButtonText, new Vector3(inSize.x * 0.5f, Mathf.Max(50f, inSize.y) * -0.5f, 0f), 18, inColor, button.cachedTransform, UIWidget.Pivot.Center);
		AllStylizedElements.Add(button);
		AllButtons.Add(button);
		return button;
	}

	protected UISprite CreateButtonEditable(string inButtonName, string inButtonText, Vector3 inPosition, Vector2 inSize, Color inColor, out UILabel outLabel, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		UISprite button = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "button", inPosition, inSize, inColor, inParent, inPivot);
		button.name = inButtonName;
		UILabel label = CreateLabel(inButtonText, new Vector3(inSize.x * 0.5f, Mathf.Max(50f, inSize.y) * -0.5f, 0f), 18, inColor, button.cachedTransform, UIWidget.Pivot.Center);
		outLabel = label;
		AllStylizedElements.Add(button);
		AllButtons.Add(button);
		return button;
	}

	/// <summary>
	/// Texture overload: the texture itself acts as the button. It takes part in hit testing but is
	/// not restyled with the theme atlas.
	/// </summary>
	protected UITexture CreateButtonEditable(string inButtonName, Texture2D inButtonText, Vector3 inPosition, Vector2 inSize, Color inColor, Transform inParent = null, UIWidget.Pivot inPivot = UIWidget.Pivot.TopLeft)
	{
		UITexture button = CreateTexture(inButtonText, inPosition, inSize, inColor, inParent, inPivot);
		button.name = inButtonName;
		AllButtons.Add(button);
		return button;
	}

	/// <summary>
	/// Outer sprite with a clipping mask the size of the bar, holding a fill sprite. The mask is
	/// moved to the outer bar's centre (half width, minus half height) because the outer bar pivots
	/// at its top-left. The fill is returned and the mask comes out through maskPanel.
	/// </summary>
	protected UISprite CreateHorizontalBar(Vector3 inPosition, Vector2 inSize, float inValue, Color inInteriorColor, Transform inParent, out UIPanel maskPanel, Color outerBarColor)
	{
		UISprite outerBar = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "small_button", inPosition, inSize, outerBarColor, inParent, UIWidget.Pivot.TopLeft);
		UIPanel barMask = CreateClippingPanel("BarMask", Vector3.zero, inSize, outerBar.cachedTransform, UIWidget.Pivot.TopLeft);
		UISprite barInterior = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "small_button_fill", Vector3.zero, inSize, inInteriorColor, barMask.cachedTransform, UIWidget.Pivot.Center);
		barInterior.type = UIBasicSprite.Type.Sliced;
		barInterior.depth = outerBar.depth + 1;
		outerBar.name = "Bar_Horizontal";
		maskPanel = barMask;
		// The mask already got a panel depth in CreateClippingPanel; this takes the next value, so
		// each horizontal bar advances the panel counter by two.
		maskPanel.depth = internalDepthCounterPanels;
		internalDepthCounterPanels++;
		barMask.cachedTransform.localPosition = new Vector3(inSize.x * 0.5f, inSize.y * -0.5f, 0f);
		AllStylizedElements.Add(outerBar);
		return barInterior;
	}

	/// <summary>
	/// Same layout as the horizontal bar, with a white outer sprite. The outer sprite is returned
	/// and the fill comes out through BarInterior. The mask keeps the single depth from
	/// CreateClippingPanel.
	/// </summary>
	protected UISprite CreateVerticalBar(Vector3 inPosition, Vector2 inSize, out UISprite BarInterior, Color inInteriorColor, Transform inParent, out UIPanel maskPanel)
	{
		UISprite outerBar = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "small_button", inPosition, inSize, Color.white, inParent, UIWidget.Pivot.TopLeft);
		UIPanel barMask = CreateClippingPanel("BarMask", Vector3.zero, inSize, outerBar.cachedTransform, UIWidget.Pivot.TopLeft);
		UISprite barInterior = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "small_button_fill", Vector3.zero, inSize, inInteriorColor, barMask.cachedTransform, UIWidget.Pivot.Center);
		outerBar.name = "Bar_Vertical";
		barInterior.depth = outerBar.depth + 1;
		barInterior.type = UIBasicSprite.Type.Sliced;
		barMask.cachedTransform.localPosition = new Vector3(inSize.x * 0.5f, inSize.y * -0.5f, 0f);
		AllStylizedElements.Add(outerBar);
		maskPanel = barMask;
		BarInterior = barInterior;
		return outerBar;
	}

	/// <summary>
	/// Converts top-left, Y-down pixel coordinates into centre-origin, Y-up UI space and adds the
	/// root panel's offset. With the root at zero, (0, 0) maps to (-256, 256) and (512, 512) to
	/// (256, -256). Without a root panel it returns zero.
	/// </summary>
	public Vector3 screenPointToUI(Vector3 inPos)
	{
		if (MyRootPanel != null)
		{
			return new Vector3(ScreenSize.x * -0.5f + inPos.x, ScreenSize.y * 0.5f - inPos.y, inPos.z) + MyRootPanel.cachedTransform.localPosition;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Base check looks only at the hub's shared mouse panel. After any screen of the hub creates
	/// it, other screens using this version report ready and Update no longer calls SetupUI for
	/// them.
	/// </summary>
	public virtual bool UIIsSetup()
	{
		return MyScreenHubBase != null && MyScreenHubBase.MousePanel != null;
	}

	public virtual int GetTargetScreenID()
	{
		return ScreenID;
	}

	/// <summary>
	/// Finds the first virus component with SubType 13. Its NetID plus the galaxy seed seeds a
	/// PLRand that runs 40 random swaps on the list 0 to 14. The first ceil(Corruption_Amt * 15)
	/// entries are disabled: an amount of 0.3 gives ceil(4.5) = 5 screens. Screen IDs of 15 or more
	/// are never in the list.
	/// </summary>
	private bool IsDisabledDueToCorruptionVirus()
	{
		if (MyScreenHubBase.OptionalShipInfo != null)
		{
			List<PLShipComponent> viruses = MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_VIRUS, false);
			PLVirus corruptionVirus = null;
			foreach (PLVirus virus in viruses)
			{
				if (virus.SubType == 13)
				{
					corruptionVirus = virus;
					break;
				}
			}
			if (corruptionVirus != null && PLServer.Instance != null)
			{
				int screenCount = 15;
				List<int> screenOrder = new List<int>();
				for (int i = 0; i < screenCount; i++)
				{
					screenOrder.Add(i);
				}
				PLRand rand = new PLRand(corruptionVirus.NetID + PLServer.Instance.GalaxySeed);
				for (int i = 0; i < 40; i++)
				{
					int first = rand.Next() % screenCount;
					int second = rand.Next() % screenCount;
					if (first != second)
					{
						int swap = screenOrder[first];
						screenOrder[first] = screenOrder[second];
						screenOrder[second] = swap;
					}
				}
				int disabledCount = Mathf.CeilToInt(corruptionVirus.Corruption_Amt * screenCount);
				for (int i = 0; i < Mathf.Min(disabledCount, screenOrder.Count); i++)
				{
					if (GetTargetScreenID() == screenOrder[i])
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Takes the viewed pawn's camera position, or failing that any camera, or the origin. It
	/// stamps the seen-time when the renderer is on and the viewer is within sqrt(250), about 15.8
	/// units.
	/// </summary>
	protected void UpdateScreenVisibility(int inOverrideScreenID)
	{
		Vector3 viewPosition = Vector3.zero;
		if (PLNetworkManager.Instance.ViewedPawn != null)
		{
			viewPosition = PLNetworkManager.Instance.ViewedPawn.PawnCamera.position;
		}
		else if (PLCameraSystem.GetACamera() != null)
		{
			viewPosition = PLCameraSystem.GetACamera().transform.position;
		}
		if (MyRenderer != null && MyRenderer.enabled && Vector3.SqrMagnitude(viewPosition - transform.position) < 250f)
		{
			LastCanSeeScreenAtIDTime[inOverrideScreenID] = Time.time;
		}
	}

	/// <summary>
	/// Sets the same texture, offset and scale for both main and emission maps, so the glow matches
	/// the picture.
	/// </summary>
	private void SetScreenTexture(Texture inTexture, Vector2 inOffset, Vector2 inScale)
	{
		MyRenderer.material.SetTextureOffset("_MainTex", inOffset);
		MyRenderer.material.SetTextureScale("_MainTex", inScale);
		MyRenderer.material.mainTexture = inTexture;
		MyRenderer.material.SetTextureOffset("_EmissionMap", inOffset);
		MyRenderer.material.SetTextureScale("_EmissionMap", inScale);
		MyRenderer.material.SetTexture("_EmissionMap", inTexture);
	}

	/// <summary>
	/// Compares first so the material is not rewritten while no-signal is already showing.
	/// </summary>
	private void SetNoSignalTexture()
	{
		if (MyRenderer.material.mainTexture != PLGlobal.Instance.NoSignalScreenTexture)
		{
			SetScreenTexture(PLGlobal.Instance.NoSignalScreenTexture, Vector2.zero, Vector2.one);
		}
	}

	/// <summary>
	/// Reads state from targetScreen but writes this screen's bar and material, so another screen's
	/// state can be mirrored. The first matching case wins: a spark under 6 s old, then a flicker,
	/// then disabled crew control, then capture below 0.9, and otherwise the hub texture.
	/// </summary>
	protected void UpdateScreenMaterial(PLUIScreen targetScreen)
	{
		if (ControlFGRenderer != null)
		{
			// Foreground width follows capture, with a shift that shrinks as capture grows. At 0.5
			// the X scale is 0.02 and the X offset 0.1. Both planes hide above 0.9.
			ControlBarFG.transform.localScale = new Vector3(targetScreen.PlayerControlAlpha * 0.04f, 0.002f, 0.002f);
			ControlBarFG.transform.localPosition = new Vector3((1f - targetScreen.PlayerControlAlpha) * 0.2f, 0.1f, 0.05f);
			if (targetScreen.PlayerControlAlpha > 0.9f)
			{
				ControlFGRenderer.enabled = false;
				ControlBGRenderer.enabled = false;
			}
			else
			{
				ControlFGRenderer.enabled = true;
				ControlBGRenderer.enabled = true;
			}
		}
		if (MyScreenHubBase.OptionalShipInfo != null && Time.time - targetScreen.LastSparkTime < 6f)
		{
			// While a spark is under 4 s old, about one frame in 50 re-emits five particles per
			// system, only at quality above 1.
			if (targetScreen.CreatedShipSparksObject && UnityEngine.Random.Range(0, 50) == 0 && Time.time - targetScreen.LastSparkTime < 4f && SavedQualityLevel > 1)
			{
				foreach (ParticleSystem spark in targetScreen.ShipSparks)
				{
					spark.Emit(5);
				}
			}
			SetNoSignalTexture();
		}
		else if (MyScreenHubBase.OptionalShipInfo != null && Time.time - targetScreen.LastFlickerTime < UnityEngine.Random.Range(0f, 0.3f))
		{
			SetNoSignalTexture();
		}
		else if (MyScreenHubBase.OptionalShipInfo != null && !MyScreenHubBase.OptionalShipInfo.CrewControlEnabled && targetScreen.CanHaveNoSignal)
		{
			SetNoSignalTexture();
		}
		else if (targetScreen.PlayerControlAlpha < 0.9f)
		{
			if (MyRenderer.material.mainTexture != PLGlobal.Instance.NoControlScreenTexture)
			{
				SetScreenTexture(PLGlobal.Instance.NoControlScreenTexture, Vector2.zero, Vector2.one);
			}
		}
		else if (MyRenderer.material.mainTexture != MyScreenHubBase.LoadedScreenRenderTexture)
		{
			// Picks this screen's quarter-by-quarter tile. ScreenID 5 gives column 1 and row 1, an
			// offset of (0.25, 0.5). ScreenID / 4 is integer division. The offset is only set when
			// the texture changes.
			Vector2 offset = new Vector2(targetScreen.ScreenID % 4 * 0.25f, 0.75f - targetScreen.ScreenID / 4 * 0.25f);
			SetScreenTexture(MyScreenHubBase.LoadedScreenRenderTexture, offset, new Vector2(0.25f, 0.25f));
		}
	}

	/// <summary>
	/// Called for a screen spark. At quality above 0 it builds the spark object once, with its
	/// explode sound, and emits 30 particles per system. LastSparkTime is set at any quality, which
	/// starts the 6-second no-signal and glitch windows. On a ship it then applies screen damage
	/// and may start a fire.
	/// </summary>
	public void Spark(float recentDamage)
	{
		if (SavedQualityLevel > 0)
		{
			if (!CreatedShipSparksObject)
			{
				GameObject sparksObject = Instantiate<GameObject>(PLGlobal.Instance.ScreenSparksPrefab);
				sparksObject.layer = gameObject.layer;
				sparksObject.transform.parent = transform;
				sparksObject.transform.localPosition = Vector3.zero;
				sparksObject.transform.localRotation = Quaternion.identity;
				sparksObject.transform.localScale = Vector3.one;
				ShipSparks = sparksObject.GetComponentsInChildren<ParticleSystem>();
				CreatedShipSparksObject = true;
				PLMusic.PostEvent("play_sx_ship_generic_screen_explode_start", gameObject);
				hasPlayedExplodeSfx = true;
				hasPlayedGlitchSfx = false;
			}
			foreach (ParticleSystem spark in ShipSparks)
			{
				if (spark != null)
				{
					spark.Emit(30);
				}
			}
		}
		LastSparkTime = Time.time;
		if (MyScreenHubBase != null && MyScreenHubBase.OptionalShipInfo != null)
		{
			// Damage zone is a 2-unit radius around a point 1.2 units in front of the screen. Only
			// alive, locally owned pawns on this ship are hit, so each client damages its own
			// pawns.
			Vector3 damageCenter = transform.position + transform.forward * 1.2f;
			float damageRangeSqr = 2f * 2f;
			foreach (PLPawn pawn in PLGameStatic.Instance.AllPawns)
			{
				if (pawn != null && !pawn.IsDead && pawn.photonView.isMine && pawn.CurrentShip == MyScreenHubBase.OptionalShipInfo)
				{
					float distSqr = Vector3.SqrMagnitude(pawn.transform.position - damageCenter);
					if (distSqr < damageRangeSqr)
					{
						pawn.TakeScreenDamage(70f);
					}
				}
			}
			// Only the master client, on about one call in 7 (Range(0, 7) returns 0 to 6), tries
			// to start a fire.
			if (PhotonNetwork.isMasterClient && PLPathfinder.GetInstance() != null && PLServer.Instance != null && UnityEngine.Random.Range(0, 7) == 0)
			{
				PLPathfinderGraphEntity graphEntity = PLPathfinder.GetInstance().GetPGEforTLIAndPosition(MyScreenHubBase.OptionalShipInfo.MyTLI, transform.position);
				if (graphEntity != null)
				{
					NNConstraint constraint = new NNConstraint();
					constraint.constrainArea = true;
					constraint.area = (int)graphEntity.LargestAreaIndex;
					constraint.constrainWalkability = true;
					constraint.constrainDistance = true;
					// Looks for the nearest walkable node in the graph's largest area, and treats
					// a zero clamped position as no result.
					NNInfo nearest = graphEntity.Graph.GetNearest(transform.position, constraint);
					if (nearest.node != null && nearest.clampedPosition != Vector3.zero)
					{
						float closestFireDistSqr = float.MaxValue;
						Vector3 firePosition = nearest.clampedPosition;
						foreach (PLFire fire in MyScreenHubBase.OptionalShipInfo.AllFires.Values)
						{
							if (fire != null)
							{
								float distSqr = Vector3.SqrMagnitude(fire.transform.position - firePosition);
								if (distSqr < closestFireDistSqr)
								{
									closestFireDistSqr = distSqr;
								}
							}
						}
						// A fire is created only when no existing fire is within sqrt(5), about
						// 2.24 units. With no fires, the distance stays at MaxValue and a fire is
						// always made. The RPC carries a fresh ID taken from the server counter.
						if (closestFireDistSqr > 5f)
						{
							object[] args = new object[3];
							args[0] = MyScreenHubBase.OptionalShipInfo.ShipID;
							args[1] = firePosition;
							args[2] = PLServer.Instance.ServerFireIDCounter++;
							PLServer.Instance.photonView.RPC("ClientCreateFireAtLoc", PhotonTargets.All, args);
						}
					}
				}
			}
		}
	}

	public virtual void Update()
	{
		// Blends the instantaneous change rate into the smoothed value with weight deltaTime * 2,
		// capped at 1. A 0.025 change over a 0.02 s frame gives 1.25 per second, blended in at 4%.
		m_CaptureDeltaOverTime = Mathf.Lerp(m_CaptureDeltaOverTime, Mathf.Abs(m_LastFrameCaptureValue - m_PlayerControlAlpha) / Time.deltaTime, Mathf.Clamp01(Time.deltaTime * 2f));
		m_LastFrameCaptureValue = m_PlayerControlAlpha;
		// Among rooms that contain the screen, keeps the one whose closest box is nearest the
		// screen.
		if (MyScreenHubBase != null && MyScreenHubBase.OptionalShipInfo != null && MyRoomArea == null)
		{
			PLRoomArea closestArea = null;
			float closestDistSqr = float.MaxValue;
			foreach (PLRoomArea area in MyScreenHubBase.OptionalShipInfo.AllRoomAreas)
			{
				if (area.Contains(_transform.position))
				{
					float distSqr = Vector3.SqrMagnitude(area.GetClosestAABB(_transform.position).transform.position - transform.position);
					if (distSqr < closestDistSqr)
					{
						closestArea = area;
						closestDistSqr = distSqr;
					}
				}
			}
			MyRoomArea = closestArea;
		}
		// On the master client, hull loss since last frame drives sparks. The loss is reduced by
		// talent 50 of the class-0 friendly player on team 0 (level 2 gives x0.8), and multiplied
		// by 6 under the screens sensor weakness.
		if (MyScreenHubBase != null && MyScreenHubBase.OptionalShipInfo != null && PhotonNetwork.isMasterClient)
		{
			float hullDamage = Spark_LastHullAmt - MyScreenHubBase.OptionalShipInfo.MyStats.HullCurrent;
			if (MyScreenHubBase.OptionalShipInfo.TeamID == 0)
			{
				PLPlayer captain = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
				if (captain != null)
				{
					hullDamage *= 1f - captain.Talents[50] * 0.1f;
				}
			}
			if (MyScreenHubBase.OptionalShipInfo.IsSensorWeaknessActive(ESensorWeakness.SCREENS_WEAKNESS))
			{
				hullDamage *= 6f;
			}
			// Above 60 loss, the spark chance is 1 in max(4, round(150 - loss)): 100 gives 1 in 50
			// and 146 or more gives 1 in 4. A 5-second cooldown applies, and the RPC goes to all
			// clients. Above 120, a failed roll sets a flicker instead.
			if (hullDamage > 60f && UnityEngine.Random.Range(0, Mathf.Max(4, Mathf.RoundToInt(150f - hullDamage))) == 0)
			{
				if (Time.time - LastSparkTime > 5f)
				{
					PLServer.Instance.photonView.RPC("ShipScreenSpark", PhotonTargets.All, new object[] { MyScreenHubBase.OptionalShipInfo.ShipID, ScreenID, hullDamage });
				}
			}
			else if (hullDamage > 120f)
			{
				LastFlickerTime = Time.time;
			}
			Spark_LastHullAmt = MyScreenHubBase.OptionalShipInfo.MyStats.HullCurrent;
		}
		if (SavedQualityLevel == -1 || UnityEngine.Random.Range(0, 250) == 0)
		{
			if (PLXMLOptionsIO.Instance.CurrentOptions != null)
			{
				SavedQualityLevel = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("QualityLevel");
			}
		}
		// Every 0.25 s, a living local pawn within 4 units gains capture of 0.025 times (1 +
		// talent 48 * 0.05). That is 0.1 per second at level 0, so about 10 s to full, or 0.11 per
		// second at level 2.
		if (Time.time - LastLocalCaptureTime > 0.25f && PLNetworkManager.Instance.MyLocalPawn != null && !PLNetworkManager.Instance.MyLocalPawn.IsDead && PlayerControlAlpha < 1f)
		{
			float distSqr = Vector3.SqrMagnitude(transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position);
			if (distSqr < 16f)
			{
				PlayerControlAlpha += 0.025f * (1f + PLNetworkManager.Instance.LocalPlayer.Talents[48] * 0.05f);
				LocalPlayerControlAlphaDelta += 0.025f * (1f + PLNetworkManager.Instance.LocalPlayer.Talents[48] * 0.05f);
				MarkAsRecentlyChangedLocally();
				LastLocalCaptureTime = Time.time;
			}
		}
		m_PlayerControlAlpha = Mathf.Clamp01(m_PlayerControlAlpha);
		UpdateScreenVisibility(ScreenID);
		UpdateScreenMaterial(this);
		// One-time starting value: 1 on the player's ship or with no ship, 0 otherwise. It runs
		// after the proximity step, so it overrides any gain made in the same frame. Only the
		// master marks the change as local.
		if (!SetupPlayerControl && UIIsSetup() && MyScreenHubBase != null)
		{
			if (MyScreenHubBase.OptionalShipInfo != null)
			{
				if (MyScreenHubBase.OptionalShipInfo.GetIsPlayerShip())
				{
					m_PlayerControlAlpha = 1f;
					if (PhotonNetwork.isMasterClient)
					{
						MarkAsRecentlyChangedLocally();
					}
					SetupPlayerControl = true;
				}
				else
				{
					m_PlayerControlAlpha = 0f;
					if (PhotonNetwork.isMasterClient)
					{
						MarkAsRecentlyChangedLocally();
					}
					SetupPlayerControl = true;
				}
			}
			else
			{
				m_PlayerControlAlpha = 1f;
				if (PhotonNetwork.isMasterClient)
				{
					MarkAsRecentlyChangedLocally();
				}
				SetupPlayerControl = true;
			}
		}
		if (MyScreenHubBase != null && MyScreenHubBase.ScreenRoot != null && !UIIsSetup())
		{
			SetupUI();
		}
		// Registers with the hub once, since the Contains check prevents duplicates.
		if (MyScreenHubBase != null && !MyScreenHubBase.AllScreens.Contains(this))
		{
			MyScreenHubBase.AllScreens.Add(this);
		}
		// Everything below needs the root panel and the UI.
		if (MyRootPanel == null || !UIIsSetup())
		{
			return;
		}
		if (MyLight != null)
		{
			// Light colour eases toward the team colour. The light is on only at quality above 1
			// while the viewed pawn shares this hub's location or ship.
			MyLight.color = Color.Lerp(MyLight.color, TargetRootPanelColor(), Time.deltaTime * 4f);
			if (PLNetworkManager.Instance.ViewedPawn != null && (PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI == MyScreenHubBase.OptionalTLI || PLNetworkManager.Instance.ViewedPawn.CurrentShip == MyScreenHubBase.OptionalShipInfo))
			{
				MyLight.enabled = SavedQualityLevel > 1;
			}
			else
			{
				MyLight.enabled = false;
			}
		}
		// Four-column grid of 512-pixel cells: ScreenID 6 gives (1024, -512), matching the texture
		// tile chosen in UpdateScreenMaterial.
		Vector3 rootPanelPosition = new Vector3(ScreenID % 4 * 512f, ScreenID / 4 * -512f, 0f);
		if (Vector3.SqrMagnitude(rootPanelPosition - MyRootPanel.transform.localPosition) > 0.001f)
		{
			MyRootPanel.transform.localPosition = rootPanelPosition;
		}
		if (MyScreenHubBase != null)
		{
			if (MyScreenHubBase.OptionalShipInfo != null)
			{
				// Ship screens render only with no viewed pawn on the player's ship, or when the
				// viewed player is off-planet. Either startup switch being off hides them when
				// RenderingCanBeDisabled; otherwise room visibility decides. Hub-object screens
				// need the same location as the viewed player. Other screens render only while the
				// viewed player is on a planet.
				if ((PLNetworkManager.Instance.ViewedPawn == null && MyScreenHubBase.OptionalShipInfo.GetIsPlayerShip()) || (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && !PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet))
				{
					if (MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard != null && (!MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(0) || !MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(1)) && RenderingCanBeDisabled)
					{
						MyRenderer.enabled = false;
					}
					else
					{
						MyRenderer.enabled = MyRoomArea == null || MyRoomArea.IsVisible();
					}
				}
				else
				{
					MyRenderer.enabled = false;
				}
			}
			else if (MyScreenHubBase.OptionalBSO != null)
			{
				if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && MyScreenHubBase.OptionalBSO.MyTLI == PLNetworkManager.Instance.ViewedPawn.GetPlayer().MyCurrentTLI)
				{
					MyRenderer.enabled = true;
				}
				else
				{
					MyRenderer.enabled = false;
				}
			}
			else if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet)
			{
				MyRenderer.enabled = true;
			}
			else
			{
				MyRenderer.enabled = false;
			}
		}
		// Unlike the rendering check, only switch 0 stops the rest of Update here.
		if (MyScreenHubBase == null || (MyScreenHubBase.OptionalShipInfo != null && MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard != null && !MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(0) && RenderingCanBeDisabled))
		{
			return;
		}
		UpdateGlitch();
		if (MyScreenHubBase.MyCamera != null && MyScreenHubBase.MyCamera.targetTexture != MyScreenHubBase.LoadedScreenRenderTexture)
		{
			MyScreenHubBase.MyCamera.targetTexture = MyScreenHubBase.LoadedScreenRenderTexture;
			MyScreenHubBase.MyCamera.ResetAspect();
		}
		// Captured screens show at full size and opacity, and others at 95% size and 90% opacity.
		// The values are applied at once, and the transform is only rewritten when the scale
		// differs by more than 0.01.
		if (IsCapturingMouse)
		{
			TargetScale = 1f;
			TargetAlpha = 1f;
		}
		else
		{
			TargetScale = 0.95f;
			TargetAlpha = 0.9f;
		}
		Alpha = TargetAlpha;
		Scale = TargetScale * OriginalScale;
		if (!PLGlobal.FloatEquality(Scale, _transform.localScale.x, 0.01f))
		{
			_transform.localScale = new Vector3(Scale, Scale, Scale);
		}
		// Rewrites only the X rotation, from the tilt option, every frame.
		if (!LockScreenTilt)
		{
			Vector3 euler = _transform.localRotation.eulerAngles;
			euler = new Vector3(PLGlobal.ScreenTiltAlphaToValue(PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("ScreenTilt")), euler.y, euler.z);
			if (transform != null)
			{
				transform.localRotation = Quaternion.Euler(euler);
			}
		}
		MyRootPanel.alpha = Alpha;
		PLGlobal.SafeGameObjectSetActive(MyScreenHubBase.HorizontalMouseLine.gameObject, true);
		PLGlobal.SafeGameObjectSetActive(MyScreenHubBase.VerticalMouseLine.gameObject, true);
		// About one frame in 100 re-applies the hub's current theme atlas to styled elements.
		if (UnityEngine.Random.Range(0, 100) == 0)
		{
			foreach (UISprite element in AllStylizedElements)
			{
				if (element.atlas != MyScreenHubBase.ScreenThemeAtlas)
				{
					element.atlas = MyScreenHubBase.ScreenThemeAtlas;
				}
			}
		}
		if (IsCapturingMouse || FirstCapture)
		{
			FirstCapture = false;
			DoInput(MouseLoc, IsCapturingMouse, this);
		}
	}

	/// <summary>
	/// Every 0.02 to 0.08 s, on a rendered ship screen, picks a random direction and sets the
	/// glitch shader values. Priority goes corruption virus, then a live infected spider within 8
	/// units (0.343 to 1), then a spark under 6 s old, then any virus, then a claim removed under 2
	/// s ago, and otherwise zero. In the zero case the direction keeps its last value.
	/// </summary>
	protected void UpdateGlitch()
	{
		if (MyRenderer != null && MyRenderer.material != null && Time.time - LastGlitchTime > GlitchDelay && MyScreenHubBase != null && MyScreenHubBase.OptionalShipInfo != null && MyScreenHubBase.OptionalShipInfo.MyStats != null && MyRenderer.enabled)
		{
			GlitchDelay = UnityEngine.Random.Range(0.02f, 0.08f);
			LastGlitchTime = Time.time;
			Vector3 glitchDir = UnityEngine.Random.onUnitSphere;
			List<PLShipComponent> viruses = MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_VIRUS, false);
			PLVirus corruptionVirus = null;
			foreach (PLVirus virus in viruses)
			{
				if (virus.SubType == 13)
				{
					corruptionVirus = virus;
					break;
				}
			}
			bool infectedNearby = false;
			if (PLNetworkManager.Instance.CurrentGame != null)
			{
				foreach (PLPawnBase pawn in PLGameStatic.Instance.AllPawnBases)
				{
					if (pawn != null && !pawn.IsDead && pawn.PawnType == EPawnType.E_INFECTED_SPIDER)
					{
						float distSqr = Vector3.SqrMagnitude(pawn.transform.position - transform.position);
						if (distSqr < 64f)
						{
							infectedNearby = true;
							break;
						}
					}
				}
			}
			if (corruptionVirus != null)
			{
				bool disabled = IsDisabledDueToCorruptionVirus();
				if (disabled)
				{
					MyRenderer.material.SetVector("_GlitchVector", new Vector4(glitchDir.x * 50f, glitchDir.y * 50f, glitchDir.z * 50f, 0f));
				}
				else
				{
					MyRenderer.material.SetVector("_GlitchVector", new Vector4(glitchDir.x, glitchDir.y, glitchDir.z, 0f));
				}
				if (disabled)
				{
					MyRenderer.material.SetFloat("_GlitchPercent", 8f);
				}
				else
				{
					// A disabled screen gets strength 8 and a 50x direction. Otherwise strength is
					// (r1 * r2) raised to 10 - 7 * amount: with r1 * r2 = 0.5 and amount 0.5,
					// 0.5^6.5 is about 0.011.
					MyRenderer.material.SetFloat("_GlitchPercent", Mathf.Pow(UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f), 10f - 7f * corruptionVirus.Corruption_Amt));
				}
			}
			else if (infectedNearby)
			{
				MyRenderer.material.SetVector("_GlitchVector", new Vector4(glitchDir.x * 20f, glitchDir.y * 20f, glitchDir.z * 20f, 0f));
				MyRenderer.material.SetFloat("_GlitchPercent", Mathf.Pow(UnityEngine.Random.Range(0.7f, 1f), 3f));
			}
			else if (Time.time - LastSparkTime < 6f)
			{
				MyRenderer.material.SetVector("_GlitchVector", new Vector4(glitchDir.x, glitchDir.y, glitchDir.z, 0f));
				MyRenderer.material.SetFloat("_GlitchPercent", UnityEngine.Random.Range(0f, 1f));
			}
			else if (viruses.Count > 0)
			{
				MyRenderer.material.SetVector("_GlitchVector", new Vector4(glitchDir.x, glitchDir.y, glitchDir.z, 0f));
				MyRenderer.material.SetFloat("_GlitchPercent", Mathf.Pow(UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f), 10f));
			}
			else if (MyScreenHubBase.OptionalShipInfo != null && Time.time - MyScreenHubBase.OptionalShipInfo.LastClaimRemovedTime < 2f)
			{
				MyRenderer.material.SetVector("_GlitchVector", new Vector4(glitchDir.x, glitchDir.y, glitchDir.z, 0f));
				MyRenderer.material.SetFloat("_GlitchPercent", Mathf.Pow(UnityEngine.Random.Range(0f, 1f), 10f));
			}
			else
			{
				MyRenderer.material.SetFloat("_GlitchPercent", 0f);
			}
		}
	}

	/// <summary>
	/// Rect Y is the top edge in Y-up space and the rect extends down by height. For x 10, y -20, w
	/// 100, h 50, it accepts X in [10, 110) and Y in [-70, -20).
	/// </summary>
	public static bool PointWithinUIRect(Vector2 point, Rect rect)
	{
		return point.x >= rect.x && point.x < rect.xMax && point.y < rect.y && point.y >= rect.y - rect.height;
	}

	/// <summary>
	/// Faded buttons (final alpha 0.1 or below) still get hover calls but ignore clicks.
	/// </summary>
	protected virtual bool ShouldProcessButton(UIWidget inButton)
	{
		return inButton != null && inButton.gameObject.activeSelf && inButton.gameObject.activeInHierarchy && inButton.finalAlpha > 0.1f;
	}

	/// <summary>
	/// Posts the sound on this screen and on every cloned screen that mirrors it.
	/// </summary>
	public void PlaySoundEventOnAllClonedScreens(string inSFX)
	{
		PLMusic.PostEvent(inSFX, gameObject);
		foreach (PLClonedScreen clonedScreen in PLClonedScreen.AllClonedScreens)
		{
			if (clonedScreen != null && clonedScreen.MyTargetScreen == this)
			{
				PLMusic.PostEvent(inSFX, clonedScreen.gameObject);
			}
		}
	}

	/// <summary>
	/// Leaves early when the hub or target is missing or the tab menu is absent or open. It also
	/// leaves when the target allows rendering to be disabled and is not fully captured (exactly 1)
	/// or its switch 0 is off. While capturing, it sends the push-button animation on click, moves
	/// the crosshair, hit-tests buttons and feeds editable bars.
	/// </summary>
	public virtual void DoInput(Vector2 inMouseLoc, bool inCapturingMouse, PLUIScreen targetScreen)
	{
		Vector2 uiMouseLoc = screenPointToUI(new Vector3(inMouseLoc.x * 512f, inMouseLoc.y * 512f, 0f));
		mouseUpFrame = PLInput.Instance.GetButtonUp(PLInput.EInputActionName.click);
		if (MyScreenHubBase == null || targetScreen == null
			|| ((targetScreen.PlayerControlAlpha != 1f || (MyScreenHubBase.OptionalShipInfo != null && MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard != null && !MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(0))) && targetScreen.RenderingCanBeDisabled)
			|| PLTabMenu.Instance == null || PLTabMenu.Instance.TabMenuActive)
		{
			return;
		}
		if (!inCapturingMouse)
		{
			uiMouseLoc = new Vector2(-90000f, -90000f);
		}
		if (inCapturingMouse)
		{
			if (mouseUpFrame && PLNetworkManager.Instance.MyLocalPawn != null)
			{
				PLNetworkManager.Instance.MyLocalPawn.photonView.RPC("Anim_PushButton", PhotonTargets.Others, new object[0]);
			}
			if (MyScreenHubBase.HorizontalMouseLine != null && MyScreenHubBase.VerticalMouseLine != null)
			{
				// Crosshair lines are inset 5 pixels at each end: 502 / 512 gives a scale of about
				// 0.98.
				float margin = 5f;
				float lineLength = 512f - margin * 2f;
				float lineScale = lineLength / 512f;
				MyScreenHubBase.HorizontalMouseLine.transform.localPosition = screenPointToUI(new Vector3(margin, inMouseLoc.y * 512f, 0f));
				MyScreenHubBase.HorizontalMouseLine.transform.localScale = new Vector3(lineScale, lineScale, lineScale);
				MyScreenHubBase.VerticalMouseLine.transform.localPosition = screenPointToUI(new Vector3(inMouseLoc.x * 512f, margin, 0f));
				MyScreenHubBase.VerticalMouseLine.transform.localScale = new Vector3(lineScale, lineScale, lineScale);
			}
			foreach (UIWidget button in AllButtons)
			{
				if (button.isVisible)
				{
					Rect buttonRect = GetUIRectOfWidget(button);
					if (PointWithinUIRect(uiMouseLoc, buttonRect))
					{
						OnButtonHover(button);
						if (mouseUpFrame && ShouldProcessButton(button))
						{
							OnButtonClick(button);
							mouseUpFrame = false;
						}
					}
					else
					{
						OnButtonMouseAway(button);
					}
				}
			}
			foreach (PLUIEditableHorizontalBar bar in AllEditableHorizontalBars)
			{
				bar.OnInput(uiMouseLoc, inCapturingMouse);
			}
		}
	}

	/// <summary>
	/// Adds local positions from the widget up to, but not including, MyRootPanel, then adds the
	/// root's own offset. The result is in the same space as screenPointToUI. Only positions are
	/// summed; scales and rotations along the chain are not applied. A null widget returns an empty
	/// rect.
	/// </summary>
	public Rect GetUIRectOfWidget(UIWidget inWidget)
	{
		if (inWidget == null)
		{
			return default(Rect);
		}
		Rect rect = new Rect();
		Transform current = inWidget.cachedTransform;
		if (current != null)
		{
			for (; current != MyRootPanel.cachedTransform && current != null; current = current.parent)
			{
				rect.x += current.localPosition.x;
				rect.y += current.localPosition.y;
			}
			rect.x += MyRootPanel.cachedTransform.localPosition.x;
			rect.y += MyRootPanel.cachedTransform.localPosition.y;
			rect.width = inWidget.width;
			rect.height = inWidget.height;
		}
		return rect;
	}

	/// <summary>
	/// Base click plays the click sound on this screen and its clones, so overrides that skip base
	/// lose it.
	/// </summary>
	public virtual void OnButtonClick(UIWidget inButton)
	{
		PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
	}

	public virtual void OnButtonHover(UIWidget inButton)
	{
	}

	public virtual void OnButtonMouseAway(UIWidget inButton)
	{
	}

	/// <summary>
	/// Empty hooks that editable bar types call into. Subclasses override them to react to value
	/// edits.
	/// </summary>
	public virtual void OnEditValue(PLUIEditableHorizontalBar inBar)
	{
	}

	public virtual void OnEditValue(PLUIEditableReactorEditBar inBar, bool player)
	{
	}

	public virtual void OnEditValue(PLEditableDualHorizontalBar inBar)
	{
	}

	/// <summary>
	/// Returns the whole shared hub texture, holding every screen's tile, not just this one.
	/// </summary>
	public RenderTexture GetLoadedRenderTexture()
	{
		return MyScreenHubBase.LoadedScreenRenderTexture;
	}

	public delegate float GetFloatValue();

	protected delegate void OnClick();
}
