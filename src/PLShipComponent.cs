/*
 * Base type for ship components: wares attached to a ship's stats inventory that can be equipped,
 * carry level and subtype data, compute a salvage chance and a level-scaled price, and pack into a
 * hash. CreateShipComponentFromHash unpacks the hash and dispatches on the type bits to the
 * matching subclass factory. The setters for level, subtype, subtype data, sort ID and slot stamp
 * ServerComponentUpdateTime when a value changes. SlotType and VisualSlotType share one field. The
 * stat hooks and the Update, LateUpdate and warp hooks are empty, for subclasses to override.
 */
using UnityEngine;
using System.Reflection;
using PulsarServerEssentials;

public class PLShipComponent: PLSlotItem, System.IDisposable
	{
		public bool InCargoSlot()
		{
			if (this.VisualSlotType == ESlotType.E_COMP_CARGO || this.VisualSlotType == ESlotType.E_COMP_HIDDENCARGO)
				return true;

			return false;
		}

		/// <summary>
		/// Backing field for both SlotType and VisualSlotType.
		/// </summary>
		protected ESlotType					m_VisualSlotType;
		protected int						m_SortID;
		private PLShipStats					m_ShipStats;
		private bool						m_IsPowered;
		private int							m_SubType;
		private bool						m_IsEquipped;
		protected bool						ShouldSelfDestruct;
		protected float						m_SalvagePercentMultiplier;
		private int							m_CargoVisualPrefabID;

		/// <summary>
		/// Time of the last change to a hashed or sorted property; Init also sets it.
		/// </summary>
		public float 						ServerComponentUpdateTime;

		private short						m_SubTypeData0;
		private int							m_Level;

		/// <summary>
		/// Every ship component is a ship-component ware, has no net ID (-1) until a ship or shop
		/// gives it one, salvages at the plain rate and shows the first cargo model (the IDs start at
		/// 1). Subclasses set their slot, type and stats.
		/// </summary>
		public PLShipComponent()
		{
			this.m_WareType = EWareType.SHIP_COMP;
			this.m_NetID = -1;
			this.m_SalvagePercentMultiplier = 1f;
			this.m_CargoVisualPrefabID = 1;
		}

		public bool GetShouldSelfDestruct()
		{
			return this.ShouldSelfDestruct;
		}

		public void FlagForSelfDestruction()
		{
			this.ShouldSelfDestruct = true;
			Debug.Log("FlagForSelfDestruction: " + this.Name);
		}

		/// <summary>
		/// Shown levels are one-based: a stored level of 0 displays as "1".
		/// </summary>
		public override string GetLevel()
		{
			return (1 + this.Level).ToString();
		}

		public override void OnReSort()
		{
			// The component counts as in place when it is attached to a ship and its m_SlotType
			// matches its visual slot. OnReSort then equips or unequips it so that IsEquipped
			// follows.
			bool wasEquipped = this.ShipStats != null && this.ShipStats.Ship != null && this.m_SlotType == this.m_VisualSlotType;

			if (wasEquipped && !IsEquipped)
				Equip ();
			else if (!wasEquipped && IsEquipped)
				Unequip ();
		}

		public virtual void Init(PLInventory inInventory, int inNetID)
		{
			base.Init(inInventory);
			// The inventory must be a PLShipStats, or the cast throws.
			this.m_ShipStats = (PLShipStats)inInventory;
			this.m_NetID = inNetID;
			this.ServerComponentUpdateTime = Time.time;
		}

		public virtual float GetSalvageSuccessRate(float successRateFromExtractor)
		{
			// The base chance falls 0.06 per level from 0.7 and stops at 0.1 from level 10 up.
			// E.g. a level 5 reactor: (0.7 - 0.3) * 0.4 = 0.16; with extractor rate 1, multiplier
			// 1 and talent rank 2, the talent adds 0.04, giving 0.2.
			float num = 0.7f - Mathf.Clamp(this.Level * 0.06f, 0f, 0.6f);
			switch (this.SlotType)
			{
			case ESlotType.E_COMP_REACTOR:
			case ESlotType.E_COMP_SALVAGE_SYSTEM:
				num *= 0.4f;
				break;
			case ESlotType.E_COMP_HULL:
				num *= 0.5f;
				break;
			case ESlotType.E_COMP_SHLD:
				num *= 0.7f;
				break;
			case ESlotType.E_COMP_TURRET:
				num *= 0.8f;
				break;
			}

			num = num * successRateFromExtractor * m_SalvagePercentMultiplier;

			// Talent index 44 of the class-4 player adds 0.02 per rank; the final clamp keeps the
			// result between 0 and 0.7.
			PLPlayer cachedPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(4);
			if (cachedPlayerOfClass != null)
				num += 0.02f * cachedPlayerOfClass.Talents[44];

			num = Mathf.Clamp(num, 0, 0.7f);
			return num;
		}

		public override string GetExtraLineLeft()
		{
			return "-\n";
		}

		public override string GetExtraLineRight()
		{
			return "Level " + (Level + 1) + "\n";
		}

		public override string GetShortDesc()
		{
			return GetStringForType(this.ActualSlotType).ToUpper();
		}

		public static string GetStringForType(ESlotType inSlotType)
		{
			switch (inSlotType)
			{
			case ESlotType.E_COMP_AIRLOCK:
				return "Airlock";
			case ESlotType.E_COMP_CARGO:
				return "Cargo";
			case ESlotType.E_COMP_HIDDENCARGO:
				return "Hidden Cargo";
			case ESlotType.E_COMP_CPU:
				return "Processor";
			case ESlotType.E_COMP_HULL:
				return "Hull";
			case ESlotType.E_COMP_HULLPLATING:
				return "Hull Plating";
			case ESlotType.E_COMP_MAINTURRET:
				return "Main Turret";
			case ESlotType.E_COMP_NUCLEARDEVICE:
				return "Nuclear Device";
			case ESlotType.E_COMP_O2:
				return "O2 Generator";
			case ESlotType.E_COMP_PROGRAM:
				return "Warp Drive Program";
			case ESlotType.E_COMP_REACTOR:
				return "Reactor";
			case ESlotType.E_COMP_SCRAP:
				return "Scrap";
			case ESlotType.E_COMP_SENS:
				return "Sensor Array";
			case ESlotType.E_COMP_SHLD:
				return "Shield Generator";
			case ESlotType.E_COMP_TELE:
				return "Teleporter";
			case ESlotType.E_COMP_THRUSTER:
				return "Main Thruster";
			case ESlotType.E_COMP_TRACKERMISSILE:
				return "Missile Silo";
			case ESlotType.E_COMP_TURRET:
				return "Turret";
			case ESlotType.E_COMP_AUTO_TURRET:
				return "Auto Turret";
			case ESlotType.E_COMP_VIRUS:
				return "Virus";
			case ESlotType.E_COMP_WARP:
				return "Warp Drive";
			case ESlotType.E_COMP_MISSION_COMPONENT:
				return "Special Component";
			case ESlotType.E_COMP_INERTIA_THRUSTER:
				return "Inertia Thruster";
			case ESlotType.E_COMP_MANEUVER_THRUSTER:
				return "Maneuvering Thruster";
			case ESlotType.E_COMP_CAPTAINS_CHAIR:
				return "Captain's Chair";
			case ESlotType.E_COMP_SALVAGE_SYSTEM:
				return "Extractor";
			case ESlotType.E_COMP_FB_RECIPE:
				return "Recipe Module";
			case ESlotType.E_COMP_BISCUIT_BOMB:
				return "Biscuit Bomb";
			case ESlotType.E_COMP_SENSORDISH:
				return "Sensor Dish";
			case ESlotType.E_COMP_CLOAKING_SYS:
				return "Cloaking System";
			default:
				return "Ship Component";
			}
		}

		public float LevelMultiplier(float percent, float pow = 1.0f)
		{
			// Returns 1 + (Level * percent) ^ pow; e.g. level 2 with percent 1.4 and pow 1 gives
			// 3.8.
			return 1f + Mathf.Pow((float)(this.Level * percent), pow);
		}

		public virtual void AddStats(PLShipStats inStats)
		{
		}

		public virtual void LateAddStats(PLShipStats inStats)
		{
		}

		public virtual void FinalLateAddStats(PLShipStats inStats)
		{
		}

		public virtual void Update()
		{
		} // virtual void Update()

		public virtual void LateUpdate()
		{
		}

		/// <summary>
		/// Counts Tick calls; an override must call the base method for the count to keep rising.
		/// </summary>
		public int TickCount = 0;
		public virtual void Tick()
		{
			TickCount++;
		}


		public PLShipStats ShipStats
		{
			get
			{
				return this.m_ShipStats;
			}
			set
			{
				this.m_ShipStats = value;
			}
		}

		public bool IsEquipped
		{
			get
			{
				return this.m_IsEquipped;
			}
		}

		public int CargoVisualPrefabID
		{
			get
			{
				return this.m_CargoVisualPrefabID;
			}
			set
			{
				this.m_CargoVisualPrefabID = value;
			}
		}

		public bool IsPowered
		{
			get
			{
				return this.m_IsPowered;
			}
			set
			{
				this.m_IsPowered = value;
			}
		}

		public override int GetScaledMarketPrice(bool inIsSellPrice)
		{
			// The base price is scaled by 1 + 1.4 * Level: level 0 keeps the base price, and level
			// 2 multiplies it by 3.8.
			return Mathf.RoundToInt(base.GetScaledMarketPrice(inIsSellPrice) * this.LevelMultiplier(1.4f, 1));
		}

		public virtual void Equip()
		{
			this.m_IsEquipped = true;
		}

		public virtual void Unequip()
		{
			this.m_IsEquipped = false;
		}

		/// <summary>
		/// Disposing only unequips the component.
		/// </summary>
		public void Dispose()
		{
			this.Unequip();
		}

		public static uint createHashFromInfo(int inAST, int inSubType, int inLevel, int inSubTypeData0, int inVisualSlot)
		{
			// Bit layout: type in bits 0-5, subtype 6-11, level 12-15, subtype data 16-21, visual
			// slot 22-27. Masking wraps out-of-range values, e.g. level 17 is stored as 1.
			// Example: type 6, subtype 2, level 3, data 0, slot 6 gives 6 + 128 + 12288 + 25165824
			// = 25178246.
			uint itemTypeBits = ((uint)inAST & 63); //6 bits of "item type" 
			uint itemSubTypeBits = ((uint)inSubType & 63) << 6; //6 bis of "subtype"
			uint itemLevelBits = ((uint)inLevel & 15) << 12; //ring 2 uses 4 bits for "level" of the item
			uint itemSubTypeData0 = ((uint)inSubTypeData0 & 63) << 16; //extra data for item type.
			uint itemVisualSlotType = ((uint)inVisualSlot & 63) << 22; //visible slot the item is actually in.

			return itemTypeBits | itemSubTypeBits | itemLevelBits | itemSubTypeData0 | itemVisualSlotType;
		}

		public override uint getHash()
		{
			// Same layout as createHashFromInfo, filled from this component, with the type taken
			// from ActualSlotType.
			uint itemTypeBits = ((uint)this.ActualSlotType & 63); //6 bits of "item type" 
			uint itemSubTypeBits = ((uint)(this.m_SubType & 63)) << 6; //6 bis of "subtype"
			uint itemLevelBits = ((uint)(this.m_Level & 15)) << 12; //ring 2 uses 4 bits for "level" of the item
			uint itemSubTypeData0 = ((uint)(this.m_SubTypeData0 & 63)) << 16; //extra data for item type.
			uint itemVisualSlotType = (((uint)this.VisualSlotType & 63) << 22);

			return itemTypeBits | itemSubTypeBits | itemLevelBits | itemSubTypeData0 | itemVisualSlotType;
		}

		public string getUniqueStringHash()
		{
			return this.getHash().ToString();
		}

		public static PLShipComponent CreateShipComponentFromHash(int inHash)
		{
			// Reverses the packing; all packed fields fit in the low 28 bits, so the int argument
			// holds a whole hash.
			uint itemTypeBits = (uint)(inHash & 63); //6 bits of "item type" 
			uint itemSubTypeBits = ((uint)inHash >> 6) & 63 ;//6 bis of "subtype"
			uint itemLevelBits = ((uint)inHash >> 12) & 15; //ring 2 uses 4 bits for "level" of the item
			uint itemSubTypeData0 = ((uint)inHash >> 16) & 63; //extra data for item type.
			uint itemVisualSlotType = (((uint)inHash >> 22) & 63); //which slot does this item appear in.

			PLShipComponent plshipComponent = null;
			// Type 0 and any type without a case call Debug.Break and return null.
			switch (itemTypeBits) {
			case (0):
				Debug.Break ();
				break;
			case (6):
				plshipComponent = PLHull.CreateHullFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (int)itemSubTypeData0);
				break;
			case (7):
				plshipComponent = PLCPU.CreateCPUFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (int)itemSubTypeData0);
				break;
			case (2):
				plshipComponent = PLWarpDrive.CreateWarpDriveFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (int)itemSubTypeData0);
				break;
			case (1):
				plshipComponent = PLShieldGenerator.CreateShieldGeneratorFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (int)itemSubTypeData0);
				break;
			case (3):
				plshipComponent = PLReactor.CreateReactorFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (int)itemSubTypeData0);		
				break;
			case (9):
				plshipComponent = PLThruster.CreateThrusterFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (int)itemSubTypeData0);
				break;
			case (8):
				plshipComponent = PLOxygenGenerator.CreateO2GeneratorFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (int)itemSubTypeData0);
				break;
			case (10):
				plshipComponent = PLTurret.CreateTurretFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (int)itemSubTypeData0);
				break;
			case (11):
				plshipComponent = PLMegaTurret.CreateMainTurretFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (int)itemSubTypeData0);
				break;
			case (16):
				plshipComponent = PLHullPlating.CreateHullPlatingFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (int)itemSubTypeData0);
				break;
			case (17):
				plshipComponent = PLWarpDriveProgram.CreateWarpDriveProgramFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (18):
				plshipComponent = PLVirus.CreateVirusFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (5):
				plshipComponent = PLSensor.CreateSensorFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (19):
				plshipComponent = PLNuclearDevice.CreateNuclearDeviceFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (21):
				plshipComponent = PLScrapCargo.CreateScrap (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (22):
				plshipComponent = PLDistressSignal.CreateDistressSignalFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (20):
				plshipComponent = PLTrackerMissile.CreateTrackerMissileFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (23):
				plshipComponent = PLMissionShipComponent.CreateMissionComponentFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (24):
				plshipComponent = PLAutoTurret.CreateAutoTurretFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (25):
				plshipComponent = PLInertiaThruster.CreateInertiaThrusterFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (26):
				plshipComponent = PLManeuverThruster.CreateManeuverThrusterFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (27):
				plshipComponent = PLCaptainsChair.CreateCaptainsChairFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (28):
				plshipComponent = PLExtractor.CreateExtractorFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (30):
				plshipComponent = PLFBRecipeModule.CreateRecipeFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (31):
				plshipComponent = PLBiscuitBombComponent.CreateBiscuitBombFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (32):
				plshipComponent = PLSensorDish.CreateSensorDishFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			case (33):
				plshipComponent = PLCloakingSystem.CreateCloakingSystemFromHash (
					(int)itemSubTypeBits, (int)itemLevelBits, (short)itemSubTypeData0);
				break;
			default:
				Debug.Break ();
				break;
			}

			if (plshipComponent != null) {
				// The visual slot comes from the hash; E_Invalid there falls back to the
				// component's actual slot type.
				plshipComponent.VisualSlotType = (ESlotType)itemVisualSlotType;
				if (plshipComponent.VisualSlotType == ESlotType.E_Invalid)
					plshipComponent.VisualSlotType = plshipComponent.ActualSlotType;
			} 

			return plshipComponent;
		}

		public int SubType
		{
			get
			{
				return this.m_SubType;
			}
			set
			{
				// The update time is stamped only when the value really changes, so setting the
				// same value twice leaves it alone.
				if (this.m_SubType != value)
					this.ServerComponentUpdateTime = Time.time;
				this.m_SubType = value;
			}
		}
		public short SubTypeData
		{
			get
			{
				return this.m_SubTypeData0;
			}
			set
			{
				if (this.m_SubTypeData0 != value)
					this.ServerComponentUpdateTime = Time.time;
				this.m_SubTypeData0 = value;
			}
		}

		public int Level
		{
			get
			{
				return this.m_Level;
			}
			set
			{
				if (this.m_Level != value)
					this.ServerComponentUpdateTime = Time.time;
				this.m_Level = value;
			}
		}

		public int SortID
		{
			get
			{
				return this.m_SortID;
			}
			set
			{
				if (this.m_SortID != value)
					this.ServerComponentUpdateTime = Time.time;
				this.m_SortID = value;
			}
		}



		/// <summary>
		/// Reads and writes the same field as VisualSlotType, so setting either one changes both.
		/// </summary>
		public ESlotType SlotType
		{
			get
			{
				return this.m_VisualSlotType;
			}
			set
			{
				if (this.m_VisualSlotType != value)
					this.ServerComponentUpdateTime = Time.time;
				this.m_VisualSlotType = value;
			}
		}
		public ESlotType VisualSlotType
		{
			get
			{
				return this.m_VisualSlotType;
			}
			set
			{
				if (this.m_VisualSlotType != value)
					this.ServerComponentUpdateTime = Time.time;
				this.m_VisualSlotType = value;
			}
		}

	/// <summary>
	/// Called with the target sector on a warp; empty here for subclasses to override.
	/// </summary>
	public virtual void OnWarpToSector(PLSectorInfo sectorInfo) { }
}
