/*
 * Sets up the pre-game scene on its first frame. It frees and shows the cursor, gives each
 * graveyard a new random layout, opens the main menu and marks the encounter manager as being in
 * pre-game.
 */
using System;
using UnityEngine;

public class PLPreGame : MonoBehaviour
{
	public PLPreGame()
	{
	}

	private void Start()
	{
		Cursor.visible = true;
		Cursor.lockState = CursorLockMode.None;
		foreach (PLRandomChildItem plrandomChildItem in this.AllGraveyards)
		{
			if (plrandomChildItem != null)
			{
				// The integer Range leaves out its upper bound, so each seed falls between 0 and
				// 49999. Null entries in the array are skipped.
				plrandomChildItem.GenerateFromSeed(UnityEngine.Random.Range(0, 50000));
			}
		}
		PLNetworkManager.Instance.MainMenu.Open();
		PLEncounterManager.Instance.IsInPreGame = true;
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
	}

	public PLNetworkManager networkManager;

	public GUIStyle guiStyleNameTextField;

	public GameObject ShipPreviewCamera;

	private GameObject[] ShipPreviewGameObjects;

	private GameObject ShipPreviewCameraGameObject;

	private Vector3 previewCameraLoc;

	private float shipSpacingX = 250f;

	private int shipPreviewID;

	private int maxShipPreviewID;

	private float previewCameraZoom;

	public PLRandomChildItem[] AllGraveyards;
}
