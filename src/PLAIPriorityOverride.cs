/*
 * Describes one condition that an AI crewman's priorities can depend on. Each condition is keyed
 * by an override type and a sub ID, and carries a numeric threshold in Data, an Inverted flag and
 * a priority level. The static GetName and GetTooltipTextForOverride turn a type and sub ID into
 * short and long text; when an instance is given, they fill in Data and pick the inverted wording
 * through InvString. IsActive checks the condition against live game state for one player. It
 * tracks two things separately: whether the condition could be evaluated and whether it holds, and
 * it reports true only when both are set after inversion. Hash and FromHash pack the type and sub
 * ID into one int, and Read and Write move the five core fields through a binary stream in one
 * fixed order.
 */
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class PLAIPriorityOverride : PLBinarySerializable
{
	/// <summary>
	/// MasterClient_UniqueID starts at -1, which means the master client has not yet numbered the
	/// override.
	/// </summary>
	public PLAIPriorityOverride()
	{
		this.m_MasterClient_UniqueID = -1;
	}

	/// <summary>
	/// Chains to the parameterless constructor first, so an override built from values also starts
	/// with MasterClient_UniqueID at -1. The parameter order puts inInverted before inData, while
	/// Read and Write handle Data before Inverted.
	/// </summary>
	public PLAIPriorityOverride(EPriorityOverrideType inOverrideType, int inOverrideSubID, int inPriorityLevel, bool inInverted, int inData) : this()
	{
		this.m_OverrideType = inOverrideType;
		this.m_OverrideSubID = inOverrideSubID;
		this.m_PriorityLevel = inPriorityLevel;
		this.m_Inverted = inInverted;
		this.m_Data = inData;
	}

	/// <summary>
	/// The low three bits of a hash hold the override type, so only type values 0 to 7 survive the
	/// round trip through Hash. Example: hash 42 gives 42 &amp; 7 = 2.
	/// </summary>
	public static uint GetTypeFromHash(int hash)
	{
		return (uint)(hash & 7);
	}

	/// <summary>
	/// Casting to uint before shifting makes this a logical shift, so the bits above the type come
	/// down without sign filling. Example: hash 42 gives 42 &gt;&gt; 3 = 5.
	/// </summary>
	public static uint GetSubTypeFromHash(int hash)
	{
		return (uint)hash >> 3;
	}

	/// <summary>
	/// Packs the type into bits 0 to 2 and the sub ID above them. Type 2 with sub ID 5 gives 2 | (5
	/// &lt;&lt; 3) = 42, which GetTypeFromHash and GetSubTypeFromHash split back into 2 and 5.
	/// Priority, Data and Inverted are not part of the hash, so two overrides that differ only in
	/// those fields hash the same.
	/// </summary>
	public int Hash()
	{
		return ((int)this.m_OverrideType & 7) | this.m_OverrideSubID << 3;
	}

	public string GetName()
	{
		// Passes this instance so the label shows the real Data value and the inverted wording
		// instead of the X placeholder.
		return PLAIPriorityOverride.GetName(this.OverrideType, this.OverrideSubID, this);
	}

	/// <summary>
	/// Rebuilds an override from a packed hash. The hash carries neither Data nor Inverted, so they
	/// come from the arguments and default to 0 and false.
	/// </summary>
	public static PLAIPriorityOverride FromHash(int hash, int priorityLevel, int data = 0, bool inverted = false)
	{
		uint typeFromHash = PLAIPriorityOverride.GetTypeFromHash(hash);
		uint subTypeFromHash = PLAIPriorityOverride.GetSubTypeFromHash(hash);
		return new PLAIPriorityOverride((EPriorityOverrideType)(int)typeFromHash, (int)subTypeFromHash, priorityLevel, inverted, data);
	}

	/// <summary>
	/// A fixed lookup. It returns true only for E_CUSTOM with one of the listed sub IDs;
	/// alert-level and captain's-order overrides always get false.
	/// </summary>
	public static bool HasDataField(EPriorityOverrideType OverrideType, int OverrideSubID)
	{
		bool result = false;
		if (OverrideType == EPriorityOverrideType.E_CUSTOM)
		{
			switch (OverrideSubID)
			{
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 7:
			case 8:
			case 9:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 23:
			case 24:
			case 25:
			case 27:
			case 28:
			case 32:
			case 33:
			case 34:
			case 36:
			case 37:
			case 40:
			case 41:
			case 42:
			case 43:
			case 44:
			case 45:
			case 46:
			case 47:
			case 50:
			case 54:
			case 55:
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns long descriptive text for a condition. With a null instance, InvString always gives
	/// the non-inverted sentence, so a static call describes the plain condition. With an inverted
	/// instance, the opposite sentence is chosen. Any type or sub ID without a matching case falls
	/// through to string.Empty.
	/// </summary>
	public static string GetTooltipTextForOverride(EPriorityOverrideType OverrideType, int OverrideSubID, PLAIPriorityOverride instance = null)
	{
		EPriorityOverrideType overrideType = OverrideType;
		if (overrideType != EPriorityOverrideType.E_ALERT_LEVEL)
		{
			if (overrideType != EPriorityOverrideType.E_CAPTAINS_ORDER)
			{
				if (overrideType == EPriorityOverrideType.E_CUSTOM)
				{
					// Casts the raw sub ID to the generic enum; a number with no matching case
					// leaves the switch and reaches the string.Empty return.
					EGenericPriorityOverrides egenericPriorityOverrides = (EGenericPriorityOverrides)OverrideSubID;
					switch (egenericPriorityOverrides)
					{
					case EGenericPriorityOverrides.HULL_INTEGRITY_UNDER_PERCENT:
						return PLAIPriorityOverride.InvString(instance, "Hull integrity is less than designated percent.", "Hull integrity is greater than or equal to designated percent.");
					case EGenericPriorityOverrides.SHIELDS_INTEGRITY_UNDER_PERCENT:
						return PLAIPriorityOverride.InvString(instance, "Shield integrity is less than designated percent.", "Shield integrity is greater than or equal to designated percent.");
					case EGenericPriorityOverrides.REACTOR_TEMP_OVER_PERCENT:
						return PLAIPriorityOverride.InvString(instance, "Reactor temperature is greater than designated percent.", "Reactor temperature is less than or equal to designated percent.");
					case EGenericPriorityOverrides.REACTOR_USAGE_OVER_PERCENT:
						return PLAIPriorityOverride.InvString(instance, "Reactor usage is greater than designated percent.", "Reactor usage is less than or equal to designated percent.");
					case EGenericPriorityOverrides.OXYGEN_REFILLING:
						return PLAIPriorityOverride.InvString(instance, "Rate of oxygen generation is less than designated value.", "Rate of oxygen generation is greater than or equal to designated value.");
					case EGenericPriorityOverrides.WARPING:
						return PLAIPriorityOverride.InvString(instance, "Warp drive is currently charging.", "Warp drive is not currently charging.");
					case EGenericPriorityOverrides.NONEXT_TARGET_SHIP:
						return PLAIPriorityOverride.InvString(instance, "There is no targeted ship.", "There is a targeted ship.");
					case EGenericPriorityOverrides.TOOK_HULL_DAMAGE:
						return PLAIPriorityOverride.InvString(instance, "Ship has taken hull damage within the last designated number of seconds.", "Ship has not taken hull damage within the last designated number of seconds.");
					case EGenericPriorityOverrides.TOOK_SHIELD_DAMAGE:
						return PLAIPriorityOverride.InvString(instance, "Ship has taken shield damage within the last designated number of seconds.", "Ship has not taken shield damage within the last designated number of seconds.");
					case EGenericPriorityOverrides.TARGET_HULL_UNDER_PERCENT:
						return PLAIPriorityOverride.InvString(instance, "Targeted ship’s hull is less than designated percent.", "Targeted ship’s hull is greater than or equal to designated percent.");
					case EGenericPriorityOverrides.WARPED:
						return PLAIPriorityOverride.InvString(instance, "Warp drive has been fully charged and ship is ready to jump.", "Warp drive has not been fully charged.");
					case EGenericPriorityOverrides.GOT_COMMAND:
						return PLAIPriorityOverride.InvString(instance, "A new captain’s order was announced within the last designated number of seconds.", "A new captain’s order has not been announced within the last designated number of seconds.");
					case EGenericPriorityOverrides.TOOK_PERSONAL_DAMAGE:
						return PLAIPriorityOverride.InvString(instance, "AI crewman took personal damage within the last designated number of seconds.", "AI crewman has not taken personal damage within the last designated number of seconds.");
					case EGenericPriorityOverrides.PERSONAL_HEALTH_OVER_PERCENT:
						return PLAIPriorityOverride.InvString(instance, "AI crewman’s personal health is greater than designated percent.", "AI crewman’s personal health is less than or equal to designated percent.");
					case EGenericPriorityOverrides.TIME_ALIVE_OVER_SECONDS:
						return PLAIPriorityOverride.InvString(instance, "AI crewman has been alive for more than the designated number of seconds.", "AI crewman has not been alive for more than the designated number of seconds.");
					case EGenericPriorityOverrides.TARGET_SHIELDS_UNDER_PERCENT:
						return PLAIPriorityOverride.InvString(instance, "Targeted ship’s shields are less than designated percent.", "Targeted ship’s shields are greater than or equal to designated percent.");
					case EGenericPriorityOverrides.COOLANT_UNDER_PERCENT:
						return PLAIPriorityOverride.InvString(instance, "Coolant is less than designated percent.", "Coolant is greater than or equal to designated percent.");
					case EGenericPriorityOverrides.POWER_SWITCH_1_ON:
						return PLAIPriorityOverride.InvString(instance, "Switch 1 of the ship’s startup switchboard is on.", "Switch 1 of the ship’s startup switchboard is off.");
					case EGenericPriorityOverrides.POWER_SWITCH_2_ON:
						return PLAIPriorityOverride.InvString(instance, "Switch 2 of the ship’s startup switchboard is on.", "Switch 2 of the ship’s startup switchboard is off.");
					case EGenericPriorityOverrides.POWER_SWITCH_3_ON:
						return PLAIPriorityOverride.InvString(instance, "Switch 3 of the ship’s startup switchboard is on.", "Switch 3 of the ship’s startup switchboard is off.");
					case EGenericPriorityOverrides.PILOT_ON_HOSTILE_SHIP:
						return PLAIPriorityOverride.InvString(instance, "AI crewman is aboard enemy ship.", "AI crewman is not aboard enemy ship.");
					case EGenericPriorityOverrides.PILOT_AND_CAPTAIN_NOT_IN_SAME_TLI:
						return PLAIPriorityOverride.InvString(instance, "Captain is not at this location (different ship, planet, station, etc)", "Captain is at this location (same ship, planet, station, etc)");
					case EGenericPriorityOverrides.NON_PILOT_HAS_CONTROL_OF_PILOTS_SHIP:
						return PLAIPriorityOverride.InvString(instance, "Another crewmember is piloting the ship.", "Another crewmember is not piloting the ship.");
					case EGenericPriorityOverrides.FIRE_COUNT_ABOVE:
						return PLAIPriorityOverride.InvString(instance, "Number of fires on ship are greater than designated value.", "Number of fires on ship are less than or equal to designated value.");
					case EGenericPriorityOverrides.HIGHEST_PRIORITY_SUBSYSTEM_HELATH_UNDER_PERCENT:
						return PLAIPriorityOverride.InvString(instance, "Weighted average of ship system damage amounts is greater than designated percentage.", "Weighted average of ship system damage amounts is less than or equal to than designated percentage.");
					case EGenericPriorityOverrides.INVADERS_ONBOARD_ABOVE_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Number of invaders aboard ship is greater than designated value.", "Number of invaders aboard ship is less than or equal to designated value.");
					case EGenericPriorityOverrides.SHIP_AVAILABLE_TO_BOARD:
						return PLAIPriorityOverride.InvString(instance, "A ship is available to board. (Quantum shields of targeted ship are offline).", "A ship is not available to board. (Quantum shields of targeted ship are online).");
					case EGenericPriorityOverrides.HOSTILES_IN_SECTOR_ABOVE_VALUE:
						return PLAIPriorityOverride.InvString(instance, "The number of currently hostile ships in sector is greater than designated value.", "The number of currently hostile ships in sector is less than or equal to than designated value.");
					case EGenericPriorityOverrides.NEUTRALS_IN_SECTOR_ABOVE_VALUE:
						return PLAIPriorityOverride.InvString(instance, "The number of currently neutral ships in sector is greater than designated value.", "The number of currently neutral ships in sector is less than or equal to than designated value.");
					case EGenericPriorityOverrides.EM_SWEEP_RETURNED_RESULTS:
						// This case ignores Inverted and returns the same text either way.
						return "Not yet implemented";
					case EGenericPriorityOverrides.BLACK_HOLE_IN_CURRENT_SECTOR:
						return PLAIPriorityOverride.InvString(instance, "There is a black hole in the current sector.", "There is not a black hole in the current sector.");
					case EGenericPriorityOverrides.DANGEROUS_STAR_IN_CURRENT_SECTOR:
						return PLAIPriorityOverride.InvString(instance, "There is a dangerous star in the current sector.", "There is not a dangerous star in the current sector.");
					case EGenericPriorityOverrides.VIRUSES_AFFECTING_SHIP_ABOVE_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Number of viruses affecting the ship is greater than designated value.", "Number of viruses affecting the ship is less than or equal to designated value.");
					case EGenericPriorityOverrides.SCRAP_IN_SECTOR_ABOVE_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Number of uncollected space scrap in sector is greater than designated value.", "Number of uncollected space scrap in sector is less than or equal to designated value.");
					case EGenericPriorityOverrides.MINES_IN_SECTOR_ABOVE_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Number of mines in sector is greater than designated value.", "Number of mines in sector is less than or equal to designated value.");
					case EGenericPriorityOverrides.NUKE_IS_ARMED:
						return PLAIPriorityOverride.InvString(instance, "A nuke has been armed on current ship.", "A nuke has not been armed on current ship.");
					case EGenericPriorityOverrides.MISSILES_INSTALLED_ABOVE_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Number of missiles installed on current ship is greater than designated value.", "Number of missiles installed on current ship is less than or equal to designated value.");
					case EGenericPriorityOverrides.EMPTY_CARGO_SLOTS_ABOVE_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Number of empty cargo slots on current ship is greater than designated value.", "Number of empty cargo slots on current ship is less than or equal to designated value.");
					case EGenericPriorityOverrides.REPAIR_DEPOT_IN_RANGE:
						return PLAIPriorityOverride.InvString(instance, "There is a repair depot in the current sector.", "There is not a repair depot in the current sector.");
					case EGenericPriorityOverrides.ACTIVE_WAYPOINT_IS_PRESENT:
						return PLAIPriorityOverride.InvString(instance, "Captain has set an active waypoint on the starmap.", "Captain has not set an active waypoint on the starmap.");
					case EGenericPriorityOverrides.TARGET_SHIP_ENGINEERING_UNDER_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Target ship’s engineering systems are greater than designated percent.", "Target ship’s engineering systems are less than or equal to designated percent.");
					case EGenericPriorityOverrides.TARGET_SHIP_SCIENCE_UNDER_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Targeted ship’s science systems are greater than designated percent.", "Targeted ship’s science systems are less than or equal to designated percent.");
					case EGenericPriorityOverrides.TARGET_SHIP_LIFESUPPORT_UNDER_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Targeted ship’s life support systems are greater than designated percent.", "Targeted ship’s life support systems are less than or equal to designated percent.");
					case EGenericPriorityOverrides.TARGET_SHIP_WEAPONS_UNDER_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Targeted ship’s’ weapons systems are greater than designated percent.", "Targeted ship’s’ weapons systems are less than or equal to designated percent.");
					case EGenericPriorityOverrides.ENGINEERING_OVER_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Engineering system health is greater than designated percent.", "Engineering system health is less than or equal to designated percent.");
					case EGenericPriorityOverrides.SCIENCE_OVER_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Science system health is greater than designated percent.", "Science system health is less than or equal to designated percent.");
					case EGenericPriorityOverrides.LIFE_SUPPORT_OVER_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Life support system health is greater than designated percent.", "Life support system health is less than or equal to designated percent.");
					case EGenericPriorityOverrides.WEAPONS_OVER_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Weapon system health is greater than designated percent.", "Weapon system health is less than or equal to designated percent.");
					case EGenericPriorityOverrides.TARGET_SHIP_IS_UNMANNED:
						return PLAIPriorityOverride.InvString(instance, "Targeted ship is an unmanned vessel.", "Targeted ship is a manned vessel.");
					case EGenericPriorityOverrides.IS_INFECTED_TARGET:
						return PLAIPriorityOverride.InvString(instance, "Targeted ship is an Infected creature.", "Targeted ship is not an Infected creature.");
					case EGenericPriorityOverrides.TARGET_SHIP_WITHIN_SENSORS_RANGE:
						return PLAIPriorityOverride.InvString(instance, "Targeted ship is within designated number of kilometers.", "Targeted ship is not within designated number of kilometers.");
					case EGenericPriorityOverrides.HOSTILES_VISIBLE:
						return PLAIPriorityOverride.InvString(instance, "A hostile target is in sight of AI crewman.", "A hostile target is not in sight of AI crewman.");
					case EGenericPriorityOverrides.ON_PLANET_SURFACE:
						return PLAIPriorityOverride.InvString(instance, "AI crewman is on the surface of a planet.", "AI crewman is not on the surface of a planet.");
					case EGenericPriorityOverrides.TOOK_MOSTLY_ENERGY_DAMAGE:
						// The ten-second window is written into both sentences rather than taken
						// from Data.
						return PLAIPriorityOverride.InvString(instance, "Ship has taken mostly energy damage within the last 10 seconds", "Ship has taken mostly physical damage within the last 10 seconds");
					case EGenericPriorityOverrides.FIRE_PROX_UNDER_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Distance from the nearest fire is less than designated number of meters.", "Distance from the nearest fire is greater than or equal to designated number of meters.");
					case EGenericPriorityOverrides.REPAIRABLE_SENSE_HEALTH_UNDER_VALUE:
						return PLAIPriorityOverride.InvString(instance, "Nearby ship system’s health is less than designated percent.", "Nearby ship system’s health is greater than or equal to designated percent.");
					case EGenericPriorityOverrides.AMMO_TOTAL_UNDER_PERCENT:
						return PLAIPriorityOverride.InvString(instance, "Overall ammo supply is less than designated percent.", "Overall ammo supply is greater than or equal to designated percent.");
					case EGenericPriorityOverrides.AMMO_NEARBY:
						return PLAIPriorityOverride.InvString(instance, "Ammo is available nearby.", "Ammo is NOT available nearby.");
					case EGenericPriorityOverrides.CRITICALLY_DAMAGED:
						return PLAIPriorityOverride.InvString(instance, "Current ship is in critical condition", "Current ship is NOT in critical condition");
					case EGenericPriorityOverrides.LINED_UP_TO_TARGET_SECTOR:
						return PLAIPriorityOverride.InvString(instance, "Current ship is lined up to target sector", "Current ship is NOT lined up to target sector");
					case EGenericPriorityOverrides.POTENTIAL_BISCUIT_CUSTOMERS_IN_SECTOR:
						return PLAIPriorityOverride.InvString(instance, "Potential biscuit customers are in the sector", "Potential biscuit customers are NOT in the sector");
					case EGenericPriorityOverrides.CAN_SELL_BISCUITS:
						return PLAIPriorityOverride.InvString(instance, "Can Sell Biscuits", "Can NOT Sell Biscuits");
					case EGenericPriorityOverrides.CLOAKING_DEVICE_EXISTS:
						return PLAIPriorityOverride.InvString(instance, "Current ship does have cloaking system", "Current ship does NOT have cloaking system");
					case EGenericPriorityOverrides.CURRENTLY_CHARGING_CLOAKS:
						return PLAIPriorityOverride.InvString(instance, "Current ship is priming the cloaking system", "Current ship is NOT priming the cloaking system");
					case EGenericPriorityOverrides.HAS_ACTIVATED_CLOAKS:
						return PLAIPriorityOverride.InvString(instance, "Current ship is cloaked", "Current ship is NOT cloaked");
					case EGenericPriorityOverrides.CREWMATE_NEARBY_THAT_CAN_BENEFIT_FROM_REPAIRGUN:
						return PLAIPriorityOverride.InvString(instance, "Repairable crewmate is nearby", "Repairable crewmate is NOT nearby");
					case EGenericPriorityOverrides.REPAIR_GUN_EQUIPPED:
						return PLAIPriorityOverride.InvString(instance, "Repair gun is equipped", "Repair gun is NOT equipped");
					case EGenericPriorityOverrides.DEAD_CREWMATE_NEARBY_THAT_CAN_BE_REVIVED:
						return PLAIPriorityOverride.InvString(instance, "Nearby crewmate can be revived", "Nearby crewmate can NOT be revived");
					}
				}
			}
			else if (OverrideSubID <= 7)
			{
				// Sub IDs up to 7 show the order text alone. When the instance is inverted,
				// InvString inserts NOT before it, giving Current Captain Order is NOT followed by
				// the order text. PLInGameUI.Instance is dereferenced here, so it must exist at
				// call time.
				return string.Format("Current Captain Order is {0}{1}", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "), PLInGameUI.Instance.GetTextOfCaptainOrderID(OverrideSubID));
			}
			else
			{
				// Sub IDs above 7 add a suffix counting from 1: sub ID 8 gives (C1) and sub ID 10
				// gives (C3). The order text itself is still looked up with the full sub ID.
				return string.Format("Current Captain Order is {0}{1}", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "), PLInGameUI.Instance.GetTextOfCaptainOrderID(OverrideSubID) + " (C" + (OverrideSubID - 7).ToString() + ")");
			}
		}
		else
		{
			// Alert-level overrides switch on the sub ID as EAlertLevelOverrides; any other value
			// reaches the final string.Empty.
			EAlertLevelOverrides ealertLevelOverrides = (EAlertLevelOverrides)OverrideSubID;
			switch (ealertLevelOverrides)
			{
			case EAlertLevelOverrides.RED:
				return string.Format("Playership is {0}in Red Alert", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case EAlertLevelOverrides.YELLOW:
				return string.Format("Playership is {0}in Yellow Alert", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case EAlertLevelOverrides.GREEN:
				return string.Format("Playership is {0}in Green Alert", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			}
		}
		// Reached by every type or sub ID that has no case above.
		return string.Empty;
	}

	/// <summary>
	/// Returns a short label for a condition and backs the instance GetName. Threshold conditions
	/// print Data when an instance is given and X otherwise, and InvString swaps the comparison
	/// operator or the negation word. Example for sub ID 0 with Data 30: Hull &lt; 30%, or Hull
	/// &gt;= 30% when inverted. Unknown types or sub IDs return string.Empty.
	/// </summary>
	public static string GetName(EPriorityOverrideType OverrideType, int OverrideSubID, PLAIPriorityOverride instance = null)
	{
		switch (OverrideType)
		{
		case EPriorityOverrideType.E_ALERT_LEVEL:
			{
				EAlertLevelOverrides ealertLevelOverrides = (EAlertLevelOverrides)OverrideSubID;
				switch (ealertLevelOverrides)
				{
				case EAlertLevelOverrides.RED:
					return string.Format("{0}Red Alert", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
				case EAlertLevelOverrides.YELLOW:
					return string.Format("{0}Yellow Alert", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
				case EAlertLevelOverrides.GREEN:
					return string.Format("{0}Green Alert", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
				}
				// An alert sub ID outside the three cases breaks out of the outer switch and
				// returns string.Empty.
				break;
			}
		case EPriorityOverrideType.E_CAPTAINS_ORDER:
			if (OverrideSubID <= 7)
			{
				// Follows the same rules as the tooltip: a NOT prefix when inverted, and the raw
				// order text for sub IDs up to 7.
				return PLAIPriorityOverride.InvString(instance, string.Empty, "NOT ") + PLInGameUI.Instance.GetTextOfCaptainOrderID(OverrideSubID);
			}
			else
			{
				// Above 7 the suffix is (C n) with n equal to the sub ID minus 7, so sub ID 9 ends
				// in (C2).
				return PLAIPriorityOverride.InvString(instance, string.Empty, "NOT ") + PLInGameUI.Instance.GetTextOfCaptainOrderID(OverrideSubID) + " (C" + (OverrideSubID - 7).ToString() + ")";
			}
		case EPriorityOverrideType.E_CUSTOM:
			switch (OverrideSubID)
			{
			case 0:
				// The format slots are swapped: {1} is the comparison and {0} the value, so the
				// label reads Hull < 30% for Data 30 and Hull < X% without an instance.
				return string.Format("Hull {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, "<", ">="));
			case 1:
				return string.Format("Shields {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, "<", ">="));
			case 2:
				// For over-threshold conditions, the non-inverted operator is >, matching the
				// greater-than test that IsActive runs for this sub ID.
				return string.Format("Reactor Temp {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 3:
				return string.Format("Reactor Usage {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 4:
				return string.Format("Oxygen Refill Rate {1} {0}", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, "<", ">="));
			case 5:
				return string.Format("Warp Drive Is{0} Charging", PLAIPriorityOverride.InvString(instance, string.Empty, " NOT"));
			case 6:
				// Without an instance, this reads No Target Ship; inverted, it reads HAS Target
				// Ship.
				return string.Format("{0} Target Ship", PLAIPriorityOverride.InvString(instance, "No", "HAS"));
			case 7:
				return string.Format("{1}Hull Damage (Last {0} Seconds)", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, string.Empty, "NO "));
			case 8:
				return string.Format("{1}Shield Damage (Last {0} Seconds)", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, string.Empty, "NO "));
			case 9:
				return string.Format("Targeted Ship Hull {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, "<", ">="));
			case 10:
				return string.Format("Warp Drive Is{0} Ready", PLAIPriorityOverride.InvString(instance, string.Empty, " NOT"));
			case 11:
				return string.Format("{1}New Captain's Order (Last {0} Seconds)", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, string.Empty, "NO "));
			case 12:
				// Uses words instead of a prefix: Took Personal Damage, or NO Personal Damage when
				// inverted.
				return string.Format("{1} Personal Damage (Last {0} Seconds)", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, "Took", "NO"));
			case 13:
				return string.Format("Personal Health {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 14:
				return string.Format("Time Alive {1} {0} Seconds", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 15:
				return string.Format("Targeted Ship Shields {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, "<", ">="));
			case 16:
				return string.Format("Coolant {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, "<", ">="));
			case 17:
				return string.Format("Startup Switch 1 is {0}", PLAIPriorityOverride.InvString(instance, "ON", "OFF"));
			case 18:
				return string.Format("Startup Switch 2 is {0}", PLAIPriorityOverride.InvString(instance, "ON", "OFF"));
			case 19:
				return string.Format("Startup Switch 3 is {0}", PLAIPriorityOverride.InvString(instance, "ON", "OFF"));
			case 20:
				return string.Format("{0}On Hostile Ship", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 21:
				return string.Format("Captain {0}In Different Area", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 22:
				// Reads Someone Else is Piloting, or No One Else is Piloting when inverted.
				return string.Format("{0} Else is Piloting", PLAIPriorityOverride.InvString(instance, "Someone", "No One"));
			case 23:
				return string.Format("Fires On Current Ship {1} {0}", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 24:
				return string.Format("Sys. Repair Importance {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 25:
				return string.Format("Num Invaders Onboard {1} {0}", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 26:
				return string.Format("Ship To Board {0}", PLAIPriorityOverride.InvString(instance, "Does Exist", "Does NOT Exist"));
			case 27:
				return string.Format("Number Of Hostile Ships {1} {0}", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 28:
				return string.Format("Number Of Neutral Ships {1} {0}", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 29:
				return string.Format("EM Sweep Returned{0} Results", PLAIPriorityOverride.InvString(instance, string.Empty, " NO"));
			case 30:
				return string.Format("Black Hole{0} In Sector", PLAIPriorityOverride.InvString(instance, string.Empty, " NOT"));
			case 31:
				return string.Format("Dangerous Star{0} In Sector", PLAIPriorityOverride.InvString(instance, string.Empty, " NOT"));
			case 32:
				return string.Format("Number Of Viruses On Ship {1} {0}", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 33:
				return string.Format("Number Of Scrap in Sector {1} {0}", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 34:
				return string.Format("Number Of Mines in Sector {1} {0}", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 35:
				return string.Format("Nuke Is{0} Armed", PLAIPriorityOverride.InvString(instance, string.Empty, " NOT"));
			case 36:
				return string.Format("Missiles Installed {1} {0}", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 37:
				return string.Format("Number Of Empty Cargo Slots {1} {0}", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 38:
				return string.Format("Repair Depot Is{0} Nearby", PLAIPriorityOverride.InvString(instance, string.Empty, " NOT"));
			case 39:
				return string.Format("{0}Active Waypoint", PLAIPriorityOverride.InvString(instance, string.Empty, "NO "));
			case 40:
				return string.Format("Targeted Ship Engineering {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 41:
				return string.Format("Targeted Ship Science {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 42:
				return string.Format("Targeted Ship Life Support {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 43:
				return string.Format("Targeted Ship Weapons Sys {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 44:
				return string.Format("Engineering {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 45:
				return string.Format("Science {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 46:
				return string.Format("Life Support {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 47:
				return string.Format("Weapons Sys {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 48:
				return string.Format("Targeted Ship Is {0}Drone", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 49:
				return string.Format("Targeted Ship Is {0}Infected", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 50:
				// Data is printed as km here, while IsActive multiplies it by 200 before comparing
				// it with a world distance.
				return string.Format("Targeted Ship Is {1}Within {0} km", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 51:
				return string.Format("{0}Hostile Target In Sight", PLAIPriorityOverride.InvString(instance, string.Empty, "NO "));
			case 52:
				return string.Format("{0}On Planet Surface", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 53:
				// Has no Data slot; the comparison is between two damage averages.
				return string.Format("Energy Dmg Taken {0} Physical (Last 10 Sec)", PLAIPriorityOverride.InvString(instance, ">", "<="));
			case 54:
				return string.Format("Nearest Fire Dist {1} {0}m", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, "<", ">="));
			case 55:
				return string.Format("Nearby Ship System Health {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, "<", ">="));
			case 56:
				// Prints Data as a percent; IsActive compares the average ammo supply with Data *
				// 0.01.
				return string.Format("Ammo Left {1} {0}%", (instance != null) ? instance.Data.ToString() : "X", PLAIPriorityOverride.InvString(instance, "<", ">="));
			case 57:
				return string.Format("Ammo Is {0}Nearby", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 58:
				return string.Format("Current Ship Is {0}Critical", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 59:
				return string.Format("Ship Is {0}Lined Up", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 60:
				return string.Format("Potential Customers {0}In Sector", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 61:
				return string.Format("Can {0}Sell Biscuits", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 62:
				return string.Format("Current ship does {0}have a cloaking system", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 63:
				return string.Format("Current ship is {0}priming the cloaking system", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 64:
				return string.Format("Current ship is {0}cloaked", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 65:
				return string.Format("Repairable crewmate is {0}nearby", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 66:
				return string.Format("Repair gun is {0}equipped", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			case 67:
				return string.Format("Nearby crewmate can {0}be revived", PLAIPriorityOverride.InvString(instance, string.Empty, "NOT "));
			}
			break;
		}
		// Also reached when an alert-level or custom sub ID has no case.
		return string.Empty;
	}

	/// <summary>
	/// Checks the condition for one player. flag holds whether the condition is met, and flag2
	/// whether the inputs it needs (player, ship, pawn, target and so on) were found. Inverted
	/// flips only flag, and the result needs both, so a missing input always yields false, even for
	/// an inverted override. Unknown types or sub IDs leave both false.
	/// </summary>
	public bool IsActive(PLPlayer playerContext)
	{
		// Whether the condition itself holds, before inversion.
		bool flag = false;
		// Whether the inputs this sub ID reads exist; never flipped by Inverted.
		bool flag2 = false;
		// Set by the scan below; only sub ID 21 reads it.
		PLPlayer plplayer = null;
		if (playerContext != null)
		{
			// Picks a player with class ID 0 on the context player's team. If several match, the
			// last one in AllPlayers wins. PLServer.Instance is dereferenced here whenever
			// playerContext is non-null.
			foreach (PLPlayer plplayer2 in PLServer.Instance.AllPlayers)
			{
				if (plplayer2 != null)
				{
					if (plplayer2.GetClassID() == 0)
					{
						if (plplayer2.TeamID == playerContext.TeamID)
						{
							plplayer = plplayer2;
						}
					}
				}
			}
		}
		switch (this.OverrideType)
		{
		case EPriorityOverrideType.E_ALERT_LEVEL:
			switch (this.OverrideSubID)
			{
			// Sub ID 0 tests AlertLevel 2, sub ID 1 tests 1, and sub ID 2 tests 0, so the mapping
			// runs in the reverse order of the sub ID.
			case 0:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				flag = (flag2 && playerContext.StartingShip.AlertLevel == 2);
				break;
			case 1:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				flag = (flag2 && playerContext.StartingShip.AlertLevel == 1);
				break;
			case 2:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				flag = (flag2 && playerContext.StartingShip.AlertLevel == 0);
				break;
			}
			break;
		case EPriorityOverrideType.E_CAPTAINS_ORDER:
			// The sub ID is compared directly with the server's current order ID, so sub IDs above
			// 7 are tested the same way. The team 0 check sits in flag, not flag2, so an inverted
			// override reports active for a player who is not on team 0.
			flag2 = (PLServer.Instance != null && playerContext != null);
			flag = (flag2 && PLServer.Instance.CaptainsOrdersID == this.OverrideSubID && playerContext.TeamID == 0);
			break;
		case EPriorityOverrideType.E_CUSTOM:
		{
			switch (this.OverrideSubID)
			{
			case 0:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				// Data is a percent of the maximum. With HullMax 1000 and Data 30, the threshold
				// is 300, so 299 hull is active and 300 is not.
				flag = (flag2 && playerContext.StartingShip.MyStats.HullCurrent < playerContext.StartingShip.MyStats.HullMax * (this.Data / 100f));
				break;
			case 1:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				flag = (flag2 && playerContext.StartingShip.MyStats.ShieldsCurrent < playerContext.StartingShip.MyStats.ShieldsMax * (this.Data / 100f));
				break;
			case 2:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				flag = (flag2 && playerContext.StartingShip.MyStats.ReactorTempCurrent > playerContext.StartingShip.MyStats.ReactorTempMax * (this.Data / 100f));
				break;
			case 3:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				// ReactorTotalUsagePercent is compared with a 0 to 1 ratio, so Data 80 means usage
				// above 0.8.
				flag = (flag2 && playerContext.StartingShip.MyStats.ReactorTotalUsagePercent > this.Data / 100f);
				break;
			case 4:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				// Data is a raw rate here, not a percent. A ship with no life support system
				// counts as active.
				flag = (flag2 && (playerContext.StartingShip.LifeSupportSystem == null || playerContext.StartingShip.LifeSupportSystem.OxygenLevelDeltaSmooth < this.Data));
				break;
			case 5:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				flag = (flag2 && playerContext.StartingShip.WarpChargeStage == EWarpChargeStage.E_WCS_PREPPING);
				break;
			case 6:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				flag = (flag2 && playerContext.StartingShip.TargetShip == null);
				break;
			case 7:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				// Time.time minus the last damage time gives the seconds since that damage. With
				// Data 5, damage 3 seconds ago is active and 6 seconds ago is not.
				flag = (flag2 && Time.time - playerContext.StartingShip.LastHullDamageRecievedTime < this.Data);
				break;
			case 8:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				flag = (flag2 && Time.time - playerContext.StartingShip.LastShldDamageRecievedTime < this.Data);
				break;
			case 9:
				// The target ship is part of flag2, so with no target this sub ID is inactive
				// whether or not it is inverted.
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.TargetShip != null);
				flag = (flag2 && (float)playerContext.StartingShip.TargetShip.MyStats.HullCurrent < (float)playerContext.StartingShip.TargetShip.MyStats.HullMax * (this.Data / 100f));
				break;
			case 10:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				flag = (flag2 && playerContext.StartingShip.WarpChargeStage == EWarpChargeStage.E_WCS_READY);
				break;
			case 11:
				// Limited to team 0 through flag2. An order set within Data seconds by either the
				// network time or the local time counts.
				flag2 = (playerContext != null && playerContext.TeamID == 0);
				flag = (flag2 && (Time.time - PLServer.Instance.LastCaptainOrderNetworkSetTime < this.Data || Time.time - PLServer.Instance.LastCaptainOrderLocalSetTime < this.Data));
				break;
			case 12:
				flag2 = (playerContext != null && playerContext.GetPawn() != null);
				// Repeats the flag2 checks inline rather than reading flag2; the outcome is the
				// same.
				flag = (playerContext != null && playerContext.GetPawn() != null && Time.time - playerContext.GetPawn().LastCombatDamageTakenTime < this.Data);
				break;
			case 13:
				flag2 = (playerContext != null && playerContext.GetPawn() != null);
				flag = (playerContext != null && playerContext.GetPawn() != null && playerContext.GetPawn().Health > playerContext.GetPawn().MaxHealth * (this.Data / 100f));
				break;
			case 14:
				flag2 = (playerContext != null && playerContext.GetPawn() != null);
				// Compares the pawn's Lifetime with Data taken as seconds.
				flag = (flag2 && playerContext.GetPawn().Lifetime > this.Data);
				break;
			case 15:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.TargetShip != null);
				flag = (flag2 && playerContext.StartingShip.TargetShip.MyStats.ShieldsCurrent < playerContext.StartingShip.TargetShip.MyStats.ShieldsMax * (this.Data / 100f));
				break;
			case 16:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				// ReactorCoolantLevelPercent is compared with Data / 100, so it is treated as a 0
				// to 1 ratio.
				flag = (flag2 && playerContext.StartingShip.ReactorCoolantLevelPercent < this.Data / 100f);
				break;
			case 17:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.StartupSwitchBoard != null);
				// Switch indices 0, 1 and 2 back sub IDs 17, 18 and 19 respectively.
				flag = (flag2 && playerContext.StartingShip.StartupSwitchBoard.GetLateStatus(0));
				break;
			case 18:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.StartupSwitchBoard != null);
				flag = (flag2 && playerContext.StartingShip.StartupSwitchBoard.GetLateStatus(1));
				break;
			case 19:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.StartupSwitchBoard != null);
				flag = (flag2 && playerContext.StartingShip.StartupSwitchBoard.GetLateStatus(2));
				break;
			case 20:
				// Uses the ship at the player's current location, not StartingShip. It is active
				// when that ship's team differs from the player's own team.
				flag2 = (playerContext != null && playerContext.MyCurrentTLI != null && playerContext.MyCurrentTLI.MyShipInfo != null);
				flag = (flag2 && playerContext.MyCurrentTLI.MyShipInfo.TeamID != playerContext.TeamID);
				break;
			case 21:
				flag2 = (plplayer != null && playerContext != null);
				// Compares the location reference of the class-0 teammate found at the top with
				// the context player's; with no such teammate, flag2 is false.
				flag = (flag2 && plplayer.MyCurrentTLI != playerContext.MyCurrentTLI);
				break;
			case 22:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				// Active when the ship reports a controller ID that is neither -1 nor this
				// player's own ID.
				flag = (flag2 && playerContext.StartingShip.GetCurrentShipControllerPlayerID() != -1 && playerContext.StartingShip.GetCurrentShipControllerPlayerID() != playerContext.GetPlayerID());
				break;
			case 23:
				// Counts fires on the ship at the player's current location. On both missing
				// paths, flag keeps its initial false.
				if (playerContext != null && playerContext.MyCurrentTLI != null)
				{
					PLShipInfo myShipInfo = playerContext.MyCurrentTLI.MyShipInfo;
					if (myShipInfo != null)
					{
						flag2 = true;
						flag = (myShipInfo.AllFires.Count > this.Data);
					}
					else
					{
						flag2 = false;
					}
				}
				else
				{
					flag2 = false;
				}
				break;
			case 24:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				// The importance value is cast to float and compared with Data / 100.
				flag = (flag2 && (float)playerContext.GetRepairSystemImportance() > this.Data / 100f);
				break;
			case 25:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				// InvadersOnboard is compared as a float against Data cast to float.
				flag = (flag2 && playerContext.StartingShip.InvadersOnboard > (float)this.Data);
				break;
			case 26:
				flag2 = (playerContext != null);
				// Data is not read; any ship returned by GetShipToBoard makes this active.
				flag = (flag2 && playerContext.GetShipToBoard() != null);
				break;
			case 27:
			{
				// Counts ships that the player's StartingShip has detected, excluding that ship
				// itself, which should be hostile to it. With Data 2, three such ships make this
				// active.
				int num = 0;
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				if (flag2)
				{
					using (Dictionary<int, PLShipInfoBase>.ValueCollection.Enumerator enumerator2 = PLEncounterManager.Instance.AllShips.Values.GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							PLShipInfoBase plshipInfoBase = enumerator2.Current;
							if (plshipInfoBase != null && plshipInfoBase.MySensorObjectShip != null && plshipInfoBase.MySensorObjectShip.IsDetectedBy(playerContext.StartingShip) && plshipInfoBase != playerContext.StartingShip && plshipInfoBase.ShouldBeHostileToShip(playerContext.StartingShip, true, false, true))
							{
								num++;
							}
						}
					}
				}
				// Evaluated even when flag2 is false; num is then 0, and the final && with flag2
				// still returns false.
				flag = (num > this.Data);
				break;
			}
			case 28:
			{
				// Mirrors sub ID 27 with the hostility test negated. Here flag2 is set to true
				// regardless of the checks, so a missing player just leaves the count at 0.
				int num2 = 0;
				if (playerContext != null)
				{
					using (Dictionary<int, PLShipInfoBase>.ValueCollection.Enumerator enumerator2 = PLEncounterManager.Instance.AllShips.Values.GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							PLShipInfoBase plshipInfoBase = enumerator2.Current;
							if (plshipInfoBase != null && plshipInfoBase.MySensorObjectShip != null && plshipInfoBase.MySensorObjectShip.IsDetectedBy(playerContext.StartingShip) && plshipInfoBase != playerContext.StartingShip && !plshipInfoBase.ShouldBeHostileToShip(playerContext.StartingShip, true, false, true))
							{
								num2++;
							}
						}
					}
				}
				flag2 = true;
				flag = (num2 > this.Data);
				break;
			}
			case 29:
				// Always false but always evaluable, so the plain override is never active and the
				// inverted one is always active.
				flag2 = true;
				flag = false;
				break;
			case 30:
				// Reads the server's current sector, independent of playerContext.
				flag2 = (PLServer.GetCurrentSector() != null);
				flag = (flag2 && PLServer.GetCurrentSector().VisualIndication == ESectorVisualIndication.BLACKHOLE);
				break;
			case 31:
				flag2 = (PLServer.GetCurrentSector() != null);
				flag = (flag2 && PLServer.GetCurrentSector().VisualIndication == ESectorVisualIndication.TOO_CLOSE_TO_STAR);
				break;
			case 32:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				// Counts virus components in the ship's stats against Data; the false argument is
				// passed through unchanged.
				flag = (flag2 && playerContext.StartingShip.MyStats.GetComponentsOfType(ESlotType.E_COMP_VIRUS, false).Count > this.Data);
				break;
			case 33:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.MyShipControl != null);
				// Counts the flight AI's cached space scrap list against Data.
				flag = (flag2 && playerContext.StartingShip.MyFlightAI.cachedSpaceScrapList.Count > this.Data);
				break;
			case 34:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.MyShipControl != null);
				// Counts proximity mines known to the ship control against Data.
				flag = (flag2 && playerContext.StartingShip.MyShipControl.ProximityMines.Count > this.Data);
				break;
			case 35:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				// Active only when NuclearLaunchStage equals 2; every other stage reads as not
				// armed.
				flag = (flag2 && playerContext.StartingShip.NuclearLaunchStage == 2);
				break;
			case 36:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.SelectedMissileLauncher != null);
				// Uses the selected launcher's SubTypeData as the installed missile count.
				flag = (flag2 && playerContext.StartingShip.SelectedMissileLauncher.SubTypeData > this.Data);
				break;
			case 37:
				if (playerContext != null && playerContext.StartingShip != null && playerContext.TeamID == 0)
				{
					// Free slots are MaxItems minus Count. With 10 slots and 7 items, 3 are free,
					// which is active for any Data of 2 or less. Only team 0 players are
					// evaluated.
					PLSlot slot = playerContext.StartingShip.MyStats.GetSlot(ESlotType.E_COMP_CARGO);
					int num3 = slot.MaxItems - slot.Count;
					flag = (num3 > this.Data);
					flag2 = true;
				}
				else
				{
					flag2 = false;
					flag = false;
				}
				break;
			case 38:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.MyShipControl != null);
				// Data is ignored; any entry in the cached repair depot list makes this active.
				flag = (flag2 && playerContext.StartingShip.MyFlightAI.cachedRepairDepotList.Count > 0);
				break;
			case 39:
				flag2 = (PLServer.Instance != null && playerContext != null && playerContext.TeamID == 0);
				// Any entry in the server's course goal list counts as an active waypoint. Limited
				// to team 0.
				flag = (flag2 && PLServer.Instance.m_ShipCourseGoals.Count > 0);
				break;
			case 40:
				// GetSystemFromID(0) must exist on the target. Its health ratio is compared with
				// Data / 100, so Data 50 means above 0.5. Sub IDs 40 to 43 use system IDs 0, 3, 2
				// and 1, the order that GetName labels Engineering, Science, Life Support and
				// Weapons.
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.TargetShip != null && playerContext.StartingShip.TargetShip.GetSystemFromID(0) != null);
				flag = (flag2 && playerContext.StartingShip.TargetShip.GetSystemFromID(0).GetHealthRatio() > this.Data / 100f);
				break;
			case 41:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.TargetShip != null && playerContext.StartingShip.TargetShip.GetSystemFromID(3) != null);
				flag = (flag2 && playerContext.StartingShip.TargetShip.GetSystemFromID(3).GetHealthRatio() > this.Data / 100f);
				break;
			case 42:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.TargetShip != null && playerContext.StartingShip.TargetShip.GetSystemFromID(2) != null);
				flag = (flag2 && playerContext.StartingShip.TargetShip.GetSystemFromID(2).GetHealthRatio() > this.Data / 100f);
				break;
			case 43:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.TargetShip != null && playerContext.StartingShip.TargetShip.GetSystemFromID(1) != null);
				flag = (flag2 && playerContext.StartingShip.TargetShip.GetSystemFromID(1).GetHealthRatio() > this.Data / 100f);
				break;
			case 44:
				// Sub IDs 44 to 47 run the same ratio test on the player's own StartingShip, again
				// with system IDs 0, 3, 2 and 1.
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.GetSystemFromID(0) != null);
				flag = (flag2 && playerContext.StartingShip.GetSystemFromID(0).GetHealthRatio() > this.Data / 100f);
				break;
			case 45:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.GetSystemFromID(3) != null);
				flag = (flag2 && playerContext.StartingShip.GetSystemFromID(3).GetHealthRatio() > this.Data / 100f);
				break;
			case 46:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.GetSystemFromID(2) != null);
				flag = (flag2 && playerContext.StartingShip.GetSystemFromID(2).GetHealthRatio() > this.Data / 100f);
				break;
			case 47:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.GetSystemFromID(1) != null);
				flag = (flag2 && playerContext.StartingShip.GetSystemFromID(1).GetHealthRatio() > this.Data / 100f);
				break;
			case 48:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.TargetShip != null);
				// Needs a target in flag2; then the target's IsDrone decides.
				flag = (flag2 && playerContext.StartingShip.TargetShip.IsDrone);
				break;
			case 49:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.TargetShip != null);
				flag = (flag2 && playerContext.StartingShip.TargetShip.IsInfected);
				break;
			case 50:
				flag2 = (playerContext != null && playerContext.StartingShip != null && playerContext.StartingShip.TargetShip != null);
				// Data / 0.001 / 5 equals Data * 200. So Data 3 means a world distance below 600
				// between the ship's exterior and the target's sensor position.
				flag = (flag2 && Vector3.Distance(playerContext.StartingShip.Exterior.transform.position, playerContext.StartingShip.TargetShip.GetCurrentSensorPosition()) < this.Data / 0.001f / 5f);
				break;
			case 51:
			{
				// Requires MyBot; a player whose MyBot is null is never active here.
				flag2 = (playerContext != null && playerContext.MyBot != null);
				if (flag2)
				{
					PLCombatTarget plcombatTarget = null;
					// Both the out target and the returned transform must be non-null for a
					// hostile to count as in sight.
					Transform nearestEnemyTargetTransform = playerContext.MyBot.GetNearestEnemyTargetTransform(ref plcombatTarget);
					flag = (plcombatTarget != null && nearestEnemyTargetTransform != null);
				}
				else
				{
					flag = false;
				}
				break;
			}
			case 52:
				flag2 = (playerContext != null);
				flag = (flag2 && playerContext.OnPlanet);
				break;
			case 53:
				flag2 = (playerContext != null && playerContext.StartingShip != null);
				// Compares the ten-second averages of energy damage and physical damage; Data is
				// not read.
				flag = (flag2 && playerContext.StartingShip.AvgEnergyDamageTakenInLast10Seconds > (double)playerContext.StartingShip.AvgPhysicalDamageTakenInLast10Seconds);
				break;
			case 54:
				flag2 = (playerContext != null && playerContext.GetPawn() != null && playerContext.GetPawn().CurrentShip != null);
				if (flag2)
				{
					// Starts at float.MaxValue, so the first non-null fire always becomes the
					// nearest.
					float num4 = float.MaxValue;
					PLFire plfire = null;
					foreach (PLFire plfire2 in playerContext.GetPawn().CurrentShip.AllFires.Values)
					{
						if (plfire2 != null)
						{
							// Works with squared distances to avoid a square root; the threshold
							// below is squared to match.
							float num5 = Vector3.SqrMagnitude(plfire2.transform.position - playerContext.GetPawn().transform.position);
							if (num5 < num4)
							{
								num4 = num5;
								plfire = plfire2;
							}
						}
					}
					if (plfire != null)
					{
						// Data 4 gives 16, so a fire 3 units away (9) is active. With no fires,
						// flag stays false, and an inverted override is active because flag2 is
						// true.
						flag = (num4 < this.Data * this.Data);
					}
				}
				break;
			case 55:
				flag2 = (playerContext != null && playerContext.GetPawn() != null && playerContext.GetPawn().CurrentShip != null);
				if (flag2)
				{
					// Starting the search at 25 means only systems within a squared distance of
					// 25, that is 5 units, are considered.
					float num6 = 25f;
					PLSystemInstance plsystemInstance = null;
					foreach (PLSystemInstance plsystemInstance2 in playerContext.GetPawn().CurrentShip.RepairableSystemInstances)
					{
						if (plsystemInstance2 != null && plsystemInstance2.MySystem != null)
						{
							float num7 = Vector3.SqrMagnitude(plsystemInstance2.transform.position - playerContext.GetPawn().transform.position);
							if (num7 < num6)
							{
								num6 = num7;
								plsystemInstance = plsystemInstance2;
							}
						}
					}
					if (plsystemInstance != null)
					{
						// Tests whether the nearest system's health ratio is below Data * 0.01.
						// With no system in range, flag stays false.
						flag = (plsystemInstance.MySystem.GetHealthRatio() < this.Data * 0.01f);
					}
				}
				break;
			case 56:
				flag2 = (playerContext != null);
				if (flag2)
				{
					// The average ammo supply must be below Data * 0.01, so Data 20 means under
					// 0.2.
					flag = (playerContext.GetAverageAmmoSupply() < this.Data * 0.01f);
				}
				break;
			case 57:
				flag2 = (playerContext != null && playerContext.MyBot != null);
				if (flag2)
				{
					// Active when the bot finds any nearby ammo source that still has supply; Data
					// is not read.
					flag = (playerContext.MyBot.GetNearestAmmoWithSupply() != null);
				}
				break;
			case 58:
				flag2 = (playerContext != null && playerContext.MyCurrentTLI != null && playerContext.MyCurrentTLI.MyShipInfo != null);
				if (flag2)
				{
					// The default threshold is a quarter of the maximum; players with FactionID 1
					// who are not on team 0 use half.
					float num8 = 0.25f;
					if (playerContext.FactionID == 1 && playerContext.TeamID != 0)
					{
						num8 = 0.5f;
					}
					bool flag3 = playerContext.MyCurrentTLI.MyShipInfo.MyStats.HullCurrent < playerContext.MyCurrentTLI.MyShipInfo.MyStats.HullMax * num8;
					bool flag4 = playerContext.MyCurrentTLI.MyShipInfo.MyStats.ShieldsCurrent < playerContext.MyCurrentTLI.MyShipInfo.MyStats.ShieldsMax * num8;
					bool flag5 = Time.time - playerContext.MyCurrentTLI.MyShipInfo.LastDamageRecievedTime < 12f;
					// All three must hold: hull and shields below the threshold, and damage
					// received within the last 12 seconds. With HullMax 1000 at 0.25, hull 249
					// qualifies.
					flag = (flag3 && flag4 && flag5);
				}
				break;
			case 59:
				// Requires the ship at the current location to be the player ship and the player
				// to be on team 0.
				flag2 = (playerContext != null && playerContext.MyCurrentTLI != null && playerContext.MyCurrentTLI.MyShipInfo != null && playerContext.MyCurrentTLI.MyShipInfo.GetIsPlayerShip() && playerContext.TeamID == 0);
				if (flag2)
				{
					PLSectorInfo y = null;
					// The path's first sector is skipped when it is the current hub, and the
					// second is taken if present; otherwise y stays null.
					if (PLStarmap.Instance != null && PLStarmap.Instance.CurrentShipPath != null && PLStarmap.Instance.CurrentShipPath.Count > 0)
					{
						if (PLStarmap.Instance.CurrentShipPath[0].ID != PLServer.Instance.GetCurrentHubID())
						{
							y = PLStarmap.Instance.CurrentShipPath[0];
						}
						else if (PLStarmap.Instance.CurrentShipPath.Count > 1)
						{
							y = PLStarmap.Instance.CurrentShipPath[1];
						}
					}
					PLSectorInfo plsectorInfo = null;
					// Looks up the warp target only for non-negative IDs that are present in the
					// galaxy's sector map.
					if (playerContext.MyCurrentTLI.MyShipInfo.WarpTargetID >= 0 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(playerContext.MyCurrentTLI.MyShipInfo.WarpTargetID))
					{
						plsectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[playerContext.MyCurrentTLI.MyShipInfo.WarpTargetID];
					}
					// Active when the warp target is the same sector object as the next path step
					// and the ship has been lined up on it for more than 5 seconds. A null y never
					// matches, because plsectorInfo must be non-null.
					flag = (plsectorInfo != null && plsectorInfo == y && playerContext.MyCurrentTLI.MyShipInfo.TimeLinedUpToSingleWarpTarget > 5f);
				}
				break;
			case 60:
				// flag2 is always true here, so an inverted override is active whenever the checks
				// below fail.
				flag2 = true;
				// Requires a bot on team 0, a current sector with fewer than 300 biscuits sold,
				// and a sector that is not a general store.
				if (playerContext != null && playerContext.MyBot != null && playerContext.TeamID == 0 && PLServer.GetCurrentSector() != null && PLServer.GetCurrentSector().BiscuitsSoldCounter < 300 && PLServer.GetCurrentSector().VisualIndication != ESectorVisualIndication.GENERAL_STORE)
				{
					foreach (PLDialogueActorInstance pldialogueActorInstance in PLDialogueActorInstance.AllDialogueActorInstances)
					{
						// Stops at the first actor that buys biscuits, is not ship dialogue, and
						// has not yet sold to this bot.
						if (pldialogueActorInstance != null && pldialogueActorInstance.WillBuyBiscuits && !pldialogueActorInstance.ShipDialogue && !pldialogueActorInstance.SellHistoryToBots.Contains(playerContext.MyBot))
						{
							flag = true;
							break;
						}
					}
				}
				break;
			case 61:
				flag2 = true;
				// flag2 is always true, and every requirement sits in flag: team 0, crew faction
				// ID 3, and sell attempts left.
				flag = (playerContext != null && playerContext.TeamID == 0 && PLServer.Instance.CrewFactionID == 3 && playerContext.FBSellAttemptsLeft > 0);
				break;
			case 62:
				flag2 = (playerContext != null && playerContext.GetPawn() != null && playerContext.GetPawn().CurrentShip != null);
				if (flag2)
				{
					// Both the cloaking panel and the cloaking system must exist on the pawn's
					// current ship.
					flag = (playerContext.GetPawn().CurrentShip.CloakingPanel != null && playerContext.GetPawn().CurrentShip.MyCloakingSystem != null);
				}
				break;
			case 63:
				flag2 = (playerContext != null && playerContext.GetPawn() != null && playerContext.GetPawn().CurrentShip != null);
				if (flag2)
				{
					flag = playerContext.GetPawn().CurrentShip.GetIsCloakingSystemBeingPrimed();
				}
				break;
			case 64:
				flag2 = (playerContext != null && playerContext.GetPawn() != null && playerContext.GetPawn().CurrentShip != null);
				if (flag2)
				{
					flag = playerContext.GetPawn().CurrentShip.GetIsCloakingSystemActive();
				}
				break;
			case 65:
				flag2 = (playerContext != null && playerContext.GetPawn() != null);
				if (flag2)
				{
					// Looks for a damaged pawn in the same location and interior that is not the
					// player's own pawn. It must be on the same team, belong to a player with
					// RaceID 2, and lie within a squared distance of 128, about 11.3 units.
					foreach (PLPawn plpawn in PLGameStatic.Instance.AllPawns)
					{
						if (plpawn != null)
						{
							if (plpawn.MyCurrentTLI == playerContext.GetPawn().MyCurrentTLI)
							{
								if (plpawn.MyInterior == playerContext.GetPawn().MyInterior)
								{
									if (plpawn != playerContext.GetPawn())
									{
										if (plpawn.Health < plpawn.MaxHealth)
										{
											if (plpawn.TeamID == playerContext.GetPawn().TeamID)
											{
												if (plpawn.GetPlayer() != null)
												{
													if (plpawn.GetPlayer().RaceID == 2)
													{
														float num9 = Vector3.SqrMagnitude(plpawn.transform.position - playerContext.GetPawn().transform.position);
														if (num9 < 128f)
														{
															flag = true;
															// Leaves the pawn loop at the first match.
															break;
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				break;
			case 66:
				flag2 = (playerContext != null && playerContext.GetPawn() != null && playerContext.MyInventory != null);
				if (flag2)
				{
					// An item counts when it is equipped (EquipID not -1) and either its main or
					// its alternate utility type is E_REPAIR.
					foreach (PLPawnItem plpawnItem in playerContext.MyInventory.AllItems)
					{
						if (plpawnItem != null && plpawnItem.EquipID != -1)
						{
							if (plpawnItem.MyUtilityType == EItemUtilityType.E_REPAIR || plpawnItem.MyAltUtilityType == EItemUtilityType.E_REPAIR)
							{
								flag = true;
								break;
							}
						}
					}
				}
				break;
			case 67:
				flag2 = (playerContext != null && playerContext.GetPawn() != null);
				if (flag2)
				{
					// Works like sub ID 65, but for dead pawns whose players can be revived, with
					// RaceID 0 and the same team, within a squared distance of 256, that is 16
					// units.
					foreach (PLPawn plpawn2 in PLGameStatic.Instance.AllPawns)
					{
						if (plpawn2 != null)
						{
							if (plpawn2.MyCurrentTLI == playerContext.GetPawn().MyCurrentTLI)
							{
								if (plpawn2.MyInterior == playerContext.GetPawn().MyInterior)
								{
									if (plpawn2 != playerContext.GetPawn())
									{
										if (plpawn2.IsDead)
										{
											if (plpawn2.GetPlayer() != null)
											{
												if (plpawn2.GetPlayer().CanBeRevived)
												{
													if (plpawn2.TeamID == playerContext.GetPawn().TeamID)
													{
														if (plpawn2.GetPlayer().RaceID == 0)
														{
															float num10 = Vector3.SqrMagnitude(plpawn2.transform.position - playerContext.GetPawn().transform.position);
															if (num10 < 256f)
															{
																flag = true;
																break;
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				break;
			}
			break;
		}
		}
		// Inversion is applied after the switch and only to flag.
		if (this.Inverted)
		{
			flag = !flag;
		}
		// Example: sub ID 9 inverted with no target ship makes flag true after inversion, but
		// flag2 is false, so false is returned.
		return flag && flag2;
	}

	/// <summary>
	/// Returns Inv only for a non-null inverted instance. A null instance always gets nonInv, which
	/// is how the static name and tooltip calls show the plain form.
	/// </summary>
	private static string InvString(PLAIPriorityOverride instance, string nonInv, string Inv)
	{
		if (instance != null)
		{
			return instance.Inverted ? Inv : nonInv;
		}
		return nonInv;
	}

	/// <summary>
	/// Reads five values in the order Write emits them: type, sub ID and priority as Int32, then
	/// Data as Int32, then Inverted as a Boolean. Edit time, the deleted flag, the dirty flag, the
	/// master-client IDs and the metadata list are not touched.
	/// </summary>
	public override void Read(BinaryReader reader)
	{
		this.m_OverrideType = (EPriorityOverrideType)reader.ReadInt32();
		this.m_OverrideSubID = reader.ReadInt32();
		this.m_PriorityLevel = reader.ReadInt32();
		this.m_Data = reader.ReadInt32();
		this.m_Inverted = reader.ReadBoolean();
	}

	/// <summary>
	/// Must stay in step with Read. Changing the order or the width of any field would make
	/// existing streams load into the wrong fields.
	/// </summary>
	public override void Write(BinaryWriter writer)
	{
		writer.Write((int)this.m_OverrideType);
		writer.Write(this.m_OverrideSubID);
		writer.Write(this.m_PriorityLevel);
		writer.Write(this.m_Data);
		writer.Write(this.m_Inverted);
	}

	/// <summary>
	/// Reads and writes the backing field directly; changing it changes which branch GetName, the
	/// tooltip and IsActive take.
	/// </summary>
	public EPriorityOverrideType OverrideType
	{
		get
		{
			return this.m_OverrideType;
		}
		set
		{
			this.m_OverrideType = value;
		}
	}

	public int OverrideSubID
	{
		get
		{
			return this.m_OverrideSubID;
		}
		set
		{
			this.m_OverrideSubID = value;
		}
	}

	public int Priority
	{
		get
		{
			return this.m_PriorityLevel;
		}
		set
		{
			this.m_PriorityLevel = value;
		}
	}

	/// <summary>
	/// Kept only in memory; Read and Write do not carry it.
	/// </summary>
	public float LocalEditTime
	{
		get
		{
			return this.m_LocalEditTime;
		}
		set
		{
			this.m_LocalEditTime = value;
		}
	}

	/// <summary>
	/// Kept only in memory; the binary stream does not carry it.
	/// </summary>
	public bool Deleted
	{
		get
		{
			return this.m_Deleted;
		}
		set
		{
			this.m_Deleted = value;
		}
	}

	public int Data
	{
		get
		{
			return this.m_Data;
		}
		set
		{
			this.m_Data = value;
		}
	}

	public bool Inverted
	{
		get
		{
			return this.m_Inverted;
		}
		set
		{
			this.m_Inverted = value;
		}
	}

	/// <summary>
	/// Kept only in memory; Read and Write do not carry it.
	/// </summary>
	public bool NetDirty
	{
		get
		{
			return this.m_NetDirty;
		}
		set
		{
			this.m_NetDirty = value;
		}
	}

	/// <summary>
	/// Starts at -1 from both constructors and is not serialized by Read or Write.
	/// </summary>
	public int MasterClient_UniqueID
	{
		get
		{
			return this.m_MasterClient_UniqueID;
		}
		set
		{
			this.m_MasterClient_UniqueID = value;
		}
	}

	/// <summary>
	/// Not set by either constructor, so it starts at 0, and it is not part of the binary stream.
	/// </summary>
	public int MasterClient_SortID
	{
		get
		{
			return this.m_MasterClient_SortID;
		}
		set
		{
			this.m_MasterClient_SortID = value;
		}
	}

	private EPriorityOverrideType m_OverrideType;

	private int m_OverrideSubID;

	private int m_PriorityLevel;

	private float m_LocalEditTime;

	private bool m_Deleted;

	/// <summary>
	/// Neither constructor sets this list, so it starts null, and Read and Write leave it alone.
	/// </summary>
	public List<PLPriorityMetadata> MetadataOverrides;

	/// <summary>
	/// The threshold, whose unit depends on the sub ID: a percent for health-style checks, seconds
	/// for recent-event checks, a count for counting checks, or a raw rate or distance factor
	/// elsewhere.
	/// </summary>
	private int m_Data;

	private bool m_Inverted;

	private bool m_NetDirty;

	/// <summary>
	/// Static, so a single value is shared by all instances; it starts at 0.
	/// </summary>
	public static int UniqueIDCounter = 0;

	private int m_MasterClient_UniqueID;

	private int m_MasterClient_SortID;
}
