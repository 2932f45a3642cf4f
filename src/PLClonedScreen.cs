/*
 * Mirrors another PLUIScreen held in MyTargetScreen. Target ID, class suitability and bot
 * optimization are forwarded to it, and while this clone captures the mouse its input goes to the
 * target's DoInput. Start registers every instance in a shared static list. Each frame Update does
 * several things: it finds a room area once, lets a nearby local pawn raise the target's
 * PlayerControlAlpha, and picks renderer visibility from whether the hub belongs to a ship, a BSO
 * or neither. It also snaps scale, alpha and tilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLClonedScreen : PLUIScreen
{
    private void Start()
    {
        this.m_IsClonedScreen = true;
        AllClonedScreens.Add(this);
        // Starts with no texture; Update passes MyTargetScreen to UpdateScreenMaterial each frame
        // once a target exists.
        this.MyRenderer.material.mainTexture = null;
        if (base.GetComponent<Collider>() != null)
        {
            base.GetComponent<Collider>().isTrigger = false;
        }
    }

    public override int GetTargetScreenID()
    {
        if (this.MyTargetScreen == null)
        {
            return base.GetTargetScreenID();
        }
        return this.MyTargetScreen.ScreenID;
    }

    public override bool SuitableForClass(int inClassID)
    {
        // A clone without a target is never suitable for any class; otherwise the target decides.
        if (this.MyTargetScreen == null)
        {
            return false;
        }
        return this.MyTargetScreen.SuitableForClass(inClassID);
    }

    public override void OptimizeForBot(PLBot inBot)
    {
        if (this.MyTargetScreen != null)
        {
            this.MyTargetScreen.OptimizeForBot(inBot);
        }
    }

    private void Update()
    {
        this.UpdateScreenVisibility(this.GetTargetScreenID());
        this.UpdateGlitch();
        // The room area is searched only while unset, so once found it is kept. Among areas
        // containing this screen, the one whose closest AABB is nearest by squared distance wins.
        // If none contains it, MyRoomArea stays null and the search repeats next frame.
        if (this.MyScreenHubBase != null && this.MyScreenHubBase.OptionalShipInfo != null && this.MyRoomArea == null)
        {
            PLRoomArea plroomArea = null;
            float num = float.MaxValue;
            foreach (PLRoomArea plroomArea2 in this.MyScreenHubBase.OptionalShipInfo.AllRoomAreas)
            {
                if (plroomArea2.Contains(this._transform.position))
                {
                    float sqrMagnitude = (plroomArea2.GetClosestAABB(this._transform.position).transform.position - base.transform.position).sqrMagnitude;
                    if (sqrMagnitude < num)
                    {
                        plroomArea = plroomArea2;
                        num = sqrMagnitude;
                    }
                }
            }
            this.MyRoomArea = plroomArea;
        }
        if (this.MyTargetScreen != null)
        {
            this.UpdateScreenMaterial(this.MyTargetScreen);
            // Limited to one step per 0.25 s, and it stops once PlayerControlAlpha is 1. A local
            // pawn within 2 units (squared distance under 4) adds 0.025, clamped to 0..1. Going
            // from 0 to full takes 40 steps, about 10 seconds near the screen.
            // LocalPlayerControlAlphaDelta grows by the same step unclamped.
            if (Time.time - this.LastLocalCaptureTime > 0.25f && PLNetworkManager.Instance.MyLocalPawn != null && this.MyTargetScreen.PlayerControlAlpha != 1f)
            {
                float sqrMagnitude2 = (base.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position).sqrMagnitude;
                if (sqrMagnitude2 < 4f)
                {
                    this.MyTargetScreen.PlayerControlAlpha += 0.025f;
                    this.MyTargetScreen.LocalPlayerControlAlphaDelta += 0.025f;
                    this.MyTargetScreen.PlayerControlAlpha = Mathf.Clamp01(this.MyTargetScreen.PlayerControlAlpha);
                    this.MyTargetScreen.MarkAsRecentlyChangedLocally();
                    this.LastLocalCaptureTime = Time.time;
                }
            }
            // With no hub, the renderer's enabled state is left as it is.
            if (this.MyScreenHubBase != null)
            {
                if (this.MyScreenHubBase.OptionalShipInfo != null)
                {
                    // Shown when nobody is viewed and this is the player ship, or when the viewed
                    // player is not on a planet. Even then it is hidden while switchboard status 0
                    // or 1 is off, but only if RenderingCanBeDisabled. Otherwise it follows the
                    // room area's visibility, or shows when no area was found.
                    if ((PLNetworkManager.Instance.ViewedPawn == null && this.MyScreenHubBase.OptionalShipInfo.GetIsPlayerShip()) || (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && !PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet))
                    {
                        if (this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard != null && (!this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(0) || !this.MyScreenHubBase.OptionalShipInfo.StartupSwitchBoard.GetLateStatus(1)) && this.RenderingCanBeDisabled)
                        {
                            this.MyRenderer.enabled = false;
                        }
                        else
                        {
                            this.MyRenderer.enabled = (this.MyRoomArea == null || this.MyRoomArea.IsVisible());
                        }
                    }
                    else
                    {
                        this.MyRenderer.enabled = false;
                    }
                }
                else if (this.MyScreenHubBase.OptionalBSO != null)
                {
                    // A BSO hub is shown only to a viewed player whose current TLI is the BSO's
                    // own.
                    if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && this.MyScreenHubBase.OptionalBSO.MyTLI == PLNetworkManager.Instance.ViewedPawn.GetPlayer().MyCurrentTLI)
                    {
                        this.MyRenderer.enabled = true;
                    }
                    else
                    {
                        this.MyRenderer.enabled = false;
                    }
                }
                else if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet)
                {
                    this.MyRenderer.enabled = true;
                }
                else
                {
                    this.MyRenderer.enabled = false;
                }
            }
            // No easing: idle is 95% of OriginalScale at 0.9 alpha, and capturing is full size and
            // opacity. For OriginalScale 2 that gives 1.9 versus 2.
            if (this.IsCapturingMouse)
            {
                this.TargetScale = 1f;
                this.TargetAlpha = 1f;
            }
            else
            {
                this.TargetScale = 0.95f;
                this.TargetAlpha = 0.9f;
            }
            this.Scale = this.TargetScale * this.OriginalScale;
            this.Alpha = this.TargetAlpha;
            this._transform.localScale = new Vector3(this.Scale, this.Scale, this.Scale);
            if (!this.LockScreenTilt)
            {
                // Only the X angle is replaced, from the ScreenTilt option; Y and Z are kept.
                Vector3 eulerAngles = this._transform.localRotation.eulerAngles;
                eulerAngles = new Vector3(PLGlobal.ScreenTiltAlphaToValue(PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("ScreenTilt")), eulerAngles.y, eulerAngles.z);
                if (this.transform != null)
                {
                    this.transform.localRotation = Quaternion.Euler(eulerAngles);
                }
            }
            if (this.MyScreenHubBase != null && this.MyScreenHubBase.HorizontalMouseLine != null && !this.MyScreenHubBase.HorizontalMouseLine.gameObject.activeSelf)
            {
                this.MyScreenHubBase.HorizontalMouseLine.gameObject.SetActive(true);
            }
            if (this.MyScreenHubBase != null && this.MyScreenHubBase.VerticalMouseLine != null && !this.MyScreenHubBase.VerticalMouseLine.gameObject.activeSelf)
            {
                this.MyScreenHubBase.VerticalMouseLine.gameObject.SetActive(true);
            }
            // Integer Random.Range excludes 100, so about once in 100 frames each stylized sprite
            // whose atlas differs gets the hub's theme atlas.
            if (this.MyScreenHubBase != null && UnityEngine.Random.Range(0, 100) == 0)
            {
                foreach (UISprite uisprite in this.AllStylizedElements)
                {
                    if (uisprite.atlas != this.MyScreenHubBase.ScreenThemeAtlas)
                    {
                        uisprite.atlas = this.MyScreenHubBase.ScreenThemeAtlas;
                    }
                }
            }
            if (this.IsCapturingMouse)
            {
                this.MyTargetScreen.DoInput(this.MouseLoc, this.IsCapturingMouse, this.MyTargetScreen);
            }
        }
    }

    public PLUIScreen MyTargetScreen;

    /// <summary>
    /// Shared by every clone; each instance adds itself in Start.
    /// </summary>
    public static List<PLClonedScreen> AllClonedScreens = new List<PLClonedScreen>();

}
