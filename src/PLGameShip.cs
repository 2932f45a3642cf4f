/*
 * Sets up and runs the ship scene. Start launches a coroutine that waits three seconds, has
 * SectorSpacePathNetwork create its nodes, waits for the end of a frame, and then calls Build,
 * which links neighbours and cuts out nodes that cannot be reached. Update then runs once per
 * frame. It turns the interior directional light so it matches the exterior light relative to the
 * viewed ship, keeps the exterior light behind the main camera, finishes a completed warp on the
 * master client, switches to the game-over camera, and updates all ships. A set of immediate-mode
 * GUI helpers draws ship status panels, bars and icons. These helpers read
 * PlayerShipActiveScanInProgress, which Update caches so the bars can show static noise during an
 * active scan.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLGameShip : PLGame
{
    public GUIStyle ShipNameStyle;

    public GUIStyle HealthBoxStyle;

    /// <summary>
    /// Sector-space path graph. Build prunes it, and OnDrawGizmos and Update's debug drawing read
    /// it.
    /// </summary>
    public PathNetwork SectorSpacePathNetwork;

    /// <summary>
    /// Light used inside the ship. Update copies its colour and intensity from
    /// DirectionalLight_Exterior and rotates it into the frame of the relevant ship.
    /// </summary>
    public Light DirectionalLight_Interior;

    public PLSensorObject[] ManualSensorObjects;

    private int LoadedHubID;

    /// <summary>
    /// Copied from the player ship in Update, and read by the bar-drawing helpers to swap their
    /// fill for static noise. If there is no player ship, it keeps its last value.
    /// </summary>
    private bool PlayerShipActiveScanInProgress;

    /// <summary>
    /// When true, Update draws debug lines along every edge between two reachable path nodes.
    /// </summary>
    public bool DrawSpaceNetwork;

    /// <summary>
    /// Looks up the spawner stored at index classID in shipInfo.Spawners. The 'as' cast gives null
    /// for an entry that is not a GameObject, and in that case null is returned instead of a
    /// transform.
    /// </summary>
    public override Transform GetSpawnTransformForClass(int classID, PLShipInfo shipInfo)
    {
        GameObject gameObject = shipInfo.Spawners[classID] as GameObject;
        if (gameObject != null)
        {
            return gameObject.transform;
        }
        return null;
    }

    /// <summary>
    /// Editor gizmo view of the path graph, coloured by neighbour count: more than 9 is green, 5 to
    /// 9 is yellow, 2 to 4 is grey, and 0 or 1 is black. For example, a node with 6 neighbours
    /// draws a yellow wire sphere of radius 2. The colour is reset to white after each node.
    /// </summary>
    private void OnDrawGizmos()
    {
        for (int i = 0; i < this.SectorSpacePathNetwork.AllStaticPathNodes.Count; i++)
        {
            PathNode pathNode = this.SectorSpacePathNetwork.AllStaticPathNodes[i];
            if (pathNode.Neighbors.Count > 9)
            {
                Gizmos.color = Color.green;
            }
            else if (pathNode.Neighbors.Count > 4)
            {
                Gizmos.color = Color.yellow;
            }
            else if (pathNode.Neighbors.Count > 1)
            {
                Gizmos.color = Color.grey;
            }
            else
            {
                Gizmos.color = Color.black;
            }
            Gizmos.DrawWireSphere(pathNode.Position, 2f);
            Gizmos.color = Color.white;
        }
    }

    /// <summary>
    /// Runs the base setup, then starts the delayed graph build, so the path network is not ready
    /// in the first seconds of the scene.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        base.StartCoroutine(this.ControlledStart());
        // The inherited star flare is switched off when the scene starts.
        if (this.SpaceStarFlare != null)
        {
            this.SpaceStarFlare.enabled = false;
        }
    }

    /// <summary>
    /// Builds the graph in order. After a three-second wait, CreateNodes fills AllStaticPathNodes.
    /// One end-of-frame wait follows, and only then does Build read those nodes, so swapping the
    /// steps would leave Build with an unfilled list.
    /// </summary>
    private IEnumerator ControlledStart()
    {
        yield return new WaitForSeconds(3f);
        this.SectorSpacePathNetwork.CreateNodes();
        yield return new WaitForEndOfFrame();
        this.Build();
        yield break;
    }

    /// <summary>
    /// Prunes the graph in three passes. It links neighbours, flags every node that has no path
    /// from the node nearest the world origin, and then strips the flagged nodes out of the
    /// neighbour lists.
    /// </summary>
    private void Build()
    {
        List<PathNode> allStaticPathNodes = this.SectorSpacePathNetwork.AllStaticPathNodes;
        for (int i = 0; i < allStaticPathNodes.Count; i++)
        {
            PathNode pathNode = allStaticPathNodes[i];
            // First pass: each node works out its static neighbours from the network.
            pathNode.BuildStaticNeighbors(this.SectorSpacePathNetwork);
        }
        // The node closest to Vector3.zero is the reference that decides which nodes count as
        // reachable.
        PathNode fromNode = this.SectorSpacePathNetwork.GetClosestNodeToPoint(Vector3.zero, float.MinValue, true);
        for (int j = 0; j < allStaticPathNodes.Count; j++)
        {
            PathNode pathNode2 = allStaticPathNodes[j];
            // The reference node is skipped, so its own HasSetupNeighbors flag stays as it was.
            if (fromNode != pathNode2)
            {
                List<PathNode> pathToNode = this.SectorSpacePathNetwork.GetPathToNode(fromNode, pathNode2);
                // A null or empty path means the node is cut off. Clearing HasSetupNeighbors marks
                // it for removal in the next pass, and Update's debug drawing also skips it.
                if (pathToNode == null || pathToNode.Count == 0)
                {
                    pathNode2.HasSetupNeighbors = false;
                }
            }
        }
        for (int k = 0; k < allStaticPathNodes.Count; k++)
        {
            PathNode pathNode3 = allStaticPathNodes[k];
            for (int l = 0; l < pathNode3.Neighbors.Count; l++)
            {
                PathNode pathNode4 = pathNode3.Neighbors[l];
                // Flagged nodes are removed from other nodes' neighbour lists, but their own
                // neighbour lists are left as they are.
                if (!pathNode4.HasSetupNeighbors)
                {
                    pathNode3.Neighbors.RemoveAt(l);
                    // Steps back after RemoveAt because the later elements shift down by one. For
                    // example, in [A,B,C] with B flagged, B is removed at index 1, l goes back to
                    // 0, and the loop's increment then visits C at index 1.
                    l--;
                }
            }
        }
    }

    /// <summary>
    /// This game mode reports that play takes place on a ship.
    /// </summary>
    public override bool IsOnShip()
    {
        return true;
    }

    /// <summary>
    /// Puts the player ship into warp, if one exists, and stops the current music even when there
    /// is no player ship.
    /// </summary>
    public void BeginWarp()
    {
        if (PLEncounterManager.Instance.PlayerShip)
        {
            PLEncounterManager.Instance.PlayerShip.SetInWarp(true);
        }
        PLMusic.Instance.StopCurrentMusic();
    }

    /// <summary>
    /// Takes the player ship out of warp and places it in the current encounter. GetCPEI is queried
    /// again at each use instead of being cached.
    /// </summary>
    public void EndWarp()
    {
        if (PLEncounterManager.Instance.PlayerShip != null)
        {
            PLEncounterManager.Instance.PlayerShip.SetInWarp(false);
            // The control target is the ship's forward direction multiplied by 35. That is a point
            // 35 units from the world origin along the ship's facing, not an offset from the
            // ship's position.
            PLEncounterManager.Instance.PlayerShip.MyShipControl.targetPos = PLEncounterManager.Instance.PlayerShip.Exterior.transform.forward * 35f;
            Vector3 position = Vector3.zero;
            if (PLEncounterManager.Instance.GetCPEI() != null)
            {
                // The start position comes from the current encounter. If there is none, the ship
                // is moved to the world origin.
                position = PLEncounterManager.Instance.GetCPEI().GetPlayerStartLoc();
            }
            PLEncounterManager.Instance.PlayerShip.Exterior.GetComponent<Rigidbody>().MovePosition(position);
            if (PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().ShouldEndWarpWithVelocity)
            {
                // Some encounters ask for the ship to arrive moving at 25 units per second along
                // its forward axis.
                PLEncounterManager.Instance.PlayerShip.Exterior.GetComponent<Rigidbody>().velocity = PLEncounterManager.Instance.PlayerShip.Exterior.transform.forward * 25f;
            }
        }
        if (PLEncounterManager.Instance.GetCPEI() != null)
        {
            // The encounter's OnEndWarp still runs when there is no player ship.
            PLEncounterManager.Instance.GetCPEI().OnEndWarp();
        }
    }

    /// <summary>
    /// Per-frame scene upkeep. Ship updates come last, after the lighting, the game-over check and
    /// the warp completion have been handled.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (this.DrawSpaceNetwork && this.SectorSpacePathNetwork != null)
        {
            foreach (PathNode pathNode in this.SectorSpacePathNetwork.AllStaticPathNodes)
            {
                if (pathNode != null && pathNode.HasSetupNeighbors)
                {
                    foreach (PathNode pathNode2 in pathNode.Neighbors)
                    {
                        // A line is drawn only when both ends are still flagged as reachable, so
                        // nodes pruned by Build disappear from the debug view.
                        if (pathNode2 != null && pathNode2.HasSetupNeighbors)
                        {
                            Debug.DrawLine(pathNode.Position, pathNode2.Position);
                        }
                    }
                }
            }
        }
        if (this.DirectionalLight_Interior != null)
        {
            this.DirectionalLight_Interior.cullingMask = -4726786;
            // The interior light's rotation is the exterior light's rotation expressed in the
            // ship's local frame: Inverse(shipRotation) * exteriorRotation. With the ship at
            // identity rotation, the two lights match. The ship used is chosen in this order: the
            // viewed pawn's current ship, then the pawn's MyCurrentTLI.MyBSO, then the player ship
            // when there is no viewed pawn.
            if (PLNetworkManager.Instance.ViewedPawn != null)
            {
                PLShipInfo currentShip = PLNetworkManager.Instance.ViewedPawn.CurrentShip;
                if (currentShip == null)
                {
                    // If the viewed pawn has neither a ship nor a MyBSO, the interior rotation is
                    // left as it was in the previous frame.
                    if (PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI != null && PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.MyBSO != null)
                    {
                        this.DirectionalLight_Interior.transform.rotation = Quaternion.Inverse(PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI.MyBSO.transform.rotation) * this.DirectionalLight_Exterior.transform.rotation;
                    }
                }
                else
                {
                    this.DirectionalLight_Interior.transform.rotation = Quaternion.Inverse(currentShip.Exterior.transform.rotation) * this.DirectionalLight_Exterior.transform.rotation;
                }
            }
            else if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.Exterior != null)
            {
                this.DirectionalLight_Interior.transform.rotation = Quaternion.Inverse(PLEncounterManager.Instance.PlayerShip.Exterior.transform.rotation) * this.DirectionalLight_Exterior.transform.rotation;
            }
        }
        if (this.DirectionalLight_Exterior != null)
        {
            // Places the exterior light 6500 units back along its own forward direction from the
            // first main camera. For example, with the camera at (10,0,0) and the light facing +Z,
            // the light ends up at (10,0,-6500). This needs at least one entry in MainCameras.
            Vector3 position = PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform.position;
            Vector3 position2 = position - this.DirectionalLight_Exterior.transform.forward * 6500f;
            this.DirectionalLight_Exterior.transform.position = position2;
            this.DirectionalLight_Exterior.cullingMask = -4204545;
        }
        // The mode-string check makes OnCrewDeath fire once, on entering GameOver, instead of
        // every frame while the ship stays destroyed.
        if (PLServer.Instance != null && PLServer.Instance.PlayerShipIsDestroyed && PLCameraSystem.Instance.GetModeString() != "GameOver")
        {
            PLCameraSystem.Instance.ChangeCameraMode(new PLCameraMode_GameOver());
            PLGameProgressManager.Instance.OnCrewDeath();
        }
        if (PLEncounterManager.Instance.PlayerShip != null)
        {
            this.PlayerShipActiveScanInProgress = PLEncounterManager.Instance.PlayerShip.IsActiveScanInProgress();
        }
        // Only the master client finishes a warp. Once WarpTravelPercent reaches 1, it moves the
        // server to the warp target hub, resets the warp charge to cold start, and leaves warp.
        if (PhotonNetwork.isMasterClient && PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp && PLEncounterManager.Instance.PlayerShip.WarpTravelPercent >= 1f)
        {
            PLServer.Instance.SetCurrentHubID(PLEncounterManager.Instance.PlayerShip.WarpTargetID);
            PLEncounterManager.Instance.PlayerShip.WarpChargeStage = EWarpChargeStage.E_WCS_COLD_START;
            PLEncounterManager.Instance.PlayerShip.SetInWarp(false);
        }
        if (this.DirectionalLight_Exterior != null)
        {
            // Shadow bias and the enabled state of the exterior light are set again every frame.
            this.DirectionalLight_Exterior.shadowBias = 0.2f;
            this.DirectionalLight_Exterior.enabled = true;
        }
        if (this.DirectionalLight_Interior != null && this.DirectionalLight_Exterior != null)
        {
            // Interior lighting follows the exterior light's colour and intensity, so only the
            // exterior light needs to be tuned.
            this.DirectionalLight_Interior.color = this.DirectionalLight_Exterior.color;
            this.DirectionalLight_Interior.intensity = this.DirectionalLight_Exterior.intensity;
        }
        // The interior light is off when the camera mode does not show the interior. If
        // PLCameraSystem.Instance is null, the code takes the interior branch.
        if (PLCameraSystem.Instance != null && !PLCameraSystem.Instance.CurrentCameraMode.ShouldShowInterior())
        {
            if (this.DirectionalLight_Interior != null)
            {
                this.DirectionalLight_Interior.enabled = false;
            }
        }
        else if (this.DirectionalLight_Interior != null)
        {
            this.DirectionalLight_Interior.shadowBias = 0.03f;
            // A QualityLevel option of 1 or lower turns the interior light off. Higher levels
            // reactivate its GameObject if needed and enable it.
            if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("QualityLevel") <= 1)
            {
                this.DirectionalLight_Interior.enabled = false;
            }
            else
            {
                if (!this.DirectionalLight_Interior.gameObject.activeSelf)
                {
                    this.DirectionalLight_Interior.gameObject.SetActive(true);
                }
                this.DirectionalLight_Interior.enabled = true;
            }
        }
        PLEncounterManager.Instance.UpdateShips();
    }

    /// <summary>
    /// Only the base GUI is drawn here.
    /// </summary>
    public override void OnGUI()
    {
        base.OnGUI();
    }

    /// <summary>
    /// Lays out status panels. The player ship gets a 512x180 panel in the top-left. Detected
    /// non-player ships are shown on the right edge, and only while an encounter is current.
    /// </summary>
    private void DrawAllShipStatus()
    {
        if (PLEncounterManager.Instance.PlayerShip != null)
        {
            this.DrawShipStatus(new Rect(0f, 0f, 512f, 180f), PLEncounterManager.Instance.PlayerShip);
            float num = 0f;
            List<PLShipInfoBase> list = new List<PLShipInfoBase>();
            foreach (PLShipInfoBase plshipInfoBase in PLEncounterManager.Instance.AllShips.Values)
            {
                // A ship is listed only if it has a sensor object and the player ship detects it.
                if (plshipInfoBase != null && !plshipInfoBase.GetIsPlayerShip() && plshipInfoBase.MySensorObjectShip != null && plshipInfoBase.MySensorObjectShip.IsDetectedBy(PLEncounterManager.Instance.PlayerShip))
                {
                    list.Add(plshipInfoBase);
                }
            }
            // Sorts nearest first by squared distance, which keeps the same order as true distance
            // without a square root.
            list.Sort((PLShipInfoBase p1, PLShipInfoBase p2) => (PLEncounterManager.Instance.PlayerShip.Exterior.transform.position - p1.Exterior.transform.position).sqrMagnitude.CompareTo((PLEncounterManager.Instance.PlayerShip.Exterior.transform.position - p2.Exterior.transform.position).sqrMagnitude));
            if (PLEncounterManager.Instance.GetCPEI() != null && list.Count > 0)
            {
                // The nearest ship gets the 512x180 panel at y 0. The others stack beneath it in
                // 90-pixel rows. For example, three ships are placed at y 0, then 180, then 270.
                this.DrawEnemyShipStatus(new Rect(Screen.width - 512, num, 512f, 180f), list[0]);
                num += 180f;
                for (int i = 1; i < list.Count; i++)
                {
                    this.DrawSmallEnemyShipStatus(new Rect(Screen.width - 300, num, 300f, 90f), list[i]);
                    num += 90f;
                }
            }
        }
    }

    /// <summary>
    /// Draws during Repaint events only. A ship whose hull and shields are both exactly 0 is
    /// skipped entirely.
    /// </summary>
    private void DrawShipStatus(Rect inRect, PLShipInfoBase inShipInfo)
    {
        if (inShipInfo != null && inShipInfo.MyStats != null && Event.current.type == EventType.Repaint)
        {
            if (inShipInfo.MyStats.HullCurrent == 0f && inShipInfo.MyStats.ShieldsCurrent == 0f)
            {
                return;
            }
            // The source rect width of -1 mirrors the gradient horizontally, and it is drawn at
            // 34% alpha.
            Graphics.DrawTexture(inRect, PLGlobal.Instance.GradientSlice, new Rect(0f, 0f, -1f, 1f), 0, 0, 0, 0, new Color(1f, 1f, 1f, 0.34f));
            Rect rect = PLGlobal.Instance.Offset(inRect, new Rect(30f, 18f, 300f, 26f));
            PLGlobal.Instance.guiStyleShipNameLabel.normal.textColor = Color.black;
            // The name is drawn in black at shadow offsets 1 and 2, then in white on top. The
            // shared style's colour is changed in place, so it ends the method set to white.
            GUI.Label(PLGlobal.TextShadowRect(rect, 1), inShipInfo.ShipName, PLGlobal.Instance.guiStyleShipNameLabel);
            GUI.Label(PLGlobal.TextShadowRect(rect, 2), inShipInfo.ShipName, PLGlobal.Instance.guiStyleShipNameLabel);
            PLGlobal.Instance.guiStyleShipNameLabel.normal.textColor = Color.white;
            GUI.Label(rect, inShipInfo.ShipName, PLGlobal.Instance.guiStyleShipNameLabel);
            // Inactive shields still draw a bar, but in the disabled colour and gradient.
            if (inShipInfo.ShieldIsActive)
            {
                this.DrawLargeBar(PLGlobal.Instance.Offset(inRect, new Rect(30f, 45f, 300f, 26f)), PLGlobal.Instance.ShieldsColor, PLGlobal.Instance.ShieldGradient, inShipInfo.MyStats.ShieldsCurrent, inShipInfo.MyStats.ShieldsMax, "shields", true);
            }
            else
            {
                this.DrawLargeBar(PLGlobal.Instance.Offset(inRect, new Rect(30f, 45f, 300f, 26f)), PLGlobal.Instance.DisabledShieldsColor, PLGlobal.Instance.DisabledGradient, inShipInfo.MyStats.ShieldsCurrent, inShipInfo.MyStats.ShieldsMax, "shields", true);
            }
            this.DrawLargeBar(PLGlobal.Instance.Offset(inRect, new Rect(30f, 75f, 300f, 39f)), PLGlobal.Instance.HullColor, PLGlobal.Instance.HullGradient, inShipInfo.MyStats.HullCurrent, inShipInfo.MyStats.HullMax, "hull", false);
            if (inShipInfo.LifeSupportSystem != null)
            {
                // The oxygen readout appears only when the ship has a life support system.
                this.DrawDeltaStat(PLGlobal.Instance.Offset(inRect, new Rect(200f, 130f, 100f, 20f)), "oxygen", inShipInfo.MyStats.OxygenLevel, inShipInfo.LifeSupportSystem.OxygenLevelDeltaSmooth);
            }
            this.DrawSystemIcon(0, 0, inRect, inShipInfo, 30f);
            this.DrawSystemIcon(1, 1, inRect, inShipInfo, 30f);
            // The slot order differs from the system index: slot 2 shows system 3 and slot 3 shows
            // system 2.
            this.DrawSystemIcon(2, 3, inRect, inShipInfo, 30f);
            this.DrawSystemIcon(3, 2, inRect, inShipInfo, 30f);
        }
    }

    /// <summary>
    /// Draws a 32-pixel system icon in slot 'offset', at x = inX + 32*offset and y = 120 within
    /// inRect. For example, slot 2 with inX 30 is placed at x 94. Nothing is drawn if the ship has
    /// no system with that ID.
    /// </summary>
    private void DrawSystemIcon(int offset, int systemIndex, Rect inRect, PLShipInfoBase inShipInfo, float inX)
    {
        float num = 32f;
        Color white = default(Color);
        PLMainSystem systemFromID = inShipInfo.GetSystemFromID(systemIndex);
        if (systemFromID != null)
        {
            // A system with a health ratio above 0.66 that is not on fire is drawn almost
            // invisible, at 5% alpha.
            if (systemFromID.GetHealthRatio() > 0.66f && !systemFromID.IsOnFire())
            {
                white = new Color(1f, 1f, 1f, 0.05f);
            }
            else
            {
                // Damaged or burning systems pulse red. Time.time*2 % 1 makes a sawtooth that
                // repeats twice a second, and cubing it makes the rise slow at first. At phase 0.8
                // the factor is 0.512, which gives an alpha of about 0.506 between 0.25 and 0.75.
                white = Color.Lerp(new Color(1f, 0f, 0f, 0.25f), new Color(1f, 0f, 0f, 0.75f), Mathf.Pow(Time.time * 2f % 1f, 3f));
            }
            Graphics.DrawTexture(PLGlobal.Instance.Offset(inRect, new Rect(inX + num * offset, 120f, num, num)), PLGlobal.Instance.SystemIcon[systemIndex], new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, white);
        }
    }

    private void DrawEnemyShipStatus(Rect inRect, PLShipInfoBase inShipInfo)
    {
    }

    private void DrawSmallEnemyShipStatus(Rect inRect, PLShipInfoBase inShipInfo)
    {
    }

    /// <summary>
    /// Draws a name in grey with a black shadow, then a value 65 pixels to its right, formed as a
    /// percentage followed by a signed rate.
    /// </summary>
    private void DrawDeltaStat(Rect inRect, string inName, float inAmt, float inDelta)
    {
        Rect rect = new Rect(inRect.x, inRect.y, inRect.width, inRect.height);
        Rect rect2 = new Rect(inRect.x + 65f, inRect.y, inRect.width, inRect.height);
        PLGlobal.Instance.guiStyleShipStatusLabelSmall.normal.textColor = Color.black;
        GUI.Label(PLGlobal.TextShadowRect(rect, 1), inName, PLGlobal.Instance.guiStyleShipStatusLabelSmall);
        PLGlobal.Instance.guiStyleShipStatusLabelSmall.normal.textColor = Color.gray;
        GUI.Label(rect, inName, PLGlobal.Instance.guiStyleShipStatusLabelSmall);
        // The rate is scaled by 10000 and shown to one decimal place. For example, a delta of
        // 0.00005 becomes 0.5 and is shown as a green "+0.5". Values strictly between -0.1 and 0.1
        // are shown in grey with no sign.
        float num = inDelta * 10000f;
        string text = Mathf.Abs(num).ToString("0.0");
        string text2 = text;
        if (num >= 0.1f)
        {
            text2 = " <color=green>+" + text + "</color>";
            // The shadow label uses the version without colour tags, and the front label uses the
            // tagged one.
            text = " +" + text;
        }
        else if (num <= -0.1f)
        {
            text2 = " <color=red>-" + text + "</color>";
            text = " -" + text;
        }
        else
        {
            text2 = " <color=grey> " + text + "</color>";
            text = "  " + text;
        }
        PLGlobal.Instance.guiStyleShipStatusLabelSmallBold.normal.textColor = Color.black;
        // inAmt is treated as a fraction: 0.873 is shown as "87%".
        GUI.Label(PLGlobal.TextShadowRect(rect2, 1), (inAmt * 100f).ToString("0") + "% " + text, PLGlobal.Instance.guiStyleShipStatusLabelSmallBold);
        PLGlobal.Instance.guiStyleShipStatusLabelSmallBold.normal.textColor = Color.white;
        GUI.Label(rect2, (inAmt * 100f).ToString("0") + "% " + text2, PLGlobal.Instance.guiStyleShipStatusLabelSmallBold);
    }

    /// <summary>
    /// Insets every side by inPixels. For example, (0,0,100,20) shrunk by 2 becomes (2,2,96,16). A
    /// rect narrower than 2*inPixels comes out with a negative size.
    /// </summary>
    private Rect ShrinkRectByPixels(Rect inRect, int inPixels)
    {
        return new Rect(inRect.x + inPixels, inRect.y + inPixels, inRect.width - inPixels * 2f, inRect.height - inPixels * 2f);
    }

    /// <summary>
    /// Left-anchored bar built from layers. It draws a full-colour border, a black ring 2 pixels
    /// in, a track at 10% of the colour 4 pixels in, and then the gradient fill scaled by
    /// inCurrent/inMax and clamped to 0..1. When inMax is 0, the method returns before drawing
    /// anything.
    /// </summary>
    private void DrawLargeBar(Rect inRect, Color inColor, Texture2D inGradientTexture, float inCurrent, float inMax, string inName, bool isShields = false)
    {
        Color color = new Color(inColor.r * 0.1f, inColor.g * 0.1f, inColor.b * 0.1f);
        float num = Mathf.Clamp01(inCurrent / inMax);
        if (inMax == 0f)
        {
            return;
        }
        if (Event.current.type == EventType.Repaint)
        {
            float num2 = inRect.width / 32f;
            float num3 = inRect.height / 32f;
            // A new random offset is taken on each repaint, so the static texture jumps around
            // during a scan. The tiling is width/32 by height/32, so a 300x26 bar uses 9.375 by
            // 0.8125 tiles.
            Vector2 insideUnitCircle = UnityEngine.Random.insideUnitCircle;
            Color color2 = Color.white;
            // During an active scan, every layer except the shield bar is replaced by static
            // noise.
            if (this.PlayerShipActiveScanInProgress && !isShields)
            {
                color2 = new Color(0f, 0f, 0f, 1f);
                Graphics.DrawTexture(inRect, PLGlobal.Instance.Static32, new Rect(insideUnitCircle.x * 198.223f, insideUnitCircle.y * -198.223f, num2, num3), 0, 0, 0, 0, inColor);
            }
            else
            {
                Graphics.DrawTexture(inRect, PLGlobal.Instance.WhitePixel, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, inColor);
            }
            if (this.PlayerShipActiveScanInProgress && !isShields)
            {
                Graphics.DrawTexture(this.ShrinkRectByPixels(inRect, 2), PLGlobal.Instance.Static32, new Rect(insideUnitCircle.x * 198.223f, insideUnitCircle.y * -198.223f, num2, num3), 0, 0, 0, 0, color2);
            }
            else
            {
                Graphics.DrawTexture(this.ShrinkRectByPixels(inRect, 2), PLGlobal.Instance.BlackPixel, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, color2);
            }
            Rect rect = this.ShrinkRectByPixels(inRect, 4);
            if (this.PlayerShipActiveScanInProgress && !isShields)
            {
                Graphics.DrawTexture(rect, PLGlobal.Instance.Static32, new Rect(insideUnitCircle.x * -198.223f, insideUnitCircle.y * 198.223f, num2, num3), 0, 0, 0, 0, color);
            }
            else
            {
                Graphics.DrawTexture(rect, PLGlobal.Instance.WhitePixel, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, color);
            }
            // The fill and the current value are hidden while a scan is in progress, but the max
            // and the name are still drawn below.
            if (!this.PlayerShipActiveScanInProgress || isShields)
            {
                Rect rect2 = rect;
                // The fill width is proportional to the ratio. For example, a 292-pixel track at
                // half health fills 146 pixels from the left.
                rect2.width *= num;
                Graphics.DrawTexture(rect2, inGradientTexture, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, Color.white);
                float height = PLGlobal.Instance.guiStyleShipStatusLabelBold.CalcHeight(new GUIContent(inCurrent.ToString("0")), 70f);
                // The current value sits 10 pixels in, and "/ max" sits 50 pixels in, both
                // starting at the bar's vertical midpoint. Each is drawn with a full-colour shadow
                // under a half-darkened copy.
                Rect rect3 = new Rect(inRect.x + 10f, inRect.y + inRect.height * 0.5f, 70f, height);
                PLGlobal.Instance.guiStyleShipStatusLabelBold.normal.textColor = inColor;
                GUI.Label(PLGlobal.TextShadowRect(rect3, 1), inCurrent.ToString("0"), PLGlobal.Instance.guiStyleShipStatusLabelBold);
                PLGlobal.Instance.guiStyleShipStatusLabelBold.normal.textColor = Color.Lerp(Color.black, inColor, 0.5f);
                GUI.Label(rect3, inCurrent.ToString("0"), PLGlobal.Instance.guiStyleShipStatusLabelBold);
            }
            float height2 = PLGlobal.Instance.guiStyleShipStatusLabel.CalcHeight(new GUIContent(" / " + inMax.ToString("0")), 70f);
            Rect rect4 = new Rect(inRect.x + 50f, inRect.y + inRect.height * 0.5f, 70f, height2);
            PLGlobal.Instance.guiStyleShipStatusLabel.normal.textColor = inColor;
            GUI.Label(PLGlobal.TextShadowRect(rect4, 1), " / " + inMax.ToString("0"), PLGlobal.Instance.guiStyleShipStatusLabel);
            PLGlobal.Instance.guiStyleShipStatusLabel.normal.textColor = Color.Lerp(Color.black, inColor, 0.5f);
            GUI.Label(rect4, " / " + inMax.ToString("0"), PLGlobal.Instance.guiStyleShipStatusLabel);
            PLGlobal.Instance.guiStyleShipStatusLabelSmall.normal.textColor = Color.Lerp(Color.black, inColor, 0.5f);
            Vector2 vector = PLGlobal.Instance.guiStyleShipStatusLabelSmall.CalcSize(new GUIContent(inName));
            // The name is right-aligned 8 pixels inside the bar's right edge, starting 8 pixels
            // above its bottom.
            GUI.Label(new Rect(inRect.xMax - 8f - vector.x, inRect.yMax - 8f, vector.x, vector.y), inName, PLGlobal.Instance.guiStyleShipStatusLabelSmall);
        }
    }

    /// <summary>
    /// Mirror image of DrawLargeBar with the fill anchored on the right. It has no shields
    /// exception, so static replaces the layers of any bar during a scan.
    /// </summary>
    private void DrawReverseLargeBar(Rect inRect, Color inColor, Texture2D inGradientTexture, float inCurrent, float inMax, string inName)
    {
        Color color = new Color(inColor.r * 0.1f, inColor.g * 0.1f, inColor.b * 0.1f);
        float num = Mathf.Clamp01(inCurrent / inMax);
        if (inMax == 0f)
        {
            return;
        }
        if (Event.current.type == EventType.Repaint)
        {
            float num2 = inRect.width / 32f;
            float num3 = inRect.height / 32f;
            Vector2 insideUnitCircle = UnityEngine.Random.insideUnitCircle;
            Color color2 = Color.white;
            if (this.PlayerShipActiveScanInProgress)
            {
                color2 = new Color(0f, 0f, 0f, 1f);
                Graphics.DrawTexture(inRect, PLGlobal.Instance.Static32, new Rect(insideUnitCircle.x * 198.223f, insideUnitCircle.y * -198.223f, num2, num3), 0, 0, 0, 0, inColor);
            }
            else
            {
                Graphics.DrawTexture(inRect, PLGlobal.Instance.WhitePixel, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, inColor);
            }
            if (this.PlayerShipActiveScanInProgress)
            {
                Graphics.DrawTexture(this.ShrinkRectByPixels(inRect, 2), PLGlobal.Instance.Static32, new Rect(insideUnitCircle.x * 198.223f, insideUnitCircle.y * -198.223f, num2, num3), 0, 0, 0, 0, color2);
            }
            else
            {
                Graphics.DrawTexture(this.ShrinkRectByPixels(inRect, 2), PLGlobal.Instance.BlackPixel, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, color2);
            }
            Rect rect = this.ShrinkRectByPixels(inRect, 4);
            if (this.PlayerShipActiveScanInProgress)
            {
                Graphics.DrawTexture(rect, PLGlobal.Instance.Static32, new Rect(insideUnitCircle.x * -198.223f, insideUnitCircle.y * 198.223f, num2, num3), 0, 0, 0, 0, color);
            }
            else
            {
                Graphics.DrawTexture(rect, PLGlobal.Instance.WhitePixel, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, color);
            }
            if (!this.PlayerShipActiveScanInProgress)
            {
                Rect rect2 = rect;
                // The fill's left edge moves from xMax-4 when empty to x+4 when full. For example,
                // with x 0, width 300 and ratio 0.5, the left edge is at 150 and the width is 146,
                // which covers 150 to 296.
                rect2.x = Mathf.Lerp(inRect.xMax - 4f, inRect.x + 4f, num);
                rect2.width *= num;
                // The -1 UV width flips the gradient so it runs in the same direction as the
                // mirrored fill.
                Graphics.DrawTexture(rect2, inGradientTexture, new Rect(0f, 0f, -1f, 1f), 0, 0, 0, 0, Color.white);
                Vector2 vector = PLGlobal.Instance.guiStyleShipStatusLabelBold.CalcSize(new GUIContent(inCurrent.ToString("0")));
                // The current and max labels are placed using their measured widths so that they
                // sit toward the right side of the bar. The name is placed at the left.
                Rect rect3 = new Rect(inRect.x + inRect.width - 70f - vector.x, inRect.y + inRect.height * 0.5f, 70f, vector.y);
                PLGlobal.Instance.guiStyleShipStatusLabelBold.normal.textColor = inColor;
                GUI.Label(PLGlobal.TextShadowRect(rect3, 1), inCurrent.ToString("0"), PLGlobal.Instance.guiStyleShipStatusLabelBold);
                PLGlobal.Instance.guiStyleShipStatusLabelBold.normal.textColor = Color.Lerp(Color.black, inColor, 0.5f);
                GUI.Label(rect3, inCurrent.ToString("0"), PLGlobal.Instance.guiStyleShipStatusLabelBold);
            }
            Vector2 vector2 = PLGlobal.Instance.guiStyleShipStatusLabel.CalcSize(new GUIContent(" / " + inMax.ToString("0")));
            Rect rect4 = new Rect(inRect.x + inRect.width - 10f - vector2.x, inRect.y + inRect.height * 0.5f, 70f, vector2.y);
            PLGlobal.Instance.guiStyleShipStatusLabel.normal.textColor = inColor;
            GUI.Label(PLGlobal.TextShadowRect(rect4, 1), " / " + inMax.ToString("0"), PLGlobal.Instance.guiStyleShipStatusLabel);
            PLGlobal.Instance.guiStyleShipStatusLabel.normal.textColor = Color.Lerp(Color.black, inColor, 0.5f);
            GUI.Label(rect4, " / " + inMax.ToString("0"), PLGlobal.Instance.guiStyleShipStatusLabel);
            PLGlobal.Instance.guiStyleShipStatusLabelSmall.normal.textColor = Color.Lerp(Color.black, inColor, 0.5f);
            Vector2 vector3 = PLGlobal.Instance.guiStyleShipStatusLabelSmall.CalcSize(new GUIContent(inName));
            GUI.Label(new Rect(inRect.x + 8f, inRect.yMax - 8f, vector3.x, vector3.y), inName, PLGlobal.Instance.guiStyleShipStatusLabelSmall);
        }
    }

    /// <summary>
    /// Compact right-anchored bar with 1-pixel and 2-pixel insets and no text labels. Apart from
    /// that, its layering and scan static work the same as in DrawReverseLargeBar.
    /// </summary>
    private void DrawReverseSmallBar(Rect inRect, Color inColor, Texture2D inGradientTexture, float inCurrent, float inMax, string inName)
    {
        Color color = new Color(inColor.r * 0.1f, inColor.g * 0.1f, inColor.b * 0.1f);
        float num = Mathf.Clamp01(inCurrent / inMax);
        if (inMax == 0f)
        {
            return;
        }
        if (Event.current.type == EventType.Repaint)
        {
            float num2 = inRect.width / 32f;
            float num3 = inRect.height / 32f;
            Vector2 insideUnitCircle = UnityEngine.Random.insideUnitCircle;
            Color color2 = Color.white;
            if (this.PlayerShipActiveScanInProgress)
            {
                color2 = new Color(0f, 0f, 0f, 1f);
                Graphics.DrawTexture(inRect, PLGlobal.Instance.Static32, new Rect(insideUnitCircle.x * 198.223f, insideUnitCircle.y * -198.223f, num2, num3), 0, 0, 0, 0, inColor);
            }
            else
            {
                Graphics.DrawTexture(inRect, PLGlobal.Instance.WhitePixel, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, inColor);
            }
            if (this.PlayerShipActiveScanInProgress)
            {
                Graphics.DrawTexture(this.ShrinkRectByPixels(inRect, 1), PLGlobal.Instance.Static32, new Rect(insideUnitCircle.x * 198.223f, insideUnitCircle.y * -198.223f, num2, num3), 0, 0, 0, 0, color2);
            }
            else
            {
                Graphics.DrawTexture(this.ShrinkRectByPixels(inRect, 1), PLGlobal.Instance.BlackPixel, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, color2);
            }
            Rect rect = this.ShrinkRectByPixels(inRect, 2);
            if (this.PlayerShipActiveScanInProgress)
            {
                Graphics.DrawTexture(rect, PLGlobal.Instance.Static32, new Rect(insideUnitCircle.x * -198.223f, insideUnitCircle.y * 198.223f, num2, num3), 0, 0, 0, 0, color);
            }
            else
            {
                Graphics.DrawTexture(rect, PLGlobal.Instance.WhitePixel, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, color);
            }
            if (!this.PlayerShipActiveScanInProgress)
            {
                Rect rect2 = rect;
                // The fill's left edge runs from xMax-2 when empty to x+2 when full, matching the
                // 2-pixel track inset.
                rect2.x = Mathf.Lerp(inRect.xMax - 2f, inRect.x + 2f, num);
                rect2.width *= num;
                Graphics.DrawTexture(rect2, inGradientTexture, new Rect(0f, 0f, -1f, 1f), 0, 0, 0, 0, Color.white);
            }
        }
    }
}
