/*
 * Base class for mission objectives. It holds progress and completion state, and
 * LastChangedOnServerTime records the time of each real change so the mission's update stream
 * knows what to resend. Every initialised objective is kept in a static list that the subclasses'
 * event handlers search. Subclasses override CheckIfCompleted, CheckForInstantMissionFailure and
 * CustomPostString; the mission calls the first two on the master each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLMissionObjective
{
	/// <summary>
	/// Shared by all missions; Init is the only method here that adds to it, and ClearObjectives
	/// empties it.
	/// </summary>
	protected static List<PLMissionObjective> AllMissionObjectives = new List<PLMissionObjective>();

	protected string m_ObjectiveText;

	private bool m_IsCompleted;

	private int m_AmountCompleted;

	private int m_AmountNeeded;

	private string m_CustomText;

	private string m_ScriptName;

	private bool HasRunOnCompleted;

	public bool HasShownCompletedMessage;

	/// <summary>
	/// Starts at float.MinValue, so an objective counts as never changed.
	/// </summary>
	public float LastChangedOnServerTime = float.MinValue;

	public bool MyMissionIsCompleted;

	protected bool ShowCompletedMessage = true;

	public PLMissionObjective()
	{
		this.AmountCompleted = 0;
		// AmountNeeded moves from 0 to 1 here, so the setter already stamps
		// LastChangedOnServerTime.
		this.AmountNeeded = 1;
	}

	public virtual void OnMissionCompleted()
	{
		this.MyMissionIsCompleted = true;
	}

	public int GetAmt()
	{
		return this.AmountCompleted;
	}

	public int GetAmtNeeded()
	{
		return this.AmountNeeded;
	}

	public static void ClearObjectives()
	{
		PLMissionObjective.AllMissionObjectives.Clear();
	}

	public int AmountNeeded
	{
		get
		{
			return this.m_AmountNeeded;
		}
		set
		{
			// Assigning the same value leaves the timestamp unchanged, so it does not trigger a
			// resend.
			if (this.m_AmountNeeded != value)
			{
				this.m_AmountNeeded = value;
				this.LastChangedOnServerTime = Time.time;
			}
		}
	}

	public int AmountCompleted
	{
		get
		{
			return this.m_AmountCompleted;
		}
		set
		{
			if (this.m_AmountCompleted != value)
			{
				this.m_AmountCompleted = value;
				this.LastChangedOnServerTime = Time.time;
			}
		}
	}

	public bool IsCompleted
	{
		get
		{
			return this.m_IsCompleted;
		}
		set
		{
			if (this.m_IsCompleted != value)
			{
				this.m_IsCompleted = value;
				this.LastChangedOnServerTime = Time.time;
				this.AttemptShowObjectiveCompletedMessage();
			}
		}
	}

	/// <summary>
	/// Announces once per objective. HasShownCompletedMessage is set on any client, but only the
	/// master broadcasts the warning, and only when ShowCompletedMessage allows it.
	/// </summary>
	private void AttemptShowObjectiveCompletedMessage()
	{
		if (!this.HasShownCompletedMessage && this.m_IsCompleted)
		{
			this.HasShownCompletedMessage = true;
			if (PhotonNetwork.isMasterClient && this.ShowCompletedMessage)
			{
				PLServer.Instance.photonView.RPC("AddCrewWarning", PhotonTargets.All, new object[]
				{
					"OBJECTIVE COMPLETED",
					Color.yellow,
					0,
					"MSN"
				});
			}
		}
	}

	/// <summary>
	/// Writes m_IsCompleted directly, bypassing the setter, so no time is stamped and the announce
	/// method is not called. The check above handles the first change to completed instead, and
	/// only when PLInGameUI.Instance exists.
	/// </summary>
	public void UpdateFromNet(bool isCompleted, int amtCompleted, int amtNeeded)
	{
		if (!this.m_IsCompleted && isCompleted && !this.HasShownCompletedMessage && PLInGameUI.Instance != null)
		{
			this.HasShownCompletedMessage = true;
			if (PhotonNetwork.isMasterClient && this.ShowCompletedMessage)
			{
				PLServer.Instance.photonView.RPC("AddCrewWarning", PhotonTargets.All, new object[]
				{
					"OBJECTIVE COMPLETED",
					Color.yellow,
					0,
					"MSN"
				});
			}
		}
		this.m_IsCompleted = isCompleted;
		this.AmountCompleted = amtCompleted;
		this.AmountNeeded = amtNeeded;
	}

	/// <summary>
	/// For example, 2 of 5 gives " (2/5)"; when AmountNeeded is 1 or less, nothing is appended.
	/// </summary>
	protected virtual string CustomPostString()
	{
		if (this.AmountNeeded > 1)
		{
			return string.Concat(new string[]
			{
				" (",
				this.AmountCompleted.ToString(),
				"/",
				this.AmountNeeded.ToString(),
				")"
			});
		}
		return string.Empty;
	}

	public string ObjectiveText
	{
		get
		{
			return this.m_ObjectiveText + this.CustomPostString();
		}
	}

	public string ScriptName
	{
		get
		{
			return this.m_ScriptName;
		}
		set
		{
			this.m_ScriptName = value;
		}
	}

	public string CustomText
	{
		get
		{
			return this.m_CustomText + this.CustomPostString();
		}
	}

	public string RawCustomText
	{
		get
		{
			return this.m_CustomText;
		}
		set
		{
			this.m_CustomText = value;
		}
	}

	public virtual void Init()
	{
		PLMissionObjective.AllMissionObjectives.Add(this);
	}

	public virtual void CheckIfCompleted()
	{
	}

	public virtual bool CheckForInstantMissionFailure()
	{
		return false;
	}

	/// <summary>
	/// Returns the state of the first registered objective whose ScriptName equals inID, or false
	/// when none matches.
	/// </summary>
	public static bool IDIsCompleted(string inID)
	{
		foreach (PLMissionObjective plmissionObjective in PLMissionObjective.AllMissionObjectives)
		{
			if (plmissionObjective != null)
			{
				if (plmissionObjective.ScriptName == inID)
				{
					return plmissionObjective.IsCompleted;
				}
			}
		}
		return false;
	}
}
