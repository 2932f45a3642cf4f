/*
 * Small star map screen panned and zoomed with the numeric keypad. SetupUI mirrors the background
 * panel vertically and places an empty galaxy object inside a clipping panel. Update applies
 * cameraPosition and cameraScale to that object, with its y scale negated, before reading the
 * keys, so a key press shows on the following frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLSmallStarMapScreen : PLUIScreen
{
	private Vector2 cameraPosition;

	private float cameraScale = 1f;

	private List<PLStarMapLocationDrawInfo> AllDrawInfos = new List<PLStarMapLocationDrawInfo>();

	private UIPanel ClippingPanel;

	private GameObject GalaxyPanel;

	private UISprite StarmapPanel;

	protected override void Start()
	{
		base.Start();
		ScreenID = 6;
		MyRootPanel.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
	}

	protected override void SetupUI()
	{
		base.SetupUI();
		StarmapPanel = CreatePanel("Карта", Vector3.zero, new Vector2(512f, 512f), Color.white);
		// Negating the y scale and the y position mirrors the panel across its x axis.
		StarmapPanel.cachedTransform.localScale = new Vector3(1f, -1f, 1f);
		StarmapPanel.cachedTransform.localPosition = new Vector3(StarmapPanel.cachedTransform.localPosition.x, 0f - StarmapPanel.cachedTransform.localPosition.y, StarmapPanel.cachedTransform.localPosition.z);
		ClippingPanel = CreateClippingPanel("StarmapClipping", Vector3.zero, new Vector2(512f, 512f));
		GalaxyPanel = new GameObject();
		GalaxyPanel.transform.parent = ClippingPanel.cachedTransform;
	}

	public override void Update()
	{
		Vector2 mouseInUISpace = screenPointToUI(new Vector3(MouseLoc.x * 512f, MouseLoc.y * 512f, 0f));
		base.Update();
		GalaxyPanel.transform.localPosition = new Vector3(cameraPosition.x, cameraPosition.y, 0f);
		GalaxyPanel.transform.localScale = new Vector3(cameraScale, 0f - cameraScale, cameraScale);
		// Panning runs at 30 units per second times cameraScale, so at scale 2 the map moves 60
		// units per second; keypad 9 and 3 change the scale by 1.2 per second.
		float panSpeed = 30f;
		if (Input.GetKey(KeyCode.Keypad8))
		{
			cameraPosition.y += Time.deltaTime * panSpeed * cameraScale;
		}
		if (Input.GetKey(KeyCode.Keypad2))
		{
			cameraPosition.y -= Time.deltaTime * panSpeed * cameraScale;
		}
		if (Input.GetKey(KeyCode.Keypad4))
		{
			cameraPosition.x += Time.deltaTime * panSpeed * cameraScale;
		}
		if (Input.GetKey(KeyCode.Keypad6))
		{
			cameraPosition.x -= Time.deltaTime * panSpeed * cameraScale;
		}
		if (Input.GetKey(KeyCode.Keypad9))
		{
			cameraScale += Time.deltaTime * 1.2f;
		}
		if (Input.GetKey(KeyCode.Keypad3))
		{
			cameraScale -= Time.deltaTime * 1.2f;
		}
	}
}
