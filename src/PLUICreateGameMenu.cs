/*
 * Drives the create-game screen. On Enter it fills the name fields from saved options and builds
 * one temporary ship info object per offered ship type. Each frame, Update writes the selected
 * ship's stats into the text fields, and ClickEngage checks the names, saves them back to options
 * and asks Photon to create a room. ChooseShip only stores an index, and that index addresses both
 * ShipSelectionButtons and AllCreatedShipInfos, so the button order must match the ship type order
 * built in Enter. Exit destroys the ship objects that Enter created.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

	public class PLUICreateGameMenu : PLUIMenu
	{
		public static PLUICreateGameMenu Instance;

		public InputField GameNameField;

		public InputField ShipNameField;

		public InputField PasswordField;

		public GameObject DefaultSelectedGO;

		public Toggle IsPrivateGame;

		public Toggle IronManMode;

		public GameObject PassDrawer;

		/// <summary>
		/// Time.time of the last accepted Engage click; it starts at 0, so clicks during the first
		/// second after load are ignored too.
		/// </summary>
		private float LastStartGameTime;

		/// <summary>
		/// Shared index into AllCreatedShipInfos and ShipSelectionButtons; it starts at 0, the
		/// first type in Enter's array.
		/// </summary>
		private int CurrentSelectedShipIndex;

		public Button[] ShipSelectionButtons;

		public Text ShipTypeName;

		public Text ShipDesc;

		public Text ShipStats1;

		public Text ShipStats2;

		public Text ShipStats3;

		public Text ShipStats4;

		public Text ShipStats5;

		public Text ShipStats6;

		/// <summary>
		/// Preview stat sources, filled by Enter in the order of its ship type array and destroyed
		/// by Exit; Update indexes it with no bounds check.
		/// </summary>
		private List<PLShipInfo> AllCreatedShipInfos = new List<PLShipInfo>();

		private void Awake()
		{
			Instance = this;
			// Caps the game name the player can type at 25 characters.
			GameNameField.characterLimit = 25;
		}

		public override void Exit()
		{
			base.Exit();
			// The null checks skip ship objects that were already destroyed elsewhere, using
			// Unity's overloaded null test.
			foreach (PLShipInfo shipInfo in AllCreatedShipInfos)
			{
				if (shipInfo != null && shipInfo.gameObject != null)
				{
					UnityEngine.Object.Destroy(shipInfo.gameObject);
				}
			}
		}

		public override void Enter()
		{
			base.Enter();
			ShipNameField.text = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("LastCreatedShipName");
			if (PLXMLOptionsIO.Instance.CurrentOptions.HasStringValue("LastCreatedGameName"))
			{
				GameNameField.text = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("LastCreatedGameName");
			}
			else
			{
				// With no saved game name, defaults to the player name plus "'s Game", so "Pilot"
				// gives "Pilot's Game".
				GameNameField.text = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("PlayerName") + "'s Game";
			}
			// Clears the list without destroying its old entries, so it relies on Exit having run
			// since the previous Enter.
			AllCreatedShipInfos.Clear();
			// Each type's position here is its ship index for ChooseShip, the preview in Update
			// and the type ID mapping in ClickEngage.
			EShipType[] shipTypes = new EShipType[8]
			{
				EShipType.E_INTREPID,
				EShipType.E_WDCRUISER,
				EShipType.E_STARGAZER,
				EShipType.E_ROLAND,
				EShipType.E_DESTROYER,
				EShipType.E_CARRIER,
				EShipType.E_OUTRIDER,
				EShipType.E_FLUFFY_DELIVERY
			};
			foreach (EShipType inType in shipTypes)
			{
				PLShipInfo shipInfo = CreateShipInfoFromType(inType);
				if (shipInfo != null)
				{
					// Computes the stats that Update reads before the object is stored.
					shipInfo.SetupShipStats(true, true);
					AllCreatedShipInfos.Add(shipInfo);
				}
			}
			// Options reset on every Enter, so a private password never carries over between
			// visits.
			IronManMode.isOn = false;
			IsPrivateGame.isOn = false;
			PasswordField.text = string.Empty;
		}

		/// <summary>
		/// Maps a ship type to its info component class and creates a new GameObject, named after
		/// the enum value, with that component attached; an unlisted type returns null and creates
		/// no object.
		/// </summary>
		private PLShipInfo CreateShipInfoFromType(EShipType inType)
		{
			Type type = typeof(PLShipInfo);
			switch (inType)
			{
			case EShipType.E_INTREPID:
				type = typeof(PLIntrepidInfo);
				break;
			case EShipType.E_WDCRUISER:
				type = typeof(PLCruiserInfo);
				break;
			case EShipType.E_STARGAZER:
				type = typeof(PLStarGazerInfo);
				break;
			case EShipType.E_ROLAND:
				type = typeof(PLRolandInfo);
				break;
			case EShipType.E_DESTROYER:
				type = typeof(PLWDDestroyerInfo);
				break;
			case EShipType.E_CARRIER:
				type = typeof(PLCarrierInfo);
				break;
			case EShipType.E_OUTRIDER:
				type = typeof(PLOutriderInfo);
				break;
			case EShipType.E_FLUFFY_DELIVERY:
				type = typeof(PLFluffyShipInfo);
				break;
			default:
				return null;
			}
			GameObject gameObject = new GameObject(inType.ToString(), type);
			return gameObject.GetComponent<PLShipInfo>();
		}

		public void ChooseShip(int type)
		{
			// No range check here, so the value must be a valid index into AllCreatedShipInfos for
			// Update to read the preview.
			CurrentSelectedShipIndex = type;
			PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		}

		protected override void Update()
		{
			base.Update();
			// While hidden, nothing refreshes, so the preview only updates while the menu is
			// shown.
			if (!Visuals.activeSelf)
			{
				return;
			}
			// Puts focus back on the default control whenever the current selection is not valid
			// within this menu's visuals.
			if (!PLInput.Instance.ValidSelectedGameObject(Visuals.transform))
			{
				PLInput.Instance.SetSelectedGameObject(DefaultSelectedGO, 5f);
			}
			PLGlobal.SafeGameObjectSetActive(PassDrawer, IsPrivateGame.isOn);
			// Color * 0.5 scales all four channels, so unselected buttons get (0.5, 0.5, 0.5,
			// 0.5): dimmer and half transparent.
			for (int i = 0; i < ShipSelectionButtons.Length; i++)
			{
				ColorBlock colors = ShipSelectionButtons[i].colors;
				if (i == CurrentSelectedShipIndex)
				{
					colors.normalColor = Color.white;
				}
				else
				{
					colors.normalColor = Color.white * 0.5f;
				}
				ShipSelectionButtons[i].colors = colors;
			}
			string durabilityText = string.Empty;
			string movementText = string.Empty;
			string featureText = string.Empty;
			// Space padding lays the three values out as columns inside one text line.
			durabilityText = durabilityText + AllCreatedShipInfos[CurrentSelectedShipIndex].MyStats.HullMax.ToString("0") + " Единиц корпуса           ";
			// Armor, thrust and warp range are scaled for display; e.g. HullArmor 0.2 shows as 50,
			// ThrustOutputMax 0.35 as 35, WarpRange 0.125 as 12.5.
			durabilityText = durabilityText + (AllCreatedShipInfos[CurrentSelectedShipIndex].MyStats.HullArmor * 250f).ToString("0") + " Единиц брони           ";
			durabilityText = durabilityText + AllCreatedShipInfos[CurrentSelectedShipIndex].MyStats.ShieldsMax.ToString("0") + " Единиц щита";
			movementText = movementText + AllCreatedShipInfos[CurrentSelectedShipIndex].MyStats.Mass.ToString("0") + " Масса                 ";
			movementText = movementText + (AllCreatedShipInfos[CurrentSelectedShipIndex].MyStats.ThrustOutputMax * 100f).ToString("0") + " Скорость           ";
			movementText = movementText + (AllCreatedShipInfos[CurrentSelectedShipIndex].MyStats.WarpRange * 100f).ToString("0.0") + " Дальность прыжка";
			if (AllCreatedShipInfos[CurrentSelectedShipIndex].ReverseThrustEnabled)
			{
				featureText += "+ К скор. назад | ";
			}
			else
			{
				featureText += "+ К скор. вперед | ";
			}
			if (AllCreatedShipInfos[CurrentSelectedShipIndex].MyStats != null)
			{
				PLSlot salvageSlot = AllCreatedShipInfos[CurrentSelectedShipIndex].MyStats.GetSlot(ESlotType.E_COMP_SALVAGE_SYSTEM);
				// A missing salvage slot and a slot with zero capacity both count as having no
				// extractors.
				if (salvageSlot == null || salvageSlot.MaxItems == 0)
				{
					featureText += "Нет экстракторов";
				}
				else
				{
					featureText += "Есть экстракторы";
				}
			}
			ShipTypeName.text = AllCreatedShipInfos[CurrentSelectedShipIndex].GetShipTypeName();
			ShipDesc.text = AllCreatedShipInfos[CurrentSelectedShipIndex].GetShipShortDesc().ToUpper();
			ShipStats1.text = durabilityText;
			ShipStats2.text = movementText;
			ShipStats3.text = featureText;
			// The ship's attribute text, then the cargo slot capacity on the next line.
			ShipStats4.text = AllCreatedShipInfos[CurrentSelectedShipIndex].GetShipAttributes() + "\n" + AllCreatedShipInfos[CurrentSelectedShipIndex].MyStats.GetSlot(ESlotType.E_COMP_CARGO).MaxItems + " Слотов багажа";
			PLReactor reactor = AllCreatedShipInfos[CurrentSelectedShipIndex].MyStats.GetShipComponent<PLReactor>(ESlotType.E_COMP_REACTOR, false);
			// The "N0" format rounds to whole numbers and adds the current culture's group
			// separators, e.g. 12500.4 becomes "12,500" in English cultures.
			ShipStats5.text = reactor.EnergyOutputMax.ToString("N0") + " Энергии реактора                   " + AllCreatedShipInfos[CurrentSelectedShipIndex].MyStats.ReactorTempMax.ToString("N0") + " Макс температура реактора";
			string weaponsText = string.Empty;
			// Regular turrets are listed first, then main turrets, one uppercased name per line.
			List<PLShipComponent> components = AllCreatedShipInfos[CurrentSelectedShipIndex].MyStats.GetComponentsOfType(ESlotType.E_COMP_TURRET, false);
			foreach (PLShipComponent turret in components)
			{
				weaponsText = weaponsText + turret.Name.ToUpper() + "\n";
			}
			components = AllCreatedShipInfos[CurrentSelectedShipIndex].MyStats.GetComponentsOfType(ESlotType.E_COMP_MAINTURRET, false);
			foreach (PLShipComponent mainTurret in components)
			{
				weaponsText = weaponsText + mainTurret.Name.ToUpper() + "\n";
			}
			ShipStats6.text = weaponsText;
		}

		public void ClickEngage()
		{
			string gameName = GameNameField.text;
			string shipName = ShipNameField.text;
			bool isPrivate = IsPrivateGame.isOn;
			string password = PasswordField.text;
			bool ironMan = IronManMode.isOn;
			// Ignores clicks less than one second after the last accepted one; e.g. a click at
			// 10.4 after 10.0 gives 0.4 and returns.
			if (!(Time.time - LastStartGameTime > 1f))
			{
				return;
			}
			PLMusic.PostEvent("play_sx_playermenu_click_major", PLGlobal.Instance.gameObject);
			LastStartGameTime = Time.time;
			// Without a ready Photon connection, opens the reconnect menu instead; the throttle
			// time is already updated, so the next try needs another second.
			if (!PhotonNetwork.connectedAndReady)
			{
				PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLPhotonReconnectMenu());
				return;
			}
			// Creates the room only when no room with this name is known and both names are
			// non-empty; any failed check leads to the error below.
			if (!PLGlobal.CheckIfRoomExists(gameName) && gameName != string.Empty && shipName != string.Empty)
			{
				// Indices 0 to 2 pass through unchanged and 3 to 7 shift up by one; e.g. index 3
				// (E_ROLAND in Enter's array) gives type ID 4.
				switch (CurrentSelectedShipIndex)
				{
				case 3:
					PLNetworkManager.Instance.SelectedShipTypeID = 4;
					break;
				case 4:
					PLNetworkManager.Instance.SelectedShipTypeID = 5;
					break;
				case 5:
					PLNetworkManager.Instance.SelectedShipTypeID = 6;
					break;
				case 6:
					PLNetworkManager.Instance.SelectedShipTypeID = 7;
					break;
				case 7:
					PLNetworkManager.Instance.SelectedShipTypeID = 8;
					break;
				default:
					PLNetworkManager.Instance.SelectedShipTypeID = CurrentSelectedShipIndex;
					break;
				}
				// Names are saved only on this path, so the next Enter offers them again.
				PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("LastCreatedShipName", shipName);
				PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("LastCreatedGameName", gameName);
				Hashtable roomProperties = new Hashtable();
				roomProperties.Add("Ship_Name", shipName);
				// The ship type is stored as a string, and the player count starts at 1 for the
				// creating player.
				roomProperties.Add("Ship_Type", PLNetworkManager.Instance.SelectedShipTypeID.ToString());
				roomProperties.Add("CurrentPlayersPlusBots", 1);
				roomProperties.Add("Private", isPrivate);
				PLNetworkManager.Instance.IsPrivateGame = isPrivate;
				// Lowercasing before hashing makes the password case-insensitive; an empty
				// password is hashed as well.
				PLNetworkManager.Instance.PrivateGameHash = PLGlobal.GetMd5Hash(password.ToLower());
				// Photon shows only these custom properties in lobby room lists; all four are keys
				// set in roomProperties above.
				string[] customRoomPropertiesForLobby = new string[4] { "Ship_Name", "Private", "Ship_Type", "CurrentPlayersPlusBots" };
				RoomOptions roomOptions = new RoomOptions();
				roomOptions.isOpen = true;
				roomOptions.isVisible = true;
				roomOptions.maxPlayers = 5;
				roomOptions.customRoomPropertiesForLobby = customRoomPropertiesForLobby;
				roomOptions.customRoomProperties = roomProperties;
                // Room creation is requested first; then the network wait coroutine starts, the
                // server setup gets the iron man flag, and the loader is told to wait for the
                // network.
                PhotonNetwork.CreateRoom(gameName, roomOptions, new TypedLobby());
                PLNetworkManager.Instance.StartCoroutine("ServerWaitForNetwork");
				PLNetworkManager.Instance.OnServerCreatedRoom(ironMan);
				PLLoader.Instance.IsWaitingOnNetwork = true;
			}
			else
			{
				PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLErrorMessageMenu("The game name <color=blue>" + gameName + "</color> is currently in use!"));
			}
		}
	}
