/*
 * Lets the host start a network room from a saved game. It shows the save's details and lets the
 * player edit the game name, the ship name and a private-room password. On Continue it creates a
 * Photon room and hands the fully loaded save to the network manager. The edited names are written
 * back into the header data, while the network manager is given the separately loaded full save. A
 * start requires enabled input, more than a second since the last attempt, a ready Photon
 * connection, and a game name that is unused and non-empty.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public class PLCreateGameFromFileMenu : PLMenu
{
	private SaveGameData MyData;

	private SaveGameData MyFullData;

	private bool m_IsPrivateRoom;

	private string m_Password;

	private bool m_IsOfflineRoom;

	private float LastStartGameTime;

	/// <summary>
	/// inSaveData is the header read without the galaxy; the full save, with the galaxy where the
	/// file has one, is read here once, as the load menu does, and is what the room is started from.
	/// </summary>
	public PLCreateGameFromFileMenu(SaveGameData inSaveData)
	{
		MyData = inSaveData;
		MyFullData = new SaveGameData();
		PLSaveGameIO.Instance.LoadFromFile(inSaveData.FileName, ref MyFullData, inSaveData.HasGalaxyInfo);
		// The password starts as an empty string, so lower-casing it for the hash always has a
		// value to work on.
		m_Password = string.Empty;
	}

	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		MenuTitle = "Старт игры";
	}

	public override void Draw(bool inputEnabled = true)
	{
		base.Draw(inputEnabled);
		DrawPage();
	}

	private void DrawPage()
	{
		// This title replaces the one set in Start on every draw.
		MenuTitle = "Продолжить с сохранения";
		float y = BorderRect.y + borderMargin + 150f;
		GUI.Label(new Rect(BorderRect.x + borderMargin, y, 350f, 35f), "Название игры", PLGlobal.Instance.guiStyleCreateGameOptionName);
		// IMGUI returns the edited text on each call, and both name fields cap input at 25
		// characters.
		MyData.GameName = GUI.TextField(new Rect(BorderRect.x + borderMargin + 200f, y - 17.5f, 350f, 35f), MyData.GameName, 25, PLGlobal.Instance.guiStyleMenuTextField);
		y += 50f;
		GUI.Label(new Rect(BorderRect.x + borderMargin, y, 350f, 35f), "Введите название корабля", PLGlobal.Instance.guiStyleCreateGameOptionName);
		MyData.PS_ShipName = GUI.TextField(new Rect(BorderRect.x + borderMargin + 200f, y - 17.5f, 350f, 35f), MyData.PS_ShipName, 25, PLGlobal.Instance.guiStyleMenuTextField);
		y += 50f;
		// The two branches differ only in style, so the toggle shows its active look while it is
		// on.
		if (m_IsPrivateRoom)
		{
			m_IsPrivateRoom = GUI.Toggle(new Rect(BorderRect.x + borderMargin + 200f, y - 17.5f, 35f, 35f), m_IsPrivateRoom, string.Empty, PLGlobal.Instance.guiStyleMenuToggleActive);
		}
		else
		{
			m_IsPrivateRoom = GUI.Toggle(new Rect(BorderRect.x + borderMargin + 200f, y - 17.5f, 35f, 35f), m_IsPrivateRoom, string.Empty, PLGlobal.Instance.guiStyleMenuToggle);
		}
		GUI.Label(new Rect(BorderRect.x + borderMargin, y, 200f, 35f), "Приватная игра", PLGlobal.Instance.guiStyleCreateGameOptionName);
		y += 50f;
		// The password row and its 40-pixel gap appear only while the room is private.
		if (m_IsPrivateRoom)
		{
			GUI.Label(new Rect(BorderRect.x + borderMargin, y, 200f, 35f), "Пароль", PLGlobal.Instance.guiStyleCreateGameOptionName);
			m_Password = GUI.PasswordField(new Rect(BorderRect.x + borderMargin + 200f, y - 17.5f, 350f, 35f), m_Password, '*', PLGlobal.Instance.guiStyleMenuTextField);
			y += 40f;
		}
		Rect footerRect = new Rect(BorderRect.x, BorderRect.y + BorderRect.height - 100f, BorderRect.width, 100f);
		y += 20f;
		GUI.Label(new Rect(BorderRect.x + borderMargin, y, 200f, 35f), "--- Иформация о игре ---", PLGlobal.Instance.guiStyleCreateGameOptionName);
		y += 30f;
		GUI.Label(new Rect(BorderRect.x + borderMargin, y, 200f, 35f), "Сохранено: " + MyData.SavedDateTime, PLGlobal.Instance.guiStyleCreateGameOptionName);
		y += 30f;
		GUI.Label(new Rect(BorderRect.x + borderMargin, y, 200f, 35f), "Уровень: " + MyData.CrewLevel + " (" + MyData.CrewXP + " XP)", PLGlobal.Instance.guiStyleCreateGameOptionName);
		y += 30f;
		GUI.Label(new Rect(BorderRect.x + borderMargin, y, 200f, 35f), "Кредиты: " + MyData.CrewCredits, PLGlobal.Instance.guiStyleCreateGameOptionName);
		y += 30f;
		GUI.Label(new Rect(BorderRect.x + borderMargin, y, 200f, 35f), "Топливн.капсулы: " + MyData.PS_Fuel, PLGlobal.Instance.guiStyleCreateGameOptionName);
		y += 30f;
		GUI.Label(new Rect(BorderRect.x + borderMargin, y, 200f, 35f), "Галактика: " + MyData.GalaxySeed, PLGlobal.Instance.guiStyleCreateGameOptionName);
		y += 30f;
		string shipTypeName = string.Empty;
		// The stored int is cast to the ship enum. shipTypeIndex is this menu's own position for
		// the type, sent as Ship_Type. Example: E_ROLAND gives its name and index 4, sent as "4".
		// A type with no case leaves the name empty and the index at 0.
		EShipType shipType = (EShipType)MyData.PS_ShipType;
		int shipTypeIndex = 0;
		switch (shipType)
		{
		case EShipType.E_INTREPID:
			shipTypeName = "Бесстрашный";
			shipTypeIndex = 0;
			break;
		case EShipType.E_WDCRUISER:
			shipTypeName = "W.D. Крейсер";
			shipTypeIndex = 1;
			break;
		case EShipType.E_STARGAZER:
			shipTypeName = "Звездочет";
			shipTypeIndex = 2;
			break;
		case EShipType.E_INTREPID_SC:
			shipTypeName = "Бесстрашный Особый";
			shipTypeIndex = 3;
			break;
		case EShipType.E_ROLAND:
			shipTypeName = "Роланд";
			shipTypeIndex = 4;
			break;
		case EShipType.E_DESTROYER:
			shipTypeName = "W.D. Уничтожитель";
			shipTypeIndex = 5;
			break;
		case EShipType.E_CARRIER:
			shipTypeName = "Перевозчик";
			shipTypeIndex = 6;
			break;
		case EShipType.E_OUTRIDER:
			shipTypeName = "Агент";
			shipTypeIndex = 7;
			break;
		}
		GUI.Label(new Rect(BorderRect.x + borderMargin, y, 200f, 35f), "Корабль: " + shipTypeName, PLGlobal.Instance.guiStyleCreateGameOptionName);
		y += 30f;
		GUI.Label(new Rect(BorderRect.x + borderMargin, y, 200f, 35f), "Режим только одной смерти: " + MyData.IronmanMode, PLGlobal.Instance.guiStyleCreateGameOptionName);
		// Shown when the save header has no galaxy data.
		if (!MyData.HasGalaxyInfo)
		{
			y += 30f;
			GUI.Label(new Rect(BorderRect.x + borderMargin, y, 200f, 35f), "NOTE: Galaxy data will need to be recreated to add new content.", PLGlobal.Instance.guiStyleCreateGameOptionName);
		}
		y += 40f;
		// The click is tested first, so the time checks only matter on a click. A start needs more
		// than one second since the last attempt.
		if (GUI.Button(new Rect(BorderRect.xMax - 180f - borderMargin, BorderRect.yMax - 90f - borderMargin, 150f, 70f), "Продолжить", PLGlobal.Instance.guiStyleEngageMenuButton) && m_InputEnabled && Time.time - LastStartGameTime > 0.2f && Time.time - LastStartGameTime > 1f)
		{
			// The time is stamped before the connection check, so an attempt that ends at the
			// reconnect menu also starts the one-second wait.
			LastStartGameTime = Time.time;
			if (!PhotonNetwork.connectedAndReady)
			{
				MainMenu.AddActiveMenu(new PLPhotonReconnectMenu());
				return;
			}
			// The else branch covers a name that is already taken, as well as an empty game name
			// or ship name.
			if (!PLGlobal.CheckIfRoomExists(MyData.GameName) && !(MyData.GameName == string.Empty) && !(MyData.PS_ShipName == string.Empty))
			{
				// Stored in the options as the last created ship and game names.
				PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("LastCreatedShipName", MyData.PS_ShipName);
				PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("LastCreatedGameName", MyData.GameName);
				Hashtable hashtable = new Hashtable();
				hashtable.Add("Ship_Name", MyData.PS_ShipName);
				hashtable.Add("Ship_Type", shipTypeIndex.ToString());
				hashtable.Add("CurrentPlayersPlusBots", 1);
				hashtable.Add("Private", m_IsPrivateRoom);
				PLNetworkManager.Instance.IsPrivateGame = m_IsPrivateRoom;
				// The hash is set from the lower-cased password whether or not the room is
				// private.
				PLNetworkManager.Instance.PrivateGameHash = PLGlobal.GetMd5Hash(m_Password.ToLower());
				// Only these keys show in the lobby listing.
				string[] lobbyProperties = new string[4] { "Ship_Name", "Private", "Ship_Type", "CurrentPlayersPlusBots" };
				RoomOptions roomOptions = new RoomOptions();
				roomOptions.isOpen = true;
				roomOptions.isVisible = true;
				roomOptions.maxPlayers = 5;
				roomOptions.customRoomPropertiesForLobby = lobbyProperties;
				roomOptions.customRoomProperties = hashtable;
				PhotonNetwork.CreateRoom(MyData.GameName, roomOptions, new TypedLobby());
				// The wait coroutine is started by name, then the full save goes to the network
				// manager, and the loader is marked as waiting on the network.
				PLNetworkManager.Instance.StartCoroutine("ServerWaitForNetwork");
				PLNetworkManager.Instance.OnServerCreatedRoomFromSaveInfo(MyFullData);
				PLLoader.Instance.IsWaitingOnNetwork = true;
			}
			else
			{
				MainMenu.AddActiveMenu(new PLErrorMessageMenu("Название игры <color=blue>" + MyData.GameName + "</color> уже есть!"));
			}
		}
	}
}
