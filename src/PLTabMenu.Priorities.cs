/*
 * Builds and refreshes the crew AI priorities page of the tab menu, and edits the priority
 * overrides of the selected bot. UpdatePDs does the per-call work: it steps pages from the
 * horizontal axis, picks a default bot, finds the hovered UI object for tooltips, and then, for
 * the selected player, creates or reuses one PrioritiesDisplay row per AIPriority that fits the
 * current AI page. Each row touched in a pass is collected in a local processedPDs list. Rows are
 * then sorted, coloured by active or selected state and stacked by y offset, and any row in allPDs
 * not touched that pass is destroyed at the end. The override methods reorder or remove entries in
 * a priority's Overrides list and mark them NetDirty; on a non-master client a removal is
 * forwarded to the master by RPC once the override has a master-assigned ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;
using UnityEngine.EventSystems;

public partial class PLTabMenu : MonoBehaviour
{
	/// <summary>
	/// Reuses the row found by GetPrioritiesDisplay or builds a new one, and in both cases adds it
	/// to processedPDS, which is what keeps UpdatePDs from destroying it at the end of the pass.
	/// Depth 0 rows are 50 tall with 28-point value text; depth 1 rows (subpriorities) are 35 tall
	/// with 24-point text.
	/// </summary>
	private void CreatePriorityDisplayIfNecessary(AIPriority pri, ref List<PrioritiesDisplay> processedPDS, PLPlayer player, int Depth = 0)
	{
		PrioritiesDisplay prioritiesDisplay = GetPrioritiesDisplay(pri);
		if (prioritiesDisplay == null)
		{
			// PriorityType 0 marks rows built here, as against 1 for the warp drive program rows
			// that UpdatePDs builds itself.
			prioritiesDisplay = new PrioritiesDisplay();
			prioritiesDisplay.AIPriority = pri;
			prioritiesDisplay.PriorityType = 0;
			prioritiesDisplay.Player = player;
			prioritiesDisplay.Depth = Depth;
			Button button = CreateButton(out prioritiesDisplay.BG);
			SetupOrderButtonBGMiddleCol(prioritiesDisplay.BG);
			prioritiesDisplay.BG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (Depth == 0) ? 50 : 35);
			// The delegate captures this row's local, so each button passes its own row to
			// PressPD.
			button.onClick.AddListener(delegate
			{
				PressPD(prioritiesDisplay);
			});
			prioritiesDisplay.Name = SetupOrderText(prioritiesDisplay.BG.transform, Depth);
			prioritiesDisplay.Name.text = GetTextFromOrderType((EAIPriorityListDisplayed)prioritiesDisplay.AIPriority.TypeData);
			// Child texts don't take raycasts, so the pointer lands on BG, which is the object the
			// hover tooltip in UpdatePDs compares against.
			prioritiesDisplay.Name.raycastTarget = false;
			prioritiesDisplay.Name.GetComponent<RectTransform>().anchoredPosition3D = prioritiesDisplay.Name.transform.localPosition;
			prioritiesDisplay.Name.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (Depth == 0) ? 50 : 35);
			// Value label for the row; "0.0" shows only until UpdatePDs writes the rounded
			// LastCalculated_PriorityValue.
			GameObject gameObject = new GameObject();
			prioritiesDisplay.Priority = gameObject.AddComponent<Text>();
			gameObject.transform.SetParent(prioritiesDisplay.BG.transform);
			prioritiesDisplay.Priority.text = "0.0";
			prioritiesDisplay.Priority.alignment = TextAnchor.MiddleRight;
			prioritiesDisplay.Priority.font = PLGlobal.Instance.MainFontBold;
			prioritiesDisplay.Priority.fontSize = ((Depth == 0) ? 28 : 24);
			prioritiesDisplay.Priority.raycastTarget = false;
			gameObject.transform.localRotation = Quaternion.identity;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(0, 0);
			// Top-centre anchor and pivot with a 100-wide box and right alignment.
			gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1f);
			gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1f);
			gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1f);
			gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100f);
			gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (Depth == 0) ? 50 : 35);
			gameObject.transform.localPosition = new Vector3(0f, 0f);
			// allPDs persists across calls, while processedPDS only lives for one UpdatePDs pass.
			allPDs.Add(prioritiesDisplay);
			processedPDS.Add(prioritiesDisplay);
		}
		else
		{
			processedPDS.Add(prioritiesDisplay);
		}
	}

	private void UpdatePDs()
	{
		List<PrioritiesDisplay> processedPDs = new List<PrioritiesDisplay>();
		// Stick navigation is throttled to one arrow step per 0.5 s, and the axis must pass 0.15
		// either way. For example, 0.4 steps right and -0.1 is ignored.
		if (Time.time - LastXAxisNavigationChangeTime > 0.5f)
		{
			float axis = PLInput.Instance.GetAxis(PLInput.EInputActionName.horizontal_select);
			if (Mathf.Abs(axis) > 0.15f)
			{
				LastXAxisNavigationChangeTime = Time.time;
				Crew_PrioritiesArrowClick(axis > 0f);
			}
		}
		// A row's BG can be destroyed by the cleanup at the end of an earlier pass; Unity's ==
		// reports a destroyed object as null, so the stale selection is dropped.
		if (selectedPD != null && selectedPD.BG == null)
		{
			selectedPD = null;
		}
		// On crew page 2, a selected ID that no longer resolves to a player falls back to the
		// first bot in AllPlayers with TeamID 0. If there is none, the ID stays -1.
		if (TabMenuActive && CrewPageIndex == 2)
		{
			PLPlayer selectedPlayer = PLServer.Instance.GetPlayerFromPlayerID(OrdersListSelectedPlayerID);
			if (selectedPlayer == null)
			{
				OrdersListSelectedPlayerID = -1;
			}
			if (OrdersListSelectedPlayerID == -1)
			{
				for (int i = 0; i < PLServer.Instance.AllPlayers.Count; i++)
				{
					PLPlayer candidate = PLServer.Instance.AllPlayers[i];
					if (candidate != null && candidate.IsBot && candidate.TeamID == 0)
					{
						OrdersListSelectedPlayerID = candidate.GetPlayerID();
						// The cached selected priority is cleared whenever a new bot is picked, as
						// SetAIPage also does on a page change.
						m_cachedSelectedPriority = -1;
						break;
					}
				}
			}
		}
		// hoverGO is recomputed on every call: from the OVR ray pointer in VR, otherwise from the
		// standalone module, and only while the tab menu is active.
		hoverGO = null;
		if (XRSettings.enabled)
		{
			if (vrInputModule != null && vrInputModule.isActiveAndEnabled)
			{
				OVRRayPointerEventData data;
				if (vrInputModule.GetPointerData(0, out data, false))
				{
					hoverGO = data.pointerEnter;
				}
			}
		}
		else
		{
			PointerEventData data2;
			if (TabMenuActive && PLStandaloneInputModule.Instance != null && PLStandaloneInputModule.Instance.isActiveAndEnabled && PLStandaloneInputModule.Instance.GetPointerData(0, out data2, false))
			{
				hoverGO = data2.pointerEnter;
			}
		}
		if (CrewPageIndex == 2 && TabMenuActive)
		{
			// The current AI page button is white and the others are grey; highlighted and pressed
			// copy the normal colour, so hovering doesn't change the look.
			for (int j = 0; j < AIPageButtons.Length; j++)
			{
				ColorBlock colors = AIPageButtons[j].colors;
				if (j == AIPageIndex)
				{
					colors.normalColor = Color.white;
				}
				else
				{
					colors.normalColor = Color.grey;
				}
				colors.highlightedColor = colors.normalColor;
				colors.pressedColor = colors.normalColor;
				AIPageButtons[j].colors = colors;
			}
			// Priority rows are checked before override names. Clearing hoverGO after a match
			// keeps the second loop from matching too, since it then compares against null.
			if (hoverGO != null)
			{
				foreach (PrioritiesDisplay allPD in allPDs)
				{
					if (hoverGO == allPD.BG.gameObject)
					{
						PLInGameUI.SetTooltipLargeText(allPD.Name.text, allPD.AIPriority.GetTooltipText());
						hoverGO = null;
						break;
					}
				}
				foreach (PriorityOverrideDisplay allPDOverrideDisplay in allPDOverrideDisplays)
				{
					if (hoverGO == allPDOverrideDisplay.OverrideName.gameObject)
					{
						PLInGameUI.SetTooltipLargeText(allPDOverrideDisplay.OverrideName.text, PLAIPriorityOverride.GetTooltipTextForOverride(allPDOverrideDisplay.Override.OverrideType, allPDOverrideDisplay.Override.OverrideSubID, allPDOverrideDisplay.Override));
						hoverGO = null;
						break;
					}
				}
			}
			UpdateAISaveLoadMenu();
			// The third column shows only on pages 0 to 2; page 4 shows the appearance menu and
			// page 5 the crew settings menu.
			ThirdColumn.enabled = (AIPageIndex < 3);
			PLGlobal.SafeGameObjectSetActive(AIAppearanceMenu, AIPageIndex == 4);
			PLGlobal.SafeGameObjectSetActive(CrewSettingsMenu, AIPageIndex == 5);
			if (PLServer.Instance != null)
			{
				PLPlayer player = PLServer.Instance.GetPlayerFromPlayerID(OrdersListSelectedPlayerID);
				if (player != null && player.GetAIData() != null)
				{
					// The name field is reloaded from the AI data only when the page or player
					// changes, so typing isn't overwritten on every call. After that, while on
					// page 4, any difference from GetPlayerName(false) is written back to the AI
					// data.
					if (AIPageIndex != inputFieldBotAIName_cachedAIPageIndex || OrdersListSelectedPlayerID != inputFieldBotAIName_cachedPlayerID)
					{
						inputFieldBotAIName_cachedAIPageIndex = AIPageIndex;
						inputFieldBotAIName_cachedPlayerID = OrdersListSelectedPlayerID;
						if (AIPageIndex == 4)
						{
							AIBotInputField.text = player.GetAIData().PlayerName;
						}
					}
					if (AIPageIndex == 4 && AIBotInputField.text != player.GetPlayerName(false))
					{
						player.GetAIData().PlayerName = AIBotInputField.text;
					}
					if (AIPageIndex == 5)
					{
						// Each label k shows the item at equip ID k, or "None" for an empty slot.
						for (int k = 0; k < AICrewSettings_EquipLabels.Length; k++)
						{
							PLPawnItem itemAtEquipID = player.MyInventory.GetItemAtEquipID(k);
							if (itemAtEquipID != null)
							{
								AICrewSettings_EquipLabels[k].text = itemAtEquipID.GetItemName();
							}
							else
							{
								AICrewSettings_EquipLabels[k].text = "None";
							}
						}
					}
					// On page 2, for a player whose class ID is 2, a row is made for each
					// E_PROGRAM priority whose TypeData matches the subtype of a warp drive
					// program on the player ship. These rows get PriorityType 1 and keep the 50
					// height from SetupOrderButtonBGMiddleCol. They have no Priority value label,
					// so the value update below skips them.
					if (AIPageIndex == 2 && player.GetClassID() == 2)
					{
						List<PLShipComponent> programComponents = PLEncounterManager.Instance.PlayerShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_PROGRAM, false);
						List<int> programSubTypes = new List<int>();
						for (int l = 0; l < programComponents.Count; l++)
						{
							PLWarpDriveProgram warpDriveProgram = programComponents[l] as PLWarpDriveProgram;
							if (warpDriveProgram != null && !programSubTypes.Contains(warpDriveProgram.SubType))
							{
								programSubTypes.Add(warpDriveProgram.SubType);
							}
						}
						foreach (AIPriority programPriority in player.GetAIData().Priorities)
						{
							if (programPriority.Type == AIPriorityType.E_PROGRAM && programSubTypes.Contains(programPriority.TypeData))
							{
								PrioritiesDisplay prioritiesDisplay = GetPrioritiesDisplay(programPriority);
								if (prioritiesDisplay == null)
								{
									prioritiesDisplay = new PrioritiesDisplay();
									prioritiesDisplay.AIPriority = programPriority;
									prioritiesDisplay.PriorityType = 1;
									prioritiesDisplay.Player = player;
									Button button = CreateButton(out prioritiesDisplay.BG);
									SetupOrderButtonBGMiddleCol(prioritiesDisplay.BG);
									button.onClick.AddListener(delegate
									{
										PressPD(prioritiesDisplay);
									});
									prioritiesDisplay.Name = SetupOrderText(prioritiesDisplay.BG.transform);
									prioritiesDisplay.Name.text = PLWarpDriveProgram.GetNameFromSubtype((EWarpDriveProgramType)prioritiesDisplay.AIPriority.TypeData);
									allPDs.Add(prioritiesDisplay);
									processedPDs.Add(prioritiesDisplay);
								}
								else
								{
									processedPDs.Add(prioritiesDisplay);
								}
							}
						}
					}
					foreach (AIPriority priority in player.GetAIData().Priorities)
					{
						// Page filter: page 0 shows E_NORMAL and E_CLASS_MAIN, page 1 shows
						// E_TWEAK, and page 2 shows E_CLASS_MAIN. Subpriorities are added at depth
						// 1, except under E_CLASS_MAIN on page 0, which shows only the top row.
						if (((priority.Type == AIPriorityType.E_NORMAL || priority.Type == AIPriorityType.E_CLASS_MAIN) && AIPageIndex == 0) || (priority.Type == AIPriorityType.E_TWEAK && AIPageIndex == 1) || (priority.Type == AIPriorityType.E_CLASS_MAIN && AIPageIndex == 2))
						{
							CreatePriorityDisplayIfNecessary(priority, ref processedPDs, player);
							if (AIPageIndex != 0 || priority.Type != AIPriorityType.E_CLASS_MAIN)
							{
								foreach (AIPriority subpriority in priority.Subpriorities)
								{
									CreatePriorityDisplayIfNecessary(subpriority, ref processedPDs, player, 1);
								}
							}
						}
					}
				}
				if (player != null)
				{
					// Only depth 0 rows are ordered directly. On pages 0 and 2 they follow their
					// index in the player's Priorities, so a row at index 1 comes before one at
					// index 3; ties, such as two rows at index -1 when missing from the list, go
					// by descending TypeData. Other pages keep allPDs order. Each top row is then
					// followed by those of its subpriorities that have a row.
					List<PrioritiesDisplay> topLevelPDs = new List<PrioritiesDisplay>();
					for (int index = 0; index < allPDs.Count; index++)
					{
						PrioritiesDisplay candidatePD = allPDs[index];
						if (candidatePD.Depth == 0)
						{
							topLevelPDs.Add(candidatePD);
						}
					}
					if (AIPageIndex == 0 || AIPageIndex == 2)
					{
						topLevelPDs.Sort(delegate(PrioritiesDisplay a, PrioritiesDisplay b)
						{
							int indexA = player.GetAIData().Priorities.IndexOf(a.AIPriority);
							int indexB = player.GetAIData().Priorities.IndexOf(b.AIPriority);
							int comparison = indexA.CompareTo(indexB);
							return (comparison == 0) ? b.AIPriority.TypeData.CompareTo(a.AIPriority.TypeData) : comparison;
						});
					}
					List<PrioritiesDisplay> orderedPDs = new List<PrioritiesDisplay>();
					foreach (PrioritiesDisplay topLevelPD in topLevelPDs)
					{
						orderedPDs.Add(topLevelPD);
						foreach (AIPriority subpriority2 in topLevelPD.AIPriority.Subpriorities)
						{
							PrioritiesDisplay subPD = GetPrioritiesDisplay(subpriority2);
							if (subPD != null)
							{
								orderedPDs.Add(subPD);
							}
						}
					}
					// Values show for E_NORMAL and E_CLASS_MAIN only, formatted "0" so 12.6 shows
					// as 13; other types hide the label.
					for (int m = 0; m < allPDs.Count; m++)
					{
						PrioritiesDisplay pd = allPDs[m];
						if (pd.Priority != null)
						{
							if (pd.AIPriority.Type == AIPriorityType.E_NORMAL || pd.AIPriority.Type == AIPriorityType.E_CLASS_MAIN)
							{
								PLGlobal.SafeLabelSetText(pd.Priority, pd.AIPriority.LastCalculated_PriorityValue.ToString("0"));
								PLGlobal.SafeGameObjectSetActive(pd.Priority.gameObject, true);
							}
							else
							{
								PLGlobal.SafeGameObjectSetActive(pd.Priority.gameObject, false);
							}
						}
						// The "CLASS SPECIFIC" tag is created once per row, on page 0, and is only
						// hidden, not destroyed, elsewhere.
						if (pd.AIPriority.Type == AIPriorityType.E_CLASS_MAIN && AIPageIndex == 0)
						{
							if (pd.ClassSpecific == null)
							{
								pd.ClassSpecific = new GameObject("ClassSpecific", typeof(Text)).GetComponent<Text>();
								pd.ClassSpecific.text = "CLASS SPECIFIC";
								pd.ClassSpecific.font = PLGlobal.Instance.MainFont;
								pd.ClassSpecific.fontSize = 14;
								pd.ClassSpecific.alignment = TextAnchor.MiddleCenter;
								pd.ClassSpecific.transform.SetParent(pd.BG.transform);
								pd.ClassSpecific.transform.localScale = Vector3.one;
								pd.ClassSpecific.transform.localRotation = Quaternion.identity;
								pd.ClassSpecific.raycastTarget = false;
								pd.ClassSpecific.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 140f);
								pd.ClassSpecific.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40f);
								pd.ClassSpecific.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-40, 0, 0);
							}
							PLGlobal.SafeGameObjectSetActive(pd.ClassSpecific.gameObject, true);
						}
						else if (pd.ClassSpecific != null)
						{
							PLGlobal.SafeGameObjectSetActive(pd.ClassSpecific.gameObject, false);
						}
						// There are three states: the player's active main or sub priority pulses
						// blue, the selected row is black, and the rest are transparent (white
						// times 0) with black text. The active row always reassigns its ColorBlock
						// because the pulse changes every call; the others reassign only when
						// highlightedColor differs, that is, on a change of state.
						ColorBlock pdColors = pd.BG.GetComponent<Button>().colors;
						bool colorsChanged = false;
						if (orderedPDs.Count > 0 && (pd.AIPriority == player.ActiveMainPriority || pd.AIPriority == player.ActiveSubPriority))
						{
							// The sine term scales blue by a factor between 0.8 and 1.0, twelve
							// radians per second.
							pdColors.normalColor = PLInGameUI.FromAlpha(Color.blue * (0.9f + 0.1f * Mathf.Sin(Time.time * 12f)), 1f);
							colorsChanged = true;
							pdColors.highlightedColor = pdColors.normalColor;
							pdColors.pressedColor = Color.blue;
							pdColors.colorMultiplier = 1f;
							pd.Name.color = Color.white;
							if (pd.Priority != null)
							{
								pd.Priority.color = Color.white;
							}
							if (pd.ClassSpecific != null)
							{
								pd.ClassSpecific.color = Color.white;
							}
						}
						else if (pd == selectedPD)
						{
							pdColors.normalColor = Color.black;
							if (pdColors.highlightedColor != Color.black)
							{
								colorsChanged = true;
							}
							pdColors.highlightedColor = Color.black;
							pdColors.pressedColor = Color.black;
							pdColors.colorMultiplier = 1f;
							pd.Name.color = Color.white;
							if (pd.Priority != null)
							{
								pd.Priority.color = Color.white;
							}
							if (pd.ClassSpecific != null)
							{
								pd.ClassSpecific.color = Color.white;
							}
						}
						else
						{
							pdColors.normalColor = Color.white * 0f;
							if (pdColors.highlightedColor != Color.white * 0f)
							{
								colorsChanged = true;
							}
							pdColors.highlightedColor = Color.white * 0f;
							pdColors.pressedColor = Color.white * 0f;
							pdColors.colorMultiplier = 1f;
							pd.Name.color = Color.black;
							if (pd.Priority != null)
							{
								pd.Priority.color = Color.black;
							}
							if (pd.ClassSpecific != null)
							{
								pd.ClassSpecific.color = Color.black;
							}
						}
						if (colorsChanged)
						{
							pd.BG.GetComponent<Button>().colors = pdColors;
						}
					}
					// Rows stack down from y 0, 45 per top row and 30 per subrow; for example,
					// top, sub, sub, top land at 0, -45, -75 and -105. A row snaps to its slot on
					// its first two passes (RenderedBeforeCount 0 and 1) and afterwards eases
					// toward it by deltaTime times 10, clamped to 1.
					float yOffset = 0f;
					foreach (PrioritiesDisplay orderedPD in orderedPDs)
					{
						if (orderedPD != null)
						{
							if (orderedPD.RenderedBeforeCount > 1)
							{
								orderedPD.BG.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(orderedPD.BG.GetComponent<RectTransform>().anchoredPosition3D, new Vector3(0f, yOffset, 0f), Mathf.Clamp01(Time.deltaTime * 10f));
							}
							else
							{
								orderedPD.RenderedBeforeCount++;
								orderedPD.BG.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, yOffset, 0f);
							}
							if (orderedPD.Depth == 0)
							{
								yOffset -= 45f;
							}
							else
							{
								yOffset -= 30f;
							}
						}
					}
					OrderAIPlayerName.text = PLReadableStringManager.Instance.GetFormattedResultFromInputString(player.GetPlayerName(false));
					// The name colour comes from ClassColors indexed by class ID and is left
					// unchanged for class -1.
					if (player.GetClassID() != -1)
					{
						OrderAIPlayerName.color = PLGlobal.Instance.ClassColors[player.GetClassID()];
					}
				}
				else
				{
					OrderAIPlayerName.text = "N/A";
					OrderAIPlayerName.color = Color.white;
				}
				// Cancel returns to crew page 0.
				if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.cancel))
				{
					SetCrewPage(0);
				}
			}
			UpdatePDOverrides();
			UpdateMetadataDisplays();
		}
		// Cleanup runs on every call: any row not added to processedPDs this pass, which means
		// every row when the page or player checks fail, is destroyed and removed from allPDs.
		List<PrioritiesDisplay> unusedPDs = new List<PrioritiesDisplay>();
		for (int n = 0; n < allPDs.Count; n++)
		{
			PrioritiesDisplay existingPD = allPDs[n];
			if (!processedPDs.Contains(existingPD))
			{
				unusedPDs.Add(existingPD);
			}
		}
		for (int r = 0; r < unusedPDs.Count; r++)
		{
			PrioritiesDisplay unusedPD = unusedPDs[r];
			UnityEngine.Object.Destroy(unusedPD.BG.gameObject);
			allPDs.Remove(unusedPD);
		}
	}

	/// <summary>
	/// Parents a row background to OrderGrid, anchored top-centre, 730 by 50, using the sliced
	/// TalentBGSprite. Callers may change the height afterwards, as subrows set 35.
	/// </summary>
	private void SetupOrderButtonBGMiddleCol(Image BG)
	{
		BG.transform.SetParent(OrderGrid);
		BG.transform.localRotation = Quaternion.identity;
		BG.transform.localScale = Vector3.one;
		BG.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1f);
		BG.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1f);
		BG.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1f);
		BG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 730f);
		BG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
		BG.sprite = TalentBGSprite;
		BG.type = Image.Type.Sliced;
		BG.color = Color.white;
	}

	/// <summary>
	/// Makes a left-aligned best-fit label: 14 to 24 points at depth 0, 12 to 20 deeper. Its x is
	/// -150 plus 40 per depth, so depth 1 sits at -110, indenting subpriorities. The position is
	/// set again after sizing.
	/// </summary>
	private Text SetupOrderText(Transform parentTransform, int Depth = 0)
	{
		GameObject gameObject = new GameObject();
		Text text = gameObject.AddComponent<Text>();
		gameObject.transform.SetParent(parentTransform);
		text.alignment = TextAnchor.MiddleLeft;
		text.font = PLGlobal.Instance.MainFont;
		text.resizeTextMaxSize = ((Depth == 0) ? 24 : 20);
		text.resizeTextMinSize = ((Depth == 0) ? 14 : 12);
		text.resizeTextForBestFit = true;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = new Vector3(-150 + Depth * 40, 0f);
		gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1f);
		gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1f);
		gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1f);
		gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 400f);
		gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 45f);
		gameObject.transform.localPosition = new Vector3(-150 + Depth * 40, 0f);
		return text;
	}

	/// <summary>
	/// Linear search by reference over the override rows; returns null when none holds inOverride.
	/// </summary>
	private PriorityOverrideDisplay GetPriorityOverrideDisplay(PLAIPriorityOverride inOverride)
	{
		foreach (PriorityOverrideDisplay allPDOverrideDisplay in allPDOverrideDisplays)
		{
			if (allPDOverrideDisplay != null && allPDOverrideDisplay.Override == inOverride)
			{
				return allPDOverrideDisplay;
			}
		}
		return null;
	}

	/// <summary>
	/// Removes the override from its priority locally and flags it Deleted. On a non-master client,
	/// the coroutine is hosted by PLNetworkManager, so its lifetime follows that object rather than
	/// this menu.
	/// </summary>
	public void RemovePOD(PriorityOverrideDisplay pod)
	{
		PLPlayer player = PLServer.Instance.GetPlayerFromPlayerID(OrdersListSelectedPlayerID);
		if (player != null)
		{
			AIPriority priorityWithPriID = player.GetAIData().GetPriorityWithPriID(pod.PriorityIndex);
			priorityWithPriID.Overrides.Remove(pod.Override);
			pod.Override.Deleted = true;
			if (!PhotonNetwork.isMasterClient)
			{
				PLNetworkManager.Instance.StartCoroutine(SafeCauseDeletePriorityOverride(pod));
			}
		}
	}

	/// <summary>
	/// Polls up to 10 times at 0.5 s, about 5 s, for MasterClient_UniqueID to leave -1; if it never
	/// does, nothing is sent. The player is looked up again at send time by the current selected
	/// ID, and the RPC carries the priority index and the unique ID.
	/// </summary>
	private IEnumerator SafeCauseDeletePriorityOverride(PriorityOverrideDisplay pod)
	{
		int loops = 0;
		while (loops < 10 && pod.Override.MasterClient_UniqueID == -1)
		{
			yield return new WaitForSeconds(0.5f);
			loops++;
		}
		if (pod.Override.MasterClient_UniqueID != -1)
		{
			PLPlayer player = PLServer.Instance.GetPlayerFromPlayerID(OrdersListSelectedPlayerID);
			if (player != null)
			{
				player.photonView.RPC("DeletePriorityOverride", PhotonTargets.MasterClient, pod.PriorityIndex, pod.Override.MasterClient_UniqueID);
				player.SetAllOverridesForPriorityToNetDirty(pod.PriorityIndex);
			}
		}
	}

	/// <summary>
	/// Swaps the override with the one before it, so raising C in [A,B,C] gives [A,C,B]. Index 0
	/// and a missing override (-1) leave the list unchanged. Both moved entries are marked
	/// NetDirty.
	/// </summary>
	public void RaisePriority(PriorityOverrideDisplay pod)
	{
		PLPlayer player = PLServer.Instance.GetPlayerFromPlayerID(OrdersListSelectedPlayerID);
		if (player != null)
		{
			AIPriority priorityWithPriID = player.GetAIData().GetPriorityWithPriID(pod.PriorityIndex);
			if (priorityWithPriID != null)
			{
				int index = priorityWithPriID.Overrides.IndexOf(pod.Override);
				if (index > 0)
				{
					PLAIPriorityOverride neighbourOverride = priorityWithPriID.Overrides[index - 1];
					priorityWithPriID.Overrides[index - 1] = pod.Override;
					priorityWithPriID.Overrides[index] = neighbourOverride;
					pod.Override.NetDirty = true;
					neighbourOverride.NetDirty = true;
				}
			}
		}
	}

	/// <summary>
	/// Mirrors RaisePriority toward the end of the list; lowering A in [A,B,C] gives [B,A,C].
	/// </summary>
	public void LowerPriority(PriorityOverrideDisplay pod)
	{
		PLPlayer player = PLServer.Instance.GetPlayerFromPlayerID(OrdersListSelectedPlayerID);
		if (player != null)
		{
			AIPriority priorityWithPriID = player.GetAIData().GetPriorityWithPriID(pod.PriorityIndex);
			if (priorityWithPriID != null)
			{
				int index = priorityWithPriID.Overrides.IndexOf(pod.Override);
				// Swaps with the next entry; the last entry is ignored, as is an override that is
				// not found (index -1).
				if (index >= 0 && index < priorityWithPriID.Overrides.Count - 1)
				{
					PLAIPriorityOverride neighbourOverride = priorityWithPriID.Overrides[index + 1];
					priorityWithPriID.Overrides[index + 1] = pod.Override;
					priorityWithPriID.Overrides[index] = neighbourOverride;
					pod.Override.NetDirty = true;
					neighbourOverride.NetDirty = true;
				}
			}
		}
	}

	/// <summary>
	/// Applies the level to the selected row through SetPriorityDisplay_Level, and does nothing
	/// when no row is selected.
	/// </summary>
	public void BaseOverride_SetPriority(int level)
	{
		if (selectedPD != null)
		{
			SetPriorityDisplay_Level(selectedPD, level);
		}
	}

	/// <summary>
	/// Hides the menu and resets both targets to -1.
	/// </summary>
	public void CloseNewOverrideWindow()
	{
		NewOverrideMenu.SetActive(false);
		NewOverride_TargetPlayerID = -1;
		NewOverride_TargetPriority = -1;
	}

	public void CloseNewProgramPriorityWindow()
	{
		NewProgramPriorityMenu.SetActive(false);
		NewProgram_TargetPlayerID = -1;
		NewProgram_TargetPriority = -1;
		NewProgram_TargetMetadataIndex = -1;
	}

	/// <summary>
	/// Rows that don't fit the new page's filter are destroyed on the next UpdatePDs pass, because
	/// nothing adds them to processedPDs.
	/// </summary>
	public void SetAIPage(int aiPage)
	{
		AIPageIndex = aiPage;
		m_cachedSelectedPriority = -1;
	}

	/// <summary>
	/// Opens the custom pawn menu for the selected player and hides the tab menu.
	/// </summary>
	public void ClickCustomizeAppearance()
	{
		PLPlayer player = PLServer.Instance.GetPlayerFromPlayerID(OrdersListSelectedPlayerID);
		PLCustomPawnMenu menu = new PLCustomPawnMenu(player);
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(menu);
		TabMenuActive = false;
	}

	/// <summary>
	/// Collapses every override row by clearing Extended, skipping null entries.
	/// </summary>
	public void ResetAllExtendedPriorityOverrides()
	{
		foreach (PriorityOverrideDisplay allPDOverrideDisplay in allPDOverrideDisplays)
		{
			if (allPDOverrideDisplay != null)
			{
				allPDOverrideDisplay.Extended = false;
			}
		}
	}
}
