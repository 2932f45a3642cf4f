/*
 * Runs the per-frame update for a ship in a networked Unity game. It drives the ship's interior
 * and exterior visuals, the comms dialogue panel, research paging, warp effects, alarms, lighting
 * and fire damage. Preview ships stop right after the base update. Several blocks are throttled by
 * comparing Time.time with stored timestamps (0.1, 0.2, 0.25 and 1 second). Master-client-only
 * blocks make the shared decisions: closing hails, hostility, the warp target, XP and crew bots.
 * Some fields link blocks across frames. For example, WarpTargetID is chosen near the end of the
 * method but read near the start on the next frame.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class PLShipInfo : PLShipInfoBase
{
	public override void Update()
	{
		// The base update runs first, so preview ships still get base behaviour and skip
		// everything below.
		base.Update();
		if (MyStats.isPreview)
		{
			return;
		}
		UpdateCargoVisuals();
		UpdateAllHailTargetsList();
		UpdateWarpMode();
		UpdateSalvageUI();
		UpdateCloakingShipScreen();
		if (this.worldUiCanvas != null)
		{
			// The world-space canvas is shown when no pawn is being viewed, or when the viewed
			// pawn is aboard this ship.
			this.worldUiCanvas.enabled = PLNetworkManager.Instance.ViewedPawn == null || PLNetworkManager.Instance.ViewedPawn.CurrentShip == this;
		}
		// A random 1-in-50 roll (about 2% of frames) re-fetches the sensor dish component rather
		// than looking it up every frame.
		if (UnityEngine.Random.Range(0, 50) == 0)
		{
			MySensorDish = MyStats.GetShipComponent<PLSensorDish>(ESlotType.E_COMP_SENSORDISH);
		}
		// Measures how long the ship has stayed lined up with one warp target. The timer restarts
		// at zero when the target ID changes and stays at zero while there is no target (-1).
		// WarpTargetID is set by the master-client block further down, so this reads the previous
		// frame's choice.
		if (WarpTargetID != -1)
		{
			if (timeLinedUpToSingleWarpTarget_CachedTargetID != WarpTargetID)
			{
				TimeLinedUpToSingleWarpTarget = 0f;
				timeLinedUpToSingleWarpTarget_CachedTargetID = WarpTargetID;
			}
			TimeLinedUpToSingleWarpTarget += UnityEngine.Time.deltaTime;
		}
		else
		{
			TimeLinedUpToSingleWarpTarget = 0f;
		}
		// The system-instance UI roots are toggled only when the computed visibility differs from
		// the cached flag. Each root is then touched only if its activeSelf disagrees, which
		// avoids redundant SetActive calls.
		bool sysInstUiVisible = !PLStarmap.Instance.IsActive && StartupSwitchBoard != null && StartupSwitchBoard.GetLateStatus(0);
		if (sysInstUiVisible != SysInstUIRootVisible)
		{
			SysInstUIRootVisible = sysInstUiVisible;
			foreach (GameObject sysInstUIRoot in SysInstUIRoots)
			{
				if (sysInstUIRoot.activeSelf != SysInstUIRootVisible)
				{
					sysInstUIRoot.SetActive(SysInstUIRootVisible);
				}
			}
		}
		// Each sub-area root is visible only when its room area is visible, the main system UI is
		// visible, and the camera is in "LocalPawn" mode. Null keys or areas are skipped.
		foreach (Transform key in SysInstUI_SubTransformRoomAreas.Keys)
		{
			if (key != null && SysInstUI_SubTransformRoomAreas[key] != null)
			{
				bool subRootVisible = SysInstUI_SubTransformRoomAreas[key].IsVisible() && SysInstUIRootVisible && PLCameraSystem.Instance.CurrentCameraMode.GetModeString() == "LocalPawn";
				if (key.gameObject.activeSelf != subRootVisible)
				{
					key.gameObject.SetActive(subRootVisible);
				}
			}
		}
		// At most every 0.2 s, conduit values changed locally within the last 0.2 s are sent to
		// the master client. For example, a conduit changed 0.1 s ago is resent, while one changed
		// 0.5 s ago is not.
		if (Time.time - LastAttemptSendSysIntPowerChangesTime > 0.2f)
		{
			LastAttemptSendSysIntPowerChangesTime = Time.time;
			for (int i = 0; i < PowerPercent_SysIntConduits.Length; i++)
			{
				float localChangeTime = m_SysIntConduit_LocalChangeTime[i];
				if (Time.time - m_SysIntConduit_LocalChangeTime[i] <= 0.2f)
				{
					this.photonView.RPC("ServerOnSysInstValueChanged", PhotonTargets.MasterClient, i, m_SysIntConduit_LocalChangeValue[i]);
				}
			}
		}
		foreach (PLSysInstPowerBarUI powerBar in AllSysIntPowerBars)
		{
			if (powerBar != null)
			{
				// The usage bar's width comes from anchorMax.x, so conduit usage is expected as a
				// 0..1 fraction. Bars with IDs 10 to 14 map to turrets 0 to 4 and take the
				// turret's name.
				powerBar.Usage.GetComponent<RectTransform>().anchorMax = new Vector2(GetInternalUsageOfConduit(powerBar.ID), 1f);
				if (powerBar.ID >= 10 && powerBar.ID <= 14)
				{
					PLTurret turretAtID = GetTurretAtID(powerBar.ID - 10);
					if (turretAtID != null)
					{
						powerBar.Name.text = turretAtID.Name;
					}
				}
			}
		}
		if (SysHealthBar_Science != null && ComputerSystem != null)
		{
			// Each health bar is 220 units wide at full health. A health ratio of 0.5 gives a
			// 110-unit bar.
			SysHealthBar_Science_Rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 220f * ComputerSystem.GetHealthRatio());
		}
		if (SysHealthBar_Weapons != null && WeaponsSystem != null)
		{
			SysHealthBar_Weapons_Rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 220f * WeaponsSystem.GetHealthRatio());
		}
		if (SysHealthBar_Eng != null && EngineeringSystem != null)
		{
			SysHealthBar_Eng_Rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 220f * EngineeringSystem.GetHealthRatio());
		}
		if (SysHealthBar_LifeSupport != null && LifeSupportSystem != null)
		{
			SysHealthBar_LifeSupport_Rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 220f * LifeSupportSystem.GetHealthRatio());
		}
		// On the master client, the captain's chair seat is cleared (set to -1) when its player is
		// missing, has no pawn, is dead, or the ship has no captain's chair component.
		if (PLServer.Instance != null && PhotonNetwork.isMasterClient)
		{
			PLPlayer captainsChairPlayer = PLServer.Instance.GetPlayerFromPlayerID(CaptainsChairPlayerID);
			PLCaptainsChair captainsChair = MyStats.GetShipComponent<PLCaptainsChair>(ESlotType.E_COMP_CAPTAINS_CHAIR);
			if (captainsChairPlayer == null || captainsChairPlayer.GetPawn() == null || captainsChairPlayer.GetPawn().IsDead || captainsChair == null)
			{
				CaptainsChairPlayerID = -1;
			}
		}
		// The lights-on state needs aux system 6, no emergency cooling, and startup switch 0. The
		// on and off sounds play only on a transition, and only for the local pawn aboard this
		// ship.
		bool lightsOn = IsAuxSystemActive(6) && !IsEmergencyCooling && StartupSwitchBoard != null && StartupSwitchBoard.GetLateStatus(0);
		if (Lights_OnSFX != lightsOn)
		{
			Lights_OnSFX = lightsOn;
			if (Lights_OnSFX)
			{
				if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip == this)
				{
					PLMusic.PostEvent("play_ship_generic_internal_lights_on", InteriorStatic);
				}
			}
			else if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip == this)
			{
				PLMusic.PostEvent("play_ship_generic_internal_lights_off", InteriorStatic);
			}
		}
		// On the master client, a non-player ship that has existed for over 2 s adds the player
		// ship as hostile. This happens once any team-0 player whose pawn has lived over 2 s is in
		// the same TLI. The Contains check prevents duplicate adds.
		if (PhotonNetwork.isMasterClient && Lifetime > 2f && !Abandoned && PLEncounterManager.Instance.PlayerShip != null)
		{
			foreach (PLPlayer player in PLServer.Instance.AllPlayers)
			{
				if (player != null && player.GetPawn() != null && player.GetPawn().Lifetime > 2f && player.MyCurrentTLI == MyTLI && player.TeamID == 0 && !GetIsPlayerShip() && !HostileShips.Contains(PLEncounterManager.Instance.PlayerShip.ShipID))
				{
					AddHostileShip(PLEncounterManager.Instance.PlayerShip);
				}
			}
		}
		if (GetIsPlayerShip())
		{
			// The blind-warp fade is (1 - clamp01(t*0.8))^2 for t seconds since the blind warp
			// began. At t=0 it is 1, at t=0.625 it is 0.25, and from t=1.25 on it is 0. The value
			// int.MinValue for LastBeginBlindWarpServerTime marks no blind warp.
			long msSinceBlindWarp = PLServer.Instance.GetEstimatedServerMs() - (long)LastBeginBlindWarpServerTime;
			float secondsSinceBlindWarp = msSinceBlindWarp * 0.001f;
			float blindWarpFade = Mathf.Pow(1f - Mathf.Clamp01(secondsSinceBlindWarp * 0.8f), 2f);
			if (LastBeginBlindWarpServerTime != int.MinValue && InWarp)
			{
				foreach (PLPawn pawn in PLGameStatic.Instance.AllPawns)
				{
					if (pawn != null)
					{
						// Multiplying six uniform randoms and raising the product to 2.5 pushes
						// almost all results near zero. The result is a constant low rumble with
						// rare strong shake spikes. The second term adds heavier shake that decays
						// with the blind-warp fade.
						pawn.CameraShake += UnityEngine.Time.deltaTime * 2400f * Mathf.Pow(UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f), 2.5f);
						pawn.CameraShake += UnityEngine.Time.deltaTime * 7000f * blindWarpFade * UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f);
					}
				}
				// Metal-creak sounds play at random intervals. Each frame the elapsed time is
				// compared with a fresh random threshold between 2 and 50 s. They play only when
				// the viewed pawn is aboard.
				if (Time.time - LastBlindJumpMetalCreakTime > UnityEngine.Random.Range(2f, 50f) && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip == this)
				{
					LastBlindJumpMetalCreakTime = Time.time;
					PLMusic.SetRTPCValue("damage_amount", 5f);
					PLMusic.SetSwitch("location", "external", Exterior);
					PLMusic.PostEvent("play_ship_generic_internal_metal_creak", Exterior);
				}
			}
		}
		if (InWarp)
		{
			if (LastBeginBlindWarpServerTime != int.MinValue)
			{
				// During a blind warp, the warp object is slerped toward a random rotation of up
				// to about 5 degrees per axis, which gives a jitter. During a normal warp it is
				// held at identity.
				WarpObject.transform.localRotation = Quaternion.Slerp(WarpObject.transform.localRotation, Quaternion.Euler(UnityEngine.Random.onUnitSphere * 5f), Mathf.Clamp01(Time.deltaTime));
			}
			else
			{
				WarpObject.transform.localRotation = Quaternion.identity;
			}
		}
		if (StarsSpeed != null)
		{
			StarsSpeed.enableEmission = !InWarp;
		}
		if (GetIsPlayerShip() && PLEncounterManager.Instance != null)
		{
			// A player ship re-registers itself as the encounter manager's player ship every
			// frame.
			PLEncounterManager.Instance.PlayerShip = this;
		}
		if (ResearchLockerWorldRootBGObj != null && ResearchWorldRootBGObj != null)
		{
			// Research panels are hidden under any of these conditions: the starmap is open, the
			// camera is not in LocalPawn mode, this is not the player ship, the local pawn is
			// absent or elsewhere, switch 0 is off, or the exterior view is active. Otherwise each
			// panel follows the visibility of its room area.
			if (PLStarmap.Instance.IsActive || PLCameraSystem.Instance.CurrentCameraMode.GetModeString() != "LocalPawn" || !GetIsPlayerShip() || PLNetworkManager.Instance.MyLocalPawn == null || PLNetworkManager.Instance.MyLocalPawn.CurrentShip != this || StartupSwitchBoard == null || !StartupSwitchBoard.GetLateStatus(0) || PLNetworkManager.Instance.MyLocalPawn.ExteriorViewActive())
			{
				if (ResearchLockerWorldRootBGObj.activeSelf)
				{
					ResearchLockerWorldRootBGObj.SetActive(false);
				}
				if (ResearchWorldRootBGObj.activeSelf)
				{
					ResearchWorldRootBGObj.SetActive(false);
				}
				if (ResearchLockerFrame.gameObject.activeSelf)
				{
					ResearchLockerFrame.gameObject.SetActive(false);
				}
			}
			else
			{
				if (ResearchLockerWorldRoot_RoomArea != null && ResearchLockerWorldRootBGObj.activeSelf != ResearchLockerWorldRoot_RoomArea.IsVisible())
				{
					ResearchLockerWorldRootBGObj.SetActive(ResearchLockerWorldRoot_RoomArea.IsVisible());
				}
				if (ResearchWorldRoot_RoomArea != null && ResearchWorldRootBGObj.activeSelf != ResearchWorldRoot_RoomArea.IsVisible())
				{
					ResearchWorldRootBGObj.SetActive(ResearchWorldRoot_RoomArea.IsVisible());
				}
				if (ResearchLockerWorldRoot_RoomArea != null && ResearchLockerFrame.gameObject.activeSelf != ResearchLockerWorldRoot_RoomArea.IsVisible())
				{
					ResearchLockerFrame.gameObject.SetActive(ResearchLockerWorldRoot_RoomArea.IsVisible());
				}
			}
		}
		int visibleTalentCount = 0;
		// Counts the research-visible talents among enum values 0 to 53. The paging below shows 5
		// per page.
		for (int j = 0; j < 54; j++)
		{
			ETalents talent = (ETalents)j;
			if (PLGlobal.IsTalentVisibleForResearch(talent))
			{
				visibleTalentCount++;
			}
		}
		if (ResearchChoice_PageLabel != null)
		{
			// The last page index is (count-1)/5, floored at 0. For example, 12 talents give 11/5
			// = 2, so there are three pages. With 5 or fewer talents the arrows and label are
			// hidden and the page is forced to 0.
			int lastResearchPage = Mathf.Clamp(visibleTalentCount - 1, 0, int.MaxValue) / 5;
			if (lastResearchPage == 0)
			{
				if (ResearchChoice_Left.gameObject.activeSelf)
				{
					ResearchChoice_Left.gameObject.SetActive(false);
				}
				if (ResearchChoice_Right.gameObject.activeSelf)
				{
					ResearchChoice_Right.gameObject.SetActive(false);
				}
				if (ResearchChoice_PageLabel.gameObject.activeSelf)
				{
					ResearchChoice_PageLabel.gameObject.SetActive(false);
				}
				ResearchChoicePage = 0;
			}
			else
			{
				if (!ResearchChoice_Left.gameObject.activeSelf)
				{
					ResearchChoice_Left.gameObject.SetActive(true);
				}
				if (!ResearchChoice_Right.gameObject.activeSelf)
				{
					ResearchChoice_Right.gameObject.SetActive(true);
				}
				if (!ResearchChoice_PageLabel.gameObject.activeSelf)
				{
					ResearchChoice_PageLabel.gameObject.SetActive(true);
				}
				// Page navigation wraps around: going past the last page returns to 0, and going
				// below 0 jumps to the last page. The label is 1-based, so page index 2 of 3 shows
				// "3 / 3".
				if (ResearchChoicePage > lastResearchPage)
				{
					ResearchChoicePage = 0;
				}
				else if (ResearchChoicePage < 0)
				{
					ResearchChoicePage = lastResearchPage;
				}
				ResearchChoice_PageLabel.text = (ResearchChoicePage + 1) + " / " + (lastResearchPage + 1);
			}
		}
		if (CurrentHailTargetSelection != null)
		{
			TimeWithoutHailTarget = 0f;
			// The dialogue choices use the same five-per-page paging and wrapping as research.
			// TimeWithoutHailTarget resets while a hail target is selected and only counts up when
			// there is none and the ship is not in warp.
			int lastDialoguePage = Mathf.Clamp(CurrentHailTargetSelection.GetAvailableChoices().Count - 1, 0, int.MaxValue) / 5;
			if (lastDialoguePage == 0)
			{
				if (DialogueChoice_Left.gameObject.activeSelf)
				{
					DialogueChoice_Left.gameObject.SetActive(false);
				}
				if (DialogueChoice_Right.gameObject.activeSelf)
				{
					DialogueChoice_Right.gameObject.SetActive(false);
				}
				if (DialogueChoice_PageLabel.gameObject.activeSelf)
				{
					DialogueChoice_PageLabel.gameObject.SetActive(false);
				}
				DialogueChoicePage = 0;
			}
			else
			{
				if (!DialogueChoice_Left.gameObject.activeSelf)
				{
					DialogueChoice_Left.gameObject.SetActive(true);
				}
				if (!DialogueChoice_Right.gameObject.activeSelf)
				{
					DialogueChoice_Right.gameObject.SetActive(true);
				}
				if (!DialogueChoice_PageLabel.gameObject.activeSelf)
				{
					DialogueChoice_PageLabel.gameObject.SetActive(true);
				}
				if (DialogueChoicePage > lastDialoguePage)
				{
					DialogueChoicePage = 0;
				}
				else if (DialogueChoicePage < 0)
				{
					DialogueChoicePage = lastDialoguePage;
				}
				DialogueChoice_PageLabel.text = (DialogueChoicePage + 1) + " / " + (lastDialoguePage + 1);
			}
		}
		else if (!InWarp)
		{
			TimeWithoutHailTarget += UnityEngine.Time.deltaTime;
		}
		if (DialogueText != null)
		{
			string leftText = string.Empty;
			string rightText = string.Empty;
			// The dialogue panel is shown only when all of these hold: a hail target is selected,
			// the viewed pawn is aboard, the camera is in LocalPawn mode, the starmap is closed,
			// the ship is not in warp (unless the target is available in warp), and the exterior
			// view is not active.
			if (CurrentHailTargetSelection != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip == this && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && !PLStarmap.Instance.IsActive && (!InWarp || CurrentHailTargetSelection.AvailableInWarp) && !PLNetworkManager.Instance.ViewedPawn.ExteriorViewActive())
			{
				int leftHash = CurrentHailTargetSelection.GetCurrentDialogueLeft().GetHashCode();
				int rightHash = CurrentHailTargetSelection.GetCurrentDialogueRight().GetHashCode();
				// The text is rebuilt when either side's hash changes, or randomly about 1 frame
				// in 50. Otherwise the cached strings are reused. Only the last 17 lines are kept.
				// With 20 lines, k runs from 3 to 19, joined with newlines and no trailing one.
				if (leftHash != lastDisplayedDialogueLeftHash || rightHash != lastDisplayedDialogueRightHash || UnityEngine.Random.Range(0, 50) == 0)
				{
					string[] leftLines = CurrentHailTargetSelection.GetCurrentDialogueLeft().Split('\n');
					string[] rightLines = CurrentHailTargetSelection.GetCurrentDialogueRight().Split('\n');
					leftText = string.Empty;
					rightText = string.Empty;
					int maxLines = 17;
					for (int k = Mathf.Max(0, leftLines.Length - maxLines); k < leftLines.Length; k++)
					{
						leftText += leftLines[k];
						if (k < leftLines.Length - 1)
						{
							leftText += "\n";
						}
					}
					for (int l = Mathf.Max(0, rightLines.Length - maxLines); l < rightLines.Length; l++)
					{
						rightText += rightLines[l];
						if (l < rightLines.Length - 1)
						{
							rightText += "\n";
						}
					}
					// The cache holds the text before placeholder replacement. [SHIP_NAME] and
					// [PLAYERSHIP_NAME] are substituted again on every frame.
					lastDisplayedDialogueLeftCache = leftText;
					lastDisplayedDialogueRightCache = rightText;
				}
				else
				{
					leftText = lastDisplayedDialogueLeftCache;
					rightText = lastDisplayedDialogueRightCache;
				}
				if (!DialogueTextBG.gameObject.activeSelf)
				{
					DialogueTextBG.gameObject.SetActive(true);
				}
				// The choice panel stays hidden for 2.5 s after a choice is selected.
				bool showChoices = UnityEngine.Time.time - LastOnHailChoiceSelectedTime > 2.5f;
				if (DialogueChoiceBG.gameObject.activeSelf != showChoices)
				{
					DialogueChoiceBG.gameObject.SetActive(showChoices);
				}
			}
			else
			{
				if (DialogueTextBG.gameObject.activeSelf)
				{
					DialogueTextBG.gameObject.SetActive(false);
				}
				if (DialogueChoiceBG.gameObject.activeSelf)
				{
					DialogueChoiceBG.gameObject.SetActive(false);
				}
			}
			PLHailTarget_Ship shipHailTarget = CurrentHailTargetSelection as PLHailTarget_Ship;
			Color dialogueColor = Color.white;
			bool hostileDialogue = false;
			// For ship hail targets with a dialogue AI, the hailed ship's formatted name is
			// inserted into the text. A hostile target turns the dialogue red and marks it hostile
			// for the glitch effect.
			if (shipHailTarget != null && shipHailTarget.GetDAI() != null)
			{
				PLShipInfoBase hailedShip = PLEncounterManager.Instance.GetShipFromID(shipHailTarget.ShipID);
				if (hailedShip != null)
				{
					leftText = leftText.Replace("[SHIP_NAME]", PLReadableStringManager.Instance.GetFormattedResultFromInputString(hailedShip.ShipName));
					if (shipHailTarget.Hostile())
					{
						dialogueColor = Color.red;
						hostileDialogue = true;
					}
					float lineTimerRatio = 0f;
					// The timer fill is 1 - clamp01(msLeft / (LineTimer*1000)). With LineTimer 10
					// and 4000 ms left it is 0.6. It reaches 1 once the line expires. It stays 0
					// when the line has no timer or the dialogue has not begun.
					if (shipHailTarget.GetDAI().GetCurrentLine() == null || shipHailTarget.GetDAI().GetCurrentLine().LineTimer == 0)
					{
						if (DialogueChoiceBG_Timer.gameObject.activeSelf)
						{
							DialogueChoiceBG_Timer.gameObject.SetActive(false);
						}
					}
					else if (shipHailTarget.DialogueHasBegun())
					{
						int msUntilLineExpires = shipHailTarget.LineExpirationTimeServerMs - PLServer.Instance.GetEstimatedServerMs();
						lineTimerRatio = 1f - Mathf.Clamp01(msUntilLineExpires / (float)(shipHailTarget.GetDAI().GetCurrentLine().LineTimer * 1000));
						DialogueChoiceBG_Timer.fillAmount = lineTimerRatio;
						if (!DialogueChoiceBG_Timer.gameObject.activeSelf)
						{
							DialogueChoiceBG_Timer.gameObject.SetActive(true);
						}
					}
					// The master client closes the hail by setting TargetHailTargetID to -1 in
					// three cases. The first is when the hailed ship should be hostile to this
					// one. The second is when the player ship is prepping its warp drive and the
					// actor type closes comms on warp charge. The third is when the line timer has
					// run out.
					if (PhotonNetwork.isMasterClient)
					{
						if (hailedShip.ShouldBeHostileToShip(this, true, true, true))
						{
							TargetHailTargetID = -1;
						}
						if (GetIsPlayerShip() && WarpChargeStage == EWarpChargeStage.E_WCS_PREPPING && shipHailTarget.GetDAI() != null && shipHailTarget.GetDAI().ActorTypeData != null && shipHailTarget.GetDAI().ActorTypeData.CloseCommsIfWarpDriveCharging)
						{
							TargetHailTargetID = -1;
						}
						if (lineTimerRatio >= 1f)
						{
							TargetHailTargetID = -1;
						}
					}
				}
			}
			else if (DialogueChoiceBG_Timer.gameObject.activeSelf)
			{
				DialogueChoiceBG_Timer.gameObject.SetActive(false);
			}
			foreach (Image dialogueOutline in DialogueOutlines)
			{
				// The outlines take the dialogue colour but keep each outline's own alpha.
				dialogueOutline.color = PLInGameUI.FromAlpha(dialogueColor, dialogueOutline.color.a);
			}
			DialogueTitle.color = dialogueColor;
			DialogueText.color = dialogueColor;
			if (hostileDialogue)
			{
				DialogueTextBG.color = Color.black * 0.45f;
				DialogueChoiceBG.color = DialogueTextBG.color;
			}
			else
			{
				DialogueTextBG.color = Color.black * 0.45f;
				DialogueChoiceBG.color = DialogueTextBG.color;
			}
			for (int m = 0; m < DialogueGlitchImages.Length; m++)
			{
				Color glitchColor = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));
				// Each glitch image gets a new random colour every frame. Its alpha jumps to 0.12
				// within two frames of a text change, then eases toward 0.01 at a rate of
				// deltaTime*4. DialogueTextChangedTime is updated below this loop, so the change
				// shows on the next frame, and the two-frame window covers that delay.
				if (Time.frameCount - DialogueTextChangedTime < 2)
				{
					DialogueGlitchImages[m].color = PLInGameUI.FromAlpha(glitchColor, 0.12f);
				}
				else
				{
					DialogueGlitchImages[m].color = PLInGameUI.FromAlpha(glitchColor, Mathf.Lerp(DialogueGlitchImages[m].color.a, 0.01f, Mathf.Clamp01(UnityEngine.Time.deltaTime * 4f)));
				}
				// The glitch images drift vertically at a random speed and direction each frame,
				// faster when the dialogue is hostile.
				if (hostileDialogue)
				{
					DialogueGlitchImages[m].transform.localPosition += new Vector3(0f, UnityEngine.Random.Range(600f, 7000f) * UnityEngine.Random.Range(0f, 1f) * Mathf.Sign(UnityEngine.Random.Range(-1f, 1f)), 0f) * UnityEngine.Time.deltaTime;
				}
				else
				{
					DialogueGlitchImages[m].transform.localPosition += new Vector3(0f, UnityEngine.Random.Range(250f, 1800f) * UnityEngine.Random.Range(0f, 1f) * Mathf.Sign(UnityEngine.Random.Range(-1f, 1f)), 0f) * UnityEngine.Time.deltaTime;
				}
				// The glitch images wrap vertically within ±100 units (a range of 200). Going
				// below -100 snaps to +100, and going above +100 snaps to -100.
				float glitchRange = 200f;
				if (DialogueGlitchImages[m].transform.localPosition.y < glitchRange * -0.5f)
				{
					Vector3 localPosition = DialogueGlitchImages[m].transform.localPosition;
					localPosition.y = glitchRange * 0.5f;
					DialogueGlitchImages[m].transform.localPosition = localPosition;
				}
				else if (DialogueGlitchImages[m].transform.localPosition.y > glitchRange * 0.5f)
				{
					Vector3 localPosition2 = DialogueGlitchImages[m].transform.localPosition;
					localPosition2.y = glitchRange * -0.5f;
					DialogueGlitchImages[m].transform.localPosition = localPosition2;
				}
			}
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				leftText = leftText.Replace("[PLAYERSHIP_NAME]", PLReadableStringManager.Instance.GetFormattedResultFromInputString(PLEncounterManager.Instance.PlayerShip.ShipName));
			}
			// Any change to the left or right text stamps the current frame number. The glitch
			// flash above reads that stamp.
			if (CurrentCachedDialogueTextLeft != leftText)
			{
				CurrentCachedDialogueTextLeft = leftText;
				DialogueTextChangedTime = Time.frameCount;
			}
			if (CurrentCachedDialogueTextRight != rightText)
			{
				CurrentCachedDialogueTextRight = rightText;
				DialogueTextChangedTime = Time.frameCount;
			}
			PLGlobal.SafeLabelSetText(DialogueText, leftText);
			PLGlobal.SafeLabelSetText(DialogueTextRight, rightText);
			if (CurrentHailTargetSelection != null)
			{
				PLGlobal.SafeLabelSetText(DialogueTitle, CurrentHailTargetSelection.GetName());
			}
			else
			{
				PLGlobal.SafeLabelSetText(DialogueTitle, string.Empty);
			}
			UpdateHailTargetChoices();
			// The master client clears the hail target once TimeWithoutDialogueChoices exceeds 10
			// s.
			if (TimeWithoutDialogueChoices > 10f && PhotonNetwork.isMasterClient)
			{
				Debug.Log("CLEAR PLShipInfo TimeWithoutDialogueChoices > 10f: " + TargetHailTargetID);
				TargetHailTargetID = -1;
			}
		}
		UpdateResearchTalentChoices();
		// The 1024x256 name render texture is recreated when it is missing or its GPU resource is
		// no longer created.
		if (ShipRenderTexture == null || !ShipRenderTexture.IsCreated())
		{
			ShipRenderTexture = new RenderTexture(1024, 256, 0, RenderTextureFormat.ARGB32);
			ShipRenderTexture.Create();
		}
		// One global camera renders ship names. It is claimed only when it has no target texture
		// and this ship's name differs from the last one rendered. The texture is then applied to
		// all of this ship's name renderers. The coroutine is started by name on the global
		// instance.
		if (PLGlobal.Instance.ShipNameRenderCamera.targetTexture == null && LastShipRenderedName != ShipName)
		{
			LastShipRenderTime = Time.time;
			PLGlobal.Instance.ShipNameLabel.text = PLReadableStringManager.Instance.GetFormattedResultFromInputString(ShipName);
			PLGlobal.Instance.ShipNameRenderCamera.enabled = true;
			PLGlobal.Instance.ShipNameRenderCamera_UIPanel.enabled = true;
			PLGlobal.Instance.ShipNameRenderCamera.targetTexture = ShipRenderTexture;
			LastShipRenderedName = ShipName;
			PLGlobal.Instance.StartCoroutine("DisableShipNameRenderingSoon");
			foreach (Renderer shipNameRenderer in ShipNameRenderers)
			{
				if (shipNameRenderer != null)
				{
					shipNameRenderer.material.mainTexture = ShipRenderTexture;
				}
			}
		}
		// Screen state is synced over the network at most every 0.1 s.
		if (Time.time - m_LastNetworkSyncScreensTime > 0.1f)
		{
			m_LastNetworkSyncScreensTime = Time.time;
			NetworkSyncUpdateScreen();
		}
		if (Exterior != null && !Exterior.activeSelf)
		{
			Exterior.SetActive(true);
		}
		// The bool cast uses Unity's object existence check on WarpBlocker. The renderers are
		// fetched lazily once and then cached.
		if (WarpObject != null && (bool)WarpBlocker)
		{
			if (WarpObjectRenderer == null)
			{
				WarpObjectRenderer = WarpObject.GetComponent<Renderer>();
			}
			if (WarpBlockerObjectRenderer == null)
			{
				WarpBlockerObjectRenderer = WarpBlocker.GetComponent<Renderer>();
			}
			if (WarpBlockerObjectRenderer != null)
			{
				if (InWarp)
				{
					// The warp colour eases toward one of three targets. During a blind warp it is
					// a faint random flicker. During a normal warp it is opaque black. Outside
					// warp it is fully transparent. Its alpha drives every warp effect below.
					if (LastBeginBlindWarpServerTime != int.MinValue)
					{
						WarpObjectCurColor = Color.Lerp(WarpObjectCurColor, new Color(15f * UnityEngine.Random.Range(0f, 0.1f) * UnityEngine.Random.Range(0f, 0.1f), 15f * UnityEngine.Random.Range(0f, 0.1f) * UnityEngine.Random.Range(0f, 0.1f), 20f * UnityEngine.Random.Range(0f, 0.15f) * UnityEngine.Random.Range(0f, 0.1f), 1f), Mathf.Clamp01(UnityEngine.Time.deltaTime * 5.5f));
					}
					else
					{
						WarpObjectCurColor = Color.Lerp(WarpObjectCurColor, new Color(0f, 0f, 0f, 1f), Mathf.Clamp01(UnityEngine.Time.deltaTime * 3f));
					}
				}
				else
				{
					WarpObjectCurColor = Color.Lerp(WarpObjectCurColor, new Color(0f, 0f, 0f, 0f), Mathf.Clamp01(UnityEngine.Time.deltaTime * 3f));
				}
				WarpObjectAlpha = WarpObjectCurColor.a;
				if (WarpBlockerObjectRenderer != null)
				{
					WarpBlockerObjectRenderer.material.SetColor("_Color", WarpObjectCurColor);
				}
				// WarpPSEmissionRateDefault and WarpPSColorDefault are indexed in step with
				// WarpPSs. Emission scales with alpha squared, so alpha 0.5 gives 25% emission,
				// while colour scales with alpha.
				int warpPSIndex = 0;
				foreach (ParticleSystem warpPS in WarpPSs)
				{
					warpPS.emissionRate = WarpPSEmissionRateDefault[warpPSIndex] * WarpObjectCurColor.a * WarpObjectCurColor.a;
					warpPS.startColor = WarpPSColorDefault[warpPSIndex] * WarpObjectCurColor.a;
					warpPSIndex++;
				}
				// Once alpha drops below 0.001, the warp object and blocker are deactivated. Any
				// higher alpha reactivates them.
				if (WarpObjectCurColor.a < 0.001f)
				{
					if (WarpObject.activeSelf)
					{
						WarpObject.SetActive(false);
					}
					if (WarpBlocker.activeSelf)
					{
						WarpBlocker.SetActive(false);
					}
				}
				else
				{
					WarpBlockerObjectRenderer.enabled = true;
					if (!WarpObject.activeSelf)
					{
						WarpObject.SetActive(true);
					}
					if (!WarpBlocker.activeSelf)
					{
						WarpBlocker.SetActive(true);
					}
				}
				// The blocker scale shrinks from 1200 at alpha 0 to 600 at alpha 1.
				WarpBlocker.transform.localScale = Vector3.one * (1200f - WarpObjectCurColor.a * 600f);
			}
		}
		if (PLNetworkManager.Instance.CurrentGame != null)
		{
			// Counts the pawns aboard this ship whose player belongs to a different team.
			m_InvadersOnboard = 0;
			foreach (PLPawn onboardPawn in PLGameStatic.Instance.AllPawns)
			{
				if (onboardPawn != null && onboardPawn.GetPlayer() != null && onboardPawn.CurrentShip == this && onboardPawn.GetPlayer().TeamID != TeamID)
				{
					m_InvadersOnboard++;
				}
			}
			// While the viewed player is on a planet, the interior dynamic objects are turned off.
			// The exterior show/hide pair runs only when the exterior flag is not set.
			if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet)
			{
				if (!ShowingExterior)
				{
					ShowExterior();
					HideExterior();
					if (InteriorDynamic.activeSelf)
					{
						InteriorDynamic.SetActive(false);
					}
				}
			}
			else
			{
				if (InteriorDynamic != null && !InteriorDynamic.activeSelf)
				{
					InteriorDynamic.SetActive(true);
				}
				// For the ship being viewed, or the player ship when no pawn is viewed, the camera
				// mode decides between interior and exterior. Sensor-dish mode on the player ship
				// hides the exterior. Other ships show their exterior unless the sensor dish is in
				// use.
				bool viewingSensorDish = false;
				if (GetIsPlayerShip() && PLCameraSystem.Instance.GetModeString() == "SensorDish")
				{
					viewingSensorDish = true;
				}
				if ((PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip == this) || (PLNetworkManager.Instance.ViewedPawn == null && PLEncounterManager.Instance.PlayerShip == this))
				{
					if (PLCameraSystem.Instance.CurrentCameraMode.ShouldShowInterior())
					{
						if (ShowingExterior)
						{
							ShowInterior();
						}
					}
					else if (!viewingSensorDish)
					{
						if (!ShowingExterior)
						{
							ShowExterior();
						}
					}
					else if (ShowingExterior)
					{
						HideExterior();
					}
				}
				else if (viewingSensorDish)
				{
					if (ShowingExterior)
					{
						HideExterior();
					}
				}
				else if (!ShowingExterior)
				{
					ShowExterior();
				}
			}
		}
		// Once per second, the player ship marks the current sector visited. The master client
		// grants 1 crew XP unless FirstVistedSector is set, and that flag is then cleared. Every
		// undiscovered sector within warp range, measured on x and y, becomes discovered. With
		// warp range 3, any squared distance under 9 counts.
		if (Time.time - LastDiscoveredSectorTime > 1f)
		{
			LastDiscoveredSectorTime = Time.time;
			if (GetIsPlayerShip() && MyStats != null && MyStats.HasUpdatedComponents && PLServer.Instance != null && PLServer.Instance.GetCurrentHubID() >= 0 && PLGlobal.Instance.Galaxy != null && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLServer.Instance.GetCurrentHubID()))
			{
				PLSectorInfo currentSector = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.GetCurrentHubID()];
				if (!currentSector.Visited)
				{
					if (PhotonNetwork.isMasterClient && !FirstVistedSector)
					{
						PLServer.Instance.photonView.RPC("SystemMessage", PhotonTargets.All, "+1 XP (unvisited sector)");
						PLServer.Instance.AddToShipLog("XP", "+1 XP (unvisited sector)", Color.white, false, null, null);
						PLServer.Instance.AddOneCrewXP();
					}
					FirstVistedSector = false;
					currentSector.Visited = true;
				}
				foreach (PLSectorInfo sector in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
				{
					if (!sector.Discovered)
					{
						float sqrDistance = Vector3.SqrMagnitude(new Vector2(sector.Position.x, sector.Position.y) - new Vector2(currentSector.Position.x, currentSector.Position.y));
						if (sqrDistance < MyStats.WarpRange * MyStats.WarpRange)
						{
							sector.Discovered = true;
						}
					}
				}
			}
		}
		// Every 0.25 s outside warp, the master client picks a warp target. Neighbour offsets are
		// remapped to (x, -z, y) to match the ship's space and dotted with its forward vector.
		// WarpTargetID becomes the best-aligned neighbour only if its dot exceeds 0.996 (about 5
		// degrees). Otherwise it stays -1.
		if (PhotonNetwork.isMasterClient && !(Time.time - LastWarpTargetCheckTime <= 0.25f) && !InWarp)
		{
			LastWarpTargetCheckTime = Time.time;
			if (PLGlobal.Instance.Galaxy.AllSectorInfos.Count > 0 && PLServer.Instance != null && PLServer.Instance.GetCurrentHubID() >= 0 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLServer.Instance.GetCurrentHubID()))
			{
				PLSectorInfo hubSector = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.GetCurrentHubID()];
				closestWarpTargetDot = 0f;
				WarpTargetID = -1;
				foreach (PLSectorInfo neighbor in hubSector.Neighbors)
				{
					Vector3 offset = neighbor.Position - hubSector.Position;
					offset = new Vector3(offset.x, 0f - offset.z, offset.y);
					float dot = Vector3.Dot(ExteriorTransformCached.forward, offset.normalized);
					if (!(dot <= closestWarpTargetDot))
					{
						closestWarpTargetDot = dot;
						if (closestWarpTargetDot > 0.996f)
						{
							WarpTargetID = neighbor.ID;
						}
					}
				}
			}
		}
		if (PLServer.Instance != null)
		{
			try
			{
				// Warp progress is clamp01(0.001 * seconds / WarpTravelDist). With WarpTravelDist
				// 0.01 and 5 s elapsed it is 0.5. Any exception during the calculation resets it
				// to 0.
				float secondsSinceWarp = Mathf.Abs(PLServer.Instance.GetEstimatedServerMs() - (long)LastBeginWarpServerTime) / 1000f;
				WarpTravelPercent = Mathf.Clamp01(0.001f * secondsSinceWarp / WarpTravelDist);
			}
			catch
			{
				WarpTravelPercent = 0f;
			}
		}
		if (Alarms != null && ShipRoot != null)
		{
			// Alarms apply to the viewed ship, or to the player ship when nothing is viewed, while
			// it is not destroyed. They need an alert level above 1 and hull under 20% (under 200
			// of 1000). They also need shields under 30% or switch 2 off. Being too close to a
			// star outside warp turns them on regardless.
			bool shouldPlayAlarms = !HasBeenDestroyed && ((PLNetworkManager.Instance.ViewedPawn == null && GetIsPlayerShip()) || (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip == this));
			shouldPlayAlarms &= AlertLevel > 1 && MyStats.HullCurrent < MyStats.HullMax * 0.2f && (MyStats.ShieldsCurrent < MyStats.ShieldsMax * 0.3f || (StartupSwitchBoard != null && !StartupSwitchBoard.GetLateStatus(2)));
			if (PLServer.GetCurrentSector() != null)
			{
				shouldPlayAlarms |= PLServer.GetCurrentSector().VisualIndication == ESectorVisualIndication.TOO_CLOSE_TO_STAR && !InWarp;
			}
			if (shouldPlayAlarms)
			{
				AlarmsArePlaying = true;
			}
			else
			{
				AlarmsArePlaying = false;
			}
		}
		if (Alarms != null)
		{
			foreach (GameObject alarm in Alarms)
			{
				if (alarm != null)
				{
					if (alarm.activeSelf != AlarmsArePlaying)
					{
						alarm.SetActive(AlarmsArePlaying);
					}
					if (AlarmsArePlaying)
					{
						// Active alarm objects spin at 300 degrees per second.
						alarm.transform.Rotate(new Vector3(0f, 300f * Time.deltaTime));
					}
				}
			}
		}
		if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip == this)
		{
			float alertBlend = 0f;
			// LightAlpha recovers at 0.65/s within [-0.5, 1]. Per-light modifiers recover at 4/s
			// within [-8, 0]. During a blind warp, rare large random dips are subtracted from
			// them.
			LightAlpha = Mathf.Clamp(LightAlpha + UnityEngine.Time.deltaTime * 0.65f, -0.5f, 1f);
			for (int n = 0; n < AllInteriorShipLightModIntensities.Length; n++)
			{
				AllInteriorShipLightModIntensities[n] += UnityEngine.Time.deltaTime * 4f;
				AllInteriorShipLightModIntensities[n] = Mathf.Clamp(AllInteriorShipLightModIntensities[n], -8f, 0f);
			}
			if (LastBeginBlindWarpServerTime != int.MinValue && InWarp)
			{
				for (int p = 0; p < AllInteriorShipLightModIntensities.Length; p++)
				{
					AllInteriorShipLightModIntensities[p] -= UnityEngine.Time.deltaTime * 900f * Mathf.Pow(UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f), 2f);
				}
			}
			Color alertColor;
			if (GetIsCloakingSystemActive())
			{
				// When cloaked, the lights pulse blue between 0.8 and 1.0. Red alert uses |sin
				// t|^8 and plays the flash sound once per pulse as the blend passes 0.4 to 0.5. It
				// re-arms after the blend drops to 0.2. Yellow alert uses the sharper, slower
				// |sin(t/2)|^11.
				alertBlend = 0.9f + Mathf.Sin(Time.time) * 0.1f;
				alertColor = Color.blue;
			}
			else if (AlertLevel == 2)
			{
				alertBlend = Mathf.Pow(Mathf.Abs(Mathf.Sin(Time.time * 1f)), 8f);
				if (alertBlend >= 0.4f && alertBlend <= 0.5f && !hasPlayedFlash)
				{
					PLMusic.PostEvent("play_sx_ship_generic_alert_red_flash", base.gameObject);
					hasPlayedFlash = true;
				}
				else if (alertBlend <= 0.2f)
				{
					hasPlayedFlash = false;
				}
				alertColor = Color.red;
			}
			else if (AlertLevel == 1)
			{
				alertBlend = Mathf.Pow(Mathf.Abs(Mathf.Sin(Time.time * 0.5f)), 11f);
				alertColor = Color.yellow;
			}
			else
			{
				alertBlend = 0f;
				alertColor = Color.white;
			}
			if (InteriorShipLights != null)
			{
				// lightIndex counts only non-null lights, so the intensity and colour arrays line
				// up with the non-null lights.
				int lightIndex = 0;
				var interiorShipLights = InteriorShipLights;
				foreach (Light light in interiorShipLights)
				{
					if (light != null)
					{
						// Each light's intensity is refreshed on about 1 frame in 20. Lights are
						// off without power. When the hull is damaged, every Nth light flickers
						// dimmer, where N = round(HullCurrent*0.115) with a minimum of 1. Hull 50
						// gives every 6th light, and hull 10 or less gives all lights.
						if (UnityEngine.Random.Range(0, 20) == 0)
						{
							if (IsEmergencyCooling || !IsAuxSystemActive(6) || (StartupSwitchBoard != null && !StartupSwitchBoard.GetLateStatus(0)))
							{
								light.intensity = 0f;
							}
							else if (lightIndex % Mathf.Max(1, Mathf.RoundToInt(MyStats.HullCurrent * 0.115f)) == 0 && MyStats.HullCurrent < MyStats.HullMax)
							{
								light.intensity = Mathf.Lerp(0f, AllInteriorShipLightIntensities[lightIndex] + AllInteriorShipLightModIntensities[lightIndex], LightAlpha + UnityEngine.Random.Range(-0.2f, 0.5f));
							}
							else
							{
								light.intensity = Mathf.Lerp(0f, AllInteriorShipLightIntensities[lightIndex] + AllInteriorShipLightModIntensities[lightIndex], LightAlpha + UnityEngine.Random.Range(0f, 0.5f));
							}
						}
						light.color = Color.Lerp(AllInteriorShipLightColors[lightIndex], alertColor, alertBlend);
						lightIndex++;
					}
				}
			}
		}
		// Once per second, each system's OnFire flag is reset. A fire damages a system when the
		// squared distance is under 3 + 0.3*intensity, dealing 0.05*intensity. A fire of intensity
		// 10 reaches about 2.45 units and deals 0.5 damage.
		if (Time.time - LastFireDoSystemDamageTime > 1f)
		{
			LastFireDoSystemDamageTime = Time.time;
			foreach (PLSystemInstance repairableSystemInstance in RepairableSystemInstances)
			{
				if (repairableSystemInstance != null)
				{
					repairableSystemInstance.MySystem.OnFire = false;
					float fireDamage = 0f;
					foreach (PLFire fire in AllFires.Values)
					{
						if (fire != null && (repairableSystemInstance._transform.position - fire._transform.position).sqrMagnitude < 3f + fire.Intensity * 0.3f)
						{
							fireDamage += 0.05f * fire.Intensity;
						}
					}
					if (fireDamage > 0f)
					{
						repairableSystemInstance.MySystem.TakeDamage(fireDamage);
						repairableSystemInstance.MySystem.OnFire = true;
					}
				}
			}
		}
		TimePassed += UnityEngine.Time.deltaTime;
		// This is a one-time master-client setup once a game exists. It claims the lowest free
		// sub-hub ID and adds an enemy crew bot to non-player ships that are neither abandoned nor
		// flagged EnsureNoCrew.
		if (PhotonNetwork.isMasterClient && MyTLI != null && !HasSetupSubHubID && PLNetworkManager.Instance.CurrentGame != null)
		{
			HasSetupSubHubID = true;
			MyTLI.SubHubID = PLServer.Instance.GetLowestAvailableSubhubIDForShip(this);
			if (!GetIsPlayerShip() && !Abandoned && !EnsureNoCrew)
			{
				PLServer.Instance.ServerAddEnemyCrewBotPlayer(this);
			}
		}
	}
}
