/*
 * Builds and refreshes a list of viruses relevant to the viewed ship, one row per virus. Each
 * Update first gathers viruses from the ship's send queue and its installed virus components.
 * During an encounter it also gathers the send queues of other detected ships, creates a
 * PLVirusDrawInfo row for any virus not yet listed and records which ship the row belongs to. Rows
 * whose virus is gone are destroyed and the rest are sorted. Each row is then recoloured, filled
 * with its target ships and their infection status, and stacked vertically by its eased height.
 * VirusDrawInfos is the state shared by the row factory, the lookup and Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLScientistVirusScreen : PLUIScreen
{
	/// <summary>
	/// Row state for listed viruses; here it is emptied in SetupUI, appended to by the row factory
	/// and pruned in Update.
	/// </summary>
	public List<PLVirusDrawInfo> VirusDrawInfos;

	/// <summary>
	/// Background panel whose colour follows TargetRootPanelColor every frame; UIIsSetup also
	/// checks that it exists.
	/// </summary>
	private UISprite VirusPanel;

	/// <summary>
	/// Every row root is parented under this panel.
	/// </summary>
	private UIPanel ClippingPanel;

	protected override void Start()
	{
		base.Start();
		ScreenID = 8;
	}

	protected override void SetupUI()
	{
		base.SetupUI();
		// The row list starts empty each time the UI is built.
		VirusDrawInfos.Clear();
		VirusPanel = CreatePanel("Вирусы", Vector3.zero, new Vector2(512f, 512f), UI_White);
		ClippingPanel = CreateClippingPanel("ClippingPanel", new Vector3(10f, 0f), new Vector2(492f, 492f));
	}

	/// <summary>
	/// Creates the widgets for one virus row under the clipping panel and appends the row to
	/// VirusDrawInfos; a null virus returns null and adds nothing. The callers in Update set MyShip
	/// directly on the result.
	/// </summary>
	private PLVirusDrawInfo CreateVirusDrawInfoForVirus(PLVirus inVirus)
	{
		if (inVirus != null)
		{
			PLVirusDrawInfo drawInfo = new PLVirusDrawInfo();
			float iconSize = 24f;
			drawInfo.MyVirus = inVirus;
			drawInfo.VirusRoot = CreateBlankPanel("VirusRootPanel", new Vector3(-256f, 256f), new Vector2(512f, 512f), ClippingPanel.transform);
			drawInfo.MyNameLabel = CreateLabel(inVirus.Name, new Vector3(45f, (0f - iconSize) * 0.5f), 18, UI_White, drawInfo.VirusRoot.transform, UIWidget.Pivot.Left);
			drawInfo.MyDescLabel = CreateLabel(inVirus.Desc, new Vector3(45f, -32f), 11, UI_White, drawInfo.VirusRoot.transform, UIWidget.Pivot.TopLeft);
			drawInfo.MyTargetShipsLabelLeft = CreateLabel("", new Vector3(70f, -60f), 11, UI_White, drawInfo.VirusRoot.transform, UIWidget.Pivot.TopLeft);
			drawInfo.MyTargetShipsLabelRight = CreateLabel("", new Vector3(480f, -60f), 11, UI_White, drawInfo.VirusRoot.transform, UIWidget.Pivot.TopRight);
			drawInfo.ExpandedTriangle = CreateTexture(PLGlobal.Instance.TriangleIcon, new Vector3(iconSize * 0.5f + 10f, (0f - iconSize) * 0.5f), new Vector2(iconSize, iconSize), UI_White, drawInfo.VirusRoot.transform, UIWidget.Pivot.Center);
			drawInfo.MyTargetShipsLabelLeft.spacingY = 18;
			drawInfo.MyTargetShipsLabelRight.spacingY = 18;
			// A new row starts expanded with ExpansionPercent 0, so its details fade in and its
			// triangle turns open over the next frames. LastProcessedFrame is set to the current
			// frame so the cleanup pass does not treat the row as stale.
			drawInfo.LerpedHeight = 60f;
			drawInfo.IsExpanded = true;
			drawInfo.ExpansionPercent = 0f;
			drawInfo.LastProcessedFrame = Time.frameCount;
			VirusDrawInfos.Add(drawInfo);
			return drawInfo;
		}
		return null;
	}

	protected override Color TargetRootPanelColor()
	{
		// While the ship's CYBERDEF sensor weakness is active the panel flashes. Time.time*0.5 % 1
		// is below 0.5 for the first second of every two, which gives one second of red and then
		// one second of the base colour.
		if (MyScreenHubBase != null && MyScreenHubBase.OptionalShipInfo != null && MyScreenHubBase.OptionalShipInfo.IsSensorWeaknessActive(ESensorWeakness.CYBERDEF_WEAKNESS))
		{
			return (Time.time * 0.5f % 1f < 0.5f) ? UI_Red : base.TargetRootPanelColor();
		}
		return base.TargetRootPanelColor();
	}

	/// <summary>
	/// Compares by reference against every row, so a virus gets at most one row as long as callers
	/// check here before creating one.
	/// </summary>
	private bool VirusDrawInfosContainsVirus(PLVirus inVirus)
	{
		foreach (PLVirusDrawInfo virusDrawInfo in VirusDrawInfos)
		{
			if (virusDrawInfo != null && virusDrawInfo.MyVirus == inVirus)
			{
				return true;
			}
		}
		return false;
	}

	public override void Update()
	{
		// Mouse position in screen pixels, tested later against each row's rectangle.
		Vector2 mouseScreenPos = new Vector2(MouseLoc.x * ScreenSize.x, MouseLoc.y * ScreenSize.y);
		Vector2 mouseInUISpace = screenPointToUI(new Vector3(MouseLoc.x * 512f, MouseLoc.y * 512f, 0f));
		base.Update();
		// The panel colour is updated before the early returns, so the flashing warning still
		// shows when no list is drawn.
		UpdatePanelToTargetRootPanelColor(VirusPanel);
		if (!UIIsSetup() || !(MyScreenHubBase.OptionalShipInfo != null))
		{
			return;
		}
		// Stops when a pawn is being viewed and it is aboard a different ship than this screen's;
		// with no viewed pawn the list is still drawn.
		if (!(PLNetworkManager.Instance.ViewedPawn == null || PLNetworkManager.Instance.ViewedPawn.CurrentShip == MyScreenHubBase.OptionalShipInfo))
		{
			return;
		}
		// activeViruses collects every virus found this frame; rows whose virus is missing from it
		// go through the cleanup check below.
		List<PLVirus> activeViruses = new List<PLVirus>();
		foreach (PLVirus sentVirus in MyScreenHubBase.OptionalShipInfo.VirusSendQueue.ForwardDictionary.Values)
		{
			if (!VirusDrawInfosContainsVirus(sentVirus))
			{
				CreateVirusDrawInfoForVirus(sentVirus).MyShip = MyScreenHubBase.OptionalShipInfo;
			}
			activeViruses.Add(sentVirus);
		}
		List<PLShipComponent> componentsOfType = MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_VIRUS);
		foreach (PLShipComponent component in componentsOfType)
		{
			if (component is PLVirus receivedVirus)
			{
				// A received virus gets a new row only when its sender is known, and that row is
				// tied to the sender, so the colouring below reflects the sender's relation to
				// this ship.
				if (receivedVirus.Sender != null && !VirusDrawInfosContainsVirus(receivedVirus))
				{
					CreateVirusDrawInfoForVirus(receivedVirus).MyShip = receivedVirus.Sender;
				}
				activeViruses.Add(receivedVirus);
			}
		}
		if (PLEncounterManager.Instance.GetCPEI() != null)
		{
			foreach (PLShipInfoBase otherShip in PLEncounterManager.Instance.AllShips.Values)
			{
				// Only ships other than this one that this ship's sensors detect contribute their
				// outgoing viruses.
				if (!(otherShip != null) || !(otherShip != MyScreenHubBase.OptionalShipInfo) || !(otherShip.MySensorObjectShip != null) || !otherShip.MySensorObjectShip.IsDetectedBy(MyScreenHubBase.OptionalShipInfo))
				{
					continue;
				}
				List<PLVirus> otherSentViruses = new List<PLVirus>();
				otherSentViruses.AddRange(otherShip.VirusSendQueue.ForwardDictionary.Values);
				foreach (PLShipComponent otherComponent in otherSentViruses)
				{
					if (otherComponent is PLVirus otherVirus)
					{
						if (!VirusDrawInfosContainsVirus(otherVirus))
						{
							CreateVirusDrawInfoForVirus(otherVirus).MyShip = otherShip;
						}
						activeViruses.Add(otherVirus);
					}
				}
			}
		}
		// Virus components installed on every ship the encounter manager holds; this decides
		// whether a row whose virus is no longer active may stay.
		List<PLShipComponent> allInstalledViruses = new List<PLShipComponent>();
		foreach (PLShipInfoBase ship in PLEncounterManager.Instance.AllShips.Values)
		{
			if (ship != null && ship.MyStats != null)
			{
				allInstalledViruses.AddRange(ship.MyStats.GetComponentsOfType(ESlotType.E_COMP_VIRUS));
			}
		}
		for (int i = 0; i < VirusDrawInfos.Count; i++)
		{
			PLVirusDrawInfo drawInfo = VirusDrawInfos[i];
			// Rows that have a ship and a virus gathered this frame are kept unchanged.
			if (drawInfo != null && drawInfo.MyShip != null && drawInfo.MyVirus != null && activeViruses.Contains(drawInfo.MyVirus))
			{
				continue;
			}
			bool stillInstalled = false;
			if (drawInfo.MyVirus != null)
			{
				foreach (PLShipComponent installedVirus in allInstalledViruses)
				{
					if (installedVirus == drawInfo.MyVirus)
					{
						stillInstalled = true;
						break;
					}
				}
			}
			// Any other row survives only if its virus is still installed on some ship and its
			// LastProcessedFrame is at most two frames old. Otherwise its widget tree is destroyed
			// and i steps back, so the row that moved into index i is not skipped.
			if (!stillInstalled || Time.frameCount - drawInfo.LastProcessedFrame > 2)
			{
				UnityEngine.Object.Destroy(VirusDrawInfos[i].VirusRoot.gameObject);
				VirusDrawInfos.RemoveAt(i);
				i--;
			}
		}
		List<PLShipInfoBase> targetShips = new List<PLShipInfoBase>();
		// Sort order puts this ship's viruses first (HostileColorID 0), then neutral (1), then
		// hostile (2), then orders by ShipID, virus SubType, InitialTime and NetID. HostileColorID
		// is assigned later in this method, so the sort uses last frame's value, and a new row
		// sorts with its default of 0.
		VirusDrawInfos.Sort(delegate(PLVirusDrawInfo vdiA, PLVirusDrawInfo vdiB)
		{
			int netIdCompare = 0;
			int hostileCompare = vdiA.HostileColorID.CompareTo(vdiB.HostileColorID);
			int shipCompare = 0;
			int subTypeCompare = 0;
			int timeCompare = 0;
			if (vdiA.MyShip != null && vdiB.MyShip != null)
			{
				shipCompare = vdiA.MyShip.ShipID.CompareTo(vdiB.MyShip.ShipID);
			}
			if (vdiA.MyVirus != null && vdiB.MyVirus != null)
			{
				netIdCompare = vdiA.MyVirus.NetID.CompareTo(vdiB.MyVirus.NetID);
				subTypeCompare = vdiA.MyVirus.SubType.CompareTo(vdiB.MyVirus.SubType);
				timeCompare = vdiA.MyVirus.InitialTime.CompareTo(vdiB.MyVirus.InitialTime);
			}
			if (hostileCompare != 0)
			{
				return hostileCompare;
			}
			if (shipCompare != 0)
			{
				return shipCompare;
			}
			if (subTypeCompare != 0)
			{
				return subTypeCompare;
			}
			if (timeCompare != 0)
			{
				return timeCompare;
			}
			return netIdCompare;
		});
		// yOffset is the running top of the next row and starts 50 units below the panel top. Each
		// root sits at y = 256 + yOffset, so the first row is at 206 and, with a LerpedHeight of
		// 60, the second is at 146.
		float yOffset = -50f;
		foreach (PLVirusDrawInfo VirusDrawInfo in VirusDrawInfos)
		{
			// height builds this row's target height: 35 collapsed, plus 25 per listed target and
			// 30 more when expanded, so an expanded row with two targets comes to 115.
			float height = 35f;
			if (VirusDrawInfo != null)
			{
				// LerpedHeight eases towards last frame's TargetHeight at rate deltaTime*5, which
				// makes the rows below slide when one opens or closes.
				VirusDrawInfo.LerpedHeight = Mathf.Lerp(VirusDrawInfo.LerpedHeight, VirusDrawInfo.TargetHeight, Time.deltaTime * 5f);
			}
			if (VirusDrawInfo == null || VirusDrawInfo.MyVirus == null)
			{
				continue;
			}
			// Row colour and sort group are green/0 for this ship's own virus, red/2 for a virus
			// from a ship this one should be hostile to, and white/1 otherwise. Each branch
			// refreshes LastProcessedFrame.
			if (VirusDrawInfo.MyShip != null)
			{
				if (MyScreenHubBase.OptionalShipInfo == VirusDrawInfo.MyShip)
				{
					VirusDrawInfo.LastProcessedFrame = Time.frameCount;
					VirusDrawInfo.MyNameLabel.color = Color.green;
					VirusDrawInfo.ExpandedTriangle.color = Color.green;
					VirusDrawInfo.HostileColorID = 0;
				}
				else if (MyScreenHubBase.OptionalShipInfo.ShouldBeHostileToShip(VirusDrawInfo.MyShip))
				{
					VirusDrawInfo.LastProcessedFrame = Time.frameCount;
					VirusDrawInfo.MyNameLabel.color = Color.red;
					VirusDrawInfo.ExpandedTriangle.color = Color.red;
					VirusDrawInfo.HostileColorID = 2;
				}
				else
				{
					VirusDrawInfo.LastProcessedFrame = Time.frameCount;
					VirusDrawInfo.MyNameLabel.color = Color.white;
					VirusDrawInfo.ExpandedTriangle.color = Color.white;
					VirusDrawInfo.HostileColorID = 1;
				}
			}
			else if (VirusDrawInfo.MyVirus != null)
			{
				// A row without a ship is red when its virus is installed on this ship and white
				// otherwise.
				if (MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_VIRUS).Contains(VirusDrawInfo.MyVirus))
				{
					VirusDrawInfo.LastProcessedFrame = Time.frameCount;
					VirusDrawInfo.MyNameLabel.color = Color.red;
					VirusDrawInfo.ExpandedTriangle.color = Color.red;
					VirusDrawInfo.HostileColorID = 2;
				}
				else
				{
					VirusDrawInfo.LastProcessedFrame = Time.frameCount;
					VirusDrawInfo.MyNameLabel.color = Color.white;
					VirusDrawInfo.ExpandedTriangle.color = Color.white;
					VirusDrawInfo.HostileColorID = 1;
				}
			}
			if (PLEncounterManager.Instance.GetCPEI() != null)
			{
				// Targets come from this ship's sensor objects that are ships. A ship counts if
				// the row's ship detects it, should be hostile to it and is not itself, or if the
				// virus is already installed on it.
				List<PLSensorObject> allSensorObjects = MyScreenHubBase.OptionalShipInfo.GetAllSensorObjects();
				foreach (PLSensorObject sensorObject in allSensorObjects)
				{
					if (!(sensorObject != null))
					{
						continue;
					}
					PLSensorObjectShip sensorShip = sensorObject as PLSensorObjectShip;
					if (!(sensorShip != null) || !(sensorShip.MyShipInfo != null))
					{
						continue;
					}
					if (VirusDrawInfo.MyShip != null && sensorShip.IsDetectedBy(VirusDrawInfo.MyShip) && VirusDrawInfo.MyShip.ShouldBeHostileToShip(sensorShip.MyShipInfo) && sensorShip.MyShipInfo != VirusDrawInfo.MyShip)
					{
						targetShips.Add(sensorShip.MyShipInfo);
					}
					else if (sensorShip.MyShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_VIRUS).Contains(VirusDrawInfo.MyVirus))
					{
						targetShips.Add(sensorShip.MyShipInfo);
					}
				}
			}
			// Targets are listed in TagID order.
			targetShips.Sort((PLShipInfoBase shipA, PLShipInfoBase shipB) => shipA.TagID.CompareTo(shipB.TagID));
			// Remaining time in whole seconds by integer division: 4500 ms left gives 4, while 800
			// ms gives 0 and the name is shown without a count.
			int secondsLeft = VirusDrawInfo.MyVirus.InitialTime + VirusDrawInfo.MyVirus.TimeLimitMs - PLServer.Instance.GetEstimatedServerMs();
			secondsLeft /= 1000;
			if (secondsLeft > 0)
			{
				VirusDrawInfo.MyNameLabel.text = VirusDrawInfo.MyVirus.Name + " (" + secondsLeft + ")";
			}
			else
			{
				VirusDrawInfo.MyNameLabel.text = VirusDrawInfo.MyVirus.Name;
			}
			string leftText = string.Empty;
			string rightText = string.Empty;
			bool isFirst = true;
			foreach (PLShipInfoBase targetShip in targetShips)
			{
				if (targetShip == null)
				{
					continue;
				}
				// Both labels get the same line breaks, so each target's name and status stay on
				// the same line.
				if (!isFirst)
				{
					leftText += "\n";
					rightText += "\n";
				}
				// Non-player ships are prefixed with their tag character.
				if (!targetShip.GetIsPlayerShip())
				{
					char tagChar = PLGlobal.getTagChar(targetShip.TagID);
					leftText = leftText + "( " + tagChar + " ) ";
				}
				// Raw names longer than 30 characters are shown as the first 24 characters of the
				// formatted name followed by an ellipsis.
				if (targetShip.ShipName.Length > 30)
				{
					leftText = leftText + PLReadableStringManager.Instance.GetFormattedResultFromInputString(targetShip.ShipName).Substring(0, 24) + " . . . ";
				}
				else
				{
					leftText += PLReadableStringManager.Instance.GetFormattedResultFromInputString(targetShip.ShipName);
				}
				// A status is shown only if this ship detects the target and the target is tagged
				// (TagID not -1) or is a player ship; otherwise the status is NO SIGNAL.
				if (targetShip.MySensorObjectShip != null && (targetShip.TagID != -1 || targetShip.GetIsPlayerShip()) && targetShip.MySensorObjectShip.IsDetectedBy(MyScreenHubBase.OptionalShipInfo))
				{
					// Status precedence is: currently infected with a countdown (or DONE once the
					// infection time has run out), then a completed infection, then the attempt
					// count, then a dash.
					if (targetShip.HasVirus(VirusDrawInfo.MyVirus))
					{
						// Infection time left is InfectionTimeLimitMs minus the time elapsed since
						// InitialInfectionTime. A 20000 ms limit with 12600 ms elapsed leaves 7400
						// ms, which prints as 7s.
						int infectionMsLeft = VirusDrawInfo.MyVirus.InfectionTimeLimitMs - (PLServer.Instance.GetEstimatedServerMs() - VirusDrawInfo.MyVirus.InitialInfectionTime);
						if (infectionMsLeft > 0f)
						{
							rightText = rightText + "ЗАРАЖЕН (" + (infectionMsLeft / 1000f).ToString("0") + "s)";
						}
						else
						{
							rightText += "DONE";
						}
					}
					else if (VirusDrawInfo.MyVirus.InfectionCompletedOnShips.Contains(targetShip.ShipID))
					{
						rightText += "DONE";
					}
					else if (VirusDrawInfo.MyVirus.AttemptCounterMap.ContainsKey(targetShip.ShipID))
					{
						rightText = rightText + "ATTEMPT " + VirusDrawInfo.MyVirus.AttemptCounterMap[targetShip.ShipID];
					}
					else
					{
						rightText += "-";
					}
				}
				else
				{
					rightText += "NO SIGNAL";
				}
				if (VirusDrawInfo.IsExpanded)
				{
					height += 25f;
				}
				isFirst = false;
			}
			VirusDrawInfo.MyTargetShipsLabelLeft.text = leftText;
			VirusDrawInfo.MyTargetShipsLabelRight.text = rightText;
			// The hit test is in screen pixels: the row covers y from -yOffset to -yOffset +
			// LerpedHeight across the full 512 width. The first row at height 60 spans Rect(0, 50,
			// 512, 60).
			if (new Rect(0f, 0f - yOffset, 512f, VirusDrawInfo.LerpedHeight).Contains(mouseScreenPos))
			{
				VirusDrawInfo.MyNameLabel.alpha = 1f;
				if (IsCapturingMouse && mouseUpFrame)
				{
					// Clearing mouseUpFrame consumes the click, so one release toggles at most one
					// row.
					mouseUpFrame = false;
					VirusDrawInfo.IsExpanded = !VirusDrawInfo.IsExpanded;
				}
			}
			else
			{
				VirusDrawInfo.MyNameLabel.alpha = 0.5f;
			}
			VirusDrawInfo.ExpandedTriangle.alpha = VirusDrawInfo.MyNameLabel.alpha;
			// ExpansionPercent eases towards 1 or 0. It turns the triangle from 90 degrees
			// (collapsed) to 0 (open) and scales the alpha of the description and target labels by
			// the name's alpha, which is 1 when hovered and 0.5 otherwise.
			if (VirusDrawInfo.IsExpanded)
			{
				VirusDrawInfo.ExpansionPercent = Mathf.Lerp(VirusDrawInfo.ExpansionPercent, 1f, Time.deltaTime * 5f);
				height += 30f;
			}
			else
			{
				VirusDrawInfo.ExpansionPercent = Mathf.Lerp(VirusDrawInfo.ExpansionPercent, 0f, Time.deltaTime * 5f);
			}
			VirusDrawInfo.ExpandedTriangle.transform.localRotation = Quaternion.Euler(Vector3.Lerp(new Vector3(0f, 0f, 90f), new Vector3(0f, 0f, 0f), VirusDrawInfo.ExpansionPercent));
			VirusDrawInfo.MyDescLabel.alpha = VirusDrawInfo.ExpansionPercent * VirusDrawInfo.MyNameLabel.alpha;
			VirusDrawInfo.MyTargetShipsLabelLeft.alpha = VirusDrawInfo.ExpansionPercent * VirusDrawInfo.MyNameLabel.alpha;
			VirusDrawInfo.MyTargetShipsLabelRight.alpha = VirusDrawInfo.ExpansionPercent * VirusDrawInfo.MyNameLabel.alpha;
			VirusDrawInfo.VirusRoot.transform.localPosition = new Vector3(-256f, 256f + yOffset);
			// The new height is only a target; layout uses LerpedHeight, so spacing follows the
			// eased value.
			VirusDrawInfo.TargetHeight = height;
			yOffset -= VirusDrawInfo.LerpedHeight;
			// targetShips is reused across rows, so it is emptied after each one.
			targetShips.Clear();
		}
	}

	/// <summary>
	/// Requires the base setup plus the virus panel that SetupUI creates.
	/// </summary>
	public override bool UIIsSetup()
	{
		if (base.UIIsSetup())
		{
			return VirusPanel != null;
		}
		return false;
	}
}
