/*
 * Builds and drives parts of the tab menu UI: one-time setup in Start, starmap sector sampling and
 * visibility tests, faction percentage text, AI order labels, talent and priority edits, and the
 * AI file save/load list. Most lookups scan cached display lists (allSCDs, allPIDs, allSSTDs,
 * allTDs, allPDs, displayedAIFileDisplays) and return the first match or null. Edits to other
 * players' talents or priorities go to the master client by Photon RPC. The AI file list is
 * rebuilt from the Saves/AI folder on each UpdateAISaveLoadMenu call while that page is open,
 * reusing existing rows and destroying rows whose files are gone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class PLTabMenu : MonoBehaviour
{
	private void Start()
	{
		cachedExpandedComponentView = ExpandedComponentView;
		// Keeps the menu object alive across scene loads, so this setup runs once for the whole
		// session.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		// Records each grid's starting local position as its target, so positions are in place
		// before any code moves the grids toward those targets.
		this.DefaultCargoRootLocalPosition = this.ShipComponentsGrid_Cargo.transform.localPosition;
		this.ShipComponentsGrid_Basics_TargetLocalPosition = this.ShipComponentsGrid_Basics.localPosition;
		this.ShipComponentsGrid_Weapons_TargetLocalPosition = this.ShipComponentsGrid_Weapons.localPosition;
		this.ShipComponentsGrid_Computer_TargetLocalPosition = this.ShipComponentsGrid_Computer.localPosition;
		this.ShipComponentsGrid_Thrusters_TargetLocalPosition = this.ShipComponentsGrid_Thrusters.localPosition;
		this.ShipComponentsGrid_Cargo_TargetLocalPosition = this.ShipComponentsGrid_Cargo.localPosition;
		this.CloseNewOverrideWindow();
		this.CloseNewProgramPriorityWindow();
		this.MyCanvas = base.GetComponent<Canvas>();
		this.MyCanvasScaler = base.GetComponent<CanvasScaler>();
		
		// Starts the hovered equipment index at -1 before any hover is recorded.
		this.Inv_HoverOverEquipmentIndex = -1;
		// Copies each captain order button's ColorBlock, keeping its starting colors after later
		// code changes the live buttons.
		this.CaptainOrderGridButtons_CBs = new ColorBlock[this.CaptainOrderGridButtons.Length];
		for (int i = 0; i < this.CaptainOrderGridButtons.Length; i++)
		{
			this.CaptainOrderGridButtons_CBs[i] = this.CaptainOrderGridButtons[i].colors;
		}
		this.CaptainAlertGridButtons_CBs = new ColorBlock[this.CaptainAlertGridButtons.Length];
		for (int j = 0; j < this.CaptainAlertGridButtons.Length; j++)
		{
			this.CaptainAlertGridButtons_CBs[j] = this.CaptainAlertGridButtons[j].colors;
		}
		// Rotates each starmap core texture to a random angle between -90 and 90 degrees around
		// the z axis; null entries are skipped.
		foreach (Image image in this.Starmap_CoreTextures)
		{
			if (image != null)
			{
				image.transform.Rotate(Vector3.forward, UnityEngine.Random.Range(-90f, 90f));
			}
		}
		this.AIPageButtonsText = new Text[this.AIPageButtons.Length];
		for (int k = 0; k < this.AIPageButtons.Length; k++)
		{
			this.AIPageButtonsText[k] = this.AIPageButtons[k].GetComponentInChildren<Text>();
		}
		foreach (Image image2 in this.Starmap_CoreFarTextures)
		{
			if (image2 != null)
			{
				image2.transform.Rotate(Vector3.forward, UnityEngine.Random.Range(-90f, 90f));
			}
		}
		this.MissionButtonLabels = new Text[this.MissionButtonTypes.Length];
		for (int l = 0; l < this.MissionButtonTypes.Length; l++)
		{
			// Takes the first Text under each mission button, including inactive children.
			this.MissionButtonLabels[l] = this.MissionButtonTypes[l].GetComponentsInChildren<Text>(true)[0];
		}
		// Sorts the buttons by the integer parsed from each parent's name from character 11
		// onward, so layout order follows that number rather than array order.
		Array.Sort<Text>(this.CustomEventOverrideBtnText, (Text a, Text b) => int.Parse(a.transform.parent.name.Substring(11)).CompareTo(int.Parse(b.transform.parent.name.Substring(11))));
		// Lays the buttons out in a 4-column grid from (-300, 462), 265 apart across and 55 apart
		// down. For example, button 5 lands in row 1, column 1, at (-35, 407).
		float startX = -300f;
		float x = startX;
		float y = 462f;
		float rowSpacing = 55f;
		float columnSpacing = 265f;
		int columns = 4;
		int row = 0;
		int column = 0;
		for (int m = 0; m < this.CustomEventOverrideBtnText.Length; m++)
		{
			Text text = this.CustomEventOverrideBtnText[m];
			text.transform.parent.localPosition = new Vector3(x, y);
			int nextColumn = column + 1;
			column = nextColumn;
			x += columnSpacing;
			// After the fourth button in a row, the column and x reset and y drops by one row
			// spacing.
			if (nextColumn >= columns)
			{
				column = 0;
				row++;
				x = startX;
				y -= rowSpacing;
			}
		}
	}

	public void ResetAllDSPs()
	{
		// Reads the saved sector buffer option as an index; -1 skips the resize. Otherwise the
		// index is turned into a buffer size, and the DSPs are resized only when that size differs
		// from the current DSP count.
		if (PLXMLOptionsIO.Instance != null)
		{
			int stringValueAsInt = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("StarmapSectorBufferSize");
			if (stringValueAsInt != -1 && PLTabMenu.Instance != null && PLGlobal.GetDSPBufferSizeFromIndex(stringValueAsInt) != PLTabMenu.Instance.AllDSPs.Count)
			{
				PLTabMenu.Instance.ResetDSPBufferSize(PLGlobal.GetDSPBufferSizeFromIndex(stringValueAsInt));
			}
		}
	}

	public void ResetDSPBufferSize(int inSize)
	{
	}

	/// <summary>
	/// Detaches each order row from the grid and deactivates it before Destroy, because Destroy
	/// only takes effect at the end of the frame. The row would otherwise stay visible until then.
	/// The list is then cleared and the grid laid out again.
	/// </summary>
	private void ClearAllDisplayOrders()
	{
		foreach (DisplayOrder displayOrder in this.Overview_AllDisplayedOrders)
		{
			if (displayOrder != null && displayOrder.Root != null && displayOrder.Root.transform != null)
			{
				this.Overview_OrdersListGrid.RemoveChild(displayOrder.Root.transform);
				displayOrder.Root.SetActive(false);
				UnityEngine.Object.Destroy(displayOrder.Root);
			}
		}
		this.Overview_AllDisplayedOrders.Clear();
		this.Overview_OrdersListGrid.Reposition();
	}

	/// <summary>
	/// Each of the three mission view setters sets its own tab index (0, 1 or 2) and plays the same
	/// minor click sound.
	/// </summary>
	public void SetActiveMissionsAsView()
	{
		this.MissionTabIndex = 0;
		PLMusic.PostEvent("play_sx_playermenu_click_minor", base.gameObject);
	}

	public void SetAbandonedMissionsAsView()
	{
		this.MissionTabIndex = 1;
		PLMusic.PostEvent("play_sx_playermenu_click_minor", base.gameObject);
	}

	public void SetCompletedMissionsAsView()
	{
		this.MissionTabIndex = 2;
		PLMusic.PostEvent("play_sx_playermenu_click_minor", base.gameObject);
	}

	/// <summary>
	/// Applies only to bots the local player may edit. The master client does the reset, and the
	/// click time is recorded.
	/// </summary>
	public void ClickResetBotTalents()
	{
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(this.TalentsListSelectedPlayerID);
		if (playerFromPlayerID != null && playerFromPlayerID.IsBot && this.LocalPlayerCanEditTalentsOfPlayer(playerFromPlayerID))
		{
			playerFromPlayerID.photonView.RPC("ServerResetTalents", PhotonTargets.MasterClient, new object[0]);
			this.LastResetBotTalentsClickTime = Time.time;
		}
	}

	/// <summary>
	/// Steps the talent view to the next or previous player on team 0, wrapping around the player
	/// list. If the current player is not found, currentIndex stays -1 and the search starts from
	/// the list's ends.
	/// </summary>
	public void Talents_ClassSelectArrowRelease(bool right)
	{
		PLMusic.PostEvent("play_sx_playermenu_click_arrow", base.gameObject);
		if (PLServer.Instance != null)
		{
			int count = PLServer.Instance.AllPlayers.Count;
			int currentIndex = -1;
			int index = 0;
			for (index = 0; index < count; index++)
			{
				if (PLServer.Instance.AllPlayers[index] != null && PLServer.Instance.AllPlayers[index].GetPlayerID() == this.TalentsListSelectedPlayerID)
				{
					currentIndex = index;
					break;
				}
			}
			// Offsets run from 1 to count-1, so the current player is never picked again. With one
			// player nothing changes.
			for (int offset = 1; offset < count; offset++)
			{
				if (right)
				{
					index = (currentIndex + offset) % count;
				}
				else
				{
					// C# remainder keeps the sign, so a left step can go negative. With count 4
					// and currentIndex 0, offset 1 gives -1, which becomes 3 below.
					index = (currentIndex - offset) % count;
				}
				if (index < 0)
				{
					index += count;
				}
				if (PLServer.Instance.AllPlayers[index] != null && PLServer.Instance.AllPlayers[index].TeamID == 0)
				{
					this.TalentsListSelectedPlayerID = PLServer.Instance.AllPlayers[index].GetPlayerID();
					break;
				}
			}
		}
	}

	/// <summary>
	/// True when the target is the local player, or when the local player has class 0 and the
	/// target is a bot on team 0.
	/// </summary>
	private bool LocalPlayerCanEditTalentsOfPlayer(PLPlayer inPlayer)
	{
		return PLNetworkManager.Instance != null && inPlayer != null && PLNetworkManager.Instance.LocalPlayer != null && (inPlayer == PLNetworkManager.Instance.LocalPlayer || (PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 && inPlayer.IsBot && inPlayer.TeamID == 0));
	}

	/// <summary>
	/// Makes one seeded pick among the DSPs in view. It returns that DSP's sector only when
	/// SectorInfoIsBeingShownByDSP reports no DSP showing it. Otherwise it falls back to the
	/// galaxy's random sector for the same seed, and it returns null when there is no galaxy.
	/// </summary>
	private PLSectorInfo GetRandomSectorInfoInView(int inSeed)
	{
		PLGalaxy galaxy = PLGlobal.Instance.Galaxy;
		PLRand plrand = new PLRand(inSeed);
		if (galaxy != null)
		{
			if (this.m_DSPsInView.Count > 0)
			{
				int randomIndex = plrand.Next() % this.m_DSPsInView.Count;
				int count = this.m_DSPsInView.Count;
				if (this.m_DSPsInView[randomIndex] != null && this.m_DSPsInView[randomIndex].MySectorInfo != null && !this.SectorInfoIsBeingShownByDSP(this.m_DSPsInView[randomIndex].MySectorInfo))
				{
					return this.m_DSPsInView[randomIndex].MySectorInfo;
				}
			}
			return galaxy.GetRandomSectorInfo(inSeed);
		}
		return null;
	}

	/// <summary>
	/// Builds a view rectangle centred on the scroll view's clip offset in galaxy units, 1.2 wide
	/// and 0.66 tall divided by zoom. At zoom 2 that is 0.6 by 0.33. It then tests the sector's x
	/// and y against it.
	/// </summary>
	private bool IsSectorInView(PLSectorInfo inSectorInfo)
	{
		Vector2 vector = this.StarmapView.clipOffset / this.galaxyUIScalar;
		float viewWidth = 1.2f / this.Starmap_ZoomLevel;
		float viewHeight = 0.66f / this.Starmap_ZoomLevel;
		return new Rect(vector.x - viewWidth * 0.5f, vector.y - viewHeight * 0.5f, viewWidth, viewHeight).Contains(new Vector2(inSectorInfo.Position.x, inSectorInfo.Position.y));
	}

	/// <summary>
	/// Linear scan of every DSP; true if any holds this exact sector instance.
	/// </summary>
	private bool SectorInfoIsBeingShownByDSP(PLSectorInfo inSectorInfo)
	{
		for (int i = 0; i < this.AllDSPs.Count; i++)
		{
			DisplayStarmapPoint displayStarmapPoint = this.AllDSPs[i];
			if (displayStarmapPoint != null && displayStarmapPoint.MySectorInfo == inSectorInfo)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first DSP with no sector assigned, or null when all are in use.
	/// </summary>
	private DisplayStarmapPoint GetFreeDSP()
	{
		for (int i = 0; i < this.AllDSPs.Count; i++)
		{
			DisplayStarmapPoint displayStarmapPoint = this.AllDSPs[i];
			if (displayStarmapPoint != null && displayStarmapPoint.MySectorInfo == null)
			{
				return displayStarmapPoint;
			}
		}
		return null;
	}

	/// <summary>
	/// Formats the share as a whole percent, so 0.253 becomes "25%". Returns an empty string when
	/// no faction has that ID.
	/// </summary>
	private string GetFactionPercentString(int inFactionID)
	{
		for (int i = 0; i < PLGlobal.Instance.Galaxy.AllFactions.Count; i++)
		{
			PLFactionInfo plfactionInfo = PLGlobal.Instance.Galaxy.AllFactions[i];
			if (plfactionInfo.FactionID == inFactionID)
			{
				return (plfactionInfo.CurrentPercent * 100f).ToString("0") + "%";
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Prefixes "+" only for positive deltas, with one decimal: 0.012 gives "+1.2%", -0.005 gives
	/// "-0.5%" and 0 gives "0.0%". An unknown faction gives an empty string.
	/// </summary>
	private string GetFactionPercentDeltaString(int inFactionID)
	{
		for (int i = 0; i < PLGlobal.Instance.Galaxy.AllFactions.Count; i++)
		{
			PLFactionInfo plfactionInfo = PLGlobal.Instance.Galaxy.AllFactions[i];
			if (plfactionInfo.FactionID == inFactionID)
			{
				if (plfactionInfo.PercentDelta > 0f)
				{
					return "+" + (plfactionInfo.PercentDelta * 100f).ToString("0.0") + "%";
				}
				return (plfactionInfo.PercentDelta * 100f).ToString("0.0") + "%";
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Red only for a matching faction with a negative delta; zero, positive or unknown factions
	/// give green.
	/// </summary>
	private Color GetFactionDeltaColor(int inFactionID)
	{
		for (int i = 0; i < PLGlobal.Instance.Galaxy.AllFactions.Count; i++)
		{
			PLFactionInfo plfactionInfo = PLGlobal.Instance.Galaxy.AllFactions[i];
			if (plfactionInfo.FactionID == inFactionID && plfactionInfo.PercentDelta < 0f)
			{
				return Color.red;
			}
		}
		return Color.green;
	}

	/// <summary>
	/// Maps each displayed AI priority type to its label text; types not listed return an empty
	/// string.
	/// </summary>
	private string GetTextFromOrderType(EAIPriorityListDisplayed inType)
	{
		switch (inType)
		{
		case EAIPriorityListDisplayed.WPNS_SHIP_SECURITY:
			return "Охранять корабль";
		case EAIPriorityListDisplayed.WPNS_NUKE_USAGE:
			return "Использовать ядерное оруж";
		case EAIPriorityListDisplayed.WPNS_LEAD_BOARDINGPARTY:
			return "Захват враж судна";
		case EAIPriorityListDisplayed.PIL_REPAIR_HULL:
			return "Чинить корпус";
		case EAIPriorityListDisplayed.PIL_COLLECT_SCRAP:
			return "Сбор лута";
		case EAIPriorityListDisplayed.PIL_LINE_UP:
			return "Направить для варпа";
		case EAIPriorityListDisplayed.PIL_FLY_SHIP:
			return "Пилотировать корабль";
		case EAIPriorityListDisplayed.PIL_AVOID_DETECTION:
			return "Избегать обнаружения";
		case EAIPriorityListDisplayed.PIL_AVOID_BLACK_HOLE:
			return "Избегать черной дыры";
		case EAIPriorityListDisplayed.PIL_DEFENSIVE:
			return "Оборонительный";
		case EAIPriorityListDisplayed.PIL_AGGRESSIVE_ATTACK:
			return "Агрессивный";
		case EAIPriorityListDisplayed.WEAPONS_USE:
			return "Использование оружия";
		case EAIPriorityListDisplayed.VOCAL_SLASH_COMMS:
			return "Связь";
		case EAIPriorityListDisplayed.SCI_SENSOR_SWEEP:
			return "Развертка сенсоров";
		case EAIPriorityListDisplayed.SCI_RELAY_INFO:
			return "Инфо о реле";
		case EAIPriorityListDisplayed.SCI_USE_PROGRAMS:
			return "Использование программ";
		case EAIPriorityListDisplayed.SCI_CYBERWARFARE:
			return "Кибервойна";
		case EAIPriorityListDisplayed.PIL_PROTECT_SYSTEMS:
			return "Защитные системы";
		case EAIPriorityListDisplayed.PIL_EVADE_ENEMY_SHIPS:
			return "Уклонение от вражеских кораблей";
		case EAIPriorityListDisplayed.ENG_KEEP_COOLANT_RESERVES:
			return "Сохранять запасы охладителя";
		case EAIPriorityListDisplayed.ENG_KEEP_FUEL_RESERVES:
			return "Сохранять запасы топлива";
		case EAIPriorityListDisplayed.ENG_MANUAL_PROGRAM_CHARGE:
			return "Ручная зарядка программы";
		case EAIPriorityListDisplayed.ENG_MIN_POWER_USAGE:
			return "Минимизация использования энергии";
		case EAIPriorityListDisplayed.ENG_REACTOR_SAFETY:
			return "Безопасность реактора";
		case EAIPriorityListDisplayed.ENG_CHARGE_WARP_DRIVE:
			return "Зарядить варп";
		case EAIPriorityListDisplayed.ENG_JUMP_SHIP:
			return "Варп-прыжок";
		case EAIPriorityListDisplayed.ENG_LOWER_SHIELDS_IN_DEPOT:
			return "Отключение щитов для ремонта";
		case EAIPriorityListDisplayed.BOARD_ENEMY_SHIP:
			return "Абордаж враж корабля";
		case EAIPriorityListDisplayed.SELL_BISCUITS:
			return "Продажа печенья";
		case EAIPriorityListDisplayed.MANAGE_CLOAKING_SYS:
			return "Система невидимости";
		case EAIPriorityListDisplayed.REPAIR_CREWMATES:
			return "Ремонт роботов";
		case EAIPriorityListDisplayed.REVIVE_CREWMATE:
			return "Воскрешение человека";
		case EAIPriorityListDisplayed.CLOSE_TO_CAPTAIN:
			return "Держаться около капитана";
		case EAIPriorityListDisplayed.MAN_TURRET:
			return "Основная турель";
		case EAIPriorityListDisplayed.MAN_STATION:
			return "Рабочее место";
		case EAIPriorityListDisplayed.REPEL_INVADERS:
			return "Защищать себя (корабль)";
		case EAIPriorityListDisplayed.FIRE_PATROL:
			return "Пожарный патруль";
		case EAIPriorityListDisplayed.REPAIR_SYSTEM:
			return "Починка систем";
		case EAIPriorityListDisplayed.MISSILE_USAGE:
			return "Использование ракет";
		case EAIPriorityListDisplayed.SCI_COMBAT_ASSIST:
			return "Боевая помощь";
		case EAIPriorityListDisplayed.SCI_SEARCH_FOR_SHIPS:
			return "Поиск кораблей";
		case EAIPriorityListDisplayed.SCI_AVOID_DETECTION:
			return "Избегать обнаружения";
		case EAIPriorityListDisplayed.HEAL_SELF:
			return "Самолечение";
		case EAIPriorityListDisplayed.STARTUP_SHIP:
			return "Запуск систем";
		case EAIPriorityListDisplayed.WEAP_TARGET_LIFESUPPORT:
			return "Цель система жизнеобеспечения";
		case EAIPriorityListDisplayed.WEAP_TARGET_SCIENCE:
			return "Цель лаборатория";
		case EAIPriorityListDisplayed.WEAP_TARGET_WEAPONS:
			return "Цель оружейная";
		case EAIPriorityListDisplayed.WEAP_TARGET_ENG:
			return "Цель инженерная";
		case EAIPriorityListDisplayed.WEAP_TARGET_RANDOM_SYS:
			return "Цель рандомная система";
		case EAIPriorityListDisplayed.ENG_SCIENCE_FACTOR:
			return "Уровень мощности: лаборатория";
		case EAIPriorityListDisplayed.ENG_WEAPONS_FACTOR:
			return "Уровень мощности: оружейная";
		case EAIPriorityListDisplayed.ENG_ENGINEERING_FACTOR:
			return "Уровень мощности: инженерная";
		case EAIPriorityListDisplayed.ENG_SHIELDS_FACTOR:
			return "Уровень мощности: щиты";
		case EAIPriorityListDisplayed.DEFEND_SELF:
			return "Защищать себя (планета)";
		case EAIPriorityListDisplayed.GETAMMO:
			return "Пополнять патроны";
		case EAIPriorityListDisplayed.ENG_MANAGE_REACTOR:
			return "Управление реактором";
		case EAIPriorityListDisplayed.SCI_SHIELD_FREQ_0:
			return "Динамические щиты";
		case EAIPriorityListDisplayed.SCI_SHIELD_FREQ_1:
			return "Статические щиты";
		case EAIPriorityListDisplayed.STAY_TOGETHER:
			return "Держаться вместе";
		case EAIPriorityListDisplayed.NEUTRALIZE_CREW:
			return "Нейтрализация экипажа";
		case EAIPriorityListDisplayed.CAPTURE_SCREENS:
			return "Захват экранов";
		case EAIPriorityListDisplayed.DESTROY_SHIP_SYSTEMS:
			return "Уничтожение систем корабля";
		case EAIPriorityListDisplayed.GOTO_ENEMY_SHIP:
			return "Телепорт на вражеский корабль";
		default:
			return string.Empty;
		}
	}

	public void Inv_ItemImageOver()
	{
		this.Inv_MouseOverItemImage = true;
	}

	public void Inv_ItemImageOut()
	{
		this.Inv_MouseOverItemImage = false;
	}

	/// <summary>
	/// Coroutine that lays the grid out now and again after the frame ends, so changes made during
	/// the frame are picked up in the second pass. It then resets the optional scroll view; a null
	/// grid does nothing.
	/// </summary>
	public IEnumerator DelayedGridReposition(UIGrid inGrid, UIScrollView inScrollView = null)
	{
		if (inGrid != null)
		{
			inGrid.Reposition();
			yield return new WaitForEndOfFrame();
			inGrid.Reposition();
			if (inScrollView != null)
			{
				inScrollView.ResetPosition();
			}
		}
		yield break;
	}

	/// <summary>
	/// A display matches only when slot, slot index and component all match.
	/// </summary>
	private PLTabMenu.ShipComponentDisplay GetShipCompDisplay(PLSlot inSlot, int index, PLSlotItem inComp)
	{
		for (int i = 0; i < this.allSCDs.Count; i++)
		{
			PLTabMenu.ShipComponentDisplay shipComponentDisplay = this.allSCDs[i];
			if (shipComponentDisplay.Slot == inSlot && shipComponentDisplay.SlotIndex == index && shipComponentDisplay.Component == inComp)
			{
				return shipComponentDisplay;
			}
		}
		return null;
	}

	private PLTabMenu.PawnItemDisplay GetPawnItemDisplay(PLPawnItem inItem)
	{
		for (int i = 0; i < this.allPIDs.Count; i++)
		{
			PLTabMenu.PawnItemDisplay pawnItemDisplay = this.allPIDs[i];
			if (pawnItemDisplay.Item == inItem)
			{
				return pawnItemDisplay;
			}
		}
		return null;
	}

	private PLTabMenu.ShipSlotTitleDisplay GetShipSlotTitleDisplay(PLSlot inSlot)
	{
		for (int i = 0; i < this.allSSTDs.Count; i++)
		{
			PLTabMenu.ShipSlotTitleDisplay shipSlotTitleDisplay = this.allSSTDs[i];
			if (shipSlotTitleDisplay.Slot == inSlot)
			{
				return shipSlotTitleDisplay;
			}
		}
		return null;
	}

	/// <summary>
	/// Unlike the slot overload, this returns the first title whose slot has the given type.
	/// </summary>
	private PLTabMenu.ShipSlotTitleDisplay GetShipSlotTitleDisplay(ESlotType slotType)
	{
		for (int i = 0; i < this.allSSTDs.Count; i++)
		{
			PLTabMenu.ShipSlotTitleDisplay shipSlotTitleDisplay = this.allSSTDs[i];
			if (shipSlotTitleDisplay.Slot.Type == slotType)
			{
				return shipSlotTitleDisplay;
			}
		}
		return null;
	}

	private PLTabMenu.TalentDisplay GetTalentDisplay(ETalents inTalent, PLPlayer inPlayer)
	{
		for (int i = 0; i < this.allTDs.Count; i++)
		{
			PLTabMenu.TalentDisplay talentDisplay = this.allTDs[i];
			if (talentDisplay.MyType == inTalent && talentDisplay.Player == inPlayer)
			{
				return talentDisplay;
			}
		}
		return null;
	}

	private PLTabMenu.PrioritiesDisplay GetPrioritiesDisplay(AIPriority inAIPriority)
	{
		for (int i = 0; i < this.allPDs.Count; i++)
		{
			PLTabMenu.PrioritiesDisplay prioritiesDisplay = this.allPDs[i];
			if (prioritiesDisplay.AIPriority == inAIPriority)
			{
				return prioritiesDisplay;
			}
		}
		return null;
	}

	public void PressSCD(PLTabMenu.ShipComponentDisplay inSCD)
	{
	}

	/// <summary>
	/// Only a local player with class 0 can start dragging a component; the drag is handed off
	/// through PLDraggedShipCompUI.
	/// </summary>
	public void BeginDrag_SCD(PLTabMenu.ShipComponentDisplay inSCD)
	{
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			PLDraggedShipCompUI.Instance.DraggedComponent = inSCD.Component;
		}
	}

	public void PressPD(PLTabMenu.PrioritiesDisplay inPD)
	{
		this.selectedPD = inPD;
		Debug.Log("PressPD");
	}

	/// <summary>
	/// Sends a rank request to the master client only if the talent is unlocked, a player is
	/// selected, the local player may edit them, they have points left and the talent's rank is
	/// below its max. The sound plays only when the request is sent.
	/// </summary>
	public void PressTD(PLTabMenu.TalentDisplay inTD)
	{
		if (PLNetworkManager.Instance.LocalPlayer != null && PLServer.Instance != null && inTD != null && PLServer.Instance.IsTalentUnlocked(inTD.MyType) && this.TalentsListSelectedPlayerID != -1)
		{
			PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(this.TalentsListSelectedPlayerID);
			if (playerFromPlayerID != null && this.LocalPlayerCanEditTalentsOfPlayer(playerFromPlayerID) && playerFromPlayerID.TalentPointsAvailable > 0 && inTD != null)
			{
				TalentInfo talentInfoForTalentType = PLGlobal.GetTalentInfoForTalentType(inTD.MyType);
				if (playerFromPlayerID.Talents[(int)inTD.MyType] < talentInfoForTalentType.MaxRank)
				{
					PLMusic.PostEvent("play_sx_ui_talent_added", base.gameObject);
					playerFromPlayerID.photonView.RPC("ServerRankTalent", PhotonTargets.MasterClient, new object[]
					{
						talentInfoForTalentType.TalentID
					});
				}
			}
		}
	}

	/// <summary>
	/// Clicking level 1 when the override is already at 1 sets it to 0, and clicking 0 when already
	/// at 0 sets it to 1, so those two levels toggle. NetDirty is set only when the value actually
	/// changes.
	/// </summary>
	public void SetPriorityOverrideDisplay_Level(PLTabMenu.PriorityOverrideDisplay pod, int level)
	{
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(this.OrdersListSelectedPlayerID);
		if (playerFromPlayerID != null)
		{
			if (level == 1 && pod.Override.Priority == 1)
			{
				level = 0;
			}
			if (level == 0 && pod.Override.Priority == 0)
			{
				level = 1;
			}
			if (pod.Override.Priority != level)
			{
				pod.Override.Priority = level;
				pod.Override.NetDirty = true;
			}
		}
	}

	/// <summary>
	/// Uses the same 0/1 toggle as the override version, applied to BasePriority.
	/// </summary>
	public void SetPriorityDisplay_Level(PLTabMenu.PrioritiesDisplay pd, int level)
	{
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(this.OrdersListSelectedPlayerID);
		if (playerFromPlayerID != null)
		{
			if (level == 1 && pd.AIPriority.BasePriority == 1)
			{
				level = 0;
			}
			if (level == 0 && pd.AIPriority.BasePriority == 0)
			{
				level = 1;
			}
			// Applies the change locally first; a non-master client also sends it to the master
			// client so the master's copy is updated too.
			playerFromPlayerID.GetUpdatedPriority(pd.AIPriority.PriID, level, (int)pd.AIPriority.Type, pd.AIPriority.TypeData);
			if (!PhotonNetwork.isMasterClient)
			{
				playerFromPlayerID.photonView.RPC("GetUpdatedPriority", PhotonTargets.MasterClient, new object[]
				{
					pd.AIPriority.PriID,
					level,
					(int)pd.AIPriority.Type,
					pd.AIPriority.TypeData
				});
			}
		}
	}

	/// <summary>
	/// Builds a bare Image and Button on layer 5, Unity's built-in UI layer. The colors are black
	/// normally and when pressed, white on highlight. The Image is returned through BG and is not
	/// parented anywhere.
	/// </summary>
	public Button CreateButton(out Image BG)
	{
		GameObject gameObject = new GameObject();
		BG = gameObject.AddComponent<Image>();
		Button button = gameObject.AddComponent<Button>();
		gameObject.layer = 5;
		ColorBlock colorBlock = default(ColorBlock);
		colorBlock.normalColor = Color.black;
		colorBlock.highlightedColor = Color.white;
		colorBlock.pressedColor = Color.black;
		colorBlock.colorMultiplier = 1f;
		button.colors = colorBlock;
		return button;
	}

	/// <summary>
	/// Rows are keyed by the full path from Directory.GetFiles, including the Saves/AI/ prefix.
	/// </summary>
	private PLTabMenu.AIFileDisplay GetFileDisplayForFileName(string inFileName)
	{
		foreach (PLTabMenu.AIFileDisplay aifileDisplay in this.displayedAIFileDisplays)
		{
			if (aifileDisplay.FileName == inFileName)
			{
				return aifileDisplay;
			}
		}
		return null;
	}

	/// <summary>
	/// Acts only when no menu has been open for over half a second and none is active now. On
	/// confirm it asks the master client to clear all AI data, then loads the file into
	/// LoadedAIData.
	/// </summary>
	public void OnClickLoadAIFile(PLTabMenu.AIFileDisplay fd)
	{
		if (PLNetworkManager.Instance.MainMenu.TimeWithoutMenuOpen > 0.5f && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0)
		{
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLConfirmActionMenu("LOAD AI FILE\n\nAre you sure you want to LOAD AI file: <" + fd.FileName + ">? This will overwrite any loaded AI settings.", delegate()
			{
				PLServer.Instance.photonView.RPC("ClearAllAIData", PhotonTargets.MasterClient, new object[0]);
				PLGlobal.Instance.LoadedAIData = PLAIIO.ReadFromAIFile(fd.FileName);
			}));
		}
	}

	/// <summary>
	/// Deletion happens only after confirmation. A failure is logged and the row stays until the
	/// next list refresh finds the file gone.
	/// </summary>
	public void OnClickDeleteAIFile(PLTabMenu.AIFileDisplay fd)
	{
		if (PLNetworkManager.Instance.MainMenu.TimeWithoutMenuOpen > 0.5f && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0)
		{
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLConfirmActionMenu("DELETE AI FILE\n\nAre you sure you want to PERMANENTLY DELETE AI file: <" + fd.FileName + ">?", delegate()
			{
				try
				{
					System.IO.File.Delete(fd.FileName);
				}
				catch (Exception ex)
				{
					Debug.Log("OnClickDeleteAIFile EXCEPTION: " + ex.Message + ": Could not delete save file!");
				}
			}));
		}
	}

	/// <summary>
	/// Unlike load, delete and reset, this checks only the half-second delay, not the active menu
	/// count.
	/// </summary>
	public void SaveAIFile()
	{
		if (PLNetworkManager.Instance.MainMenu.TimeWithoutMenuOpen > 0.5f)
		{
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLSaveAIDataMenu());
		}
	}

	public void ResetAIPriorities()
	{
		if (PLNetworkManager.Instance.MainMenu.TimeWithoutMenuOpen > 0.5f && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0)
		{
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLConfirmActionMenu("RESET AI SETTINGS\n\nAre you sure you want to reset AI bots to default settings? This will overwrite any loaded AI settings.", delegate()
			{
				PLGlobal.Instance.ResetLoadedAIDataToDefaults();
			}));
		}
	}

	/// <summary>
	/// Runs only on AI page 3 of tab 0 while the tab menu is active; in any other state the panel
	/// is hidden.
	/// </summary>
	private void UpdateAISaveLoadMenu()
	{
		if (this.AIPageIndex == 3 && this.TabMenuActive && this.CurrentTabIndex == 0)
		{
            processedAIFileDisplays.Clear();
            toDeleteAIFileDisplays.Clear();
			this.AISaveLoadMenu.SetActive(true);
			try
			{
				// Creates the Saves and Saves/AI folders when missing. A failure is logged, and
				// GetFiles below then runs on the folder either way.
				if (!System.IO.Directory.Exists("Saves"))
				{
					System.IO.Directory.CreateDirectory("Saves");
				}
				if (!System.IO.Directory.Exists("Saves/AI"))
				{
					System.IO.Directory.CreateDirectory("Saves/AI");
				}
			}
			catch (Exception ex)
			{
				Debug.Log("UpdateAISaveLoadMenu EXCEPTION: " + ex.Message + ": Could not create Saves/AI directory!");
			}
			string[] files = System.IO.Directory.GetFiles("Saves/AI/");
			float yOffset = 0f;
			foreach (string text in files)
			{
				// Existing rows are reused by path; a new row is built from the prefab only for a
				// file without one.
				PLTabMenu.AIFileDisplay aifileDisplay = this.GetFileDisplayForFileName(text);
				if (aifileDisplay == null)
				{
					aifileDisplay = new PLTabMenu.AIFileDisplay();
					aifileDisplay.FileName = text;
					GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.FileDisplayPrefab);
					gameObject.transform.parent = this.AIDataSaveLoadRoot;
					gameObject.transform.localRotation = Quaternion.identity;
					gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					aifileDisplay.Root = gameObject.transform;
					// Finds the FileName label and Delete button among the row's direct children
					// by name.
					foreach (object obj in gameObject.transform)
					{
						Transform transform = (Transform)obj;
						if (transform.name == "FileName")
						{
							aifileDisplay.NameLabel = transform.GetComponent<Text>();
						}
						else if (transform.name == "Delete")
						{
							aifileDisplay.DeleteBtn = transform.GetComponent<Button>();
						}
					}
					// The load and delete handlers capture this row's display object, so each
					// button acts on its own file.
					gameObject.GetComponent<Button>().onClick.AddListener(delegate()
					{
						OnClickLoadAIFile(aifileDisplay);
					});
					aifileDisplay.DeleteBtn.onClick.AddListener(delegate()
					{
						OnClickDeleteAIFile(aifileDisplay);
					});
					this.displayedAIFileDisplays.Add(aifileDisplay);
				}
				// Stacks rows 60 units apart downward in the order GetFiles returns them: 0, -60,
				// -120 and so on.
				aifileDisplay.Root.transform.localPosition = new Vector3(0f, yOffset, 0f);
				aifileDisplay.NameLabel.text = aifileDisplay.FileName;
				yOffset -= 60f;
                processedAIFileDisplays.Add(aifileDisplay);
			}
            // Rows not matched to a file this pass are collected first and removed afterwards,
            // since removing from displayedAIFileDisplays while iterating it would throw.
            foreach (PLTabMenu.AIFileDisplay fd in displayedAIFileDisplays)
            {
                if (!processedAIFileDisplays.Contains(fd))
                {
                    toDeleteAIFileDisplays.Add(fd);
                }
            }
            foreach (PLTabMenu.AIFileDisplay fd in toDeleteAIFileDisplays)
            {
                UnityEngine.Object.Destroy(fd.Root.gameObject);
                displayedAIFileDisplays.Remove(fd);
            }
		}
		else
		{
			this.AISaveLoadMenu.SetActive(false);
		}
	}
}
