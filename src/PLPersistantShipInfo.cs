/*
 * Keeps the lasting record of a ship, its type, faction, sector, modifiers, hostility flags and
 * stored hull and shield fractions, apart from any spawned instance. CreateShipInstance spawns the
 * instance through the encounter, applies the modifiers and starts two coroutines on PLServer.
 * Both wait three frames before touching the instance: one scales hull and shields to the stored
 * fractions, the other prefixes the ship's name with a word for its first modifier. Subclasses
 * react to warps by overriding OnWarp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLPersistantShipInfo
{
	public PLPersistantShipInfo(EShipType inType, int inFactionID, PLSectorInfo inSector, int inModifiers = 0, bool isDestroyed = false, bool isFlagged = false, bool ensureNoCrew = false)
	{
		this.m_Type = inType;
		this.FactionID = inFactionID;
		this.MyCurrentSector = inSector;
		this.m_IsShipDestroyed = isDestroyed;
		this.m_IsFlagged = isFlagged;
		this.m_ForcedHostile = false;
		this.m_ForcedHostileAll = false;
		this.ForcedHostileName = string.Empty;
		// ShipName starts empty; a subclass constructor may set it after this base constructor
		// runs.
		this.ShipName = string.Empty;
		this.SelectedActorID = string.Empty;
		this.m_Modifiers = inModifiers;
		this.EnsureNoCrew = ensureNoCrew;
	}

	private IEnumerator LateSetupHullAndShieldsPercent()
	{
		// The three end-of-frame waits put these writes a few frames after the spawn, after
		// SetModifiers has already been called.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// Nothing is done if the instance has been cleared during those frames.
		if (this.m_ShipInstance != null)
		{
			// Percent fields are fractions between 0 and 1 that start at 1 and are multiplied
			// straight into maximums.
			if (this.m_HullPercent != 1f)
			{
				// A missing hull or shield component just skips that part.
				PLHull inComp = this.m_ShipInstance.MyStats.GetShipComponent<PLHull>(ESlotType.E_COMP_HULL, false);
				if (inComp != null)
				{
					inComp.Current = this.m_ShipInstance.MyStats.HullMax * this.m_HullPercent;
				}
			}
			if (this.m_ShldPercent != 1f)
			{
				PLShieldGenerator inComp2 = this.m_ShipInstance.MyStats.GetShipComponent<PLShieldGenerator>(ESlotType.E_COMP_SHLD, false);
				if (inComp2 != null)
				{
					inComp2.Current = this.m_ShipInstance.MyStats.ShieldsMax * this.m_ShldPercent;
				}
			}
		}
		yield break;
	}

	private IEnumerator LateSetupFullShipNameFromModifiers()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// Clients wait until the instance has a name and its serialized view has arrived; the
		// master client breaks out at once and prefixes whatever name is present.
		while (this.m_ShipInstance.ShipName == string.Empty || !this.m_ShipInstance.GetHasSerializedView)
		{
			if (PhotonNetwork.isMasterClient)
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		if (this.m_ShipInstance.GetModifiers() != 0)
		{
			// The loop stops at the first modifier present, lowest enum value first, so a ship
			// with several gets one prefix; if that modifier has no case below, no prefix is
			// added.
			for (int i = 0; i < 9; i++)
			{
				EShipModifierType emt = (EShipModifierType)i;
				if (this.m_ShipInstance.HasModifier(emt))
				{
					switch (emt)
					{
					case EShipModifierType.ARMORED:
						this.m_ShipInstance.ShipName = "Armored " + this.m_ShipInstance.ShipName;
						break;
					case EShipModifierType.BRUTAL:
						this.m_ShipInstance.ShipName = "Brutal " + this.m_ShipInstance.ShipName;
						break;
					case EShipModifierType.SWIFT:
						this.m_ShipInstance.ShipName = "Swift " + this.m_ShipInstance.ShipName;
						break;
					case EShipModifierType.ELITE:
						this.m_ShipInstance.ShipName = "Elite " + this.m_ShipInstance.ShipName;
						break;
					case EShipModifierType.SILENT:
						this.m_ShipInstance.ShipName = "Silent " + this.m_ShipInstance.ShipName;
						break;
					}
					break;
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Empty here; a subclass overrides it to change its state on a warp.
	/// </summary>
	public virtual void OnWarp()
	{
	}

	public void CreateShipInstance(PLPersistantEncounterInstance cpei)
	{
		// Repeat calls while an instance exists, or once the ship is destroyed, do nothing.
		if (this.m_ShipInstance == null && !this.m_IsShipDestroyed)
		{
			this.m_ShipInstance = cpei.SpawnEnemyShip(this.m_Type, this);
			this.m_ShipInstance.SetModifiers(this.m_Modifiers);
			// The coroutines run on PLServer.Instance because this class is not a MonoBehaviour
			// and cannot start them itself.
			PLServer.Instance.StartCoroutine(this.LateSetupHullAndShieldsPercent());
			PLServer.Instance.StartCoroutine(this.LateSetupFullShipNameFromModifiers());
		}
	}

	public float AutoCombatStrength
	{
		get
		{
			return this.m_AutoCombatStrength;
		}
		set
		{
			this.m_AutoCombatStrength = value;
		}
	}

	public bool ShipStatsHaveBeenSetup
	{
		get
		{
			return this.m_ShipStatsHaveBeenSetup;
		}
		set
		{
			this.m_ShipStatsHaveBeenSetup = value;
		}
	}

	public void ChaosTick()
	{
	}

	public PLShipInfoBase ShipInstance
	{
		get
		{
			return this.m_ShipInstance;
		}
		set
		{
			this.m_ShipInstance = value;
		}
	}

	public bool IsShipDestroyed
	{
		get
		{
			return this.m_IsShipDestroyed;
		}
		set
		{
			this.m_IsShipDestroyed = value;
		}
	}

	public EShipType Type
	{
		get
		{
			return this.m_Type;
		}
		set
		{
			this.m_Type = value;
		}
	}

	public int FactionID
	{
		get
		{
			return this.m_FactionID;
		}
		set
		{
			this.m_FactionID = value;
		}
	}

	public string ShipName
	{
		get
		{
			return this.m_ShipName;
		}
		set
		{
			this.m_ShipName = value;
		}
	}

	public List<ComponentOverrideData> CompOverrides
	{
		get
		{
			return this.m_CompOverrides;
		}
		set
		{
			this.m_CompOverrides = value;
		}
	}

	/// <summary>
	/// Fraction of maximum hull, default 1; read only by the coroutine started at spawn, so later
	/// changes do not reach a live instance through this class.
	/// </summary>
	public float HullPercent
	{
		get
		{
			return this.m_HullPercent;
		}
		set
		{
			this.m_HullPercent = value;
		}
	}

	public float ShldPercent
	{
		get
		{
			return this.m_ShldPercent;
		}
		set
		{
			this.m_ShldPercent = value;
		}
	}

	public bool IsFlagged
	{
		get
		{
			return this.m_IsFlagged;
		}
		set
		{
			this.m_IsFlagged = value;
		}
	}

	public bool ForcedHostile
	{
		get
		{
			return this.m_ForcedHostile;
		}
		set
		{
			this.m_ForcedHostile = value;
		}
	}

	public bool ForcedHostileAll
	{
		get
		{
			return this.m_ForcedHostileAll;
		}
		set
		{
			this.m_ForcedHostileAll = value;
		}
	}

	public string ForcedHostileName
	{
		get
		{
			return this.m_ForcedHostileName;
		}
		set
		{
			this.m_ForcedHostileName = value;
		}
	}

	public string SelectedActorID
	{
		get
		{
			return this.m_SelectedActorID;
		}
		set
		{
			this.m_SelectedActorID = value;
		}
	}

	public int Modifiers
	{
		get
		{
			return this.m_Modifiers;
		}
		set
		{
			this.m_Modifiers = value;
		}
	}

	public int BiscuitsSold
	{
		get
		{
			return this.m_BiscuitsSold;
		}
		set
		{
			this.m_BiscuitsSold = value;
		}
	}

	public TraderPersistantDataEntry OptionalTPDE
	{
		get
		{
			return this.m_OptionalTPDE;
		}
		set
		{
			this.m_OptionalTPDE = value;
		}
	}

	public bool EnsureNoCrew
	{
		get
		{
			return this.m_EnsureNoCrew;
		}
		set
		{
			this.m_EnsureNoCrew = value;
		}
	}

	public PLSectorInfo MyCurrentSector;

	private PLShipInfoBase m_ShipInstance;

	private bool m_Destroyed;

	private bool m_IsShipDestroyed;

	private bool m_IsFlagged;

	private bool m_ForcedHostile;

	private bool m_ForcedHostileAll;

	private bool m_EnsureNoCrew;

	/// <summary>
	/// Starts as an empty list, so CompOverrides is non-null unless set to null.
	/// </summary>
	private List<ComponentOverrideData> m_CompOverrides = new List<ComponentOverrideData>();

	private string m_ShipName;

	private EShipType m_Type;

	private string m_ForcedHostileName = string.Empty;

	private string m_SelectedActorID;

	private int m_FactionID;

	private float m_HullPercent = 1f;

	private float m_ShldPercent = 1f;

	private float m_AutoCombatStrength = 0.1f;

	private bool m_ShipStatsHaveBeenSetup;

	private int m_BiscuitsSold;

	private TraderPersistantDataEntry m_OptionalTPDE;

	private int m_Modifiers;
}
