/*
 * Runs one NPC's or ship's branching dialogue. The dialogue is a tree of LineData that starts at
 * ActorTypeData.OpeningLines, with a current line and three running transcripts: combined, left
 * column and right column. BeginDialogue picks the first opening line that passes its
 * requirements, AllAvailableChoices lists that line's passing children, and SelectChoice or
 * ExecuteAction run a chosen line's actions in a coroutine half a second later. Those actions move
 * CurrentLine, append transcript text and fire NewLineCallback, or hand work to the master client
 * over Photon RPCs or to LineActionCallback. Update lazily fetches the persistent record and type
 * data, and rescans reachable lines every four seconds to show or hide mission markers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLDialogueActorInstance : MonoBehaviour
{
	/// <summary>
	/// Key for looking up ActorTypeData in PLCampaignIO and the persistent record in PLServer;
	/// while it is empty, neither lookup happens.
	/// </summary>
	public string ActorName;

	/// <summary>
	/// Paired with ActorName as the key for an NPC's persistent record; UpdatePDA waits until it is
	/// non-empty.
	/// </summary>
	public string DisplayName;

	/// <summary>
	/// Holds the tree roots in OpeningLines; while it is null, Update keeps retrying the load and
	/// skips the mission scan.
	/// </summary>
	public ActorTypeData ActorTypeData;

	/// <summary>
	/// When set, most actions in LateExecuteAction run only with authority, and lines wrap at 75
	/// characters instead of 60; Start resets it to false.
	/// </summary>
	public bool ShipDialogue;

	/// <summary>
	/// Receives named requests such as trading, intimidation or crate transfers, together with the
	/// action parameter and the line, to be handled outside this class.
	/// </summary>
	public PLLineActionCallback LineActionCallback;

	/// <summary>
	/// Invoked whenever CurrentLine changes so listeners can redraw; some paths invoke it twice,
	/// once for the player's line and once for the reply.
	/// </summary>
	public PLNewLineCallback NewLineCallback;

	public PLInterior MyInterior;

	/// <summary>
	/// The line whose children are offered as choices; null means no conversation is in progress.
	/// </summary>
	private LineData CurrentLine;

	/// <summary>
	/// Persistent per-actor record fetched by UpdatePDA; holds hostility and the IDs of one-time
	/// lines already shown.
	/// </summary>
	private PLPersistantDialogueActor MyPDA;

	/// <summary>
	/// Lock for authority runs: Safe_LateExecuteAction starts one only while this is false, and
	/// LateExecuteAction clears it at the end of an authority run.
	/// </summary>
	private bool lineIsExecuting;

	private Animator MyAnimator;

	public PLTeleportationLocationInstance TLIInParent;

	/// <summary>
	/// Time of the last type data retry in Update; MinValue lets the first retry happen at once.
	/// </summary>
	private float LastAttemptGetActorTypeData = float.MinValue;

	public bool WillBuyBiscuits = true;

	public float MaxRange = 2f;

	/// <summary>
	/// Full transcript with entries separated by blank lines and no wrapping.
	/// </summary>
	private string TextHistory = string.Empty;

	/// <summary>
	/// Column for actor text: it holds wrapped text for actor lines and an equal number of bare
	/// newlines for player lines, so it stays row-aligned with TextHistoryRight.
	/// </summary>
	private string TextHistoryLeft = string.Empty;

	/// <summary>
	/// Mirror of TextHistoryLeft: it holds wrapped player text and padding newlines for actor
	/// lines.
	/// </summary>
	private string TextHistoryRight = string.Empty;

	public BiscuitBuyerData BiscuitBuyerData = new BiscuitBuyerData();

	/// <summary>
	/// Wrap width for AddNewLinesToText; UpdatePDA overwrites it on every call with 60 or 75.
	/// </summary>
	private int LineCharacterCountMax = 40;

	/// <summary>
	/// Reused buffer returned by AllAvailableChoices; callers get the same list instance, which is
	/// cleared on each call.
	/// </summary>
	private List<LineData> m_AvailableChoices = new List<LineData>();

	private List<int> PastLineIDs = new List<int>();

	/// <summary>
	/// Registry of instances; each instance adds itself in Start.
	/// </summary>
	public static List<PLDialogueActorInstance> AllDialogueActorInstances = new List<PLDialogueActorInstance>();

	public float LastDialogueActorIsActiveTime = float.MinValue;

	public List<PLBot> SellHistoryToBots = new List<PLBot>();

	/// <summary>
	/// Recomputed by Update's periodic scan; while it is true, Update keeps a MissionStartPrefab
	/// instance under this object.
	/// </summary>
	public bool HasMissionStartAvailable;

	/// <summary>
	/// Same as HasMissionStartAvailable, but for the MissionEndPrefab marker.
	/// </summary>
	public bool HasMissionEndAvailable;

	private GameObject MissionStartObject;

	private GameObject MissionEndObject;

	/// <summary>
	/// Time of the last mission scan; SetCurrentLine resets it to MinValue so the next Update
	/// rescans straight away.
	/// </summary>
	private float LastMissionStatusCheckTime = float.MinValue;

	private void Start()
	{
		AllDialogueActorInstances.Add(this);
		if (MyInterior == null)
		{
			// Searched only when the inspector left it unassigned.
			MyInterior = GetComponentInParent<PLInterior>();
		}
		ShipDialogue = false;
		MyAnimator = GetComponent<Animator>();
		TLIInParent = GetComponentInParent<PLTeleportationLocationInstance>();
		// Falls back to a parent screen hub's OptionalTLI when there is no
		// PLTeleportationLocationInstance parent.
		if (TLIInParent == null)
		{
			PLScreenHubBase componentInParent = GetComponentInParent<PLScreenHubBase>();
			if (componentInParent != null)
			{
				TLIInParent = componentInParent.OptionalTLI;
			}
		}
		// Multiplying two uniform values skews the result toward small numbers: 0.5 times 0.4
		// gives 0.2, and RoundToInt(0.2 * 90) gives a desire of 18; the maximum is 90.
		float num = Random.Range(0f, 1f) * Random.Range(0f, 1f);
		if (WillBuyBiscuits)
		{
			BiscuitBuyerData.BiscuitDesireCount = Mathf.RoundToInt(num * 90f);
		}
		else
		{
			BiscuitBuyerData.BiscuitDesireCount = 0;
		}
	}

	/// <summary>
	/// Returns null until UpdatePDA has fetched a record.
	/// </summary>
	public PLPersistantDialogueActor GetPDA()
	{
		return MyPDA;
	}

	/// <summary>
	/// Numbers lines from 1 in breadth-first order within each opening line, and the count carries
	/// on across opening lines; returns -1 if inLine is not found. Example: opening line A has
	/// children B and C, so A=1, B=2, C=3, and a second opening line D gets 4. Any change to the
	/// tree shifts later IDs.
	/// </summary>
	public int GetIDOfLine(LineData inLine)
	{
		int num = 0;
		foreach (LineData openingLine in ActorTypeData.OpeningLines)
		{
			if (openingLine == null)
			{
				continue;
			}
			Queue<LineData> queue = new Queue<LineData>();
			queue.Enqueue(openingLine);
			while (queue.Count > 0)
			{
				LineData lineData = queue.Dequeue();
				if (lineData == null)
				{
					continue;
				}
				foreach (LineData childLine in lineData.ChildLines)
				{
					queue.Enqueue(childLine);
				}
				// Counted only after the null check, so null entries use no ID; GetLineFromID must
				// count the same way for IDs to round-trip.
				num++;
				if (lineData == inLine)
				{
					return num;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Inverse of GetIDOfLine: walks the same breadth-first order and returns the line whose
	/// running count equals inID. Returns null for IDs below 1, IDs past the end, or missing type
	/// data.
	/// </summary>
	public LineData GetLineFromID(int inID)
	{
		if (ActorTypeData != null)
		{
			int num = 0;
			foreach (LineData openingLine in ActorTypeData.OpeningLines)
			{
				if (openingLine == null)
				{
					continue;
				}
				Queue<LineData> queue = new Queue<LineData>();
				queue.Enqueue(openingLine);
				while (queue.Count > 0)
				{
					LineData lineData = queue.Dequeue();
					if (lineData == null)
					{
						continue;
					}
					foreach (LineData childLine in lineData.ChildLines)
					{
						queue.Enqueue(childLine);
					}
					num++;
					if (num == inID)
					{
						return lineData;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns only the newlines AddNewLinesToText would emit for this text, used to pad the
	/// opposite column to the same height.
	/// </summary>
	public string GetExtraNewLinesForText(string inText)
	{
		return AddNewLinesToText(inText, true);
	}

	/// <summary>
	/// Word-wraps text into chunks of at most LineCharacterCountMax characters, each followed by a
	/// newline. Example at width 40: in a 50-character text whose first 40 characters end mid-word
	/// and hold a space at index 35, the first chunk takes 35 characters. The next leading space is
	/// dropped, and the remaining 14 characters form the second chunk. Empty input returns an empty
	/// string.
	/// </summary>
	public string AddNewLinesToText(string inText, bool onlyReturnTheNewlines = false)
	{
		string text = string.Empty;
		string text2 = inText;
		int num = 0;
		while (text2 != string.Empty)
		{
			int num2 = Mathf.Min(text2.Length, LineCharacterCountMax);
			string text3 = text2.Substring(0, num2);
			// Cuts back to the last space only if the cut would split a word, that space lies past
			// index 10, and text remains after the chunk.
			if (text2[num2 - 1] != ' ' && text3.LastIndexOf(' ') > 10 && text2.Length > text3.Length)
			{
				num2 = Mathf.Min(num2, text3.LastIndexOf(' '));
			}
			if (onlyReturnTheNewlines)
			{
				text += "\n";
			}
			else
			{
				text = text + text2.Substring(0, num2) + "\n";
			}
			text2 = text2.Substring(num2);
			// Drops one leading space so a wrapped line does not start blank.
			if (text2.Length > 0 && text2[0] == ' ')
			{
				text2 = text2.Substring(1);
			}
			num++;
			// Stops after 151 chunks, which bounds the output for very long text.
			if (num > 150)
			{
				break;
			}
		}
		return text;
	}

	/// <summary>
	/// Moves to inLine and appends one variant of its text; does nothing when inLine is already
	/// current. Actor text goes wrapped into the left column with padding on the right, and player
	/// text the other way round. Null clears all transcripts. In both cases listeners are notified
	/// and the next Update rescans missions.
	/// </summary>
	public void SetCurrentLine(LineData inLine)
	{
		if (CurrentLine != inLine)
		{
			CurrentLine = inLine;
			if (CurrentLine != null)
			{
				// GetRandomLine is called once so all three transcripts receive the same variant.
				string randomLine = CurrentLine.GetRandomLine(this);
				TextHistory = TextHistory + "\n\n" + randomLine;
				if (!inLine.IsPlayerLine)
				{
					TextHistoryLeft = TextHistoryLeft + "\n" + AddNewLinesToText(randomLine);
					TextHistoryRight = TextHistoryRight + "\n" + GetExtraNewLinesForText(randomLine);
				}
				else
				{
					TextHistoryRight = TextHistoryRight + "\n" + AddNewLinesToText(randomLine);
					TextHistoryLeft = TextHistoryLeft + "\n" + GetExtraNewLinesForText(randomLine);
				}
			}
			else
			{
				TextHistory = string.Empty;
				TextHistoryLeft = string.Empty;
				TextHistoryRight = string.Empty;
			}
			if (NewLineCallback != null)
			{
				NewLineCallback();
			}
			LastMissionStatusCheckTime = float.MinValue;
		}
	}

	public string GetTextHistory()
	{
		return TextHistory;
	}

	public string GetTextHistoryLeft()
	{
		return TextHistoryLeft;
	}

	public string GetTextHistoryRight()
	{
		return TextHistoryRight;
	}

	public LineData GetCurrentLine()
	{
		return CurrentLine;
	}

	public void UpdateActorTypeData()
	{
		// Loads type data only when none is set and a name exists.
		if ((bool)PLCampaignIO.Instance && ActorTypeData == null && ActorName != string.Empty)
		{
			ActorTypeData = PLCampaignIO.Instance.GetActorTypeData(ActorName);
		}
	}

	/// <summary>
	/// Fetches the persistent record once. NPCs are keyed by name plus display name, and actors
	/// with a PLHailTarget_Ship by name plus ship name. Non-master clients mark the record not set
	/// up and ask the master to set it up over RPC. The master marks it set up itself and, for
	/// ships, merges in hostility and flagging.
	/// </summary>
	public void UpdatePDA()
	{
		if (MyPDA == null && (bool)PLServer.Instance && DisplayName != string.Empty && ActorName != string.Empty)
		{
			PLHailTarget_Ship component = GetComponent<PLHailTarget_Ship>();
			if (component == null)
			{
				MyPDA = PLServer.Instance.GetPDAForNPC(ActorName, DisplayName);
				if (!PhotonNetwork.isMasterClient)
				{
					MyPDA.InitialSetupComplete = false;
					PLServer.Instance.photonView.RPC("ClientAskForPDAInitialSetup_NPC", PhotonTargets.MasterClient, ActorName, DisplayName);
				}
				else
				{
					MyPDA.InitialSetupComplete = true;
				}
			}
			else if (component.ShipID != -1)
			{
				PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(component.ShipID);
				if ((bool)shipFromID)
				{
					MyPDA = PLServer.Instance.GetPDAForShip(ActorName, shipFromID.ShipName);
					if (!PhotonNetwork.isMasterClient)
					{
						MyPDA.InitialSetupComplete = false;
						PLServer.Instance.photonView.RPC("ClientAskForPDAInitialSetup_Ship", PhotonTargets.MasterClient, ActorName, shipFromID.ShipName);
					}
					else
					{
						MyPDA.InitialSetupComplete = true;
						// The OR can set hostility here but cannot clear a flag already set.
						MyPDA.Hostile |= shipFromID.WillBeHostileToShip(PLEncounterManager.Instance.PlayerShip);
						if (!shipFromID.GetIsPlayerShip())
						{
							ActorTypeData actorTypeData = PLCampaignIO.Instance.GetActorTypeData(ActorName);
							if (actorTypeData != null)
							{
								shipFromID.IsFlagged |= actorTypeData.ShipIsFlagged;
								// A hostile ship whose type data does not hail on start treats the
								// player ship as hostile right away.
								if (MyPDA.Hostile && !actorTypeData.HailOnStart)
								{
									shipFromID.AddHostileShip(PLEncounterManager.Instance.PlayerShip);
								}
							}
						}
					}
				}
			}
		}
		// Runs on every call, including after the record exists, so the wrap width follows
		// ShipDialogue.
		LineCharacterCountMax = (ShipDialogue ? 75 : 60);
	}

	private void Update()
	{
		UpdatePDA();
		if (MyAnimator != null)
		{
			// The animator runs only while a local camera renders this object's layer.
			MyAnimator.enabled = PLCameraSystem.Instance.LocalCamerasCanSeeLayer(base.gameObject.layer);
		}
		// Retries type data only after the record is set up, at most once every 2 seconds, and
		// then only on a 1-in-50 roll per frame, which spreads the lookups across frames.
		if (MyPDA != null && MyPDA.InitialSetupComplete && (bool)PLCampaignIO.Instance && ActorTypeData == null && Time.time - LastAttemptGetActorTypeData > 2f && Random.Range(0, 50) == 0 && ActorName != string.Empty)
		{
			LastAttemptGetActorTypeData = Time.time;
			UpdateActorTypeData();
		}
		if (HasMissionStartAvailable)
		{
			if (MissionStartObject == null)
			{
				// The marker is parented here and copies this object's layer onto its direct
				// children, so the same cameras render it.
				MissionStartObject = Object.Instantiate(Resources.Load("MissionStartPrefab") as GameObject, base.transform);
				MissionStartObject.transform.position = base.transform.position;
				MissionStartObject.transform.rotation = base.transform.rotation;
				MissionStartObject.layer = base.gameObject.layer;
				foreach (Transform item in MissionStartObject.transform)
				{
					item.gameObject.layer = base.gameObject.layer;
				}
			}
		}
		else if (MissionStartObject != null)
		{
			Object.Destroy(MissionStartObject);
		}
		if (HasMissionEndAvailable)
		{
			if (MissionEndObject == null)
			{
				MissionEndObject = Object.Instantiate(Resources.Load("MissionEndPrefab") as GameObject, base.transform);
				MissionEndObject.transform.position = base.transform.position;
				MissionEndObject.transform.rotation = base.transform.rotation;
				MissionEndObject.layer = base.gameObject.layer;
				foreach (Transform item2 in MissionEndObject.transform)
				{
					item2.gameObject.layer = base.gameObject.layer;
				}
			}
		}
		else if (MissionEndObject != null)
		{
			Object.Destroy(MissionEndObject);
		}
		// The scan runs at most every 4 seconds and only once type data is loaded.
		if (!(ActorTypeData != null) || !(Time.time - LastMissionStatusCheckTime > 4f))
		{
			return;
		}
		LastMissionStatusCheckTime = Time.time;
		HasMissionStartAvailable = false;
		HasMissionEndAvailable = false;
		List<LineData> list = new List<LineData>();
		// Collects each line reachable from a passing opening line through a chain of lines that
		// also pass.
		foreach (LineData openingLine in ActorTypeData.OpeningLines)
		{
			if (openingLine.PassesRequirements(this))
			{
				list.Add(openingLine);
				AddAvailableLinesFromChildren(openingLine, list);
			}
		}
		foreach (LineData item3 in list)
		{
			foreach (LineActionData action in item3.Actions)
			{
				// Action "3" is the one that sends AttemptStartMissionOfTypeID; "4" and "5" send
				// AttemptEndMissionOfTypeID and AttemptCompleteObjective, so either one shows the
				// end marker.
				if (action.Type == "3")
				{
					HasMissionStartAvailable = true;
				}
				else if (action.Type == "4" || action.Type == "5")
				{
					HasMissionEndAvailable = true;
				}
			}
		}
	}

	/// <summary>
	/// Depth-first; a child that fails its requirements hides its whole subtree.
	/// </summary>
	private void AddAvailableLinesFromChildren(LineData line, List<LineData> lines)
	{
		foreach (LineData childLine in line.ChildLines)
		{
			if (childLine.PassesRequirements(this))
			{
				lines.Add(childLine);
				AddAvailableLinesFromChildren(childLine, lines);
			}
		}
	}

	/// <summary>
	/// Runs each action of inLineData in order after 0.5 seconds. Without authority, most actions
	/// are skipped when ShipDialogue is set; local gates actions that only the local player should
	/// run, such as opening the shop. Nested runs are awaited, so a chain of lines resolves before
	/// this line records its one-time ID and releases lineIsExecuting.
	/// </summary>
	private IEnumerator LateExecuteAction(LineData inLineData, bool isPlayerLine, bool authority, bool local)
	{
		yield return new WaitForSeconds(0.5f);
		// Computed once so the crate and biscuit RPCs and the one-time record all refer to the
		// same line.
		int lineID = GetIDOfLine(inLineData);
		foreach (LineActionData lac in inLineData.Actions)
		{
			switch (lac.Type)
			{
			// Empty or "0": auto-advances from a player line to its first passing child, announces
			// both lines, appends the child's text, then runs the child's actions.
			case "":
			case "0":
				if ((authority || !ShipDialogue) && inLineData.ChildLines.Count > 0 && inLineData.IsPlayerLine)
				{
					bool foundChild = false;
					LineData newLine = null;
					foreach (LineData childLine in inLineData.ChildLines)
					{
						if (childLine.PassesRequirements(this))
						{
							newLine = childLine;
							foundChild = true;
							break;
						}
					}
					if (foundChild)
					{
						// CurrentLine is set to the player line first so listeners see it before
						// the reply.
						CurrentLine = inLineData;
						if (NewLineCallback != null)
						{
							NewLineCallback();
						}
						CurrentLine = newLine;
						if (NewLineCallback != null)
						{
							NewLineCallback();
						}
						string newText = CurrentLine.GetRandomLine(this);
						TextHistory = TextHistory + "\n\n" + newText;
						if (!CurrentLine.IsPlayerLine)
						{
							TextHistoryLeft = TextHistoryLeft + "\n" + AddNewLinesToText(newText);
							TextHistoryRight = TextHistoryRight + "\n" + GetExtraNewLinesForText(newText);
						}
						yield return StartCoroutine(LateExecuteAction(CurrentLine, CurrentLine.IsPlayerLine, authority, local));
					}
				}
				continue;
			// "1": appends the player line's own text, wrapped in the right column and padded on
			// the left.
			case "1":
				if ((authority || !ShipDialogue) && inLineData.IsPlayerLine)
				{
					string randomLine = inLineData.GetRandomLine(this);
					TextHistory = TextHistory + "\n\n" + randomLine;
					TextHistoryRight = TextHistoryRight + "\n" + AddNewLinesToText(randomLine);
					TextHistoryLeft = TextHistoryLeft + "\n" + GetExtraNewLinesForText(randomLine);
				}
				continue;
			// "2": climbs the tree by the parameter's count, with a minimum of 1, and stops at a
			// root. For example, 2 from a grandchild returns to its opening line. If the line
			// reached no longer passes its requirements, the dialogue restarts.
			case "2":
				if (!authority && ShipDialogue)
				{
					continue;
				}
				{
					// int.Parse throws on a non-integer parameter, which ends this coroutine.
					int num = int.Parse(lac.Parameter);
					if (num < 1)
					{
						num = 1;
					}
					for (int i = 0; i < num && CurrentLine != null && CurrentLine.ParentLineData != null; i++)
					{
						CurrentLine = CurrentLine.ParentLineData;
					}
					if (CurrentLine != null && CurrentLine.PassesRequirements(this))
					{
						string randomLine2 = CurrentLine.GetRandomLine(this);
						TextHistory = TextHistory + "\n\n" + randomLine2;
						if (!CurrentLine.IsPlayerLine)
						{
							TextHistoryLeft = TextHistoryLeft + "\n" + AddNewLinesToText(randomLine2);
							TextHistoryRight = TextHistoryRight + "\n" + GetExtraNewLinesForText(randomLine2);
						}
						else
						{
							TextHistoryRight = TextHistoryRight + "\n" + AddNewLinesToText(randomLine2);
							TextHistoryLeft = TextHistoryLeft + "\n" + GetExtraNewLinesForText(randomLine2);
						}
						if (NewLineCallback != null)
						{
							NewLineCallback();
						}
					}
					else
					{
						BeginDialogue();
					}
					continue;
				}
			// "3": asks the master to start the mission with this type ID; the flag is true for
			// non-ship dialogue or a local run.
			case "3":
				if (authority || !ShipDialogue)
				{
					PLServer.Instance.photonView.RPC("AttemptStartMissionOfTypeID", PhotonTargets.MasterClient, int.Parse(lac.Parameter), !ShipDialogue || local);
				}
				continue;
			case "4":
				if (authority || !ShipDialogue)
				{
					PLServer.Instance.photonView.RPC("AttemptEndMissionOfTypeID", PhotonTargets.MasterClient, int.Parse(lac.Parameter));
				}
				continue;
			case "5":
				if (authority || !ShipDialogue)
				{
					PLServer.Instance.photonView.RPC("AttemptCompleteObjective", PhotonTargets.MasterClient, lac.Parameter);
				}
				continue;
			// "6": runs only locally; ship dialogues go through the callback, and others point the
			// item shop at the nearest parent PLTraderInfo.
			case "6":
				if (!local)
				{
					continue;
				}
				if (ShipDialogue)
				{
					LineActionCallback("Open_Trading_Window", lac.Parameter, inLineData);
					continue;
				}
				PLTabMenu.Instance.ItemShopMenu.SetTraderInfo(GetComponentInParent<PLTraderInfo>());
				continue;
			// "7": restarts from the opening lines.
			case "7":
				if (authority || !ShipDialogue)
				{
					BeginDialogue();
				}
				continue;
			case "8":
				if (authority || !ShipDialogue)
				{
					PLServer.Instance.photonView.RPC("AttemptForceEndMissionOfTypeID", PhotonTargets.MasterClient, int.Parse(lac.Parameter));
				}
				continue;
			case "9":
				if (authority || !ShipDialogue)
				{
					PLServer.Instance.photonView.RPC("AttemptAbandonMissionOfTypeID", PhotonTargets.MasterClient, int.Parse(lac.Parameter));
				}
				continue;
			// "10": ends the conversation by clearing the current line; the transcripts are kept.
			case "10":
				if (authority || !ShipDialogue)
				{
					CurrentLine = null;
					if (NewLineCallback != null)
					{
						NewLineCallback();
					}
				}
				continue;
			// "11" and "12" need authority and a callback even outside ship dialogue.
			case "11":
				if (authority && LineActionCallback != null)
				{
					LineActionCallback("Intimidate", lac.Parameter, inLineData);
				}
				continue;
			case "12":
				if (authority && LineActionCallback != null)
				{
					LineActionCallback("Diplomacy", lac.Parameter, inLineData);
				}
				continue;
			// "13": jumps to the line whose ScriptID equals the parameter, searching opening lines
			// and their subtrees; it notifies listeners but appends no text, and nothing changes
			// when no line matches.
			case "13":
				if (authority || !ShipDialogue)
				{
					LineData lineDataWithScriptID = null;
					foreach (LineData openingLine in ActorTypeData.OpeningLines)
					{
						if (openingLine.ScriptID == lac.Parameter)
						{
							lineDataWithScriptID = openingLine;
							break;
						}
						LineData lineDataWithScriptIDInChildren = FindLineDataWithScriptIDInChildren(lac.Parameter, openingLine);
						if (lineDataWithScriptIDInChildren != null)
						{
							lineDataWithScriptID = lineDataWithScriptIDInChildren;
							break;
						}
						foreach (LineData openingLine2 in ActorTypeData.OpeningLines)
						{
							lineDataWithScriptIDInChildren = FindLineDataWithScriptIDInChildren(lac.Parameter, openingLine2);
							if (lineDataWithScriptIDInChildren != null)
							{
								lineDataWithScriptID = lineDataWithScriptIDInChildren;
								break;
							}
						}
					}
					if (lineDataWithScriptID != null)
					{
						CurrentLine = lineDataWithScriptID;
						if (NewLineCallback != null)
						{
							NewLineCallback();
						}
					}
				}
				continue;
			// "14" and "18" set and clear the persistent hostile flag when a record exists.
			case "14":
				if (!authority && ShipDialogue)
				{
					continue;
				}
				if (GetPDA() != null)
				{
					GetPDA().Hostile = true;
				}
				continue;
			// "15": the parameter is a percent, so 25 becomes a 0.25 chance of branching to the
			// success child.
			case "15":
				if (authority || !ShipDialogue)
				{
					yield return StartCoroutine(LateProcessRandomChanceOnLine(int.Parse(lac.Parameter) * 0.01f, inLineData));
				}
				continue;
			case "16":
				if ((authority || !ShipDialogue) && LineActionCallback != null)
				{
					LineActionCallback("Extort_Credits", lac.Parameter, inLineData);
				}
				continue;
			case "17":
				if ((authority || !ShipDialogue) && LineActionCallback != null)
				{
					LineActionCallback("Extort_Fuel", lac.Parameter, inLineData);
				}
				continue;
			case "18":
				if (!authority && ShipDialogue)
				{
					continue;
				}
				if (GetPDA() != null)
				{
					GetPDA().Hostile = false;
				}
				continue;
			case "19":
				if ((!authority && ShipDialogue) || !(LineActionCallback != null))
				{
					continue;
				}
				LineActionCallback("Lower_Shields", lac.Parameter, inLineData);
				continue;
			// "20": the master adds the parsed float to ChaosLevel and logs it; an unparsable
			// parameter is ignored.
			case "20":
				if (!authority && ShipDialogue)
				{
					continue;
				}
				if (PhotonNetwork.isMasterClient)
				{
					float result = 0f;
					if (float.TryParse(lac.Parameter, out result))
					{
						PLServer.Instance.ChaosLevel += result;
						PLServer.Instance.AddToShipLog("CHAOS", "+" + lac.Parameter + " Chaos (due to dialogue)", Color.white);
					}
				}
				continue;
			// "21" and "22": the master raises or lowers reputation by one for faction index 0 to
			// 4. Other indices are ignored, and when long range comms are disabled only a log
			// entry is written.
			case "21":
				if (!authority && ShipDialogue)
				{
					continue;
				}
				if (PhotonNetwork.isMasterClient)
				{
					int result2 = 0;
					if (int.TryParse(lac.Parameter, out result2))
					{
						if (result2 >= 0 && result2 < 5)
						{
							if (!PLServer.Instance.LongRangeCommsDisabled)
							{
								PLServer.Instance.RepLevels[result2]++;
								PLServer.Instance.AddToShipLog("REP", "+1 Rep for " + PLGlobal.GetFactionTextForFactionID(result2) + " (due to dialogue)", Color.white);
							}
							else
							{
								PLServer.Instance.AddToShipLog("REP", "Long range transmission blocked (prevented Reputation gain)", Color.white);
							}
						}
					}
				}
				continue;
			case "22":
				if (!authority && ShipDialogue)
				{
					continue;
				}
				if (PhotonNetwork.isMasterClient)
				{
					int result3 = 0;
					if (int.TryParse(lac.Parameter, out result3))
					{
						if (result3 >= 0 && result3 < 5)
						{
							if (!PLServer.Instance.LongRangeCommsDisabled)
							{
								PLServer.Instance.RepLevels[result3]--;
								PLServer.Instance.AddToShipLog("REP", "-1 Rep for " + PLGlobal.GetFactionTextForFactionID(result3) + " (due to dialogue)", Color.white);
							}
							else
							{
								PLServer.Instance.AddToShipLog("REP", "Long range transmission blocked (prevented Reputation loss)", Color.white);
							}
						}
					}
				}
				continue;
			case "23":
				if (authority && ShipDialogue && PhotonNetwork.isMasterClient && LineActionCallback != null)
				{
					LineActionCallback("SetShipAsFlagged", lac.Parameter, inLineData);
				}
				continue;
			case "24":
				if (authority && ShipDialogue && PhotonNetwork.isMasterClient && LineActionCallback != null)
				{
					LineActionCallback("SetShipAsNOTFlagged", lac.Parameter, inLineData);
				}
				continue;
			// "25": ship dialogue on the master defers to the callback; otherwise it sells the
			// given crate count, 1 when the parameter is empty, through the master either directly
			// or by RPC.
			case "25":
			{
				if (!authority && ShipDialogue)
				{
					continue;
				}
				if (ShipDialogue && PhotonNetwork.isMasterClient)
				{
					if (LineActionCallback != null)
					{
						LineActionCallback("SellCrate", lac.Parameter, inLineData);
					}
					continue;
				}
				int result4 = 1;
				if (lac.Parameter != string.Empty)
				{
					result4 = int.Parse(lac.Parameter);
				}
				if (PhotonNetwork.isMasterClient)
				{
					PLServer.Instance.AttemptSellCrateFromDialogueActor(ActorName, DisplayName, result4, lineID);
					continue;
				}
				PLServer.Instance.photonView.RPC("AttemptSellCrateFromDialogueActor", PhotonTargets.MasterClient, ActorName, DisplayName, result4, lineID);
				continue;
			}
			case "26":
				if (authority && ShipDialogue && PhotonNetwork.isMasterClient && LineActionCallback != null)
				{
					LineActionCallback("GiveCrate", lac.Parameter, inLineData);
				}
				continue;
			// "27": records the biscuit sale in game progress locally before the master processes
			// it; a non-integer parameter does nothing.
			case "27":
			{
				if (!authority && ShipDialogue)
				{
					continue;
				}
				int result5;
				if (int.TryParse(lac.Parameter, out result5))
				{
					PLGameProgressManager.Instance.OnBiscuitsSold(result5);
					if (PhotonNetwork.isMasterClient)
					{
						PLServer.Instance.AttemptSellBiscuitsFromDialogueActor(ActorName, DisplayName, result5, lineID);
					}
					else
					{
						PLServer.Instance.photonView.RPC("AttemptSellBiscuitsFromDialogueActor", PhotonTargets.MasterClient, ActorName, DisplayName, result5, lineID);
					}
				}
				continue;
			}
			// "28" and "29" set and clear the player ship's flag, only for authoritative ship
			// dialogue on the master.
			case "28":
				if (authority && ShipDialogue && PhotonNetwork.isMasterClient && PLEncounterManager.Instance.PlayerShip != null)
				{
					PLEncounterManager.Instance.PlayerShip.IsFlagged = true;
				}
				continue;
			case "29":
				if (authority && ShipDialogue && PhotonNetwork.isMasterClient && PLEncounterManager.Instance.PlayerShip != null)
				{
					PLEncounterManager.Instance.PlayerShip.IsFlagged = false;
				}
				continue;
			}
			// Unrecognised action types are ignored.
			continue;
		}
		// After every action has run, a one-time line's ID is added once to the record so
		// HasDisplayedLineOfID reports it.
		if (inLineData.OneTimeLine && MyPDA != null && !MyPDA.HasDisplayedLineOfID(lineID))
		{
			MyPDA.LinesAleradyDisplayed.Add(lineID);
		}
		// Only authority runs take the lock, so only they release it.
		if (authority)
		{
			lineIsExecuting = false;
		}
	}

	/// <summary>
	/// Ignores null lines; the defaults describe a local, non-authoritative run.
	/// </summary>
	public void ExecuteAction(LineData inLineData, bool isPlayerLine = true, bool authority = false, bool local = true)
	{
		if (inLineData != null)
		{
			Safe_LateExecuteAction(inLineData, isPlayerLine, authority, local);
		}
	}

	/// <summary>
	/// Non-authority runs always start; an authority run is dropped while another one holds the
	/// lock.
	/// </summary>
	public void Safe_LateExecuteAction(LineData inLineData, bool isPlayerLine, bool authority, bool local)
	{
		if (!authority)
		{
			StartCoroutine(LateExecuteAction(inLineData, isPlayerLine, authority, local));
		}
		else if (!lineIsExecuting)
		{
			lineIsExecuting = true;
			StartCoroutine(LateExecuteAction(inLineData, isPlayerLine, authority, local));
		}
	}

	/// <summary>
	/// On the master only, picks inLine's success or failure child by chance and runs its actions
	/// with authority but not locally. With inPercent 0.3, a roll of 0.25 picks success and a roll
	/// of 0.5 picks failure. Nothing happens unless both tagged children exist.
	/// </summary>
	public IEnumerator LateProcessRandomChanceOnLine(float inPercent, LineData inLine)
	{
		if (!PhotonNetwork.isMasterClient)
		{
			yield break;
		}
		LineData childLineSuccess = FindLineDataWithTagInChildren(ELineTag.LT_SUCCESS, inLine);
		LineData childLineFailure = FindLineDataWithTagInChildren(ELineTag.LT_FAILURE, inLine);
		if (childLineFailure != null && childLineSuccess != null)
		{
			CurrentLine = inLine;
			if (NewLineCallback != null)
			{
				NewLineCallback();
			}
			if (Random.Range(0f, 1f) < inPercent)
			{
				CurrentLine = childLineSuccess;
			}
			else
			{
				CurrentLine = childLineFailure;
			}
			if (CurrentLine != null)
			{
				string randomLine = CurrentLine.GetRandomLine(this);
				TextHistory = TextHistory + "\n\n" + randomLine;
				TextHistoryLeft = TextHistoryLeft + "\n" + AddNewLinesToText(randomLine);
				TextHistoryRight = TextHistoryRight + "\n" + GetExtraNewLinesForText(randomLine);
			}
			if (NewLineCallback != null)
			{
				NewLineCallback();
			}
			yield return StartCoroutine(LateExecuteAction(CurrentLine, CurrentLine.IsPlayerLine, true, false));
		}
	}

	/// <summary>
	/// Checks direct children; with recursive set, each child's own children are checked too, but
	/// the nested call passes no flag, so the search goes only one level deeper.
	/// </summary>
	public LineData FindLineDataWithTagInChildren(ELineTag inTag, LineData inLine, bool recursive = false)
	{
		foreach (LineData childLine in inLine.ChildLines)
		{
			if (childLine.LineTag == inTag)
			{
				return childLine;
			}
			if (recursive)
			{
				LineData lineDataWithTagInChildren = FindLineDataWithTagInChildren(inTag, childLine);
				if (lineDataWithTagInChildren != null)
				{
					return lineDataWithTagInChildren;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Depth-first, pre-order search that returns the first match under inLine, not counting inLine
	/// itself.
	/// </summary>
	public LineData FindLineDataWithScriptIDInChildren(string inScriptID, LineData inLine)
	{
		foreach (LineData childLine in inLine.ChildLines)
		{
			if (childLine.ScriptID == inScriptID)
			{
				return childLine;
			}
			LineData lineDataWithScriptIDInChildren = FindLineDataWithScriptIDInChildren(inScriptID, childLine);
			if (lineDataWithScriptIDInChildren != null)
			{
				return lineDataWithScriptIDInChildren;
			}
		}
		return null;
	}

	/// <summary>
	/// Runs the chosen line's actions, passing its IsPlayerLine through.
	/// </summary>
	public void SelectChoice(LineData inLineData, bool authority = false, bool local = true)
	{
		ExecuteAction(inLineData, inLineData.IsPlayerLine, authority, local);
	}

	/// <summary>
	/// Lists the current line's non-null children that pass their requirements, in tree order; the
	/// list is empty when there is no current line.
	/// </summary>
	public List<LineData> AllAvailableChoices()
	{
		m_AvailableChoices.Clear();
		if (CurrentLine != null)
		{
			foreach (LineData childLine in CurrentLine.ChildLines)
			{
				if (childLine != null && childLine.PassesRequirements(this))
				{
					m_AvailableChoices.Add(childLine);
				}
			}
		}
		return m_AvailableChoices;
	}

	/// <summary>
	/// Clears the menu text, then resets the transcripts, selects the first passing opening line
	/// and runs its actions with authority. Unlike SetCurrentLine, the first text is appended
	/// without separators.
	/// </summary>
	public void BeginDialogue()
	{
		if (PLTabMenu.Instance != null && PLTabMenu.Instance.DialogueMenu != null)
		{
			PLTabMenu.Instance.DialogueMenu.DisplayedString = string.Empty;
		}
		// Non-master clients of ship dialogue stop after clearing the display and keep their
		// current state.
		if (!PhotonNetwork.isMasterClient && ShipDialogue)
		{
			return;
		}
		TextHistory = string.Empty;
		TextHistoryLeft = string.Empty;
		TextHistoryRight = string.Empty;
		CurrentLine = null;
		if (NewLineCallback != null)
		{
			NewLineCallback();
		}
		// Requires ActorTypeData to be loaded.
		if (ActorTypeData.OpeningLines.Count > 0)
		{
			foreach (LineData openingLine in ActorTypeData.OpeningLines)
			{
				if (openingLine != null && openingLine.PassesRequirements(this))
				{
					CurrentLine = openingLine;
					if (NewLineCallback != null)
					{
						NewLineCallback();
					}
					break;
				}
			}
		}
		if (CurrentLine != null)
		{
			string text = CurrentLine.GetRandomLine(this);
			TextHistory += text;
			TextHistoryLeft += AddNewLinesToText(text);
			TextHistoryRight += GetExtraNewLinesForText(text);
		}
		if (CurrentLine != null)
		{
			// Started directly, so it does not go through the lineIsExecuting check in
			// Safe_LateExecuteAction.
			StartCoroutine(LateExecuteAction(CurrentLine, CurrentLine.IsPlayerLine, true, false));
		}
	}
}
