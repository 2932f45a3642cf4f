/*
 * Shows the interior only while the viewed pawn stands at this object's teleport location. Start
 * caches the renderers, lights and disable components under InteriorParent, inactive ones
 * included, and Update toggles them all only when visibility changes.
 */
using UnityEngine;

public class PLBoardableSpaceObject : PLMonoBehaviour
{
	public GameObject InteriorParent;

	public PLTeleportationLocationInstance MyTLI;

	public PLTeleportationTargetInstance MyTTI;

	public bool InteriorIsAttachedToExterior;

	private Renderer[] MyRenderers;

	private Light[] MyLights;

	private PLDisableLight[] MyDSLs;

	private PLDisableObject[] MyDSOs;

	/// <summary>
	/// Starts true, so the first Update hides the interior unless the pawn is already inside.
	/// </summary>
	private bool IsVisible = true;

	protected override void Start()
	{
		base.Start();
		MyRenderers = InteriorParent.GetComponentsInChildren<Renderer>(includeInactive: true);
		MyLights = InteriorParent.GetComponentsInChildren<Light>(includeInactive: true);
		MyDSOs = InteriorParent.GetComponentsInChildren<PLDisableObject>(includeInactive: true);
		MyDSLs = InteriorParent.GetComponentsInChildren<PLDisableLight>(true);
		if (MyTLI != null && MyTLI.OptionalPathNetwork != null)
		{
			MyTLI.OptionalPathNetwork.BuildIfNecessary();
		}
	}

	protected override void Update()
	{
		base.Update();
		// With no viewed pawn the interior stays hidden.
		bool visible = false;
		if (PLNetworkManager.Instance.ViewedPawn != null)
		{
			visible = PLNetworkManager.Instance.ViewedPawn.MyCurrentTLI == MyTLI;
		}
		if (visible == IsVisible)
		{
			return;
		}
		IsVisible = visible;
		Renderer[] myRenderers = MyRenderers;
		foreach (Renderer renderer in myRenderers)
		{
			// Null checks skip components destroyed since Start cached them.
			if (renderer != null)
			{
				renderer.enabled = IsVisible;
			}
		}
		PLDisableObject[] myDSOs = MyDSOs;
		foreach (PLDisableObject disableObject in myDSOs)
		{
			if (disableObject != null)
			{
				disableObject.enabled = IsVisible;
			}
		}
		PLDisableLight[] myDSLs = MyDSLs;
		foreach (PLDisableLight disableLight in myDSLs)
		{
			if (disableLight != null)
			{
				disableLight.enabled = IsVisible;
			}
		}
		Light[] myLights = MyLights;
		foreach (Light light in myLights)
		{
			if (light != null)
			{
				light.enabled = IsVisible;
			}
		}
	}
}
