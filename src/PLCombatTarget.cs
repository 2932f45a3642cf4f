/*
 * Tracks health, armor and last-hit attribution for anything that can be damaged, and keeps
 * line-of-sight state toward other targets. Damage enters through TakeDamage, either directly or
 * via TakeBoltDamage, which first drops repeated bolts and doubles headshots; TakeDamage applies
 * armor, clamps Health and calls OnDeath at zero. Start registers the object in
 * PLGameStatic.Instance.AllCombatTargets and starts a coroutine that refreshes LOS to targets in
 * the same location, one target per frame. Update assigns CombatTargetID once: the master client
 * takes the next PLServer counter value, and other clients ask the master by RPC.
 * OnPhotonSerializeView syncs health, interior, layer, ship and location.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLCombatTarget : PLMonoBehaviour
{
	private int m_CombatTargetID;
	/// <summary>
	/// Set in the first Update where PLServer.Instance exists, whichever branch runs or neither, so
	/// ID setup happens once per object.
	/// </summary>
	private bool SetupCombatTargetID;
	public float Health;
	public float MaxHealth;
	/// <summary>
	/// Eased toward Health only after 0.6 s without damage, so a hit leaves a visible gap before
	/// the bar catches up.
	/// </summary>
	public float SlowHealth;
	/// <summary>
	/// Snaps to Health, with no easing, once 1 s passes without damage.
	/// </summary>
	public float SlowHealth_NonSmoothed;
	public float LastDamageTakenTime;
	public float LastBodyDamageTakenTime;
	public float LastHeadDamageTakenTime;
	public float LastCombatDamageTakenTime;
	public PLPawnCollisionSphere[] MyCollisionSpheres;
	public float DisplayTextHeight;
	public bool CanHitFriendlyTargets;
	// Local saved last info about how this target was hurt or killed, for death messages
	public int LastHit_CombatTargetID;
	public int LastHit_PlayerID;
	public string LastHit_String;
	public float UIHudRangeModifier;
	protected float AvgDamageOverTime;
	public PLShipInfo CurrentShip;

	public PLInterior MyInterior;
	public PLTeleportationLocationInstance MyCurrentTLI;
	/// <summary>
	/// Maps attacker pawn ID to the bolt IDs already applied, so a repeated (attacker, bolt) pair
	/// is ignored.
	/// </summary>
	private PLMultiMap<int> m_ProcessedBolts = new PLMultiMap<int>();
	public int BoltIDCounter;
	public float LocalPawnLastCanSeeStartTime;
	public float LocalPawnLastRaycastTime;
	public Transform LOSTarget;
	protected float m_Armor;
	public float Lifetime;
	public bool IsDead;
	/// <summary>
	/// One entry per other target ever checked, created on demand by GetPTIBForTarget; entries are
	/// not removed in this class.
	/// </summary>
	private List<TargetLOSTimingInfoBlock> m_LOSTimingToTargets = new List<TargetLOSTimingInfoBlock>();
	private Vector3 off;
	public float Armor
	{
		get
		{
			return m_Armor;
		}
		set
		{
			m_Armor = value;
		}
	}

	public int CombatTargetID
	{
		get
		{
			return m_CombatTargetID;
		}
		set
		{
			m_CombatTargetID = value;
		}
	}

	protected virtual void OnDeath()
	{
		IsDead = true;
	}

	[PunRPC]
	public virtual void NetworkDestroy()
	{
	}


	[PunRPC]
	public virtual void TakeOxygenDamage(float inDmg)
	{
	}

	[PunRPC]
	public virtual void TakeFireDamage(float inDmg)
	{
	}

	[PunRPC]
	public virtual void TakeRadiationDamage(float inDmg)
	{
	}

	public virtual bool ShouldShowInHUD()
	{
		return true;
	}

	public virtual bool ShouldTakeDamage()
	{
		return !IsDead;
	}

	public virtual PLPlayer GetPlayer()
	{
		return null;
	}

	public virtual string GetName()
	{
		return string.Empty;
	}

	protected virtual void OnSuccessfulBoltDamage(float inDmg, int pawnBaseID)
	{
	}

	/// <summary>
	/// TakeDamage runs first so its last-hit fields are then overwritten with the screen marker; in
	/// the other order the marker would be lost.
	/// </summary>
	public void TakeScreenDamage(float inDamage)
	{
		TakeDamage(inDamage, true, -1);
		LastHit_PlayerID = -1;
		LastHit_CombatTargetID = -1;
		LastHit_String = "Screen";
	}

	public virtual void OnSuccessfulDamageToEnemy(PLCombatTarget enemy, float amt)
	{
	}

	[PunRPC]
	public virtual void TakeDamage(float inDmg, bool combat, int attackerCombatTargetID)
	{
		// Flat armor reduction, floored at the smaller of the raw damage and 2: with inDmg 10 and
		// Armor 20, max(min(10, 2), 10 - 5) gives 5.
		inDmg = Mathf.Max(Mathf.Min(inDmg, 2f), inDmg - Armor * 0.25f);

		// Then 3% less per armor point, capped at 80% from Armor 26.67 up: continuing the example,
		// 5 * (1 - 0.6) leaves 2.
		inDmg *= (1f - Mathf.Clamp(Armor * 0.03f, 0f, 0.8f));

		Health -= inDmg;
		// Negative damage heals, but never past MaxHealth.
		Health = Mathf.Clamp(Health, 0f, MaxHealth);
		LastDamageTakenTime = Time.time;
		LastBodyDamageTakenTime = Time.time;
		AvgDamageOverTime += inDmg;
		if (GetPlayer() == PLNetworkManager.Instance.LocalPlayer)
		{
			PLGameProgressManager.Instance.OnPawnDamageTaken(Mathf.RoundToInt(inDmg));
		}
		// Attribution is written only while alive, so after death the fields keep the attacker of
		// the killing blow.
		if (!IsDead)
		{
			LastHit_String = string.Empty;
			LastHit_PlayerID = -1;
			LastHit_CombatTargetID = attackerCombatTargetID;
			if (LastHit_CombatTargetID >= 0)
			{
				PLPawn component = PLGameStatic.Instance.GetPawnOfID(attackerCombatTargetID);

				if(component != null)
                {
					if (component.GetPlayer() != null)
					{
						LastHit_PlayerID = component.GetPlayer().GetPlayerID();
					}

				}



				// The attacker is notified with the post-armor amount, and damage-dealt stats go
				// to the local player only when the attacker belongs to it.
				PLCombatTarget combatTargetWithID = PLServer.GetCombatTargetWithID(attackerCombatTargetID);
				if (combatTargetWithID != null)
				{
					combatTargetWithID.OnSuccessfulDamageToEnemy(this, inDmg);
					if (PLNetworkManager.Instance.LocalPlayer == combatTargetWithID.GetPlayer())
					{
						PLGameProgressManager.Instance.OnPawnDamageDealt(Mathf.RoundToInt(inDmg));
					}
				}
			}
		}
		if (combat)
		{
			LastCombatDamageTakenTime = Time.time;
		}
		// Runs on every call that leaves Health at 0, including calls after the target is already
		// dead.
		if (Health <= 0f)
		{
			OnDeath();
		}
	}

	[PunRPC]
	public virtual void TakeBoltDamage(float inDmg, int inBoltID, int pawnBaseID, bool isHeadshot)
	{
		bool isNewBolt = true;
		if (m_ProcessedBolts.ContainsKey(pawnBaseID))
		{
			isNewBolt = !m_ProcessedBolts[pawnBaseID].Contains(inBoltID);
		}
		if (isNewBolt)
		{
			OnSuccessfulBoltDamage(inDmg, pawnBaseID);
			// Recorded before damage is applied, so a repeat of this pair is ignored even after
			// this hit kills.
			m_ProcessedBolts.Add(pawnBaseID, inBoltID);
			if (isHeadshot)
			{
				// Doubled before armor applies: a 10-damage headshot against Armor 20 becomes 20,
				// then max(2, 15) = 15, then 15 * 0.4 = 6.
				inDmg *= 2f;
				LastHeadDamageTakenTime = Time.time;
			}
			else
			{
				LastBodyDamageTakenTime = Time.time;
			}
			// pawnBaseID also serves as the attacker combat target ID for attribution.
			TakeDamage(inDmg, true, pawnBaseID);
		}
	}

	protected override void Start()
	{
		base.Start();
		PLGameStatic.Instance.AllCombatTargets.Add(this);
		base.StartCoroutine(UpdateLOSOverTime());
	}

	public virtual bool ChildTurretsShouldBeActive()
	{
		return false;
	}

	protected override void Update()
	{
		base.Update();
		if (Time.time - LastDamageTakenTime > 0.6f)
		{
			SlowHealth = Mathf.Lerp(SlowHealth, Health, Mathf.Clamp01(Time.deltaTime * 8f));
		}
		if (Time.time - LastDamageTakenTime > 1f)
		{
			SlowHealth_NonSmoothed = Health;
		}
		Lifetime += Time.deltaTime;
		if (PLServer.Instance != null && !SetupCombatTargetID)
		{
			if (PhotonNetwork.isMasterClient)
			{
				// Takes the current counter value and then bumps the counter, so every master-side
				// object gets a distinct ID.
				PLServer instance = PLServer.Instance;
				int pawnBaseIDCounter = instance.PawnBaseIDCounter;
				instance.PawnBaseIDCounter = pawnBaseIDCounter + 1;
				CombatTargetID = pawnBaseIDCounter;
			}
			else if (photonView != null)
			{
				photonView.RPC("RequestCombatTargetID", PhotonTargets.MasterClient);
			}
			SetupCombatTargetID = true;
		}
	}

	[PunRPC]
	public virtual void RequestCombatTargetID(PhotonMessageInfo pmi)
	{
		base.StartCoroutine(WaitForValidCombatTargetID(pmi.sender));
	}

	/// <summary>
	/// Polls every 0.2 s until this object has its own ID, so a request that arrives early is
	/// answered instead of dropped.
	/// </summary>
	private IEnumerator WaitForValidCombatTargetID(PhotonPlayer inPlayer)
	{
		while (!SetupCombatTargetID || CombatTargetID == -1)
		{
			yield return new WaitForSeconds(0.2f);
		}
		photonView.RPC("GetCombatTargetID", inPlayer, CombatTargetID);
	}

	/// <summary>
	/// Reads only the Successful flag from the latest sweep; LastSuccessfulLOSTime is not checked,
	/// and a target never swept gives false.
	/// </summary>
	public bool HadRecentLOSSuccessToTarget(PLCombatTarget inPawn)
	{
		if (inPawn == null)
		{
			return false;
		}
		foreach (TargetLOSTimingInfoBlock current in m_LOSTimingToTargets)
		{
			if (current != null && current.OtherTarget == inPawn)
			{
				if (current.Successful)
				{
					return true;
				}
				return false;
			}
		}
		return false;
	}

	private IEnumerator UpdateLOSOverTime()
	{
		while (Application.isPlaying)
		{
			if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.CurrentGame != null && base.transform != null && MyCurrentTLI != null && PLGameStatic.Instance != null && PLGameStatic.Instance.AllPawnBases != null)
			{
				// Iterates a copy because the coroutine yields mid-loop while new targets can
				// register in Start.
				List<PLCombatTarget> targets = new List<PLCombatTarget>();
				targets.AddRange(PLGameStatic.Instance.AllCombatTargets);
				foreach (PLCombatTarget target in targets)
				{
					if (target != null)
					{
						// Targets that are dead, lack a transform or are in another teleport
						// location are marked not visible without a raycast.
						if (target != this && base.transform != null && target.transform != null && !target.IsDead && target.MyCurrentTLI != null && MyCurrentTLI != null && target.MyCurrentTLI == MyCurrentTLI)
						{
							Vector3 fromPos;
							if (LOSTarget != null)
							{
								fromPos = LOSTarget.position;
							}
							else
							{
								fromPos = base.transform.position + off;
							}
							Vector3 toPos;
							if (target.LOSTarget != null)
							{
								toPos = target.LOSTarget.position;
							}
							else
							{
								toPos = target.transform.position + off;
							}
							if (MyCurrentTLI != null && PLGlobal.LineOfSight(fromPos, toPos, MyCurrentTLI.MyShipInfo == null, false, 0.05f))
							{
								TargetLOSTimingInfoBlock pTIBForTarget = GetPTIBForTarget(target);
								if (pTIBForTarget != null)
								{
									pTIBForTarget.LastSuccessfulLOSTime = Time.time;
									pTIBForTarget.Successful = true;
								}
							}
							else
							{
								TargetLOSTimingInfoBlock pTIBForTarget2 = GetPTIBForTarget(target);
								if (pTIBForTarget2 != null)
								{
									pTIBForTarget2.Successful = false;
								}
							}
						}
						else
						{
							TargetLOSTimingInfoBlock pTIBForTarget3 = GetPTIBForTarget(target);
							if (pTIBForTarget3 != null)
							{
								pTIBForTarget3.Successful = false;
							}
						}
						// One target per frame: a sweep over N non-null targets spans N frames,
						// which spreads out the raycast cost.
						yield return new WaitForEndOfFrame();
					}
				}
			}
			// Also yields when a prerequisite is missing, so the loop waits a frame instead of
			// spinning.
			yield return new WaitForEndOfFrame();
		}
		yield break;
	}

	public int GetCurrentRaycastCollisionMask()
	{
		if (CurrentShip == null)
		{
			return -2147482624;
		}
		return 2048;
	}

	public virtual bool GetIsFriendly()
	{
		return false;
	}

	public virtual void NetworkUpdate(Vector3 pos, Quaternion rot)
	{
	}

	/// <summary>
	/// Never returns null; a target without an entry gets a new one, so LOS state persists for that
	/// target across sweeps.
	/// </summary>
	protected TargetLOSTimingInfoBlock GetPTIBForTarget(PLCombatTarget target)
	{
		foreach (TargetLOSTimingInfoBlock current in m_LOSTimingToTargets)
		{
			if (current != null && current.OtherTarget == target)
			{
				return current;
			}
		}
		TargetLOSTimingInfoBlock targetLOSTimingInfoBlock = new TargetLOSTimingInfoBlock();
		targetLOSTimingInfoBlock.OtherTarget = target;
		m_LOSTimingToTargets.Add(targetLOSTimingInfoBlock);
		return targetLOSTimingInfoBlock;
	}

	[PunRPC]
	public virtual void GetCombatTargetID(int inPawnBaseID)
	{
		CombatTargetID = inPawnBaseID;
	}

	protected virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// A failed cast while reading is swallowed: fields read before it are applied and the rest
		// stay unchanged for this update.
		try
		{
			// Writer and reader must keep the same order: Health, interior ID, layer, ship ID,
			// SubHubID, with -1 for each missing reference.
			if (stream.isWriting)
			{
				stream.SendNext(Health);
				if (MyInterior != null)
				{
					int interiorID = MyInterior.InteriorID;
					stream.SendNext(interiorID);
				}
				else
				{
					stream.SendNext(-1);
				}
				int layer = base.gameObject.layer;
				stream.SendNext(layer);
				if (CurrentShip != null)
				{
					int shipID = CurrentShip.ShipID;
					stream.SendNext(shipID);
				}
				else
				{
					stream.SendNext(-1);
				}
				if (MyCurrentTLI != null)
				{
					int subHubID = MyCurrentTLI.SubHubID;
					stream.SendNext(subHubID);
				}
				else
				{
					stream.SendNext(-1);
				}
			}
			else
			{
				Health = (float)stream.ReceiveNext();
				int interiorID = (int)stream.ReceiveNext();
				// The interior ID is still read with no current game, which keeps the later reads
				// aligned.
				if (PLNetworkManager.Instance.CurrentGame != null)
				{
					MyInterior = PLGameStatic.Instance.GetInteriorAtID(interiorID);
				}
				int layer = (int)stream.ReceiveNext();
				if (layer != base.gameObject.layer)
				{
					base.gameObject.layer = layer;
					// Only direct children are relayered; deeper descendants keep their layer.
					foreach (Transform child in base.gameObject.transform)
					{
						child.gameObject.layer = layer;
					}
				}
				int shipID = (int)stream.ReceiveNext();

				// The ship is looked up only when the ID changed, and -1 clears it.
				if (CurrentShip == null || CurrentShip.ShipID != shipID)
				{
					if (shipID != -1)
					{
						CurrentShip = (PLEncounterManager.Instance.GetShipFromID(shipID) as PLShipInfo);
					}
					else
					{
						CurrentShip = null;
					}

				}

				int subHubID = (int)stream.ReceiveNext();
				if (MyCurrentTLI == null || MyCurrentTLI.SubHubID != subHubID)
				{
					MyCurrentTLI = PLTeleportationLocationInstance.GetTLIWIthSubHubID(subHubID);
				}
			}
		}
		catch (InvalidCastException)
		{
		}
	}
}
