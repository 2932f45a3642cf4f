/*
 * Drives the mission and container tabs of the in-game tab menu, plus a few crew-page controls.
 * UpdateMDs keeps one row per shown server mission, building UI objects for new missions and
 * destroying rows whose mission is gone or hidden. It then stacks the rows and fills a detail
 * panel for the mission selected within the last frame. UpdateContainerMenu does the same for two
 * item lists, the local inventory and the target container, and clicking an item row sends a swap
 * RPC between them. Several crew controls act only when the local player's class ID is 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ExitGames.Client.Photon;

public partial class PLTabMenu : MonoBehaviour
{
	/// <summary>
	/// Sorts by slot type first, then by slot index within a type, so displays of one type stay
	/// together. For example, two same-type displays with indices 3 and 1 order as 1, then 3.
	/// </summary>
	private int SCDSort(ShipComponentDisplay p1, ShipComponentDisplay p2)
	{
		if (p1.Slot.Type != p2.Slot.Type)
		{
			return p1.Slot.Type.CompareTo(p2.Slot.Type);
		}
		return p1.SlotIndex.CompareTo(p2.SlotIndex);
	}

	/// <summary>
	/// Scans every sector info and returns the ID of the first whose MissionSpecificID equals the
	/// given mission type ID. Returns -1 when none matches, and callers treat -1 as no sector. If
	/// several sectors share the ID, dictionary enumeration order decides which one is returned.
	/// </summary>
	private int GetMissionSectorID(int missionID)
	{
		foreach (PLSectorInfo plsectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			if (plsectorInfo.MissionSpecificID == missionID)
			{
				return plsectorInfo.ID;
			}
		}
		return -1;
	}

	/// <summary>
	/// Grid IDs 0 to 4 pick the basics, computer, weapons, cargo and thrusters grids. The target
	/// field is always stored, and with immediate the transform is moved there as well. Any other
	/// ID changes nothing.
	/// </summary>
	public void SetTargetGridLoc(int gridID, Vector3 inTargetPos, bool immediate = false)
	{
		switch (gridID)
		{
		case 0:
			this.ShipComponentsGrid_Basics_TargetLocalPosition = inTargetPos;
			if (immediate)
			{
				this.ShipComponentsGrid_Basics.transform.localPosition = inTargetPos;
				return;
			}
			break;
		case 1:
			this.ShipComponentsGrid_Computer_TargetLocalPosition = inTargetPos;
			if (immediate)
			{
				this.ShipComponentsGrid_Computer.transform.localPosition = inTargetPos;
				return;
			}
			break;
		case 2:
			this.ShipComponentsGrid_Weapons_TargetLocalPosition = inTargetPos;
			if (immediate)
			{
				this.ShipComponentsGrid_Weapons.transform.localPosition = inTargetPos;
				return;
			}
			break;
		case 3:
			this.ShipComponentsGrid_Cargo_TargetLocalPosition = inTargetPos;
			if (immediate)
			{
				this.ShipComponentsGrid_Cargo.transform.localPosition = inTargetPos;
				return;
			}
			break;
		case 4:
			this.ShipComponentsGrid_Thrusters_TargetLocalPosition = inTargetPos;
			if (immediate)
			{
				this.ShipComponentsGrid_Thrusters.transform.localPosition = inTargetPos;
			}
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Opens the starmap on the sector of the selected mission row. It does nothing when no row is
	/// selected, or when the lookup gives -1 and no sector is keyed -1.
	/// </summary>
	public void FindMissionSector()
	{
		if (this.prevSelectedMD != null)
		{
			// The key is the mission's type ID, not its position in AllMissions.
			int missionSectorID = this.GetMissionSectorID(this.prevSelectedMD.Mission.MissionTypeID);
			if (PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(missionSectorID))
			{
				PLSectorInfo plsectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[missionSectorID];
				if (plsectorInfo != null)
				{
					PLStarmap.Instance.OpenStarmapToSector(plsectorInfo);
				}
			}
		}
	}

	private void UpdateMDs()
	{
		for (int i = 0; i < this.MissionButtonTypes.Length; i++)
		{
			Color color = Color.black;
			if (i == this.MissionTabIndex)
			{
				color = Color.white;
			}
			// ColorBlocks are rewritten only when the wanted normal color differs, or on the first
			// pass. firstFrameMissions forces that first pass so the labels get their colors even
			// when a button's normal color already matches.
			if (color != this.MissionButtonTypes[i].colors.normalColor || this.firstFrameMissions)
			{
				ColorBlock colors = this.MissionButtonTypes[i].colors;
				// The active tab gets a white button with a black label; every other tab is
				// inverted.
				if (i == this.MissionTabIndex)
				{
					colors.normalColor = color;
					colors.highlightedColor = Color.gray;
					colors.pressedColor = Color.white;
					this.MissionButtonLabels[i].color = Color.black;
				}
				else
				{
					colors.normalColor = color;
					colors.highlightedColor = Color.black;
					colors.pressedColor = Color.black;
					this.MissionButtonLabels[i].color = Color.white;
				}
				this.MissionButtonTypes[i].colors = colors;
			}
		}
		this.firstFrameMissions = false;
		// Rows are added and pruned only while the menu is active and a server exists. The layout
		// and detail code below still runs otherwise.
		if (PLServer.Instance != null && this.TabMenuActive)
		{
			for (int j = 0; j < PLServer.Instance.AllMissions.Count; j++)
			{
				PLMissionBase plmissionBase = PLServer.Instance.AllMissions[j];
				// A mission gets no new row if its data is null, ShouldDisplayMission rejects it,
				// or it already has one, so each mission gets at most one row.
				if (plmissionBase != null && plmissionBase.MyMissionData != null && this.ShouldDisplayMission(plmissionBase) && !this.IsDisplayingMission(plmissionBase))
				{
					MissionDisplay missionDisplay = new MissionDisplay();
					missionDisplay.Mission = plmissionBase;
					GameObject gameObject = new GameObject();
					missionDisplay.BG = gameObject.AddComponent<UnityEngine.UI.Image>();
					UnityEngine.UI.Button button = gameObject.AddComponent<UnityEngine.UI.Button>();
					missionDisplay.BG.sprite = this.TalentBGSprite;
					button.colors = new ColorBlock
					{
						normalColor = Color.grey * 0.5f,
						highlightedColor = Color.grey,
						pressedColor = Color.white,
						colorMultiplier = 1f
					};
					// After parenting, the local transform is reset so the row starts at the grid
					// origin at unit scale; the layout loop below sets its real height.
					gameObject.transform.SetParent(this.MissionGrid.transform);
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localScale = Vector3.one;
					gameObject.transform.localRotation = Quaternion.identity;
					missionDisplay.BG.type = UnityEngine.UI.Image.Type.Sliced;
					missionDisplay.BG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 673f);
					missionDisplay.BG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 80f);
					// The name label is a child of the row, shifted 80 left and 450 wide inside
					// the 673-wide row.
					GameObject gameObject2 = new GameObject();
					missionDisplay.Name = gameObject2.AddComponent<UnityEngine.UI.Text>();
					missionDisplay.Name.text = plmissionBase.MyMissionData.Name;
					missionDisplay.Name.color = Color.white;
					missionDisplay.Name.alignment = TextAnchor.MiddleLeft;
					missionDisplay.Name.font = PLGlobal.Instance.MainFont;
					missionDisplay.Name.fontSize = 28;
					gameObject2.transform.SetParent(gameObject.transform);
					gameObject2.transform.localPosition = new Vector3(-80f, 0f);
					gameObject2.transform.localScale = Vector3.one;
					gameObject2.transform.localRotation = Quaternion.identity;
					missionDisplay.Name.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 450f);
					missionDisplay.Name.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 80f);
					this.allMDs.Add(missionDisplay);
				}
			}
			// Stale rows are gathered first and removed afterwards, so allMDs is not changed while
			// it is being iterated. A row is stale when its mission has left AllMissions or
			// ShouldDisplayMission now rejects it.
			List<MissionDisplay> list = new List<MissionDisplay>();
			for (int k = 0; k < this.allMDs.Count; k++)
			{
				MissionDisplay missionDisplay2 = this.allMDs[k];
				if (missionDisplay2 != null)
				{
					bool flag = false;
					foreach (PLMissionBase plmissionBase2 in PLServer.Instance.AllMissions)
					{
						if (plmissionBase2 != null && missionDisplay2.Mission == plmissionBase2 && this.ShouldDisplayMission(plmissionBase2))
						{
							flag = true;
							break;
						}
					}
					if (!flag)
					{
						list.Add(missionDisplay2);
					}
				}
			}
			for (int l = 0; l < list.Count; l++)
			{
				MissionDisplay missionDisplay3 = list[l];
				if (missionDisplay3.BG != null)
				{
					// Destroying the row root also destroys its name label child.
					UnityEngine.Object.Destroy(missionDisplay3.BG.gameObject);
				}
				this.allMDs.Remove(missionDisplay3);
			}
		}
		// Rows are stacked downward 90 units apart, starting at 0. For three rows the positions
		// are 0, -90 and -180, num ends at -270, and the content height is 270. The 80-tall rows
		// leave a 10-unit gap.
		float num = 0f;
		for (int m = 0; m < this.allMDs.Count; m++)
		{
			MissionDisplay missionDisplay4 = this.allMDs[m];
			// On tab 3, when nothing active is selected, the first row takes focus. Once it is
			// selected and active, the check fails for the later rows.
			if (this.TabMenuActive && this.CurrentTabIndex == 3 && (EventSystem.current.currentSelectedGameObject == null || !EventSystem.current.currentSelectedGameObject.activeInHierarchy))
			{
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(missionDisplay4.BG.gameObject);
				missionDisplay4.BG.GetComponent<UnityEngine.UI.Button>().Select();
			}
			missionDisplay4.BG.transform.localPosition = new Vector3(0f, num, 0f);
			num -= 90f;
		}
		this.MissionScrollContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -num);
		// A selected row whose mission reference is null clears the selection before the detail
		// panel is built.
		if (this.prevSelectedMD != null && this.prevSelectedMD.Mission == null)
		{
			this.prevSelectedMD = null;
		}
		// Details are shown only when LastSelectedMDSetTime is this frame or the previous one,
		// because the frame difference must be under 2. Once it is no longer refreshed, control
		// falls through to hiding the panel.
		if (this.prevSelectedMD != null && Time.frameCount - this.LastSelectedMDSetTime < 2 && this.m_TabMenuActive && this.CurrentTabIndex == 3)
		{
			this.MissionInfo.gameObject.SetActive(true);
			this.MissionName.text = this.prevSelectedMD.Mission.MyMissionData.Name;
			int missionSectorID = this.GetMissionSectorID(this.prevSelectedMD.Mission.MissionTypeID);
			if (missionSectorID != -1)
			{
				this.MissionSectorID.text = "SE " + missionSectorID.ToString();
				this.MissionSectorIDButton.enabled = true;
			}
			else
			{
				this.MissionSectorID.text = string.Empty;
				this.MissionSectorIDButton.enabled = false;
			}
			// Each objective gets its own line. Completed ones are grey with a check, pending ones
			// are white with empty brackets. CustomText is used whenever RawCustomText is
			// non-empty.
			string text = "\n";
			for (int n = 0; n < this.prevSelectedMD.Mission.Objectives.Count; n++)
			{
				PLMissionObjective plmissionObjective = this.prevSelectedMD.Mission.Objectives[n];
				if (plmissionObjective.IsCompleted)
				{
					text += "<color=#AAAAAA>(√) ";
				}
				else
				{
					text += "<color=#FFFFFF>( ) ";
				}
				if (plmissionObjective.RawCustomText == string.Empty)
				{
					text += plmissionObjective.ObjectiveText;
				}
				else
				{
					text += plmissionObjective.CustomText;
				}
				text += "</color>\n";
			}
			text = text + "\n\n" + this.prevSelectedMD.Mission.MyMissionData.Desc;
			this.MissionDesc.text = text;
			this.MissionRewards.text = string.Empty;
			// Reward lines appear only for positive values. N0 adds group separators, so 12500
			// credits shows as "+12,500 Cr" in a culture that uses commas.
			if (this.prevSelectedMD.Mission.MyMissionData.Reward_Credits > 0)
			{
				Text missionRewards = this.MissionRewards;
				missionRewards.text = missionRewards.text + "+" + this.prevSelectedMD.Mission.MyMissionData.Reward_Credits.ToString("N0") + " Cr\n";
			}
			if (this.prevSelectedMD.Mission.MyMissionData.Reward_XP > 0)
			{
				Text missionRewards2 = this.MissionRewards;
				missionRewards2.text = missionRewards2.text + "+" + this.prevSelectedMD.Mission.MyMissionData.Reward_XP.ToString("N0") + " XP\n";
			}
			this.MissionEffects.text = string.Empty;
			// A chaos line appears only for a nonzero modifier whose symbol string is non-empty.
			if (this.prevSelectedMD.Mission.MyMissionData.ChaosModifier != 0)
			{
				string effectsLeftForInt = this.GetEffectsLeftForInt(this.prevSelectedMD.Mission.MyMissionData.ChaosModifier);
				if (effectsLeftForInt != string.Empty)
				{
					Text missionEffects = this.MissionEffects;
					missionEffects.text = missionEffects.text + effectsLeftForInt + " Chaos\n";
				}
			}
			// The position of each faction rep modifier picks its label through
			// GetEffectsRepRightForIndex. Entries that are zero produce an empty string and are
			// skipped.
			for (int num2 = 0; num2 < this.prevSelectedMD.Mission.MyMissionData.FactionRepModifier.Length; num2++)
			{
				string effectsLeftForInt2 = this.GetEffectsLeftForInt(this.prevSelectedMD.Mission.MyMissionData.FactionRepModifier[num2]);
				if (effectsLeftForInt2 != string.Empty)
				{
					Text missionEffects2 = this.MissionEffects;
					string text2 = missionEffects2.text;
					missionEffects2.text = text2 + effectsLeftForInt2 + " " + this.GetEffectsRepRightForIndex(num2) + "\n";
				}
			}
			// Returning here skips the hide step that follows.
			return;
		}
		if (this.MissionInfo.gameObject.activeSelf)
		{
			this.MissionInfo.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Gives a label suffix for faction index 0 to 4 and an empty string for any other index.
	/// </summary>
	private string GetEffectsRepRightForIndex(int inNum)
	{
		switch (inNum)
		{
		case 0:
			return "CU Реп";
		case 1:
			return "AOG Реп";
		case 2:
			return "FB Реп";
		case 3:
			return "WD Реп";
		case 4:
			return "PT Реп";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Turns a signed amount into symbols. A magnitude under 4 becomes that many repeated signs; a
	/// larger one becomes a sign followed by the number. For example, 2 gives "++", -3 gives "---",
	/// 5 gives "+5" and -7 gives "-7", since Replace turns "+7" into "-7". Zero gives an empty
	/// string, which callers use to skip the line.
	/// </summary>
	private string GetEffectsLeftForInt(int inNum)
	{
		string text = string.Empty;
		int num = Mathf.Abs(inNum);
		if (num < 4)
		{
			for (int i = 0; i < num; i++)
			{
				text += "+";
			}
		}
		else
		{
			text = "+" + num;
		}
		if (inNum > 0)
		{
			return text;
		}
		if (inNum < 0)
		{
			return text.Replace("+", "-");
		}
		return string.Empty;
	}

	public void SetCrewPage(int index)
	{
		// Only a local player with class ID 0 may open page 2. For anyone else the call returns
		// early, without the reset or the click sound.
		bool flag = PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0;
		if (index == 2 && !flag)
		{
			return;
		}
		if (this.CrewPageIndex != index)
		{
			this.CrewPageIndex = index;
			// Entering page 4 fills each custom captain order field from saved options under the
			// keys "CCU0", "CCU1" and so on, one key per field.
			if (this.CrewPageIndex == 4)
			{
				for (int i = 0; i < this.CustomCaptainOrderInputFields.Length; i++)
				{
					this.CustomCaptainOrderInputFields[i].text = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("CCU" + i.ToString());
				}
			}
		}
		// These run even when the page is unchanged, so re-clicking the current page still resets
		// the cached priority and the AI page.
		this.m_cachedSelectedPriority = -1;
		this.SetAIPage(0);
		PLMusic.PostEvent("play_ingamemenu_ui_click", base.gameObject);
	}

	/// <summary>
	/// Tests membership by reference equality against each display's Item.
	/// </summary>
	private bool IsDisplayingPawnItemInList(PLPawnItem pi, List<PawnItemDisplay> pidList)
	{
		for (int i = 0; i < pidList.Count; i++)
		{
			if (pidList[i].Item == pi)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// An inventory row whose item type is not None asks to move that item into the target
	/// container. A container row asks to move the item into the local inventory, but only if the
	/// local player owns the container, has class ID 0, or the container is the research locker.
	/// Both RPCs go to all clients and carry the destination inventory ID and the item NetID. A
	/// refused take sets TimedErrorMsg instead.
	/// </summary>
	public void OnClickPID(PawnItemDisplay inPid)
	{
		// Nothing happens without a target container, a local player, a row and a server instance.
		if (this.TargetContainer != null && PLNetworkManager.Instance.LocalPlayer != null && inPid != null && PLServer.Instance != null)
		{
			for (int i = 0; i < this.DisplayedPIDS_MyInventory.Count; i++)
			{
				PawnItemDisplay pawnItemDisplay = this.DisplayedPIDS_MyInventory[i];
				if (pawnItemDisplay == inPid && pawnItemDisplay.Item.PawnItemType != EPawnItemType.None)
				{
					PLNetworkManager.Instance.LocalPlayer.MyInventory.photonView.RPC("ServerItemSwap", PhotonTargets.All, new object[]
					{
						this.TargetContainer.InventoryID,
						inPid.Item.NetID
					});
				}
			}
			for (int j = 0; j < this.DisplayedPIDS_Container.Count; j++)
			{
				PawnItemDisplay pawnItemDisplay2 = this.DisplayedPIDS_Container[j];
				if (pawnItemDisplay2 == inPid)
				{
					PLPlayer playerOwner = this.TargetContainer.PlayerOwner;
					if (playerOwner == PLNetworkManager.Instance.LocalPlayer || PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 || PLServer.Instance.ResearchLockerInventory == this.TargetContainer)
					{
						this.TargetContainer.photonView.RPC("ServerItemSwap", PhotonTargets.All, new object[]
						{
							PLNetworkManager.Instance.LocalPlayer.MyInventory.InventoryID,
							inPid.Item.NetID
						});
					}
					else
					{
						this.TimedErrorMsg = "You don't have permission to take that item!";
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds a clickable row under the given grid. The root holds a Button whose target graphic is
	/// the Image, and a child Text shows the item name; both are 382 by 50. The click closure
	/// captures this display, so a click calls OnClickPID with it. Adding the row to a list is left
	/// to the caller.
	/// </summary>
	private PawnItemDisplay CreatePID(PLPawnItem pi, Transform gridParent)
	{
		PawnItemDisplay pawnItemDisplay = new PawnItemDisplay();
		pawnItemDisplay.Item = pi;
		GameObject gameObject = new GameObject();
		GameObject gameObject2 = new GameObject();
		gameObject.transform.SetParent(gridParent);
		UnityEngine.UI.Button button = gameObject.AddComponent<UnityEngine.UI.Button>();
		UnityEngine.UI.Image image = gameObject.AddComponent<UnityEngine.UI.Image>();
		UnityEngine.UI.Text text = gameObject2.AddComponent<UnityEngine.UI.Text>();
		gameObject2.transform.SetParent(gameObject.transform);
		text.text = pi.GetItemName();
		text.color = Color.white;
		text.alignment = TextAnchor.MiddleLeft;
		text.font = PLGlobal.Instance.MainFont;
		text.fontSize = 32;
		button.transform.localScale = Vector3.one;
		button.transform.localRotation = Quaternion.identity;
		button.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 382f);
		button.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
		button.onClick.AddListener(delegate()
		{
			this.OnClickPID(pawnItemDisplay);
		});
		text.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 382f);
		text.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
		button.colors = new ColorBlock
		{
			normalColor = Color.black,
			highlightedColor = Color.grey,
			pressedColor = Color.black,
			colorMultiplier = 1f
		};
		button.targetGraphic = image;
		pawnItemDisplay.Button = button;
		pawnItemDisplay.Image = image;
		pawnItemDisplay.Name = text;
		return pawnItemDisplay;
	}

	/// <summary>
	/// Each call stamps the matching ship lockers as open, syncs the inventory rows, resolves focus
	/// and prunes the container rows. It then sizes both grids, writes the weight label, adds new
	/// container rows and positions every row.
	/// </summary>
	private void UpdateContainerMenu()
	{
		float num = 0f;
		if (PLNetworkManager.Instance.LocalPlayer != null)
		{
			if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip != null)
			{
				for (int i = 0; i < PLServer.Instance.ClassInfos.Count; i++)
				{
					PLServerClassInfo plserverClassInfo = PLServer.Instance.ClassInfos[i];
					// Finds the class whose locker inventory is the target container and stamps
					// the current frame on that class's lockers on the local pawn's ship. It stops
					// after the first matching class.
					if (plserverClassInfo.ClassLockerInventory == this.TargetContainer)
					{
						foreach (PLLocker plLocker in PLNetworkManager.Instance.MyLocalPawn.CurrentShip.GetLockers())
						{
							if (plLocker.ClassID == plserverClassInfo.ClassID)
							{
								plLocker.LastIsOpenTime = Time.frameCount;
							}
						}
						break;
					}
				}
			}
			// Adds a row for each item not yet shown. Rows whose items have left the inventory are
			// then collected and destroyed.
			for (int k = 0; k < PLNetworkManager.Instance.LocalPlayer.MyInventory.AllItems.Count; k++)
			{
				PLPawnItem plpawnItem = PLNetworkManager.Instance.LocalPlayer.MyInventory.AllItems[k];
				if (!this.IsDisplayingPawnItemInList(plpawnItem, this.DisplayedPIDS_MyInventory))
				{
					PawnItemDisplay item = this.CreatePID(plpawnItem, this.MyInventoryGrid.transform);
					this.DisplayedPIDS_MyInventory.Add(item);
				}
			}
			List<PawnItemDisplay> list = new List<PawnItemDisplay>();
			for (int l = 0; l < this.DisplayedPIDS_MyInventory.Count; l++)
			{
				PawnItemDisplay pawnItemDisplay = this.DisplayedPIDS_MyInventory[l];
				if (!PLNetworkManager.Instance.LocalPlayer.MyInventory.AllItems.Contains(pawnItemDisplay.Item))
				{
					list.Add(pawnItemDisplay);
				}
			}
			for (int m = 0; m < list.Count; m++)
			{
				PawnItemDisplay pawnItemDisplay2 = list[m];
				this.DisplayedPIDS_MyInventory.Remove(pawnItemDisplay2);
				UnityEngine.Object.Destroy(pawnItemDisplay2.Button.gameObject);
			}
		}
		// Both references are cleared first, then set to whichever row currently has focus, so a
		// row that lost focus is not kept.
		this.prevSelectedPID_MyInventory = null;
		this.prevSelectedPID_Container = null;
		for (int n = 0; n < this.DisplayedPIDS_MyInventory.Count; n++)
		{
			PawnItemDisplay pawnItemDisplay3 = this.DisplayedPIDS_MyInventory[n];
			if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == pawnItemDisplay3.Button.gameObject)
			{
				this.prevSelectedPID_MyInventory = pawnItemDisplay3;
				break;
			}
		}
		for (int num2 = 0; num2 < this.DisplayedPIDS_Container.Count; num2++)
		{
			PawnItemDisplay pawnItemDisplay4 = this.DisplayedPIDS_Container[num2];
			if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == pawnItemDisplay4.Button.gameObject)
			{
				this.prevSelectedPID_Container = pawnItemDisplay4;
				break;
			}
		}
		// If focus is in neither list, the first inventory row gets it, or failing that the first
		// container row.
		if (this.TabMenuActive && this.prevSelectedPID_MyInventory == null && this.prevSelectedPID_Container == null)
		{
			if (this.DisplayedPIDS_MyInventory.Count > 0)
			{
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(this.DisplayedPIDS_MyInventory[0].Button.gameObject);
			}
			else if (this.DisplayedPIDS_Container.Count > 0)
			{
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(this.DisplayedPIDS_Container[0].Button.gameObject);
			}
		}
		List<PawnItemDisplay> list2 = new List<PawnItemDisplay>();
		for (int num3 = 0; num3 < this.DisplayedPIDS_Container.Count; num3++)
		{
			PawnItemDisplay pawnItemDisplay5 = this.DisplayedPIDS_Container[num3];
			if (!this.TargetContainer.AllItems.Contains(pawnItemDisplay5.Item))
			{
				list2.Add(pawnItemDisplay5);
			}
		}
		for (int num4 = 0; num4 < list2.Count; num4++)
		{
			PawnItemDisplay pawnItemDisplay6 = list2[num4];
			this.DisplayedPIDS_Container.Remove(pawnItemDisplay6);
			UnityEngine.Object.Destroy(pawnItemDisplay6.Button.gameObject);
		}
		// Grid height is 42 units per row, so 5 items give 210.
		float num5 = 42f * this.DisplayedPIDS_MyInventory.Count;
		float num6 = 42f * this.DisplayedPIDS_Container.Count;
		this.MyInventoryGrid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num5);
		this.ContainerGrid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, num6);
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.MyInventory != null)
		{
			// The weight total turns red when it exceeds capacity. Both numbers are shown with one
			// decimal place.
			if (PLNetworkManager.Instance.LocalPlayer.MyInventory.GetCurrentWeight() > PLNetworkManager.Instance.LocalPlayer.MyInventory.WeightCapacity)
			{
				this.MyInvLabel.text = string.Concat(new string[]
				{
					"My Inventory <color=red>(",
					PLNetworkManager.Instance.LocalPlayer.MyInventory.GetCurrentWeight().ToString("0.0"),
					" / ",
					PLNetworkManager.Instance.LocalPlayer.MyInventory.WeightCapacity.ToString("0.0"),
					")</color>"
				});
			}
			else
			{
				this.MyInvLabel.text = string.Concat(new string[]
				{
					"My Inventory (",
					PLNetworkManager.Instance.LocalPlayer.MyInventory.GetCurrentWeight().ToString("0.0"),
					" / ",
					PLNetworkManager.Instance.LocalPlayer.MyInventory.WeightCapacity.ToString("0.0"),
					")"
				});
			}
		}
		if (this.TargetContainer != null)
		{
			this.ContainerLabel.text = this.TargetContainer.Name;
		}
		// Container rows added here are positioned below in the same call, but they count toward
		// the grid height only on the next call.
		for (int num7 = 0; num7 < this.TargetContainer.AllItems.Count; num7++)
		{
			PLPawnItem plpawnItem2 = this.TargetContainer.AllItems[num7];
			if (!this.IsDisplayingPawnItemInList(plpawnItem2, this.DisplayedPIDS_Container))
			{
				PawnItemDisplay item2 = this.CreatePID(plpawnItem2, this.ContainerGrid.transform);
				this.DisplayedPIDS_Container.Add(item2);
			}
		}
		// The first row starts at -30 plus half the grid height, with the height raised to at
		// least 500; each later row is 42 lower. For 5 items, 210 becomes 500, so the rows sit at
		// 220, 178, 136 and so on. For 20 items, 840 gives a start of 390.
		num = -30f + Mathf.Clamp(num5, 500f, float.MaxValue) * 0.5f;
		for (int num8 = 0; num8 < this.DisplayedPIDS_MyInventory.Count; num8++)
		{
			PawnItemDisplay pawnItemDisplay7 = this.DisplayedPIDS_MyInventory[num8];
			pawnItemDisplay7.Button.transform.localPosition = new Vector3(0f, num, 0f);
			num -= 42f;
		}
		// The container list uses the same start rule with its own height.
		num = -30f + Mathf.Clamp(num6, 500f, float.MaxValue) * 0.5f;
		for (int num9 = 0; num9 < this.DisplayedPIDS_Container.Count; num9++)
		{
			PawnItemDisplay pawnItemDisplay8 = this.DisplayedPIDS_Container[num9];
			pawnItemDisplay8.Button.transform.localPosition = new Vector3(0f, num, 0f);
			num -= 42f;
		}
	}

	/// <summary>
	/// Only a player with class ID 0 can step the targeted ship index; clicks from other players
	/// are ignored.
	/// </summary>
	public void OnClickTargetShipRight()
	{
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			this.TargetShipSelectorIndex++;
		}
	}

	public void OnClickTargetShipLeft()
	{
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			this.TargetShipSelectorIndex--;
		}
	}

	/// <summary>
	/// A class-0 player sends a parameterless RPC to the master client, and the credit change is
	/// made there.
	/// </summary>
	public void OnClickAllowanceRight()
	{
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			PLServer.Instance.photonView.RPC("CrewCreditAddToAvailable", PhotonTargets.MasterClient, new object[0]);
		}
	}

	public void OnClickAllowanceLeft()
	{
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			PLServer.Instance.photonView.RPC("CrewCreditRemoveFromAvailable", PhotonTargets.MasterClient, new object[0]);
		}
	}

	public void OnTargetShipDropdownValueChanged(int value)
	{
		// Reads the dropdown's value property rather than the passed argument.
		this.TargetShipSelectorIndex = this.Crew_TargetedShipDropdown.value;
	}

	public void OnTargetShipChangedFromUI()
	{
		// Sets the index to -1, which no dropdown option uses.
		this.TargetShipSelectorIndex = -1;
	}

	/// <summary>
	/// Acts only on a world-space canvas. It moves the menu to the UI attach point, keeps only that
	/// point's yaw, and scales the canvas to 0.001. Other render modes are left unchanged.
	/// </summary>
	public void OnToggleTabMenu()
	{
		if (this.MyCanvas.renderMode == RenderMode.WorldSpace)
		{
			base.transform.position = PLInGameUI.Instance.UIAttach.position;
			base.transform.rotation = Quaternion.Euler(0f, PLInGameUI.Instance.UIAttach.rotation.eulerAngles.y, 0f);
			this.MyCanvas.transform.localScale = Vector3.one * 0.001f;
			Vector3 eulerAngles = base.transform.rotation.eulerAngles;
			base.transform.rotation = Quaternion.Euler(0f, eulerAngles.y, 0f);
		}
	}
}
