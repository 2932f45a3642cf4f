/*
 * A long-range hail target tied to a pickup mission through PickupMissionID, following the same
 * setup pattern as ship targets. LateResetDialogue waits for a mission ID and registration in
 * AllHailTargets, builds a dialogue actor from the matching pickup mission data, begins dialogue
 * once persistent data is ready, then waits for the comms selection to be free before the master
 * selects it. Line changes reach other clients through OnNewLine and ClientGetCurrentLine, and
 * only the mission ID is streamed. The master destroys the object once its mission has been
 * missing, abandoned or ended for over three seconds while not selected.
 */
using System.Collections;
using UnityEngine;

public class PLHailTarget_StartPickupMission : PLHailTarget
{
	/// <summary>
	/// -1 until assigned; LateResetDialogue waits until it changes.
	/// </summary>
	private int m_PickupMissionID = -1;

	private string m_DisplayName = string.Empty;

	private bool dialogueActorIsSetup;

	private PLDialogueActorInstance DialogueActorInstance;

	private float Lifetime;

	private float TimeWithoutMission;

	private bool HasDone_NewClientInitialSync;

	private bool dialogueHasBegun;

	public int PickupMissionID
	{
		get
		{
			return m_PickupMissionID;
		}
		set
		{
			m_PickupMissionID = value;
		}
	}

	public override void Start()
	{
		base.Start();
		DontDestroyOnLoad(base.gameObject);
		// Lets this target be used while in warp; no dialogue reset starts here.
		AvailableInWarp = true;
	}

	public override void OnSelectedFromCommsScreen()
	{
		base.OnSelectedFromCommsScreen();
		if (PhotonNetwork.isMasterClient)
		{
			GetComponent<PhotonView>().RPC("ResetDialogue", PhotonTargets.All);
		}
	}

	private void CreateChoices()
	{
		m_AllChoices.Clear();
		foreach (LineData item in DialogueActorInstance.AllAvailableChoices())
		{
			if (item != null && item.IsPlayerLine)
			{
				m_AllChoices.Add(new PLHailChoice_LineData(item, OnSelectLineData));
			}
		}
	}

	private void OnNewLine()
	{
		if (PhotonNetwork.isMasterClient)
		{
			GetComponent<PhotonView>().RPC("ClientGetCurrentLine", PhotonTargets.Others, DialogueActorInstance.GetIDOfLine(DialogueActorInstance.GetCurrentLine()));
		}
		CreateChoices();
	}

	[PunRPC]
	public void NewClientInitialSync(PhotonMessageInfo pmi)
	{
		GetComponent<PhotonView>().RPC("ResetDialogue", pmi.sender);
		if (DialogueActorInstance != null)
		{
			GetComponent<PhotonView>().RPC("ClientGetCurrentLine", pmi.sender, DialogueActorInstance.GetIDOfLine(DialogueActorInstance.GetCurrentLine()));
		}
	}

	[PunRPC]
	public void ClientGetCurrentLine(int lineID)
	{
		StartCoroutine(SafeClientGetCurrentLine(lineID));
	}

	private IEnumerator SafeClientGetCurrentLine(int lineID)
	{
		while (!dialogueActorIsSetup || !dialogueHasBegun)
		{
			yield return new WaitForSeconds(0.1f);
		}
		DialogueActorInstance.SetCurrentLine(DialogueActorInstance.GetLineFromID(lineID));
	}

	[PunRPC]
	public virtual void ResetDialogue()
	{
		StartCoroutine(LateResetDialogue());
	}

	private IEnumerator LateResetDialogue()
	{
		dialogueHasBegun = false;
		// No initial frame wait here, unlike the ship target.
		while (PickupMissionID == -1 || !PLHailTarget.AllHailTargets.Contains(this))
		{
			yield return new WaitForEndOfFrame();
		}
		if (!dialogueActorIsSetup)
		{
			// The first mission data with this ID supplies the actor and display names.
			foreach (PickupMissionData allPickupMissionData in PLCampaignIO.Instance.GetAllPickupMissionData())
			{
				if (allPickupMissionData.MissionID == PickupMissionID)
				{
					dialogueActorIsSetup = true;
					DialogueActorInstance = base.gameObject.AddComponent<PLDialogueActorInstance>();
					DialogueActorInstance.ShipDialogue = true;
					DialogueActorInstance.ActorName = allPickupMissionData.LongRangeDialogueActorID;
					DialogueActorInstance.DisplayName = allPickupMissionData.LongRangeDialogueDisplayName;
					DialogueActorInstance.UpdateActorTypeData();
					DialogueActorInstance.UpdatePDA();
					DialogueActorInstance.NewLineCallback = OnNewLine;
					// Waits two seconds after creating the actor before polling its persistent
					// data.
					yield return new WaitForSeconds(2f);
					break;
				}
			}
		}
		if (!dialogueActorIsSetup)
		{
			yield break;
		}
		while (DialogueActorInstance.GetPDA() == null || !DialogueActorInstance.GetPDA().InitialSetupComplete)
		{
			yield return new WaitForSeconds(0.2f);
		}
		DialogueActorInstance.BeginDialogue();
		dialogueHasBegun = true;
		CreateChoices();
		// If the player ship is missing at this point, the auto-selection is skipped; otherwise
		// the coroutine waits for an empty selection before the master selects this target.
		if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.CurrentHailTargetSelection != this)
		{
			while (PLEncounterManager.Instance.PlayerShip == null || PLEncounterManager.Instance.PlayerShip.CurrentHailTargetSelection != null)
			{
				yield return new WaitForSeconds(0.2f);
			}
			if (PhotonNetwork.isMasterClient)
			{
				PLCommsScreen.SelectHailTarget(this, PLEncounterManager.Instance.PlayerShip);
			}
		}
	}

	public override string GetCurrentDialogueText()
	{
		if (DialogueActorInstance != null)
		{
			return DialogueActorInstance.GetTextHistory();
		}
		return string.Empty;
	}

	public override string GetCurrentDialogueLeft()
	{
		if (DialogueActorInstance != null)
		{
			return DialogueActorInstance.GetTextHistoryLeft();
		}
		return string.Empty;
	}

	public override string GetCurrentDialogueRight()
	{
		if (DialogueActorInstance != null)
		{
			return DialogueActorInstance.GetTextHistoryRight();
		}
		return string.Empty;
	}

	public override void Update()
	{
		base.Update();
		Lifetime += Time.deltaTime;
		// Without a lifetime delay, the sync request goes out on the first Update.
		if (!HasDone_NewClientInitialSync)
		{
			HasDone_NewClientInitialSync = true;
			if (!PhotonNetwork.isMasterClient)
			{
				GetComponent<PhotonView>().RPC("NewClientInitialSync", PhotonTargets.MasterClient);
			}
		}
		if (dialogueActorIsSetup)
		{
			if (DialogueActorInstance != null)
			{
				DialogueActorInstance.ShipDialogue = true;
			}
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				if (PLEncounterManager.Instance.PlayerShip.CurrentHailTargetSelection == this && PhotonNetwork.isMasterClient && DialogueActorInstance.GetCurrentLine() == null && dialogueHasBegun)
				{
					PLCommsScreen.SelectHailTarget(null, PLEncounterManager.Instance.PlayerShip);
				}
				// Cleanup runs only while this target is not selected. A missing, abandoned or
				// ended mission adds time, and nothing sets the total back to zero, so separate
				// intervals add up.
				if (PhotonNetwork.isMasterClient && Lifetime > 3f && PLEncounterManager.Instance.PlayerShip.CurrentHailTargetSelection != this)
				{
					bool flag = false;
					foreach (PLMissionBase allMission in PLServer.Instance.AllMissions)
					{
						// Matches on MissionTypeID against PickupMissionID.
						if (allMission.MissionTypeID == PickupMissionID)
						{
							flag = true;
							if (allMission.Abandoned || allMission.Ended)
							{
								TimeWithoutMission += Time.deltaTime;
							}
							break;
						}
					}
					if (!flag)
					{
						TimeWithoutMission += Time.deltaTime;
					}
					if (TimeWithoutMission > 3f)
					{
						PhotonNetwork.Destroy(base.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// The last matching mission wins, and the suffix is appended even when no name was found.
	/// </summary>
	public override string GetName()
	{
		if (m_DisplayName == string.Empty)
		{
			foreach (PickupMissionData allPickupMissionData in PLCampaignIO.Instance.GetAllPickupMissionData())
			{
				if (allPickupMissionData.MissionID == PickupMissionID)
				{
					m_DisplayName = allPickupMissionData.LongRangeDialogueDisplayName;
				}
			}
		}
		return m_DisplayName + " (LONG RANGE)";
	}

	/// <summary>
	/// Rebuilds the choices right after the selection as well as when a new line arrives.
	/// </summary>
	private void OnSelectLineData(LineData inLineData, bool authority, bool local)
	{
		DialogueActorInstance.SelectChoice(inLineData, authority, local);
		CreateChoices();
	}

	/// <summary>
	/// Only the mission ID is synced, after the base class data.
	/// </summary>
	protected override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
		if (stream.isWriting)
		{
			stream.SendNext(PickupMissionID);
		}
		else
		{
			PickupMissionID = (int)stream.ReceiveNext();
		}
	}
}
