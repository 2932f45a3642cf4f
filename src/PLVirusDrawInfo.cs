/*
 * Serializable state for one virus screen row: its widgets, virus and owning ship, expansion and
 * height easing values, sort group and the last frame it was refreshed.
 */
using System;
using UnityEngine;

[Serializable]
public class PLVirusDrawInfo
{
	public UIWidget VirusRoot;

	public PLVirus MyVirus;

	public UILabel MyNameLabel;

	public UILabel MyDescLabel;

	public UILabel MyTargetShipsLabelLeft;

	public UILabel MyTargetShipsLabelRight;

	public bool IsExpanded;

	public float ExpansionPercent;

	public float LerpedHeight;

	public float TargetHeight;

	public UITexture ExpandedTriangle;

	public PLShipInfoBase MyShip;

	public int HostileColorID;

	public int LastProcessedFrame;
}
