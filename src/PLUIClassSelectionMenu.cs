/*
 * Drives a class-selection menu. Start tints five class buttons from the global class colours.
 * While the visuals are active, Update refreshes each frame the input focus, the Ready button's
 * state, the scale and dimming of each button, the class description and the player name shown for
 * each class. The click handlers send Photon RPCs: SelectClassID sends to all clients, and
 * ClickReady sends to the master client. Awake publishes the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLUIClassSelectionMenu : PLUIMenu
{
	private void Awake()
	{
		PLUIClassSelectionMenu.Instance = this;
	}

	public void ClickReady()
	{
		PLMusic.PostEvent("play_sx_playermenu_click_major", base.gameObject);
		// If the game is already running, Ready asks to start the local player. Otherwise only a
		// player with class ID 0, or any player in an internal build, may ask to start the game.
		if (PLServer.Instance.GameHasStarted)
		{
			PLServer.Instance.photonView.RPC("StartPlayer", PhotonTargets.MasterClient, new object[]
			{
				PLNetworkManager.Instance.LocalPlayerID
			});
			return;
		}
		if (PLNetworkManager.Instance.LocalPlayer != null && (PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 || PLNetworkManager.Instance.IsInternalBuild) && !PLServer.Instance.GameHasStarted)
		{
			PLServer.Instance.photonView.RPC("ServerCaptainStartGame", PhotonTargets.MasterClient, new object[]
			{
				PLNetworkManager.Instance.LocalPlayerID
			});
		}
	}

	private void Start()
	{
		// There are five fixed slots, so ClassButtons and ClassColors need at least five entries.
		// The normal colour is 90% of the class colour, so highlighting brightens the button.
		for (int i = 0; i < 5; i++)
		{
			ColorBlock colors = this.ClassButtons[i].colors;
			colors.normalColor = PLGlobal.Instance.ClassColors[i] * 0.9f;
			colors.highlightedColor = PLGlobal.Instance.ClassColors[i];
			this.ClassButtons[i].colors = colors;
		}
	}

	protected override void Update()
	{
		base.Update();
		if (this.lifetime > 1f && !this.orientationReset)
		{
			this.orientationReset = true;
		}
		if (this.Visuals.activeSelf)
		{
			PLUIPawnAppearanceMenu.Instance.ResetMenuOrientation();
			PLUIPawnAppearanceMenu.Instance.MenuTarget = PLNetworkManager.Instance.LocalPlayer;
		}
		this.lifetime += Time.deltaTime;
		if (this.Visuals.activeSelf && PLServer.Instance != null)
		{
			// When focus is outside this menu, select the first class nobody holds. For example,
			// if classes 0 and 1 are taken, button 2 gets focus.
			if (!PLInput.Instance.ValidSelectedGameObject(this.Visuals.transform))
			{
				for (int i = 0; i < 5; i++)
				{
					if (PLServer.Instance.GetCachedFriendlyPlayerOfClass(i) == null)
					{
						PLInput.Instance.SetSelectedGameObject(this.ClassButtons[i].gameObject, 5f);
						break;
					}
				}
			}
			// This uses the same test as ClickReady, so the button is clickable only when a click
			// would send an RPC.
			this.ReadyButton.interactable = (PLNetworkManager.Instance.LocalPlayer != null && (PLServer.Instance.GameHasStarted || PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 || PLNetworkManager.Instance.IsInternalBuild));
			for (int j = 0; j < 5; j++)
			{
				ColorBlock colors = this.ClassButtons[j].colors;
				if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == j)
				{
					// Each frame moves the scale toward its target by deltaTime×5 of the remaining
					// gap, about 8% at 60 fps. The clamp makes very long frames snap to the target
					// instead of overshooting.
					this.ClassButtons[j].transform.localScale = Mathf.Lerp(this.ClassButtons[j].transform.localScale.x, 1.1f, Mathf.Clamp01(Time.deltaTime * 5f)) * Vector3.one;
					colors.colorMultiplier = 1f;
				}
				else
				{
					this.ClassButtons[j].transform.localScale = Mathf.Lerp(this.ClassButtons[j].transform.localScale.x, 0.9f, Mathf.Clamp01(Time.deltaTime * 5f)) * Vector3.one;
					colors.colorMultiplier = 0.75f;
				}
				this.ClassButtons[j].colors = colors;
			}
			// A class ID of -1 means no class. Any other ID indexes ClassDesc directly.
			if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() != -1)
			{
				this.ClassInfo.text = PLGlobal.Instance.ClassDesc[PLNetworkManager.Instance.LocalPlayer.GetClassID()];
			}
			else
			{
				this.ClassInfo.text = string.Empty;
			}
			for (int k = 0; k < 5; k++)
			{
				PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(k);
				if (cachedFriendlyPlayerOfClass != null)
				{
					PLGlobal.SafeLabelSetText(this.Class_PlayerName[k], PLReadableStringManager.Instance.GetFormattedResultFromInputString(cachedFriendlyPlayerOfClass.GetPlayerName(false)));
				}
				else
				{
					// A dash marks a class that no friendly player holds.
					PLGlobal.SafeLabelSetText(this.Class_PlayerName[k], "-");
				}
			}
		}
	}

	public void SelectClassID(int inID)
	{
		PLMusic.PostEvent("play_titlemenu_ui_click", base.gameObject);
		// An ID of -1 means no local player ID is assigned yet, so no RPC is sent.
		if (PLNetworkManager.Instance.LocalPlayerID != -1)
		{
			PLServer.Instance.photonView.RPC("SetPlayerAsClassID", PhotonTargets.All, new object[]
			{
				PLNetworkManager.Instance.LocalPlayerID,
				inID
			});
		}
	}

	public static PLUIClassSelectionMenu Instance;

	public Button[] ClassButtons;

	public Text[] Class_PlayerName;

	public Text ClassInfo;

	public Button ReadyButton;

	private float lifetime;

	private bool orientationReset;
}
