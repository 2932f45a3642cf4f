/*
 * Plain holders that tie a teleporter location or target instance to the widgets
 * PLTeleportationScreen creates for it. The screen fills, positions, sorts and destroys them, and
 * each target keeps a link back to its location row.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLTeleporterLocationDrawObject
{
	public UIWidget RootPanel;

	public UILabel NameLabel;

	public UILabel TypeLabel;

	public UISprite BGSprite;

	public PLTeleportationLocationInstance MyTLI;

	public List<PLTeleporterTargetDrawObject> AllChildTargets = new List<PLTeleporterTargetDrawObject>();

	public float TotalDistOfAllTTIs_ForSorting;
}

public class PLTeleporterTargetDrawObject
{
	public UIWidget RootPanel;

	public UILabel NameLabel;

	public UILabel DistLabel;

	public UISprite BGSprite;

	public UISprite SelectButton;

	public UILabel SelectButtonLabel;

	public PLTeleporterLocationDrawObject LocationDrawObject;

	public PLTeleportationTargetInstance MyTTI;

	public PLSensorObject SensorObject;
}
