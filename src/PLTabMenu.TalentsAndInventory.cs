/*
 * Builds and refreshes, frame by frame, the tab menu's talent list and pawn inventory, and handles
 * the buttons that act on inventory items and ship components. UpdateTDs and UpdatePIDs both
 * reconcile a cached list of row objects (allTDs, allPIDs) with live data: they reuse a row found
 * by lookup, build GameObjects for rows that are missing, and destroy rows that no longer match
 * anything. prevSelectedPID and ItemBeingEquipped are shared between UpdatePIDs and the click
 * handlers. ClickUseItem or the equip shortcut sets ItemBeingEquipped, which makes UpdatePIDs show
 * the six-slot menu, and ClickEquipmentSlot sends the chosen slot and clears it. Equipment, drops
 * and component moves are requested through Photon RPCs rather than by editing inventories
 * directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public partial class PLTabMenu : MonoBehaviour
{
	/// <summary>
	/// Lets a controller's horizontal move change a crew priority. It only acts on crew page 2 of
	/// tab 0 while a crew entry is selected, and only when the x component exceeds 0.5, so small
	/// stick drift is ignored.
	/// </summary>
	public void StandaloneInputProcessed(Vector2 moveVector)
	{
		bool flag = this.CrewPageIndex == 2 && this.CurrentTabIndex == 0 && this.selectedPD != null;
		if (flag)
		{
			bool flag2 = Mathf.Abs(moveVector.x) > 0.5f;
			if (flag2)
			{
				bool flag3 = moveVector.x > 0f;
				if (flag3)
				{
					this.Crew_PrioritiesArrowClick(true);
				}
				else
				{
					this.Crew_PrioritiesArrowClick(false);
				}
			}
		}
	}

	/// <summary>
	/// Keeps one TalentDisplay row per unlocked talent of the selected player's class, then lays
	/// the rows out and colours them. Rows built in an earlier frame are reused through
	/// GetTalentDisplay, and any row not claimed this frame is destroyed at the end.
	/// </summary>
	private void UpdateTDs()
	{
		// Collects the rows still in use this frame. A row in allTDs that is missing from this
		// list is destroyed, so if no valid player is shown, every row is removed.
		List<PLTabMenu.TalentDisplay> list = new List<PLTabMenu.TalentDisplay>();
		// With no player chosen, the list defaults to the local player once one exists.
		bool flag = this.TalentsListSelectedPlayerID == -1 && PLNetworkManager.Instance.LocalPlayer != null;
		if (flag)
		{
			this.TalentsListSelectedPlayerID = PLNetworkManager.Instance.LocalPlayer.GetPlayerID();
		}
		// Horizontal input switches class at most once every 0.5 seconds, with a 0.15 deadzone, so
		// a held stick steps through classes instead of changing every frame.
		bool flag2 = Time.time - this.LastXAxisNavigationChangeTime > 0.5f;
		if (flag2)
		{
			float axis = PLInput.Instance.GetAxis(PLInput.EInputActionName.horizontal_select);
			bool flag3 = Mathf.Abs(axis) > 0.15f;
			if (flag3)
			{
				this.LastXAxisNavigationChangeTime = Time.time;
				this.Talents_ClassSelectArrowRelease(axis > 0f);
			}
		}
		bool flag4 = false;
		// Rows are only built while the tab menu is active. Otherwise the list stays empty and the
		// cleanup below tears every row down.
		bool flag5 = this.TalentsListSelectedPlayerID != -1 && PLServer.Instance != null && this.TabMenuActive;
		if (flag5)
		{
			PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(this.TalentsListSelectedPlayerID);
			// A missing player, a TeamID other than 0, or class ID -1 clears the selection to -1,
			// so the local-player default applies again on the next call.
			bool flag6 = playerFromPlayerID != null && playerFromPlayerID.TeamID == 0 && playerFromPlayerID.GetClassID() != -1;
			if (flag6)
			{
				// The reset-talents button is only a candidate for bots the local player may edit.
				// Its final visibility is decided after the time check further down.
				bool flag7 = playerFromPlayerID.IsBot && this.LocalPlayerCanEditTalentsOfPlayer(playerFromPlayerID);
				if (flag7)
				{
					flag4 = true;
				}
				List<ETalents> list2 = PLGlobal.TalentsForClass(playerFromPlayerID.GetClassID());
				for (int i = 0; i < list2.Count; i++)
				{
					ETalents talent = list2[i];
					// Talents that are not unlocked on the server get no row at all.
					bool flag8 = !PLServer.Instance.IsTalentUnlocked(talent);
					if (!flag8)
					{
						// The lookup is keyed on talent and player, so switching to another player
						// builds new rows and the old ones fall out through the cleanup.
						PLTabMenu.TalentDisplay talentDisplay = this.GetTalentDisplay(talent, playerFromPlayerID);
						bool flag9 = talentDisplay == null;
						if (flag9)
						{
							talentDisplay = new PLTabMenu.TalentDisplay();
							TalentInfo talentInfoForTalentType = PLGlobal.GetTalentInfoForTalentType(talent);
							talentDisplay.MyType = talent;
							talentDisplay.Player = playerFromPlayerID;
							GameObject gameObject = new GameObject();
							talentDisplay.BG = gameObject.AddComponent<Image>();
							Button button = gameObject.AddComponent<Button>();
							button.colors = new ColorBlock
							{
								normalColor = Color.black,
								highlightedColor = PLPlayer.GetClassColorFromID(playerFromPlayerID.GetClassID()) * 0.5f,
								pressedColor = Color.black,
								colorMultiplier = 1f
							};
							// The lambda captures this talentDisplay, so each button reports its
							// own row to PressTD.
							button.onClick.AddListener(delegate()
							{
								this.PressTD(talentDisplay);
							});
							gameObject.transform.SetParent(this.TalentGrid);
							gameObject.transform.localRotation = Quaternion.identity;
							gameObject.transform.localScale = Vector3.one;
							// Each row is 730 by 50 units. Name text sits at x -220 and
							// description text at x 40, both inside this background.
							talentDisplay.BG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 730f);
							talentDisplay.BG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
							talentDisplay.BG.sprite = this.TalentBGSprite;
							talentDisplay.BG.type = Image.Type.Sliced;
							talentDisplay.BG.color = new Color(0.1f, 0.1f, 0.1f, 1f);
							GameObject gameObject2 = new GameObject();
							talentDisplay.Name = gameObject2.AddComponent<Text>();
							gameObject2.transform.SetParent(gameObject.transform);
							gameObject2.transform.localRotation = Quaternion.identity;
							gameObject2.transform.localScale = Vector3.one;
							gameObject2.transform.localPosition = new Vector3(-220f, 0f);
							gameObject2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 250f);
							gameObject2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 45f);
							gameObject2.transform.localPosition = new Vector3(-220f, 0f);
							talentDisplay.Name.text = talentInfoForTalentType.Name;
							talentDisplay.Name.color = Color.white;
							talentDisplay.Name.alignment = TextAnchor.MiddleLeft;
							talentDisplay.Name.font = PLGlobal.Instance.MainFont;
							talentDisplay.Name.resizeTextForBestFit = true;
							talentDisplay.Name.resizeTextMinSize = 8;
							talentDisplay.Name.resizeTextMaxSize = 24;
							GameObject gameObject3 = new GameObject();
							talentDisplay.Desc = gameObject3.AddComponent<Text>();
							gameObject3.transform.SetParent(gameObject.transform);
							gameObject3.transform.localRotation = Quaternion.identity;
							gameObject3.transform.localScale = Vector3.one;
							gameObject3.transform.localPosition = new Vector3(40f, 0f);
							gameObject3.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 250f);
							gameObject3.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 45f);
							gameObject3.transform.localPosition = new Vector3(40f, 0f);
							talentDisplay.Desc.text = talentInfoForTalentType.Desc;
							talentDisplay.Desc.color = Color.white * 0.8f;
							talentDisplay.Desc.alignment = TextAnchor.MiddleLeft;
							talentDisplay.Desc.font = PLGlobal.Instance.MainFont;
							talentDisplay.Desc.resizeTextForBestFit = true;
							talentDisplay.Desc.resizeTextMinSize = 8;
							talentDisplay.Desc.resizeTextMaxSize = 14;
							// One pip image per possible rank, spaced 30 units apart from x 200.
							// For MaxRank 3 the pips sit at x 200, 230 and 260.
							talentDisplay.Ranks = new Image[talentInfoForTalentType.MaxRank];
							for (int j = 0; j < talentInfoForTalentType.MaxRank; j++)
							{
								GameObject gameObject4 = new GameObject();
								gameObject4.transform.SetParent(gameObject.transform);
								gameObject4.transform.localRotation = Quaternion.identity;
								gameObject4.transform.localScale = Vector3.one;
								gameObject4.transform.localPosition = new Vector3(200f + j * 30f, 0f);
								talentDisplay.Ranks[j] = gameObject4.AddComponent<Image>();
								talentDisplay.Ranks[j].sprite = this.TalentRankSprite;
								gameObject4.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 24f);
								gameObject4.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 24f);
								gameObject4.transform.localPosition = new Vector3(200f + j * 30f, 0f);
							}
							// New rows are added to both allTDs (the persistent cache) and list
							// (this frame's survivors), so they are not destroyed at the end of
							// the same call.
							this.allTDs.Add(talentDisplay);
							list.Add(talentDisplay);
						}
						else
						{
							list.Add(talentDisplay);
						}
					}
				}
				// Cancel returns to crew page 0. This is only checked while a valid player's
				// talents are being shown.
				bool buttonDown = PLInput.Instance.GetButtonDown(PLInput.EInputActionName.cancel);
				if (buttonDown)
				{
					this.SetCrewPage(0);
				}
				// num is the running y offset. It drops by 55 per row, so three rows sit at y 0,
				// -55 and -110, and the scroll content ends up 165 high.
				float num = 0f;
				for (int k = 0; k < this.allTDs.Count; k++)
				{
					PLTabMenu.TalentDisplay talentDisplay2 = this.allTDs[k];
					bool flag10 = this.TabMenuActive && this.CurrentTabIndex == 0 && this.CrewPageIndex == 1;
					if (flag10)
					{
						// If nothing is selected, or the selected object is inactive, the
						// controller focus goes to this row. The first row picked this way becomes
						// the selection, so the check fails for the rows after it.
						bool flag11 = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null || !UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.activeInHierarchy;
						if (flag11)
						{
							UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(talentDisplay2.BG.gameObject);
							talentDisplay2.BG.GetComponent<Button>().Select();
						}
					}
					talentDisplay2.BG.transform.localPosition = new Vector3(0f, num, 0f);
					for (int l = 0; l < talentDisplay2.Ranks.Length; l++)
					{
						// Talents is indexed by the talent enum value, and pips below the current
						// rank take the class colour. At rank 2 of 3, pips 0 and 1 are coloured
						// and pip 2 is half-grey.
						bool flag12 = l < playerFromPlayerID.Talents[(int)talentDisplay2.MyType];
						if (flag12)
						{
							talentDisplay2.Ranks[l].color = PLPlayer.GetClassColorFromID(playerFromPlayerID.GetClassID());
						}
						else
						{
							talentDisplay2.Ranks[l].color = Color.grey * 0.5f;
						}
					}
					TalentInfo talentInfoForTalentType2 = PLGlobal.GetTalentInfoForTalentType(talentDisplay2.MyType);
					bool flag13 = PLServer.Instance.IsTalentUnlocked(talentDisplay2.MyType);
					if (flag13)
					{
						talentDisplay2.BG.color = Color.white;
						talentDisplay2.Name.text = talentInfoForTalentType2.Name;
					}
					else
					{
						talentDisplay2.BG.color = Color.grey;
						talentDisplay2.Name.text = talentInfoForTalentType2.Name + " (Not Researched)";
					}
					num -= 55f;
				}
				// num is negative after the loop, so its negation is the total height of the rows.
				this.TalentScrollContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -num);
				this.TalentPlayerName.text = playerFromPlayerID.GetClassName().ToUpper();
				this.TalentPlayerName.color = PLPlayer.GetClassColorFromID(playerFromPlayerID.GetClassID());
				string text = "points";
				// Singular wording only for exactly one point: "1 talent point available", while 0
				// or 2 read "points".
				bool flag14 = playerFromPlayerID.TalentPointsAvailable == 1;
				if (flag14)
				{
					text = "point";
				}
				this.TalentPointsAvailable.text = playerFromPlayerID.TalentPointsAvailable + " talent " + text + " available";
			}
			else
			{
				this.TalentsListSelectedPlayerID = -1;
			}
		}
		// The bot reset button stays hidden for 4 seconds after a reset click, as well as whenever
		// the checks above did not set flag4.
		flag4 &= (Time.time - this.LastResetBotTalentsClickTime > 4f);
		PLGlobal.SafeGameObjectSetActive(this.ResetBotTalentsBtn, flag4);
		List<PLTabMenu.TalentDisplay> list3 = new List<PLTabMenu.TalentDisplay>();
		for (int m = 0; m < this.allTDs.Count; m++)
		{
			PLTabMenu.TalentDisplay talentDisplay3 = this.allTDs[m];
			bool flag15 = !list.Contains(talentDisplay3);
			if (flag15)
			{
				list3.Add(talentDisplay3);
			}
		}
		for (int n = 0; n < list3.Count; n++)
		{
			PLTabMenu.TalentDisplay talentDisplay4 = list3[n];
			UnityEngine.Object.Destroy(talentDisplay4.BG.gameObject);
			this.allTDs.Remove(talentDisplay4);
		}
	}

	/// <summary>
	/// Mirrors the target player's inventory as buttons. Equipped items go into EquipmentGrid and
	/// the rest into InventoryGrid. The method also shows the bot-inventory buttons, the selected
	/// item's info panel and 3D preview, and the equip-slot menu while an item is being equipped.
	/// </summary>
	private void UpdatePIDs()
	{
		PLTabMenu.PawnItemDisplay pawnItemDisplay = null;
		List<PLTabMenu.PawnItemDisplay> list = new List<PLTabMenu.PawnItemDisplay>();
		// Defaults to the local player's inventory whenever no target is set.
		bool flag = this.TargetPlayerInventory == null;
		if (flag)
		{
			this.TargetPlayerInventory = PLNetworkManager.Instance.LocalPlayer;
		}
		bool flag2 = this.TargetPlayerInventory != null && this.TabMenuActive && this.TargetPlayerInventory.MyInventory != null;
		if (flag2)
		{
			// Displays are matched to items through GetPawnItemDisplay, so an item keeps its
			// button from frame to frame.
			for (int i = 0; i < this.TargetPlayerInventory.MyInventory.AllItems.Count; i++)
			{
				PLPawnItem item = this.TargetPlayerInventory.MyInventory.AllItems[i];
				PLTabMenu.PawnItemDisplay pawnItemDisplay2 = this.GetPawnItemDisplay(item);
				bool flag3 = pawnItemDisplay2 == null;
				if (flag3)
				{
					pawnItemDisplay2 = new PLTabMenu.PawnItemDisplay();
					pawnItemDisplay2.Item = item;
					GameObject gameObject = new GameObject();
					GameObject gameObject2 = new GameObject();
					gameObject.transform.SetParent(this.InventoryGrid);
					Button button = gameObject.AddComponent<Button>();
					Image image = gameObject.AddComponent<Image>();
					Text text = gameObject2.AddComponent<Text>();
					gameObject2.transform.SetParent(gameObject.transform);
					text.text = item.GetItemName();
					text.color = Color.white;
					text.alignment = TextAnchor.MiddleLeft;
					text.font = PLGlobal.Instance.MainFont;
					text.fontSize = 32;
					button.transform.localScale = Vector3.one;
					button.transform.localRotation = Quaternion.identity;
					button.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 550f);
					button.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
					text.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 520f);
					text.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
					// normalColor is black times zero, which has zero alpha, so the button only
					// darkens when highlighted or pressed.
					button.colors = new ColorBlock
					{
						normalColor = Color.black * 0f,
						highlightedColor = Color.black,
						pressedColor = Color.black,
						colorMultiplier = 1f
					};
					button.targetGraphic = image;
					pawnItemDisplay2.Button = button;
					pawnItemDisplay2.Image = image;
					pawnItemDisplay2.Name = text;
					list.Add(pawnItemDisplay2);
					this.allPIDs.Add(pawnItemDisplay2);
				}
				else
				{
					list.Add(pawnItemDisplay2);
				}
			}
			// Unlike the talent rows, stale item buttons are only removed while the menu is active
			// and the inventory exists. Otherwise the existing buttons stay as they are.
			List<PLTabMenu.PawnItemDisplay> list2 = new List<PLTabMenu.PawnItemDisplay>();
			for (int j = 0; j < this.allPIDs.Count; j++)
			{
				PLTabMenu.PawnItemDisplay pawnItemDisplay3 = this.allPIDs[j];
				bool flag4 = !list.Contains(pawnItemDisplay3);
				if (flag4)
				{
					list2.Add(pawnItemDisplay3);
				}
			}
			for (int k = 0; k < list2.Count; k++)
			{
				PLTabMenu.PawnItemDisplay pawnItemDisplay4 = list2[k];
				// Clears the selection before destroying its button, so the info panel and item
				// actions never point at a removed item.
				bool flag5 = this.prevSelectedPID == pawnItemDisplay4;
				if (flag5)
				{
					this.prevSelectedPID = null;
				}
				UnityEngine.Object.Destroy(pawnItemDisplay4.Button.gameObject);
				this.allPIDs.Remove(pawnItemDisplay4);
			}
		}
		for (int l = 0; l < this.allPIDs.Count; l++)
		{
			PLTabMenu.PawnItemDisplay pawnItemDisplay5 = this.allPIDs[l];
			bool flag6 = EventSystem.current.currentSelectedGameObject == pawnItemDisplay5.Button.gameObject;
			if (flag6)
			{
				pawnItemDisplay = pawnItemDisplay5;
			}
			// While an item is being equipped, item buttons lose navigation so controller focus
			// stays inside the slot menu. The struct is only replaced when the mode differs,
			// because assigning a new Navigation also resets any explicit targets.
			UnityEngine.UI.Navigation.Mode mode = UnityEngine.UI.Navigation.Mode.Automatic;
			bool flag7 = this.ItemBeingEquipped != null;
			if (flag7)
			{
				mode = UnityEngine.UI.Navigation.Mode.None;
			}
			bool flag8 = pawnItemDisplay5.Button.navigation.mode != mode;
			if (flag8)
			{
				UnityEngine.UI.Navigation navigation = default(UnityEngine.UI.Navigation);
				navigation.mode = mode;
				pawnItemDisplay5.Button.navigation = navigation;
			}
		}
		for (int m = 0; m < this.allPIDs.Count; m++)
		{
			PLTabMenu.PawnItemDisplay pawnItemDisplay6 = this.allPIDs[m];
			// Equipped items (EquipID 0 or above) are stacked by slot 40 units apart, so EquipID 2
			// sits at y -80 whatever order the items have in the list.
			bool flag9 = pawnItemDisplay6.Item.EquipID >= 0;
			if (flag9)
			{
				bool flag10 = pawnItemDisplay6.Button.transform.parent != this.EquipmentGrid;
				if (flag10)
				{
					pawnItemDisplay6.Button.transform.SetParent(this.EquipmentGrid);
				}
				pawnItemDisplay6.Button.transform.localPosition = new Vector3(0f, -40f * pawnItemDisplay6.Item.EquipID, 0f);
			}
		}
		float num = 0f;
		int num2 = 0;
		for (int n = 0; n < this.allPIDs.Count; n++)
		{
			PLTabMenu.PawnItemDisplay pawnItemDisplay7 = this.allPIDs[n];
			// Unequipped items are stacked 40 units apart in list order, and num2 counts them for
			// the content height.
			bool flag11 = pawnItemDisplay7.Item.EquipID < 0;
			if (flag11)
			{
				bool flag12 = pawnItemDisplay7.Button.transform.parent != this.InventoryGrid;
				if (flag12)
				{
					pawnItemDisplay7.Button.transform.SetParent(this.InventoryGrid);
				}
				num2++;
				pawnItemDisplay7.Button.transform.localPosition = new Vector3(0f, num, 0f);
				num -= 40f;
			}
		}
		// The reset button appears only while someone other than the local player is being viewed.
		PLGlobal.SafeGameObjectSetActive(this.EditPlayerInvBtn_Reset.gameObject, this.TargetPlayerInventory != PLNetworkManager.Instance.LocalPlayer);
		bool flag13 = PLServer.Instance != null;
		if (flag13)
		{
			// Checks classes 1 to 4 for bots and fills the four bot buttons from the front. If
			// only classes 2 and 4 are bots, buttons 0 and 1 show them and buttons 2 and 3 are
			// hidden.
			int num3 = 1;
			int num4 = 0;
			for (int num5 = 0; num5 < 4; num5++)
			{
				PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(num3);
				bool flag14 = cachedFriendlyPlayerOfClass != null && cachedFriendlyPlayerOfClass.IsBot;
				if (flag14)
				{
					PLGlobal.SafeGameObjectSetActive(this.BotInvBtns[num4].gameObject, true);
					PLGlobal.SafeLabelSetText(this.BotInvLabels[num4], PLReadableStringManager.Instance.GetFormattedResultFromInputString(cachedFriendlyPlayerOfClass.GetPlayerName(false)));
					// playerForBotBtnID records which bot each button stands for, because a
					// button's index does not match a class ID.
					this.playerForBotBtnID[num4] = cachedFriendlyPlayerOfClass;
					bool flag15 = cachedFriendlyPlayerOfClass == this.TargetPlayerInventory;
					// The bot whose inventory is shown gets the normal colours, and the other bots
					// get the muted set.
					if (flag15)
					{
						this.BotInvBtns[num4].colors = PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock;
					}
					else
					{
						this.BotInvBtns[num4].colors = PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock_Muted;
					}
					num4++;
				}
				num3++;
			}
			for (int num6 = num4; num6 < 4; num6++)
			{
				PLGlobal.SafeGameObjectSetActive(this.BotInvBtns[num6].gameObject, false);
			}
		}
		// A base height of 300 plus 40 per unequipped item. Four loose items give a height of 460.
		this.InvContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 300f + 40f * num2);
		// The info panel and preview only show on tab 2 with the menu active and a selected item
		// whose type is not None. Otherwise both are hidden in the else branch.
		bool flag16 = this.prevSelectedPID != null && this.m_TabMenuActive && this.CurrentTabIndex == 2 && this.prevSelectedPID.Item.PawnItemType != EPawnItemType.None;
		if (flag16)
		{
			bool flag17 = !this.ItemInfo.gameObject.activeSelf;
			if (flag17)
			{
				this.ItemInfo.gameObject.SetActive(true);
			}
			this.ItemName.text = this.prevSelectedPID.Item.GetItemName();
			this.ItemDesc.text = this.prevSelectedPID.Item.Desc;
			this.ItemDescLeft.text = this.prevSelectedPID.Item.GetStatLineLeft() + this.prevSelectedPID.Item.GetExtraLineLeft();
			this.ItemDescRight.text = this.prevSelectedPID.Item.GetStatLineRight() + this.prevSelectedPID.Item.GetExtraLineRight();
			bool flag18 = !this.InvItemRenderer_ItemRoot.gameObject.activeSelf;
			if (flag18)
			{
				this.InvItemRenderer_ItemRoot.SetActive(true);
			}
			// The equip shortcut opens the slot menu for the selected item, just as ClickUseItem
			// does for items that can be equipped.
			bool buttonDown = PLInput.Instance.GetButtonDown(PLInput.EInputActionName.shortcut_equip);
			if (buttonDown)
			{
				this.ItemBeingEquipped = this.prevSelectedPID.Item;
			}
			// The preview model is rebuilt only when nothing is rendered or the selection has
			// changed. The old instance is destroyed first, so only one preview exists at a time.
			bool flag19 = this.CurrentInvRenderingItem == null || this.prevSelectedPID.Item != this.ItemBeingRenderered;
			if (flag19)
			{
				bool flag20 = this.ItemBeingRenderered != null;
				if (flag20)
				{
					UnityEngine.Object.Destroy(this.CurrentInvRenderingItem);
					this.CurrentInvRenderingItem = null;
				}
				this.ItemBeingRenderered = this.prevSelectedPID.Item;
				bool flag21 = this.prevSelectedPID.Item.GetVisualPrefab() != null;
				if (flag21)
				{
					GameObject gameObject3 = UnityEngine.Object.Instantiate<GameObject>(this.prevSelectedPID.Item.GetVisualPrefab());
					gameObject3.transform.SetParent(this.InvItemRenderer_ItemRoot.transform);
					gameObject3.transform.localPosition = Vector3.zero;
					gameObject3.transform.localRotation = Quaternion.identity;
					this.CurrentInvRenderingItem = gameObject3.gameObject;
					MeshFilter componentInChildren = this.CurrentInvRenderingItem.GetComponentInChildren<MeshFilter>();
					bool flag22 = componentInChildren != null;
					if (flag22)
					{
						componentInChildren.transform.localPosition = Vector3.zero;
						componentInChildren.transform.localRotation = Quaternion.identity;
						// Moves the model so its mesh bounds centre sits on the root, using the x
						// scale for all axes. A bounds centre of (0, 0.5, 0) at scale 2 puts the
						// model at (0, -1, 0).
						gameObject3.transform.localPosition = -componentInChildren.mesh.bounds.center * componentInChildren.transform.localScale.x;
					}
					Transform[] componentsInChildren = this.CurrentInvRenderingItem.GetComponentsInChildren<Transform>();
					for (int num7 = 0; num7 < componentsInChildren.Length; num7++)
					{
						// Every transform in the preview is moved to layer 30.
						componentsInChildren[num7].gameObject.layer = 30;
					}
				}
			}
			bool inv_MouseOverItemImage = this.Inv_MouseOverItemImage;
			if (inv_MouseOverItemImage)
			{
				bool button = PLInput.Instance.GetButton(PLInput.EInputActionName.click);
				if (button)
				{
					// Dragging with the pointer over the image rotates the preview root in world
					// space. A mouse delta of (10, 5) turns it 5 degrees about X and -10 about Y.
					Vector3 vector = Input.mousePosition - this.Inv_ItemImageLastMousePos;
					this.InvItemRenderer_ItemRoot.transform.Rotate(vector.y, -vector.x, 0f, Space.World);
				}
			}
			// The last mouse position is stored every frame, even while not dragging, so a new
			// drag starts from a zero delta instead of jumping.
			this.Inv_ItemImageLastMousePos = Input.mousePosition;
		}
		else
		{
			this.Inv_MouseOverItemImage = false;
			bool activeSelf = this.InvItemRenderer_ItemRoot.gameObject.activeSelf;
			if (activeSelf)
			{
				this.InvItemRenderer_ItemRoot.SetActive(false);
			}
			bool activeSelf2 = this.ItemInfo.gameObject.activeSelf;
			if (activeSelf2)
			{
				this.ItemInfo.gameObject.SetActive(false);
			}
		}
		bool flag23 = this.prevSelectedPID != null && this.prevSelectedPID.Item.PawnItemType != EPawnItemType.None;
		if (flag23)
		{
			bool canBeEquipped = this.prevSelectedPID.Item.CanBeEquipped;
			if (canBeEquipped)
			{
				// This checks EquipID > 0, while the layout above treats any EquipID of 0 or above
				// as equipped.
				bool flag24 = this.prevSelectedPID.Item.EquipID > 0;
				if (flag24)
				{
					this.UseItemText.text = "Сменить слот";
				}
				else
				{
					this.UseItemText.text = "Экипировать";
				}
				this.UseItemText.gameObject.SetActive(true);
			}
			else
			{
				// Items that cannot be equipped show their first available action as the use
				// label, and the use button is hidden if they have none.
				bool flag25 = this.prevSelectedPID.Item.AvailableActions.Count > 0;
				if (flag25)
				{
					this.UseItemText.text = this.prevSelectedPID.Item.AvailableActions[0];
					this.UseItemText.gameObject.SetActive(true);
				}
				else
				{
					this.UseItemText.text = string.Empty;
					this.UseItemText.gameObject.SetActive(false);
				}
			}
			bool flag26 = this.prevSelectedPID.Item.EquipID > 0;
			if (flag26)
			{
				this.DiscardItemText.text = "Экипировать";
			}
			else
			{
				this.DiscardItemText.text = "Снять";
			}
		}
		// Leaving tab 2, closing the menu, or pressing back or previous cancels an equip in
		// progress.
		bool flag27 = this.CurrentTabIndex != 2 || !this.TabMenuActive || PLInput.Instance.GetButtonDown(PLInput.EInputActionName.menu_back) || PLInput.Instance.GetButtonDown(PLInput.EInputActionName.prev_menu);
		if (flag27)
		{
			this.ItemBeingEquipped = null;
		}
		bool flag28 = this.ItemBeingEquipped != null;
		if (flag28)
		{
			bool flag29 = !this.EquipItemMenu.activeSelf;
			if (flag29)
			{
				this.EquipItemMenu.SetActive(true);
			}
			this.Equipment.text = this.ItemBeingEquipped.GetItemName();
			bool flag30 = false;
			int num8 = 0;
			// Builds labels for the six slots and finds which slot has focus. A slot holding an
			// item shows "[2]  ItemName", with the 1-based number in brackets.
			for (int num9 = 0; num9 < 6; num9++)
			{
				bool flag31 = EventSystem.current.currentSelectedGameObject == this.Slots[num9].gameObject;
				if (flag31)
				{
					flag30 = true;
					num8 = num9;
				}
				string text2 = "[" + (num9 + 1) + "] ";
				// Reads slots from TargetPlayerInventory without a null check, so this branch
				// needs the target set. The fallback at the top of the method sets it from the
				// local player.
				PLPawnItem itemAtEquipID = this.TargetPlayerInventory.MyInventory.GetItemAtEquipID(num9);
				bool flag32 = itemAtEquipID == this.ItemBeingEquipped;
				if (flag32)
				{
					text2 += " (THIS ITEM)";
				}
				else
				{
					bool flag33 = itemAtEquipID != null;
					if (flag33)
					{
						text2 = text2 + " " + itemAtEquipID.GetItemName();
					}
					else
					{
						text2 += " (EMPTY)";
					}
				}
				this.Slots[num9].text = text2;
			}
			// If no slot has focus, focus goes to slot 0, and the selector marker is placed at the
			// focused slot's y. num8 stays 0 when no slot has focus.
			bool flag34 = !flag30 && this.TabMenuActive;
			if (flag34)
			{
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(this.Slots[0].gameObject);
			}
			this.EquipmentSelector.transform.localPosition = new Vector3(this.EquipmentSelector.transform.localPosition.x, this.Slots[num8].transform.localPosition.y, 0f);
		}
		else
		{
			bool activeSelf3 = this.EquipItemMenu.activeSelf;
			if (activeSelf3)
			{
				this.EquipItemMenu.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Clears both the current and the previous component selection, so EquipUnEquipComponent and
	/// DiscardComponent do nothing until another component is picked.
	/// </summary>
	public void ClearSelectedSCD()
	{
		this.selectedSCD = null;
		this.prevSelectedSCD = null;
	}

	/// <summary>
	/// For an item that can be equipped this only opens the slot menu through ItemBeingEquipped.
	/// Other items run their first action locally and send the same action to the other clients.
	/// The RPC goes through the local player's inventory view.
	/// </summary>
	public void ClickUseItem()
	{
		bool flag = this.prevSelectedPID != null;
		if (flag)
		{
			bool canBeEquipped = this.prevSelectedPID.Item.CanBeEquipped;
			if (canBeEquipped)
			{
				this.ItemBeingEquipped = this.prevSelectedPID.Item;
			}
			else
			{
				bool flag2 = this.prevSelectedPID.Item.AvailableActions.Count > 0;
				if (flag2)
				{
					PhotonView photonView = PLNetworkManager.Instance.LocalPlayer.MyInventory.photonView;
					string methodName = "ItemOnAction";
					PhotonTargets target = PhotonTargets.Others;
					object[] parameters = new object[]
					{
						this.prevSelectedPID.Item.NetID,
						this.prevSelectedPID.Item.AvailableActions[0]
					};
					photonView.RPC(methodName, target, parameters);
					this.prevSelectedPID.Item.OnAction(this.prevSelectedPID.Item.AvailableActions[0]);
				}
			}
		}
	}

	/// <summary>
	/// An item with EquipID above 0 is unequipped through ServerEquip with -1, which goes to all
	/// clients. Any other item is dropped: the master client is asked to drop it, the other clients
	/// play the drop animation on the pawn, and the selection is cleared.
	/// </summary>
	public void ClickDiscardItem()
	{
		bool flag = this.prevSelectedPID != null && this.TargetPlayerInventory != null;
		if (flag)
		{
			bool flag2 = this.prevSelectedPID.Item.EquipID > 0;
			if (flag2)
			{
				this.TargetPlayerInventory.MyInventory.photonView.RPC("ServerEquip", PhotonTargets.All, new object[]
				{
					this.prevSelectedPID.Item.NetID,
					-1
				});
			}
			else
			{
				this.TargetPlayerInventory.photonView.RPC("TellServerToDropItem", PhotonTargets.MasterClient, new object[]
				{
					this.prevSelectedPID.Item.NetID
				});
				bool flag3 = this.TargetPlayerInventory.GetPawn() != null;
				if (flag3)
				{
					this.TargetPlayerInventory.GetPawn().photonView.RPC("Anim_DropItem", PhotonTargets.Others, new object[0]);
				}
				this.prevSelectedPID = null;
			}
		}
	}

	/// <summary>
	/// The slot argument is 1-based and is sent as i - 1, so clicking slot button 1 equips into
	/// EquipID 0. The equip state is then cleared, which closes the slot menu on the next
	/// UpdatePIDs.
	/// </summary>
	public void ClickEquipmentSlot(int i)
	{
		bool flag = this.ItemBeingEquipped != null;
		if (flag)
		{
			this.TargetPlayerInventory.MyInventory.photonView.RPC("ServerEquip", PhotonTargets.All, new object[]
			{
				this.ItemBeingEquipped.NetID,
				i - 1
			});
			this.ItemBeingEquipped = null;
		}
	}

	/// <summary>
	/// Swaps the selected ship component between the cargo slot and its own slot type, through a
	/// request to the master client. Only a local player with class ID 0 may do this, and only
	/// while some sensor object on the player ship allows component editing. Each refusal sets
	/// TimedErrorMsg.
	/// </summary>
	public void EquipUnEquipComponent()
	{
		bool flag = false;
		bool flag2 = PLEncounterManager.Instance.PlayerShip != null;
		if (flag2)
		{
			// The first sensor object that allows component editing is enough, so the loop stops
			// there.
			List<PLSensorObject> allSensorObjects = PLEncounterManager.Instance.PlayerShip.GetAllSensorObjects();
			for (int i = 0; i < allSensorObjects.Count; i++)
			{
				PLSensorObject plsensorObject = allSensorObjects[i];
				bool flag3 = plsensorObject != null && plsensorObject.AllowsComponentEditing;
				if (flag3)
				{
					flag = true;
					break;
				}
			}
		}
		bool flag4 = PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0;
		if (flag4)
		{
			bool flag5 = this.prevSelectedSCD != null && this.prevSelectedSCD.Component != null;
			if (flag5)
			{
				PLSlot slot = PLEncounterManager.Instance.PlayerShip.MyStats.GetSlot(ESlotType.E_COMP_CARGO);
				PLSlot slot2 = PLEncounterManager.Instance.PlayerShip.MyStats.GetSlot(this.prevSelectedSCD.Component.ActualSlotType);
				bool flag6 = flag;
				if (flag6)
				{
					// A component outside cargo goes to cargo if cargo has room. A component in
					// cargo goes back to its own slot type if that slot has room. If the move it
					// needs has no room, the error message is set.
					bool flag7 = !this.prevSelectedSCD.Component.InCargoSlot() && slot.Count < slot.MaxItems;
					if (flag7)
					{
						PLServer.Instance.photonView.RPC("CaptainChangeItemVisualSlot", PhotonTargets.MasterClient, new object[]
						{
							PLEncounterManager.Instance.PlayerShip.ShipID,
							this.prevSelectedSCD.Component.NetID,
							12
						});
					}
					else
					{
						bool flag8 = this.prevSelectedSCD.Component.InCargoSlot() && slot2.Count < slot2.MaxItems;
						if (flag8)
						{
							PLServer.Instance.photonView.RPC("CaptainChangeItemVisualSlot", PhotonTargets.MasterClient, new object[]
							{
								PLEncounterManager.Instance.PlayerShip.ShipID,
								this.prevSelectedSCD.Component.NetID,
								(int)this.prevSelectedSCD.Component.ActualSlotType
							});
						}
						else
						{
							this.TimedErrorMsg = "Нет места для компонента в месте назначения";
						}
					}
				}
				else
				{
					this.TimedErrorMsg = "Невозможно установить и удалить компоненты без депо или магазина";
				}
			}
		}
		else
		{
			this.TimedErrorMsg = "Вы должны быть капитаном для перемещения компонентов";
		}
	}

	/// <summary>
	/// Asks the master client to remove the selected component from the player ship. Players other
	/// than class ID 0, or a missing selection, make this do nothing and show no message.
	/// </summary>
	public void DiscardComponent()
	{
		bool flag = PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0;
		if (flag)
		{
			bool flag2 = this.prevSelectedSCD != null && this.prevSelectedSCD.Component != null;
			if (flag2)
			{
				PLServer.Instance.photonView.RPC("CaptainFlushAirlockComponent", PhotonTargets.MasterClient, new object[]
				{
					PLEncounterManager.Instance.PlayerShip.ShipID,
					this.prevSelectedSCD.Component.NetID
				});
			}
		}
	}
}
