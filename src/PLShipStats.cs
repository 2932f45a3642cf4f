/*
 * Keeps the list of a ship's components and the combined stats worked out from them.
 * AddShipComponent and RemoveShipComponent keep AllComponents, the inherited inventory slots and
 * ComponentIDMap (keyed by network ID) in step, and each recomputes stats. CalculateStats clears
 * every total, lets each equipped component contribute in several ordered passes, then applies
 * crew talents, ship modifiers and ship-state multipliers. Update runs each tick: it removes
 * components flagged to self-destruct, repairs duplicate sort IDs on the master client, recomputes
 * stats when dirty or every 0.2 s, and ticks the components. A component counts as equipped when
 * its VisualSlotType equals its ActualSlotType; otherwise it sits in cargo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLShipStats : PLShipInventory
{
	private PLShipInfoBase m_Ship;

	/// <summary>
	/// Every component the ship holds, including cargo. The stat passes, the lookups and the power
	/// sums all iterate this list.
	/// </summary>
	private List<PLShipComponent> m_AllComponents;

	private List<PLPoweredShipComponent> m_AllPoweredComponents;

	/// <summary>
	/// Maps network ID to component. AddShipComponent fills it and keeps the first component if an
	/// ID repeats; RemoveShipComponent removes the entry.
	/// </summary>
	private Dictionary<int, PLShipComponent> m_ComponentIDMap;

	private int m_Credits;

	/// <summary>
	/// Set by adding or removing a component. Update clears it and recomputes stats on its next
	/// run.
	/// </summary>
	private bool IsDirty;

	/// <summary>
	/// Time.time of the last recompute started by Update, used for the 0.2 s periodic refresh.
	/// </summary>
	private float LastComponentUpdateTime;

	private float m_LastReactorSetPowerLevelsTime;

	/// <summary>
	/// Set only by CalculateStats, and only on the master client or in preview; the
	/// HasUpdatedComponents getter also reports true on the master.
	/// </summary>
	private bool m_HasUpdatedComponents;

	private float m_HullCurrent;

	private float m_HullMax;

	private float m_HullArmor;

	private float m_HullDefense;

	private float m_HullSysProtection;

	private float m_ShieldsCurrent;

	private float m_ShieldsMax;

	private float m_ShieldsChargeRate;

	private float m_ShieldsChargeRateMax;

	private float m_ShieldsDeflection;

	private float m_ShieldsRecoveryRate;

	private float m_ReactorTempCurrent;

	private float m_ReactorTempMax;

	private float m_ReactorTotalOutput;

	private float m_ReactorTotalUsagePercent;

	private float m_ReactorOutputMax;

	private float m_ReactorBoostedOutputMax;

	private float m_ReactorHeatOutputFactor;

	private float m_ThrustOutputCurrent;

	private float m_ThrustOutputMax;

	private float m_InertiaThrustOutputCurrent;

	private float m_InertiaThrustOutputMax;

	private float m_ManeuverThrustOutputCurrent;

	private float m_ManeuverThrustOutputMax;

	private float m_WarpChargeRate;

	private float m_WarpChargeLevel;

	private float m_WarpRange;

	private bool m_IsWarpCharging;

	private float m_OxygenLevel;

	private float m_OxygenRefillRate;

	private float m_EMSignature;

	private float m_QTSignature;

	private float m_LFSignature;

	private float m_RASignature;

	private float m_EMDetection;

	private float m_QTDetection;

	private float m_LFDetection;

	private float m_RADetection;

	private float[] m_ComputingPower;

	private float m_TurretChargeFactor;

	private float m_TurretDamageFactor;

	private float m_DiplomacyBonus;

	private float m_IntimidationBonus;

	private float m_ReactorOutputFactor;

	private float m_Mass;

	private float m_SalvageStabilityPercent;

	private float m_CyberDefenseRating;

	private bool m_QuantumShieldsCanBeEnabled;

	/// <summary>
	/// Lets a non-master client assign network IDs and choose slots in AddShipComponent. It also
	/// makes cargo components take part in the three AddStats passes of CalculateStats.
	/// </summary>
	public bool isPreview;

	/// <summary>
	/// Scratch list for Update: filled while scanning, then emptied after the flagged components
	/// are removed.
	/// </summary>
	private List<PLShipComponent> ShipCompsToSelfDestruct = new List<PLShipComponent>();

	private float m_ReactorCoolantCapacity;

	public float LastPoweredComponentUpdateTime;

	/// <summary>
	/// One reusable result list per slot type. GetComponentsOfType clears and refills it on each
	/// call, so a list a caller holds changes on the next call for the same type.
	/// </summary>
	private PLMultiMap<PLShipComponent> CachedGetComponentResults_NoCargo = new PLMultiMap<PLShipComponent>();

	private PLMultiMap<PLShipComponent> CachedGetComponentResults_WithCargo = new PLMultiMap<PLShipComponent>();

	public bool CanBeDetected;

	/// <summary>
	/// Scratch list reused by Update to hold components whose sort ID is out of range or already
	/// taken.
	/// </summary>
	private List<PLShipComponent> CompDuplicates = new List<PLShipComponent>();

	/// <summary>
	/// Reused occupancy flags, one per sort index. The array grows to the largest MaxItems seen and
	/// never shrinks; entries past a slot's MaxItems are reset too but stay unused.
	/// </summary>
	private bool[] itemAtIndexExists;

	/// <summary>
	/// Starts with no components, the stats at their cleared values, full oxygen and detectable.
	/// ComputingPower holds the three values ClearStats resets.
	/// </summary>
	public PLShipStats(PLShipInfoBase inShip)
	{
		this.m_Ship = inShip;
		this.m_AllComponents = new List<PLShipComponent>();
		this.m_AllPoweredComponents = new List<PLPoweredShipComponent>();
		this.m_ComponentIDMap = new Dictionary<int, PLShipComponent>();
		this.m_ComputingPower = new float[3];
		this.itemAtIndexExists = new bool[0];
		this.ClearStats();
		this.m_OxygenLevel = 1f;
		this.CanBeDetected = true;
	}

	/// <summary>
	/// Searches the equipped-only list, so every candidate already has matching slot types. Returns
	/// the first match cast to T; it does not keep looking if that cast fails. Returns null when
	/// there is no match.
	/// </summary>
	public T GetShipComponent<T>(ESlotType inType, bool canBeCargo = false) where T : PLShipComponent
	{
		List<PLShipComponent> components = this.GetComponentsOfType(inType, false);
		for (int i = 0; i < components.Count; i++)
		{
			PLShipComponent component = components[i];
			if (component.ActualSlotType == component.VisualSlotType || canBeCargo)
			{
				return component as T;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null for an ID that is not in the map.
	/// </summary>
	public PLShipComponent GetComponentFromNetID(int inNetID)
	{
		if (this.ComponentIDMap.ContainsKey(inNetID))
		{
			return this.ComponentIDMap[inNetID];
		}
		return null;
	}

	/// <summary>
	/// Returns null when the ID is unknown or when the mapped component is not a T.
	/// </summary>
	public T GetComponentFromNetID<T>(int inNetID) where T : PLShipComponent
	{
		if (this.ComponentIDMap.ContainsKey(inNetID))
		{
			return this.ComponentIDMap[inNetID] as T;
		}
		return null;
	}

	/// <summary>
	/// Gives the component the lowest sort index in its visual slot that no other component of that
	/// type (cargo included) uses. Example: others hold 0, 1 and 3 with MaxItems 5, so it gets 2.
	/// GetSlot must return a slot, or reading MaxItems fails.
	/// </summary>
	public void SetupNewSortID(PLShipComponent inComponent)
	{
		int startSortID = 0;
		int maxSortID = base.GetSlot(inComponent.VisualSlotType).MaxItems;
		// Resetting to -1 first means the check after the loop can tell that no free index was
		// found.
		inComponent.SortID = -1;
		List<PLShipComponent> components = this.GetComponentsOfType(inComponent.VisualSlotType, true);
		for (int i = startSortID; i < maxSortID; i++)
		{
			bool isFree = true;
			for (int j = 0; j < components.Count; j++)
			{
				PLShipComponent other = components[j];
				// The component's own old SortID must not count as taken, or it could never keep
				// its index.
				if (other.SortID == i && other != inComponent)
				{
					isFree = false;
				}
			}
			if (isFree)
			{
				inComponent.SortID = i;
				break;
			}
		}
		// Every index from 0 to MaxItems-1 is taken. The component is flagged, and a later Update
		// removes it through GetShouldSelfDestruct.
		if (inComponent.SortID == -1)
		{
			Debug.Log("SetupNewSortID: FlagForSelfDestruction\nVisualSlotType:" + inComponent.VisualSlotType.ToString() + "\nmaxSortID:" + maxSortID);
			inComponent.FlagForSelfDestruction();
		}
	}

	public PLShipComponent AddShipComponent(PLShipComponent inComponent, int inNetID = -1, ESlotType visualSlot = ESlotType.E_COMP_NONE)
	{
		// An ID of -1 asks for a new one from the shared static counter. Only the master client or
		// a preview may draw from it; elsewhere Debug.Break pauses the editor and the ID stays -1.
		// The counter advances even when inComponent turns out to be null.
		if (inNetID == -1)
		{
			if (PhotonNetwork.isMasterClient || this.isPreview)
			{
				inNetID = PLShipInfoBase.ComponentIDCounter++;
			}
			else
			{
				Debug.Break();
			}
		}
		if (inComponent == null)
		{
			return null;
		}
		// The master client or preview picks the slot. If the component's current visual slot is
		// missing or full, it goes to its real slot when that has room, otherwise to cargo.
		// Example: visual slot 2/2 full, real slot 1/3, so it goes to the real slot. In all other
		// cases the visualSlot argument is used unchanged.
		if (PhotonNetwork.isMasterClient || this.isPreview)
		{
			PLSlot slot = base.GetSlot(inComponent.VisualSlotType);
			if (slot == null || slot.Count >= slot.MaxItems)
			{
				PLSlot slot2 = base.GetSlot(inComponent.ActualSlotType);
				if (slot2 != null && slot2.Count < slot2.MaxItems)
				{
					visualSlot = inComponent.ActualSlotType;
				}
				else
				{
					visualSlot = ESlotType.E_COMP_CARGO;
				}
			}
		}
		this.IsDirty = true;
		PLSlot slot3 = base.GetSlot(inComponent.ActualSlotType);
		// Overwrites the component's visual slot with the chosen value before it is added, so
		// AddItem files it under that slot.
		inComponent.VisualSlotType = visualSlot;
		bool flag = true;
		base.AddItem(inComponent, inComponent.VisualSlotType);
		if (flag)
		{
			// Init receives the network ID before Equip and before the ID map entry, so the
			// component knows its owner and ID first.
			inComponent.Init(this, inNetID);
			// Only a component placed in its real slot, on a ship whose ShipRoot exists, is
			// equipped; cargo placement leaves it unequipped.
			if (this.Ship.ShipRoot != null && visualSlot == inComponent.ActualSlotType)
			{
				inComponent.Equip();
			}
			// Guards against a double entry if the same instance is added twice; stat passes would
			// otherwise count it twice.
			if (!this.AllComponents.Contains(inComponent))
			{
				this.AllComponents.Add(inComponent);
			}
			if (!this.ComponentIDMap.ContainsKey(inNetID))
			{
				this.ComponentIDMap.Add(inNetID, inComponent);
			}
			// The sort ID is chosen after the component is in AllComponents and the slot.
			// CalculateStats then includes it, though SetupNewSortID may already have flagged it
			// for removal.
			this.SetupNewSortID(inComponent);
			this.CalculateStats();
		}
		return inComponent;
	}

	public void RemoveShipComponentByNetID(int inNetID)
	{
		// Unknown IDs are ignored without error.
		if (this.m_ComponentIDMap != null && this.m_ComponentIDMap.ContainsKey(inNetID))
		{
			this.RemoveShipComponent(this.m_ComponentIDMap[inNetID]);
		}
	}

	public void RemoveShipComponent(PLShipComponent inComponent)
	{
		this.IsDirty = true;
		// The master tells the other clients to remove the same component by ship ID and network
		// ID. This must happen before NetID is reset to -1 below.
		if (PhotonNetwork.isMasterClient)
		{
			PLServer.Instance.photonView.RPC("RemoveShipComponentByNetID", PhotonTargets.Others, new object[]
			{
				this.Ship.ShipID,
				inComponent.NetID
			});
		}
		this.AllComponents.Remove(inComponent);
		// Uses NetID to find the map entry, so it must run before NetID is cleared.
		this.ComponentIDMap.Remove(inComponent.NetID);
		inComponent.Unequip();
		base.RemoveItem(inComponent);
		inComponent.NetID = -1;
		this.CalculateStats();
	}

	public PLSlotItem ReSortItem(PLSlotItem inItem, ESlotType inSlotType)
	{
		// Moves the item to another slot. Stats are recomputed before OnReSort, so the item is
		// told after the totals reflect the move.
		base.RemoveItem(inItem);
		base.AddItem(inItem, inSlotType);
		this.CalculateStats();
		inItem.OnReSort();
		return inItem;
	}

	public void OnComponentUpdated(PLShipComponent inComponent)
	{
	}

	/// <summary>
	/// Resets every derived total before components add to it. Summed stats go to 0; multiplying
	/// factors go to 1 so that components and modifiers can scale them. Oxygen level, warp charge
	/// state, reactor temperature and output, mass and coolant capacity are not touched and carry
	/// across recalculations. HullCurrent and ShieldsCurrent are zeroed, so after CalculateStats
	/// they hold only what its passes put back.
	/// </summary>
	private void ClearStats()
	{
		this.HullMax = 0f;
		this.HullCurrent = 0f;
		this.HullDefense = 0f;
		this.HullArmor = 0f;
		this.HullSysProtection = 0f;
		this.m_ShieldsMax = 0f;
		this.m_ShieldsCurrent = 0f;
		this.m_ShieldsChargeRate = 0f;
		this.ShieldsChargeRateMax = 0f;
		this.m_ShieldsDeflection = 0f;
		this.m_ShieldsRecoveryRate = 0f;
		// Set to a small non-zero value rather than 0.
		this.m_ReactorTempMax = 0.001f;
		this.ReactorHeatOutputFactor = 1f;
		this.m_ThrustOutputCurrent = 0f;
		this.m_ThrustOutputMax = 0f;
		this.m_ManeuverThrustOutputCurrent = 0f;
		this.m_ManeuverThrustOutputMax = 0f;
		this.m_InertiaThrustOutputCurrent = 0f;
		this.m_InertiaThrustOutputMax = 0f;
		this.m_ComputingPower[0] = 0f;
		this.m_ComputingPower[1] = 0f;
		this.m_ComputingPower[2] = 0f;
		this.m_OxygenRefillRate = 0f;
		this.m_WarpChargeRate = 0f;
		this.m_WarpRange = 0f;
		this.m_CyberDefenseRating = 0f;
		this.m_EMSignature = 0f;
		this.m_QTSignature = 0f;
		this.m_LFSignature = 0f;
		this.m_RASignature = 0f;
		this.m_EMDetection = 0f;
		this.m_QTDetection = 0f;
		this.m_LFDetection = 0f;
		this.m_RADetection = 0f;
		this.TurretChargeFactor = 1f;
		this.TurretDamageFactor = 1f;
		this.m_SalvageStabilityPercent = 0f;
		this.ReactorOutputFactor = 1f;
		this.m_DiplomacyBonus = 0f;
		this.m_IntimidationBonus = 0f;
		this.m_QuantumShieldsCanBeEnabled = true;
	}

	public float TakeHullDamage(float inDmg, EDamageType inDmgType)
	{
		// Damage flows through the equipped hulls in list order. Each hull takes a share reduced
		// by its level-scaled armor, and the rest spills to the next hull.
		List<PLShipComponent> hulls = this.GetComponentsOfType(ESlotType.E_COMP_HULL, false);
		float remainingDamage = inDmg;
		float totalDamage = 0f;
		for (int i = 0; i < hulls.Count; i++)
		{
			PLShipComponent component = hulls[i];
			PLHull hull = component as PLHull;
			// Once 1 or less damage is left, the remaining hulls are skipped.
			if (hull != null && remainingDamage > 1f)
			{
				float hullBefore = hull.Current;
				float armor = hull.Armor * hull.LevelMultiplier(0.15f, 1f);
				// Beam and infected damage see less armor, floored at 0. Example: armor 1 becomes
				// 0.55 against beams and 0.1 against infected damage.
				if (inDmgType == EDamageType.E_BEAM)
				{
					armor *= 0.6f;
					armor -= 0.05f;
					armor = Mathf.Clamp(armor, 0f, float.MaxValue);
				}
				else if (inDmgType == EDamageType.E_INFECTED)
				{
					armor *= 0.3f;
					armor -= 0.2f;
					armor = Mathf.Clamp(armor, 0f, float.MaxValue);
				}
				// Damage is remaining minus armor × 150, but never below a floor of remaining ×
				// (0.2 − min(armor × 0.1, 0.08)). Example with 100 damage: armor 0.4 gives max(40,
				// 16) = 40; armor 1 gives max(−50, 12) = 12.
				float damage = Mathf.Clamp(remainingDamage - armor * 150f, remainingDamage * (0.2f - Mathf.Clamp(armor * 0.1f, 0f, 0.08f)), float.MaxValue);
				// hull.Current is not clamped here; only the combined HullCurrent is clamped
				// below.
				hull.Current -= damage;
				this.HullCurrent -= damage;
				this.Ship.VisibleDamage += damage;
				totalDamage += damage;
				// Reports the running total after each hull: as damage taken on the player ship,
				// as damage dealt otherwise.
				if (this.Ship.GetIsPlayerShip())
				{
					PLGameProgressManager.Instance.OnShipDamageTaken(Mathf.RoundToInt(totalDamage));
				}
				else
				{
					PLGameProgressManager.Instance.OnShipDamageDealt(Mathf.RoundToInt(totalDamage));
				}
				// While warp is being prepped, hits drain the first two warp charge levels.
				// Example: 100 damage lowers them by 0.09 and 0.035, clamped to 0–1.
				if (this.Ship.WarpChargeStage == EWarpChargeStage.E_WCS_PREPPING)
				{
					this.Ship.WarpChargeState_Levels[0] = Mathf.Clamp01(this.Ship.WarpChargeState_Levels[0] - damage * 0.0009f);
					this.Ship.WarpChargeState_Levels[1] = Mathf.Clamp01(this.Ship.WarpChargeState_Levels[1] - damage * 0.00035f);
				}
				this.HullCurrent = Mathf.Clamp(this.HullCurrent, 0f, float.MaxValue);
				// If the hull had more integrity than the damage it took, nothing spills over.
				// Otherwise its previous integrity is subtracted. Example: 100 remaining, hull at
				// 30 takes 40, so 70 moves on to the next hull.
				if (hullBefore > damage)
				{
					remainingDamage = 0f;
				}
				else
				{
					remainingDamage -= hullBefore;
				}
			}
		}
		return totalDamage;
	}

	public PLTurret GetRegularTurretAtIndex(int index)
	{
		// Matches by SortID among equipped turrets only. Returns null if none matches or the match
		// is not a PLTurret.
		List<PLShipComponent> turrets = this.GetComponentsOfType(ESlotType.E_COMP_TURRET, false);
		for (int i = 0; i < turrets.Count; i++)
		{
			PLShipComponent turret = turrets[i];
			if (turret.SortID == index)
			{
				return turret as PLTurret;
			}
		}
		return null;
	}

	public PLTurret GetMainTurret()
	{
		return this.GetShipComponent<PLTurret>(ESlotType.E_COMP_MAINTURRET, false);
	}

	/// <summary>
	/// Returns the damage that passes through the shield. With no equipped generator, or no
	/// positive damage, it returns 0. If the generator is below MinIntegrityToCreateBubble it
	/// absorbs nothing and returns the full amount.
	/// </summary>
	public float TakeShieldDamage(float inDmg, EDamageType dmgType, float DT_ShieldBoost, float shieldDamageMod)
	{
		float remainingDamage = inDmg;
		PLShieldGenerator shieldGenerator = this.GetShipComponent<PLShieldGenerator>(ESlotType.E_COMP_SHLD, false);
		if (shieldGenerator != null && remainingDamage > 0f)
		{
			if (shieldGenerator.MinIntegrityToCreateBubble <= shieldGenerator.Current)
			{
				// A generator at or above the threshold clears it, so after a reset the bubble
				// holds until it is drained again.
				shieldGenerator.MinIntegrityToCreateBubble = 0;
				float damageFactor = 1f;
				// Certain SubType values against beam, physical or other damage raise the factor
				// above 1. Each point of shield then absorbs more than one point of damage.
				if (dmgType == EDamageType.E_BEAM)
				{
					if (shieldGenerator.SubType == 9)
					{
						damageFactor = 1.17647052f;
					}
					if (shieldGenerator.SubType == 12)
					{
						damageFactor = 1.42857146f;
					}
				}
				else if (PLShipInfoBase.IsDamageTypePhysical(dmgType))
				{
					if (shieldGenerator.SubType == 7)
					{
						damageFactor = 1.05263162f;
					}
					if (shieldGenerator.SubType == 8)
					{
						damageFactor = 1.11111116f;
					}
					if (shieldGenerator.SubType == 15)
					{
						damageFactor = 1.25f;
					}
				}
				else if (shieldGenerator.SubType == 16)
				{
					damageFactor = 1.17647052f;
				}
				// The factor is divided by DT_ShieldBoost and shieldDamageMod. Example:
				// DT_ShieldBoost 2 halves the factor, so each absorbed point costs two points of
				// shield.
				damageFactor *= 1f / DT_ShieldBoost * (1f / shieldDamageMod);
				// Example: factor 1.25, shield 40, damage 100. Capacity is 50, so 50 is absorbed,
				// the shield loses 40 and 50 is returned.
				float absorbed = Mathf.Min(remainingDamage, shieldGenerator.Current * damageFactor);
				float shieldLoss = absorbed / damageFactor;
				shieldGenerator.Current -= shieldLoss;
				this.ShieldsCurrent -= shieldLoss;
				this.Ship.VisibleDamage += shieldLoss;
				remainingDamage -= absorbed;
				// A drained shield sets the threshold to MinIntegrityAfterDamage, so the bubble
				// cannot absorb again until Current climbs back to it.
				if (shieldGenerator.Current <= 0f)
				{
					shieldGenerator.MinIntegrityToCreateBubble = shieldGenerator.MinIntegrityAfterDamage;
				}
				return Mathf.Clamp(remainingDamage, 0f, float.MaxValue);
			}
			return inDmg;
		}
		return 0f;
	}

	/// <summary>
	/// Order matters: clear the totals, Update equipped components, run AddStats, LateAddStats and
	/// FinalLateAddStats (cargo too when previewing), LateUpdate the equipped ones, then the ship
	/// hook. Talents, frequency mode, pawns, sweep, acid, modifiers and weaknesses are applied only
	/// after all component contributions, so they scale the full totals.
	/// </summary>
	private void CalculateStats()
	{
		this.ClearStats();
		if (PhotonNetwork.isMasterClient || this.isPreview)
		{
			this.m_HasUpdatedComponents = true;
		}
		for (int i = 0; i < this.AllComponents.Count; i++)
		{
			if (i >= 0 && i < this.AllComponents.Count)
			{
				PLShipComponent component = this.AllComponents[i];
				if (component.VisualSlotType == component.ActualSlotType)
				{
					component.Update();
				}
			}
		}
		for (int j = 0; j < this.AllComponents.Count; j++)
		{
			if (j >= 0 && j < this.AllComponents.Count)
			{
				PLShipComponent component = this.AllComponents[j];
				if (component.VisualSlotType == component.ActualSlotType || this.isPreview)
				{
					component.AddStats(this);
				}
			}
		}
		for (int k = 0; k < this.AllComponents.Count; k++)
		{
			if (k >= 0 && k < this.AllComponents.Count)
			{
				PLShipComponent component = this.AllComponents[k];
				if (component.VisualSlotType == component.ActualSlotType || this.isPreview)
				{
					component.LateAddStats(this);
				}
			}
		}
		for (int l = 0; l < this.AllComponents.Count; l++)
		{
			if (l >= 0 && l < this.AllComponents.Count)
			{
				PLShipComponent component = this.AllComponents[l];
				if (component.VisualSlotType == component.ActualSlotType || this.isPreview)
				{
					component.FinalLateAddStats(this);
				}
			}
		}
		for (int m = 0; m < this.AllComponents.Count; m++)
		{
			if (m >= 0 && m < this.AllComponents.Count)
			{
				PLShipComponent component = this.AllComponents[m];
				if (component.VisualSlotType == component.ActualSlotType)
				{
					component.LateUpdate();
				}
			}
		}
		this.Ship.OnCalculateStatsFinal(this);
		// Recomputed each pass: off when the ship has that virus or its TeamID is -1.
		this.m_QuantumShieldsCanBeEnabled = (!this.Ship.HasVirusOfType(EVirusType.GENTLEMENS_WELCOME) && this.Ship.TeamID != -1);
		// Crew talents apply only to the player ship outside preview, using the cached friendly
		// player of each class. Example: a talent value of 2 at index 11 multiplies EMDetection by
		// 1.3.
		if (PLServer.Instance != null && !this.isPreview && this.Ship != null && this.Ship.GetIsPlayerShip())
		{
			PLPlayer sciencePlayer = PLServer.Instance.GetCachedFriendlyPlayerOfClass(2);
			if (sciencePlayer != null)
			{
				this.m_EMDetection *= 1f + sciencePlayer.Talents[11] * 0.15f;
				this.m_EMSignature *= 1f - sciencePlayer.Talents[12] * 0.15f;
			}
			PLPlayer engineerPlayer = PLServer.Instance.GetCachedFriendlyPlayerOfClass(4);
			if (engineerPlayer != null)
			{
				this.m_WarpChargeRate *= 1f + engineerPlayer.Talents[29] * 0.2f;
			}
			PLPlayer weaponsPlayer = PLServer.Instance.GetCachedFriendlyPlayerOfClass(3);
			if (weaponsPlayer != null)
			{
				this.m_TurretChargeFactor *= 1f + weaponsPlayer.Talents[38] * 0.04f;
				this.m_TurretDamageFactor *= 1f + weaponsPlayer.Talents[39] * 0.04f;
			}
		}
		// Shield frequency mode 0 cuts EM detection by a percentage; mode 1 raises the EM
		// signature by the same percentage.
		if (this.Ship.ShieldFreqMode == 0)
		{
			this.m_EMDetection *= 1f - PLGlobal.GetShieldFreqNegAmt(this.Ship.GetIsPlayerShip()) * 0.01f;
		}
		if (this.Ship.ShieldFreqMode == 1)
		{
			this.m_EMSignature *= 1f + PLGlobal.GetShieldFreqNegAmt(this.Ship.GetIsPlayerShip()) * 0.01f;
		}
		// Each pawn aboard adds 0.125 to the LF signature. Example: four pawns add 0.5.
		if (PLNetworkManager.Instance.CurrentGame != null)
		{
			foreach (PLPawn pawn in PLGameStatic.Instance.AllPawns)
			{
				if (pawn != null && pawn.CurrentShip == this.Ship)
				{
					this.m_LFSignature += 0.125f;
				}
			}
		}
		// For 10 s after an EM sweep starts, EM signature and detection are both multiplied by 10.
		if (Time.time - this.Ship.LastEMSweepStartTime < 10f)
		{
			this.m_EMSignature *= 10f;
			this.m_EMDetection *= 10f;
		}
		if (this.Ship.ShipTypeID != EShipType.E_ALCHEMIST)
		{
			// Acid lowers armor by AcidicAtmoBoostAlpha × 35, capped at 80% of armor. Example:
			// armor 10, alpha 0.5 gives 17.5, capped to 8, so 2 remains. It runs before ARMORED
			// and ELITE, so those multiply the reduced value.
			this.m_HullArmor -= Mathf.Clamp(this.Ship.AcidicAtmoBoostAlpha * 35f, 0f, this.m_HullArmor * 0.8f);
		}
		if (this.Ship.IsAuxSystemActive(5))
		{
			this.CyberDefenseRating += 0.5f;
		}
		// Modifiers stack by multiplying: ARMORED plus ELITE gives 2 × 1.3 = 2.6 times armor.
		if (this.Ship.HasModifier(EShipModifierType.ARMORED))
		{
			this.m_HullArmor *= 2f;
		}
		if (this.Ship.HasModifier(EShipModifierType.SWIFT))
		{
			this.m_InertiaThrustOutputCurrent *= 1.5f;
			this.m_InertiaThrustOutputMax *= 1.5f;
			this.m_ManeuverThrustOutputCurrent *= 2f;
			this.m_ManeuverThrustOutputMax *= 2f;
			this.m_ThrustOutputCurrent *= 2.5f;
			this.m_ThrustOutputMax *= 2.5f;
		}
		if (this.Ship.HasModifier(EShipModifierType.ELITE))
		{
			this.m_HullArmor *= 1.3f;
			this.m_ShieldsChargeRate *= 1.8f;
			this.m_TurretChargeFactor *= 1.3f;
			this.m_TurretDamageFactor *= 1.8f;
			this.m_InertiaThrustOutputCurrent *= 1.3f;
			this.m_InertiaThrustOutputMax *= 1.3f;
			this.m_ManeuverThrustOutputCurrent *= 1.3f;
			this.m_ManeuverThrustOutputMax *= 1.3f;
			this.m_ThrustOutputCurrent *= 1.3f;
			this.m_ThrustOutputMax *= 1.3f;
			this.m_CyberDefenseRating *= 1.5f;
			this.EMDetection *= 1.3f;
			this.QTDetection *= 1.3f;
			this.RADetection *= 1.3f;
			this.LFDetection *= 1.3f;
		}
		if (this.Ship.HasModifier(EShipModifierType.SILENT))
		{
			this.EMSignature *= 0.3f;
			this.QTSignature *= 0.3f;
			this.RASignature *= 0.3f;
			this.LFSignature *= 0.3f;
		}
		if (this.Ship.IsSensorWeaknessActive(ESensorWeakness.CYBERDEF_WEAKNESS))
		{
			this.CyberDefenseRating *= 0.6f;
		}
		if (this.Ship.IsSensorWeaknessActive(ESensorWeakness.REACTOR_WEAKNESS))
		{
			this.ReactorHeatOutputFactor *= 1.2f;
		}
		// Runs last, so the ship can adjust anything set above.
		this.Ship.ShipFinalCalculateStats(ref this.Ship.MyStats);
	}

	public void Update()
	{
		// Flagged components are only collected here. They are removed after the scans so
		// AllComponents is not changed while it is being iterated.
		for (int i = 0; i < this.AllComponents.Count; i++)
		{
			PLShipComponent component = this.AllComponents[i];
			if (component.GetShouldSelfDestruct())
			{
				this.ShipCompsToSelfDestruct.Add(component);
				Debug.Log("Self-Destructing Comp: " + component.Name);
			}
		}
		// On the master only, each non-cargo slot is checked for sort IDs that are out of range or
		// repeated; the second holder of an index counts as the duplicate.
		if (PhotonNetwork.isMasterClient)
		{
			this.CompDuplicates.Clear();
			foreach (PLSlot slot in this.GetAllSlots())
			{
				if (slot.Type != ESlotType.E_COMP_CARGO)
				{
					if (slot.Type != ESlotType.E_COMP_HIDDENCARGO)
					{
						if (this.itemAtIndexExists.Length < slot.MaxItems)
						{
							this.itemAtIndexExists = new bool[slot.MaxItems];
						}
						for (int j = 0; j < this.itemAtIndexExists.Length; j++)
						{
							this.itemAtIndexExists[j] = false;
						}
						foreach (PLShipComponent component in slot)
						{
							if (component != null)
							{
								if (component.SortID >= 0 && component.SortID < this.itemAtIndexExists.Length && !this.itemAtIndexExists[component.SortID])
								{
									this.itemAtIndexExists[component.SortID] = true;
								}
								else
								{
									this.CompDuplicates.Add(component);
								}
							}
						}
					}
				}
			}
			// A duplicate takes the first position below its current SortID where the slot holds a
			// null entry. Otherwise it moves to cargo with a new sort ID. A negative SortID skips
			// the search and goes straight to cargo.
			foreach (PLShipComponent duplicate in this.CompDuplicates)
			{
				bool foundFreeIndex = false;
				PLSlot duplicateSlot = base.GetSlot(duplicate.VisualSlotType);
				for (int k = 0; k < duplicate.SortID; k++)
				{
					if (duplicateSlot.Count > k)
					{
						if (duplicateSlot[k] == null)
						{
							duplicate.SortID = k;
							foundFreeIndex = true;
							break;
						}
					}
				}
				if (!foundFreeIndex)
				{
					duplicate.VisualSlotType = ESlotType.E_COMP_CARGO;
					this.SetupNewSortID(duplicate);
					this.ReSortItem(duplicate, duplicate.VisualSlotType);
				}
			}
		}
		// The count is read once, so components flagged during removal wait for the next Update.
		int index = 0;
		int count = this.ShipCompsToSelfDestruct.Count;
		while (index < count)
		{
			this.RemoveShipComponent(this.ShipCompsToSelfDestruct[index]);
			index++;
		}
		this.ShipCompsToSelfDestruct.Clear();
		// Recomputes when something changed, and at least every 0.2 s otherwise, so time-based
		// terms such as the EM sweep and pawn count stay current.
		if (this.IsDirty || Time.time - this.LastComponentUpdateTime > 0.2f)
		{
			this.IsDirty = false;
			this.LastComponentUpdateTime = Time.time;
			this.CalculateStats();
		}
		// Shield generator and reactor updates run after the recompute, so they see the fresh
		// totals; each component then ticks.
		PLShieldGenerator.ShipUpdate(this.Ship.MyShieldGenerator);
		PLReactor.ShipUpdate(this.Ship, this.Ship.MyReactor);
		for (int m = 0; m < this.AllComponents.Count; m++)
		{
			PLShipComponent component = this.AllComponents[m];
			component.Tick();
		}
	}

	public Dictionary<int, PLShipComponent> ComponentIDMap
	{
		get
		{
			return this.m_ComponentIDMap;
		}
		set
		{
			this.m_ComponentIDMap = value;
		}
	}

	/// <summary>
	/// Returns components whose SlotType matches. Without cargo, only equipped ones are included.
	/// The returned list is the shared cached one, cleared and refilled on each call.
	/// </summary>
	public List<PLShipComponent> GetComponentsOfType(ESlotType inType, bool includeCargo = false)
	{
		List<PLShipComponent> results = null;
		if (includeCargo)
		{
			if (!this.CachedGetComponentResults_WithCargo.ContainsKey((int)inType))
			{
				this.CachedGetComponentResults_WithCargo.AddKey((int)inType);
			}
			if (this.CachedGetComponentResults_WithCargo.ContainsKey((int)inType))
			{
				results = this.CachedGetComponentResults_WithCargo[(int)inType];
			}
		}
		else
		{
			if (!this.CachedGetComponentResults_NoCargo.ContainsKey((int)inType))
			{
				this.CachedGetComponentResults_NoCargo.AddKey((int)inType);
			}
			if (this.CachedGetComponentResults_NoCargo.ContainsKey((int)inType))
			{
				results = this.CachedGetComponentResults_NoCargo[(int)inType];
			}
		}
		// Fallback if the cache gave no list; the fresh list returned here is empty and not
		// cached.
		if (results == null)
		{
			Debug.Log("AllOfType is NULL");
			return new List<PLShipComponent>();
		}
		results.Clear();
		for (int i = 0; i < this.m_AllComponents.Count; i++)
		{
			PLShipComponent component = this.m_AllComponents[i];
			if (component.SlotType == inType)
			{
				if (component.VisualSlotType == component.ActualSlotType || includeCargo)
				{
					results.Add(component);
				}
			}
		}
		return results;
	}

	public List<PLShipComponent> AllComponents
	{
		get
		{
			return this.m_AllComponents;
		}
		set
		{
			this.m_AllComponents = value;
		}
	}

	public PLShipInfoBase Ship
	{
		get
		{
			return this.m_Ship;
		}
		set
		{
			this.m_Ship = value;
		}
	}

	public bool HasUpdatedComponents
	{
		get
		{
			return this.m_HasUpdatedComponents || PhotonNetwork.isMasterClient;
		}
		set
		{
			this.m_HasUpdatedComponents = value;
		}
	}

	public float[] ComputingPower
	{
		get
		{
			return this.m_ComputingPower;
		}
		set
		{
			this.m_ComputingPower = value;
		}
	}

	public float ReactorTempCurrent
	{
		get
		{
			return this.m_ReactorTempCurrent;
		}
		set
		{
			this.m_ReactorTempCurrent = value;
		}
	}

	public float ReactorTempMax
	{
		get
		{
			return this.m_ReactorTempMax;
		}
		set
		{
			this.m_ReactorTempMax = value;
		}
	}

	public float ReactorTotalOutput
	{
		get
		{
			return this.m_ReactorTotalOutput;
		}
		set
		{
			this.m_ReactorTotalOutput = value;
		}
	}

	public float ReactorTotalUsagePercent
	{
		get
		{
			return this.m_ReactorTotalUsagePercent;
		}
		set
		{
			this.m_ReactorTotalUsagePercent = value;
		}
	}

	public float ReactorOutputMax
	{
		get
		{
			return this.m_ReactorOutputMax;
		}
		set
		{
			this.m_ReactorOutputMax = value;
		}
	}

	public float ReactorBoostedOutputMax
	{
		get
		{
			return this.m_ReactorBoostedOutputMax;
		}
		set
		{
			this.m_ReactorBoostedOutputMax = value;
		}
	}

	public float HullArmor
	{
		get
		{
			return this.m_HullArmor;
		}
		set
		{
			this.m_HullArmor = value;
		}
	}

	public float HullCurrent
	{
		get
		{
			return this.m_HullCurrent;
		}
		set
		{
			this.m_HullCurrent = value;
		}
	}

	public float HullDefense
	{
		get
		{
			return this.m_HullDefense;
		}
		set
		{
			this.m_HullDefense = value;
		}
	}

	public float HullSysProtection
	{
		get
		{
			return this.m_HullSysProtection;
		}
		set
		{
			this.m_HullSysProtection = value;
		}
	}

	public float HullMax
	{
		get
		{
			return this.m_HullMax;
		}
		set
		{
			this.m_HullMax = value;
		}
	}

	public float OxygenLevel
	{
		get
		{
			return this.m_OxygenLevel;
		}
		set
		{
			this.m_OxygenLevel = value;
		}
	}

	public float OxygenRefillRate
	{
		get
		{
			return this.m_OxygenRefillRate;
		}
		set
		{
			this.m_OxygenRefillRate = value;
		}
	}

	public float ShieldsChargeRate
	{
		get
		{
			return this.m_ShieldsChargeRate;
		}
		set
		{
			this.m_ShieldsChargeRate = value;
		}
	}

	public float ShieldsDeflection
	{
		get
		{
			return this.m_ShieldsDeflection;
		}
		set
		{
			this.m_ShieldsDeflection = value;
		}
	}

	public float ShieldsRecoveryRate
	{
		get
		{
			return this.m_ShieldsRecoveryRate;
		}
		set
		{
			this.m_ShieldsRecoveryRate = value;
		}
	}

	public float ShieldsCurrent
	{
		get
		{
			return this.m_ShieldsCurrent;
		}
		set
		{
			this.m_ShieldsCurrent = value;
		}
	}

	public float ShieldsMax
	{
		get
		{
			return this.m_ShieldsMax;
		}
		set
		{
			this.m_ShieldsMax = value;
		}
	}

	public float ThrustOutputCurrent
	{
		get
		{
			return this.m_ThrustOutputCurrent;
		}
		set
		{
			this.m_ThrustOutputCurrent = value;
		}
	}

	public float ThrustOutputMax
	{
		get
		{
			return this.m_ThrustOutputMax;
		}
		set
		{
			this.m_ThrustOutputMax = value;
		}
	}

	public float WarpChargeRate
	{
		get
		{
			return this.m_WarpChargeRate;
		}
		set
		{
			this.m_WarpChargeRate = value;
		}
	}

	public float WarpRange
	{
		get
		{
			return this.m_WarpRange;
		}
		set
		{
			this.m_WarpRange = value;
		}
	}

	public float CyberDefenseRating
	{
		get
		{
			return this.m_CyberDefenseRating;
		}
		set
		{
			this.m_CyberDefenseRating = value;
		}
	}

	public float WarpChargeLevel
	{
		get
		{
			return this.m_WarpChargeLevel;
		}
		set
		{
			this.m_WarpChargeLevel = value;
		}
	}

	public bool IsWarpCharging
	{
		get
		{
			return this.m_IsWarpCharging;
		}
		set
		{
			this.m_IsWarpCharging = value;
		}
	}

	public int Credits
	{
		get
		{
			return this.m_Credits;
		}
		set
		{
			this.m_Credits = value;
		}
	}

	public float EMSignature
	{
		get
		{
			return this.m_EMSignature;
		}
		set
		{
			this.m_EMSignature = value;
		}
	}

	public float LFSignature
	{
		get
		{
			return this.m_LFSignature;
		}
		set
		{
			this.m_LFSignature = value;
		}
	}

	public float RASignature
	{
		get
		{
			return this.m_RASignature;
		}
		set
		{
			this.m_RASignature = value;
		}
	}

	public float EMDetection
	{
		get
		{
			return this.m_EMDetection;
		}
		set
		{
			this.m_EMDetection = value;
		}
	}

	public float QTSignature
	{
		get
		{
			return this.m_QTSignature;
		}
		set
		{
			this.m_QTSignature = value;
		}
	}

	public float QTDetection
	{
		get
		{
			return this.m_QTDetection;
		}
		set
		{
			this.m_QTDetection = value;
		}
	}

	public float LFDetection
	{
		get
		{
			return this.m_LFDetection;
		}
		set
		{
			this.m_LFDetection = value;
		}
	}

	public float RADetection
	{
		get
		{
			return this.m_RADetection;
		}
		set
		{
			this.m_RADetection = value;
		}
	}

	public float ReactorCoolantCapacity
	{
		get
		{
			return this.m_ReactorCoolantCapacity;
		}
		set
		{
			this.m_ReactorCoolantCapacity = value;
		}
	}

	public bool QuantumShieldsCanBeEnabled
	{
		get
		{
			return this.m_QuantumShieldsCanBeEnabled;
		}
		set
		{
			this.m_QuantumShieldsCanBeEnabled = value;
		}
	}

	/// <summary>
	/// Builds a new list on each call, holding every component not placed in its real slot.
	/// </summary>
	public List<PLShipComponent> GetCargo()
	{
		List<PLShipComponent> cargo = new List<PLShipComponent>();
		for (int i = 0; i < this.AllComponents.Count; i++)
		{
			PLShipComponent component = this.AllComponents[i];
			if (component.VisualSlotType != component.ActualSlotType)
			{
				cargo.Add(component);
			}
		}
		return cargo;
	}

	/// <summary>
	/// Concatenates per-component hashes in AllComponents order before hashing. The same components
	/// in a different order give a different result.
	/// </summary>
	public string GetInventoryHash()
	{
		string hashSource = string.Empty;
		for (int i = 0; i < this.AllComponents.Count; i++)
		{
			PLShipComponent component = this.AllComponents[i];
			if (component != null)
			{
				hashSource += component.getHash();
			}
		}
		return PLGlobal.GetMd5Hash(hashSource);
	}

	/// <summary>
	/// Conduit 0 and any unknown ID return engineering usage. 1 sums computer, sensors, sensor dish
	/// and cloaking; 2 is shields; 3 sums all turret kinds. 4 returns the reactor's boosted maximum
	/// instead of a sum.
	/// </summary>
	public float GetMaxUsageOfConduitID(int inID)
	{
		switch (inID)
		{
		case 0:
			return this.GetMaxUsageOfEngineering();
		case 1:
			return this.GetMaxUsageOfComponentType(ESlotType.E_COMP_CPU) + this.GetMaxUsageOfComponentType(ESlotType.E_COMP_SENS) + this.GetMaxUsageOfComponentType(ESlotType.E_COMP_SENSORDISH) + this.GetMaxUsageOfComponentType(ESlotType.E_COMP_CLOAKING_SYS);
		case 2:
			return this.GetMaxUsageOfComponentType(ESlotType.E_COMP_SHLD);
		case 3:
			return this.GetMaxUsageOfComponentType(ESlotType.E_COMP_TURRET) + this.GetMaxUsageOfComponentType(ESlotType.E_COMP_MAINTURRET) + this.GetMaxUsageOfComponentType(ESlotType.E_COMP_AUTO_TURRET);
		case 4:
			return this.ReactorBoostedOutputMax;
		default:
			return this.GetMaxUsageOfEngineering();
		}
	}

	/// <summary>
	/// Sums MaxPowerUsage_Watts of powered, equipped components whose real slot is the given type.
	/// A component reporting IsPowered is cast to PLPoweredShipComponent.
	/// </summary>
	public float GetMaxUsageOfComponentType(ESlotType inSlotType)
	{
		float total = 0f;
		for (int i = 0; i < this.AllComponents.Count; i++)
		{
			PLShipComponent component = this.AllComponents[i];
			if (component.IsPowered && inSlotType == component.ActualSlotType && component.VisualSlotType == component.ActualSlotType)
			{
				total += (component as PLPoweredShipComponent).MaxPowerUsage_Watts;
			}
		}
		return total;
	}

	/// <summary>
	/// Each component is checked once, so a slot type listed twice is still counted once.
	/// </summary>
	public float GetMaxUsageOfComponentTypes(List<ESlotType> inSlotTypes)
	{
		float total = 0f;
		for (int i = 0; i < this.AllComponents.Count; i++)
		{
			PLShipComponent component = this.AllComponents[i];
			if (component.IsPowered && inSlotTypes.Contains(component.ActualSlotType) && component.VisualSlotType == component.ActualSlotType)
			{
				total += (component as PLPoweredShipComponent).MaxPowerUsage_Watts;
			}
		}
		return total;
	}

	public float LastReactorSetPowerLevelsTime
	{
		get
		{
			return this.m_LastReactorSetPowerLevelsTime;
		}
		set
		{
			this.m_LastReactorSetPowerLevelsTime = value;
		}
	}

	/// <summary>
	/// Engineering means main, warp, inertia and maneuver thrusters together.
	/// </summary>
	public float GetMaxUsageOfEngineering()
	{
		return this.GetMaxUsageOfComponentType(ESlotType.E_COMP_THRUSTER) + this.GetMaxUsageOfComponentType(ESlotType.E_COMP_WARP) + this.GetMaxUsageOfComponentType(ESlotType.E_COMP_INERTIA_THRUSTER) + this.GetMaxUsageOfComponentType(ESlotType.E_COMP_MANEUVER_THRUSTER);
	}

	public List<PLPoweredShipComponent> AllPoweredComponents
	{
		get
		{
			return this.m_AllPoweredComponents;
		}
		set
		{
			this.m_AllPoweredComponents = value;
		}
	}

	public float TurretChargeFactor
	{
		get
		{
			return this.m_TurretChargeFactor;
		}
		set
		{
			this.m_TurretChargeFactor = value;
		}
	}

	public float Mass
	{
		get
		{
			return this.m_Mass;
		}
		set
		{
			this.m_Mass = value;
		}
	}

	public float TurretDamageFactor
	{
		get
		{
			return this.m_TurretDamageFactor;
		}
		set
		{
			this.m_TurretDamageFactor = value;
		}
	}

	public float InertiaThrustOutputMax
	{
		get
		{
			return this.m_InertiaThrustOutputMax;
		}
		set
		{
			this.m_InertiaThrustOutputMax = value;
		}
	}

	public float InertiaThrustOutputCurrent
	{
		get
		{
			return this.m_InertiaThrustOutputCurrent;
		}
		set
		{
			this.m_InertiaThrustOutputCurrent = value;
		}
	}

	public float ManeuverThrustOutputCurrent
	{
		get
		{
			return this.m_ManeuverThrustOutputCurrent;
		}
		set
		{
			this.m_ManeuverThrustOutputCurrent = value;
		}
	}

	public float ManeuverThrustOutputMax
	{
		get
		{
			return this.m_ManeuverThrustOutputMax;
		}
		set
		{
			this.m_ManeuverThrustOutputMax = value;
		}
	}

	public float ReactorOutputFactor
	{
		get
		{
			return this.m_ReactorOutputFactor;
		}
		set
		{
			this.m_ReactorOutputFactor = value;
		}
	}

	public float DiplomacyBonus
	{
		get
		{
			return this.m_DiplomacyBonus;
		}
		set
		{
			this.m_DiplomacyBonus = value;
		}
	}

	public float IntimidationBonus
	{
		get
		{
			return this.m_IntimidationBonus;
		}
		set
		{
			this.m_IntimidationBonus = value;
		}
	}

	public float SalvageStabilityPercent
	{
		get
		{
			return this.m_SalvageStabilityPercent;
		}
		set
		{
			this.m_SalvageStabilityPercent = value;
		}
	}

	public float ReactorHeatOutputFactor
	{
		get
		{
			return this.m_ReactorHeatOutputFactor;
		}
		set
		{
			this.m_ReactorHeatOutputFactor = value;
		}
	}

	public float ShieldsChargeRateMax
	{
		get
		{
			return this.m_ShieldsChargeRateMax;
		}
		set
		{
			this.m_ShieldsChargeRateMax = value;
		}
	}
}
