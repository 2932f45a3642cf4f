/*
 * Drives the ship's research console: it shares screen control state with other players, lets a
 * player pick a talent to research, and has the master client check and charge the research cost.
 * UpdateResearchTalentChoices is the per-frame driver. It builds and pages the talent buttons,
 * shows either the in-progress bar or the selected talent's details, and completes research on the
 * master once no warps remain. ClickDRTC only stores the selection in selectedDRTC. ClickResearch
 * then sends that talent to ServerClickResearch on the master, which holds the shared PLServer
 * research state. Hail-target clicks turn a choice into its index in the available choices and
 * forward it to the master.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class PLShipInfo : PLShipInfoBase {
	private void NetworkSyncUpdateScreen()
	{
		// Does nothing without a local player or screen base, and a non-master client also waits
		// until the local player has existed for 5 seconds.
		if (PLNetworkManager.Instance.LocalPlayer == null || MyScreenBase == null || (PLNetworkManager.Instance.LocalPlayer.PlayerLifeTime < 5f && !PhotonNetwork.isMasterClient))
		{
			return;
		}
		foreach (PLUIScreen allScreen in MyScreenBase.AllScreens)
		{
			// Screens whose LastCaptureLocalTime still holds this exact value are left out of
			// syncing.
			if (!(allScreen == null) && allScreen.LastCaptureLocalTime != -2.1474836E+09f)
			{
				bool changedLocally = allScreen.RecentlyChangedLocally();
				// Random.Range with int bounds excludes the maximum, so the master sends an
				// absolute control value on about 1 in 50 calls per screen, correcting any drift
				// left by the unreliable delta updates.
				if (PhotonNetwork.isMasterClient && Random.Range(0, 50) == 17)
				{
					PLServer.Instance.SendUnreliableScreenUpdateToOthers_Absolute(ShipID, allScreen.ScreenID, allScreen.PlayerControlAlpha, PLNetworkManager.Instance.LocalPlayer.TeamID);
				}
				if (changedLocally)
				{
					// Only the accumulated delta is sent, and it is zeroed right after so the same
					// change is not sent twice on the next call.
					PLServer.Instance.SendUnreliableScreenUpdateToOthers(ShipID, allScreen.ScreenID, allScreen.LocalPlayerControlAlphaDelta, PLNetworkManager.Instance.LocalPlayer.TeamID);
					allScreen.LocalPlayerControlAlphaDelta = 0f;
				}
			}
		}
	}

	/// <summary>
	/// Linear search by talent over the buttons already built; null means no button exists yet for
	/// that talent.
	/// </summary>
	private DisplayResearchTalentChoice GetDRTCFromTalent(ETalents inTalent)
	{
		foreach (DisplayResearchTalentChoice allDisplayedResearchTalentChoice in AllDisplayedResearchTalentChoices)
		{
			if (allDisplayedResearchTalentChoice.Talent == inTalent)
			{
				return allDisplayedResearchTalentChoice;
			}
		}
		return null;
	}

	private void ClickDRTC(DisplayResearchTalentChoice drtc)
	{
		selectedDRTC = drtc;
	}

	public void ClickResearch()
	{
		// ETalents.MAX serves as "nothing being researched", so a click only counts when a choice
		// is selected and no research is running. OnTalentUnlocked runs on the clicking client
		// before the master has checked anything.
		if (selectedDRTC != null && PLServer.Instance.TalentToResearch == ETalents.MAX)
		{
			PLGameProgressManager.Instance.OnTalentUnlocked();
			photonView.RPC("ServerClickResearch", PhotonTargets.MasterClient, (int)selectedDRTC.Talent);
		}
	}

	[PunRPC]
	public void ServerClickResearch(int inTalentID, PhotonMessageInfo pmi)
	{
		// The master repeats every check, because the client-side button state may be stale or the
		// request may not match the rules.
		if (PLServer.Instance.TalentToResearch != ETalents.MAX)
		{
			return;
		}
		if (inTalentID < 0 || inTalentID >= (int)ETalents.MAX || !PLGlobal.IsTalentVisibleForResearch((ETalents)inTalentID))
		{
			return;
		}
		TalentInfo talentInfoForTalentType = PLGlobal.GetTalentInfoForTalentType((ETalents)inTalentID);
		if (talentInfoForTalentType == null)
		{
			return;
		}
		// All six material counts are compared before any are deducted, so a failed request leaves
		// the materials untouched.
		for (int c = 0; c < 6; c++)
		{
			if (PLServer.Instance.ResearchMaterials[c] < talentInfoForTalentType.ResearchCost[c])
			{
				return;
			}
		}
		PLServer.Instance.TalentToResearch = (ETalents)inTalentID;
		PLServer.Instance.JumpsNeededToResearchTalent = talentInfoForTalentType.WarpsToResearch;
		PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(2);
		if (cachedFriendlyPlayerOfClass != null)
		{
			// Required warps are reduced by that class-2 player's rank in talent slot 28. For
			// example, WarpsToResearch 4 with rank 1 gives 3.
			PLServer.Instance.JumpsNeededToResearchTalent -= cachedFriendlyPlayerOfClass.Talents[28];
		}
		for (int i = 0; i < 6; i++)
		{
			// Example: materials {5,2,0,...} minus cost {3,1,0,...} leaves {2,1,0,...}. The
			// earlier loop guarantees no value goes below zero.
			PLServer.Instance.ResearchMaterials[i] -= talentInfoForTalentType.ResearchCost[i];
		}
		PLPlayer playerForPhotonPlayer = PLServer.GetPlayerForPhotonPlayer(pmi.sender);
		// The notice goes only to the class-0 player, only for a human team-0 sender, and never
		// when that sender is the class-0 player. It carries the sender's ID and a time 6000 ms
		// past the estimated server time.
		if (playerForPhotonPlayer != null && playerForPhotonPlayer.TeamID == 0 && !playerForPhotonPlayer.IsBot)
		{
			PLPlayer cachedFriendlyPlayerOfClass2 = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
			if (cachedFriendlyPlayerOfClass2 != null && playerForPhotonPlayer != cachedFriendlyPlayerOfClass2)
			{
				PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass2.GetPhotonPlayer(), "[PL] has started new research: " + talentInfoForTalentType.Name, playerForPhotonPlayer.GetPlayerID(), PLServer.Instance.GetEstimatedServerMs() + 6000, true);
			}
		}
	}

	private void UpdateResearchTalentChoices()
	{
		if (ResearchWorldRootBG == null)
		{
			return;
		}
		// Records when each material count last changed. The counters below use that time to
		// highlight recent changes.
		if (PLServer.Instance != null)
		{
			for (int i = 0; i < 6; i++)
			{
				if (PLServer.Instance.ResearchMaterials[i] != CachedResearchMaterials[i])
				{
					CachedResearchMaterials_LastEditTime[i] = Time.time;
					CachedResearchMaterials[i] = PLServer.Instance.ResearchMaterials[i];
				}
			}
		}
		List<DisplayResearchTalentChoice> visibleChoices = new List<DisplayResearchTalentChoice>();
		if (ResearchLockerAnimator != null)
		{
			// The cursor-over time is a frame count. The locker counts as wanted open only if the
			// cursor was over the atomizer within the last two frames.
			if (Time.frameCount - LastIsCursorOverAtomizerTime < 2)
			{
				ResearchLockerAnimator_ShouldBeOpen = true;
			}
			else
			{
				ResearchLockerAnimator_ShouldBeOpen = false;
			}
		}
		// Open and close animations are limited to one per second, so a cursor flickering across
		// the atomizer cannot restart them every frame.
		if (ResearchLockerAnimator_ShouldBeOpen != ResearchLockerAnimator_IsOpen && Time.time - LastLockerAnimTime > 1f)
		{
			if (ResearchLockerAnimator_ShouldBeOpen)
			{
				if (!ResearchLockerAnimator_IsOpen)
				{
					LastLockerAnimTime = Time.time;
					ResearchLockerAnimator_IsOpen = true;
					ResearchLockerAnimator.Play("Open");
					PLMusic.PostEvent("play_sx_ship_generic_internal_research_atomizer_open", ResearchLockerAnimator.gameObject);
				}
			}
			else if (ResearchLockerAnimator_IsOpen)
			{
				LastLockerAnimTime = Time.time;
				ResearchLockerAnimator_IsOpen = false;
				ResearchLockerAnimator.Play("Close");
				PLMusic.PostEvent("play_sx_ship_generic_internal_research_atomizer_close", ResearchLockerAnimator.gameObject);
			}
		}
		int visibleIndex = 0;
		// Five choices per page, counted over talents that are visible for research. For example,
		// page 1 covers visible indices 5 through 9.
		int pageStart = ResearchChoicePage * 5;
		int pageEnd = pageStart + 5;
		for (int j = 0; j < 54; j++)
		{
			ETalents talent = (ETalents)j;
			if (!PLGlobal.IsTalentVisibleForResearch(talent))
			{
				continue;
			}
			if (visibleIndex >= pageStart && visibleIndex < pageEnd)
			{
				// Buttons are built once and reused on later frames. Each one is added to
				// AllDisplayedResearchTalentChoices so GetDRTCFromTalent finds it again.
				DisplayResearchTalentChoice displayResearchTalentChoice = GetDRTCFromTalent(talent);
				if (displayResearchTalentChoice == null)
				{
					displayResearchTalentChoice = new DisplayResearchTalentChoice();
					TalentInfo talentInfoForTalentType = PLGlobal.GetTalentInfoForTalentType(talent);
					GameObject buttonObject = new GameObject("drtc", typeof(Image), typeof(Button));
					buttonObject.transform.SetParent(ResearchWorldRootBG.transform);
					buttonObject.transform.localPosition = Vector3.zero;
					buttonObject.transform.localRotation = Quaternion.identity;
					buttonObject.transform.localScale = Vector3.one;
					buttonObject.layer = 5;
					displayResearchTalentChoice.Button = buttonObject.GetComponent<Button>();
					displayResearchTalentChoice.BG = buttonObject.GetComponent<Image>();
					displayResearchTalentChoice.BG_Rect = buttonObject.GetComponent<RectTransform>();
					Navigation navigation = displayResearchTalentChoice.Button.navigation;
					navigation.mode = Navigation.Mode.None;
					displayResearchTalentChoice.Button.navigation = navigation;
					displayResearchTalentChoice.BG.sprite = PLGlobal.Instance.TabFillSprite;
					displayResearchTalentChoice.BG.type = Image.Type.Sliced;
					displayResearchTalentChoice.BG.color = Color.white;
					// The listener captures this specific choice object, so clicking the button
					// selects exactly the choice it was created for.
					displayResearchTalentChoice.Button.onClick.AddListener(delegate
					{
						ClickDRTC(displayResearchTalentChoice);
					});
					displayResearchTalentChoice.BG.GetComponent<RectTransform>().anchoredPosition3D = buttonObject.transform.localPosition;
					displayResearchTalentChoice.BG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 240f);
					displayResearchTalentChoice.BG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40f);
					displayResearchTalentChoice.BG.GetComponent<RectTransform>().pivot = new Vector2(0f, 0.5f);
					GameObject labelObject = new GameObject("DRTCText", typeof(Text));
					labelObject.transform.SetParent(buttonObject.transform);
					labelObject.transform.localPosition = new Vector3(20f, 0f, 0f);
					labelObject.transform.localRotation = Quaternion.identity;
					labelObject.transform.localScale = Vector3.one;
					labelObject.layer = 5;
					displayResearchTalentChoice.LeftLabel = labelObject.GetComponent<Text>();
					displayResearchTalentChoice.LeftLabel.font = PLGlobal.Instance.MainFont;
					displayResearchTalentChoice.LeftLabel.text = talentInfoForTalentType.Name;
					displayResearchTalentChoice.LeftLabel.alignment = TextAnchor.MiddleLeft;
					displayResearchTalentChoice.LeftLabel.resizeTextForBestFit = true;
					displayResearchTalentChoice.LeftLabel.resizeTextMinSize = 8;
					displayResearchTalentChoice.LeftLabel.resizeTextMaxSize = 15;
					displayResearchTalentChoice.LeftLabel.GetComponent<RectTransform>().pivot = new Vector2(0f, 0.5f);
					displayResearchTalentChoice.LeftLabel.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0.5f);
					displayResearchTalentChoice.LeftLabel.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0.5f);
					displayResearchTalentChoice.LeftLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 200f);
					displayResearchTalentChoice.LeftLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 30f);
					displayResearchTalentChoice.LeftLabel.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(20f, 0f, 0f);
					displayResearchTalentChoice.Talent = talent;
					AllDisplayedResearchTalentChoices.Add(displayResearchTalentChoice);
				}
				visibleChoices.Add(displayResearchTalentChoice);
			}
			// The counter advances only for visible talents, so hidden ones never take up a slot
			// on a page.
			visibleIndex++;
		}
		if (PLServer.Instance != null)
		{
			for (int k = 0; k < 6; k++)
			{
				ResearchMaterialTypeCounters[k].text = PLServer.Instance.ResearchMaterials[k].ToString();
				float timeSinceEdit = Time.time - CachedResearchMaterials_LastEditTime[k];
				// Highlight fades linearly over 4 seconds. Two seconds after a change it is 0.5,
				// so the icon scales to 1.225 and its color sits halfway toward the brightened
				// tint.
				float highlight = 1f - Mathf.Clamp01(timeSinceEdit * 0.25f);
				ResearchMaterialTypeCounters[k].color = Color.Lerp(Color.white * 0.8f, Color.white, highlight);
				ResearchMaterialTypeBGs[k].transform.localScale = Vector3.one * (1f + highlight * 0.45f);
				ResearchMaterialTypeBGs[k].color = Color.Lerp(Color.white * 0.8f, Color.white * 3f, highlight);
			}
		}
		// A selection whose talent is no longer visible is dropped, so details for it are not
		// shown.
		if (selectedDRTC != null && !PLGlobal.IsTalentVisibleForResearch(selectedDRTC.Talent))
		{
			selectedDRTC = null;
		}
		bool isResearching = false;
		if (PLServer.Instance.TalentToResearch != ETalents.MAX)
		{
			PLGlobal.SafeGameObjectSetActive(ResearchRightBG.gameObject, false);
			PLGlobal.SafeGameObjectSetActive(ProcessLockerButton.gameObject, false);
			PLGlobal.SafeGameObjectSetActive(ResearchInProgressRoot.gameObject, true);
			PLGlobal.SafeGameObjectSetActive(ResearchNoOptionsText.gameObject, false);
			TalentInfo talentInfoForTalentType2 = PLGlobal.GetTalentInfoForTalentType(PLServer.Instance.TalentToResearch);
			if (talentInfoForTalentType2 != null)
			{
				// Progress is the finished share of warps. For example, 4 warps needed with 1
				// remaining gives 0.75: the text shows 75% and the bar is 435 wide.
				float progress = 1f - Mathf.Clamp01(PLServer.Instance.JumpsNeededToResearchTalent / (float)talentInfoForTalentType2.WarpsToResearch);
				ResearchInProgressText.text = "Researching " + talentInfoForTalentType2.Name + ": " + (progress * 100f).ToString("0") + "%";
				ResearchInProgressTextBelow.text = PLServer.Instance.JumpsNeededToResearchTalent.ToString() + " more warp drive activations needed to complete research.";
				ResearchInProgressTextBelow.color = PLInGameUI.FromAlpha(ResearchInProgressTextBelow.color, Mathf.Clamp(Time.time % 2f, 0.5f, 1f));
				PLGlobal.SafeGameObjectSetActive(TalentResearchProgressBar.gameObject, progress > 0.01f);
				PLGlobal.SafeGameObjectSetActive(TalentResearchProgressBarMotion.gameObject, progress > 0.01f);
				TalentResearchProgressBar_Rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 580f * progress);
				// The motion bar grows from zero to the current progress width once per second.
				// Its alpha, min(1-t, t), peaks at 0.5 halfway through each second.
				TalentResearchProgressBarMotion_Rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 580f * progress * (Time.time % 1f));
				TalentResearchProgressBarMotion.color = PLInGameUI.FromAlpha(TalentResearchProgressBarMotion.color, Mathf.Min(1f - Time.time % 1f, Time.time % 1f));
				isResearching = true;
			}
			// Only the master completes research. Setting TalentToResearch back to MAX makes the
			// next update show the choice list again.
			if (PLServer.Instance.JumpsNeededToResearchTalent == 0 && PhotonNetwork.isMasterClient)
			{
				PLMusic.PostEvent("play_sx_ui_talent_unlocked", ResearchWorldRoot.gameObject);
				PLServer.Instance.SetTalentAsUnlocked((int)PLServer.Instance.TalentToResearch);
				PLServer.Instance.TalentToResearch = ETalents.MAX;
			}
		}
		else
		{
			PLGlobal.SafeGameObjectSetActive(ResearchInProgressRoot.gameObject, false);
			if (AllDisplayedResearchTalentChoices.Count == 0)
			{
				selectedDRTC = null;
				// With no choices built, the no-options text follows TalentLockedStatus. Comparing
				// to activeSelf first avoids calling SetActive every frame.
				if (ResearchNoOptionsText.gameObject.activeSelf != (PLServer.Instance.TalentLockedStatus != 0))
				{
					ResearchNoOptionsText.gameObject.SetActive(PLServer.Instance.TalentLockedStatus != 0);
				}
			}
			else if (ResearchNoOptionsText.gameObject.activeSelf)
			{
				ResearchNoOptionsText.gameObject.SetActive(false);
			}
			if (selectedDRTC != null)
			{
				PLGlobal.SafeGameObjectSetActive(ResearchRightBG.gameObject, true);
				TalentInfo talentInfoForTalentType3 = PLGlobal.GetTalentInfoForTalentType(selectedDRTC.Talent);
				// The description and cost icons are rebuilt at most once per second, including
				// the colors used for unaffordable costs.
				if (Time.time - LastResearchTextUpdateTime > 1f)
				{
					LastResearchTextUpdateTime = Time.time;
					string desc = talentInfoForTalentType3.Desc;
					desc += "\n\n<size=9>";
					string rankText = "(" + talentInfoForTalentType3.MaxRank.ToString() + " RANK";
					// MaxRank 1 gives "(1 RANK)", while MaxRank 3 gives "(3 RANKS)".
					rankText = ((talentInfoForTalentType3.MaxRank <= 1) ? (rankText + ")") : (rankText + "S)"));
					switch (talentInfoForTalentType3.ClassID)
					{
					case -1:
						desc = desc + "ALL CLASS TALENT " + rankText + "\n";
						break;
					case 0:
						desc = desc + "CAPTAIN TALENT " + rankText + "\n";
						break;
					case 1:
						desc = desc + "PILOT TALENT " + rankText + "\n";
						break;
					case 2:
						desc = desc + "SCIENTIST TALENT " + rankText + "\n";
						break;
					case 3:
						desc = desc + "WEAPONS SPECIALIST TALENT " + rankText + "\n";
						break;
					case 4:
						desc = desc + "ENGINEER TALENT " + rankText + "\n";
						break;
					}
					bool canAfford = true;
					int shownCostCount = 0;
					// Only costs above zero get an icon, placed left to right without gaps. The
					// third shown cost lands at x = -150 + 2*65 = -20.
					for (int l = 0; l < 6; l++)
					{
						if (talentInfoForTalentType3.ResearchCost[l] > 0)
						{
							PLGlobal.SafeGameObjectSetActive(SelectedTalent_ResearchMaterialTypeBGs[l].gameObject, true);
							PLGlobal.SafeGameObjectSetActive(SelectedTalent_ResearchMaterialTypeText[l].gameObject, true);
							SelectedTalent_ResearchMaterialTypeText[l].text = talentInfoForTalentType3.ResearchCost[l].ToString();
							if (PLServer.Instance.ResearchMaterials[l] < talentInfoForTalentType3.ResearchCost[l])
							{
								if (Time.time % 1f < 0.5f)
								{
									SelectedTalent_ResearchMaterialTypeBGs[l].color = Color.white;
									SelectedTalent_ResearchMaterialTypeText[l].color = Color.red * 0.8f;
								}
								else
								{
									SelectedTalent_ResearchMaterialTypeBGs[l].color = Color.red * 0.8f;
									SelectedTalent_ResearchMaterialTypeText[l].color = Color.red;
								}
								canAfford = false;
							}
							else
							{
								SelectedTalent_ResearchMaterialTypeBGs[l].color = Color.white;
								SelectedTalent_ResearchMaterialTypeText[l].color = Color.white;
							}
							SelectedTalent_ResearchMaterialTypeBGs[l].transform.localPosition = new Vector3(-150f + shownCostCount * 65f, -75f, 0f);
							shownCostCount++;
						}
						else
						{
							PLGlobal.SafeGameObjectSetActive(SelectedTalent_ResearchMaterialTypeBGs[l].gameObject, false);
							PLGlobal.SafeGameObjectSetActive(SelectedTalent_ResearchMaterialTypeText[l].gameObject, false);
						}
					}
					desc = desc + "\nWarp Charges To Research: " + talentInfoForTalentType3.WarpsToResearch.ToString() + "</size>";
					if (ResearchDesc.text != desc)
					{
						ResearchDesc.text = desc;
					}
					// The button only reflects local material counts. ServerClickResearch checks
					// the costs again on the master.
					PLGlobal.SafeGameObjectSetActive(ResearchButton.gameObject, canAfford);
				}
			}
			else
			{
				PLGlobal.SafeGameObjectSetActive(ResearchRightBG.gameObject, false);
			}
			// The process-locker button appears only while the locker inventory holds items, and
			// its state is changed only when it differs.
			if (PLServer.Instance != null && PLServer.Instance.ResearchLockerInventory.AllItems.Count > 0)
			{
				if (!ProcessLockerButton.gameObject.activeSelf)
				{
					ProcessLockerButton.gameObject.SetActive(true);
				}
			}
			else if (ProcessLockerButton.gameObject.activeSelf)
			{
				ProcessLockerButton.gameObject.SetActive(false);
			}
		}
		// Removal happens in a second pass because removing from a List during its own foreach
		// throws.
		List<DisplayResearchTalentChoice> choicesToRemove = new List<DisplayResearchTalentChoice>();
		foreach (DisplayResearchTalentChoice allDisplayedResearchTalentChoice in AllDisplayedResearchTalentChoices)
		{
			if (!visibleChoices.Contains(allDisplayedResearchTalentChoice))
			{
				choicesToRemove.Add(allDisplayedResearchTalentChoice);
			}
		}
		foreach (DisplayResearchTalentChoice item in choicesToRemove)
		{
			// Clears the selection when its button is destroyed, so selectedDRTC never points to a
			// removed choice.
			if (item == selectedDRTC)
			{
				selectedDRTC = null;
			}
			UnityEngine.Object.Destroy(item.Button.gameObject);
			AllDisplayedResearchTalentChoices.Remove(item);
		}
		// Rows are laid out in list order from y 90 down in 42-unit steps, so the fourth row sits
		// at -36.
		float rowY = 90f;
		foreach (DisplayResearchTalentChoice displayedChoice in AllDisplayedResearchTalentChoices)
		{
			displayedChoice.Button.transform.localPosition = new Vector3(-310f, rowY, 0f);
			rowY -= 42f;
			// The selected row takes the right panel's color for its normal and highlighted
			// states, and other rows use dim fixed colors.
			if (displayedChoice == selectedDRTC)
			{
				displayedChoice.LeftLabel.color = Color.white;
				ColorBlock colors = displayedChoice.Button.colors;
				colors.normalColor = ResearchRightBG.color;
				colors.highlightedColor = ResearchRightBG.color;
				displayedChoice.Button.colors = colors;
				displayedChoice.BG_Rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 240f);
			}
			else
			{
				displayedChoice.LeftLabel.color = Color.white * 0.7f;
				ColorBlock colors2 = displayedChoice.Button.colors;
				colors2.normalColor = Color.black * 0.3f;
				colors2.highlightedColor = Color.gray * 0.3f;
				displayedChoice.Button.colors = colors2;
				displayedChoice.BG_Rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 240f);
			}
		}
		// Play and stop events are posted only when the researching state changes, not every
		// frame.
		if (isResearching != IsPlayingResearchProgressSFX)
		{
			IsPlayingResearchProgressSFX = isResearching;
			if (IsPlayingResearchProgressSFX)
			{
				PLMusic.PostEvent("play_sx_ship_generic_research_progress", ResearchWorldRoot.gameObject);
			}
			else
			{
				PLMusic.PostEvent("stop_sx_ship_generic_research_progress", ResearchWorldRoot.gameObject);
			}
		}
	}

	/// <summary>
	/// Linear search by hail choice; null means no display entry holds that choice.
	/// </summary>
	private DisplayHailTargetChoice GetDHTCFromHailChoice(PLHailChoice hailChoice)
	{
		foreach (DisplayHailTargetChoice allDisplayedHailTargetChoice in AllDisplayedHailTargetChoices)
		{
			if (allDisplayedHailTargetChoice.HailChoice == hailChoice)
			{
				return allDisplayedHailTargetChoice;
			}
		}
		return null;
	}

	private void ClickDHTC(DisplayHailTargetChoice dhtc)
	{
		if (!(CurrentHailTargetSelection != null))
		{
			return;
		}
		// The choice is sent as its index in GetAvailableChoices. If it is not found, the index
		// equals the count of available choices.
		int choiceIndex = 0;
		foreach (PLHailChoice availableChoice in CurrentHailTargetSelection.GetAvailableChoices())
		{
			if (availableChoice == dhtc.HailChoice)
			{
				break;
			}
			choiceIndex++;
		}
		// The choice is applied locally first. Only a class-0 local player then forwards the same
		// index to the master, with the two flags in the reverse order.
		OnHailChoiceSelected(choiceIndex, false, true);
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			photonView.RPC("OnHailChoiceSelected", PhotonTargets.MasterClient, choiceIndex, true, false);
		}
	}

	private void ClickDHTCInvestigate(DisplayHailTargetChoice dhtc)
	{
		// Investigation requests are sent only by a class-0 local player, and only while a hail
		// target is selected.
		if (!(PLNetworkManager.Instance.LocalPlayer != null) || PLNetworkManager.Instance.LocalPlayer.GetClassID() != 0 || !(CurrentHailTargetSelection != null))
		{
			return;
		}
		int choiceIndex = 0;
		foreach (PLHailChoice availableChoice in CurrentHailTargetSelection.GetAvailableChoices())
		{
			if (availableChoice == dhtc.HailChoice)
			{
				break;
			}
			choiceIndex++;
		}
		photonView.RPC("OnHailChoiceInvestigated", PhotonTargets.MasterClient, choiceIndex);
	}

	private void PlayHoverSFX()
	{
		// Posts the minor click sound event on the dialogue choice background object.
		PLMusic.PostEvent("play_sx_playermenu_click_minor", DialogueChoiceBGObj);
	}
}
