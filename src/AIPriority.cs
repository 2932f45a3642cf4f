/*
 * Represents one AI priority node with a type, type data, a base weight, nested subpriorities, and
 * lists of overrides and metadata. Each new instance takes the next ID from a shared static
 * counter. Tooltip text is looked up from the type and type data on first request and then cached.
 * Write and Read turn a node tree into a binary stream and back, recursing into subpriorities.
 * They use the same field order, so a change to one must be mirrored in the other.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class AIPriority
{
    /// <summary>
    /// Shared by all instances and incremented once per constructed node, including nodes that Read
    /// builds.
    /// </summary>
    public static int PriIDCounter;
    public int PriID;
    public AIPriorityType Type;
    public int TypeData;
    public int BasePriority;
    public int LastCalculated_PriorityValue;
    public List<AIPriority> Subpriorities = new List<AIPriority>();
    public List<PLAIPriorityOverride> Overrides = new List<PLAIPriorityOverride>();
    public List<PLPriorityMetadata> Metadata = new List<PLPriorityMetadata>();
    /// <summary>
    /// Starts true for every new node, including nodes rebuilt by Read.
    /// </summary>
    public bool NetDirty = true;
    /// <summary>
    /// A single space marks "not yet looked up". An empty-string result is still cached, because it
    /// differs from the marker.
    /// </summary>
    private string cachedTooltip = " ";

    /// <summary>
    /// PriID is not part of the stream written by Write, so a node restored by Read gets a fresh ID
    /// rather than the one it was saved with.
    /// </summary>
    public AIPriority(AIPriorityType inType, int inTypeData, int inBasePriority)
    {
        this.PriID = AIPriority.PriIDCounter++;
        this.Type = inType;
        this.TypeData = inTypeData;
        this.BasePriority = inBasePriority;
    }

    /// <summary>
    /// The lookup runs at most once per node while its result differs from the marker. If Type or
    /// TypeData change later, the cached text is not refreshed.
    /// </summary>
    public string GetTooltipText()
    {
        if (this.cachedTooltip == " ")
            this.cachedTooltip = AIPriority.GetTootipTextForPriority(this.Type, this.TypeData);
        return this.cachedTooltip;
    }

    /// <summary>
    /// Only the main, class-main and tweak types have text. For those, TypeData is read as an
    /// EAIPriorityListDisplayed value. Any other type, or an unlisted value, falls through to an
    /// empty string.
    /// </summary>
    private static string GetTootipTextForPriority(AIPriorityType priType, int priData)
    {
        switch (priType)
        {
            case AIPriorityType.E_MAIN:
            case AIPriorityType.E_CLASS_MAIN:
            case AIPriorityType.E_TWEAK:
                switch ((EAIPriorityListDisplayed)priData)
                {
                    case EAIPriorityListDisplayed.BOARD_ENEMY_SHIP:
                        return "Board the targeted enemy ship and behave according to active subpriority";
                    case EAIPriorityListDisplayed.SELL_BISCUITS:
                        return "Attempt to sell biscuits to potential customers on the planet\'s surface";
                    case EAIPriorityListDisplayed.MANAGE_CLOAKING_SYS:
                        return "Enables the cloaking system";
                    case EAIPriorityListDisplayed.CAPTURE_SCREENS:
                        return "Seek and capture enemy ship screens (not yet implemented)";
                    case EAIPriorityListDisplayed.CLOSE_TO_CAPTAIN:
                        return "Stay close to the Captain (within specified range)";
                    case EAIPriorityListDisplayed.REPEL_INVADERS:
                    // Both values share one description through case fall-through.
                    case EAIPriorityListDisplayed.DEFEND_SELF:
                        return "Shoot nearby enemies and attempt to avoid damage";
                    case EAIPriorityListDisplayed.DESTROY_SHIP_SYSTEMS:
                        return "Seek and destroy enemy ship systems (not yet implemented)";
                    case EAIPriorityListDisplayed.ENG_CHARGE_WARP_DRIVE:
                        return "Begin jump preparations for warp";
                    case EAIPriorityListDisplayed.ENG_JUMP_SHIP:
                        return "Jump the ship";
                    case EAIPriorityListDisplayed.ENG_ENGINEERING_FACTOR:
                        return "The relative power level of Engineering";
                    case EAIPriorityListDisplayed.ENG_KEEP_COOLANT_RESERVES:
                        return "Higher importance will cause the AI to use LESS coolant";
                    case EAIPriorityListDisplayed.ENG_MANAGE_REACTOR:
                        return "Normal reactor management behavior";
                    case EAIPriorityListDisplayed.ENG_MIN_POWER_USAGE:
                        return "Higher importance will cause the AI to use LESS power overall";
                    case EAIPriorityListDisplayed.ENG_REACTOR_SAFETY:
                        return "Higher importance will cause the AI to take less risk with power management";
                    case EAIPriorityListDisplayed.ENG_SCIENCE_FACTOR:
                        return "The relative power level of Science";
                    case EAIPriorityListDisplayed.ENG_SHIELDS_FACTOR:
                        return "The relative power level of Shields";
                    case EAIPriorityListDisplayed.ENG_WEAPONS_FACTOR:
                        return "The relative power level of Weapons";
                    case EAIPriorityListDisplayed.FIRE_PATROL:
                        return "Put out fires on the ship.";
                    case EAIPriorityListDisplayed.REPAIR_SYSTEM:
                        return "Repair damaged systems on the ship.";
                    case EAIPriorityListDisplayed.SCI_AVOID_DETECTION:
                        return "Switch shield frequency to lower signature";
                    case EAIPriorityListDisplayed.SCI_COMBAT_ASSIST:
                        return "Run programs and switch shield frequency based on situation";
                    case EAIPriorityListDisplayed.SCI_SEARCH_FOR_SHIPS:
                        return "Fire probes and search sector for undetected ships";
                    case EAIPriorityListDisplayed.SCI_CYBERWARFARE:
                        return "Higher importance will increase chance of virus use";
                    case EAIPriorityListDisplayed.SCI_SHIELD_FREQ_0:
                        return "Importance of shield frequency set to Modulate";
                    case EAIPriorityListDisplayed.SCI_SHIELD_FREQ_1:
                        return "Importance of shield frequency set to Static";
                    case EAIPriorityListDisplayed.SCI_USE_PROGRAMS:
                        return "Higher importance will increase chance of program use";
                    case EAIPriorityListDisplayed.STARTUP_SHIP:
                        return "Use startup switchboard to get ship systems back online.";
                    case EAIPriorityListDisplayed.STAY_TOGETHER:
                        return "Try to stay with group (not yet implemented)";
                    case EAIPriorityListDisplayed.VOCAL_SLASH_COMMS:
                        return "Higher importance will increase chance of announcing actions";
                    case EAIPriorityListDisplayed.WEAPONS_USE:
                        return "Higher importance will increase chance of weapons use";
                    case EAIPriorityListDisplayed.WEAP_TARGET_ENG:
                        return "Relative importance of missile targeting set to Engineering";
                    case EAIPriorityListDisplayed.WEAP_TARGET_LIFESUPPORT:
                        return "Relative importance of missile targeting set to Life Support";
                    case EAIPriorityListDisplayed.WEAP_TARGET_RANDOM_SYS:
                        return "Relative importance of missile targeting set to a random system";
                    case EAIPriorityListDisplayed.WEAP_TARGET_SCIENCE:
                        return "Relative importance of missile targeting set to Science";
                    case EAIPriorityListDisplayed.WEAP_TARGET_WEAPONS:
                        return "Relative importance of missile targeting set to Weapons";
                    case EAIPriorityListDisplayed.PIL_AGGRESSIVE_ATTACK:
                        return "Fly close to targeted ship and keep turrets within line of sight.";
                    case EAIPriorityListDisplayed.PIL_AVOID_BLACK_HOLE:
                        return "Fly ship away from black hole.";
                    case EAIPriorityListDisplayed.PIL_AVOID_DETECTION:
                        return "Use minimal thrust to avoid EM detection and fly away from targeted ship.";
                    case EAIPriorityListDisplayed.PIL_COLLECT_SCRAP:
                        return "Collect scrap in sector.";
                    case EAIPriorityListDisplayed.PIL_DEFENSIVE:
                        return "Maintain distance from targeted ship.";
                    case EAIPriorityListDisplayed.PIL_FLY_SHIP:
                        return "Fly the ship. Behavior is heavily based on active subpriority.";
                    case EAIPriorityListDisplayed.PIL_LINE_UP:
                        return "Line up to next sector on captain\'s waypoint route";
                    case EAIPriorityListDisplayed.PIL_REPAIR_HULL:
                        return "Fly ship into repair depot.";
                    case EAIPriorityListDisplayed.WPNS_NUKE_USAGE:
                        return "Frequency of nuke deployment. (not yet implemented)";
                    case EAIPriorityListDisplayed.MISSILE_USAGE:
                        return "Frequency of missile deployment.";
                    case EAIPriorityListDisplayed.MAN_TURRET:
                        return "Use a ship turret";
                    case EAIPriorityListDisplayed.HEAL_SELF:
                        return "Seek an atrium";
                    case EAIPriorityListDisplayed.NEUTRALIZE_CREW:
                        return "Explore ship and kill enemy crew";
                    // Unlisted enum values leave the inner switch, and the method ends by
                    // returning an empty string.
                    default:
                        break;
                }
                break;
        }
        return string.Empty;
    }

    /// <summary>
    /// Stream layout: type, type data and base weight as ints, then the subpriority count, then one
    /// entry per slot. Each entry is a marker, where 0 means a node follows and -1 means null,
    /// followed by the node itself. After that come the override count and bodies, then the
    /// metadata count and tagged bodies.
    /// </summary>
    public void Write(BinaryWriter writer)
    {
        writer.Write((int)this.Type);
        writer.Write(this.TypeData);
        writer.Write(this.BasePriority);
        // The count includes null slots, so Read must see a marker for every slot. For example,
        // two slots where the second is null write 2, then 0 and the first node, then -1.
        writer.Write(this.Subpriorities.Count);
        foreach (AIPriority subpriority in this.Subpriorities)
        {
            if (subpriority != null)
            {
                writer.Write(0);
                subpriority.Write(writer);
            }
            else
                writer.Write(-1);
        }
        writer.Write(this.Overrides.Count);
        // No type tag is written here, because Read always rebuilds each override as a plain
        // PLAIPriorityOverride.
        foreach (PLBinarySerializable binarySerializable in this.Overrides)
            binarySerializable.Write(writer);
        writer.Write(this.Metadata.Count);
        foreach (PLPriorityMetadata priorityMetadata in this.Metadata)
        {
            // The metadata type is written before its body, so Read can pick the matching class
            // through CreateFromType before reading that body.
            writer.Write(priorityMetadata.MetadataType);
            priorityMetadata.Write(writer);
        }
    }

    /// <summary>
    /// Reads fields in the exact order Write emits them and recurses for each present subpriority.
    /// The reader must be positioned at the start of a node.
    /// </summary>
    public static AIPriority Read(BinaryReader reader)
    {
        // C# evaluates arguments left to right, so the three ints are consumed as type, type data
        // and base weight, matching Write.
        AIPriority aiPriority = new AIPriority((AIPriorityType)reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
        int num1 = reader.ReadInt32();
        for (int index = 0; index < num1; ++index)
        {
            // Any marker other than -1 means a node follows. Null slots are dropped, so the
            // earlier two-slot example comes back as a list with one subpriority.
            if (reader.ReadInt32() != -1)
            {
                AIPriority inPri = AIPriority.Read(reader);
                aiPriority.Subpriorities.Add(inPri);
            }
        }
        int num2 = reader.ReadInt32();
        for (int index = 0; index < num2; ++index)
        {
            PLAIPriorityOverride priorityOverride = new PLAIPriorityOverride();
            priorityOverride.Read(reader);
            aiPriority.Overrides.Add(priorityOverride);
        }
        int num3 = reader.ReadInt32();
        for (int index = 0; index < num3; ++index)
        {
            int metadataType = reader.ReadInt32();
            // The tag chooses the concrete metadata class. Its Read then consumes that class's
            // body.
            PLPriorityMetadata priorityMetadata = PLPriorityMetadata.CreateFromType(metadataType);
            priorityMetadata.Read(reader);
            aiPriority.Metadata.Add(priorityMetadata);
        }
        return aiPriority;
    }
}
