/*
 * Carries scenario state across scene loads and decides each frame whether the cursor is locked
 * for play or freed for menus. Start makes the object persistent and zeroes ScenarioTime, which
 * Update then advances by frame time. LateUpdate reads menu, dialogue, input and camera state to
 * set the cursor and to enable or disable the local pawn's mouse looks.
 */
using System;
using UnityEngine;

public class PLLevelSync : MonoBehaviour
{
	protected virtual void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(this);
		this.ResetScenario();
	}

	public void SetDialogue(bool isInDialogue)
	{
		this.InDialogue = isInDialogue;
	}

	public bool IsInDialogue()
	{
		return this.InDialogue;
	}

	public void ResetScenario()
	{
		this.ScenarioTime = 0f;
	}

	public void UpdateShips()
	{
		
	}

	protected virtual void Update()
	{
		this.ScenarioTime += Time.deltaTime;
	}

	protected virtual void LateUpdate()
	{
		bool flag = false;
		bool flag2 = false;
		if (PLNetworkManager.Instance.CurrentGame != null)
		{
			flag2 = PLNetworkManager.Instance.CurrentGame.ShouldShowClassSelectionScreen();
		}
		// Locking needs no open screen: unlock_mouse not held unless the pawn's jetpack is active,
		// help tips not held, and no class selection, pregame, ship picking, main menu, tab menu,
		// dialogue actor, container, trader or order menu; a null DialogueMenu also keeps the
		// cursor free.
		bool flag3 = (!PLInput.Instance.GetButton(PLInput.EInputActionName.unlock_mouse) || (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.MyController != null && PLNetworkManager.Instance.MyLocalPawn.MyController.JetpackActive)) && !PLInput.Instance.GetButton(PLInput.EInputActionName.show_help_tips) && !flag2 && !flag && !this.IsInPreGame && !PLNetworkManager.Instance.IsPickingShip && !PLNetworkManager.Instance.MainMenu.IsActive() && !PLTabMenu.Instance.TabMenuActive && PLTabMenu.Instance.DialogueMenu != null && PLTabMenu.Instance.DialogueMenu.CurrentActorInstance == null && PLTabMenu.Instance.TargetContainer == null && PLTabMenu.Instance.ItemShopMenu.GetTraderInfo() == null && !PLTabMenu.Instance.IsDisplayingOrderMenu();
		if (flag3)
		{
			Cursor.visible = false;
			Cursor.lockState = CursorLockMode.Locked;
			bool flag4 = true;
			// Mouse look is enabled only while the camera is in LocalPawn mode, or when no camera
			// system exists.
			if (PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() != "LocalPawn")
			{
				flag4 = false;
			}
			if (PLNetworkManager.Instance.MyLocalPawn != null)
			{
				foreach (PLMouseLook plmouseLook in PLNetworkManager.Instance.MyLocalPawn.MyMouseLooks)
				{
					plmouseLook.LocalInputEnabled = flag4;
				}
				return;
			}
		}
		else
		{
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
			if (PLNetworkManager.Instance.MyLocalPawn)
			{
				foreach (PLMouseLook plmouseLook2 in PLNetworkManager.Instance.MyLocalPawn.MyMouseLooks)
				{
					plmouseLook2.LocalInputEnabled = false;
				}
			}
		}
	}

	public int ScenarioID;

	public int PlayerShipTypeID;

	public int LoadedShipTypeID;

	public UnityEngine.Object[] ShipPrefabs;

	public UnityEngine.Object[] ShipExteriors;

	protected bool InDialogue;

	public float ScenarioTime;

	public PLShipInfo PlayerShip;

	protected PLPersistantEncounterInstance CurrentPersistantEncounterInstance;

	protected PLEncounterInstance CurrentEncounterInstance;

	public bool IsInPreGame = true;

	private float LocalPawnTimeWithActiveScreen;
}
