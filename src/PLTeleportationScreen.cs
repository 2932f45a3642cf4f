/*
 * Lists teleporter locations and their unlocked targets as pages of rows on a ship screen and
 * teleports the local player to a chosen target. Update refreshes the draw objects through
 * UpdateDetectedObjectList and lays them out on 512-unit-wide pages. It also scrolls a clipping
 * panel toward the page chosen with the arrows and updates the page dots. DoInput handles hover
 * colours, arrow clicks and Select clicks directly. A Select click queues a PLLoadRequest whose
 * callback, LoadingScreenExecute, sends the teleport RPC and moves the local pawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PLTeleportationScreen : PLUIScreen
{
    private UISprite TeleportPanel;
    private UIWidget MainScreenRootPanel;
    private UIPanel ClippingPanel;
    private UITexture Left;
    private UITexture Right;
    /// <summary>
    /// Three page dots, with outline and fill drawn at the same spots; Update shows only as many as
    /// there are pages.
    /// </summary>
    private UITexture[] CircleFill;
    private UITexture[] CircleOutline;
    /// <summary>
    /// One draw object per shown location, each holding its target draw objects; kept across frames
    /// and pruned in UpdateDetectedObjectList.
    /// </summary>
    private List<PLTeleporterLocationDrawObject> AllTLIDrawObjects = new List<PLTeleporterLocationDrawObject>();
    /// <summary>
    /// Locations from the last refresh, used by layout and by the teleport callback. Unchanged
    /// between refreshes; null when no source is available, which makes the layout pass remove
    /// every row.
    /// </summary>
    private List<PLTeleportationLocationInstance> AllTLIs;

    /// <summary>
    /// Current horizontal scroll in UI units; it eases toward clippingPanelOffsetXTarget, which
    /// each arrow click moves by 512.
    /// </summary>
    private float clippingPanelOffsetX;
    private float clippingPanelOffsetXTarget;
    /// <summary>
    /// x of the last page from the latest layout: 0 for one page, plus 512 per extra page.
    /// </summary>
    private float maxX;
    /// <summary>
    /// Distance label formats for kilometres and metres.
    /// </summary>
    private PLCachedFormatString<float> cDist_KM = new PLCachedFormatString<float>("{0:0.0} km", float.MinValue);
    private PLCachedFormatString<int> cDist_M = new PLCachedFormatString<int>("{0} m", int.MinValue);

    protected override void Start()
    {
        base.Start();
        ScreenID = 9;
    }
	
    protected override void SetupUI()
    {
        base.SetupUI();
        TeleportPanel = CreatePanel("Телепорт", Vector3.zero, new Vector2(512f, 512f), UI_White, null, UIWidget.Pivot.TopLeft);
        MainScreenRootPanel = CreateBlankPanel("MainScreenRootPanel", new Vector3(256f, -256f), new Vector2(512f, 512f), TeleportPanel.transform, UIWidget.Pivot.TopLeft);
        // Created without a parent, 494×485 at (9, 50). Every location and target row is parented
        // to it, and Update slides it to scroll between pages.
        ClippingPanel = CreateClippingPanel("ClippingPanel", new Vector3(9f, 50f, 0f), new Vector2(494f, 485f), null, UIWidget.Pivot.TopLeft);
        Left = CreateTexture(PLGlobal.Instance.ScreenLeftArrow, new Vector3(-220f, 210f), new Vector2(32f, 32f), Color.white, MainScreenRootPanel.transform, UIWidget.Pivot.TopLeft);
        Right = CreateTexture(PLGlobal.Instance.ScreenRightArrow, new Vector3(188f, 210f), new Vector2(32f, 32f), Color.white, MainScreenRootPanel.transform, UIWidget.Pivot.TopLeft);
        // Dots start at x −60, 0 and 60; Update re-centres them for the actual page count.
        CircleOutline = new UITexture[3];
        CircleOutline[0] = CreateTexture(PLGlobal.Instance.ScreenSmallCircle_Outline, new Vector3(-60f, 210f), new Vector2(32f, 32f), Color.white, MainScreenRootPanel.transform, UIWidget.Pivot.TopLeft);
        CircleOutline[1] = CreateTexture(PLGlobal.Instance.ScreenSmallCircle_Outline, new Vector3(0f, 210f), new Vector2(32f, 32f), Color.white, MainScreenRootPanel.transform, UIWidget.Pivot.TopLeft);
        CircleOutline[2] = CreateTexture(PLGlobal.Instance.ScreenSmallCircle_Outline, new Vector3(60f, 210f), new Vector2(32f, 32f), Color.white, MainScreenRootPanel.transform, UIWidget.Pivot.TopLeft);
        CircleFill = new UITexture[3];
        CircleFill[0] = CreateTexture(PLGlobal.Instance.ScreenSmallCircle_Fill, new Vector3(-60f, 210f), new Vector2(32f, 32f), Color.white, MainScreenRootPanel.transform, UIWidget.Pivot.TopLeft);
        CircleFill[1] = CreateTexture(PLGlobal.Instance.ScreenSmallCircle_Fill, new Vector3(0f, 210f), new Vector2(32f, 32f), Color.white, MainScreenRootPanel.transform, UIWidget.Pivot.TopLeft);
        CircleFill[2] = CreateTexture(PLGlobal.Instance.ScreenSmallCircle_Fill, new Vector3(60f, 210f), new Vector2(32f, 32f), Color.white, MainScreenRootPanel.transform, UIWidget.Pivot.TopLeft);
    }

    public void LoadingScreenExecute(int data0, int data1)
    {
        // Loader callback for a Select click: data0 is the location's SubHubID and data1 the value
        // from GetTTIIDOfTTI, used below as an index into that location's AllTTIs. The RPC goes to
        // all clients through the local player's photon view. The local pawn is moved 0.2 units
        // above the target and its CurrentInterior set only if AllTLIs holds a matching location
        // with that many targets.
        PLNetworkManager.Instance.MyLocalPawn.MyPlayer.photonView.RPC("NetworkTeleportToSubHub", PhotonTargets.All, new object[]
        {
            data0,
            data1
        });
        PLTeleportationTargetInstance plteleportationTargetInstance = null;
        foreach (PLTeleportationLocationInstance plteleportationLocationInstance in this.AllTLIs)
        {
            if (plteleportationLocationInstance != null && plteleportationLocationInstance.SubHubID == data0 && plteleportationLocationInstance.AllTTIs.Length > data1)
            {
                plteleportationTargetInstance = plteleportationLocationInstance.AllTTIs[data1];
                break;
            }
        }
        if (plteleportationTargetInstance != null)
        {
            PLNetworkManager.Instance.MyLocalPawn.transform.position = plteleportationTargetInstance.transform.position + Vector3.up * 0.2f;
            PLNetworkManager.Instance.LocalPlayer.CurrentInterior = plteleportationTargetInstance.MyInterior;
        }
    }

    public override void DoInput(Vector2 inMouseLoc, bool inCapturingMouse, PLUIScreen targetScreen)
    {
        // inMouseLoc is a 0–1 fraction of the screen, scaled to 512×512 pixels before conversion
        // to UI space.
        Vector2 vector = this.screenPointToUI(new Vector3(inMouseLoc.x * 512f, inMouseLoc.y * 512f, 0f));
        base.DoInput(inMouseLoc, inCapturingMouse, targetScreen);
        // The key is set in the layout pass to each location's list position (0, 1, 2, …), so this
        // orders rows by that position rather than by a distance.
        this.AllTLIDrawObjects.Sort((PLTeleporterLocationDrawObject p1, PLTeleporterLocationDrawObject p2) => p1.TotalDistOfAllTTIs_ForSorting.CompareTo(p2.TotalDistOfAllTTIs_ForSorting));
        Rect uirectOfWidget = this.GetUIRectOfWidget(this.Left);
        // Clearing mouseUpFrame consumes the click so no later element in this pass reacts. Update
        // caps the target at maxX and keeps the actual scroll between the first and last page.
        if (inCapturingMouse && PLUIScreen.PointWithinUIRect(vector, uirectOfWidget) && base.mouseUpFrame)
        {
            this.clippingPanelOffsetXTarget -= 512f;
            base.mouseUpFrame = false;
        }
        Rect uirectOfWidget2 = this.GetUIRectOfWidget(this.Right);
        if (inCapturingMouse && PLUIScreen.PointWithinUIRect(vector, uirectOfWidget2) && base.mouseUpFrame)
        {
            this.clippingPanelOffsetXTarget += 512f;
            base.mouseUpFrame = false;
        }
        // Hovering a Select button turns it white; otherwise it stays dark grey. A click teleports
        // only when the location has no ship, its ship has no active quantum shield, or it is a
        // player ship; a blocked click is not consumed.
        for (int i = 0; i < this.AllTLIDrawObjects.Count; i++)
        {
            PLTeleporterLocationDrawObject pLTeleporterLocationDrawObject = this.AllTLIDrawObjects[i];
            if (pLTeleporterLocationDrawObject != null && pLTeleporterLocationDrawObject.MyTLI != null)
            {
                for (int j = 0; j < pLTeleporterLocationDrawObject.AllChildTargets.Count; j++)
                {
                    PLTeleporterTargetDrawObject pLTeleporterTargetDrawObject = pLTeleporterLocationDrawObject.AllChildTargets[j];
                    Rect uirectOfWidget3 = this.GetUIRectOfWidget(pLTeleporterTargetDrawObject.SelectButton);
                    if (inCapturingMouse && PLUIScreen.PointWithinUIRect(vector, uirectOfWidget3))
                    {
                        pLTeleporterTargetDrawObject.SelectButton.color = base.UI_White;
                        if (base.mouseUpFrame && (pLTeleporterLocationDrawObject.MyTLI.MyShipInfo == null || !pLTeleporterLocationDrawObject.MyTLI.MyShipInfo.IsQuantumShieldActive || pLTeleporterLocationDrawObject.MyTLI.MyShipInfo.GetIsPlayerShip()))
                        {
                            base.mouseUpFrame = false;
                            int tTIIDOfTTI = pLTeleporterLocationDrawObject.MyTLI.GetTTIIDOfTTI(pLTeleporterTargetDrawObject.MyTTI);
                            // -1 is treated as no valid target, and a local pawn must exist
                            // because LoadingScreenExecute moves it.
                            if (tTIIDOfTTI != -1 && PLNetworkManager.Instance.MyLocalPawn != null)
                            {
                                this.PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_click");
                                PLLoader.Instance.LoadThis(new PLLoadRequest(new CustomRequestExecuteFuntion(this.LoadingScreenExecute), pLTeleporterLocationDrawObject.MyTLI.SubHubID, tTIIDOfTTI));
                            }
                        }
                    }
                    else
                    {
                        pLTeleporterTargetDrawObject.SelectButton.color = base.UI_DarkGrey;
                    }
                }
            }
        }
    }

	protected override bool ShouldProcessButton(UIWidget inButton)
	{
		// Returns false for every widget; this screen's clicks and hover colours are handled in
		// DoInput instead.
		return false;
	}

	public override bool UIIsSetup()
	{
		// TeleportPanel is created first in SetupUI, so its presence marks the UI as built.
		return base.UIIsSetup() && TeleportPanel != null;
	}

	public override void Update()
	{
		base.Update();
		if (!this.UIIsSetup())
		{
			return;
		}
		base.UpdatePanelToTargetRootPanelColor(this.TeleportPanel);
        UpdateDetectedObjectList();
        // Page count from the last layout: maxX 0 gives 1 page, 1024 gives 3.
        int num = Mathf.RoundToInt(this.maxX / 512f) + 1;
        this.clippingPanelOffsetXTarget = Mathf.Min(this.clippingPanelOffsetXTarget, maxX);
        // Closes about deltaTime × 8 of the remaining gap per frame, e.g. 0.133 at 60 fps, then
        // keeps the scroll between page 0 and the last page.
        this.clippingPanelOffsetX = Mathf.Lerp(this.clippingPanelOffsetX, this.clippingPanelOffsetXTarget, Mathf.Clamp01(Time.deltaTime * 8f));
        this.clippingPanelOffsetX = Mathf.Clamp(this.clippingPanelOffsetX, 0f, (num - 1) * 512f);
        // Moving the panel left by the offset while shifting its clipOffset right by the same
        // amount keeps the visible window fixed on screen as the contents slide.
        this.ClippingPanel.transform.localPosition = new Vector2(-this.clippingPanelOffsetX, -20f);
        this.ClippingPanel.clipOffset = new Vector2(this.clippingPanelOffsetX, 0f);
        // Current page is the offset rounded to whole pages; e.g. 700 gives page 1.
        int num2 = Mathf.RoundToInt(this.clippingPanelOffsetX / 512f);
        // Only the current page's fill fades in. Dots beyond the page count are hidden, and a
        // single page hides every dot.
        for (int i = 0; i < 3; i++)
        {
            if (i == num2)
            {
                this.CircleFill[i].alpha = Mathf.Lerp(this.CircleFill[i].alpha, 1f, Mathf.Clamp01(Time.deltaTime * 8f));
            }
            else
            {
                this.CircleFill[i].alpha = Mathf.Lerp(this.CircleFill[i].alpha, 0f, Mathf.Clamp01(Time.deltaTime * 8f));
            }
            if (i >= num)
            {
                this.CircleFill[i].alpha = 0f;
                this.CircleOutline[i].alpha = 0f;
            }
            else
            {
                this.CircleOutline[i].alpha = 1f;
            }
            if (num == 1)
            {
                this.CircleFill[i].alpha = 0f;
                this.CircleOutline[i].alpha = 0f;
            }
        }
        for (int j = 0; j < num && j < this.CircleFill.Length; j++)
        {
            // Centres the dots using integer half the page count: 3 pages give x −60, 0, 60; 2
            // pages give −60, 0.
            float num3 = 60f * (float)(-(float)(num / 2) + j);
            this.CircleFill[j].transform.localPosition = new Vector3(num3, 210f);
            this.CircleOutline[j].transform.localPosition = new Vector3(num3, 210f);
        }
        // Arrows hide at the ends: Right shows only before the last page, Left only after the
        // first.
        if (num2 < num - 1)
        {
           this.Right.alpha = 1f;
        }
        else
        {
            this.Right.alpha = 0f;
        }
        if (num2 > 0)
        {
           this.Left.alpha = 1f;
        }
        else
        {
           this.Left.alpha = 0f;
        }
        this.PlayerControlAlpha = 1f;
        this.m_AutoPlayerCaptureScreen = true;
    }

    public bool DoesTLIHaveDrawObject(PLTeleportationLocationInstance inTLI)
    {
        // Compares by reference so each location gets a single draw object.
        for (int i = 0; i < AllTLIDrawObjects.Count; i++)
        {
            PLTeleporterLocationDrawObject pLTeleporterLocationDrawObject = AllTLIDrawObjects[i];
            if (pLTeleporterLocationDrawObject != null && pLTeleporterLocationDrawObject.MyTLI == inTLI)
            {
                return true;
            }
        }
        return false;
    }

    public bool DoesTLIDrawObjectHaveTTIDrawObject(PLTeleporterLocationDrawObject inTLIDrawObject, PLTeleportationTargetInstance inTTI)
    {
        // Same reference check for targets within one location draw object; a null draw object
        // yields false.
        if (inTLIDrawObject != null)
        {
            for (int i = 0; i < inTLIDrawObject.AllChildTargets.Count; i++)
            {
                PLTeleporterTargetDrawObject pLTeleporterTargetDrawObject = inTLIDrawObject.AllChildTargets[i];
                if (pLTeleporterTargetDrawObject != null && pLTeleporterTargetDrawObject.MyTTI == inTTI)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void UpdateDetectedObjectList()
    {
        // AllTLIs is refreshed and missing draw objects created every call while this screen's
        // ship is in warp. Otherwise this happens on a 1-in-30 random roll, since the int overload
        // of Random.Range excludes 30. An encounter from GetCPEI is also required. The layout and
        // pruning after this block run on every call.
        if (MyScreenHubBase != null && PLEncounterManager.Instance.GetCPEI() != null && (MyScreenHubBase.OptionalShipInfo != null && MyScreenHubBase.OptionalShipInfo.InWarp || UnityEngine.Random.Range(0, 30) == 0))
        {
            // The source is the screen ship's teleporter locations. Without ship info but with an
            // OptionalTLI, only the player ship's location is listed; otherwise the list stays
            // null.
            AllTLIs = null;
            if (MyScreenHubBase.OptionalShipInfo != null)
            {
                AllTLIs = MyScreenHubBase.OptionalShipInfo.GetAllTeleporterLocationInstances();
            }
            else if (MyScreenHubBase.OptionalTLI != null && PLEncounterManager.Instance.PlayerShip != null)
            {
                AllTLIs = new List<PLTeleportationLocationInstance>();
                AllTLIs.Add(PLEncounterManager.Instance.PlayerShip.MyTLI);
            }
            if (AllTLIs != null)
            {
                for (int i = 0; i < AllTLIs.Count; i++)
                {
                    PLTeleportationLocationInstance pLTeleportationLocationInstance = AllTLIs[i];
                    if (pLTeleportationLocationInstance != null && !DoesTLIHaveDrawObject(pLTeleportationLocationInstance))
                    {
                        // A location gets a row when it has no ship, is a player ship not in warp,
                        // this screen has no ship, or this screen's ship is out of warp and
                        // detects the other ship through its sensor object.
                        if (pLTeleportationLocationInstance.MyShipInfo == null || (pLTeleportationLocationInstance.MyShipInfo.GetIsPlayerShip() && !pLTeleportationLocationInstance.MyShipInfo.InWarp || (MyScreenHubBase.OptionalShipInfo == null || !MyScreenHubBase.OptionalShipInfo.InWarp && pLTeleportationLocationInstance.MyShipInfo.MySensorObjectShip.IsDetectedBy(MyScreenHubBase.OptionalShipInfo))))
                        {
                            PLTeleporterLocationDrawObject pLTeleporterLocationDrawObject = new PLTeleporterLocationDrawObject();
                            pLTeleporterLocationDrawObject.MyTLI = pLTeleportationLocationInstance;
                            pLTeleporterLocationDrawObject.RootPanel = CreateBlankPanel("RootPanel_TeleporationLocation", Vector3.zero, new Vector2(512f, 512f), ClippingPanel.transform, UIWidget.Pivot.Center);
                            pLTeleporterLocationDrawObject.BGSprite = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "small_button", new Vector3(-220f, 25f), new Vector2(440f, 50f), base.UI_White, pLTeleporterLocationDrawObject.RootPanel.transform, UIWidget.Pivot.TopLeft);
                            AllStylizedElements.Add(pLTeleporterLocationDrawObject.BGSprite);
                            pLTeleporterLocationDrawObject.NameLabel = CreateLabel("---", new Vector3(-200f, 2f), 16, base.UI_White, pLTeleporterLocationDrawObject.RootPanel.transform, UIWidget.Pivot.Left);
                            pLTeleporterLocationDrawObject.TypeLabel = CreateLabel("---", new Vector3(200f, 0f), 13, base.UI_White, pLTeleporterLocationDrawObject.RootPanel.transform, UIWidget.Pivot.Right);
                            AllTLIDrawObjects.Add(pLTeleporterLocationDrawObject);
                        }
                    }
                }
            }
            // Targets are added only if unlocked and only while this screen's ship is not in warp.
            // Each target's root panel is also a direct child of ClippingPanel and is placed
            // separately from its location row.
            for (int j = 0; j < AllTLIDrawObjects.Count; j++)
            {
                PLTeleporterLocationDrawObject pLTeleporterLocationDrawObject2 = AllTLIDrawObjects[j];
                if (pLTeleporterLocationDrawObject2.MyTLI != null)
                {
                    for (int k = 0; k < pLTeleporterLocationDrawObject2.MyTLI.AllTTIs.Length; k++)
                    {
                        PLTeleportationTargetInstance pLTeleportationTargetInstance = pLTeleporterLocationDrawObject2.MyTLI.AllTTIs[k];
                        if (pLTeleportationTargetInstance != null && !DoesTLIDrawObjectHaveTTIDrawObject(pLTeleporterLocationDrawObject2, pLTeleportationTargetInstance) && pLTeleportationTargetInstance.Unlocked && (MyScreenHubBase.OptionalShipInfo == null || !MyScreenHubBase.OptionalShipInfo.InWarp))
                        {
                            PLTeleporterTargetDrawObject pLTeleporterTargetDrawObject = new PLTeleporterTargetDrawObject();
                            pLTeleporterTargetDrawObject.MyTTI = pLTeleportationTargetInstance;
                            pLTeleporterTargetDrawObject.LocationDrawObject = pLTeleporterLocationDrawObject2;
                            pLTeleporterTargetDrawObject.RootPanel = CreateBlankPanel("RootPanel_TeleporationTarget", Vector3.zero, new Vector2(512f, 512f), ClippingPanel.transform, UIWidget.Pivot.Center);
                            pLTeleporterTargetDrawObject.BGSprite = CreateSprite(MyScreenHubBase.ScreenThemeAtlas, "small_button", new Vector3(-180f, 25f), new Vector2(400f, 80f), UI_DarkGrey, pLTeleporterTargetDrawObject.RootPanel.transform, UIWidget.Pivot.TopLeft);
                            AllStylizedElements.Add(pLTeleporterTargetDrawObject.BGSprite);
                            pLTeleporterTargetDrawObject.NameLabel = CreateLabel("---", new Vector3(-160f, 0f), 15, UI_White, pLTeleporterTargetDrawObject.RootPanel.transform, UIWidget.Pivot.Left);
                            pLTeleporterTargetDrawObject.DistLabel = CreateLabel("---", new Vector3(-160f, -20f), 13, UI_White, pLTeleporterTargetDrawObject.RootPanel.transform, UIWidget.Pivot.Left);
                            pLTeleporterTargetDrawObject.SelectButton = CreateButtonEditable("Target_Select_Btn", "Select", new Vector3(45f, 15), new Vector2(160f, 60f), UI_White, out pLTeleporterTargetDrawObject.SelectButtonLabel, pLTeleporterTargetDrawObject.RootPanel.transform, UIWidget.Pivot.TopLeft);
                            pLTeleporterLocationDrawObject2.AllChildTargets.Add(pLTeleporterTargetDrawObject);
                        }
                    }
                }
            }
        }
        // Layout pass: num is a vertical cursor starting at −100, num2 the current page's x and
        // num3 the location's list position. Rows whose location is missing or no longer in
        // AllTLIs, and targets that are invalid or locked, are collected and removed after the
        // loop, so the lists are not changed while being iterated.
        List<PLTeleporterLocationDrawObject> list = new List<PLTeleporterLocationDrawObject>();
        List<PLTeleporterTargetDrawObject> list2 = new List<PLTeleporterTargetDrawObject>();
        float num = -100f;
        float num2 = 0f;
        int num3 = 0;
        for (int l = 0; l < AllTLIDrawObjects.Count; l++)
        {
            PLTeleporterLocationDrawObject pLTeleporterLocationDrawObject3 = AllTLIDrawObjects[l];
            if (pLTeleporterLocationDrawObject3 != null && pLTeleporterLocationDrawObject3.MyTLI != null && pLTeleporterLocationDrawObject3.RootPanel != null && this.AllTLIs != null && this.AllTLIs.Contains(pLTeleporterLocationDrawObject3.MyTLI))
            {
                // A page break is checked only before a location row, so a location's targets can
                // run past 100. From −100: a row at y 160 leaves the cursor at −45; a target at y
                // 105 moves it to 45, and the 15 gap to 60. The next row at y 0 makes it 115; its
                // target at y −55 makes it 205, plus 15 gives 220, so the following row starts at
                // x 512.
                if (num >= 100f)
                {
                    num = -100f;
                    num2 += 512f;
                }
                pLTeleporterLocationDrawObject3.RootPanel.transform.localPosition = new Vector3(num2, 60f - num);
                num += 55f;
                // Ship rows show the formatted ship name and the type SHIP; rows without a ship,
                // or whose ship name is empty, show the location name.
                if (pLTeleporterLocationDrawObject3.MyTLI.MyShipInfo == null || pLTeleporterLocationDrawObject3.MyTLI.MyShipInfo.ShipName == string.Empty)
                {
                    PLGlobal.SafeLabelSetText(pLTeleporterLocationDrawObject3.NameLabel, pLTeleporterLocationDrawObject3.MyTLI.TeleporterLocationName);
                }
                if (pLTeleporterLocationDrawObject3.MyTLI.MyShipInfo != null)
                {
                    if (pLTeleporterLocationDrawObject3.MyTLI.MyShipInfo.ShipName != string.Empty)
                    {
                        PLGlobal.SafeLabelSetText(pLTeleporterLocationDrawObject3.NameLabel, PLReadableStringManager.Instance.GetFormattedResultFromInputString(pLTeleporterLocationDrawObject3.MyTLI.MyShipInfo.ShipName));
                    }
                    PLGlobal.SafeLabelSetText(pLTeleporterLocationDrawObject3.TypeLabel, "SHIP");
                }
                else
                {
                    PLGlobal.SafeLabelSetText(pLTeleporterLocationDrawObject3.TypeLabel, string.Empty);
                }
                float num4 = 0f;
                for (int m = 0; m < pLTeleporterLocationDrawObject3.AllChildTargets.Count; m++)
                {
                    PLTeleporterTargetDrawObject pLTeleporterTargetDrawObject2 = pLTeleporterLocationDrawObject3.AllChildTargets[m];
                    if (pLTeleporterTargetDrawObject2 != null && pLTeleporterTargetDrawObject2.MyTTI != null && pLTeleporterTargetDrawObject2.RootPanel != null && pLTeleporterTargetDrawObject2.MyTTI.Unlocked)
                    {
                        pLTeleporterTargetDrawObject2.RootPanel.transform.localPosition = new Vector3(num2, 60f - num);
                        PLGlobal.SafeLabelSetText(pLTeleporterTargetDrawObject2.NameLabel, pLTeleporterTargetDrawObject2.MyTTI.TeleporterTargetName);
                        if (pLTeleporterLocationDrawObject3.MyTLI.MyShipInfo != null && MyScreenHubBase.OptionalShipInfo != null)
                        {
                            // Distance runs from this screen ship's exterior to the other ship's
                            // sensor position and is shown at 5× world units. Above 2000 units it
                            // appears in kilometres, e.g. 3000 gives 15.0 km; otherwise in whole
                            // metres, e.g. 150 gives 750 m.
                            Vector3 b = pLTeleporterLocationDrawObject3.MyTLI.MyShipInfo.GetCurrentSensorPosition();
                            float num5 = (MyScreenHubBase.OptionalShipInfo.Exterior.transform.position - b).magnitude;
                            num4 += num5;
                            if (num5 > 2000f)
                            {
                                PLGlobal.SafeLabelSetText(pLTeleporterTargetDrawObject2.DistLabel, cDist_KM.ToString(num5 * 0.001f * 5f));
                            }
                            else
                            {
                                PLGlobal.SafeLabelSetText(pLTeleporterTargetDrawObject2.DistLabel, cDist_M.ToString(Mathf.RoundToInt(num5 * 5f)));
                            }
                            // The quantum shield shows BLOCKED only for ships that are neither
                            // this screen's ship nor a player ship; the label uses NGUI colour
                            // markup.
                            if (pLTeleporterLocationDrawObject3.MyTLI.MyShipInfo.IsQuantumShieldActive && pLTeleporterLocationDrawObject3.MyTLI.MyShipInfo != MyScreenHubBase.OptionalShipInfo && !pLTeleporterLocationDrawObject3.MyTLI.MyShipInfo.GetIsPlayerShip())
                            {
                                PLGlobal.SafeLabelSetText(pLTeleporterTargetDrawObject2.SelectButtonLabel, "[FF0000]BLOCKED[-]");
                            }
                            else
                            {
                                PLGlobal.SafeLabelSetText(pLTeleporterTargetDrawObject2.SelectButtonLabel, "Select");
                            }
                        }
                        else
                        {
                            num4 += num;
                            PLGlobal.SafeLabelSetText(pLTeleporterTargetDrawObject2.DistLabel, string.Empty);
                        }
                        // Each kept target takes 90 units of height; each location row takes 55,
                        // plus a 15 gap after its targets.
                        num += 90f;
                    }
                    else
                    {
                        list2.Add(pLTeleporterTargetDrawObject2);
                    }
                }
                // Sort key read by DoInput: this object's position in the list.
                pLTeleporterLocationDrawObject3.TotalDistOfAllTTIs_ForSorting = num3 * 1f;
                num += 15f;
            }
            else
            {
                list.Add(pLTeleporterLocationDrawObject3);
            }
            num3++;
        }
        // Last page's x, read by Update for the page count and the scroll limit.
        this.maxX = num2;
        // Each removed target is taken out of the first location list that contains it, and its
        // panel is destroyed.
        foreach (PLTeleporterTargetDrawObject pLTeleporterTargetDrawObject3 in list2)
        {
            if (pLTeleporterTargetDrawObject3 != null)
            {
                foreach (PLTeleporterLocationDrawObject pLTeleporterLocationDrawObject4 in AllTLIDrawObjects)
                {
                    if (pLTeleporterLocationDrawObject4.AllChildTargets.Contains(pLTeleporterTargetDrawObject3))
                    {
                        pLTeleporterLocationDrawObject4.AllChildTargets.Remove(pLTeleporterTargetDrawObject3);
                        break;
                    }
                }
                if (pLTeleporterTargetDrawObject3.RootPanel != null)
                {
                    UnityEngine.Object.Destroy(pLTeleporterTargetDrawObject3.RootPanel.gameObject);
                }
            }
        }
        // A removed location destroys its targets' panels and its own, then leaves
        // AllTLIDrawObjects.
        foreach (PLTeleporterLocationDrawObject pLTeleporterLocationDrawObject5 in list)
        {
            if (pLTeleporterLocationDrawObject5 != null)
            {
                foreach (PLTeleporterTargetDrawObject pLTeleporterTargetDrawObject4 in pLTeleporterLocationDrawObject5.AllChildTargets)
                {
                    if (pLTeleporterTargetDrawObject4 != null && pLTeleporterTargetDrawObject4.RootPanel != null)
                    {
                        UnityEngine.Object.Destroy(pLTeleporterTargetDrawObject4.RootPanel.gameObject);
                    }
                }
                if (pLTeleporterLocationDrawObject5.RootPanel != null)
                {
                    UnityEngine.Object.Destroy(pLTeleporterLocationDrawObject5.RootPanel.gameObject);
                }
                this.AllTLIDrawObjects.Remove(pLTeleporterLocationDrawObject5);
            }
        }
    }

    public override void OnButtonHover(UIWidget inButton)
	{
		// Plays the hover sound once per newly hovered widget, tracked in LastHoverButton.
		if (this.LastHoverButton != inButton)
		{
			this.LastHoverButton = inButton;
			PLMusic.PostEvent("play_ship_generic_internal_computer_ui_hover", base.gameObject);
		}
	}

	public override void OnButtonMouseAway(UIWidget inButton)
	{
		// Only leaving the tracked widget clears it and hides the mini tooltip.
		if (inButton == this.LastHoverButton)
		{
			this.LastHoverButton = null;
			PLInGameUI.HideTooltipMini();
        }
    }
}
