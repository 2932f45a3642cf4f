using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game HUD: chat, crew warnings, text tooltips, the missile lock-on marker and the list of
/// nearby ships on the right. The pre-game menus also use its UIAttach point, so it exists from
/// boot on and lives across scene loads. Chat, warnings and tooltips are drawn with IMGUI; the
/// missile marker and the ship list are scene objects assigned in the HUD prefab.
/// </summary>
public class PLInGameUI : MonoBehaviour
{
	public class DisplayShipRightInfo
	{
		public GameObject Root;

		public PLShipInfoBase ShipInfo;
	}

	public static PLInGameUI Instance;

	/// <summary>
	/// Where world-space UI (the VR menus, the tab menu) is placed: a point in front of the view,
	/// assigned in the HUD prefab.
	/// </summary>
	public Transform UIAttach;

	/// <summary>
	/// World-space lock-on marker; PLPlayer and PLTurret show, place and fill it.
	/// </summary>
	public Transform MissileLockUI;

	public Text MissileInfoLabel;

	public Text MissileAmmoLabel;

	public Text MissileLockTimer;

	public Image MissileLockOnSystemIcon;

	public Image MissileLockOnSprite;

	/// <summary>
	/// One icon per ship system, indexed by a missile launcher's TargetedSystemID.
	/// </summary>
	public Sprite[] SystemIconSprites;

	/// <summary>
	/// The grid that lists nearby ships (optional), and the entry prefab made for each.
	/// </summary>
	public PLRightShipsUIGrid RightShipsGrid;

	public GameObject DisplayShipRightInfoPrefab;

	public List<DisplayShipRightInfo> AllDisplayRightShipRightInfos = new List<DisplayShipRightInfo>();

	/// <summary>
	/// Queued crew warnings, shown one at a time for CrewWarningDisplayTime seconds each.
	/// </summary>
	public List<CrewWarningTimingInfo> CrewWarning_TimingInfos = new List<CrewWarningTimingInfo>();

	/// <summary>
	/// Set when the chat changed in a way the HUD cannot see (chat closed, new message); the chat
	/// text is rebuilt on the next frame.
	/// </summary>
	public bool ForceChatTextAsDirty;

	/// <summary>
	/// The HUD is hidden when the "ShowInGameHUD" option is "0".
	/// </summary>
	public bool UIIsHidden
	{
		get
		{
			return PLXMLOptionsIO.Instance != null && PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("ShowInGameHUD") == "0";
		}
	}

	private const float CrewWarningDisplayTime = 3f;

	private const int ChatLinesShown = 8;

	/// <summary>
	/// Order IDs 0 to 7 are the fixed orders; 8 and up are the captain's custom orders (their text
	/// is PLServer.CustomCaptainsOrderText), which callers label "(C1)", "(C2)" ... The names follow
	/// what each order makes the crew AI do.
	/// </summary>
	private static readonly string[] CaptainOrderTexts = new string[]
	{
		"No Orders",
		"Order 1",
		"Investigate",
		"Man Stations",
		"Stay Near Captain",
		"Order 5",
		"Repel Boarders",
		"Order 7"
	};

	private static readonly Regex ChatClassTagStart = new Regex("\\[&%~\\[C(-?\\d+) ");

	private string m_ChatText = string.Empty;

	private int m_ChatCachedLineCount = -1;

	private string m_ChatCachedTypingText;

	private static string s_TooltipLargeTitle = string.Empty;

	private static string s_TooltipLargeText = string.Empty;

	private static bool s_TooltipLargeShowProgress;

	private static float s_TooltipLargeProgress;

	private static int s_TooltipLargeFrame = int.MinValue;

	private static string s_TooltipMiniText = string.Empty;

	private static bool s_TooltipMiniVisible;

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(this);
		PLInGameUI.Instance = this;
	}

	/// <summary>
	/// The color with its alpha replaced.
	/// </summary>
	public static Color FromAlpha(Color inColor, float inAlpha)
	{
		inColor.a = inAlpha;
		return inColor;
	}

	/// <summary>
	/// Shows the large tooltip for this frame only; callers set it every frame while hovering.
	/// </summary>
	public static void SetTooltipLargeText(string inTitle, string inText, bool inShowProgress = false, float inProgress = 0f)
	{
		s_TooltipLargeTitle = inTitle;
		s_TooltipLargeText = inText;
		s_TooltipLargeShowProgress = inShowProgress;
		s_TooltipLargeProgress = inProgress;
		s_TooltipLargeFrame = Time.frameCount;
	}

	/// <summary>
	/// Sets the small tooltip by the mouse; it stays until HideTooltipMini.
	/// </summary>
	public static void SetTooltipMiniText(string inText, bool inVisible)
	{
		s_TooltipMiniText = inText;
		s_TooltipMiniVisible = inVisible;
	}

	public static void HideTooltipMini()
	{
		s_TooltipMiniVisible = false;
	}

	/// <summary>
	/// Called when a new captain's order arrives, just before PLServer stores it. The crew is told;
	/// the captain, who gave it, is not.
	/// </summary>
	public static void OnNewCaptainOrderID()
	{
		PLPlayer localPlayer = (PLNetworkManager.Instance != null) ? PLNetworkManager.Instance.LocalPlayer : null;
		if (PLInGameUI.Instance != null && (localPlayer == null || localPlayer.GetClassID() != 0))
		{
			PLInGameUI.Instance.CrewWarning_TimingInfos.Add(new CrewWarningTimingInfo("NEW CAPTAIN'S ORDER", Color.white, EWarningType.E_NORMAL));
		}
	}

	public string GetTextOfCaptainOrderID(int inID)
	{
		if (inID >= 0 && inID < CaptainOrderTexts.Length)
		{
			return CaptainOrderTexts[inID];
		}
		return PLServer.CustomCaptainsOrderText(inID - 8);
	}

	/// <summary>
	/// The master client ends the current warp for everyone (the warp screen offers this once the
	/// warp has run long enough).
	/// </summary>
	public void WarpSkipButtonClicked()
	{
		if (PhotonNetwork.isMasterClient && PLEncounterManager.Instance.PlayerShip != null)
		{
			PLEncounterManager.Instance.PlayerShip.photonView.RPC("SkipWarp", PhotonTargets.All, new object[0]);
		}
	}

	public void ClearCrewWarnings()
	{
		this.CrewWarning_TimingInfos.Clear();
	}

	/// <summary>
	/// In VR, moves the HUD in front of UIAttach after the head pose is final for the frame.
	/// </summary>
	public void LastMinuteVRPositioning()
	{
		base.transform.position = this.UIAttach.position + this.UIAttach.forward * PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VRUIDepth");
		base.transform.rotation = this.UIAttach.rotation;
	}

	private void Update()
	{
		this.UpdateCrewWarnings();
		this.UpdateChatText();
		this.UpdateDisplayShipRightInfos();
	}

	/// <summary>
	/// The first queued warning starts its display time when it reaches the front and is dropped
	/// when that time is up.
	/// </summary>
	private void UpdateCrewWarnings()
	{
		if (this.CrewWarning_TimingInfos.Count == 0)
		{
			return;
		}
		CrewWarningTimingInfo current = this.CrewWarning_TimingInfos[0];
		if (current.TimeStartDisplay == float.MinValue)
		{
			current.TimeStartDisplay = Time.time;
		}
		else if (Time.time - current.TimeStartDisplay > CrewWarningDisplayTime)
		{
			this.CrewWarning_TimingInfos.RemoveAt(0);
		}
	}

	/// <summary>
	/// Rebuilds the chat from the newest console lines (index 0 is newest) when it is flagged dirty,
	/// a line was added or the typed text changed. Class tags in the lines become class colors.
	/// </summary>
	private void UpdateChatText()
	{
		PLNetworkManager nm = PLNetworkManager.Instance;
		string typingText = nm.IsTyping ? nm.CurrentChatText : null;
		if (!this.ForceChatTextAsDirty && this.m_ChatCachedLineCount == nm.ConsoleText.Count && this.m_ChatCachedTypingText == typingText)
		{
			return;
		}
		this.ForceChatTextAsDirty = false;
		this.m_ChatCachedLineCount = nm.ConsoleText.Count;
		this.m_ChatCachedTypingText = typingText;
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = Mathf.Min(ChatLinesShown, nm.ConsoleText.Count) - 1; i >= 0; i--)
		{
			stringBuilder.Append(PLInGameUI.FormatChatLine(nm.ConsoleText[i]));
			stringBuilder.Append('\n');
		}
		if (typingText != null)
		{
			stringBuilder.Append("> ");
			stringBuilder.Append(typingText);
		}
		this.m_ChatText = stringBuilder.ToString();
	}

	private static string FormatChatLine(string inLine)
	{
		string text = ChatClassTagStart.Replace(inLine, (Match match) => "<color=#" + PLPlayer.GetClassHexColorFromID(int.Parse(match.Groups[1].Value), 1f) + ">");
		return text.Replace(" ]&%~]", "</color>");
	}

	/// <summary>
	/// Keeps one entry per ship the player ship currently detects, placed in RightShipsGrid when it
	/// is set.
	/// </summary>
	private void UpdateDisplayShipRightInfos()
	{
		PLShipInfoBase playerShip = (PLEncounterManager.Instance != null) ? PLEncounterManager.Instance.PlayerShip : null;
		bool changed = false;
		for (int i = this.AllDisplayRightShipRightInfos.Count - 1; i >= 0; i--)
		{
			DisplayShipRightInfo info = this.AllDisplayRightShipRightInfos[i];
			if (!PLInGameUI.ShouldDisplayShip(info.ShipInfo, playerShip))
			{
				UnityEngine.Object.Destroy(info.Root);
				this.AllDisplayRightShipRightInfos.RemoveAt(i);
				changed = true;
			}
		}
		if (playerShip != null && PLEncounterManager.Instance.AllShips != null)
		{
			foreach (PLShipInfoBase ship in PLEncounterManager.Instance.AllShips.Values)
			{
				if (PLInGameUI.ShouldDisplayShip(ship, playerShip) && this.GetDisplayShipRightInfo(ship) == null)
				{
					DisplayShipRightInfo info = new DisplayShipRightInfo();
					info.ShipInfo = ship;
					info.Root = UnityEngine.Object.Instantiate<GameObject>(this.DisplayShipRightInfoPrefab);
					info.Root.name = ship.ShipName;
					if (this.RightShipsGrid != null)
					{
						info.Root.transform.SetParent(this.RightShipsGrid.transform);
					}
					this.AllDisplayRightShipRightInfos.Add(info);
					changed = true;
				}
			}
		}
		if (changed && this.RightShipsGrid != null)
		{
			this.RightShipsGrid.Reposition();
		}
	}

	private static bool ShouldDisplayShip(PLShipInfoBase inShip, PLShipInfoBase inPlayerShip)
	{
		return inShip != null && inPlayerShip != null && inShip != inPlayerShip && !inShip.HasBeenDestroyed && inShip.MySensorObjectShip != null && inShip.MySensorObjectShip.IsDetectedBy(inPlayerShip);
	}

	private DisplayShipRightInfo GetDisplayShipRightInfo(PLShipInfoBase inShip)
	{
		foreach (DisplayShipRightInfo info in this.AllDisplayRightShipRightInfos)
		{
			if (info.ShipInfo == inShip)
			{
				return info;
			}
		}
		return null;
	}

	private void OnGUI()
	{
		GUI.depth = -1;
		GUI.color = Color.white;
		// Chat and warnings belong to the game HUD; the tooltips below also serve the menus.
		if (!this.UIIsHidden && PLEncounterManager.Instance != null && !PLEncounterManager.Instance.IsInPreGame)
		{
			if (this.m_ChatText != string.Empty)
			{
				GUI.Label(new Rect(20f, Screen.height - 320f, 600f, 300f), this.m_ChatText, PLGlobal.Instance.guiStyleMenuSmallLabel);
			}
			if (this.CrewWarning_TimingInfos.Count > 0 && this.CrewWarning_TimingInfos[0].TimeStartDisplay != float.MinValue)
			{
				GUI.color = this.CrewWarning_TimingInfos[0].Color;
				GUI.Label(new Rect(0f, 80f, Screen.width, 40f), this.CrewWarning_TimingInfos[0].Text, PLGlobal.Instance.guiStyleMenuHeader);
				GUI.color = Color.white;
			}
		}
		Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		if (s_TooltipLargeFrame >= Time.frameCount - 1)
		{
			string body = s_TooltipLargeText;
			if (s_TooltipLargeShowProgress)
			{
				body = body + "\n" + Mathf.RoundToInt(Mathf.Clamp01(s_TooltipLargeProgress) * 100f).ToString() + "%";
			}
			Rect rect = new Rect(mouse.x + 20f, mouse.y + 20f, 360f, 140f);
			GUI.color = new Color(0f, 0f, 0f, 0.85f);
			GUI.Box(rect, string.Empty, PLGlobal.Instance.guiStyleMenuBG);
			GUI.color = Color.white;
			GUI.Label(new Rect(rect.x + 10f, rect.y + 8f, rect.width - 20f, 24f), s_TooltipLargeTitle, PLGlobal.Instance.guiStyleMenuSmallLabel);
			GUI.Label(new Rect(rect.x + 10f, rect.y + 36f, rect.width - 20f, rect.height - 44f), body, PLGlobal.Instance.guiStyleMenuExtraSmallLabel);
		}
		else if (s_TooltipMiniVisible && s_TooltipMiniText != string.Empty)
		{
			Rect rect = new Rect(mouse.x + 20f, mouse.y + 20f, 300f, 40f);
			GUI.color = new Color(0f, 0f, 0f, 0.85f);
			GUI.Box(rect, string.Empty, PLGlobal.Instance.guiStyleMenuBG);
			GUI.color = Color.white;
			GUI.Label(new Rect(rect.x + 8f, rect.y + 4f, rect.width - 16f, rect.height - 8f), s_TooltipMiniText, PLGlobal.Instance.guiStyleMenuExtraSmallLabel);
		}
	}
}
