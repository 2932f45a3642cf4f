/*
 * Base type for items a pawn carries. It holds the network ID, type, subtype, level, equip slot,
 * weight, and heat and ammo state, and offers virtual hooks that subclasses override for names,
 * visuals and per-frame behaviour. Type, subtype and level pack into a 16-bit hash;
 * CreatePawnItemFromHash unpacks one and hands it to CreateFromInfo, the same factory the
 * inventory uses to rebuild items received over the network. Setup binds an item to a pawn and
 * inventory and stamps ServerUpdatedTime, while UnSetup only clears the setup flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLPawnItem : PLWare
{
	public EPawnItemType PawnItemType;

	private int m_NetID;

	private int m_Level;

	private int m_SubType;

	private float m_Weight;

	/// <summary>
	/// Set to -1 by the inventory when the item is moved to another inventory.
	/// </summary>
	private int m_EquipID;

	protected PLPawnInventory MyInventory;

	private bool m_Active;

	private bool m_CanBeEquipped;

	/// <summary>
	/// The inventory's streaming coroutine compares this against the time the item was last sent,
	/// so raising it queues a resend.
	/// </summary>
	private float m_ServerUpdatedTime;

	protected int m_AnimID;

	public float AIEffectiveRange;

	private bool m_UsesHeat;

	private float m_Heat;

	private float m_HeatMax;

	private bool m_IsOverheated;

	private int ammoCurrent;

	private int ammoMax;

	private bool usesAmmo;

	private bool m_IsSetup;

	protected PLPawn MySetupPawn;

	private List<string> m_AvailableActions;

	public float PawnWalkSpeed;

	public EItemUtilityType MyUtilityType;
	public EItemUtilityType MyAltUtilityType;

	public PLPawnItem()
	{
		// Filled by the subclasses; the tab menu reads the first action for every item.
		m_AvailableActions = new List<string>();
	}

	public int AnimID
	{
		get
		{
			return m_AnimID;
		}
		set
		{
			m_AnimID = value;
		}
	}

	public List<string> AvailableActions
	{
		get
		{
			return m_AvailableActions;
		}
		set
		{
			m_AvailableActions = value;
		}
	}

	public bool Active
	{
		get
		{
			return m_Active;
		}
		set
		{
			m_Active = value;
		}
	}

	public override string GetLevel()
	{
		// Level is zero-based, so for display Level 0 shows as "1".
		return (Level + 1).ToString();
	}

	public int NetID
	{
		get
		{
			return m_NetID;
		}
		set
		{
			m_NetID = value;
		}
	}

	public int EquipID
	{
		get
		{
			return m_EquipID;
		}
		set
		{
			m_EquipID = value;
		}
	}

	public bool CanBeEquipped
	{
		get
		{
			return m_CanBeEquipped;
		}
		set
		{
			m_CanBeEquipped = value;
		}
	}

	public float ServerUpdatedTime
	{
		get
		{
			return m_ServerUpdatedTime;
		}
		set
		{
			m_ServerUpdatedTime = value;
		}
	}

	public float Weight
	{
		get
		{
			return m_Weight;
		}
		set
		{
			m_Weight = value;
		}
	}

	public bool UsesHeat
	{
		get
		{
			return m_UsesHeat;
		}
		set
		{
			m_UsesHeat = value;
		}
	}

	public float Heat
	{
		get
		{
			return m_Heat;
		}
		set
		{
			m_Heat = value;
		}
	}

	public float HeatMax
	{
		get
		{
			return m_HeatMax;
		}
		set
		{
			m_HeatMax = value;
		}
	}

	protected string GetItemEnd()
	{
		// Name suffix: Level 0 adds nothing, Level 2 adds " +2".
		if (Level > 0)
		{
			return " +" + Level.ToString();
		}
		return string.Empty;
	}

	public override string GetItemName()
	{
		return string.Empty;
	}

	public override string GetShortDesc()
	{
		return GetStringForType(PawnItemType).ToUpper();
	}

	public string GetStringForType(EPawnItemType inType)
	{
		// Shared category labels: three pistol types share "Bolt Pistol" and two share "Beam
		// Pistol". Any other type falls back to the subclass's GetItemName.
		switch (inType)
		{
		default:
			return GetItemName();
		case EPawnItemType.E_FOOD:
			return "Food";
		case EPawnItemType.E_ARTIFACT:
			return "Artifact";
		case EPawnItemType.E_FIREGUN:
			return "Fire Extinguisher";
		case EPawnItemType.E_SCANNER:
			return "Scanner";
		case EPawnItemType.E_REPAIRGUN:
			return "Repair Tool";
		case EPawnItemType.E_PHASEPISTOL:
		case EPawnItemType.E_SMUGGLERS_PISTOL:
		case EPawnItemType.E_HEAVY_PISTOL:
			return "Bolt Pistol";
		case EPawnItemType.E_PIERCING_BEAM_PISTOL:
		case EPawnItemType.E_RANGER:
			return "Beam Pistol";
		case EPawnItemType.E_ARMOR:
			return "Armor";
		case EPawnItemType.E_FB_SELL_TOOL:
			return "Sell Tool";
		}
	}

	public virtual void VRPositionUpdate()
	{
	}

	public Transform GetTargetParentTransform()
	{
		// Needs Setup first, since MySetupPawn is only assigned there.
		return MySetupPawn.CurrentItemRootTransform;
	}

	public int SubType
	{
		get
		{
			return m_SubType;
		}
		set
		{
			m_SubType = value;
		}
	}

	public override uint getHash()
	{
		// Packs 6 bits of type, 6 of subtype and 4 of level; e.g. type 5, subtype 3, level 2 gives
		// 5 | 192 | 8192 = 8389. Higher bits are dropped, so level 17 is stored as 1.
		uint num = (uint)((int)PawnItemType & 0x3F);
		uint num2 = (uint)((m_SubType & 0x3F) << 6);
		uint num3 = (uint)((m_Level & 0xF) << 12);
		return num | num2 | num3;
	}

	public virtual void Setup(PLPawn inPawn, PLPawnInventory inInventory)
	{
		MySetupPawn = inPawn;
		MyInventory = inInventory;
		m_IsSetup = true;
		// Stamping the time makes the streaming coroutine resend the item to clients.
		ServerUpdatedTime = Time.time;
	}

	public virtual bool OnAction(string inAction)
	{
		return true;
	}

	public void AddAvailableAction(string inAction)
	{
		// Keeps the action list free of duplicates.
		if (!m_AvailableActions.Contains(inAction))
		{
			m_AvailableActions.Add(inAction);
		}
	}

	public virtual void UnSetup()
	{
		IsSetup = false;
	}

	public virtual void OnUpdate()
	{
	}

	public virtual void OnActive()
	{
	}

	public virtual void OnInActive()
	{
	}

	public virtual void DrawGUI()
	{
	}

	public virtual bool IsAiming()
	{
		return false;
	}

	public virtual float GetRightArmBendTargetWeight()
	{
		return 0f;
	}

	public virtual float GetItemLayerTargetWeight()
	{
		return 1f;
	}

	public bool IsSetup
	{
		get
		{
			return m_IsSetup;
		}
		set
		{
			m_IsSetup = value;
		}
	}

	public int Level
	{
		get
		{
			return m_Level;
		}
		set
		{
			m_Level = value;
		}
	}

	public int AmmoCurrent
	{
		get
		{
			return ammoCurrent;
		}
		set
		{
			ammoCurrent = value;
		}
	}

	public int AmmoMax
	{
		get
		{
			return ammoMax;
		}
		set
		{
			ammoMax = value;
		}
	}

	public bool UsesAmmo
	{
		get
		{
			return usesAmmo;
		}
		set
		{
			usesAmmo = value;
		}
	}

	public bool IsOverheated
	{
		get
		{
			return m_IsOverheated;
		}
		set
		{
			m_IsOverheated = value;
		}
	}

	public bool LocalPlayerIsOwner()
	{
		// True when the set-up pawn's player is a bot and this is the master client, or when that
		// player's ID is the local player's; false before Setup.
		return MySetupPawn != null && PLNetworkManager.Instance != null && MySetupPawn.MyPlayer != null && ((MySetupPawn.MyPlayer.IsBot && PhotonNetwork.isMasterClient) || PLNetworkManager.Instance.LocalPlayerID == MySetupPawn.MyPlayer.GetPlayerID());
	}

	public virtual GameObject GetVisualPrefab()
	{
		return PLGlobal.Instance.LaserPistolPrefab;
	}

	public override string GetStatLineLeft()
	{
		return "Level\nWeight\n";
	}

	public override string GetStatLineRight()
	{
		// Matches the two rows of GetStatLineLeft, with the level shown one-based.
		return (m_Level + 1).ToString() + "\n" + m_Weight.ToString() + "\n";
	}

	public virtual string GetTypeString()
	{
		return string.Empty;
	}

	public override int GetScaledMarketPrice(bool inIsSellPrice)
	{
		// Each level adds half the base price: a base of 800 at Level 2 gives 800 × 2.0 = 1600,
		// rounded to the nearest integer.
		return Mathf.RoundToInt(base.GetScaledMarketPrice(inIsSellPrice) * (1f + Level * 0.5f));
	}

	public static void GetPawnInfoFromHash(int inHash, out uint actualSlotTypePart, out uint subTypePart, out uint levelPart)
	{
		// Inverse of getHash: 8389 gives type 5, subtype 3, level 2.
		actualSlotTypePart = (uint)inHash & 0x3Fu;
		subTypePart = (uint)inHash >> 6 & 0x3Fu;
		levelPart = (uint)inHash >> 12 & 0xFu;
	}

	public static PLPawnItem CreatePawnItemFromHash(int inHash)
	{
		uint inType;
		uint inSubType;
		uint inLevel;
		GetPawnInfoFromHash(inHash, out inType, out inSubType, out inLevel);
		// The masked parts keep subtype at most 63 and level at most 15.
		return CreateFromInfo((EPawnItemType)inType, (int)inSubType, (int)inLevel);
	}

	public static PLPawnItem CreateFromInfo(EPawnItemType inType, int inSubType, int inLevel)
	{
		PLPawnItem pLPawnItem = null;
		// Food, artifact, quest item, research material and keycard pass the subtype to their
		// constructors; the other types ignore it there.
		switch (inType)
		{
		case EPawnItemType.E_HANDS:
			pLPawnItem = new PLPawnItem_Hands();
			break;
		case EPawnItemType.E_PHASEPISTOL:
			pLPawnItem = new PLPawnItem_PhasePistol();
			break;
		case EPawnItemType.E_FB_SELL_TOOL:
			pLPawnItem = new PLPawnItem_FBSellTool();
			break;
		case EPawnItemType.E_REPAIRGUN:
			pLPawnItem = new PLPawnItem_RepairGun();
			break;
		case EPawnItemType.E_SCANNER:
			pLPawnItem = new PLPawnItem_Scanner();
			break;
		case EPawnItemType.E_FIREGUN:
			pLPawnItem = new PLPawnItem_FireGun();
			break;
		case EPawnItemType.E_FOOD:
			pLPawnItem = new PLPawnItem_Food((EFoodType)inSubType);
			break;
		case EPawnItemType.E_ARTIFACT:
			pLPawnItem = new PLPawnItem_Artifact((EArtifactType)inSubType);
			break;
		case EPawnItemType.E_PIERCING_BEAM_PISTOL:
			pLPawnItem = new PLPawnItem_PierceLaserPistol();
			break;
		case EPawnItemType.E_HEAVY_PISTOL:
			pLPawnItem = new PLPawnItem_HeavyPistol();
			break;
		case EPawnItemType.E_SMUGGLERS_PISTOL:
			pLPawnItem = new PLPawnItem_SmugglersPistol();
			break;
		case EPawnItemType.E_RANGER:
			pLPawnItem = new PLPawnItem_Ranger();
			break;
		case EPawnItemType.E_HAND_SHOTGUN:
			pLPawnItem = new PLPawnItem_HandShotgun();
			break;
		case EPawnItemType.E_BURST_PISTOL:
			pLPawnItem = new PLPawnItem_BurstPistol();
			break;
		case EPawnItemType.E_ARMOR:
			pLPawnItem = new PLPawnItem_Armor();
			break;
		case EPawnItemType.E_QUEST_ITEM:
			pLPawnItem = new PLPawnItem_QuestItem(inSubType);
			break;
		case EPawnItemType.E_RESEARCH_MAT:
			pLPawnItem = new PLPawnItem_ResearchMaterial((EResearchMaterialType)inSubType);
			break;
		case EPawnItemType.E_KEYCARD:
			pLPawnItem = new PLPawnItem_Keycard(inSubType);
			break;
		case EPawnItemType.E_PULSE_GRENADE:
			pLPawnItem = new PLPawnItem_PulseGrenade();
			break;
		case EPawnItemType.E_MINI_GRENADE:
			pLPawnItem = new PLPawnItem_MiniGrenade();
			break;
		case EPawnItemType.E_ANTIFIRE_GRENADE:
			pLPawnItem = new PLPawnItem_AntiFireGrenade();
			break;
		case EPawnItemType.E_REPAIR_GRENADE:
			pLPawnItem = new PLPawnItem_RepairGrenade();
			break;
		case EPawnItemType.E_HEAL_GRENADE:
			pLPawnItem = new PLPawnItem_HealGrenade();
			break;
		// Unlisted types leave the item null, and null is returned.
		default:
			break;
		}
		if ((pLPawnItem != null))
		{
			// Every created item gets these fields set after construction, overwriting any
			// constructor defaults.
			pLPawnItem.PawnItemType = inType;
			pLPawnItem.SubType = inSubType;
			pLPawnItem.Level = inLevel;
		}
		return pLPawnItem;
	}
}
