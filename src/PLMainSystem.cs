/*
 * Base for ship systems: it holds health, asks the server for a fire when health falls below half,
 * ignores repeat hits from one bolt, and plays a broken-terminal sound while health is under 20
 * percent and the local pawn is on this ship. Subclasses extend Start and Update through base
 * calls and may override Activate, DeActivate and TakeDamage, which are empty or plain here.
 */
using System;
using UnityEngine;

public class PLMainSystem : PLMonoBehaviour
{
	public float Health;

	public float MaxHealth;

	[NonSerialized]
	public float Range;

	public PLShipInfoBase MyShipInfo;

	public ESystemType MyType;

	public PLFire MyFire;

	public PLPathNode MyNode;

	public PLSystemInstance MyInstance;

	public bool OnFire;

	public int SystemID;

	/// <summary>
	/// Holds the bolt IDs already applied for each pawnBaseID, so a bolt reported more than once
	/// deals damage only the first time.
	/// </summary>
	private PLMultiMap<int> m_ProcessedBolts = new PLMultiMap<int>();

	private bool IsPlayingBrokenTerminalSFX;

	protected override void Start()
	{
		base.Start();
		this.Health = this.MaxHealth;
	}

	public float GetHealthRatio()
	{
		return Mathf.Clamp01(this.Health / this.MaxHealth);
	}

	public bool IsOnFire()
	{
		return this.OnFire;
	}

	public void TakeBoltDamage(float inDmg, int pawnBaseID, int inBoltID)
	{
		bool flag = true;
		if (this.m_ProcessedBolts.ContainsKey(pawnBaseID))
		{
			flag = !this.m_ProcessedBolts[pawnBaseID].Contains(inBoltID);
		}
		if (flag)
		{
			this.m_ProcessedBolts.Add(pawnBaseID, inBoltID);
			this.Health -= inDmg;
			this.Health = Mathf.Clamp(this.Health, 0f, this.MaxHealth);
			// A fire starts only on the master client, only if none exists, and only for systems
			// with an instance and a SystemID other than -1.
			if (this.GetHealthRatio() < 0.5f && this.MyFire == null && this.MyInstance != null && this.SystemID != -1 && PhotonNetwork.isMasterClient)
			{
				PLServer.Instance.CreateFireAtSystem(this);
			}
		}
	}

	public virtual void TakeDamage(float inDmg)
	{
		this.Health -= inDmg;
		this.Health = Mathf.Clamp(this.Health, 0f, this.MaxHealth);
		if (this.GetHealthRatio() < 0.5f && this.MyFire == null && this.MyInstance != null && this.SystemID != -1 && PhotonNetwork.isMasterClient)
		{
			PLServer.Instance.CreateFireAtSystem(this);
		}
	}

	protected override void Update()
	{
		base.Update();
		if (this.MyInstance != null)
		{
			bool flag = this.GetHealthRatio() < 0.2f && PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip == this.MyShipInfo;
			// Start and stop events are posted only when the state flips, not every frame.
			if (this.IsPlayingBrokenTerminalSFX != flag)
			{
				this.IsPlayingBrokenTerminalSFX = flag;
				if (flag)
				{
					PLMusic.PostEvent("play_sx_ship_terminal_broken", this.MyInstance.gameObject);
				}
				else
				{
					PLMusic.PostEvent("stop_sx_ship_terminal_broken", this.MyInstance.gameObject);
				}
			}
		}
	}

	private void OnDestroy()
	{
		if (this.MyInstance != null)
		{
			if (!PLNetworkManager.Instance.IsShuttingDown)
			{
				if (this.IsPlayingBrokenTerminalSFX)
				{
					PLMusic.PostEvent("stop_sx_ship_terminal_broken", this.MyInstance.gameObject);
				}
			}
		}
	}

	public virtual void Activate(PLPawn inPawn)
	{
	}

	public virtual void DeActivate(PLPawn inPawn)
	{
	}
}
