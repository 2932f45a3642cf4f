/*
 * Runs the new-game screen: a ship carousel over preview ship objects, a ship description, and
 * Back and Continue buttons. Continue creates a Photon room for the chosen ship. Start builds one
 * preview GameObject per entry of AvailableShipTypes and OnClose destroys them, so the list exists
 * only while the menu is open. Start must run before Draw, which indexes that list. Draw pairs
 * IMGUI controls with a uGUI menu that it activates every frame, and button clicks are echoed to
 * uGUI elements looked up by name. The stats and settings helpers draw into a rectangle passed in
 * by the caller.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public class PLCreateGameMenu : PLMenu
{
	private string GameName;

	private string ShipName;

	private string Password;

	private PLGameModeInfo CurrentGameMode;

	private int CurrentSelectedShipIndex;

	private bool m_IsPrivateRoom;

	private bool m_IsOfflineRoom;

	private bool m_IsIronmanModeActive;

	private float LastShipSelectionTime;

	/// <summary>
	/// Carousel order. CurrentSelectedShipIndex indexes both this array and AllCreatedShipInfos,
	/// which Start fills in the same order.
	/// </summary>
	private EShipType[] AvailableShipTypes = { EShipType.E_INTREPID, EShipType.E_WDCRUISER, EShipType.E_STARGAZER, EShipType.E_ROLAND, EShipType.E_DESTROYER, EShipType.E_CARRIER, EShipType.E_OUTRIDER };

	/// <summary>
	/// Preview ship objects owned by this menu and destroyed in OnClose.
	/// </summary>
	private List<PLShipInfo> AllCreatedShipInfos;

	private float LastStartGameTime;

	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		MenuTitle = "Старт игры";
		AllCreatedShipInfos = new List<PLShipInfo>();
		foreach (EShipType inType in AvailableShipTypes)
		{
			PLShipInfo shipInfo = CreateShipInfoFromType(inType);
			// Preview stats, as the uGUI menu's ships get: no network ship runs in the menu.
			shipInfo.SetupShipStats(true, true);
			AllCreatedShipInfos.Add(shipInfo);
		}
		PLUICreateGameMenu.Instance.Enter();
	}

	/// <summary>
	/// Maps a ship type to its info component and creates a GameObject named after the type. Every
	/// entry of AvailableShipTypes has a case. Any other type, such as E_INTREPID_SC, returns null
	/// without creating anything.
	/// </summary>
	private PLShipInfo CreateShipInfoFromType(EShipType inType)
	{
		Type componentType = typeof(PLShipInfo);
		switch (inType)
		{
		case EShipType.E_INTREPID:
			componentType = typeof(PLIntrepidInfo);
			break;
		case EShipType.E_WDCRUISER:
			componentType = typeof(PLCruiserInfo);
			break;
		case EShipType.E_STARGAZER:
			componentType = typeof(PLStarGazerInfo);
			break;
		case EShipType.E_ROLAND:
			componentType = typeof(PLRolandInfo);
			break;
		case EShipType.E_DESTROYER:
			componentType = typeof(PLWDDestroyerInfo);
			break;
		case EShipType.E_CARRIER:
			componentType = typeof(PLCarrierInfo);
			break;
		case EShipType.E_OUTRIDER:
			componentType = typeof(PLOutriderInfo);
			break;
		default:
			return null;
		}
		// The GameObject constructor adds the component, which is then fetched as PLShipInfo.
		GameObject gameObject = new GameObject(inType.ToString(), componentType);
		return gameObject.GetComponent<PLShipInfo>();
	}

	public override void OnClose()
	{
		// The uGUI menu is exited first, the preview objects are destroyed next, and the base
		// close runs last.
		PLUICreateGameMenu.Instance.Exit();
		foreach (PLShipInfo shipInfo in AllCreatedShipInfos)
		{
			UnityEngine.Object.Destroy(shipInfo.gameObject);
		}
		base.OnClose();
	}

	private void ShipSelectionUpdated()
	{
		LastShipSelectionTime = Time.time;
	}

	public override void Update()
	{
		base.Update();
	}

	public override void Draw(bool inputEnabled = true)
	{
		PLUICreateGameMenu.Instance.Activate();
		float y = 0f;
		Rect scrollLeftRect = new Rect(BorderRect.xMin + borderMargin, 0f, 150f, 150f);
		Rect scrollRightRect = new Rect(BorderRect.xMax - 100f - borderMargin, 0f, 100f, 150f);
		GUI.Label(new Rect(BorderRect.xMin + borderMargin, y, 250f, 50f), "Выберите корабль", PLGlobal.Instance.guiStyleMenuSubheader);
		y += 43f;
		Rect shipIconRect = new Rect(BorderRect.xMin + borderMargin, y, 150f, 150f);
		PLShipInfo shipInfo = AllCreatedShipInfos[CurrentSelectedShipIndex];
		// Screen.width and Screen.height are ints, so the ratio is a whole number. At 1920×1080 it
		// is 1, below 1.7777778, which gives the width-based size of 1920 by 1080. When the
		// quotient is 2 or more, the size becomes height times 16/9 by height.
		Vector2 screenSize = ((!(Screen.width / Screen.height >= 1.7777778f)) ? new Vector2(Screen.width, Screen.width * 0.5625f) : new Vector2(Screen.height * 1.7777778f, Screen.height));
		Rect pImageRect;
		// The icon is drawn only when this call returns false. The rect from the call sets the
		// icon's size, and the icon is placed 70 pixels right of the icon area.
		if (!PLUIMissionPopup.GetFillScreenPix(screenSize * 0.6f, new Vector2(3f, 1f), out pImageRect, 0.35f, 1, "shipselect/ship_icon_" + shipInfo.ShipTypeID.ToString().ToLower()))
		{
			GUI.DrawTexture(new Rect(shipIconRect.x + 70f, shipIconRect.y, pImageRect.width, pImageRect.height), PLUIMissionPopup.TextureWrapper.texture);
		}
		GUI.Label(new Rect(shipIconRect.x, shipIconRect.y, 150f, 150f), shipInfo.GetShipTypeName(), PLGlobal.Instance.guiStyleMenuButton);
		// Left steps back and wraps from 0 to the last type, and right steps forward and wraps
		// past the last type to 0. With seven types, left at index 0 gives 6, and right at index 6
		// gives 0.
		if (GUI.Button(scrollLeftRect, string.Empty, PLGlobal.Instance.guiStyleEnableButton))
		{
			PLUILookupTable.Find("SSM_ScrollButtonL").Click();
			CurrentSelectedShipIndex--;
			if (CurrentSelectedShipIndex < 0)
			{
				CurrentSelectedShipIndex = AvailableShipTypes.Length - 1;
			}
			ShipSelectionUpdated();
		}
		if (GUI.Button(scrollRightRect, string.Empty, PLGlobal.Instance.guiStyleEnableButton))
		{
			PLUILookupTable.Find("SSM_ScrollButtonR").Click();
			CurrentSelectedShipIndex++;
			if (CurrentSelectedShipIndex == AvailableShipTypes.Length)
			{
				CurrentSelectedShipIndex = 0;
			}
			ShipSelectionUpdated();
		}
		y += 163f;
		GUI.Label(new Rect(y, y, Screen.width * 0.4f, Screen.height * 0.5f), shipInfo.GetShipShortDesc(), PLGlobal.Instance.guiStyleMenuShipTextLeft);
		// Back acts only when input is enabled. Returning right after closing keeps the rest of
		// the draw from running on the closed menu.
		if (GUI.Button(new Rect(BorderRect.xMin + borderMargin, BorderRect.yMax - 100f, 150f, 50f), "Back", PLGlobal.Instance.guiStyleMenuButton) && inputEnabled)
		{
			PLUILookupTable.Find("SSM_BackMenuButton").Click();
			MainMenu.CloseActiveMenu();
			return;
		}
		Rect proceedRect = new Rect(BorderRect.xMax - 430f - borderMargin, BorderRect.yMax - 130f, 150f, 50f);
		// A start needs more than one second since the last stamped attempt. That includes
		// attempts that end at the reconnect menu.
		if (GUI.Button(proceedRect, "Продолжить", PLGlobal.Instance.guiStyleEngageMenuButton) && inputEnabled && Time.time - LastStartGameTime > 0.2f && Time.time - LastStartGameTime > 1f)
		{
			PLUILookupTable.Find("SSM_ProceedMenuButton").Click();
			LastStartGameTime = Time.time;
			if (!PhotonNetwork.connectedAndReady)
			{
				MainMenu.AddActiveMenu(new PLPhotonReconnectMenu());
				return;
			}
			if (!PLGlobal.CheckIfRoomExists(GameName) && !(GameName == string.Empty) && !(ShipName == string.Empty))
			{
				// The password is lower-cased in place before hashing, so the password field shows
				// the lower-cased text afterwards.
				Password = Password.ToLower();
				PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("LastCreatedShipName", ShipName);
				PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("LastCreatedGameName", GameName);
				Hashtable hashtable = new Hashtable();
				hashtable.Add("Ship_Name", ShipName);
				// Ship_Type is the enum's integer value written as text.
				hashtable.Add("Ship_Type", ((int)AvailableShipTypes[CurrentSelectedShipIndex]).ToString());
				hashtable.Add("CurrentPlayersPlusBots", 1);
				hashtable.Add("Private", m_IsPrivateRoom);
				// IsIronman goes into the room properties but is not in the lobby-visible key
				// list.
				hashtable.Add("IsIronman", m_IsIronmanModeActive);
				PLNetworkManager.Instance.IsPrivateGame = m_IsPrivateRoom;
				PLNetworkManager.Instance.PrivateGameHash = PLGlobal.GetMd5Hash(Password);
				Debug.Log("Ironman room created: " + hashtable["IsIronman"]);
				RoomOptions roomOptions = new RoomOptions();
				roomOptions.isOpen = true;
				roomOptions.isVisible = true;
				// Capacity is five minus DifficultyBetaCounter, so a counter of 2 gives 3.
				roomOptions.maxPlayers = (byte)(5 - PLNetworkManager.Instance.DifficultyBetaCounter);
				roomOptions.customRoomPropertiesForLobby = new string[4] { "Ship_Name", "Private", "Ship_Type", "CurrentPlayersPlusBots" };
				roomOptions.customRoomProperties = hashtable;
				PhotonNetwork.CreateRoom(GameName, roomOptions, new TypedLobby());
				PLNetworkManager.Instance.StartCoroutine("ServerWaitForNetwork");
				// The server spawns the ship type stored here.
				PLNetworkManager.Instance.SelectedShipTypeID = (int)AvailableShipTypes[CurrentSelectedShipIndex];
				PLNetworkManager.Instance.OnServerCreatedRoom(m_IsIronmanModeActive);
				PLLoader.Instance.IsWaitingOnNetwork = true;
			}
			else
			{
				// Shown for a taken name and also for an empty game name or ship name.
				MainMenu.AddActiveMenu(new PLErrorMessageMenu("Название игры <color=blue>" + GameName + "</color> отсутствует"));
			}
		}
	}

	/// <summary>
	/// Lays out labelled ship stats in four groups inside inDrawArea. Rows are 20 pixels apart with
	/// 40 between groups, and values sit 260 pixels to the right of the labels. Armor, defense,
	/// deflection and max speed are multiplied by 10, and every value is formatted with "0", so an
	/// armor of 0.42 shows as 4.
	/// </summary>
	private void DrawShipStats(Rect inDrawArea, PLShipInfo inShipInfo)
	{
		float y = 0f;
		GUI.Label(new Rect(inDrawArea.x + borderMargin, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), "Статы корпуса", PLGlobal.Instance.guiStyleMenuSmallLabel);
		y += 20f;
		GUI.Label(new Rect(inDrawArea.x + borderMargin, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), "\tБроня", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + borderMargin + 260f, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), (inShipInfo.MyStats.HullArmor * 10f).ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		y += 20f;
		GUI.Label(new Rect(inDrawArea.x + borderMargin, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), "\tЭнергозащита", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + borderMargin + 260f, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), (inShipInfo.MyStats.HullDefense * 10f).ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		y += 40f;
		GUI.Label(new Rect(inDrawArea.x + borderMargin, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), "Статы щита", PLGlobal.Instance.guiStyleMenuSmallLabel);
		y += 20f;
		GUI.Label(new Rect(inDrawArea.x + borderMargin, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), "\tСкорость зарядки", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + borderMargin + 260f, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), inShipInfo.MyStats.ShieldsChargeRate.ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		y += 20f;
		GUI.Label(new Rect(inDrawArea.x + borderMargin, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), "\tВосстановление", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + borderMargin + 260f, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), inShipInfo.MyStats.ShieldsRecoveryRate.ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		y += 20f;
		GUI.Label(new Rect(inDrawArea.x + borderMargin, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), "\tУпреждение", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + borderMargin + 260f, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), (inShipInfo.MyStats.ShieldsDeflection * 10f).ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		y += 40f;
		GUI.Label(new Rect(inDrawArea.x + borderMargin, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), "Статы компьютера", PLGlobal.Instance.guiStyleMenuSmallLabel);
		y += 20f;
		GUI.Label(new Rect(inDrawArea.x + borderMargin, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), "\tОбщее назначение", PLGlobal.Instance.guiStyleMenuSmallLabel);
		// ComputingPower is read at indices 0, 1 and 2.
		GUI.Label(new Rect(inDrawArea.x + borderMargin + 260f, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), inShipInfo.MyStats.ComputingPower[0].ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		y += 20f;
		GUI.Label(new Rect(inDrawArea.x + borderMargin, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), "\tСопроцессор щита", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + borderMargin + 260f, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), inShipInfo.MyStats.ComputingPower[1].ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		y += 20f;
		GUI.Label(new Rect(inDrawArea.x + borderMargin, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), "\tКиберзащита", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + borderMargin + 260f, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), inShipInfo.MyStats.ComputingPower[2].ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		y += 40f;
		GUI.Label(new Rect(inDrawArea.x + borderMargin, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), "Другие статы", PLGlobal.Instance.guiStyleMenuSmallLabel);
		y += 20f;
		GUI.Label(new Rect(inDrawArea.x + borderMargin, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), "\tКислород", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + borderMargin + 260f, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), inShipInfo.MyStats.OxygenRefillRate.ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		y += 20f;
		GUI.Label(new Rect(inDrawArea.x + borderMargin, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), "\tМакс скорость", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + borderMargin + 260f, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), (inShipInfo.MyStats.ThrustOutputMax * 10f).ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
		y += 20f;
		GUI.Label(new Rect(inDrawArea.x + borderMargin, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), "\tСкорость зарядки варпа", PLGlobal.Instance.guiStyleMenuSmallLabel);
		GUI.Label(new Rect(inDrawArea.x + borderMargin + 260f, inDrawArea.y + borderMargin + y, inDrawArea.width, 120f), inShipInfo.MyStats.WarpChargeRate.ToString("0"), PLGlobal.Instance.guiStyleMenuSmallLabel);
	}

	/// <summary>
	/// Draws only during Repaint events, so other event passes draw nothing. A white pixel tinted
	/// with inColor fills inRect, then the two labels are drawn over it.
	/// </summary>
	private void DrawVitalStat(Rect inRect, Color inBottomColor, Color inColor, string inTop, string inBottom)
	{
		if (Event.current.type == EventType.Repaint)
		{
			Graphics.DrawTexture(inRect, PLGlobal.Instance.WhitePixel, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, inColor);
			GUI.Label(inRect, inTop, PLGlobal.Instance.guiStyleVitalStatTop);
			// This sets the text color on the shared style, and the color stays set for later
			// users of that style.
			PLGlobal.Instance.guiStyleVitalStatBottom.normal.textColor = inBottomColor;
			GUI.Label(inRect, inBottom, PLGlobal.Instance.guiStyleVitalStatBottom);
		}
	}

	/// <summary>
	/// Draws the password field and the private-room toggle, offset into inDrawArea. The password
	/// field is shown whether or not the room is private.
	/// </summary>
	private void DrawGameSettings(Rect inDrawArea)
	{
		Rect headerRect = new Rect(borderMargin, borderMargin, 250f, 50f);
		GUI.Label(PLGlobal.Instance.Offset(inDrawArea, headerRect), "Настройки игры", PLGlobal.Instance.guiStyleMenuSubheader);
		float labelX = borderMargin * 3f;
		float y = borderMargin * 5f;
		float fieldX = labelX + 180f;
		GUI.Label(PLGlobal.Instance.Offset(inDrawArea, new Rect(labelX, y, 200f, 30f)), "Пароль", PLGlobal.Instance.guiStyleMenuSmallLabel);
		Password = GUI.PasswordField(PLGlobal.Instance.Offset(inDrawArea, new Rect(fieldX, y, 200f, 30f)), Password, '*', PLGlobal.Instance.guiStyleMenuTextField);
		y += 50f;
		// Only the style changes with the state, which gives the toggle its active look while it
		// is on.
		if (m_IsPrivateRoom)
		{
			m_IsPrivateRoom = GUI.Toggle(PLGlobal.Instance.Offset(inDrawArea, new Rect(fieldX, y, 25f, 25f)), m_IsPrivateRoom, string.Empty, PLGlobal.Instance.guiStyleMenuToggleActive);
		}
		else
		{
			m_IsPrivateRoom = GUI.Toggle(PLGlobal.Instance.Offset(inDrawArea, new Rect(fieldX, y, 25f, 25f)), m_IsPrivateRoom, string.Empty, PLGlobal.Instance.guiStyleMenuToggle);
		}
		GUI.Label(PLGlobal.Instance.Offset(inDrawArea, new Rect(fieldX + 40f, y + 12.5f, 200f, 25f)), "Приватная комната", PLGlobal.Instance.guiStyleMenuMiddleLeftLabel);
	}
}
