/*
 * Keeps the tab menu's UI selection, crew pages and bot AI priority editing in step with game
 * state. LateUpdate works out which list entry the EventSystem has selected on each tab and falls
 * back to a default entry when nothing is. It also copies custom captain order fields into the
 * options and the server. GetSelectedPriority caches the chosen priority id and type.
 * ClickNewPriorityOverride and the int overload of ClickEditProgramPriority copy that cache into
 * NewOverride_ and NewProgram_ target fields, which the later menu callbacks read.
 * UpdateMetadataDisplays rebuilds metadata rows and the program priority grid, reusing existing
 * displays, repositioning them and destroying those no longer backed by data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Pathfinding.Ionic.Zip;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class PLTabMenu : MonoBehaviour
{
	/// <summary>
	/// Assigning the current value does nothing. On a change, the new tab's label is scaled to 1.2
	/// if the index falls inside NavButtonsText, the change time is stored and a click sound plays.
	/// Out-of-range indices are still stored.
	/// </summary>
	public int CurrentTabIndex
	{
		get
		{
			return this.m_CurrentTabIndex;
		}
		set
		{
			if (this.m_CurrentTabIndex != value)
			{
				this.m_CurrentTabIndex = value;
				if (this.m_CurrentTabIndex >= 0 && this.m_CurrentTabIndex < this.NavButtonsText.Length)
				{
					this.NavButtonsText[this.m_CurrentTabIndex].transform.localScale = Vector3.one * 1.2f;
				}
				this.LastTabIndexChangeTime = Time.time;
				PLMusic.PostEvent("play_sx_playermenu_click_minor", base.gameObject);
			}
		}
	}

	/// <summary>
	/// Each assignment, even of identical text, stamps m_LastTimedErrorMsgEditTime half a second
	/// ahead of the current time.
	/// </summary>
	public string TimedErrorMsg
	{
		get
		{
			return this.m_TimedErrorMsg;
		}
		set
		{
			this.m_LastTimedErrorMsgEditTime = Time.time + 0.5f;
			this.m_TimedErrorMsg = value;
		}
	}

	/// <summary>
	/// Runs after every Update and reconciles the selection for tab 1 (ship components), tab 2
	/// (pawn items) and tab 3 (missions). For each tab it records the current and previous selected
	/// entry, then selects a default entry when the menu is open on that tab and nothing is
	/// selected. It also shows only the current crew page.
	/// </summary>
	private void LateUpdate()
	{
		this.selectedSCD = null;
		// The loop has no break, so if several displays matched, the last one in allSCDs would
		// win.
		for (int i = 0; i < this.allSCDs.Count; i++)
		{
			PLTabMenu.ShipComponentDisplay shipComponentDisplay = this.allSCDs[i];
			if (shipComponentDisplay.Button.gameObject.activeInHierarchy && EventSystem.current.currentSelectedGameObject == shipComponentDisplay.Button.gameObject)
			{
				this.selectedSCD = shipComponentDisplay;
			}
		}
		if (this.selectedSCD != null)
		{
			this.prevSelectedSCD = this.selectedSCD;
			this.LastSelectedSCDSetTime = Time.frameCount;
		}
		// The fallback picks the first component display whose button parent is active and selects
		// it both through the EventSystem and through the button itself.
		if (this.TabMenuActive && this.selectedSCD == null && Time.time - this.LastSelectedSCDSetTime > 2f + Time.deltaTime && this.CurrentTabIndex == 1)
		{
			for (int j = 0; j < this.allSCDs.Count; j++)
			{
				PLTabMenu.ShipComponentDisplay shipComponentDisplay2 = this.allSCDs[j];
				if (shipComponentDisplay2.Button.transform.parent.gameObject.activeSelf)
				{
					this.selectedSCD = shipComponentDisplay2;
					EventSystem.current.SetSelectedGameObject(shipComponentDisplay2.Button.gameObject);
					shipComponentDisplay2.Button.Select();
					break;
				}
			}
		}
		if (this.TabMenuActive && this.CurrentTabIndex == 0)
		{
			// On crew page 0 the starmap button becomes the default selection whenever nothing
			// active is selected.
			if ((EventSystem.current.currentSelectedGameObject == null || !EventSystem.current.currentSelectedGameObject.activeInHierarchy) && this.CrewPageIndex == 0)
			{
				EventSystem.current.SetSelectedGameObject(this.Crew_StarmapButton.gameObject);
			}
			// On crew page 4 each input field k is mirrored to option key "CCU"+k, so field 2 uses
			// "CCU2". The option and server are written only when the text differs, so unchanged
			// fields cause no calls.
			if (this.CrewPageIndex == 4)
			{
				for (int k = 0; k < this.CustomCaptainOrderInputFields.Length; k++)
				{
					string key = "CCU" + k.ToString();
					string text = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue(key);
					if (text != this.CustomCaptainOrderInputFields[k].text)
					{
						PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue(key, this.CustomCaptainOrderInputFields[k].text);
						PLServer.Instance.SetCustomCaptainOrderText(k, this.CustomCaptainOrderInputFields[k].text, true);
					}
				}
			}
		}
		// Only the current crew page follows TabMenuActive; every other page is hidden. activeSelf
		// is checked first so SetActive runs only when the state actually changes.
		for (int l = 0; l < this.CrewPages.Length; l++)
		{
			if (l == this.CrewPageIndex)
			{
				if (this.CrewPages[l].activeSelf != this.TabMenuActive)
				{
					this.CrewPages[l].SetActive(this.TabMenuActive);
				}
			}
			else if (this.CrewPages[l].activeSelf)
			{
				this.CrewPages[l].SetActive(false);
			}
		}
		// While the pointer is over an item image, the previous pawn item selection is kept so
		// that hovering does not clear it.
		if (!this.Inv_MouseOverItemImage)
		{
			this.selectedPID = null;
			for (int m = 0; m < this.allPIDs.Count; m++)
			{
				PLTabMenu.PawnItemDisplay pawnItemDisplay = this.allPIDs[m];
				if (EventSystem.current.currentSelectedGameObject == pawnItemDisplay.Button.gameObject)
				{
					this.selectedPID = pawnItemDisplay;
				}
			}
		}
		else
		{
			this.selectedPID = this.prevSelectedPID;
		}
		if (this.selectedPID != null)
		{
			this.prevSelectedPID = this.selectedPID;
			this.LastSelectedPIDSetTime = Time.frameCount;
		}
		// The first item becomes the default selection only when none is selected, the pointer is
		// not over an item image, the click button is not held and at least one item exists.
		if (this.TabMenuActive && this.CurrentTabIndex == 2 && this.selectedPID == null && !this.Inv_MouseOverItemImage && !PLInput.Instance.GetButton(PLInput.EInputActionName.click) && this.allPIDs.Count > 0)
		{
			EventSystem.current.SetSelectedGameObject(this.allPIDs[0].Button.gameObject);
		}
		this.selectedMD = null;
		for (int n = 0; n < this.allMDs.Count; n++)
		{
			PLTabMenu.MissionDisplay missionDisplay = this.allMDs[n];
			if (EventSystem.current.currentSelectedGameObject == missionDisplay.BG.gameObject)
			{
				this.selectedMD = missionDisplay;
			}
		}
		if (this.selectedMD != null)
		{
			this.prevSelectedMD = this.selectedMD;
			this.LastSelectedMDSetTime = Time.frameCount;
		}
		// Same default rule for missions: with nothing selected on tab 3, the first mission's
		// background is selected.
		if (this.TabMenuActive && this.CurrentTabIndex == 3 && this.selectedMD == null && this.allMDs.Count > 0)
		{
			EventSystem.current.SetSelectedGameObject(this.allMDs[0].BG.gameObject);
		}
	}

	/// <summary>
	/// Goes through CurrentTabIndex, so selecting a different tab also scales its label and plays
	/// the sound.
	/// </summary>
	public void SelectTab(int index)
	{
		this.CurrentTabIndex = index;
	}

	/// <summary>
	/// Moves the orders list to the next or previous player that is a bot with a class id of 0 or
	/// more, on team 0 unless showEnemyBots is set. Only count-1 offsets are tried, so the current
	/// player is never revisited; if no player qualifies, the selection is unchanged. C# % keeps
	/// the dividend's sign, hence the correction: with count 5 and num 1, going left gives 0, then
	/// -1 becomes 4.
	/// </summary>
	public void Crew_PrioritiesArrowClick(bool right)
	{
		PLMusic.PostEvent("play_sx_playermenu_click_arrow", base.gameObject);
		if (this.OrdersListSelectedPlayerID != -1)
		{
			PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(this.OrdersListSelectedPlayerID);
			int count = PLServer.Instance.AllPlayers.Count;
			int num = -1;
			for (int i = 0; i < count; i++)
			{
				if (PLServer.Instance.AllPlayers[i] == playerFromPlayerID)
				{
					num = i;
					break;
				}
			}
			for (int j = 1; j < count; j++)
			{
				int index;
				if (right)
				{
					index = (num + j) % count;
				}
				else
				{
					index = (num - j) % count;
				}
				if (index < 0)
				{
					index += count;
				}
				PLPlayer plplayer = PLServer.Instance.AllPlayers[index];
				if (plplayer != null && plplayer.GetClassID() >= 0 && plplayer.IsBot && (plplayer.TeamID == 0 || this.showEnemyBots))
				{
					playerFromPlayerID = PLServer.Instance.AllPlayers[index];
					this.OrdersListSelectedPlayerID = playerFromPlayerID.GetPlayerID();
					// The cached priority belonged to the previous bot, so it is cleared and the
					// priority info request time is zeroed.
					this.m_cachedSelectedPriority = -1;
					this.m_LastAIPriorityInfoRequestTime = 0f;
					break;
				}
			}
		}
	}

	public void OnCloseButtonPressed()
	{
		this.TabMenuActive = false;
		PLMusic.PostEvent("play_sx_playermenu_close", base.gameObject);
	}

	/// <summary>
	/// Matches by reference on the Mission field and skips null display entries.
	/// </summary>
	private bool IsDisplayingMission(PLMissionBase inMission)
	{
		for (int i = 0; i < this.allMDs.Count; i++)
		{
			PLTabMenu.MissionDisplay missionDisplay = this.allMDs[i];
			if (missionDisplay != null && missionDisplay.Mission == inMission)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A null mission and a hidden pickup mission are never shown. Mission tab 0 shows missions
	/// neither abandoned nor ended, tab 2 shows ended ones, and any other tab index shows abandoned
	/// ones.
	/// </summary>
	private bool ShouldDisplayMission(PLMissionBase inMission)
	{
		if (inMission != null)
		{
			if (inMission.MyMissionData != null)
			{
				PickupMissionData pickupMissionData = inMission.MyMissionData as PickupMissionData;
				if (pickupMissionData != null && pickupMissionData.Hidden)
				{
					return false;
				}
			}
			if (this.MissionTabIndex == 0)
			{
				return !inMission.Abandoned && !inMission.Ended;
			}
			if (this.MissionTabIndex == 2)
			{
				return inMission.Ended;
			}
			return inMission.Abandoned;
		}
		return false;
	}

	public void SetMissionTypeToDisplay(int inType)
	{
		this.MissionTabIndex = inType;
		PLMusic.PostEvent("play_ingamemenu_ui_click", base.gameObject);
	}

	/// <summary>
	/// The cache is refreshed only when the menu is open on tab 0, crew page 2, with a player
	/// selected, and selectedPD is one of allPDs. With returnLastValidValue true the cached id and
	/// type are returned, so an earlier selection persists after the menu leaves that page.
	/// </summary>
	public int GetSelectedPriority(out int PriorityType, bool returnLastValidValue = true)
	{
		if (this.TabMenuActive && this.CurrentTabIndex == 0 && this.CrewPageIndex == 2 && this.OrdersListSelectedPlayerID != -1)
		{
			foreach (PLTabMenu.PrioritiesDisplay prioritiesDisplay in this.allPDs)
			{
				if (prioritiesDisplay != null && this.selectedPD == prioritiesDisplay)
				{
					this.m_cachedSelectedPriority = prioritiesDisplay.AIPriority.PriID;
					this.m_cachedSelectedPriority_Type = prioritiesDisplay.PriorityType;
					if (returnLastValidValue)
					{
						PriorityType = this.m_cachedSelectedPriority_Type;
						return this.m_cachedSelectedPriority;
					}
					break;
				}
			}
		}
		if (returnLastValidValue)
		{
			PriorityType = this.m_cachedSelectedPriority_Type;
			return this.m_cachedSelectedPriority;
		}
		PriorityType = -1;
		return -1;
	}

	/// <summary>
	/// Override type 0; the next two wrappers pass 1 and 2.
	/// </summary>
	public void CreateNewAlertLevelPriorityOverrideFromMenu(int subtype)
	{
		this.CreateNewPriorityOverrideFromMenu(0, subtype);
	}

	public void CreateNewCaptainsOrderPriorityOverrideFromMenu(int subtype)
	{
		this.CreateNewPriorityOverrideFromMenu(1, subtype);
	}

	public void CreateNewCustomEventPriorityOverrideFromMenu(int subtype)
	{
		this.CreateNewPriorityOverrideFromMenu(2, subtype);
	}

	/// <summary>
	/// Reads the targets stored by ClickNewPriorityOverride. It needs a target priority other than
	/// -1, an existing player and a matching priority. Only when all three exist is the override
	/// added, stamped with the local time, the menu hidden and both targets reset to -1. Otherwise
	/// the targets and menu are left as they were.
	/// </summary>
	public void CreateNewPriorityOverrideFromMenu(int type, int subtype)
	{
		if (this.NewOverride_TargetPriority != -1)
		{
			PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(this.NewOverride_TargetPlayerID);
			if (playerFromPlayerID != null)
			{
				AIPriority priorityWithPriID = playerFromPlayerID.GetAIData().GetPriorityWithPriID(this.NewOverride_TargetPriority);
				if (priorityWithPriID != null)
				{
					PLAIPriorityOverride item = new PLAIPriorityOverride((EPriorityOverrideType)type, subtype, 2, false, 50)
					{
						LocalEditTime = Time.time
					};
					priorityWithPriID.Overrides.Add(item);
					this.NewOverrideMenu.SetActive(false);
					this.NewOverride_TargetPlayerID = -1;
					this.NewOverride_TargetPriority = -1;
				}
			}
		}
	}

	/// <summary>
	/// Copies the selected player and priority into the NewOverride_ fields; the out argument
	/// writes the priority type straight into NewOverride_TargetPriorityType. The override menu
	/// opens only when the priority has fewer than 10 overrides. At 10 an error message is shown.
	/// On that path, and when the player or priority is missing, both targets go back to -1.
	/// </summary>
	public void ClickNewPriorityOverride()
	{
		this.NewOverride_TargetPlayerID = this.OrdersListSelectedPlayerID;
		this.NewOverride_TargetPriority = this.GetSelectedPriority(out this.NewOverride_TargetPriorityType, true);
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(this.NewOverride_TargetPlayerID);
		if (playerFromPlayerID != null)
		{
			if (playerFromPlayerID.GetAIData().GetPriorityWithPriID(this.NewOverride_TargetPriority) != null)
			{
				if (playerFromPlayerID.GetAIData().GetPriorityWithPriID(this.NewOverride_TargetPriority).Overrides.Count < 10)
				{
					this.NewOverrideMenu.SetActive(true);
					return;
				}
				PLTabMenu.Instance.TimedErrorMsg = "Priority has the maximum number of overrides!";
				this.NewOverride_TargetPlayerID = -1;
				this.NewOverride_TargetPriority = -1;
				return;
			}
			else
			{
				this.NewOverride_TargetPlayerID = -1;
				this.NewOverride_TargetPriority = -1;
			}
		}
		else
		{
			this.NewOverride_TargetPlayerID = -1;
			this.NewOverride_TargetPriority = -1;
		}
	}

	/// <summary>
	/// Linear search by reference; returns null when no display wraps this metadata object.
	/// </summary>
	public PLTabMenu.MetadataDisplay GetMetaDataDisplayFromMetaData(PLPriorityMetadata metaData)
	{
		foreach (PLTabMenu.MetadataDisplay metadataDisplay in this.allMetaDs)
		{
			if (metadataDisplay.Data == metaData)
			{
				return metadataDisplay;
			}
		}
		return null;
	}

	/// <summary>
	/// Reconciles two sets of UI. First it builds rows for the selected priority's metadata. Then,
	/// while NewProgramPriorityMenu is open, it builds the program priority grid. Each pass marks
	/// the displays it touches as processed and then destroys every display it did not touch, so
	/// removed data loses its UI on the next call.
	/// </summary>
	public void UpdateMetadataDisplays()
	{
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(this.OrdersListSelectedPlayerID);
		// processed and toDelete are scratch lists, cleared each call, so results from the
		// previous call cannot keep displays alive.
		this.processedMetaDs.Clear();
		this.toDeleteMetaDs.Clear();
		if (playerFromPlayerID != null && playerFromPlayerID.GetAIData() != null)
		{
			int num;
			int selectedPriority = this.GetSelectedPriority(out num, true);
			float num2 = 0f;
			AIPriority priorityWithPriID = playerFromPlayerID.GetAIData().GetPriorityWithPriID(selectedPriority);
			// Only priorities of type 0 show metadata rows. For any other type nothing is
			// processed, so every existing row is destroyed below.
			if (priorityWithPriID != null && num == 0)
			{
				using (List<PLPriorityMetadata>.Enumerator enumerator = priorityWithPriID.Metadata.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						PLPriorityMetadata plpriorityMetadata = enumerator.Current;
						if (plpriorityMetadata != null)
						{
							PLTabMenu.MetadataDisplay metadataDisplay = this.GetMetaDataDisplayFromMetaData(plpriorityMetadata);
							// A row's GameObjects are built only the first time its metadata is
							// seen; later calls reuse them and only refresh the value text and
							// position.
							if (metadataDisplay == null)
							{
								metadataDisplay = new PLTabMenu.MetadataDisplay();
								metadataDisplay.Data = plpriorityMetadata;
								GameObject gameObject = new GameObject("MetadataDisplay");
								gameObject.transform.parent = this.MetadataRoot.transform;
								metadataDisplay.Root = NGUITools.AddMissingComponent<RectTransform>(gameObject);
								gameObject.transform.localPosition = Vector3.zero;
								gameObject.transform.localRotation = Quaternion.identity;
								gameObject.transform.localScale = Vector3.one;
								Text text = new GameObject("MetadataName", new Type[]
								{
									typeof(Text)
								}).GetComponent<Text>();
								metadataDisplay.Name = text;
								text.transform.parent = gameObject.transform;
								text.transform.localPosition = new Vector3(-200f, 0f, 0f);
								text.transform.localRotation = Quaternion.identity;
								text.transform.localScale = Vector3.one;
								text.text = metadataDisplay.Data.Name;
								text.color = Color.white;
								text.alignment = TextAnchor.MiddleLeft;
								text.font = PLGlobal.Instance.MainFont;
								text.resizeTextForBestFit = true;
								text.fontSize = 17;
								text.resizeTextMinSize = 8;
								text.resizeTextMaxSize = 17;
								// Name label is 160 by 24 at x -200 and shrinks to fit between
								// sizes 8 and 17.
								text.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 160f);
								text.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 24f);
								// Float and Float_Range rows get a value label at x -20, a plus
								// button at x 70 and a minus button at x 100. Other metadata types
								// get only the name label.
								switch ((EMetadataType)metadataDisplay.Data.MetadataType)
								{
								case EMetadataType.Float:
								{
									// The button helper is referenced only by the click listeners,
									// which keep it alive. If the data is not a
									// PLPriorityMetadata_Float, no value label or buttons are
									// created.
									PLTabMenu.FloatMetadataButtons floatButtons = new PLTabMenu.FloatMetadataButtons();
									floatButtons.mdFloat = (metadataDisplay.Data as PLPriorityMetadata_Float);
									if (floatButtons.mdFloat != null)
									{
										Text text2 = new GameObject("MetadataData", new Type[]
										{
											typeof(Text)
										}).GetComponent<Text>();
										metadataDisplay.DataText = text2;
										text2.transform.parent = gameObject.transform;
										text2.transform.localPosition = new Vector3(-20f, 0f, 0f);
										text2.transform.localRotation = Quaternion.identity;
										text2.transform.localScale = Vector3.one;
										text2.text = floatButtons.mdFloat.Data.ToString("0.0");
										text2.color = Color.white;
										text2.alignment = TextAnchor.MiddleLeft;
										text2.font = PLGlobal.Instance.MainFont;
										text2.resizeTextForBestFit = false;
										text2.fontSize = 17;
										Image image = new GameObject("Plus", new Type[]
										{
											typeof(Image),
											typeof(Button)
										}).GetComponent<Image>();
										Button button = image.GetComponent<Button>();
										image.sprite = PLGlobal.Instance.TabMenu_SmallPlus;
										image.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 24f);
										image.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 24f);
										image.transform.parent = gameObject.transform;
										image.transform.localPosition = new Vector3(70f, 0f, 0f);
										image.transform.localRotation = Quaternion.identity;
										image.transform.localScale = Vector3.one;
										// Normal is 80% white, highlighted is white and pressed is
										// black. Fields left unset in default(ColorBlock), such as
										// fade duration, stay zero.
										ColorBlock colors = default(ColorBlock);
										colors.normalColor = Color.white * 0.8f;
										colors.highlightedColor = Color.white;
										colors.pressedColor = Color.black;
										colors.colorMultiplier = 1f;
										button.colors = colors;
										button.onClick.AddListener(new UnityAction(floatButtons.OnPlusClicked));
										Image image2 = new GameObject("Minus", new Type[]
										{
											typeof(Image),
											typeof(Button)
										}).GetComponent<Image>();
										Button button2 = image2.GetComponent<Button>();
										image2.sprite = PLGlobal.Instance.TabMenu_SmallMinus;
										image2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 24f);
										image2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 24f);
										image2.transform.parent = gameObject.transform;
										image2.transform.localPosition = new Vector3(100f, 0f, 0f);
										image2.transform.localRotation = Quaternion.identity;
										image2.transform.localScale = Vector3.one;
										button2.onClick.AddListener(new UnityAction(floatButtons.OnMinusClicked));
										button2.colors = colors;
									}
									break;
								}
								case EMetadataType.Float_Range:
								{
									PLTabMenu.FloatRangeMetadataButtons floatRangeButtons = new PLTabMenu.FloatRangeMetadataButtons();
									floatRangeButtons.mdFloatRange = (metadataDisplay.Data as PLPriorityMetadata_FloatRange);
									if (floatRangeButtons.mdFloatRange != null)
									{
										Text text3 = new GameObject("MetadataData", new Type[]
										{
											typeof(Text)
										}).GetComponent<Text>();
										metadataDisplay.DataText = text3;
										text3.transform.parent = gameObject.transform;
										text3.transform.localPosition = new Vector3(-20f, 0f, 0f);
										text3.transform.localRotation = Quaternion.identity;
										text3.transform.localScale = Vector3.one;
										text3.text = floatRangeButtons.mdFloatRange.Data.ToString("0.0");
										text3.color = Color.white;
										text3.alignment = TextAnchor.MiddleLeft;
										text3.font = PLGlobal.Instance.MainFont;
										text3.resizeTextForBestFit = false;
										text3.fontSize = 17;
										Image image3 = new GameObject("Plus", new Type[]
										{
											typeof(Image),
											typeof(Button)
										}).GetComponent<Image>();
										Button button3 = image3.GetComponent<Button>();
										image3.sprite = PLGlobal.Instance.TabMenu_SmallPlus;
										image3.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 24f);
										image3.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 24f);
										image3.transform.parent = gameObject.transform;
										image3.transform.localPosition = new Vector3(70f, 0f, 0f);
										image3.transform.localRotation = Quaternion.identity;
										image3.transform.localScale = Vector3.one;
										ColorBlock colors2 = default(ColorBlock);
										colors2.normalColor = Color.white * 0.8f;
										colors2.highlightedColor = Color.white;
										colors2.pressedColor = Color.black;
										colors2.colorMultiplier = 1f;
										button3.colors = colors2;
										button3.onClick.AddListener(new UnityAction(floatRangeButtons.OnPlusClicked));
										Image image4 = new GameObject("Minus", new Type[]
										{
											typeof(Image),
											typeof(Button)
										}).GetComponent<Image>();
										Button button4 = image4.GetComponent<Button>();
										image4.sprite = PLGlobal.Instance.TabMenu_SmallMinus;
										image4.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 24f);
										image4.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 24f);
										image4.transform.parent = gameObject.transform;
										image4.transform.localPosition = new Vector3(100f, 0f, 0f);
										image4.transform.localRotation = Quaternion.identity;
										image4.transform.localScale = Vector3.one;
										button4.onClick.AddListener(new UnityAction(floatRangeButtons.OnMinusClicked));
										button4.colors = colors2;
									}
									break;
								}
								}
								this.allMetaDs.Add(metadataDisplay);
							}
							// The value text is refreshed on every call with one decimal, so
							// 3.14159 displays as "3.1".
							switch ((EMetadataType)metadataDisplay.Data.MetadataType)
							{
							case EMetadataType.Float:
							{
								PLPriorityMetadata_Float plpriorityMetadata_Float = metadataDisplay.Data as PLPriorityMetadata_Float;
								if (plpriorityMetadata_Float != null)
								{
									metadataDisplay.DataText.text = plpriorityMetadata_Float.Data.ToString("0.0");
								}
								break;
							}
							case EMetadataType.Float_Range:
							{
								PLPriorityMetadata_FloatRange plpriorityMetadata_FloatRange = metadataDisplay.Data as PLPriorityMetadata_FloatRange;
								if (plpriorityMetadata_FloatRange != null)
								{
									metadataDisplay.DataText.text = plpriorityMetadata_FloatRange.Data.ToString("0.0");
								}
								break;
							}
							}
							// Rows are placed in metadata order at y 0, 35, 70 and so on.
							metadataDisplay.Root.transform.localPosition = new Vector3(0f, num2);
							num2 += 35f;
							this.processedMetaDs.Add(metadataDisplay);
						}
					}
				}
			}
		}
		// Stale displays are gathered first because removing from allMetaDs while enumerating it
		// would throw.
		foreach (PLTabMenu.MetadataDisplay item in this.allMetaDs)
		{
			if (!this.processedMetaDs.Contains(item))
			{
				this.toDeleteMetaDs.Add(item);
			}
		}
		foreach (PLTabMenu.MetadataDisplay metadataDisplay2 in this.toDeleteMetaDs)
		{
			this.allMetaDs.Remove(metadataDisplay2);
			UnityEngine.Object.Destroy(metadataDisplay2.Root.gameObject);
		}
		if (this.NewProgramPriorityMenu.activeSelf)
		{
			this.ProcessedMetaDataDisplays.Clear();
			this.ToDeleteMetaDataDisplays.Clear();
			// Collects the distinct program subtypes, cast to byte, from the player ship's program
			// components, in order of first appearance.
			List<byte> list = new List<byte>();
			List<PLShipComponent> componentsOfType = PLEncounterManager.Instance.PlayerShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_PROGRAM, true);
			foreach (PLShipComponent plshipComponent in componentsOfType)
			{
				if (plshipComponent != null && !list.Contains((byte)plshipComponent.SubType))
				{
					list.Add((byte)plshipComponent.SubType);
				}
			}
			int num4 = 0;
			int num5 = 0;
			foreach (byte program in list)
			{
				PLTabMenu.ProgramMetadataDisplay programMetadataDisplay = this.GetMetaDataDisplayFromProgram(program);
				if (programMetadataDisplay == null)
				{
					programMetadataDisplay = new PLTabMenu.ProgramMetadataDisplay();
					programMetadataDisplay.Program = program;
					GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.ProgramPriDisplayPrefab);
					programMetadataDisplay.Root = gameObject2;
					programMetadataDisplay.Root.transform.parent = this.ProgramPriorityGridBG.transform;
					programMetadataDisplay.Root.transform.localPosition = new Vector3(-40f, 40f, 0f);
					programMetadataDisplay.Root.transform.localRotation = Quaternion.identity;
					programMetadataDisplay.Root.transform.localScale = Vector3.one;
					programMetadataDisplay.Name = gameObject2.GetComponentInChildren<Text>();
					programMetadataDisplay.PriorityBtns = new Button[5];
					programMetadataDisplay.PriorityImages = new Image[5];
					// Each prefab button's index comes from its name after the first three
					// characters, so a name like "Pri3" maps to slot 3. A non-numeric suffix makes
					// int.Parse throw, and an index outside 0 to 4 exceeds the five-slot arrays.
					foreach (Button button5 in gameObject2.GetComponentsInChildren<Button>())
					{
						int index = int.Parse(button5.name.Substring(3));
						programMetadataDisplay.PriorityBtns[index] = button5;
						programMetadataDisplay.PriorityImages[index] = button5.GetComponent<Image>();
						// program and index are fresh per iteration, so each button's delegate
						// writes its own program and slot.
						button5.onClick.AddListener(delegate()
						{
							this.ClickEditProgramPriority(program, (byte)index);
						});
					}
					// The label is the EWarpDriveProgramType name; a byte with no enum member
					// prints as its number.
					programMetadataDisplay.Name.text = ((EWarpDriveProgramType)program).ToString();
					this.ProgramMetaDataDisplays.Add(programMetadataDisplay);
				}
				// Two-column layout: num5 is the column and num4 the row. Entries 0 to 3 land at
				// (-230,270), (230,270), (-230,200) and (230,200).
				if (num5 > 1)
				{
					num5 = 0;
					num4++;
				}
				programMetadataDisplay.Root.transform.localPosition = new Vector3((num5 == 0) ? -230 : 230, 270 - 70 * num4, 0f);
				PLPriorityMetadata_ProgramPriorityArray priorityMetadata_ScientistPrograms = playerFromPlayerID.priorityMetadata_ScientistPrograms;
				// Slots up to and including the stored value are filled and the rest outlined, so
				// a value of 2 fills slots 0 to 2 and outlines 3 and 4.
				for (int j = 0; j < programMetadataDisplay.PriorityBtns.Length; j++)
				{
					if (j > priorityMetadata_ScientistPrograms.SafeGetDataElement(program))
					{
						PLGlobal.SafeSetSprite(programMetadataDisplay.PriorityImages[j], this.OrderOutlineSprite);
					}
					else
					{
						PLGlobal.SafeSetSprite(programMetadataDisplay.PriorityImages[j], this.OrderFilledSprite);
					}
				}
				num5++;
				this.ProcessedMetaDataDisplays.Add(programMetadataDisplay);
			}
			// Same stale-display removal as for the metadata rows, skipping null entries.
			foreach (PLTabMenu.ProgramMetadataDisplay item2 in this.ProgramMetaDataDisplays)
			{
				if (item2 != null && !this.ProcessedMetaDataDisplays.Contains(item2))
				{
					this.ToDeleteMetaDataDisplays.Add(item2);
				}
			}
			foreach (PLTabMenu.ProgramMetadataDisplay programMetadataDisplay2 in this.ToDeleteMetaDataDisplays)
			{
				this.ProgramMetaDataDisplays.Remove(programMetadataDisplay2);
				UnityEngine.Object.Destroy(programMetadataDisplay2.Root);
			}
		}
	}

	/// <summary>
	/// Writes the value directly into the Data array at the program's index for the player from
	/// NewProgram_TargetPlayerID, not the current orders selection. It does nothing if that player
	/// is not found.
	/// </summary>
	public void ClickEditProgramPriority(byte program, byte value)
	{
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(this.NewProgram_TargetPlayerID);
		if (playerFromPlayerID != null)
		{
			PLPriorityMetadata_ProgramPriorityArray priorityMetadata_ScientistPrograms = playerFromPlayerID.priorityMetadata_ScientistPrograms;
			priorityMetadata_ScientistPrograms.Data[program] = value;
		}
	}

	/// <summary>
	/// Opens the program menu and copies the current player, priority and metadata index into the
	/// NewProgram_ fields. UpdateMetadataDisplays builds the grid only while this menu is active.
	/// </summary>
	public void ClickEditProgramPriority(int metaDataIndex)
	{
		this.NewProgramPriorityMenu.SetActive(true);
		this.NewProgram_TargetPlayerID = this.OrdersListSelectedPlayerID;
		this.NewProgram_TargetPriority = this.GetSelectedPriority(out this.NewProgram_TargetPriorityType, true);
		this.NewProgram_TargetMetadataIndex = metaDataIndex;
	}

	/// <summary>
	/// Returns the stored flag without recomputing it.
	/// </summary>
	public bool IsDisplayingOrderMenu()
	{
		return this.cachedIsDisplayingOrderMenu;
	}
}
