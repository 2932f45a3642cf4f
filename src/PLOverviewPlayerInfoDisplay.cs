/*
 * Shows one crew slot in the overview: the player's name, class label, a background in the class
 * colour and up to four action buttons. When MyPlayer is null it shows a placeholder with add-bot
 * buttons instead. Update refreshes only when the player, class, health or talking state changes,
 * when the server reports a class change, or after a random 0.7 to 2 seconds; it then rebuilds the
 * buttons through UpdateButtons. Button labels link the two halves: UpdateButtons writes the text
 * from GetStringFromButtonType, and OnButtonPress matches that same text to choose the action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PLOverviewPlayerInfoDisplay : MonoBehaviour
{
	private enum EPlayerButtonType
	{
		E_VIEW_TALENTS,
		E_VIEW_ITEMS,
		E_ADD_BOT_PILOT,
		E_ADD_BOT_SCI,
		E_ADD_BOT_WEAP,
		E_ADD_BOT_ENG,
		E_SHOW_HP,
		E_REMOVE_BOT,
		E_KICK,
		E_MUTE,
	}

	public Text PlayerName;

	public Text ClassName;

	public Image BG;

	public PLTabMenuPlayerInfoButton[] Buttons;

	public PLPlayer MyPlayer;

	public int ClassID;

	private float LastButtonPressProcessTime;

	/// <summary>
	/// Rebuilt on each refresh; its order decides which Buttons slot shows which action.
	/// </summary>
	private List<EPlayerButtonType> ButtonsActiveTypes = new List<EPlayerButtonType>();

	private PLPlayer cached_DisplayedPlayer;

	private float cached_LastUpdatedPlayerInfoTime;

	private int cached_DisplayedPlayerClass = -1;

	private float cached_DisplayedPlayerHealth;

	private bool cached_DisplayedPlayerIsTalking;

	private void Update()
	{
		int num = ((MyPlayer != null) ? MyPlayer.GetClassID() : (-1));
		float num2 = ((MyPlayer != null && MyPlayer.GetPawn() != null) ? MyPlayer.GetPawn().Health : 0f);
		bool flag = ((MyPlayer != null) ? MyPlayer.TS_IsTalking : false);
		// Setting the timestamp to zero makes the time check below pass, so the slot refreshes
		// after the server's class cache changes.
		if (PLServer.Instance != null && PLServer.Instance.LocalCachedPlayerByClass_LastChangedTime > cached_LastUpdatedPlayerInfoTime)
		{
			cached_LastUpdatedPlayerInfoTime = 0f;
		}
		// The random threshold is drawn again every frame, which spreads the periodic refreshes
		// out instead of keeping a fixed interval.
		if (MyPlayer != cached_DisplayedPlayer || cached_DisplayedPlayerClass != num || Time.time - cached_LastUpdatedPlayerInfoTime > UnityEngine.Random.Range(0.7f, 2f) || cached_DisplayedPlayerHealth != num2 || cached_DisplayedPlayerIsTalking != flag)
		{
			cached_DisplayedPlayer = MyPlayer;
			cached_LastUpdatedPlayerInfoTime = Time.time;
			cached_DisplayedPlayerHealth = num2;
			cached_DisplayedPlayerIsTalking = flag;
			if (MyPlayer == null)
			{
				PLGlobal.SafeLabelSetText(PlayerName, "Доступные роли");
				// The class label is only rewritten when the class ID changes, and then the cached
				// ID is updated.
				if (cached_DisplayedPlayerClass != num)
				{
					PLGlobal.SafeLabelSetText(ClassName, string.Empty);
					cached_DisplayedPlayerClass = num;
				}
				BG.color = Color.gray * 0.1f;
			}
			else
			{
				PlayerName.text = PLReadableStringManager.Instance.GetFormattedResultFromInputString(MyPlayer.GetPlayerName(true));
				if (cached_DisplayedPlayerClass != num)
				{
					switch (num)
					{
					case 0:
						PLGlobal.SafeLabelSetText(ClassName, "Капитан");
						break;
					case 1:
						PLGlobal.SafeLabelSetText(ClassName, "Пилот");
						break;
					case 2:
						PLGlobal.SafeLabelSetText(ClassName, "Ученый");
						break;
					case 3:
						PLGlobal.SafeLabelSetText(ClassName, "Оружейный специалист");
						break;
					case 4:
						PLGlobal.SafeLabelSetText(ClassName, "Инженер");
						break;
					default:
						PLGlobal.SafeLabelSetText(ClassName, string.Empty);
						break;
					}
					cached_DisplayedPlayerClass = num;
				}
				Color color = Color.white;
				// Class -1 uses gray; any other ID indexes ClassColors directly.
				color = ((MyPlayer.GetClassID() == -1) ? Color.gray : PLGlobal.Instance.ClassColors[MyPlayer.GetClassID()]);
				BG.color = color * 0.5f;
				ClassName.color = color;
			}
			UpdateButtons();
		}
	}

	public void OnButtonPress(PLTabMenuPlayerInfoButton inButton)
	{
		// A press within 0.1 seconds of the last processed one is ignored. The timestamp only
		// moves when a press passes this check.
		if (!(Time.time - LastButtonPressProcessTime < 0.1f))
		{
			LastButtonPressProcessTime = Time.time;
			if (!PLNetworkManager.IsActiveMenuOpen() && PLTabMenu.Instance.TabMenuActive)
			{
				if (MyPlayer == null)
				{
					// The action is chosen by comparing the button's label text, so these strings
					// must match GetStringFromButtonType exactly. The number sent is the class ID
					// of the bot to add.
					if (inButton.m_Label.text == "Add PiBot")
					{
						PLServer.Instance.photonView.RPC("ServerAddCrewBotPlayer", PhotonTargets.MasterClient, 1);
					}
					if (inButton.m_Label.text == "Add SciBot")
					{
						PLServer.Instance.photonView.RPC("ServerAddCrewBotPlayer", PhotonTargets.MasterClient, 2);
					}
					if (inButton.m_Label.text == "Add WeapBot")
					{
						PLServer.Instance.photonView.RPC("ServerAddCrewBotPlayer", PhotonTargets.MasterClient, 3);
					}
					if (inButton.m_Label.text == "Add EngBot")
					{
						PLServer.Instance.photonView.RPC("ServerAddCrewBotPlayer", PhotonTargets.MasterClient, 4);
					}
				}
				else
				{
					if (inButton.m_Label.text == "Remove Bot")
					{
						PLServer.Instance.photonView.RPC("ServerRemoveCrewBotPlayer", PhotonTargets.MasterClient, MyPlayer.GetPlayerID());
					}
					if (inButton.m_Label.text == "Kick")
					{
						PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLKickPlayerMenu(MyPlayer));
					}
					if (inButton.m_Label.text == "Mute")
					{
						MyPlayer.TS_IsMuted = true;
						// Resetting the timestamp makes the next Update refresh, so the button
						// label switches between Mute and Unmute.
						cached_LastUpdatedPlayerInfoTime = 0f;
						PLVoiceChatManager.Instance.MuteClient(MyPlayer.TS_ClientID);
					}
					if (inButton.m_Label.text == "Unmute")
					{
						MyPlayer.TS_IsMuted = false;
						cached_LastUpdatedPlayerInfoTime = 0f;
						PLVoiceChatManager.Instance.UnmuteClient(MyPlayer.TS_ClientID);
					}
				}
			}
		}
	}

	private void UpdateButtons()
	{
		ButtonsActiveTypes.Clear();
		if (MyPlayer == null)
		{
			// Add-bot buttons appear only for a local player of class 0: one for each class from 1
			// to 4 that has no cached friendly player.
			if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
			{
				if (PLServer.Instance.GetCachedFriendlyPlayerOfClass(1) == null)
				{
					ButtonsActiveTypes.Add(EPlayerButtonType.E_ADD_BOT_PILOT);
				}
				if (PLServer.Instance.GetCachedFriendlyPlayerOfClass(2) == null)
				{
					ButtonsActiveTypes.Add(EPlayerButtonType.E_ADD_BOT_SCI);
				}
				if (PLServer.Instance.GetCachedFriendlyPlayerOfClass(3) == null)
				{
					ButtonsActiveTypes.Add(EPlayerButtonType.E_ADD_BOT_WEAP);
				}
				if (PLServer.Instance.GetCachedFriendlyPlayerOfClass(4) == null)
				{
					ButtonsActiveTypes.Add(EPlayerButtonType.E_ADD_BOT_ENG);
				}
			}
		}
		else
		{
			if (MyPlayer.IsBot && PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
			{
				ButtonsActiveTypes.Add(EPlayerButtonType.E_REMOVE_BOT);
			}
			ButtonsActiveTypes.Add(EPlayerButtonType.E_SHOW_HP);
			if (PLNetworkManager.Instance.LocalPlayer != MyPlayer && MyPlayer.TS_ValidClientID && PLVoiceChatManager.Instance.GetIsFullyStarted())
			{
				ButtonsActiveTypes.Add(EPlayerButtonType.E_MUTE);
			}
			// Kick needs a local player of class 0 and a target that is not a bot, has a network
			// player, is not class 0 and is not the master client.
			if (!MyPlayer.IsBot && PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0 && MyPlayer.GetPhotonPlayer() != null && MyPlayer.GetClassID() != 0 && !MyPlayer.GetPhotonPlayer().isMasterClient)
			{
				ButtonsActiveTypes.Add(EPlayerButtonType.E_KICK);
			}
		}
		// Up to four slots are filled, and slots past Buttons.Length are skipped. Slots beyond the
		// active count have their label hidden.
		for (int i = 0; i < 4; i++)
		{
			if (i >= Buttons.Length)
			{
				continue;
			}
			Buttons[i].MyPID = this;
			if (i < ButtonsActiveTypes.Count)
			{
				if (Buttons[i].m_Label != null && !Buttons[i].m_Label.gameObject.activeSelf)
				{
					Buttons[i].m_Label.gameObject.SetActive(true);
				}
				Buttons[i].m_Label.text = GetStringFromButtonType(ButtonsActiveTypes[i]);
			}
			else if (Buttons[i].m_Label != null && Buttons[i].m_Label.gameObject.activeSelf)
			{
				Buttons[i].m_Label.gameObject.SetActive(false);
			}
		}
	}

	private string GetStringFromButtonType(EPlayerButtonType inType)
	{
		switch (inType)
		{
		case EPlayerButtonType.E_ADD_BOT_PILOT:
			return "Add PiBot";
		case EPlayerButtonType.E_ADD_BOT_SCI:
			return "Add SciBot";
		case EPlayerButtonType.E_ADD_BOT_WEAP:
			return "Add WeapBot";
		case EPlayerButtonType.E_ADD_BOT_ENG:
			return "Add EngBot";
		case EPlayerButtonType.E_REMOVE_BOT:
			return "Remove Bot";
		case EPlayerButtonType.E_VIEW_TALENTS:
			return "Talents";
		case EPlayerButtonType.E_VIEW_ITEMS:
			return "Items";
		case EPlayerButtonType.E_KICK:
			return "Kick";
		case EPlayerButtonType.E_MUTE:
			if (MyPlayer != null && MyPlayer.TS_IsMuted)
			{
				return "Unmute";
			}
			return "Mute";
		case EPlayerButtonType.E_SHOW_HP:
			if (MyPlayer != null && MyPlayer.GetPawn() != null)
			{
				// Health and max health are shown rounded to whole numbers, for example 73/100.
				return MyPlayer.GetPawn().Health.ToString("0") + "/" + MyPlayer.GetPawn().MaxHealth.ToString("0");
			}
			return "-";
		default:
			return string.Empty;
		}
	}
}
