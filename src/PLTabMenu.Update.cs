/*
 * Runs the tab menu each frame. It decides whether the menu is open from server, player and input
 * state, and switches the canvas between overlay and world space when XR turns on or off. It eases
 * the ship-component grids, the timed message, the glitch overlay and the menu pose toward their
 * targets. It keeps the target-ship dropdown in sync with the player ship: a local player of class
 * ID 0 writes the chosen entry into the ship and reports changes to the master client, while any
 * other player has the dropdown driven from the ship. Crew readouts, tab buttons and crew displays
 * are then refreshed from PLServer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;

public partial class PLTabMenu : MonoBehaviour
{
    private void Update()
    {
        // A missing server, local player or local pawn forces the menu shut on every frame, so the
        // tab toggle has no effect until all three exist.
        if (PLServer.Instance == null || PLNetworkManager.Instance.LocalPlayer == null || PLNetworkManager.Instance.MyLocalPawn == null)
        {
            this.TabMenuActive = false;
        }
        else if (PLInput.Instance != null && PLInput.Instance.GetButtonUp(PLInput.EInputActionName.tabmenu))
        {
            // Toggling always drops the expanded component view and refreshes the SCDs before the
            // flag flips, so the menu opens in the collapsed layout.
            this.ExpandedComponentView = false;
            this.UpdateSCDs();
            this.TabMenuActive = !this.TabMenuActive;
            if (this.TabMenuActive)
            {
                // Opening always starts on tab 0; closing keeps the current tab index.
                this.CurrentTabIndex = 0;
                PLMusic.PostEvent("play_sx_playermenu_open", base.gameObject);
            }
            else
            {
                PLMusic.PostEvent("play_sx_playermenu_close", base.gameObject);
            }
        }
        bool enabled = XRSettings.enabled;
        // The canvas is reconfigured only on a frame where the XR state and the render mode
        // disagree, that is once when XR turns on or off.
        if (enabled != (this.MyCanvas.renderMode == RenderMode.WorldSpace))
        {
            if (enabled)
            {
                this.MyCanvas.renderMode = RenderMode.WorldSpace;
                this.MyCanvasScaler.dynamicPixelsPerUnit = 1.7f;
                // A world-space canvas needs a camera, so the first local pawn camera of the
                // current camera subsystem is assigned before OnToggleTabMenu runs.
                this.MyCanvas.worldCamera = PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0];
                this.OnToggleTabMenu();
            }
            else
            {
                this.MyCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
                this.MyCanvas.worldCamera = null;
            }
        }
        // The expand toggle works only while the menu is open and one of the two view timers
        // exceeds 0.2 s. It also jumps to tab 1, the only tab on which this method scales the menu
        // for the expanded view.
        if (this.TabMenuActive && PLInput.Instance.GetButtonUp(PLInput.EInputActionName.unlock_mouse) && (this.TimeSinceNONExpandedComponentView > 0.2f || this.TimeSinceExpandedComponentView > 0.2f))
        {
            this.CurrentTabIndex = 1;
            this.ExpandedComponentView = !this.ExpandedComponentView;
        }
        // prev_menu backs out one level: on tab 1 with the expanded view open it only collapses
        // that view; in every other case it closes the menu.
        if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.prev_menu))
        {
            if (this.ExpandedComponentView && this.m_CurrentTabIndex == 1)
            {
                this.ExpandedComponentView = false;
            }
            else
            {
                this.TabMenuActive = false;
            }
        }
        this.UpdateOrderGrid();
        // When the expanded view turns off, all five grids get the default position as their
        // target. Turning it on changes no target here.
        if (this.cachedExpandedComponentView != this.ExpandedComponentView)
        {
            this.cachedExpandedComponentView = this.ExpandedComponentView;
            if (!this.ExpandedComponentView)
            {
                this.ShipComponentsGrid_Basics_TargetLocalPosition = this.DefaultShipCompGridLocalPosition;
                this.ShipComponentsGrid_Computer_TargetLocalPosition = this.DefaultShipCompGridLocalPosition;
                this.ShipComponentsGrid_Weapons_TargetLocalPosition = this.DefaultShipCompGridLocalPosition;
                this.ShipComponentsGrid_Cargo_TargetLocalPosition = this.DefaultShipCompGridLocalPosition;
                this.ShipComponentsGrid_Thrusters_TargetLocalPosition = this.DefaultShipCompGridLocalPosition;
            }
        }
        // The grids ease toward their targets at rate 7 when collapsed and 4 when expanded. The
        // factor is clamped to 1, so a 0.3 s frame (7 × 0.3 = 2.1) snaps to the target instead of
        // overshooting.
        float lerpSpeed = 7f;
        if (this.ExpandedComponentView)
        {
            lerpSpeed = 4f;
        }
        this.ShipComponentsGrid_Basics.localPosition = Vector3.Lerp(this.ShipComponentsGrid_Basics.localPosition, this.ShipComponentsGrid_Basics_TargetLocalPosition, Mathf.Clamp01(lerpSpeed * Time.deltaTime));
        this.ShipComponentsGrid_Weapons.localPosition = Vector3.Lerp(this.ShipComponentsGrid_Weapons.localPosition, this.ShipComponentsGrid_Weapons_TargetLocalPosition, Mathf.Clamp01(lerpSpeed * Time.deltaTime));
        this.ShipComponentsGrid_Computer.localPosition = Vector3.Lerp(this.ShipComponentsGrid_Computer.localPosition, this.ShipComponentsGrid_Computer_TargetLocalPosition, Mathf.Clamp01(lerpSpeed * Time.deltaTime));
        this.ShipComponentsGrid_Thrusters.localPosition = Vector3.Lerp(this.ShipComponentsGrid_Thrusters.localPosition, this.ShipComponentsGrid_Thrusters_TargetLocalPosition, Mathf.Clamp01(lerpSpeed * Time.deltaTime));
        this.ShipComponentsGrid_Cargo.localPosition = Vector3.Lerp(this.ShipComponentsGrid_Cargo.localPosition, this.ShipComponentsGrid_Cargo_TargetLocalPosition, Mathf.Clamp01(lerpSpeed * Time.deltaTime));
        // Alpha is 1 − clamp01((now − last edit) × 0.5)². One second after an edit that gives 1 −
        // 0.5² = 0.75, and from 2 s on it is 0. The text reuses the background alpha so both fade
        // together.
        this.TimedMsgBG.color = PLInGameUI.FromAlpha(this.TimedMsgBG.color, 1f - Mathf.Pow(Mathf.Clamp01((Time.time - this.m_LastTimedErrorMsgEditTime) * 0.5f), 2f));
        this.TimedMsgText.color = PLInGameUI.FromAlpha(this.TimedMsgText.color, this.TimedMsgBG.color.a);
        this.TimedMsgText.text = this.m_TimedErrorMsg;
        // A crew bot is any non-null bot on team 0. The AI priorities button needs one, plus
        // either a master client on an internal build or a local player of class ID 0.
        bool hasCrewBot = false;
        if (PLServer.Instance != null)
        {
            foreach (PLPlayer player in PLServer.Instance.AllPlayers)
            {
                if (player != null && player.IsBot && player.TeamID == 0)
                {
                    hasCrewBot = true;
                }
            }
        }
        PLGlobal.SafeGameObjectSetActive(this.AIPrioritiesBtn.gameObject, hasCrewBot && ((PhotonNetwork.isMasterClient && PLNetworkManager.Instance.IsInternalBuild) || (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)));
        PLGlobal.SafeGameObjectSetActive(this.CaptainCrewBtn.gameObject, PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0);
        if (PLEncounterManager.Instance.PlayerShip != null)
        {
            // Only ships with a TagID other than −1 are listed. The dropdown always puts "no
            // target" at index 0 and "auto" at index 1, so dropdown index n ≥ 2 maps to
            // targetableShips[n − 2], and the full option count is the ship count + 2.
            List<PLShipInfoBase> targetableShips = new List<PLShipInfoBase>();
            foreach (PLShipInfoBase ship in PLEncounterManager.Instance.AllShips.Values)
            {
                if (ship != null && ship.TagID != -1)
                {
                    targetableShips.Add(ship);
                }
            }
            targetableShips.Sort(new Comparison<PLShipInfoBase>(PLShipInfo.SortShipsByTagID));
            // For a local player of class ID 0 the selector index is the source of truth and is
            // written into the player ship.
            if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
            {
                // The prior target ID and auto flag are kept so that RPCs are sent only when this
                // frame actually changes them.
                int captainTargetedShipID = PLEncounterManager.Instance.PlayerShip.CaptainTargetedShipID;
                bool autoTarget = PLEncounterManager.Instance.PlayerShip.AutoTarget;
                // An index past the end, such as 4 after the list shrinks to one ship (4 ≥ 1 + 2),
                // falls back to 1 if the ship is auto-targeting and to 0 otherwise.
                if (this.TargetShipSelectorIndex >= targetableShips.Count + 2)
                {
                    this.TargetShipSelectorIndex = ((!autoTarget) ? 0 : 1);
                    this.Crew_TargetedShipDropdown.value = this.TargetShipSelectorIndex;
                }
                // A negative index means no choice yet and is resolved from the ship's
                // CaptainTargetedShipID. If that ship is second in the sorted list the index
                // becomes 3; if it is not listed, the auto/none fallback stays.
                if (this.TargetShipSelectorIndex < 0)
                {
                    this.TargetShipSelectorIndex = ((!autoTarget) ? 0 : 1);
                    int selectorIndex = 2;
                    foreach (PLShipInfoBase ship in targetableShips)
                    {
                        if (ship.ShipID == PLEncounterManager.Instance.PlayerShip.CaptainTargetedShipID)
                        {
                            this.TargetShipSelectorIndex = selectorIndex;
                            break;
                        }
                        selectorIndex++;
                    }
                    this.Crew_TargetedShipDropdown.value = this.TargetShipSelectorIndex;
                }
                // Index 3 selects targetableShips[1] and turns auto off. Index 1 turns auto on and
                // leaves the targeted ID as it was. Index 0 clears the ID and the target.
                if (this.TargetShipSelectorIndex > 1)
                {
                    PLEncounterManager.Instance.PlayerShip.AutoTarget = false;
                    PLEncounterManager.Instance.PlayerShip.CaptainTargetedShipID = targetableShips[this.TargetShipSelectorIndex - 2].ShipID;
                }
                else if (this.TargetShipSelectorIndex == 1)
                {
                    PLEncounterManager.Instance.PlayerShip.AutoTarget = true;
                }
                else
                {
                    PLEncounterManager.Instance.PlayerShip.AutoTarget = false;
                    PLEncounterManager.Instance.PlayerShip.CaptainTargetedShipID = -1;
                    PLEncounterManager.Instance.PlayerShip.TargetShip = null;
                }
                // Each change goes only to the master client, and a local timestamp of the change
                // is stored on the ship.
                if (captainTargetedShipID != PLEncounterManager.Instance.PlayerShip.CaptainTargetedShipID)
                {
                    PLEncounterManager.Instance.PlayerShip.LastCaptainTargetedShipIDLocallyChangedTime = Time.time;
                    PLEncounterManager.Instance.PlayerShip.photonView.RPC("Captain_SetTargetShip", PhotonTargets.MasterClient, new object[]
                    {
                        PLEncounterManager.Instance.PlayerShip.CaptainTargetedShipID
                    });
                }
                if (autoTarget != PLEncounterManager.Instance.PlayerShip.AutoTarget)
                {
                    PLEncounterManager.Instance.PlayerShip.LastCaptainAutoTargetLocallyChangedTime = Time.time;
                    PLEncounterManager.Instance.PlayerShip.photonView.RPC("Captain_SetAutoMode", PhotonTargets.MasterClient, new object[]
                    {
                        PLEncounterManager.Instance.PlayerShip.AutoTarget
                    });
                }
            }
            else
            {
                // Every other player mirrors the ship's state into the index (auto → 1, no target
                // → 0, otherwise list position + 2).
                if (PLEncounterManager.Instance.PlayerShip.AutoTarget)
                {
                    this.TargetShipSelectorIndex = 1;
                }
                else if (PLEncounterManager.Instance.PlayerShip.TargetShip == null)
                {
                    this.TargetShipSelectorIndex = 0;
                }
                else
                {
                    this.TargetShipSelectorIndex = targetableShips.IndexOf(PLEncounterManager.Instance.PlayerShip.TargetShip) + 2;
                }
                // The dropdown is written and redrawn only when the value differs, which avoids
                // redrawing it on every frame.
                if (this.Crew_TargetedShipDropdown.value != this.TargetShipSelectorIndex)
                {
                    this.Crew_TargetedShipDropdown.value = this.TargetShipSelectorIndex;
                    this.Crew_TargetedShipDropdown.RefreshShownValue();
                }
            }
            // In auto mode with a target, the label shows a grey "(Auto)" prefix before the tag
            // character and the formatted ship name.
            if (PLEncounterManager.Instance.PlayerShip.AutoTarget)
            {
                if (PLEncounterManager.Instance.PlayerShip.TargetShip == null)
                {
                    this.cTargetedShipText.Format = "(Auto)";
                    this.cTargetedShipText.SetObjs(' ', string.Empty);
                }
                else
                {
                    char tagChar = PLGlobal.getTagChar(PLEncounterManager.Instance.PlayerShip.TargetShip.TagID);
                    this.cTargetedShipText.Format = "<color=#777777>(Auto)</color> ({0}) {1}";
                    this.cTargetedShipText.SetObjs(tagChar, PLReadableStringManager.Instance.GetFormattedResultFromInputString(PLEncounterManager.Instance.PlayerShip.TargetShip.ShipName));
                }
            }
            else if (PLEncounterManager.Instance.PlayerShip.TargetShip == null)
            {
                this.cTargetedShipText.Format = "(None)";
                this.cTargetedShipText.SetObjs(' ', string.Empty);
            }
            else
            {
                char tagChar = PLGlobal.getTagChar(PLEncounterManager.Instance.PlayerShip.TargetShip.TagID);
                this.cTargetedShipText.Format = "({0}) {1}";
                this.cTargetedShipText.SetObjs(tagChar, PLReadableStringManager.Instance.GetFormattedResultFromInputString(PLEncounterManager.Instance.PlayerShip.TargetShip.ShipName));
            }
            // The options are checked in both directions by substring match: each listed ship
            // needs an option containing its name and tag character, and each option after the
            // first two needs a matching ship. Either miss marks the list as outdated.
            bool optionsOutdated = false;
            if (this.Crew_TargetedShipDropdown.options != null)
            {
                foreach (PLShipInfoBase ship in targetableShips)
                {
                    if (ship != null)
                    {
                        bool found = false;
                        foreach (PLUI_Dropdown.OptionData option in this.Crew_TargetedShipDropdown.options)
                        {
                            if (option.text.Contains(ship.ShipName))
                            {
                                if (option.text.Contains(PLGlobal.getTagChar(ship.TagID).ToString()))
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }
                        if (!found)
                        {
                            optionsOutdated = true;
                        }
                    }
                }
                int optionIndex = 0;
                foreach (PLUI_Dropdown.OptionData option in this.Crew_TargetedShipDropdown.options)
                {
                    bool matched = false;
                    foreach (PLShipInfoBase ship in targetableShips)
                    {
                        if (ship != null && option.text.Contains(ship.ShipName))
                        {
                            if (option.text.Contains(PLGlobal.getTagChar(ship.TagID).ToString()))
                            {
                                matched = true;
                                break;
                            }
                        }
                    }
                    if (!matched && optionIndex > 1)
                    {
                        optionsOutdated = true;
                    }
                    optionIndex++;
                }
            }
            // The list is rebuilt when the count differs from ships + 2, when it is outdated, or
            // on a random roll. Range(0, 500) returns 0–499, so the roll succeeds on about 1 frame
            // in 500.
            if (this.Crew_TargetedShipDropdown.options.Count != targetableShips.Count + 2 || UnityEngine.Random.Range(0, 500) == 0 || optionsOutdated)
            {
                this.Crew_TargetedShipDropdown.ClearOptions();
                this.Crew_TargetedShipDropdown.options.Clear();
                // These two fixed entries must stay first, in this order, because indices 0 and 1
                // mean no target and auto everywhere above.
                this.Crew_TargetedShipDropdown.options.Add(new PLUI_Dropdown.OptionData("Нет цели"));
                this.Crew_TargetedShipDropdown.options.Add(new PLUI_Dropdown.OptionData("Автовыбор цели"));
                foreach (PLShipInfoBase ship in targetableShips)
                {
                    // Ships are added in the same sorted order used for the index mapping, so
                    // position n + 2 is targetableShips[n].
                    this.Crew_TargetedShipDropdown.options.Add(new PLUI_Dropdown.OptionData("(" + PLGlobal.getTagChar(ship.TagID) + ") " + PLReadableStringManager.Instance.GetFormattedResultFromInputString(ship.ShipName)));
                }
                // Clearing the options loses the selection, so the current index is applied again
                // after the rebuild.
                this.Crew_TargetedShipDropdown.value = this.TargetShipSelectorIndex;
                this.Crew_TargetedShipDropdown.RefreshShownValue();
            }
        }
        if (PLServer.Instance != null)
        {
            // Shows the credits available to the crew next to the greyed total crew credits.
            this.cCrew_AllowanceText.Format = "{0} Cr <color=#777777>/ {1} Cr</color>";
            this.Crew_AllowanceText.text = this.cCrew_AllowanceText.ToString(PLServer.Instance.CurrentCrewCreditsAvailableToCrew, PLServer.Instance.CurrentCrewCredits);
        }
        if (this.TargetPlayerInventory != null && this.TargetPlayerInventory.MyInventory != null)
        {
            float currentWeight = this.TargetPlayerInventory.MyInventory.GetCurrentWeight();
            this.MyInvWeight.text = this.cMyInvWeight.ToString(currentWeight, this.TargetPlayerInventory.MyInventory.WeightCapacity);
            // Only weight strictly above capacity turns red; weight equal to capacity stays white.
            if (currentWeight > this.TargetPlayerInventory.MyInventory.WeightCapacity)
            {
                this.MyInvWeight.color = Color.red;
            }
            else
            {
                this.MyInvWeight.color = Color.white;
            }
            if (this.TargetPlayerInventory == PLNetworkManager.Instance.LocalPlayer)
            {
                this.MyInvName.text = "Мой инвентарь";
            }
            else
            {
                this.MyInvName.text = PLReadableStringManager.Instance.GetFormattedResultFromInputString(this.TargetPlayerInventory.GetPlayerName(false)) + "Инвентарь";
            }
        }
        // While a container is targeted, its menu is shown and updated every frame; once the
        // target is cleared the menu is hidden a single time.
        if (this.TargetContainer != null)
        {
            this.ContainerMenu.SetActive(true);
            this.UpdateContainerMenu();
        }
        else if (this.ContainerMenu.activeSelf)
        {
            this.ContainerMenu.SetActive(false);
        }
        for (int i = 0; i < this.GlitchStatic.Length; i++)
        {
            Image image = this.GlitchStatic[i];
            // Alpha is 0.01 plus up to 0.3, scaled by two random factors and a fade that ends 1/6
            // s after the last tab change. At 0.1 s the fade is 1 − 0.6 = 0.4.
            float alpha = 0.01f + 0.3f * UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f) * Mathf.Clamp01(1f - (Time.time - this.LastTabIndexChangeTime) * 6f);
            image.color = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), alpha);
            // Vertical jitter uses the product of three random factors × 8500 per second, so small
            // steps are common and big jumps are rare. Images past ±500 wrap to ∓400.
            image.transform.localPosition -= new Vector3(0f, Time.deltaTime * UnityEngine.Random.Range(-1f, 1f) * UnityEngine.Random.Range(-1f, 1f) * UnityEngine.Random.Range(-1f, 1f) * 8500f, 0f);
            if (image.transform.localPosition.y < -500f)
            {
                image.transform.localPosition = new Vector3(0f, 400f, 0f);
            }
            if (image.transform.localPosition.y > 500f)
            {
                image.transform.localPosition = new Vector3(0f, -400f, 0f);
            }
        }
        // Green is the accent color until a local player with a class ID other than −1 supplies
        // one from ClassColors. The tab buttons below use it too.
        Color classColor = Color.green;
        if (PLServer.Instance != null)
        {
            this.Crew_CreditsCount.text = this.cCrew_CreditsCount.ToString(PLServer.Instance.CurrentCrewCredits);
            this.Crew_CrewLevel.text = this.cCrew_CrewLevel.ToString(PLServer.Instance.CurrentCrewLevel);
            // The XP readout passes the next level (current level + 1) as its second value.
            this.Crew_CrewXP.text = this.cCrew_CrewXP.ToString(PLServer.Instance.CurrentCrewXP, PLServer.Instance.CurrentCrewLevel + 1);
            this.Crew_Chaos.text = this.cCrew_Chaos.ToString(PLServer.Instance.ChaosLevel);
            if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() != -1)
            {
                classColor = PLGlobal.Instance.ClassColors[PLNetworkManager.Instance.LocalPlayer.GetClassID()];
                this.BGTexture.color = Color.Lerp(new Color(0f, 0f, 0f, 0.8f), classColor, 0.08f);
                this.BGOutline.color = classColor;
            }
        }
        // Frames are counted until more than one second has passed. The count then becomes the FPS
        // and resets, so the value is frames per roughly one second.
        this.m_FrameCounter++;
        if (Time.time - this.m_LastFPSCheckTime > 1f)
        {
            this.m_LastFPSCheckTime = Time.time;
            this.m_CurrentFPS = this.m_FrameCounter;
            this.m_FrameCounter = 0;
        }
        // The bottom crew bar refreshes at most once per second. Game info is shown only inside a
        // room on a live network peer that is not in offline mode.
        if (Time.time - this.LastBottomTabMenuCrewUpdate > 1f)
        {
            this.LastBottomTabMenuCrewUpdate = Time.time;
            this.Crew_FPS.text = this.m_CurrentFPS.ToString("0") + " fps";
            PLGlobal.SafeGameObjectSetActive(this.Crew_GameInfo.gameObject, PhotonNetwork.room != null && PhotonNetwork.networkingPeer != null && !PhotonNetwork.offlineMode);
            if (this.Crew_GameInfo.gameObject.activeSelf)
            {
                this.Crew_GameInfo.text = PLReadableStringManager.Instance.GetFormattedResultFromInputString(PhotonNetwork.room.name) + "  (RTT: " + PhotonNetwork.networkingPeer.RoundTripTime + " ms)";
            }
            // Range(0, 5) gives 0–4, so the connection text changes on about one in five of these
            // ticks. The percentage is round(clamp01(instability) × 91); for example 0.25 gives
            // 22.75, shown as 23, in the "Mixed" band (0.2 to under 0.3).
            if (UnityEngine.Random.Range(0, 5) == 0)
            {
                if (PLNetworkManager.Instance.Instability < 0.1f)
                {
                    this.Crew_ConnectionInfo.text = "<color=green>Good Connection (" + Mathf.RoundToInt(Mathf.Clamp01(PLNetworkManager.Instance.Instability) * 91f).ToString() + "% PL)</color>";
                }
                else if (PLNetworkManager.Instance.Instability < 0.2f)
                {
                    this.Crew_ConnectionInfo.text = "<color=green>Stable Connection (" + Mathf.RoundToInt(Mathf.Clamp01(PLNetworkManager.Instance.Instability) * 91f).ToString() + "% PL)</color>";
                }
                else if (PLNetworkManager.Instance.Instability < 0.3f)
                {
                    this.Crew_ConnectionInfo.text = "<color=yellow>Mixed Connection (" + Mathf.RoundToInt(Mathf.Clamp01(PLNetworkManager.Instance.Instability) * 91f).ToString() + "% PL)</color>";
                }
                else
                {
                    this.Crew_ConnectionInfo.text = "<color=red>Unstable Connection (" + Mathf.RoundToInt(Mathf.Clamp01(PLNetworkManager.Instance.Instability) * 91f).ToString() + "% PL)</color>";
                }
            }
        }
        // Tab left and right wrap around the TabObjects length in both directions.
        if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.tab_left))
        {
            this.CurrentTabIndex--;
            if (this.CurrentTabIndex < 0)
            {
                this.CurrentTabIndex = this.TabObjects.Length - 1;
            }
        }
        if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.tab_right))
        {
            this.CurrentTabIndex++;
            if (this.CurrentTabIndex >= this.TabObjects.Length)
            {
                this.CurrentTabIndex = 0;
            }
        }
        if (!XRSettings.enabled)
        {
            if (this.TabMenuActive)
            {
                // For FOV 90 and 1920×1080, fovFactor = clamp01(0.02 × 30) = 0.6 and aspectFactor
                // = 0.5625 − 0.5 = 0.0625. The menu then sits at z = −530 × (0.6 − 0.09375) ≈
                // −268.
                float fovFactor = Mathf.Clamp01(0.02f * (PLCameraSystem.GetACamera().fieldOfView - 60f));
                float aspectFactor = Mathf.Clamp(Screen.height / (float)Screen.width - 0.5f, 0f, float.MaxValue);
                this.TabMenuRoot.transform.localPosition = new Vector3(0f, 0f, -530f) * (fovFactor + -1.5f * aspectFactor);
                this.TabMenuRoot.transform.localRotation = Quaternion.Slerp(this.TabMenuRoot.transform.localRotation, Quaternion.identity, Mathf.Clamp01(Time.deltaTime * 4f));
            }
            else
            {
                // While closed, the menu only eases toward a 15° tilt about the x axis; its
                // position keeps its last value.
                this.TabMenuRoot.transform.localRotation = Quaternion.Slerp(this.TabMenuRoot.transform.localRotation, Quaternion.AngleAxis(15f, new Vector3(1f, 0f, 0f)), Mathf.Clamp01(Time.deltaTime * 4f));
            }
        }
        else
        {
            // In XR the menu is pinned at the origin with no rotation, since the world-space
            // canvas already places it.
            this.TabMenuRoot.transform.localPosition = Vector3.zero;
            this.TabMenuRoot.transform.localRotation = Quaternion.identity;
        }
        if (this.ExpandedComponentView && this.m_CurrentTabIndex == 1)
        {
            // For 1920×1080, widthFactor = clamp01(1920 / 2484 × 1.2) ≈ 0.93, so the menu scales
            // toward about 0.74. Only the x scale is read back, and the result is applied
            // uniformly.
            float widthFactor = Mathf.Clamp01(Screen.width / (Screen.height * 2.3f) * 1.2f);
            this.TabMenuRoot.transform.localScale = Vector3.one * Mathf.Lerp(this.TabMenuRoot.transform.localScale.x, 0.8f * widthFactor, Mathf.Clamp01(7f * Time.deltaTime));
            // Color.black × 0.95 also scales alpha, giving (0, 0, 0, 0.95); collapsing eases
            // toward zero alpha.
            this.ExpandedComponentsViewBG.color = Color.Lerp(this.ExpandedComponentsViewBG.color, Color.black * 0.95f, Mathf.Clamp01(7f * Time.deltaTime));
        }
        else
        {
            this.TabMenuRoot.transform.localScale = Vector3.one * Mathf.Lerp(this.TabMenuRoot.transform.localScale.x, 1f, Mathf.Clamp01(7f * Time.deltaTime));
            this.ExpandedComponentsViewBG.color = Color.Lerp(this.ExpandedComponentsViewBG.color, Color.black * 0f, Mathf.Clamp01(7f * Time.deltaTime));
        }
        // The background image is disabled once its alpha reaches 0, so it is not drawn while
        // invisible.
        this.ExpandedComponentsViewBG.enabled = (this.ExpandedComponentsViewBG.color.a > 0f);
        // These display updates run after the tab, view and scale state above is settled for this
        // frame.
        this.UpdateSCDs();
        this.UpdatePIDs();
        this.UpdateTDs();
        this.UpdateMDs();
        this.UpdatePDs();
        if (this.TabMenuActive && this.m_CurrentTabIndex == 1 && this.HoverSCD != null && this.HoverSCD.Component != null)
        {
            // Input.mousePosition counts y from the bottom, so it is flipped with Screen.height
            // for the tooltip.
            PLTooltip.AddRequest(new PLTooltipRequest(this.HoverSCD.Component, new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y), -1));
        }
        // index advances even for null tab objects, so NavButtons, NavButtonsBG and NavButtonsText
        // must line up one-to-one with TabObjects.
        int index = 0;
        for (int j = 0; j < this.TabObjects.Length; j++)
        {
            RectTransform tabObject = this.TabObjects[j];
            if (tabObject != null)
            {
                Color tabColor = Color.grey * 0.5f;
                if (index == this.CurrentTabIndex)
                {
                    tabColor = classColor;
                }
                // Button colors are rebuilt only when the wanted normal or highlighted color
                // differs from the current one, or on the first frame. Tab objects are activated
                // and deactivated only inside this check.
                if (tabColor != this.NavButtons[index].colors.normalColor || this.firstFrameTabs || classColor != this.NavButtons[index].colors.highlightedColor)
                {
                    ColorBlock colors = default(ColorBlock);
                    colors.highlightedColor = classColor;
                    colors.pressedColor = Color.white;
                    colors.colorMultiplier = 1f;
                    if (index == this.CurrentTabIndex)
                    {
                        if (!tabObject.gameObject.activeSelf)
                        {
                            tabObject.gameObject.SetActive(true);
                        }
                        colors.normalColor = tabColor;
                        this.NavButtonsBG[index].color = classColor;
                        this.NavButtonsText[index].color = Color.black;
                    }
                    else
                    {
                        if (tabObject.gameObject.activeSelf)
                        {
                            tabObject.gameObject.SetActive(false);
                        }
                        colors.normalColor = tabColor;
                        this.NavButtonsBG[index].color = Color.black * 0f;
                        this.NavButtonsText[index].color = Color.white;
                    }
                    this.NavButtons[index].colors = colors;
                }
                this.NavButtonsText[index].transform.localScale = Vector3.Lerp(this.NavButtonsText[index].transform.localScale, Vector3.one, Mathf.Clamp01(4f * Time.deltaTime));
            }
            index++;
        }
        // firstFrameTabs forces one full color pass; it is cleared here after that pass.
        this.firstFrameTabs = false;
        if (PLServer.Instance != null)
        {
            List<PLPlayer> crewPlayers = new List<PLPlayer>();
            for (int k = 0; k < PLServer.Instance.AllPlayers.Count; k++)
            {
                PLPlayer player = PLServer.Instance.AllPlayers[k];
                if (player != null && player.TeamID == 0)
                {
                    crewPlayers.Add(player);
                }
            }
            // Players are ordered by class ID. A class ID of −1 becomes 6 + player ID, so for
            // example unassigned player 2 gets 8 and sorts after any class IDs of 0–5, in
            // player-ID order.
            crewPlayers.Sort(delegate(PLPlayer p1, PLPlayer p2)
            {
                int order1 = p1.GetClassID();
                int order2 = p2.GetClassID();
                if (order1 == -1)
                {
                    order1 = 6 + p1.GetPlayerID();
                }
                if (order2 == -1)
                {
                    order2 = 6 + p2.GetPlayerID();
                }
                return order1.CompareTo(order2);
            });
            index = 0;
            // Displays are filled in sorted order. Displays beyond the crew count get a null
            // player and class ID −1.
            for (int l = 0; l < this.PlayerInfoDisplays.Length; l++)
            {
                PLOverviewPlayerInfoDisplay display = this.PlayerInfoDisplays[l];
                PLPlayer myPlayer = null;
                if (crewPlayers.Count > index)
                {
                    myPlayer = crewPlayers[index];
                }
                if (myPlayer != null)
                {
                    display.ClassID = myPlayer.GetClassID();
                }
                else
                {
                    display.ClassID = -1;
                }
                display.MyPlayer = myPlayer;
                index++;
            }
        }
        // The background texture follows m_TabMenuActive and is toggled only when it differs.
        if (this.BGTexture.gameObject.activeSelf != this.m_TabMenuActive)
        {
            this.BGTexture.gameObject.SetActive(this.m_TabMenuActive);
        }
    }

    /// <summary>
    /// Closes the tab menu through the singleton and opens the starmap.
    /// </summary>
    public void OpenStarmap()
    {
        PLTabMenu.Instance.TabMenuActive = false;
        PLStarmap.Instance.IsActive = true;
    }
}
