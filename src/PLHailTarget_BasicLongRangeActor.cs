/*
 * Presents a long-range hail contact whose conversation is run by a PLDialogueActorInstance that
 * it adds to its own game object, and keeps that conversation in step across Photon peers.
 * Selecting it from the comms screen makes the master client ask every peer to run ResetDialogue.
 * That coroutine waits for the player ship, the actor ID and registration, builds the dialogue
 * actor once, then begins dialogue and fills the choice list. The master pushes each new line's ID
 * to the others, and late-joining clients request it through NewClientInitialSync. ActorID and
 * DisplayName travel in the serialized stream, and the master ends the contact on timers by
 * deselecting or destroying it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLHailTarget_BasicLongRangeActor : PLHailTarget
{
	/// <summary>
	/// Set once the dialogue actor component has been added; later resets then reuse that actor,
	/// and the timers in Update only run once it is set.
	/// </summary>
	private bool dialogueActorIsSetup;

	private PLDialogueActorInstance DialogueActorInstance;

	/// <summary>
	/// Seconds since this object began updating; drives the 3 s serialization window and the 8 s
	/// and 16 s thresholds in Update.
	/// </summary>
	private float Lifetime;

	/// <summary>
	/// Master-side running total of seconds spent unselected after the first 8 s; once it passes 30
	/// the object is destroyed.
	/// </summary>
	private float TimeWithoutBeingSelected;

	private bool HasDone_NewClientInitialSync;

	/// <summary>
	/// Cleared at the start of every reset and set after BeginDialogue; ClientGetCurrentLine waits
	/// on it so a received line is not overwritten by the restart.
	/// </summary>
	private bool dialogueHasBegun;

	/// <summary>
	/// Set when a serialized packet carried the names; non-master clients wait on it before
	/// building the actor.
	/// </summary>
	private bool recievedActorIDFromServer;

	private string m_ActorID = string.Empty;

	private string m_DisplayName = string.Empty;

	public string ActorID
	{
		get
		{
			return this.m_ActorID;
		}
		set
		{
			this.m_ActorID = value;
		}
	}

	public string DisplayName
	{
		get
		{
			return this.m_DisplayName;
		}
		set
		{
			this.m_DisplayName = value;
		}
	}

	public override void Start()
	{
		base.Start();
		// Kept across scene loads, so the contact and its dialogue survive a level change.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		this.AvailableInWarp = true;
	}

	public override void OnSelectedFromCommsScreen()
	{
		base.OnSelectedFromCommsScreen();
		if (PhotonNetwork.isMasterClient)
		{
			// Sent to all peers including the master itself, so every peer rebuilds its own
			// dialogue.
			base.GetComponent<PhotonView>().RPC("ResetDialogue", PhotonTargets.All, new object[0]);
		}
	}

	private void CreateChoices()
	{
		// Rebuilt from scratch so choices from the previous line never linger; only non-null
		// player lines become choices.
		this.m_AllChoices.Clear();
		List<LineData> list = this.DialogueActorInstance.AllAvailableChoices();
		using (List<LineData>.Enumerator enumerator = list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				LineData current = enumerator.Current;
				if (current != null && current.IsPlayerLine)
				{
					this.m_AllChoices.Add(new PLHailChoice_LineData(current, new PLHailChoiceDelegateLineData(this.OnSelectLineData)));
				}
			}
		}
	}

	/// <summary>
	/// Installed as the actor's NewLineCallback, so it runs on every peer whenever the current line
	/// changes.
	/// </summary>
	private void OnNewLine()
	{
		if (PhotonNetwork.isMasterClient)
		{
			int iDOfLine = this.DialogueActorInstance.GetIDOfLine(this.DialogueActorInstance.GetCurrentLine());
			// Only the master broadcasts, and only to Others, so clients follow its line without
			// echoing it back.
			base.GetComponent<PhotonView>().RPC("ClientGetCurrentLine", PhotonTargets.Others, new object[]
			{
				iDOfLine
			});
		}
		this.CreateChoices();
	}

	/// <summary>
	/// Runs on the master for a client's one-time request from Update: the sender is told to reset,
	/// then, if an actor exists here, is sent the current line ID, which it applies once its reset
	/// has begun dialogue.
	/// </summary>
	[PunRPC]
	public void NewClientInitialSync(PhotonMessageInfo pmi)
	{
		base.GetComponent<PhotonView>().RPC("ResetDialogue", pmi.sender, new object[0]);
		if (this.DialogueActorInstance == null)
		{
			return;
		}
		int iDOfLine = this.DialogueActorInstance.GetIDOfLine(this.DialogueActorInstance.GetCurrentLine());
		base.GetComponent<PhotonView>().RPC("ClientGetCurrentLine", pmi.sender, new object[]
		{
			iDOfLine
		});
	}

	[PunRPC]
	public void ClientGetCurrentLine(int lineID)
	{
		// Deferred through a coroutine because the line can arrive before the actor exists.
		base.StartCoroutine(this.SafeClientGetCurrentLine(lineID));
	}

	private IEnumerator SafeClientGetCurrentLine(int lineID)
	{
		// Polls every 0.1 s until the actor is set up and its dialogue has begun; the line ID is
		// only meaningful once the actor exists, and BeginDialogue would restart from the first line.
		while (!this.dialogueActorIsSetup || !this.dialogueHasBegun)
		{
			yield return new WaitForSeconds(0.1f);
		}
		if (this.DialogueActorInstance != null)
		{
			this.DialogueActorInstance.SetCurrentLine(this.DialogueActorInstance.GetLineFromID(lineID));
		}
		yield break;
	}

	[PunRPC]
	public virtual void ResetDialogue()
	{
		base.StartCoroutine(this.LateResetDialogue());
	}

	private IEnumerator LateResetDialogue()
	{
		this.dialogueHasBegun = false;
		// Waits a frame at a time until the player ship exists, ActorID is set, this target is in
		// AllHailTargets and, on non-master clients, the names have arrived through serialization.
		while (PLEncounterManager.Instance.PlayerShip == null || this.ActorID == string.Empty || !PLHailTarget.AllHailTargets.Contains(this) || (!PhotonNetwork.isMasterClient && !this.recievedActorIDFromServer))
		{
			yield return new WaitForEndOfFrame();
		}
		if (!this.dialogueActorIsSetup)
		{
			this.dialogueActorIsSetup = true;
			this.DialogueActorInstance = base.gameObject.AddComponent<PLDialogueActorInstance>();
			this.DialogueActorInstance.ShipDialogue = true;
			this.DialogueActorInstance.ActorName = this.ActorID;
			this.DialogueActorInstance.DisplayName = this.DisplayName;
			this.DialogueActorInstance.UpdateActorTypeData();
			this.DialogueActorInstance.UpdatePDA();
			this.DialogueActorInstance.NewLineCallback = new PLNewLineCallback(this.OnNewLine);
		}
		if (this.dialogueActorIsSetup)
		{
			// BeginDialogue needs the PDA, so this polls every 0.2 s until it exists and reports
			// InitialSetupComplete.
			while (this.DialogueActorInstance.GetPDA() == null || !this.DialogueActorInstance.GetPDA().InitialSetupComplete)
			{
				yield return new WaitForSeconds(0.2f);
			}
			this.DialogueActorInstance.BeginDialogue();
			this.dialogueHasBegun = true;
			this.CreateChoices();
			// When this contact is not the selection, waits until the ship has no selection at
			// all, then the master selects it, so an open conversation elsewhere is not taken
			// over.
			if (PLEncounterManager.Instance.PlayerShip.CurrentHailTargetSelection != this)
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
		yield break;
	}

	public override string GetCurrentDialogueText()
	{
		// Returns empty until LateResetDialogue has created the actor.
		if (this.DialogueActorInstance != null)
		{
			return this.DialogueActorInstance.GetTextHistory();
		}
		return string.Empty;
	}

	public override string GetCurrentDialogueLeft()
	{
		if (this.DialogueActorInstance != null)
		{
			return this.DialogueActorInstance.GetTextHistoryLeft();
		}
		return string.Empty;
	}

	public override string GetCurrentDialogueRight()
	{
		if (this.DialogueActorInstance != null)
		{
			return this.DialogueActorInstance.GetTextHistoryRight();
		}
		return string.Empty;
	}

	public override void Update()
	{
		base.Update();
		this.Lifetime += Time.deltaTime;
		if (!this.HasDone_NewClientInitialSync)
		{
			// The flag is set before the role check, so the request goes out at most once and
			// never from the master.
			this.HasDone_NewClientInitialSync = true;
			if (!PhotonNetwork.isMasterClient)
			{
				base.GetComponent<PhotonView>().RPC("NewClientInitialSync", PhotonTargets.MasterClient, new object[0]);
			}
		}
		if (this.dialogueActorIsSetup)
		{
			if (this.DialogueActorInstance != null)
			{
				this.DialogueActorInstance.ShipDialogue = true;
			}
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				// On the master, a begun dialogue with no current line means it has ended; once
				// the contact is also past 16 s of lifetime, the selection is cleared.
				if (PLEncounterManager.Instance.PlayerShip.CurrentHailTargetSelection == this && PhotonNetwork.isMasterClient && this.DialogueActorInstance.GetCurrentLine() == null && this.dialogueHasBegun && this.Lifetime > 16f)
				{
					PLCommsScreen.SelectHailTarget(null, PLEncounterManager.Instance.PlayerShip);
				}
				if (PhotonNetwork.isMasterClient && this.Lifetime > 8f)
				{
					bool flag = PLEncounterManager.Instance.PlayerShip.CurrentHailTargetSelection != this;
					if (flag)
					{
						this.TimeWithoutBeingSelected += Time.deltaTime;
						if (this.TimeWithoutBeingSelected > 30f)
						{
							// PhotonNetwork.Destroy removes the contact on every peer.
							PhotonNetwork.Destroy(base.gameObject);
						}
					}
				}
			}
		}
	}

	public override string GetName()
	{
		return this.DisplayName + " (LONG RANGE)";
	}

	private void OnSelectLineData(LineData inLineData, bool authority, bool local)
	{
		// Passes the pick to the actor, then rebuilds choices for whatever line it now offers.
		this.DialogueActorInstance.SelectChoice(inLineData, authority, local);
		this.CreateChoices();
	}

	protected override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
		if (stream.isWriting)
		{
			// Random.Range with int bounds returns 0 to 7, so after the first 3 s the names go out
			// on about one write in eight; before that, every write carries them.
			if (UnityEngine.Random.Range(0, 8) == 0 || this.Lifetime < 3f)
			{
				// The leading bool tells the reader whether two strings follow; writer and reader
				// must keep this order.
				stream.SendNext(true);
				stream.SendNext(this.ActorID);
				stream.SendNext(this.DisplayName);
			}
			else
			{
				stream.SendNext(false);
			}
		}
		else
		{
			bool flag = (bool)stream.ReceiveNext();
			if (flag)
			{
				this.ActorID = (string)stream.ReceiveNext();
				this.DisplayName = (string)stream.ReceiveNext();
				this.recievedActorIDFromServer = true;
			}
		}
	}
}
