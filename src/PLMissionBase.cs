/*
 * Turns campaign mission data into a live list of objectives and runs that list each frame. On the
 * first Update after a server instance exists, the mission registers itself in the server's
 * mission list. Once MissionTypeID is set, it builds objectives from the matching MissionData,
 * copies saved progress from MyData and, on a non-master client, asks the master for every
 * objective's state. Only the master client checks completion and failure and calls the virtual
 * success and failure hooks. Clients get objective progress by list index through the
 * UpdateObjective RPC, and the mission's flags through Photon view serialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLMissionBase : PLMonoBehaviour
{
	public MissionData MyMissionData;

	public MissionDataBlock MyData;

	/// <summary>
	/// Objectives are addressed over the network by their position in this list, so every client
	/// must build it from the same data in the same order.
	/// </summary>
	private List<PLMissionObjective> m_Objectives = new List<PLMissionObjective>();

	/// <summary>
	/// Set on the master once every objective is complete; after that the per-frame completion and
	/// failure scan is skipped.
	/// </summary>
	public bool m_ObjectivesAreCompleted;

	private bool m_Ended;

	public bool IsPickupMission;

	/// <summary>
	/// Guards the one-time registration in PLServer.Instance.AllMissions. It also gates building
	/// the objectives, so nothing is built before the server instance exists.
	/// </summary>
	private bool HasSetupWithServer;

	/// <summary>
	/// -1 means no mission type yet. On clients the value can arrive through OnPhotonSerializeView,
	/// and the next Update then builds the objectives.
	/// </summary>
	public int MissionTypeID = -1;

	public bool Abandoned;

	public bool Ended
	{
		get
		{
			return this.m_Ended;
		}
		set
		{
			this.m_Ended = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// Keeps the mission object alive across scene loads.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	protected override void Start()
	{
		base.Start();
		this.IsPickupMission = false;
	}

	/// <summary>
	/// Returns the value of a member name defined in T. A name T does not define falls to the
	/// switch, where the one listed name maps to 23 and any other name to 0.
	/// </summary>
	private static int ParseEnum<T>(string value)
	{
		if (Enum.IsDefined(typeof(T), value))
		{
			return (int)Enum.Parse(typeof(T), value);
		}
		switch (value)
		{
		case "E_COMP_MEDICAL_SUPPLIES":
			return 23;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Picks the objective class from ObjType and reads its settings as strings by key, parsing
	/// them with Enum.Parse or int.Parse, so a malformed value throws here. Each objective made is
	/// passed to Init, which adds it to the shared registry that the event handlers scan, and is
	/// then appended to inMission.Objectives.
	/// </summary>
	private void CreateObjectiveFromData(PLMissionBase inMission, ObjectiveData inObjData)
	{
		PLMissionObjective pLMissionObjective = null;
		switch (inObjData.ObjType)
		{
		case 1:
		{
			ESectorVisualIndication inSType = (ESectorVisualIndication)((int)Enum.Parse(typeof(ESectorVisualIndication), inObjData.GetValueFromKey("RST_SectorTypeValue")));
			string valueFromKey = inObjData.GetValueFromKey("RST_DestNameValue");
			// The flag is true only when the stored string is exactly "1".
			string valueFromKey2 = inObjData.GetValueFromKey("RST_MustKillAll");
			pLMissionObjective = new PLMissionObjective_ReachSectorOfType(inSType, valueFromKey, valueFromKey2 == "1");
			break;
		}
		case 2:
		{
			pLMissionObjective = new PLMissionObjective_PickupComponent((ESlotType)PLMissionBase.ParseEnum<ESlotType>(inObjData.GetValueFromKey("PC_ComponentType")), int.Parse(inObjData.GetValueFromKey("PC_SubType")), inObjData.GetValueFromKey("PC_CompName"), int.Parse(inObjData.GetValueFromKey("PC_AmountNeeded")));
			break;
		}
		case 3:
		{
			pLMissionObjective = new PLMissionObjective_PickupItem((EPawnItemType)Enum.Parse(typeof(EPawnItemType), inObjData.GetValueFromKey("PI_ItemType")), int.Parse(inObjData.GetValueFromKey("PI_SubType")), int.Parse(inObjData.GetValueFromKey("PI_AmountNeeded")));
			break;
		}
		case 4:
		{
			pLMissionObjective = new PLMissionObjective_KillEnemyOfType((EPawnType)Enum.Parse(typeof(EPawnType), inObjData.GetValueFromKey("KET_EnemyType")), int.Parse(inObjData.GetValueFromKey("KET_AmountNeeded")));
			break;
		}
		case 5:
		{
			pLMissionObjective = new PLMissionObjective_KillShipOfType((EShipType)Enum.Parse(typeof(EShipType), inObjData.GetValueFromKey("KST_ShipType")), int.Parse(inObjData.GetValueFromKey("KST_AmountNeeded")));
			break;
		}
		case 6:
		{
			pLMissionObjective = new PLMissionObjective_CompleteMission(int.Parse(inObjData.GetValueFromKey("CMOI_MissionID")));
			break;
		}
		case 7:
		{
			pLMissionObjective = new PLMissionObjective_TalkToNPC(inObjData.GetValueFromKey("TTN_ActorType"));
			break;
		}
		case 8:
		{
			pLMissionObjective = new PLMissionObjective_KillShipOfName(inObjData.GetValueFromKey("KSN_Name"), int.Parse(inObjData.GetValueFromKey("KSN_AmountNeeded")));
			break;
		}
		case 9:
		{
			pLMissionObjective = new PLMissionObjective_EnterVolumeOfName(inObjData.GetValueFromKey("RVON_Name"));
			break;
		}
		case 10:
		{
			pLMissionObjective = new PLMissionObjective_CompleteWithinJumpCount(int.Parse(inObjData.GetValueFromKey("CMIJC_Value")));
			break;
		}
		case 11:
		{
			pLMissionObjective = new PLMissionObjective_MaintainRepMin(int.Parse(inObjData.GetValueFromKey("MRMin_ID")), int.Parse(inObjData.GetValueFromKey("MRMin_Value")));
			break;
		}
		case 12:
		{
			pLMissionObjective = new PLMissionObjective_MaintainRepMax(int.Parse(inObjData.GetValueFromKey("MRMax_ID")), int.Parse(inObjData.GetValueFromKey("MRMax_Value")));
			break;
		}
		// Unlisted types become custom objectives, so every switch path creates an objective and
		// list indexes stay aligned with the data.
		default:
		{
			pLMissionObjective = new PLMissionObjective_Custom();
			break;
		}
		}
		if (pLMissionObjective != null)
		{
			pLMissionObjective.Init();
			// The raw text is stored; the CustomText getter appends the progress suffix when it is
			// read.
			pLMissionObjective.RawCustomText = inObjData.GetValueFromKey("CustomText");
			pLMissionObjective.ScriptName = inObjData.GetValueFromKey("ScriptName");
			inMission.Objectives.Add(pLMissionObjective);
		}
	}

	[PunRPC]
	protected virtual void RequestAllObjectiveUpdates(PhotonMessageInfo pmi)
	{
		// Runs on the master when a client asks; the coroutine sends only to that sender.
		base.StartCoroutine(this.UpdatePlayerWithObjectives(pmi.sender));
	}

	/// <summary>
	/// First sends every objective's state once, pausing 0.2 s after each batch of five. It then
	/// loops while the application plays and resends an objective only when its
	/// LastChangedOnServerTime is newer than the time stored for its index, or on a 1-in-2000
	/// random chance per check. Each resend is followed by 0.1 s, and every fifth resend by a
	/// further 0.7 s.
	/// </summary>
	private IEnumerator UpdatePlayerWithObjectives(PhotonPlayer inPlayer)
	{
		int msgCount = 0;
		Dictionary<int, float> LastMsgTime = new Dictionary<int, float>();
		int counter = 0;
		int objID = 0;
		foreach (PLMissionObjective obj in this.Objectives)
		{
			if (obj != null)
			{
				base.photonView.RPC("UpdateObjective", inPlayer, new object[]
				{
					objID,
					obj.IsCompleted,
					obj.GetAmt(),
					obj.GetAmtNeeded()
				});
				counter++;
				if (counter >= 5)
				{
					counter = 0;
					yield return new WaitForSeconds(0.2f);
				}
			}
			// Incremented for null entries too, so objID always matches the list index that
			// UpdateObjective uses.
			objID++;
		}
		while (Application.isPlaying)
		{
			objID = 0;
			foreach (PLMissionObjective obj in this.Objectives)
			{
				if (obj != null)
				{
					bool changed = false;
					if (LastMsgTime.ContainsKey(objID))
					{
						float a = LastMsgTime[objID];
						if (obj.LastChangedOnServerTime > a)
						{
							LastMsgTime[objID] = Time.time;
							changed = true;
						}
					}
					else
					{
						// The first pass only records a time for each index and does not send,
						// because the initial burst above already sent every state.
						LastMsgTime.Add(objID, Time.time);
					}
					if (changed || UnityEngine.Random.Range(0, 2000) == 0)
					{
						base.photonView.RPC("UpdateObjective", inPlayer, new object[]
						{
							objID,
							obj.IsCompleted,
							obj.GetAmt(),
							obj.GetAmtNeeded()
						});
						yield return new WaitForSeconds(0.1f);
						msgCount++;
					}
					if (msgCount >= 5)
					{
						msgCount = 0;
						yield return new WaitForSeconds(0.7f);
					}
				}
				objID++;
			}
			yield return new WaitForSeconds(0.2f);
		}
	}

	[PunRPC]
	protected virtual void UpdateObjective(int inID, bool status, int inAmt, int inAmtNeeded)
	{
		// Negative or out-of-range indexes from the network are ignored.
		if (this.Objectives != null && inID >= 0 && this.Objectives.Count > inID)
		{
			this.Objectives[inID].UpdateFromNet(status, inAmt, inAmtNeeded);
		}
	}

	protected override void Update()
	{
		base.Update();
		// Contains prevents a duplicate entry if the mission is already in the list.
		if (!this.HasSetupWithServer && PLServer.Instance != null)
		{
			this.HasSetupWithServer = true;
			if (!PLServer.Instance.AllMissions.Contains(this))
			{
				PLServer.Instance.AllMissions.Add(this);
			}
		}
		// Assigning MyMissionData stops this block from running again on later frames.
		if (this.MissionTypeID != -1 && this.MyMissionData == null && this.HasSetupWithServer)
		{
			MissionData missionOfTypeID = PLCampaignIO.Instance.GetMissionOfTypeID(this.MissionTypeID);
			this.MyMissionData = missionOfTypeID;
			// Clearing first means a rebuild never appends to an older list.
			this.m_Objectives.Clear();
			foreach (ObjectiveData objectiveData in missionOfTypeID.Objectives)
			{
				if (objectiveData != null)
				{
					this.CreateObjectiveFromData(this, objectiveData);
				}
			}
			if (this.MyData != null)
			{
				// Loops over ObjectivesCompleted's length and reads the other three arrays at the
				// same index, so they must be at least that long. Saved entries beyond the built
				// objectives are skipped.
				for (int i = 0; i < this.MyData.ObjectivesCompleted.Length; i++)
				{
					if (this.m_Objectives.Count > i)
					{
						// Restored before IsCompleted, so the IsCompleted setter sees the saved
						// flag and does not announce an objective whose message was already shown.
						this.m_Objectives[i].HasShownCompletedMessage = this.MyData.ObjectivesShownCompletedMessage[i];
						this.m_Objectives[i].IsCompleted = this.MyData.ObjectivesCompleted[i];
						this.m_Objectives[i].AmountCompleted = this.MyData.ObjectivesAmountCompleted[i];
						this.m_Objectives[i].AmountNeeded = this.MyData.ObjectivesAmountNeeded[i];
					}
				}
			}
			// A client holds only the saved data, so it asks the master, which starts the
			// per-player update stream.
			if (!PhotonNetwork.isMasterClient)
			{
				base.photonView.RPC("RequestAllObjectiveUpdates", PhotonTargets.MasterClient, new object[0]);
			}
		}
		bool flag = false;
		if (this.MyMissionData != null && !this.Abandoned)
		{
			foreach (PLMissionObjective plmissionObjective in this.m_Objectives)
			{
				if (plmissionObjective != null && PhotonNetwork.isMasterClient)
				{
					plmissionObjective.CheckIfCompleted();
				}
			}
		}
		// One pass records two facts: whether any objective reports instant failure (master only,
		// and only while not Ended), and whether any non-null objective is still incomplete. With
		// no objectives, or only null ones, nothing is incomplete, so the master declares success
		// at once.
		if (!this.m_ObjectivesAreCompleted && this.MyMissionData != null && !this.Abandoned)
		{
			bool flag2 = false;
			foreach (PLMissionObjective plmissionObjective2 in this.m_Objectives)
			{
				if (plmissionObjective2 != null)
				{
					if (PhotonNetwork.isMasterClient && !this.Ended && plmissionObjective2.CheckForInstantMissionFailure())
					{
						flag = true;
					}
					if (!plmissionObjective2.IsCompleted)
					{
						flag2 = true;
					}
				}
			}
			if (!flag2 && PhotonNetwork.isMasterClient)
			{
				this.m_ObjectivesAreCompleted = true;
				this.OnMissionSuccess();
			}
		}
		// Setting Abandoned stops all later checks, so failure is raised once.
		if (flag)
		{
			this.Abandoned = true;
			this.OnMissionFailure();
		}
	}

	protected virtual void OnMissionSuccess()
	{
	}

	public virtual void OnMissionFailure()
	{
	}

	/// <summary>
	/// Writes four values and reads them back in the same order, so any change to one side needs
	/// the same change on the other. A cast failure on read is swallowed, and fields already read
	/// keep their new values.
	/// </summary>
	protected virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(this.MissionTypeID);
			stream.SendNext(this.Abandoned);
			stream.SendNext(this.Ended);
			stream.SendNext(this.m_ObjectivesAreCompleted);
		}
		else
		{
			try
			{
				this.MissionTypeID = (int)stream.ReceiveNext();
				this.Abandoned = (bool)stream.ReceiveNext();
				this.Ended = (bool)stream.ReceiveNext();
				this.m_ObjectivesAreCompleted = (bool)stream.ReceiveNext();
			}
			catch (InvalidCastException)
			{
			}
		}
	}

	public List<PLMissionObjective> Objectives
	{
		get
		{
			return this.m_Objectives;
		}
		set
		{
			this.m_Objectives = value;
		}
	}
}
