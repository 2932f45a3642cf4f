/*
 * Drives the server browser. Each frame while visible, Update reads the room list from
 * PhotonNetwork, filters it by the full and private toggles, sorts it by the chosen mode, and lays
 * out one row per room. Rows are reused when they match by room name, and rows not seen this frame
 * are destroyed. Clicking a row goes through OnClickJGE. A public room is joined at once, while a
 * private room's row is remembered so the password window shows, and AttemptJoinPrivateGame then
 * hashes the typed password and joins. Toggle states are stored in the options as "true"/"false"
 * strings and read back in Enter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PLUIPlayMenu : PLUIMenu
{
	/// <summary>
	/// Set in Awake, so it refers to the last instance that woke.
	/// </summary>
	public static PLUIPlayMenu Instance;
	public Transform JoinGameGrid;
	public RectTransform JoinGameScrollContent;
	public GameObject JoinGameElementPrefab;
	public GameObject PrivateGameWindow;
	public InputField PrivateGamePassword;
	public Text PrivateGameName;
	public Toggle ShowFullGamesToggle;
	public Toggle ShowPrivateGamesToggle;
	public Button[] SortModeButtons;
	/// <summary>
	/// Rows currently on screen. Each is kept only while its room name appears in the filtered
	/// list.
	/// </summary>
	private List<PLUIPlayMenu.UIJoinGameElement> m_JoinGameElements = new List<PLUIPlayMenu.UIJoinGameElement>();
	/// <summary>
	/// Non-null exactly while the password window should show, because Update activates the window
	/// from this value.
	/// </summary>
	private PLUIPlayMenu.UIJoinGameElement PrivateGameTryingToJoinElement;
	/// <summary>
	/// 0 sorts by name, 1 by ship type and 2 by player count. Any other value falls back to name
	/// order, but only indices 0 to 2 have a button to highlight.
	/// </summary>
	private int SortMode;
	private void Awake()
	{
		PLUIPlayMenu.Instance = this;
	}
	public override void Enter()
	{
		base.Enter();
		// Both capitalisations of true are accepted, and any other stored value leaves the toggle
		// off.
		this.ShowFullGamesToggle.isOn = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("ShowFullGames") == "True" || PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("ShowFullGames") == "true");
		this.ShowPrivateGamesToggle.isOn = (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("ShowPrivateGames") == "True" || PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("ShowPrivateGames") == "true");
	}
	public void ClearFilters()
	{
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ShowFullGames", "true");
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ShowPrivateGames", "true");
		this.ShowFullGamesToggle.isOn = true;
		this.ShowPrivateGamesToggle.isOn = true;
	}
	/// <summary>
	/// Depth-first search of all descendants, but not the parent itself, returning the first match.
	/// A child is tested by name before its own subtree is searched, so an earlier sibling's
	/// subtree wins over a later direct child. Returns null when nothing matches.
	/// </summary>
	private GameObject GetGOOfNameThatIsChildOfGameObject(string name, GameObject parent)
	{
		foreach (Transform transform in parent.transform)
		{
			if (transform.name == name)
			{
				return transform.gameObject;
			}
			GameObject found = this.GetGOOfNameThatIsChildOfGameObject(name, transform.gameObject);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
	public void StartCrew()
	{
		PLMusic.PostEvent("play_sx_playermenu_click_major", base.gameObject);
		PLNetworkManager.Instance.MainMenu.CloseActiveMenu();
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLCreateGameMenu());
	}
	public void OnClickJGE(PLUIPlayMenu.UIJoinGameElement jge)
	{
		// A room counts as private only when it carries the flag set to true. Private rooms are
		// not joined here but wait for the password window.
		if (jge.Room.customProperties.ContainsKey("Private") && (bool)jge.Room.customProperties["Private"])
		{
			this.PrivateGameTryingToJoinElement = jge;
			this.PrivateGameName.text = PLReadableStringManager.Instance.GetFormattedResultFromInputString(jge.Room.name);
		}
		else
		{
			PLNetworkManager.Instance.IsPrivateGame = false;
			// Cleared so a hash left from an earlier private attempt is not carried into a public
			// join.
			PLNetworkManager.Instance.PrivateGameHash = string.Empty;
			this.ActuallyJoinRoom(jge.Room);
		}
	}
	public void ClosePrivateWindow()
	{
		// Clearing this hides the password window on the next Update.
		this.PrivateGameTryingToJoinElement = null;
	}
	public void AttemptJoinPrivateGame()
	{
		if (this.PrivateGameTryingToJoinElement != null)
		{
			PLNetworkManager.Instance.IsPrivateGame = true;
			// The password is lowercased before hashing, so matching ignores case, and only the
			// hash is kept on the network manager.
			PLNetworkManager.Instance.PrivateGameHash = PLGlobal.GetMd5Hash(this.PrivateGamePassword.text.ToLower());
			this.ActuallyJoinRoom(this.PrivateGameTryingToJoinElement.Room);
		}
	}
	public void SetSortMode(int sortMode)
	{
		this.SortMode = sortMode;
	}
	protected override void Update()
	{
		base.Update();
		if (!this.Visuals.activeSelf)
		{
			return;
		}
		// Toggle states are written back every visible frame, so the stored options follow the UI.
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ShowFullGames", (!this.ShowFullGamesToggle.isOn) ? "false" : "true");
		PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ShowPrivateGames", (!this.ShowPrivateGamesToggle.isOn) ? "false" : "true");
		bool showFullGames = this.ShowFullGamesToggle.isOn;
		bool showPrivateGames = this.ShowPrivateGamesToggle.isOn;
		List<RoomInfo> rooms = new List<RoomInfo>();
		foreach (RoomInfo roomInfo in PhotonNetwork.GetRoomList())
		{
			if (roomInfo != null)
			{
				int maxPlayers = roomInfo.maxPlayers;
				// Rooms that report no player count are treated as full, so they disappear when
				// full games are hidden.
				int currentPlayers = maxPlayers;
				bool isPrivate = false;
				if (roomInfo.customProperties.ContainsKey("CurrentPlayersPlusBots"))
				{
					currentPlayers = (int)roomInfo.customProperties["CurrentPlayersPlusBots"];
				}
				if (roomInfo.customProperties.ContainsKey("Private"))
				{
					isPrivate = (bool)roomInfo.customProperties["Private"];
				}
				if (showFullGames || currentPlayers < maxPlayers)
				{
					if (showPrivateGames || !isPrivate)
					{
						rooms.Add(roomInfo);
					}
				}
			}
		}
		PLGlobal.SafeGameObjectSetActive(this.PrivateGameWindow, this.PrivateGameTryingToJoinElement != null);
		// Expects SortModeButtons to hold at least three entries, one per sort mode.
		for (int i = 0; i < 3; i++)
		{
			if (this.SortMode == i)
			{
				this.SortModeButtons[i].colors = PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock;
			}
			else
			{
				this.SortModeButtons[i].colors = PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock_Muted;
			}
		}
		switch (this.SortMode)
		{
		case 0:
		default:
			rooms.Sort((RoomInfo p1, RoomInfo p2) => p1.name.CompareTo(p2.name));
			break;
		case 1:
			rooms.Sort(delegate(RoomInfo p1, RoomInfo p2)
			{
				if (p1.customProperties.ContainsKey("Ship_Type") && p2.customProperties.ContainsKey("Ship_Type"))
				{
					// Ship types compare by their string values. If either room lacks the
					// property, the pair compares by name.
					return p1.customProperties["Ship_Type"].ToString().CompareTo(p2.customProperties["Ship_Type"].ToString());
				}
				return p1.name.CompareTo(p2.name);
			});
			break;
		case 2:
			rooms.Sort(delegate(RoomInfo p1, RoomInfo p2)
			{
				if (p1.customProperties.ContainsKey("CurrentPlayersPlusBots") && p2.customProperties.ContainsKey("CurrentPlayersPlusBots"))
				{
					// Counts are compared through their ToString text. If either count is missing,
					// the pair compares by name.
					return p1.customProperties["CurrentPlayersPlusBots"].ToString().CompareTo(p2.customProperties["CurrentPlayersPlusBots"].ToString());
				}
				return p1.name.CompareTo(p2.name);
			});
			break;
		}
		// Rows stack downward 55 units apart in sorted order, so the third room sits at y = -110.
		float yOffset = 0f;
		foreach (RoomInfo room in rooms)
		{
			// Matched by room name, so a room keeps the same row object across frames.
			PLUIPlayMenu.UIJoinGameElement jge = this.GetJoinGameElementFromRoomInfo(room);
			if (jge == null)
			{
				jge = new PLUIPlayMenu.UIJoinGameElement();
				jge.Room = room;
				// A new row is parented under the grid and reset to an identity local transform.
				// Its labels are found by child name, so the prefab needs GameName, ShipType,
				// Players and LockedIcon children.
				GameObject elementObject = UnityEngine.Object.Instantiate<GameObject>(this.JoinGameElementPrefab);
				elementObject.transform.parent = this.JoinGameGrid.transform;
				elementObject.transform.localPosition = Vector3.zero;
				elementObject.transform.localRotation = Quaternion.identity;
				elementObject.transform.localScale = Vector3.one;
				jge.Root = elementObject;
				jge.GameName = this.GetGOOfNameThatIsChildOfGameObject("GameName", elementObject).GetComponent<Text>();
				jge.ShipType = this.GetGOOfNameThatIsChildOfGameObject("ShipType", elementObject).GetComponent<Text>();
				jge.Players = this.GetGOOfNameThatIsChildOfGameObject("Players", elementObject).GetComponent<Text>();
				jge.LockedIcon = this.GetGOOfNameThatIsChildOfGameObject("LockedIcon", elementObject).GetComponent<Image>();
				jge.Button = elementObject.GetComponent<Button>();
				// The closure captures this row, so a click hands the row and its stored room to
				// OnClickJGE.
				jge.Button.onClick.AddListener(delegate()
				{
					this.OnClickJGE(jge);
				});
				this.m_JoinGameElements.Add(jge);
			}
			// Marks the row as seen this frame. Unmarked rows are destroyed at the end of Update.
			jge.LastProcessedFrame = Time.frameCount;
			string shipTypeName = "N/A";
			if (room.customProperties.ContainsKey("Ship_Type"))
			{
				string shipTypeValue = (string)room.customProperties["Ship_Type"];
				// Any value other than N/A must parse as an EShipType name or Enum.Parse throws.
				// Parsed values with no case below still show N/A.
				if (shipTypeValue != "N/A")
				{
					EShipType shipType = (EShipType)Enum.Parse(typeof(EShipType), shipTypeValue);
					switch (shipType)
					{
					case EShipType.E_INTREPID:
						shipTypeName = "Intrepid";
						break;
					case EShipType.E_INTREPID_SC:
						shipTypeName = "Intrepid SC";
						break;
					case EShipType.E_ROLAND:
						shipTypeName = "Roland";
						break;
					case EShipType.E_DESTROYER:
						shipTypeName = "W.D. Destroyer";
						break;
					case EShipType.E_CARRIER:
						shipTypeName = "Carrier";
						break;
					case EShipType.E_WDCRUISER:
						shipTypeName = "W.D. Cruiser";
						break;
					case EShipType.E_STARGAZER:
						shipTypeName = "Stargazer";
						break;
					case EShipType.E_OUTRIDER:
						shipTypeName = "Outrider";
						break;
					case EShipType.E_ALCHEMIST:
						shipTypeName = "Alchemist";
						break;
					case EShipType.E_FLUFFY_DELIVERY:
						shipTypeName = "Fluffy One";
						break;
					}
				}
			}
			jge.GameName.text = PLReadableStringManager.Instance.GetFormattedResultFromInputString(room.name);
			jge.ShipType.text = shipTypeName;
			if (room.customProperties.ContainsKey("CurrentPlayersPlusBots"))
			{
				// Shows text such as "3 / 4", or "- / 4" when the count is missing.
				jge.Players.text = room.customProperties["CurrentPlayersPlusBots"].ToString() + " / " + room.maxPlayers.ToString();
			}
			else
			{
				jge.Players.text = "- / " + room.maxPlayers.ToString();
			}
			if (room.customProperties.ContainsKey("Private") && (bool)room.customProperties["Private"])
			{
				jge.LockedIcon.enabled = true;
			}
			else
			{
				jge.LockedIcon.enabled = false;
			}
			jge.Root.transform.localPosition = new Vector3(0f, yOffset, 0f);
			yOffset -= 55f;
		}
		// Height is 55 per row plus 50 padding, so 4 rows give 270.
		this.JoinGameScrollContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, this.m_JoinGameElements.Count * 55f + 50f);
		using (List<PLUIPlayMenu.UIJoinGameElement>.Enumerator elementEnumerator = this.m_JoinGameElements.GetEnumerator())
		{
			while (elementEnumerator.MoveNext())
			{
				PLUIPlayMenu.UIJoinGameElement element = elementEnumerator.Current;
				// Destroy runs before RemoveAll applies the same stale test, so each stale row
				// loses both its GameObject and its list entry in the same frame.
				if (Time.frameCount - element.LastProcessedFrame > 0)
				{
					UnityEngine.Object.Destroy(element.Root);
				}
			}
		}
		this.m_JoinGameElements.RemoveAll((PLUIPlayMenu.UIJoinGameElement item) => Time.frameCount - item.LastProcessedFrame > 0);
	}
	/// <summary>
	/// Linear search by room name that returns null when no row exists yet.
	/// </summary>
	private PLUIPlayMenu.UIJoinGameElement GetJoinGameElementFromRoomInfo(RoomInfo roomInfo)
	{
		foreach (PLUIPlayMenu.UIJoinGameElement element in this.m_JoinGameElements)
		{
			if (element.Room.name == roomInfo.name)
			{
				return element;
			}
		}
		return null;
	}
	public void ActuallyJoinRoom(RoomInfo room)
	{
		// Joins only when the room reports a player count below maxPlayers. Otherwise, including
		// when the property is absent, the call does nothing.
		if (room.customProperties.ContainsKey("CurrentPlayersPlusBots") && (int)room.customProperties["CurrentPlayersPlusBots"] < room.maxPlayers)
		{
			PLNetworkManager.Instance.JoinRoom(room);
			PLNetworkManager.Instance.StartCoroutine("ServerWaitForNetwork");
			PLLoader.Instance.IsWaitingOnNetwork = true;
		}
	}
	/// <summary>
	/// One room row: its instantiated object, its cached child components, the room it was created
	/// for, and the frame it was last refreshed.
	/// </summary>
	public class UIJoinGameElement
	{
		public GameObject Root;
		public Button Button;
		public Text GameName;
		public Text Players;
		public Text ShipType;
		public RoomInfo Room;
		public Image LockedIcon;
		public int LastProcessedFrame;
	}
}
