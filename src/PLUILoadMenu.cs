/*
 * Lists save files page by page as clickable rows and, once one is picked, shows its details and
 * lets the host create a network room that resumes it. Update rebuilds the visible page every
 * frame from PLSaveGameIO.Instance.SaveGamesBasic, reusing rows matched by file name and
 * destroying rows not refreshed for more than two frames. Clicking a row calls LoadFromFile, which
 * fills DataToLoad and the form fields, and while DataToLoad is set Update shows the details panel
 * instead of the list. Enter clears DataToLoad and rescans the save directory, and ClickEngage
 * creates the Photon room and hands DataToLoad to the network manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PLUILoadMenu : PLUIMenu
{
	private void Awake()
	{
		// Registers this object as the shared instance; if several exist, the last one to wake
		// replaces the others.
		PLUILoadMenu.Instance = this;
	}

	public override void Enter()
	{
		base.Enter();
		// A null DataToLoad makes Update show the save list, so each visit starts at the list
		// rather than at an earlier selection.
		this.DataToLoad = null;
		PLSaveGameIO.Instance.UpdateFromSaveDir();
	}

	/// <summary>
	/// Reads the file twice: the first read passes false as the third argument and supplies the
	/// header for the version check and HasGalaxyInfo, and the second read passes that
	/// HasGalaxyInfo value into a fresh DataToLoad. If the first read fails, nothing changes. The
	/// private toggle and password are always reset, while the ironman toggle copies the save.
	/// </summary>
	private void LoadFromFile(string inFileName)
	{
		SaveGameData saveGameData = new SaveGameData();
		if (PLSaveGameIO.Instance.LoadFromFile(inFileName, ref saveGameData, false))
		{
			if (PLSaveGameIO.Instance != null && PLSaveGameIO.Instance.CheckVersionOfSaveData(saveGameData))
			{
				this.DataToLoad = new SaveGameData();
				PLSaveGameIO.Instance.LoadFromFile(inFileName, ref this.DataToLoad, saveGameData.HasGalaxyInfo);
				this.GameNameField.text = this.DataToLoad.GameName;
				this.ShipNameField.text = this.DataToLoad.PS_ShipName;
				this.PasswordField.text = string.Empty;
				this.IsPrivateGame.isOn = false;
				this.IronManMode.isOn = this.DataToLoad.IronmanMode;
			}
			else
			{
				// DataToLoad is left as it was, so the list view stays up behind the error.
				PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLErrorMessageMenu("Error loading save file! Save file format is not compatible with this version!"));
			}
		}
	}

	/// <summary>
	/// Builds one list row from the prefab, wires its button to load this save's file, and records
	/// it in DisplayedLoadUIElements so Update can find it again by file name and prune it later.
	/// </summary>
	private PLUILoadMenu.LoadUIElement CreateUIElementForData(SaveGameDataBasic data)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.LoadGamePrefab);
		gameObject.SetActive(true);
		// Passing false keeps the prefab's local values instead of preserving its world position;
		// the next three lines then reset the local transform so the grid alone places the row.
		gameObject.transform.SetParent(this.LoadUIGrid.transform, false);
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localRotation = Quaternion.identity;
		PLUILoadMenu.LoadUIElement loadUIElement = new PLUILoadMenu.LoadUIElement();
		loadUIElement.Data = data;
		loadUIElement.Root = gameObject;
		// Only direct children named exactly "Text" and "Time" are picked up, and Update writes to
		// both without a null check, so the prefab must contain them.
		foreach (object obj in gameObject.transform)
		{
			Transform transform = (Transform)obj;
			if (transform.name == "Text")
			{
				loadUIElement.Label = transform.GetComponent<Text>();
			}
			else if (transform.name == "Time")
			{
				loadUIElement.Time = transform.GetComponent<Text>();
			}
		}
		loadUIElement.Button = gameObject.GetComponent<Button>();
		loadUIElement.Button.onClick.AddListener(delegate()
		{
			this.LoadFromFile(data.FileName);
		});
		this.DisplayedLoadUIElements.Add(loadUIElement);
		return loadUIElement;
	}

	/// <summary>
	/// Linear search by file name; null means the save has no row yet, which makes Update create
	/// one.
	/// </summary>
	private PLUILoadMenu.LoadUIElement GetElementForData(SaveGameDataBasic data)
	{
		foreach (PLUILoadMenu.LoadUIElement loadUIElement in this.DisplayedLoadUIElements)
		{
			if (loadUIElement.Data.FileName == data.FileName)
			{
				return loadUIElement;
			}
		}
		return null;
	}

	/// <summary>
	/// Attempts are throttled to one per second, and the timestamp is set before the checks, so a
	/// rejected attempt also starts the wait. A missing connection opens the reconnect menu. A
	/// taken room name, an empty game name and an empty ship name all show the same message.
	/// </summary>
	public void ClickEngage()
	{
		if (Time.time - this.LastStartGameTime > 1f)
		{
			this.LastStartGameTime = Time.time;
			if (!PhotonNetwork.connectedAndReady)
			{
				PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLPhotonReconnectMenu());
				return;
			}
			if (PLGlobal.CheckIfRoomExists(this.GameNameField.text) || !(this.GameNameField.text != string.Empty) || !(this.ShipNameField.text != string.Empty))
			{
				PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLErrorMessageMenu("The game name <color=blue>" + this.GameNameField.text + "</color> is currently in use!"));
				return;
			}
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("LastCreatedShipName", this.ShipNameField.text);
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("LastCreatedGameName", this.GameNameField.text);
			Hashtable hashtable = new Hashtable();
			hashtable.Add("Ship_Name", this.ShipNameField.text);
			hashtable.Add("Ship_Type", "N/A");
			hashtable.Add("CurrentPlayersPlusBots", 1);
			hashtable.Add("Private", this.IsPrivateGame.isOn);
			PLNetworkManager.Instance.IsPrivateGame = this.IsPrivateGame.isOn;
			// Lowercasing before hashing makes passwords that differ only in letter case produce
			// the same hash.
			PLNetworkManager.Instance.PrivateGameHash = PLGlobal.GetMd5Hash(this.PasswordField.text.ToLower());
			// These keys are the room properties exposed to the lobby listing; each one matches a
			// key added to the hashtable above.
			string[] array = new string[]
			{
				"Ship_Name",
				"Private",
				"Ship_Type",
				"CurrentPlayersPlusBots"
			};
			RoomOptions roomOptions = new RoomOptions();
			roomOptions.isOpen = true;
			roomOptions.isVisible = true;
			// Room capacity is five players.
			roomOptions.maxPlayers = 5;
			roomOptions.customRoomPropertiesForLobby = array;
			roomOptions.customRoomProperties = hashtable;
			PhotonNetwork.CreateRoom(this.GameNameField.text, roomOptions, new TypedLobby());
			// Room creation, the waiting coroutine and the save hand-off are started back to back,
			// and the loader is then marked as waiting on the network.
			PLNetworkManager.Instance.StartCoroutine("ServerWaitForNetwork");
			PLNetworkManager.Instance.OnServerCreatedRoomFromSaveInfo(this.DataToLoad);
			PLLoader.Instance.IsWaitingOnNetwork = true;
		}
	}

	/// <summary>
	/// Maps the saved ship type to a display name and an index from 0 to 8. Any other value gives
	/// an empty name and -1. For example, E_ROLAND gives "Roland" and 4.
	/// </summary>
	private void getShipNameAndTypeFromData(SaveGameData data, out string shipName, out int shipTypeID)
	{
		switch ((EShipType)data.PS_ShipType)
		{
		case EShipType.E_INTREPID:
			shipName = "Intrepid";
			shipTypeID = 0;
			break;
		case EShipType.E_WDCRUISER:
			shipName = "W.D. Cruiser";
			shipTypeID = 1;
			break;
		case EShipType.E_STARGAZER:
			shipName = "Stargazer";
			shipTypeID = 2;
			break;
		case EShipType.E_INTREPID_SC:
			shipName = "Intrepid SC";
			shipTypeID = 3;
			break;
		case EShipType.E_ROLAND:
			shipName = "Roland";
			shipTypeID = 4;
			break;
		case EShipType.E_DESTROYER:
			shipName = "W.D. Destroyer";
			shipTypeID = 5;
			break;
		case EShipType.E_CARRIER:
			shipName = "Carrier";
			shipTypeID = 6;
			break;
		case EShipType.E_OUTRIDER:
			shipName = "Outrider";
			shipTypeID = 7;
			break;
		case EShipType.E_FLUFFY_DELIVERY:
			shipName = "Fluffy One";
			shipTypeID = 8;
			break;
		default:
			shipName = string.Empty;
			shipTypeID = -1;
			break;
		}
	}

	/// <summary>
	/// Page has no bounds here; Update wraps it into range on the next frame.
	/// </summary>
	public void NextPage()
	{
		this.Page++;
	}

	public void PrevPage()
	{
		this.Page--;
	}

	protected override void Update()
	{
		base.Update();
		float num = 0f;
		// Thirteen rows per page. The last page index is (count - 1) / 13: for 27 saves it is 26 /
		// 13 = 2, so pages 0 to 2; for 0 saves, integer division toward zero gives (0 - 1) / 13 =
		// 0. Going past either end wraps to the other.
		int num2 = 13;
		int num3 = (PLSaveGameIO.Instance.SaveGamesBasic.Count - 1) / num2;
		if (this.Page > num3)
		{
			this.Page = 0;
		}
		else if (this.Page < 0)
		{
			this.Page = num3;
		}
		if (this.Visuals.activeSelf)
		{
			if (this.DataToLoad == null)
			{
				PLGlobal.SafeGameObjectSetActive(this.GameInfo, false);
				int num4 = 0;
				foreach (SaveGameDataBasic saveGameDataBasic in PLSaveGameIO.Instance.SaveGamesBasic)
				{
					// Keeps only the indices on the current page: page 1 shows saves 13 through
					// 25.
					if (num4 >= this.Page * num2 && num4 < (this.Page + 1) * num2)
					{
						PLUILoadMenu.LoadUIElement loadUIElement = this.GetElementForData(saveGameDataBasic);
						if (loadUIElement == null)
						{
							loadUIElement = this.CreateUIElementForData(saveGameDataBasic);
						}
						loadUIElement.Label.text = Path.GetFileName(saveGameDataBasic.FileName);
						if (!PLSaveGameIO.Instance.CanLoadSaveFile(loadUIElement.Data))
						{
							Text label = loadUIElement.Label;
							// The suffix is added after the label is reset from the file name each
							// frame, so it never accumulates.
							label.text += "     (OUTDATED VERSION)";
						}
						loadUIElement.Time.text = saveGameDataBasic.SavedDateTime.ToString();
						// Rows are stacked downward from y = 0, 52 units apart, in the order of
						// SaveGamesBasic.
						loadUIElement.Root.transform.localPosition = new Vector3(0f, num, 0f);
						num -= 52f;
						// This frame stamp is what keeps the row alive through the pruning below.
						loadUIElement.LastProcessedFrame = Time.frameCount;
					}
					num4++;
				}
				foreach (PLUILoadMenu.LoadUIElement loadUIElement2 in this.DisplayedLoadUIElements)
				{
					// Rows not stamped for more than two frames, such as off-page rows or rows
					// whose file is no longer listed, are destroyed. The RemoveAll below uses the
					// same test, so the list drops exactly the destroyed rows.
					if (Time.frameCount - loadUIElement2.LastProcessedFrame > 2)
					{
						UnityEngine.Object.Destroy(loadUIElement2.Root);
					}
				}
				this.DisplayedLoadUIElements.RemoveAll((PLUILoadMenu.LoadUIElement item) => Time.frameCount - item.LastProcessedFrame > 2);
				if (this.DisplayedLoadUIElements.Count > 0)
				{
					// When nothing valid under the menu is selected, focus moves to the first row
					// for keyboard or controller navigation.
					if (!PLInput.Instance.ValidSelectedGameObject(this.Visuals.transform))
					{
						PLInput.Instance.SetSelectedGameObject(this.DisplayedLoadUIElements[0].Root, 5f);
						return;
					}
				}
			}
			else
			{
				if (!PLInput.Instance.ValidSelectedGameObject(this.Visuals.transform))
				{
					PLInput.Instance.SetSelectedGameObject(this.IsPrivateGame.gameObject, 5f);
				}
				PLGlobal.SafeGameObjectSetActive(this.GameInfo, true);
				// The password drawer is visible only while the private toggle is on.
				PLGlobal.SafeGameObjectSetActive(this.PassDrawer, this.IsPrivateGame.isOn);
				string str;
				int num5;
				this.getShipNameAndTypeFromData(this.DataToLoad, out str, out num5);
				string str2 = string.Empty;
				string str3 = str2;
				str2 = str3 + "Ship: " + str;
				str3 = str2;
				str2 = str3 + "\nSaved: " + this.DataToLoad.SavedDateTime.ToString();
				string str4 = str2;
				str2 = str4 + "\nCrew Level: " + this.DataToLoad.CrewLevel.ToString() + " (" + this.DataToLoad.CrewXP + " XP)";
				str3 = str2;
				str2 = str3 + "\nCrew Credits: " + this.DataToLoad.CrewCredits.ToString();
				str3 = str2;
				str2 = str3 + "\nFuel Capsules: " + this.DataToLoad.PS_Fuel.ToString();
				str4 = str2;
				str2 = str4 + "\nGalaxy Seed: " + this.DataToLoad.GalaxySeed.ToString();
				str3 = str2;
				str2 = str3 + "\nIronman Mode: " + this.DataToLoad.IronmanMode.ToString();
				// Saves read without galaxy info get an extra line under the details.
				if (!this.DataToLoad.HasGalaxyInfo)
				{
					str2 += "\nNOTE: Galaxy data will need to be recreated to add new content.";
				}
				this.GameInfoLabel.text = str2;
				return;
			}
		}
		else
		{
			PLGlobal.SafeGameObjectSetActive(this.GameInfo, false);
		}
	}

	public static PLUILoadMenu Instance;

	public GameObject LoadGamePrefab;

	public Transform LoadUIGrid;

	/// <summary>
	/// Null means the list view is shown; it is set only by a successful LoadFromFile and cleared
	/// by Enter.
	/// </summary>
	private SaveGameData DataToLoad;

	public GameObject GameInfo;

	public InputField GameNameField;

	public InputField ShipNameField;

	public InputField PasswordField;

	public Toggle IsPrivateGame;

	public Toggle IronManMode;

	public GameObject PassDrawer;

	public Text GameInfoLabel;

	private float LastStartGameTime;

	/// <summary>
	/// Zero-based page index, wrapped into range at the start of each Update.
	/// </summary>
	private int Page;

	/// <summary>
	/// Rows currently instantiated; rows are added by CreateUIElementForData and removed by
	/// Update's pruning.
	/// </summary>
	private List<PLUILoadMenu.LoadUIElement> DisplayedLoadUIElements = new List<PLUILoadMenu.LoadUIElement>();

	[Serializable]
	public class LoadUIElement
	{
		public SaveGameDataBasic Data;

		public GameObject Root;

		public Text Label;

		public Text Time;

		public Button Button;

		/// <summary>
		/// Frame count at the last Update that showed this row; rows older than two frames are
		/// pruned.
		/// </summary>
		public int LastProcessedFrame;
	}
}
