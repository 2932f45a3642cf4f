/*
 * A hailable comms target tied to another ship through ShipID, whose dialogue runs through a
 * PLDialogueActorInstance component added at runtime. LateResetDialogue waits for a ship ID and
 * registration in AllHailTargets, builds the actor from the matching ship's SelectedActorID, waits
 * for the persistent actor data and for the player ship to be out of warp, then begins dialogue
 * and builds the player's choices. Line changes pass through OnNewLine, which sends the current
 * line ID to the other clients by RPC, and OnPhotonSerializeView streams the ship ID, line expiry,
 * hostility and per-line flags. Non-master clients ask the master for a sync after one second, and
 * the master destroys the object once its ship has been missing for more than three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLHailTarget_Ship : PLHailTarget
{
	/// <summary>
	/// -1 means not yet assigned; LateResetDialogue waits until it changes, which on clients
	/// happens through OnPhotonSerializeView.
	/// </summary>
	public int ShipID = -1;
	/// <summary>
	/// Filled lazily by GetName and kept empty until a matching ship is found.
	/// </summary>
	private string m_DisplayName = string.Empty;

	/// <summary>
	/// Set once the actor component exists, so a later reset reuses it instead of adding a second
	/// component.
	/// </summary>
	private bool dialogueActorIsSetup;
	private PLDialogueActorInstance DialogueActorInstance;

	/// <summary>
	/// Seconds this target has been updating; gates the sync request at one second and the master's
	/// cleanup check at three.
	/// </summary>
	private float Lifetime;
	/// <summary>
	/// Grows on each master frame in which the ship is absent; any frame that finds the ship sets
	/// it back to zero.
	/// </summary>
	private float TimeWithoutShip;
	
	/// <summary>
	/// Estimated server time in milliseconds when the current line expires, e.g. server time 50000
	/// with a 12 s LineTimer gives 62000; streamed to clients.
	/// </summary>
	public int LineExpirationTimeServerMs;

	/// <summary>
	/// Set by OnNewLine and cleared by Update once the expiry has been computed, so the computation
	/// waits until the player ship is out of warp.
	/// </summary>
	private bool newLineFlag;

	private bool HasDone_NewClientInitialSync;

	/// <summary>
	/// False while a reset runs; SafeClientGetCurrentLine and Update's auto-close both check it.
	/// </summary>
	private bool dialogueHasBegun;

	/// <summary>
	/// Only the master starts a reset here, with isStart true so HailOnStart can auto-select;
	/// DontDestroyOnLoad keeps the target across scene loads.
	/// </summary>
	public override void Start()
	{
		base.Start();
		DontDestroyOnLoad(base.gameObject);
		if (PhotonNetwork.isMasterClient)
		{
			StartCoroutine(LateResetDialogue(true));
		}
	}

	public bool DialogueHasBegun()
	{
		return dialogueHasBegun;
	}

	public PLDialogueActorInstance GetDAI()
	{
		return DialogueActorInstance;
	}

	/// <summary>
	/// Returns true when no ship persistent data is available, so lines default to visible;
	/// otherwise checks the line's ID in LinesToShowPercent.
	/// </summary>
	public bool IsLinePercentVisible(LineData line)
	{
		if (DialogueActorInstance != null && DialogueActorInstance.GetPDA() != null)
		{
			int idOfLine = DialogueActorInstance.GetIDOfLine(line);
			PLPersistantDialogueActorShip pLPersistantDialogueActorShip = DialogueActorInstance.GetPDA() as PLPersistantDialogueActorShip;
			if (pLPersistantDialogueActorShip != null)
			{
				return pLPersistantDialogueActorShip.LinesToShowPercent.Contains(idOfLine);
			}
		}
		return true;
	}

	/// <summary>
	/// Adds the line ID only once; without ship persistent data it does nothing. Clients get the
	/// list through OnPhotonSerializeView.
	/// </summary>
	public void MakeLinePercentVisible(LineData line)
	{
		if (DialogueActorInstance != null && DialogueActorInstance.GetPDA() != null)
		{
			int idOfLine = DialogueActorInstance.GetIDOfLine(line);
			PLPersistantDialogueActorShip pLPersistantDialogueActorShip = DialogueActorInstance.GetPDA() as PLPersistantDialogueActorShip;
			if (pLPersistantDialogueActorShip != null && !pLPersistantDialogueActorShip.LinesToShowPercent.Contains(idOfLine))
			{
				pLPersistantDialogueActorShip.LinesToShowPercent.Add(idOfLine);
			}
		}
	}

	public int GetLinePercentVisibleCount()
	{
		if (DialogueActorInstance != null && DialogueActorInstance.GetPDA() != null)
		{
			PLPersistantDialogueActorShip pLPersistantDialogueActorShip = DialogueActorInstance.GetPDA() as PLPersistantDialogueActorShip;
			if (pLPersistantDialogueActorShip != null)
			{
				return pLPersistantDialogueActorShip.LinesToShowPercent.Count;
			}
		}
		return 0;
	}

	/// <summary>
	/// On the master, selection restarts dialogue on every client, the master included, through the
	/// RPC.
	/// </summary>
	public override void OnSelectedFromCommsScreen()
	{
		base.OnSelectedFromCommsScreen();
		if (PhotonNetwork.isMasterClient)
		{
			GetComponent<PhotonView>().RPC("ResetDialogue_Ship", PhotonTargets.All);
		}
	}

	/// <summary>
	/// Needs DialogueActorInstance to be set, so it is only reached after setup; rebuilds
	/// m_AllChoices from scratch with the lines ShowLine accepts.
	/// </summary>
	private void CreateChoices()
	{
		m_AllChoices.Clear();
		List<LineData> list = DialogueActorInstance.AllAvailableChoices();
		foreach (LineData item in list)
		{
			if (item != null && ShowLine(item))
			{
				m_AllChoices.Add(new PLHailChoice_LineData(item, OnSelectLineData));
			}
		}
	}

	/// <summary>
	/// Non-player lines are hidden. A line with a special action shows only while
	/// SpecialActionCompleted is false and is hidden when there is no ship persistent data; other
	/// player lines always show.
	/// </summary>
	private bool ShowLine(LineData inLine)
	{
		if (!inLine.IsPlayerLine)
		{
			return false;
		}
		if (DoesLineHaveSpecialAction(inLine))
		{
			if (DialogueActorInstance != null && DialogueActorInstance.GetPDA() != null)
			{
				PLPersistantDialogueActorShip pLPersistantDialogueActorShip = DialogueActorInstance.GetPDA() as PLPersistantDialogueActorShip;
				if (pLPersistantDialogueActorShip != null)
				{
					return !pLPersistantDialogueActorShip.SpecialActionCompleted;
				}
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// One action whose Type matches either code is enough.
	/// </summary>
	private bool DoesLineHaveSpecialAction(LineData inLine)
	{
		foreach (LineActionData action in inLine.Actions)
		{
			if (action.Type == "11" || action.Type == "12")
			{
				return true;
			}
		}
		return false;
	}

	public bool Hostile()
	{
		if (DialogueActorInstance != null && DialogueActorInstance.GetPDA() != null)
		{
			return DialogueActorInstance.GetPDA().Hostile;
		}
		return false;
	}

	/// <summary>
	/// Resets with isStart false, so the HailOnStart auto-selection cannot fire from this path.
	/// </summary>
	[PunRPC]
	public virtual void ResetDialogue_Ship()
	{
		StartCoroutine(LateResetDialogue(false));
	}

	/// <summary>
	/// Runs on the master for a joining client: the reset goes first, then the current line ID,
	/// which the client holds in SafeClientGetCurrentLine until its own reset has begun dialogue.
	/// </summary>
	[PunRPC]
	public void NewClientInitialSync_Ship(PhotonMessageInfo pmi)
	{
		GetComponent<PhotonView>().RPC("ResetDialogue_Ship", pmi.sender);
		GetComponent<PhotonView>().RPC("ClientGetCurrentLine_Ship", pmi.sender, DialogueActorInstance.GetIDOfLine(DialogueActorInstance.GetCurrentLine()));
	}

	private IEnumerator LateResetDialogue(bool isStart)
	{
		// Cleared before the first yield so waiters see dialogue as not begun during the reset.
		dialogueHasBegun = false;
		yield return new WaitForEndOfFrame();
		// Waits until ShipID is assigned and this target is registered in AllHailTargets.
		while (ShipID == -1 || !PLHailTarget.AllHailTargets.Contains(this))
		{
			yield return new WaitForEndOfFrame();
		}
		if (!dialogueActorIsSetup)
		{
			// The first live ship with this ID and a selected actor ID supplies the actor name and
			// display name.
			foreach (PLShipInfoBase value in PLEncounterManager.Instance.AllShips.Values)
			{
				if (value != null && value.ShipID == ShipID && value.SelectedActorID != string.Empty)
				{
					dialogueActorIsSetup = true;
					DialogueActorInstance = base.gameObject.AddComponent<PLDialogueActorInstance>();
					DialogueActorInstance.ShipDialogue = true;
					DialogueActorInstance.ActorName = value.SelectedActorID;
					DialogueActorInstance.DisplayName = value.ShipName;
					DialogueActorInstance.UpdateActorTypeData();
					DialogueActorInstance.UpdatePDA();
					DialogueActorInstance.LineActionCallback = OnDialogueActionCallback;
					DialogueActorInstance.NewLineCallback = OnNewLine;
					break;
				}
			}
		}
		// With no matching ship the coroutine ends, and dialogue does not begin until another
		// reset.
		if (!dialogueActorIsSetup)
		{
			yield break;
		}
		// Polls every 0.2 s until persistent data exists and its InitialSetupComplete is set.
		while (DialogueActorInstance.GetPDA() == null || !DialogueActorInstance.GetPDA().InitialSetupComplete)
		{
			yield return new WaitForSeconds(0.2f);
		}
		// Dialogue never begins while the player ship is missing or in warp.
		while (PLEncounterManager.Instance.PlayerShip == null || PLEncounterManager.Instance.PlayerShip.InWarp)
		{
			yield return new WaitForSeconds(0.2f);
		}
		DialogueActorInstance.BeginDialogue();
		dialogueHasBegun = true;
		CreateChoices();
		PLEncounterManager.Instance.PlayerShip.UpdateHailTargets();
		
		// Auto-hail needs the master, the Start path and an actor type with HailOnStart; it
		// replaces the current selection only when that selection is empty, not a ship target, or
		// a non-hostile ship target.
		if (DialogueActorInstance.ActorTypeData.HailOnStart && isStart && PhotonNetwork.isMasterClient)
		{
			PLHailTarget_Ship pLHailTarget_Ship = PLEncounterManager.Instance.PlayerShip.CurrentHailTargetSelection as PLHailTarget_Ship;
			if (PLEncounterManager.Instance.PlayerShip.CurrentHailTargetSelection == null || null == pLHailTarget_Ship || !pLHailTarget_Ship.Hostile())
			{
				PLCommsScreen.SelectHailTarget(this, PLEncounterManager.Instance.PlayerShip);
			}
		}
	}

	/// <summary>
	/// Adds 0.05 per point of talent 43 on the cached friendly player to the player ship's
	/// IntimidationBonus, e.g. 2 points and a 0.1 stat give 0.2.
	/// </summary>
	public static float GetIntimidationBonus()
	{
		float num = 0f;
		PLPlayer pLPlayer = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
		if (pLPlayer != null)
		{
			num += pLPlayer.Talents[43] * 0.05f;
		}
		if (PLEncounterManager.Instance.PlayerShip != null)
		{
			num += PLEncounterManager.Instance.PlayerShip.MyStats.IntimidationBonus;
		}
		return num;
	}

	/// <summary>
	/// Same sum as GetIntimidationBonus, using talent 42 and the DiplomacyBonus stat.
	/// </summary>
	public static float GetDiplomaticBonus()
	{
		float num = 0f;
		PLPlayer pLPlayer = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
		if (pLPlayer != null)
		{
			num += pLPlayer.Talents[42] * 0.05f;
		}
		if (PLEncounterManager.Instance.PlayerShip != null)
		{
			num += PLEncounterManager.Instance.PlayerShip.MyStats.DiplomacyBonus;
		}
		return num;
	}

	/// <summary>
	/// Dispatches line actions by name and ignores unknown names; numeric parameters go through
	/// int.Parse, so a non-numeric value throws.
	/// </summary>
	public void OnDialogueActionCallback(string inAction, string inParam, LineData inLine)
	{
		switch (inAction)
		{
		// Marks the special action done, which makes ShowLine hide such lines, then rolls with the
		// parameter as a percent plus the bonus, clamped to 0..1, e.g. "40" with 0.15 gives 0.55.
		case "Intimidate":
		{
			PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(ShipID);
			if (shipFromID != null)
			{
				if (DialogueActorInstance != null && DialogueActorInstance.GetPDA() != null)
				{
					PLPersistantDialogueActorShip pLPersistantDialogueActorShip = DialogueActorInstance.GetPDA() as PLPersistantDialogueActorShip;
					if (pLPersistantDialogueActorShip != null)
					{
						pLPersistantDialogueActorShip.SpecialActionCompleted = true;
					}
				}
				DialogueActorInstance.StartCoroutine(DialogueActorInstance.LateProcessRandomChanceOnLine(Mathf.Clamp01(int.Parse(inParam) * 0.01f + GetIntimidationBonus()), inLine));
			}
			break;
		}
		case "Diplomacy":
		{
			PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(ShipID);
			if (shipFromID != null)
			{
				if (DialogueActorInstance != null && DialogueActorInstance.GetPDA() != null)
				{
					PLPersistantDialogueActorShip pLPersistantDialogueActorShip = DialogueActorInstance.GetPDA() as PLPersistantDialogueActorShip;
					if (pLPersistantDialogueActorShip != null)
					{
						pLPersistantDialogueActorShip.SpecialActionCompleted = true;
					}
				}
				DialogueActorInstance.StartCoroutine(DialogueActorInstance.LateProcessRandomChanceOnLine(Mathf.Clamp01(int.Parse(inParam) * 0.01f + GetDiplomaticBonus()), inLine));
			}
			break;
		}
		case "Open_Trading_Window":
		{
			PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(ShipID);
			if (shipFromID != null)
			{
				PLTabMenu.Instance.ItemShopMenu.SetTraderInfo(shipFromID.GetComponent<PLTraderInfo>());
			}
			break;
		}
		// Credits are added only while the target ship can still be found.
		case "Extort_Credits":
		{
			PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(ShipID);
			if (shipFromID != null)
			{
				PLServer.Instance.CurrentCrewCredits += int.Parse(inParam);
			}
			break;
		}
		case "Extort_Fuel":
		{
			PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(ShipID);
			if (shipFromID != null && PLEncounterManager.Instance.PlayerShip != null)
			{
				PLEncounterManager.Instance.PlayerShip.NumberOfFuelCapsules += int.Parse(inParam);
			}
			break;
		}
		case "Lower_Shields":
		{
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				PLShieldGenerator shipComponent = PLEncounterManager.Instance.PlayerShip.MyStats.GetShipComponent<PLShieldGenerator>(ESlotType.E_COMP_SHLD);
				if (shipComponent != null)
				{
					// Sets the player's shield generator charge to zero.
					shipComponent.Current = 0f;
				}
			}
			break;
		}
		case "SetShipAsFlagged":
		{
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(ShipID);
				if (shipFromID != null)
				{
					shipFromID.IsFlagged = true;
				}
			}
			break;
		}
		case "SetShipAsNOTFlagged":
		{
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(ShipID);
				if (shipFromID != null)
				{
					shipFromID.IsFlagged = false;
				}
			}
			break;
		}
		// Moves one crate only if the player ship has any; the target gains it only while below
		// its max, otherwise the crate is just removed.
		case "GiveCrate":
		{
			if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.FBCrateSupply > 0)
			{
				PLEncounterManager.Instance.PlayerShip.FBCrateSupply--;
				PLShipInfo pLShipInfo = PLEncounterManager.Instance.GetShipFromID(ShipID) as PLShipInfo;
				if (pLShipInfo != null && pLShipInfo.FBCrateSupply < pLShipInfo.FBCrateSupplyMax)
				{
					pLShipInfo.FBCrateSupply++;
				}
			}
			break;
		}
		// An empty parameter sells one crate. Requires enough crates and FactionID 3; each crate
		// gives 100 credits, e.g. "4" gives 400. The target gains the crates, clamped to its max,
		// only if it was below max.
		case "SellCrate":
		{
			int num = 1;
			if (inParam != string.Empty)
			{
				num = int.Parse(inParam);
			}
			if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.FBCrateSupply >= num && PLEncounterManager.Instance.PlayerShip.FactionID == 3)
			{
				PLEncounterManager.Instance.PlayerShip.FBCrateSupply -= num;
				PLServer.Instance.PlayerCrew_BiscuitsSold += 100 * num;
				PLServer.Instance.CurrentCrewCredits += 100 * num;
				PLGameProgressManager.Instance.OnCreditsEarned(100 * num);
				PLShipInfo pLShipInfo = PLEncounterManager.Instance.GetShipFromID(ShipID) as PLShipInfo;
				if (pLShipInfo != null && pLShipInfo.FBCrateSupply < pLShipInfo.FBCrateSupplyMax)
				{
					pLShipInfo.FBCrateSupply += num;
					pLShipInfo.FBCrateSupply = Mathf.Clamp(pLShipInfo.FBCrateSupply, 0, pLShipInfo.FBCrateSupplyMax);
				}
			}
			break;
		}
		}
	}

	public override void Update()
	{
		base.Update();
		Lifetime += Time.deltaTime;
		// Runs once, after one second; non-master clients then ask the master for a reset and the
		// current line.
		if (!HasDone_NewClientInitialSync && Lifetime > 1f)
		{
			HasDone_NewClientInitialSync = true;
			if (!PhotonNetwork.isMasterClient)
			{
				GetComponent<PhotonView>().RPC("NewClientInitialSync_Ship", PhotonTargets.MasterClient);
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
				// On the master, a begun dialogue with no current line means it has ended, so the
				// comms selection is cleared.
				if (PLEncounterManager.Instance.PlayerShip.CurrentHailTargetSelection == this && PhotonNetwork.isMasterClient && DialogueActorInstance.GetCurrentLine() == null && dialogueHasBegun)
				{
					PLCommsScreen.SelectHailTarget(null, PLEncounterManager.Instance.PlayerShip);
				}
				if (newLineFlag && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp && DialogueActorInstance != null && DialogueActorInstance.GetCurrentLine() != null)
				{
					newLineFlag = false;
					LineExpirationTimeServerMs = PLServer.Instance.GetEstimatedServerMs() + DialogueActorInstance.GetCurrentLine().LineTimer * 1000;
				}
				// After three seconds of life, the master destroys the networked object once the
				// ship has been absent from AllShips for more than three seconds in a row.
				if (PhotonNetwork.isMasterClient && Lifetime > 3f)
				{
					bool flag = false;
					foreach (PLShipInfoBase value in PLEncounterManager.Instance.AllShips.Values)
					{
						if (value != null && value.ShipID == ShipID)
						{
							flag = true;
							break;
						}
					}
					if (!flag)
					{
						TimeWithoutShip += Time.deltaTime;
					}
					else
					{
						TimeWithoutShip = 0f;
					}
					if (TimeWithoutShip > 3f)
					{
						PhotonNetwork.Destroy(base.gameObject);
					}
				}
			}
		}
	}

	public override string GetName()
	{
		// The loop does not break, so the last matching ship wins; with no match the search
		// repeats on every call.
		if (m_DisplayName == string.Empty)
		{
			foreach (PLShipInfoBase value in PLEncounterManager.Instance.AllShips.Values)
			{
				if (value != null && value.ShipID == ShipID)
				{
					m_DisplayName = value.ShipName;
				}
			}
		}
		return m_DisplayName;
	}

	/// <summary>
	/// Each text accessor returns empty until the actor exists.
	/// </summary>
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

	private void OnSelectLineData(LineData inLineData, bool authority, bool local)
	{
		DialogueActorInstance.SelectChoice(inLineData, authority, local);
	}

	[PunRPC]
	public void ClientGetCurrentLine_Ship(int lineID)
	{
		StartCoroutine(SafeClientGetCurrentLine(lineID));
	}

	/// <summary>
	/// Waits in 0.1 s steps until setup and dialogue start, so a line ID that arrives before the
	/// reset finishes is applied afterwards rather than lost.
	/// </summary>
	private IEnumerator SafeClientGetCurrentLine(int lineID)
	{
		while (!dialogueActorIsSetup || !dialogueHasBegun)
		{
			yield return new WaitForSeconds(0.1f);
		}
		DialogueActorInstance.SetCurrentLine(DialogueActorInstance.GetLineFromID(lineID));
	}

	/// <summary>
	/// The master sends the new line ID to the other clients; every client rebuilds its choices and
	/// flags the expiry for recomputation.
	/// </summary>
	private void OnNewLine()
	{
		if (PhotonNetwork.isMasterClient)
		{
			int lineID = DialogueActorInstance.GetIDOfLine(DialogueActorInstance.GetCurrentLine());
			GetComponent<PhotonView>().RPC("ClientGetCurrentLine_Ship", PhotonTargets.Others, lineID);
		}
		CreateChoices();
		newLineFlag = true;
	}

	/// <summary>
	/// Write and read order must match: ship ID, expiry, hostility, line ID array, special flag.
	/// The defaults false, an empty array and true keep the count at five when data is missing, and
	/// the reader consumes all five even without an actor, keeping the stream aligned.
	/// </summary>
	protected override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
		if (stream.isWriting)
		{
			stream.SendNext(ShipID);
			stream.SendNext(LineExpirationTimeServerMs);
			if (DialogueActorInstance != null && DialogueActorInstance.GetPDA() != null)
			{
				stream.SendNext(DialogueActorInstance.GetPDA().Hostile);
				PLPersistantDialogueActorShip pLPersistantDialogueActorShip = DialogueActorInstance.GetPDA() as PLPersistantDialogueActorShip;
				if (pLPersistantDialogueActorShip != null)
				{
					stream.SendNext(pLPersistantDialogueActorShip.LinesToShowPercent.ToArray());
					stream.SendNext(pLPersistantDialogueActorShip.SpecialActionCompleted);
				}
				else
				{
					stream.SendNext(new int[0]);
					stream.SendNext(true);
				}
			}
			else
			{
				stream.SendNext(false);
				stream.SendNext(new int[0]);
				stream.SendNext(true);
			}
		}
		else
		{
			ShipID = (int)stream.ReceiveNext();
			LineExpirationTimeServerMs = (int)stream.ReceiveNext();
			bool flag = (bool)stream.ReceiveNext();
			int[] array = (int[])stream.ReceiveNext();
			bool specialActionCompleted = (bool)stream.ReceiveNext();
			if (DialogueActorInstance != null && DialogueActorInstance.GetPDA() != null)
			{
				DialogueActorInstance.GetPDA().Hostile = flag;
				PLPersistantDialogueActorShip pLPersistantDialogueActorShip = DialogueActorInstance.GetPDA() as PLPersistantDialogueActorShip;
				if (pLPersistantDialogueActorShip != null)
				{
					pLPersistantDialogueActorShip.LinesToShowPercent = new List<int>(array);
					pLPersistantDialogueActorShip.SpecialActionCompleted = specialActionCompleted;
				}
			}
		}
	}
}
