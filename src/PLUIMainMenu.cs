/*
 * Handles the title screen buttons; each pushes a menu onto the network manager's menu stack and
 * plays a click sound, and most do nothing while a menu that cannot be closed is open. Update
 * switches the canvas between screen-space overlay and world space as VR turns on or off, and
 * keeps it near the in-game UI attach point. It shows the title visuals only in pre-game and only
 * when none of the listed full-screen menus is on top. While the visuals are visible it refreshes
 * the discovery percentage, the default selection and the new cosmetic marker, using the Canvas
 * and CanvasScaler cached in Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.XR;

public class PLUIMainMenu : MonoBehaviour
{
	private void Awake()
	{
		PLUIMainMenu.Instance = this;
	}

	public void ClickPlay()
	{
		if (!PLNetworkManager.Instance.MainMenu.InMenuThatCannotBeClosed())
		{
			// With no stored player name, the name prompt opens instead of the join menu.
			if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("PlayerName") == string.Empty)
			{
				PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLInputPlayerNameMenu());
			}
			else
			{
				PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLJoinGameMenu());
			}
			PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		}
	}

	public void ClickStats()
	{
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLUIGameStatisticsMenu());
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
	}

	public void ClickOptions()
	{
		if (!PLNetworkManager.Instance.MainMenu.InMenuThatCannotBeClosed())
		{
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLVideoSettingsMenu());
			PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		}
	}

	public void ClickLoadGame()
	{
		if (!PLNetworkManager.Instance.MainMenu.InMenuThatCannotBeClosed())
		{
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLLoadGameMenu());
			PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		}
	}

	public void ClickManual()
	{
		if (!PLNetworkManager.Instance.MainMenu.InMenuThatCannotBeClosed())
		{
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLManualMenu());
			PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		}
	}

	public void ClickCustomize()
	{
		if (!PLNetworkManager.Instance.MainMenu.InMenuThatCannotBeClosed())
		{
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLCustomPawnMenu(null));
			PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		}
	}

	public void ClickCredits()
	{
		if (!PLNetworkManager.Instance.MainMenu.InMenuThatCannotBeClosed())
		{
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLCreditsMenu());
			PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		}
	}

	public void ClickQuit()
	{
		Application.Quit();
		PLMusic.PostEvent("play_titlemenu_ui_exit", base.gameObject);
	}

	private void Start()
	{
		this.MyCanvas = base.GetComponent<Canvas>();
		this.MyCanvasScaler = base.GetComponent<CanvasScaler>();
		PLGlobal.SafeGameObjectSetActive(this.NewCosmeticItemVisual, false);
	}

	/// <summary>
	/// Moves the canvas only in world-space mode and only when it is more than 1 unit away, since
	/// the squared distance is compared with 1. It keeps just the attach point's yaw so the canvas
	/// stays upright, and it scales the canvas down to a small world size.
	/// </summary>
	public void SetupPositionVR()
	{
		if (Vector3.SqrMagnitude(base.transform.position - PLInGameUI.Instance.UIAttach.position) > 1f && this.MyCanvas.renderMode == RenderMode.WorldSpace)
		{
			base.transform.position = PLInGameUI.Instance.UIAttach.position;
			base.transform.rotation = Quaternion.Euler(0f, PLInGameUI.Instance.UIAttach.rotation.eulerAngles.y, 0f);
			this.MyCanvas.transform.localScale = Vector3.one * 0.0015f;
		}
	}

	/// <summary>
	/// Must be started as a coroutine: it turns the canvas off at the end of one frame and back on
	/// at the end of the next.
	/// </summary>
	private IEnumerator LateSetupCanvas()
	{
		yield return new WaitForEndOfFrame();
		this.MyCanvas.enabled = false;
		yield return new WaitForEndOfFrame();
		this.MyCanvas.enabled = true;
		yield return new WaitForEndOfFrame();
		yield break;
	}

	private void Update()
	{
		bool enabled = XRSettings.enabled;
		// Comparing the VR flag with the current render mode means the switch runs only on the
		// frame the two disagree.
		if (enabled != (this.MyCanvas.renderMode == RenderMode.WorldSpace))
		{
			if (enabled)
			{
				this.MyCanvas.renderMode = RenderMode.WorldSpace;
				this.MyCanvasScaler.dynamicPixelsPerUnit = 1.7f;
				// Takes the first local pawn camera of the current camera subsystem as the
				// world-space camera.
				this.MyCanvas.worldCamera = PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0];
				this.SetupPositionVR();
			}
			else
			{
				this.MyCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
				this.MyCanvas.worldCamera = null;
			}
		}
		// A squared distance above 3 means the canvas is about 1.73 units away. SetupPositionVR
		// then does nothing unless the canvas is in world space.
		if (Vector3.SqrMagnitude(base.transform.position - PLInGameUI.Instance.UIAttach.position) > 3f)
		{
			this.SetupPositionVR();
		}
		bool active = false;
		// The title visuals show only when the main menu is enabled, the game is in pre-game, and
		// the top menu is either absent or not one of these four types.
		if (PLNetworkManager.Instance.MainMenu.MainMenuEnabled && PLEncounterManager.Instance.IsInPreGame && (PLNetworkManager.Instance.MainMenu.GetTopActiveMenu() == null || (PLNetworkManager.Instance.MainMenu.GetTopActiveMenu().GetType() != typeof(PLCreditsMenu) && PLNetworkManager.Instance.MainMenu.GetTopActiveMenu().GetType() != typeof(PLManualMenu) && PLNetworkManager.Instance.MainMenu.GetTopActiveMenu().GetType() != typeof(PLCustomPawnMenu) && PLNetworkManager.Instance.MainMenu.GetTopActiveMenu().GetType() != typeof(PLUIGameStatisticsMenu))))
		{
			active = true;
		}
		PLGlobal.SafeGameObjectSetActive(this.MainMenuVisuals, active);
		if (this.MainMenuVisuals.activeSelf)
		{
			this.PercentSectorsDiscovered.text = "Sector Types Discovered: " + (PLGameProgressManager.Instance.PercentSectorTypeVisted * 100f).ToString("0") + "%";
			// Passing null checks for any valid selection at all; without one, focus returns to
			// the default button.
			if (!PLInput.Instance.ValidSelectedGameObject(null))
			{
				PLInput.Instance.SetSelectedGameObject(this.DefaultSelectedGO, 5f);
			}
			bool active2 = false;
			// Checks cosmetic categories 0 to 3 and stops at the first one with new items.
			for (int i = 0; i < 4; i++)
			{
				active2 |= PLUIPawnAppearanceMenu.Instance.AreNewItemsAvailableForType(i);
				if (active2)
				{
					break;
				}
			}
			PLGlobal.SafeGameObjectSetActive(this.NewCosmeticItemVisual, active2);
		}
	}

	public static PLUIMainMenu Instance;

	private Canvas MyCanvas;

	private CanvasScaler MyCanvasScaler;

	public GameObject MainMenuVisuals;

	public GameObject DefaultSelectedGO;

	public GameObject NewCosmeticItemVisual;

	public Text PercentSectorsDiscovered;
}
